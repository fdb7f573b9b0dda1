using UnityEngine;
using Xunit;

/// <summary>
/// PortalManager's tracker and default language per portal, and the ElsaVik portal's own strings.
/// </summary>
public class PortalTests
{
	[Fact]
	public void EachPortalHasItsTrackerDefaultLanguageAndElsaVikItsOwnStrings()
	{
		// otherStrings ends up holding only the last non-ElsaVik portal's strings, so the final
		// check compares against that one portal.
		string[] elsaVikStrings = null, otherStrings = null;
		try
		{
			foreach (PortalNames portal in System.Enum.GetValues(typeof(PortalNames)))
			{
				// MyPortal must be set before the managers are built. StartManagers(false) stops
				// before the first frame, so the tracker ids can be set before Host.Step runs the
				// start that reports one of them.
				PortalManager.MyPortal = portal;
				ServicesTests.StartManagers(false);
				PortalManager.Instance.TrackerIdDefault = "default-tracker";
				PortalManager.Instance.TrackerIdMPC = "mpc-tracker";
				Host.Step();
				PortalManager pm = PortalManager.Instance;
				bool elsaVik = portal == PortalNames.ElsaVik;

				string[] strings = { pm.GetCopyrightString(), pm.GetFacebookURLString(), pm.GetMoreGamesURLString() };
				if (elsaVik) elsaVikStrings = strings; else otherStrings = strings;
				Assert.Equal(portal == PortalNames.CafeBazzar ? 14 : 0, PortalManager.GetDefaultsLanguageId());
				Assert.Contains("[EasyAnalytics] trackerWithTrackingId " + (elsaVik ? "mpc-tracker" : "default-tracker"),
					EasyAnalytics.Sent);
			}
			for (int i = 0; i < 3; i++)
				Assert.NotEqual(otherStrings[i], elsaVikStrings[i]);
		}
		finally
		{
			// MyPortal is static, so it is put back to ixviRen for the tests that follow.
			PortalManager.MyPortal = PortalNames.ixviRen;
		}
	}
}
