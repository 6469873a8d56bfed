/*
 * Records, for one store screen, how many purchase popups opened, purchases succeeded and
 * purchases failed, along with the id and time of the first event of each kind. The static Track
 * methods reach the one live tracker through a shared static reference, so callers need no
 * reference to it. On destroy it logs only its store type.
 */
using UnityEngine;

public class StoreTimeTracker : MonoBehaviour
{
	private enum StoreType
	{
		None,
		Cash,
		Coin,
		Energy,
		CashSale
	}

	[SerializeField]
	private StoreType storeType;

	/// <summary>
	/// Set in Start and cleared in OnDestroy; while it is null, every Track call returns without
	/// recording. With two live trackers, the one whose Start ran last is kept, and destroying
	/// either one clears the reference.
	/// </summary>
	private static StoreTimeTracker inst;

	private int trackOpeningPurchasePopupCount;

	private int trackPurchasingSuccessCount;

	private int trackPurchasingFailureCount;

	private string trackOpeningPopupFirstID = string.Empty;

	private string trackPurchasingSuccessFirstID = string.Empty;

	private string trackPurchasingFailureFirstID = string.Empty;

	private float trackOpeningPopupFirstTime;

	private float trackPurchasingSuccessFirstTime;

	private float trackPurchasingFailureFirstTime;

	private string trackMessage = string.Empty;

	private void Start()
	{
		inst = this;
	}

	private void OnDestroy()
	{
		Debug.Log("UserAction:Purchase:" + storeType);
		inst = null;
	}

	public static void TrackOpeningPurchasePopup(string id)
	{
		if (!(inst == null))
		{
			// Only the first call after the tracker starts stores the id and the time since the
			// scene loaded. Later calls just raise the count, so the first-event fields keep their
			// first values.
			if (inst.trackOpeningPurchasePopupCount == 0)
			{
				inst.trackOpeningPopupFirstID = id;
				inst.trackOpeningPopupFirstTime = Time.timeSinceLevelLoad;
			}
			inst.trackOpeningPurchasePopupCount++;
		}
	}

	public static void TrackPurchasingSuccess(string id)
	{
		if (!(inst == null))
		{
			// The same first-call capture as the popup counter, here for successful purchases.
			if (inst.trackPurchasingSuccessCount == 0)
			{
				inst.trackPurchasingSuccessFirstID = id;
				inst.trackPurchasingSuccessFirstTime = Time.timeSinceLevelLoad;
			}
			inst.trackPurchasingSuccessCount++;
		}
	}

	public static void TrackPurchasingFailure(string id)
	{
		if (!(inst == null))
		{
			if (inst.trackPurchasingFailureCount == 0)
			{
				inst.trackPurchasingFailureFirstID = id;
				inst.trackPurchasingFailureFirstTime = Time.timeSinceLevelLoad;
			}
			inst.trackPurchasingFailureCount++;
		}
	}
}
