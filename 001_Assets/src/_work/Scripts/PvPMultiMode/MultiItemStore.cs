/*
 * Runs the PvP lobby screen: it fills the item slots, shows the player's and the opponent's
 * pandas, and tracks whether each side is ready. Start either shows the screen at once or, when
 * GameManager.multiItemStoreRefreshNeeded is set, first fetches the item list and shows it from
 * the callback. A timestamp auth error causes one server-time fetch and one retry, guarded by
 * failedAuthtryAgainMultiItemList. The matchmaking side drives EnemyFound, EnemyReady,
 * EnemyDisappeared and StartGame. The readyToGo and enemyReady flags record each side's state, and
 * SetReady reports local readiness to PvPMgrOwner.
 */
using System.Collections;
using UnityEngine;

public class MultiItemStore : MonoBehaviour
{
	public MultiItem[] multiItems;
	public MultiUserInfo myUserInfo;
	public MultiUserInfo enemyUserInfo;

	/// <summary>
	/// Assigned in Awake, so it is null before any instance wakes and then points to the most
	/// recently woken instance.
	/// </summary>
	private static MultiItemStore _inst = null;
	public static MultiItemStore Inst
	{
		get { return _inst; }
	}

	private HeroPandaNormal myPanda;
	private HeroPandaNormal enemyPanda;

	/// <summary>
	/// Set when the first timestamp auth error triggers a server-time refresh. While it is set, a
	/// second such error is reported as an error instead of retrying again. It is cleared after a
	/// successful load.
	/// </summary>
	private bool failedAuthtryAgainMultiItemList = false;


	public StartCounter counter;
	public GameObject waitingTomas;
	public StreakNumberPrinter streakNumber;
	public StreakNumberPrinter myStreakNumber;
	protected bool enemyReady = false;

	public GameObject grayBack1;
	public GameObject grayBack2;
	protected bool readyToGo = false;
	public GameObject counterDone;

	public PandaUIButtonStartGameMulti startGameMulti;


	void Awake()
	{
		_inst = this;

		// Clears the pet choice held by PvPMgrOwner on every load of this screen; a pet window's
		// Start can set it again later through FinalConfirm.
		PvPMgrOwner.PetId = string.Empty;
		PvPMgrOwner.PetLevel = 0;
	}

	void Start()
	{
		myStreakNumber.SetNumber(LCSocialPlatform.myUserInfo.pvpWinningStreak);

		enemyUserInfo.gameObject.SetActiveRecursively(false);
		counter.gameObject.SetActiveRecursively(false);
		counterDone.SetActiveRecursively(false);

		if (GameManager.multiItemStoreRefreshNeeded)
		{
			RestAPI.singleton.GetMultiItemList(new RestAPIReturnCallback(RestAPICallbackMultiItemList));
		}
		else ShowItemScreen();
	}

	private void ShowItemScreen()
	{
		GameManager.LoadingScreenOff();

		foreach (MULTIITEMINFO iteminfo in DiscoPandaGamePlatform.multiItemList)
		{
			// orderNum is a 1-based slot number: orderNum 3 fills multiItems[2]. Entries whose
			// slot is past the end of the array are skipped.
			if (iteminfo.orderNum - 1 >= multiItems.Length)
				continue;

			multiItems[iteminfo.orderNum - 1].SetMultiItemInfo(iteminfo);
		}

		myUserInfo.SetUserInfo(LCSocialPlatform.myUserInfo.level, LCSocialPlatform.myUserInfo.userName, LCSocialPlatform.myUserInfo.profileUrl);
		string myPandaID = null;
		myPandaID = PandaChecker.GetActivePandaID(true).ToString();

		Debug.Log("myPandaID : " + myPandaID);
		// A result of -1 is treated as no active panda, and panda id 1000 is shown instead.
		if (myPandaID != "-1")
		{
			myPanda = LoadPanda(myPandaID, true);
		}
		else
		{
			myPanda = LoadPanda("1000", true);
		}

		if (LoadFrescaCam.GetInstance())
		{
			LoadFrescaCam.GetInstance().StartFresca("PvPStandBy");
		}
	}

	private HeroPandaNormal LoadPanda(string pandaId, bool mine)
	{
		// int.Parse throws on a non-numeric id; the enemy id arrives as a string from PvPMgrProxy.
		HeroPandaNormal obj = PandaChecker.InstantiateDancingPandaNormal(int.Parse(pandaId));

		if (obj != null)
		{
			// The player's panda stands at x = -4. The enemy stands at x = 4 with X scale -1,
			// which mirrors it to face the other side.
			if (mine)
			{
				obj.animation.Play("Dance01");
				obj.transform.position = new Vector3(-4.0f, -7.0f, -5.0f);
				obj.transform.localEulerAngles = new Vector3(0, 180, 0);
				obj.transform.localScale = new Vector3(1, 1, 1);
			}
			else
			{
				obj.animation.Play("Dance02");
				obj.transform.position = new Vector3(4.0f, -7.0f, -5.0f);
				obj.transform.localEulerAngles = new Vector3(0, 180, 0);
				obj.transform.localScale = new Vector3(-1, 1, 1);
			}
		}

		return obj;
	}

