/*
 * Plays scene "0" through MenuTests.Begin and counts loads of level "1" with a registered counter.
 * It checks the panels' fade, slide and scale at set times, the movie achievement, and what the
 * story loads next. The first run loads level 1 and records the story as seen, so a second run
 * goes to MainMenu instead. Skipping sets its own achievement and loads once.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The beginning story (scene "0" of example/Scenes/Story.cs) plays its panels and loads
/// level "1" the first time, the main menu after; skipping ends it at once with one load.
/// </summary>
public class StoryTests
{
	/// <summary>
	/// xUnit makes a new instance for each test, so the count starts at 0.
	/// </summary>
	int _levelLoads;

	void begin()
	{
		MenuTests.Begin("0");
		// This is registered after Begin, so loading level "1" only increments the counter.
		Host.RegisterScene("1", () => _levelLoads++);
	}

	/// <summary>
	/// First throws if no object carries that panel name.
	/// </summary>
	static Transform panel(int i) { return Host.Objects.First(g => g.name == "Panel" + i).transform; }
	static float alpha(int i) { return panel(i).GetComponent<PackedSprite>().color.a; }

	[Fact]
	public void StoryPlaysThroughThenLoadsLevelOneOrTheMenu()
	{
		begin();
		Host.Run(0.1f);
		Assert.True(MainManager.Instance.IsLevelUnlocked(1));
		Assert.True(SoundManager.Instance.IsPlayingMusic(1));
		Assert.True(Enumerable.Range(0, 12).All(i => alpha(i) == 0));
		Vector3 rest = panel(0).localPosition;
		// At 2.3 seconds panel 0 is mid-fade and still up to 30 left of its rest position. By 3.0
		// seconds it is fully shown at rest.
		Host.Run(2.2f);
		Assert.InRange(alpha(0), 0.1f, 0.9f);
		Assert.InRange(panel(0).localPosition.x, rest.x - 31, rest.x - 1);
		Host.Run(0.7f);
		Assert.Equal(1, alpha(0));
		Assert.Equal(rest, panel(0).localPosition);
		Host.Run(7.2f);
		Assert.Equal(1, alpha(4));
		Assert.NotEqual(new Vector3(0, 0, 0), panel(4).localPosition);
		Host.Run(3);
		Assert.Equal(0, alpha(0));
		Assert.Equal(0.9f, panel(0).localScale.x, 3);
		Assert.Equal(0, PlayerPrefs.GetFloat("ava_movie1AchValue"));
		Host.Run(23.1f);
		Assert.Equal(100, PlayerPrefs.GetFloat("ava_movie1AchValue"));
		Assert.Equal(1, _levelLoads);
		Assert.Equal(0, MainManager.Instance.LastSeenStoryLevel);
		// The story is now seen, so this run ends in MainMenu and the level count stays at 1.
		Application.LoadLevel("0");
		Host.Run(37);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.Equal(1, _levelLoads);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void SkipEndsTheStoryAtOnceWithOneLoad()
	{
		begin();
		Host.Run(3);
		// Button 26 skips the story. It sets the skip achievement at once but not the movie one.
		MenuTests.Tap(26);
		Assert.Equal(100, PlayerPrefs.GetFloat("ava_skipstoryAchValue"));
		Host.Run(1);
		Assert.Equal(1, _levelLoads);
		Assert.Equal("1", Application.loadedLevelName);
		Assert.Equal(0, PlayerPrefs.GetFloat("ava_movie1AchValue"));
		// Seen once: as from a won level, through MainManager (input off until the story starts).
		int menuLoads = 0;
		Host.RegisterScene("MainMenu", () => { menuLoads++; Menu.MainMenuScene(); });
		MainManager.Instance.LoadScene("0");
		Host.Run(3);
		MenuTests.Tap(26, 0, 1);
		Assert.Equal(1, menuLoads);
		Host.Run(40);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.Equal(1, menuLoads);
		Assert.Equal(1, _levelLoads);
		Assert.Empty(Host.Exceptions);
	}
}
