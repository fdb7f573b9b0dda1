using UnityEngine;

/// <summary>
/// Distribution portals the game is built for.
/// </summary>
public enum PortalNames {
    ixviRen,
    ElsaVik,
    CafeBazzar,
    FGL,
    iWin
}

/// <summary>
/// Keeps the distribution portal and the full-version flag in static fields, so they can be read
/// before this component's Awake runs.
/// </summary>
public class PortalManager : MonoBehaviour {

    #region Inspector Settings
    public string IOSFullVersionId;
    public string IOSDemoVersionId;
    public string TrackerIdDefault;
    public string TrackerIdMPC;
    #endregion

    private static PortalManager _reference;

    #region Properties
    public static PortalManager Instance { get { return _reference; } }
    public static PortalNames MyPortal = PortalNames.ixviRen;
    public static bool IsFullVersion = true;
    #endregion

    /// <summary>
    /// Initialize At Awake
    /// </summary>
    void Awake()
    {
        _reference = this;
    }

    void Start()
    {
        // The demo build clears the purchased-gun flag at every start.
        if (!IsFullVersion)
            PurchaseManager.Instance.GunUnlocked = false;

        // ElsaVik builds use the MPC tracker id; every other portal uses the default id.
        EasyAnalytics.Instance.trackerWithTrackingId(MyPortal == PortalNames.ElsaVik ? TrackerIdMPC : TrackerIdDefault);
        EasyAnalytics.Instance.setDispatchPeriod(30);
    }

    /// <summary>
    /// Gets Rate Game Address
    /// </summary>
    public string GetRateAddress()
    {
        return null;
    }
    /// <summary>
    /// Gets FullGame Address
    /// </summary>
    public string GetFullVersionAddress()
    {
        Debug.LogError("This (PortalManager.Instance.GetRateAddress) shouldn't be called!");
        return null;
    }
    /// <summary>
    /// Gets Copyright String Of Current Portal
    /// </summary>
    public string GetCopyrightString()
    {
        if (MyPortal == PortalNames.ElsaVik)
            return "COPYRIGHT © 2013\nELSAVIK, INC.\nGALVELIO GAMES";

        return "COPYRIGHT © 2013\nGALVELIO GAMES";
    }
    /// <summary>
    /// Gets Author Facebook Link
    /// </summary>
    public string GetFacebookURLString()
    {
        if (MyPortal == PortalNames.ElsaVik)
            return "http://www.facebook.com/ElsaVik";

        return "http://www.facebook.com/avasquest";
    }
    /// <summary>
    /// Gets More Games Page Link
    /// </summary>
    public string GetMoreGamesURLString()
    {
        if (MyPortal == PortalNames.ElsaVik)
            return "http://www.elsavik.example/";
        if (MyPortal == PortalNames.ixviRen)
            return "http://www.ixviRen.example/";
        return "http://www.galvelio-games.example/";
    }
    /// <summary>
    /// Gets Default Language Id Of Game In This Portal
    /// </summary>
    public static int GetDefaultsLanguageId()
    {
        // CafeBazzar builds default to language 14; every other portal defaults to 0.
        if (MyPortal == PortalNames.CafeBazzar)
            return 14;
        return 0;
    }
}
