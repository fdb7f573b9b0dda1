/*
 * Checks the fade components against FadeManager. Each test builds its objects through Scene, lets
 * one frame pass so every fade can join its group, then advances time with Host and reads back
 * sprites, transforms and materials. Fade starts every fade in a group and returns the group's
 * length. IFade is a coroutine that ends once its groups are done, and waitFor records the moment
 * it finishes.
 */
using System.Collections;
using UnityEngine;
using Xunit;

public class FadeTests
{
	static void Scene(System.Action build)
	{
		TestWorld.Managers(build);
		// Start runs in the first frame (the fades join FadeManager's event there).
		Host.Step();
	}

	/// <summary>
	/// Builds a TransparencyFade on a new object with a PackedSprite and one entry in the given
	/// group, fading to alpha 0 after the delay.
	/// </summary>
	static TransparencyFade Alpha(string name, FadeGroups group, float duration, float delay)
	{
		GameObject go = Make.Obj(name);
		TransparencyFade fade = Make.Add<TransparencyFade>(go);
		fade.Sprite = Make.Sprite<PackedSprite>(go);
		fade.TransparencyToDataArr = new[] { new TransparencyToData { MyFadeGroup = group, Duration = duration, Delay = delay, EndAlpha = 0 } };
		return fade;
	}

	[Fact]
	public void GroupRunsEachFadeAfterItsDelayToItsEndValue()
	{
		const FadeGroups g = FadeGroups.mainMenuIn;
		MoveToFade move = null;
		RotateByFade rotate = null;
		SpriteScaleToFade scale = null;
		TransparencyFade alpha = null;
		MatTransparencyFade mat = null;
		Scene(() =>
		{
			move = Make.Add<MoveToFade>(Make.Obj("Move", null, 0, 0, 5));
			// Turned around, it still heads for EndPosition in its parent's space.
			move.transform.localEulerAngles = new Vector3(0, 0, 180);
			move.MoveToDataArr = new[] { new MoveToData { MyFadeGroup = g, Duration = 1, Delay = 0.5f, EndPosition = new Vector2(100, 50) } };
			rotate = Make.Add<RotateByFade>(Make.Obj("Rotate"));
			rotate.RotateByFadeDataArr = new[] { new RotateByFadeData { MyFadeGroup = g, Duration = 1, Speed = 90 } };
			GameObject s = Make.Obj("Scale");
			scale = Make.Add<SpriteScaleToFade>(s);
			scale.Sprite = Make.Sprite<PackedSprite>(s);
			scale.SpriteScaleToFadeDataArr = new[] { new SpriteScaleToFadeData { MyFadeGroup = g, Duration = 1.5f, EndSize = new Vector2(40, 20) } };
			alpha = Alpha("Alpha", g, 2, 0.25f);
			GameObject m = Make.Obj("Mat");
			Make.Add<MeshRenderer>(m);
			mat = Make.Add<MatTransparencyFade>(m);
			mat.TransparencyToDataArr = new[] { new TransparencyToData { MyFadeGroup = g, Duration = 1, Delay = 1, EndAlpha = 0.5f } };
		});

		// The group's length is the latest end among its fades: alpha's 0.25 + 2 = 2.25 beats
		// mat's 1 + 1, move's 0.5 + 1 and scale's 1.5.
		Assert.Equal(2.25f, FadeManager.Instance.Fade(g), 4);
		// At 0.45 s, move and mat are still inside their delays, while alpha has run 0.2 s of its
		// 2 s fade.
		Host.Run(0.45f);
		Assert.Equal(new Vector3(0, 0, 5), move.transform.localPosition);
		Assert.Equal(1f, mat.renderer.sharedMaterial.color.a);
		Assert.InRange(alpha.Sprite.color.a, 0.8f, 0.99f);
		// At 1.05 s, move is 0.55 s into its 1 s and scale is 1.05 s into its 1.5 s, so both sit
		// between their start and end values.
		Host.Run(0.6f);
		Assert.InRange(move.transform.localPosition.x, 1f, 99f);
		Assert.InRange(scale.Sprite.width, 20f, 39f);
		// At 2.35 s every fade is past its end, and rotate has turned at 90 degrees a second for 1
		// s.
		Host.Run(1.3f);
		Assert.Equal(new Vector3(100, 50, 5), move.transform.localPosition);
		Assert.InRange(rotate.transform.localEulerAngles.z, 87f, 93f);
		Assert.Equal(40f, scale.Sprite.width);
		Assert.Equal(20f, scale.Sprite.height);
		Assert.Equal(0f, alpha.Sprite.color.a);
		Assert.Equal(0.5f, mat.renderer.sharedMaterial.color.a);
		// Each fade's Update stops when it is over.
		Assert.False(move.enabled || rotate.enabled || scale.enabled || alpha.enabled || mat.enabled);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void IFadeWaitsForTheLongestFadeAndADisabledFadeStaysOut()
	{
		TransparencyFade on = null, off = null;
		Scene(() =>
		{
			on = Alpha("On", FadeGroups.logoIn, 1.5f, 0.5f);
			off = Alpha("Off", FadeGroups.logoOut, 1, 0);
		});
		// Off leaves logoOut, so its alpha stays at 1 and only on's 0.5 + 1.5 = 2 s decides how
		// long IFade lasts.
		off.SetEnable(false);

		float start = Time.time, end = -1;
		FadeManager.Instance.StartCoroutine(waitFor(FadeManager.Instance.IFade(FadeGroups.logoIn, FadeGroups.logoOut), () => end = Time.time));
		// At 1.9 s IFade is still running; 0.2 s more takes it past its 2 s end.
		Host.Run(1.9f);
		Assert.Equal(-1, end);
		Host.Run(0.2f);
		Assert.Equal(2f, end - start, 1);
		Assert.Equal(0f, on.Sprite.color.a);
		Assert.Equal(1f, off.Sprite.color.a);
		Assert.Empty(Host.Exceptions);
	}

	/// <summary>
	/// Runs routine as a nested coroutine, then calls done once routine has finished.
	/// </summary>
	static IEnumerator waitFor(IEnumerator routine, System.Action done)
	{
		yield return routine;
		done();
	}
}
