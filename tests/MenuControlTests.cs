using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Pointer input goes through the real InputManager: the mouse at a screen point over colliders on
// the UI layer, seen by the example's GUI camera (centred on 0, 1136 x 640 world units).
public class MenuControlTests
{
	static void Scene(System.Action build)
	{
		TestWorld.Managers(build);
		// Start runs in the first frame (the fades join FadeManager's event there).
		Host.Step();
	}

	static void Pointer(float x, float y, bool down, int frames = 1)
	{
		Input.SetMousePosition(new Vector3(x + 568, y + 320, 0));
		Input.SetKey("Mouse0", down);
		for (int i = 0; i < frames; i++)
			Host.Step();
	}

	// Screen points come back as world points with float rounding.
	static void Near(Vector3 expected, Vector3 actual)
	{
		Assert.True((expected - actual).magnitude < 0.01f, expected + " != " + actual);
	}

	static GameObject UIObj(string name, float x, float width, float height, Transform parent = null)
	{
		GameObject go = Make.Obj(name, parent, x, 0, 0);
		go.layer = Make.UILayer;
		Make.Box(go, width, height);
		return go;
	}

	// Three items 300 apart; the strip is moved so the current item sits on the scroller.
	static ItemScroller Scroller(int id)
	{
		GameObject go = UIObj("Scroller", 0, 1136, 200);
		ItemScroller scroller = Make.Add<ItemScroller>(go);
		scroller.Id = id;
		scroller.MoveSpeedDecAcc = 1000;
		scroller.MinSpeed = 300;
		scroller.ScrollObject = Make.Obj("Strip", go.transform).transform;
		scroller.ItemsArr = new Transform[3];
		for (int i = 0; i < 3; i++)
			scroller.ItemsArr[i] = Make.Obj("Item" + i, scroller.ScrollObject, 300 * i).transform;
		return scroller;
	}

	[Fact]
	public void ScrollerFollowsTheDragAlongItsItemsAndSnapsToTheNearerItem()
	{
		ItemScroller scroller = null;
		Scene(() => scroller = Scroller(0));
		Pointer(0, 0, true);
		Pointer(-100, 40, true);
		// Only the part of the drag along the item line moves the strip.
		Near(new Vector3(-100, 0, 0), scroller.ScrollObject.localPosition);
		Pointer(-190, 40, true, 3);
		Pointer(-190, 40, false);
		Host.Run(1);
		Assert.Equal(1, scroller.CurrentItem);
		Assert.Equal(new Vector3(-300, 0, 0), scroller.ScrollObject.localPosition);

		// Less than half way back, it returns to the same item.
		Pointer(0, 0, true);
		Pointer(40, 0, true);
		Pointer(120, 0, true, 3);
		Pointer(120, 0, false);
		Host.Run(1);
		Assert.Equal(1, scroller.CurrentItem);
		Assert.Equal(-300f, scroller.ScrollObject.localPosition.x);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void ScrollerFlingCoastsPastTheNextItem()
	{
		ItemScroller scroller = null;
		Scene(() => scroller = Scroller(0));
		Pointer(0, 0, true);
		Pointer(-60, 0, true);
		Pointer(-60, 0, false);
		Host.Run(1);
		Assert.Equal(2, scroller.CurrentItem);
		Assert.Equal(-600f, scroller.ScrollObject.localPosition.x);

		scroller.CurrentItem = 1;
		Assert.Equal(-300f, scroller.ScrollObject.localPosition.x);
	}

	[Fact]
	public void ScrollerTapSelectsOnlyAtRestAndWhenNotDraggedFar()
	{
		ItemScroller scroller = null;
		Scene(() => scroller = Scroller(12));
		List<FadeGroups> fades = new List<FadeGroups>();
		FadeManager.Instance.OnFadeEvent += (FadeGroups group, ref float duration) => fades.Add(group);

		// Dragged 20 units: no selection.
		Pointer(0, 0, true);
		Pointer(20, 0, true, 2);
		Pointer(20, 0, false);
		Host.Run(1);
		Assert.Empty(fades);

		// A tap while the strip coasts only stops it.
		Pointer(0, 0, true);
		Pointer(-60, 0, true);
		Pointer(-60, 0, false);
		Pointer(0, 0, true);
		Pointer(0, 0, false);
		Assert.Empty(fades);
		Host.Run(1);

		// A tap with a little wobble, at rest, on chapter 1 opens it (UI_Manager's chapter scroller).
		scroller.CurrentItem = 0;
		Pointer(0, 0, true);
		Pointer(2, 1, true);
		Pointer(2, 1, false);
		Assert.Equal(new[] { FadeGroups.chapterMenuOut, FadeGroups.chapter1In }, fades);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void SliderKeepsTheGrabOffsetAndStaysBetweenItsEnds()
	{
		UI_Slider slider = null;
		Scene(() =>
		{
			slider = Make.Add<UI_Slider>(UIObj("Slider", 0, 40, 40));
			slider.StartTransform = Make.Obj("Start", null, -200).transform;
			slider.EndTransform = Make.Obj("End", null, 200).transform;
		});
		Pointer(10, 5, true);
		Drag(10, 110, 5);
		Assert.Equal(100f, slider.transform.position.x, 2);
		Assert.Equal(0.75f, slider.SliderValue, 4);
		Drag(110, 220, 5);
		Assert.Equal(200f, slider.transform.position.x);
		Assert.Equal(1f, slider.SliderValue);
		Drag(220, -205, 5);
		Assert.Equal(-200f, slider.transform.position.x);
		Assert.Equal(0f, slider.SliderValue);
		Pointer(-205, 5, false);
		Assert.Equal(Vector3.zero, slider.collider.center);
		Assert.Empty(Host.Exceptions);
	}

	// Moves the held pointer in steps of 10, so it stays on a 40 wide handle that follows it.
	static void Drag(float fromX, float toX, float y)
	{
		float step = toX > fromX ? 10 : -10;
		for (float x = fromX + step; (toX - x) * step > 0; x += step)
			Pointer(x, y, true);
		Pointer(toX, y, true);
	}

	[Fact]
	public void PressedControlButtonIsCancelledWhenThePointerLeavesIt()
	{
		UI_Button button = null;
		Scene(() =>
		{
			// Id 19 is a control in the controls editor: it follows the pointer while pressed.
			button = Make.Add<UI_Button>(UIObj("Jump", 100, 40, 40));
			button.Id = 19;
			button.RelatedObject = Make.Obj("JumpSpot", button.transform);
		});
		Pointer(105, 5, true, 4);
		Near(new Vector3(105, 5, 0), button.transform.position);

		// Off the button, the press turns into CANCEL a frame later and the control goes back.
		Pointer(105, 200, true, 2);
		Near(new Vector3(100, 0, 0), button.transform.position);
		Assert.Equal(Vector3.zero, button.RelatedObject.transform.localPosition);

		// It is free to be moved again.
		Pointer(105, 200, false);
		Pointer(90, -5, true);
		Near(new Vector3(90, -5, 0), button.transform.position);
		Assert.Empty(Host.Exceptions);
	}
}