	/// <summary>
	/// Returns the item ids of the selected slots in array order, or an empty list if none are
	/// selected.
	/// </summary>
	public ArrayList GetSelectedMultiItems()
	{
		ArrayList selectedItem = new ArrayList();
		foreach (MultiItem item in multiItems)
		{
			if (item.selected == true)
				selectedItem.Add(item.itemInfo.id);
		}
		return selectedItem;
	}

	/// <summary>
	/// Reports a non-OK status through the loading screen. Otherwise it retries the item list, but
	/// only while a refresh is still needed and the retry flag is set.
	/// </summary>
	private void RestAPICallbackServerTime(Hashtable returnData)
	{

		if (returnData.ContainsKey("status"))
		{
			if ((int)returnData["status"] != (int)STATUS.OK)
			{
				GameManager.loadingScreen.Error((STATUS)(int)returnData["status"], "MIS101GF:" + (returnData["errorCode"] != null ? returnData["errorCode"].ToString() : string.Empty));
				return;
			}
		}
		else UnityEngine.Debug.Log("returnData[\"status\"] = null");


		if (GameManager.multiItemStoreRefreshNeeded && failedAuthtryAgainMultiItemList)
		{
			RestAPI.singleton.GetMultiItemList(new RestAPIReturnCallback(RestAPICallbackMultiItemList));
		}
	}

	private void RestAPICallbackMultiItemList(Hashtable returnData)
	{

		if (returnData != null)
		{
			if (returnData.ContainsKey("status"))
			{
				// Only the first timestamp error refreshes server time. The return leaves the
				// screen hidden until RestAPICallbackServerTime retries the list.
				if ((int)returnData["status"] == (int)STATUS.AUTH_TIMESTAMP_ERROR && failedAuthtryAgainMultiItemList == false)
				{
					RestAPI.singleton.GetServerUnixTime(new RestAPIReturnCallback(RestAPICallbackServerTime));
					failedAuthtryAgainMultiItemList = true;
					return;
				}

				if ((int)returnData["status"] != (int)STATUS.OK)
				{
					GameManager.loadingScreen.Error((STATUS)(int)returnData["status"], "MIS101GF:" + (returnData["errorCode"] != null ? returnData["errorCode"].ToString() : string.Empty));
					return;
				}
			}
			else UnityEngine.Debug.Log("returnData[\"status\"] = null");
		}

		// A null result or one without a status also reaches this point. Clearing the flag makes
		// the next visit use the cached DiscoPandaGamePlatform.multiItemList.
		GameManager.multiItemStoreRefreshNeeded = false;
		failedAuthtryAgainMultiItemList = false;

		ShowItemScreen();
	}

	public void EnemyFound()
	{
		startGameMulti.EnemyFound();

		waitingTomas.SetActiveRecursively(false);
		enemyUserInfo.gameObject.SetActiveRecursively(true);
		// The 15-second countdown starts only if the local player is not already ready.
		if (!readyToGo)
		{
			counter.gameObject.SetActiveRecursively(true);
			counter.CounterStart(15.0f);
		}

		enemyUserInfo.SetUserInfo(PvPMgrProxy.User.Level, PvPMgrProxy.User.NickName, PvPMgrProxy.User.ImageUrl);
		// An AI opponent always shows a streak of 0.
		if (PvPMgrProxy.EUserType != EUSER_TYPE.AI)
		{
			streakNumber.SetNumber(PvPMgrProxy.User.WiningStreak);
		}
		else
		{
			streakNumber.SetNumber(0);
		}
		enemyPanda = LoadPanda(PvPMgrProxy.User.ActivatedPandaId, false);
	}

	public void EnemyReady()
	{
		enemyReady = true;
		enemyUserInfo.SetReady(true);
	}

	public void EnemyDisappeared()
	{
		startGameMulti.EnemyDisappeared();

		// Resets the local player to not ready as well, so a new opponent starts with both sides
		// unready.
		SetReady(false);

		enemyUserInfo.SetReady(false);
		enemyReady = false;

		waitingTomas.SetActiveRecursively(true);
		enemyUserInfo.gameObject.SetActiveRecursively(false);
		counter.gameObject.SetActiveRecursively(false);
		if (enemyPanda != null)
		{
			Destroy(enemyPanda.gameObject);
		}
		streakNumber.SetNumber(0);
		enemyPanda = null;
	}

	public void SetReady(bool ready)
	{
		readyToGo = ready;
		myUserInfo.SetReady(ready);
		if (grayBack1 != null) grayBack1.active = ready;
		if (grayBack2 != null) grayBack2.active = ready;

		// Only readying notifies PvPMgrOwner; un-readying just updates the visuals.
		if (ready)
		{
			PvPMgrOwner.Inst.ReadyToPlay();
			counter.gameObject.SetActiveRecursively(false);
		}
	}

	public void StartGame()
	{
		counter.gameObject.SetActiveRecursively(false);
		counterDone.SetActiveRecursively(true);
		startGameMulti.StartGameMulti();
	}

	/// <summary>
	/// Set on the first focus loss and never cleared. From then on, every time focus returns, the
	/// opponent is dropped and the player is marked not ready again.
	/// </summary>
	private bool _paused = false;
	void OnApplicationFocus(bool focus)
	{
		if (focus)
		{
			if (_paused)
			{
				EnemyDisappeared();
				SetReady(false);
			}
		}
		else
		{
			_paused = true;
			EnemyDisappeared();
			SetReady(false);
		}
	}
}
