using UnityEngine;

/// <summary>
/// The beginning story, scene "0": level 0's icon loads it, and a won level whose StoryLevelId is 0
/// loads it while LastSeenStoryLevel is below 0. Twelve comic panels (sprites with an Effect) on two
/// pages; the skip button (Id 26) holds the story component, as UI_Manager looks it up there.
/// </summary>
public static class Story
{
	public const string SceneName = "0";

	public static void Register()
	{
		Host.RegisterScene(SceneName, Build);
	}

	public static void Build()
	{
		Managers.Build();
		GameObject root = Make.Obj("BeginningStory");
		GameObject skip = Make.Obj("Skip", root.transform, 490, -270, -10);
		skip.layer = Make.UILayer;
		Make.Box(skip, 140, 70);
		Make.Add<UI_Button>(skip).Id = 26;
		StorySceneBegining story = Make.Add<StorySceneBegining>(skip);
		story.MusicId = 1;
		// Page one: four panels around the centre and the small thief panel (4); page two: seven.
		float[] xy = {
			-280, 150, 280, 150, -280, -150, 280, -150, 0, 0,
			-370, 160, 0, 160, 370, 160, -370, -160, 0, -160, 370, -160, 0, 0 };
		story.PannelsArr = new Effect[12];
		for (int i = 0; i < 12; i++)
		{
			GameObject panel = Make.Obj("Panel" + i, root.transform, xy[2 * i], xy[2 * i + 1]);
			Make.Sprite<PackedSprite>(panel).SetSize(i == 4 ? 200 : 340, 280);
			story.PannelsArr[i] = Make.Add<Effect>(panel);
		}
	}
}
