/*
 * Runs the store purchases of two products and keeps their unlocked state in PlayerPrefs as 0/1
 * ints. PurchaseItem records the requested item in _curItem and sends its enum name to
 * StoreService as the product id. The store's cancel, fail and success events are subscribed in
 * Start and removed in OnDestroy. Their handlers read _curItem to know which product the answer
 * concerns, and on success set GunUnlocked, or set AllLevelsUnlocked and unlock the levels through
 * MainManager.
 */
using UnityEngine;

/// <summary>
/// Store products; each name is the product id.
/// </summary>
public enum PurchaseItems {
    ava_unlockalllevels_iap,
    ava_unlockgun_iap
}

public class PurchaseManager : MonoBehaviour {

    /// <summary>
    /// Holds the item of the latest PurchaseItem call; the handlers go by it, not by the productId
    /// or error string they receive.
    /// </summary>
    private PurchaseItems _curItem;

    private string _isGunUnlockedString = "isGunUnlocked";
    private string _isAllLevelsUnlockedString = "isAllLevelsUnlockedString";

    /// <summary>
    /// Shared Instance Of PurchaseManager Class
    /// </summary>
    private static PurchaseManager _reference = null;

    /// <summary>
    /// Gets Shared Instance Of PurchaseManager Class
    /// </summary>
    public static PurchaseManager Instance { get { return _reference; } }

	/// <summary>
	/// Sets Shared Instance At Awake
	/// </summary>
    void Awake()
    {
        _reference = this;
    }
	
    void Start()
    {
        StoreService.PurchaseCancelled += purchaseCancelled;
        StoreService.PurchaseFailed += purchaseFailed;
        StoreService.PurchaseSucceeded += purchaseSucceeded;
    }

    void OnDestroy()
    {
        StoreService.PurchaseCancelled -= purchaseCancelled;
        StoreService.PurchaseFailed -= purchaseFailed;
        StoreService.PurchaseSucceeded -= purchaseSucceeded;
    }

    void purchaseCancelled(string error)
    {
        if (_curItem == PurchaseItems.ava_unlockalllevels_iap)
            EasyAnalytics.Instance.sendEventWith("store", "IAP_cancelled", "all_levels_unlock");
        else if (_curItem == PurchaseItems.ava_unlockgun_iap)
            EasyAnalytics.Instance.sendEventWith("store", "IAP_cancelled", "guns_unlock");
    }

    void purchaseFailed(string error)
    {
        if (_curItem == PurchaseItems.ava_unlockalllevels_iap)
            EasyAnalytics.Instance.sendEventWith("store", "IAP_failed", "all_levels_unlock");
        else if (_curItem == PurchaseItems.ava_unlockgun_iap)
            EasyAnalytics.Instance.sendEventWith("store", "IAP_failed", "guns_unlock");
    }

    /// <summary>
    /// A paid answer unlocks the item asked for: the gun, or all levels.
    /// </summary>
    void purchaseSucceeded(string productId)
    {
        // Before any PurchaseItem call this is the enum default, the all-levels item.
        if (_curItem == PurchaseItems.ava_unlockgun_iap)
            GunUnlocked = true;
        else if (_curItem == PurchaseItems.ava_unlockalllevels_iap)
        {
            AllLevelsUnlocked = true;
            // UnlockAllLevels skips any level whose full-version next-unlock entry is -2 or lower.
            MainManager.Instance.UnlockAllLevels();
        }
    }

    public void PurchaseItem(PurchaseItems item)
    {
        _curItem = item;
        // The enum member name is the product id, e.g. ava_unlockgun_iap.
        StoreService.Purchase(item.ToString());
    }

    /// <summary>
    /// Is Player Purchased Gun 
    /// </summary>
    public bool GunUnlocked
    {
        // A missing key reads as 0, so the gun is locked until a purchase succeeds; any nonzero
        // stored value counts as unlocked.
        get { return PlayerPrefs.GetInt(_isGunUnlockedString, 0) != 0; }
        set
        {
            if (value)
            {
                PlayerPrefs.SetInt(_isGunUnlockedString, 1);
                // Adding 100 completes the achievement; once stored progress reaches 100, later
                // reports leave it unchanged.
                SocialManager.Instance.ReportAchievementProgress(AchievementsList.ava_unlockgun, 100);
            }
            else
                PlayerPrefs.SetInt(_isGunUnlockedString, 0);
        }
    }

    /// <summary>
    /// Is Player Purchased Full Game
    /// </summary>
    public bool AllLevelsUnlocked
    {
        get { return PlayerPrefs.GetInt(_isAllLevelsUnlockedString, 0) != 0; }
        set { PlayerPrefs.SetInt(_isAllLevelsUnlockedString, value ? 1 : 0); }
    }
}
