using UnityEngine;
using Xunit;

/// <summary>
/// PortalManager's per-portal strings and default language.
/// </summary>
public class PortalTests
{
	[Fact]
	public void EachPortalHasItsStringsTrackerAndDefaultLanguage()
	{
		try
		{
			foreach (PortalNames portal in System.Enum.GetValues(typeof(PortalNames)))
			{
				PortalManager.MyPortal = portal;
				ServicesTests.StartManagers(false);
				PortalManager.Instance.TrackerIdDefault = "default-tracker";
				PortalManager.Instance.TrackerIdMPC = "mpc-tracker";
				Host.Step();
				PortalManager pm = PortalManager.Instance;
				bool elsaVik = portal == PortalNames.ElsaVik;

				Assert.Equal(elsaVik ? "COPYRIGHT © 2013\nELSAVIK, INC.\nGALVELIO GAMES" : "COPYRIGHT © 2013\nGALVELIO GAMES",
					pm.GetCopyrightString());
				Assert.Equal(elsaVik ? "http://www.facebook.com/ElsaVik" : "http://www.facebook.com/avasquest",
					pm.GetFacebookURLString());
				Assert.Equal(elsaVik ? "http://www.elsavik.example/" : portal == PortalNames.ixviRen
					? "http://www.ixviRen.example/" : "http://www.galvelio-games.example/", pm.GetMoreGamesURLString());
				Assert.Null(pm.GetRateAddress());
				Assert.Null(pm.GetFullVersionAddress());
				Assert.Equal(portal == PortalNames.CafeBazzar ? 14 : 0, PortalManager.GetDefaultsLanguageId());
				Assert.Contains("[EasyAnalytics] trackerWithTrackingId " + (elsaVik ? "mpc-tracker" : "default-tracker"),
					EasyAnalytics.Sent);
			}
		}
		finally
		{
			PortalManager.MyPortal = PortalNames.ixviRen;
		}
	}
}
