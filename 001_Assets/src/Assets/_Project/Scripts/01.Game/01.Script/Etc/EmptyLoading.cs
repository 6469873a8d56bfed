/*
 * A loading step that forces a garbage collection, waits for unused assets to unload, then
 * asynchronously loads the scene named by the static LoadLevelName. For some store scenes it first
 * measures the time elapsed since a GameManager discount timer against five minutes. Within that
 * window the coin store is redirected to its discount scene. Past it, other stores clear their
 * sale ID.
 */
using UnityEngine;
using System.Collections;
using System;

public class EmptyLoading : MonoBehaviour {

    AsyncOperation m_Operation;
    public static string LoadLevelName;

    IEnumerator Start()
    {
        GC.Collect(0, GCCollectionMode.Forced);
        GC.WaitForPendingFinalizers();
        AsyncOperation op = Resources.UnloadUnusedAssets();

        // LoadLevelName is read only after the unload finishes, so it must be set before then.
        while (op.isDone == false)
            yield return 0;

        if (LoadLevelName == "CoinStore")
        {
            TimeSpan span = DateTime.UtcNow - GameManager.coinDiscountTimer;

            // Within 300 seconds the discount variant loads instead; for example, 120 s elapsed
            // picks CoinStoreDiscount.
            if (span < new TimeSpan(0, 0, 0, 300, 0))
            {
                LoadLevelName = "CoinStoreDiscount";
            }
        }
        else if (LoadLevelName == "ItemStore")
        {
            TimeSpan span = DateTime.UtcNow - GameManager.petDiscountTimer;

            if (span > new TimeSpan(0, 0, 0, 300, 0))
            {
                GameManager.petIDOnSale = string.Empty;
            }
        }
        else if (LoadLevelName == "BuffPanda")
        {
            TimeSpan span = DateTime.UtcNow - GameManager.pandaDiscountTimer;

            if (span > new TimeSpan(0, 0, 0, 300, 0))
            {
                GameManager.pandaIDOnSale = string.Empty;
            }
        }
        else if (LoadLevelName == "PetStore")
        {
            TimeSpan span = DateTime.UtcNow - GameManager.pandaDiscountTimer;

            if (span > new TimeSpan(0, 0, 0, 300, 0))
            {
                GameManager.pandaIDOnSale = string.Empty;
            }
        }

        m_Operation = Application.LoadLevelAsync(LoadLevelName);

        yield return m_Operation;
    }
}
