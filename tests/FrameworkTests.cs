/*
 * Exercises the core services: CoreManager's game states, WaitManager, SoundManager, InputManager,
 * Pool, Chain, the FPS counter and the small effect scripts. Most tests build a scene with core
 * and advance time in fixed steps of Dt, so frame counts turn into exact seconds. They then read
 * back state or logged messages. Game state changes go through state, which calls
 * CoreManager.SetState. Pause and resume there also reach waits, sounds and pauseable objects, so
 * each of these is checked across a pause.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class FrameworkTests
{
	/// <summary>
	/// Fixed frame length: 32 steps make one second, so 16 steps are 0.5 s and 4 steps are 0.125 s.
	/// </summary>
	const float Dt = 1f / 32;

	class Pauser : PauseableObject {}

	/// <summary>
	/// Pooled object whose Ready moves it to the position passed as the first argument and returns
	/// its collider.
	/// </summary>
	class Ball : Fish
	{
		public override Collider Ready(params object[] arg)
		{
			transform.position = (Vector3)arg[0];
			return collider;
		}
	}

	/// <summary>
	/// Chain link that records each switch in a shared list and lets the test set _canOff.
	/// </summary>
	class Link : Chain
	{
		public List<string> Log;
		public bool CanOff { set { _canOff = value; } }
		public override void OnSwitch(bool on) { Log.Add(name + (on ? " on" : " off")); }
	}

	// A scene with a main camera (world units are screen pixels) and a CoreManager, plus what more adds.
	static void core(Action<GameObject> more)
	{
		TestWorld.Load(() =>
		{
			GameObject root = Make.Obj("Root");
			Make.Camera("Camera", root.transform, 320, true);
			Make.Add<CoreManager>(root).MinFPS = 20;
			more(root);
		});
	}

	static void steps(int n)
	{
		for (int i = 0; i < n; i++) Host.Step(Dt);
	}

	static void state(GameState s) { CoreManager.Instance.SetState(s); }

	[Fact]
	public void GameStateReachesSubscribersAndPausesOnlyWhatRan()
	{
		Pauser on = null, off = null;
		core(root => { on = Make.Add<Pauser>(Make.Obj("On")); off = Make.Add<Pauser>(Make.Obj("Off")); });
		Host.Step();
		off.enabled = false;
		List<string> seen = new List<string>();
		// Each entry pairs the event's state with CurrentState, so matching halves show the state
		// is already set when subscribers are called.
		CoreManager.Instance.OnGameStateEvent += s => seen.Add(s + "/" + CoreManager.Instance.CurrentState);
		// Pause turns off only the PauseableObjects enabled at that moment; off was already
		// disabled.
		state(GameState.PauseGame);
		Assert.False(on.enabled);
		// A second pause before the resume keeps what ran before the first.
		state(GameState.PauseGame);
		state(GameState.ResumeGame);
		Assert.True(on.enabled);
		Assert.False(off.enabled);
		// Swapped after the resume: the next pause goes by what runs now.
		on.enabled = false;
		off.enabled = true;
		// CloseGame pauses and StartGame resumes, just as PauseGame and ResumeGame do.
		state(GameState.CloseGame);
		Assert.False(off.enabled);
		state(GameState.StartGame);
		Assert.True(off.enabled);
		Assert.False(on.enabled);
		state(GameState.ResetGame);
		state(GameState.LevelStarted);
		Assert.Equal(new[] { "PauseGame/PauseGame", "PauseGame/PauseGame", "ResumeGame/ResumeGame", "CloseGame/CloseGame", "StartGame/StartGame",
			"ResetGame/ResetGame", "LevelStarted/LevelStarted" }, seen);
	}

	[Fact]
	public void WaitsFireOnTheirOwnClockEarliestFirstOnePerFrame()
	{
		// Room for three pending waits.
		core(root => Make.Add<WaitManager>(root).MaxWaitItem = 3);
		WaitManager w = WaitManager.Instance;
		List<string> fired = new List<string>();
		// Asked for before the manager's Start, as another script's Awake or Start may.
		w.Wait(Dt, c => fired.Add("S@" + Time.frameCount));
		Host.Step(Dt);
		Assert.Equal(new[] { "S@1" }, fired);
		fired.Clear();
		// The third argument is handed to the callback and is 0 when left out (D0 below); A and B
		// are due 8 frames after frame 1.
		w.Wait(0.25f, c => fired.Add("A" + c + "@" + Time.frameCount), 1);
		w.Wait(0.25f, c => fired.Add("B" + c + "@" + Time.frameCount), 2);
		w.Wait(0.125f, c =>
		{
			fired.Add("C" + c + "@" + Time.frameCount);
			w.Wait(0.125f, d => fired.Add("D" + d + "@" + Time.frameCount));
		}, 3);
		// Frames 2 to 5: C is due after 4 frames, so it fires on frame 5 and adds D, due 0.125 s
		// later, the same moment as A and B.
		steps(4);
		Assert.Equal(new[] { "C3@5" }, fired);
		// A, B and D fill all three places, so a fourth wait logs an error and is not kept; no E
		// appears below.
		Assert.Contains("[Error] MaxWaitItem is small!", TestWorld.Log(() => w.Wait(1, c => fired.Add("E"))));
		// The wait clock stands still over frames 6 to 13. A, B and D need four more running
		// frames, so all three come due on frame 17, then fire one per frame in the order asked:
		// 17, 18, 19.
		state(GameState.PauseGame);
		steps(8);
		state(GameState.ResumeGame);
		steps(6);
		Assert.Equal(new[] { "C3@5", "A1@17", "B2@18", "D0@19" }, fired);

		// A wait asked for during a pause, with another pending, keeps to the paused clock and goes first.
		w.Wait(0.25f, c => fired.Add("G@" + Time.frameCount));
		state(GameState.PauseGame);
		w.Wait(Dt, c => fired.Add("H@" + Time.frameCount));
		// Frames 20 to 29 are paused. H needs one running frame and fires on frame 30, while G,
		// asked at frame 19, needs eight: frames 30 to 37.
		steps(10);
		state(GameState.ResumeGame);
		steps(10);
		Assert.Equal(new[] { "H@30", "G@37" }, fired.GetRange(4, fired.Count - 4));

		w.Wait(Dt, c => fired.Add("F"));
		// A reset drops the pending F and turns the manager off.
		state(GameState.ResetGame);
		steps(4);
		Assert.Equal(6, fired.Count);
		Assert.False(w.enabled);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void SoundSourcesPanVolumesAndPause()
	{
		SoundManager sm = null;
		core(root =>
		{
			sm = Make.Add<SoundManager>(Make.Obj("Sound"));
			sm.SFXDataArr = new[] {
				new AudioData { clip = Make.Clip("hit", 0.5f), count = 2 },
				new AudioData { clip = Make.Clip("hum", 0.5f), count = 3, loop = true },
				new AudioData { clip = Make.Clip("tick", 0.5f) } };
			sm.SENDataArr = new[] { new AudioData { clip = Make.Clip("wind", 1) }, new AudioData { clip = Make.Clip("rain", 1) } };
			sm.MusicDataArr = new[] { new AudioData { clip = Make.Clip("song", 1) }, new AudioData { clip = Make.Clip("tune", 1) } };
			sm.SideDistance = 100;
			sm.AudioListenerTransform = root.transform;
		});
		Host.Step(Dt);
		AudioSource[] src = sm.GetComponentsInChildren<AudioSource>();
		// Two hit, three hum and one tick source come first, then two each for ambience and music,
		// in that order: hum uses 2 to 4, tick 5, ambience 6 and 7, music 8 and 9.
		Assert.Equal(10, src.Length);
		// With both hit sources busy, the third call gets -1. The tick placed 150 away gets source
		// 5, panned 150 / SideDistance 100 = 1.5.
		Assert.Equal(new[] { 0, 1, -1, 2, 5 }, new[] { sm.PlaySFX(0), sm.PlaySFX(0), sm.PlaySFX(0), sm.PlaySFX(1), sm.PlaySFX(2, 1, 150) });
		Assert.Equal(1.5f, src[5].pan);
		Assert.Equal(0.5f, src[5].volume);
		// 20 steps are 0.625 s, longer than the 0.5 s clips, so hit source 0 is free again; a tick
		// placed 250 away gets no source.
		steps(20);
		Assert.Equal(-1, sm.PlaySFX(2, 1, 250));
		Assert.False(sm.IsPlayingSFX(-1));
		Assert.Equal(0, sm.PlaySFX(0));

		Transform mover = Make.Obj("Mover", null, 50).transform;
		// Given a Transform, the pan follows it: x 50 gives 0.5, and after moving to -150 and one
		// step it becomes -1.5.
		Assert.Equal(5, sm.PlaySFX(2, 1, mover));
		Assert.Equal(0.5f, src[5].pan);
		mover.position = new Vector3(-150, 0, 0);
		Host.Step(Dt);
		Assert.Equal(-1.5f, src[5].pan);
		Assert.Equal(0.5f, src[5].volume);

		// Pause stops the looping hum on source 2, and resume starts it again.
		state(GameState.PauseGame);
		Assert.False(src[2].isPlaying);
		state(GameState.ResumeGame);
		Assert.True(src[2].isPlaying);

		sm.PlaySEN(0);
		sm.PlayMusic(0);
		// After 0.5 s the same ambience and track are asked for again, and 20 more steps end at
		// 1.125 s with both stopped. So repeating what is already playing does not restart the 1 s
		// clips.
		steps(16);
		sm.PlaySEN(0);
		sm.PlayMusic(0);
		steps(20);
		Assert.False(src[6].isPlaying || src[8].isPlaying);
		sm.PlaySEN(1);
		sm.PlayMusic(1);
		// Another ambience or track stops the one playing.
		sm.PlaySEN(0);
		sm.PlayMusic(0);
		Assert.False(src[7].isPlaying || src[9].isPlaying);
		Assert.True(src[6].isPlaying && src[8].isPlaying);

		// Both volumes are saved in PlayerPrefs. At SFX volume 0 the hit gets no source, while the
		// looping hum still gets 3 because 2 is still looping.
		sm.MusicVolume = 0.5f;
		sm.SFX_SENVolume = 0;
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("MusicVolume"));
		Assert.Equal(0.5f, src[8].volume);
		Assert.Equal(0f, PlayerPrefs.GetFloat("SFX_SENVolume", 1));
		Assert.Equal(-1, sm.PlaySFX(0));
		Assert.Equal(3, sm.PlaySFX(1));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void MouseRaisesOneEventPerHitUiCollider()
	{
		InputManager input = null;
		core(root =>
		{
			input = Make.Add<InputManager>(root);
			// Only colliders on UI_Layers count: Off is on layer 0 and Other lies elsewhere, so
			// only Back and Front are hit.
			input.UI_Layers = 1 << Make.UILayer;
			foreach (string n in new[] { "Back", "Front", "Other", "Off" })
			{
				GameObject go = Make.Obj(n, null, n == "Other" ? -200 : 284, 160);
				Make.Box(go, 100, 100);
				go.layer = n == "Off" ? 0 : Make.UILayer;
			}
		});
		List<string> events = new List<string>();
		input.OnMouseOrTouchEvent += (c, e) => events.Add(c.name + " " + e.type + " " + e.pos.x + "," + e.pos.y);
		// The button is pressed for two steps and released on the third, giving down, hold and up.
		// Each is reported for both hit colliders, Back first, at world point 284,160.
		Input.SetMousePosition(new Vector3(852, 480));
		Input.SetKey("Mouse0", true);
		Host.Step();
		Host.Step();
		Input.SetKey("Mouse0", false);
		Host.Step();
		Assert.Equal(new[] { "Back TouchOrMouseDown 284,160", "Front TouchOrMouseDown 284,160", "Back TouchingOrHold 284,160",
			"Front TouchingOrHold 284,160", "Back DetouchOrMouseUp 284,160", "Front DetouchOrMouseUp 284,160" }, events);

		// With input off, a press raises nothing.
		input.EnableInput = false;
		Input.SetKey("Mouse0", true);
		Host.Step();
		Assert.Equal(6, events.Count);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void PoolHandsOutFreeCopiesThenWarns()
	{
		Pool pool = null;
		core(root =>
		{
			GameObject ball = Make.Obj("Ball");
			Make.Box(ball, 1, 1);
			pool = Make.Add<Pool>(Make.Obj("Balls"));
			pool.FishPrefab = Make.Add<Ball>(ball);
			// Two copies are made at start as children of the pool.
			pool.MaxObject = 2;
			Host.AsPrefab(ball);
		});
		Host.Step();
		Assert.Equal(2, pool.transform.childCount);
		// Ready hands out the first inactive child, activates it and passes the arguments on to
		// Ball.Ready.
		Collider first = pool.Ready(new Vector3(3, 4, 0));
		Assert.Same(pool.transform.GetChild(0).gameObject, first.gameObject);
		Assert.True(first.gameObject.active);
		Assert.Equal(new Vector3(3, 4, 0), first.transform.position);
		Assert.Same(pool.transform.GetChild(1).gameObject, pool.Ready(Vector3.zero).gameObject);
		Collider none = null;
		// With both copies out, Ready logs a warning naming the pool and returns null.
		Assert.Contains("[Warning] There is no free Fish Balls", TestWorld.Log(() => none = pool.Ready(Vector3.zero)));
		Assert.Null(none);
		// FreePool deactivates the copies, so the first one is handed out again.
		pool.FreePool();
		Assert.False(first.gameObject.active);
		Assert.Same(first, pool.Ready(Vector3.zero));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void ChainChecksItsRingAndSwitchesAround()
	{
		List<string> log = new List<string>();
		Dictionary<string, Link> links = new Dictionary<string, Link>();
		// a-b-c is a ring; d-e is torn; f-g-h-g loops without coming back to f.
		string output = TestWorld.Log(() => TestWorld.Load(() =>
		{
			foreach (string n in new[] { "a", "b", "c", "d", "e", "f", "g", "h" })
				links[n] = Make.Add<Link>(Make.Obj(n));
			foreach (string pair in new[] { "ab", "bc", "ca", "de", "fg", "gh", "hg" })
				links[pair.Substring(0, 1)].ChainLink = links[pair.Substring(1)];
			foreach (Link l in links.Values) l.Log = log;
		}));
		// Exactly one message each: d's link ends at e, which has no ChainLink, and f's chain
		// reaches g and h but never returns to f.
		Assert.Equal(1, output.Split("The chain is torn!").Length - 1);
		Assert.Equal(1, output.Split("There is a loop in chain!").Length - 1);

		Link a = links["a"], b = links["b"], c = links["c"];
		Assert.True(b.CanSwitch(false, a));
		Assert.False(b.CanSwitch(true, a));
		// Once c refuses to go off, b cannot go off either, so the check runs round the whole
		// ring.
		c.CanOff = false;
		Assert.False(b.CanSwitch(false, a));
		// With a, b and c all unable to go off, b can switch on.
		a.CanOff = b.CanOff = false;
		Assert.True(b.CanSwitch(true, a));
		// Switching starts at b and follows ChainLink round the ring, ending with a, the link it
		// came from.
		b.Switch(true, a);
		Assert.Equal(new[] { "b on", "c on", "a on" }, log);
	}

	[Fact]
	public void FpsShowsTheFramesOfTheLastSecond()
	{
		// FPS creates its own object named FPS carrying a GUIText.
		TestWorld.Load(() => Make.Add<FPS>(Make.Obj("Counter")));
		steps(33);
		GUIText text = null;
		foreach (GameObject go in Host.Objects)
			if (go.name == "FPS") text = go.GetComponent<GUIText>();
		// 33 frames of 1/32 s give FPS 33 and cFPS 32; after 17 frames of 1/16 s it reads 17 and
		// 16, so the 33 earlier frames have dropped out.
		Assert.Equal("FPS:  33   cFPS:  32", text.text);
		for (int i = 0; i < 17; i++) Host.Step(1f / 16);
		Assert.Equal("FPS:  17   cFPS:  16", text.text);
	}

	[Fact]
	public void CubeRotatorTurnsBySpeedAndPausesOnToggle()
	{
		CubeRotator cube = null;
		TestWorld.Load(() => cube = Make.Add<CubeRotator>(Make.Obj("Cube")));
		// At 90 degrees a second, 16 steps (0.5 s) give 45; the 16 paused steps add nothing.
		cube.speed = 90;
		steps(16);
		Assert.Equal(45, cube.transform.eulerAngles.z, 3);
		cube.togglePauseRotation();
		steps(16);
		Assert.Equal(45, cube.transform.eulerAngles.z, 3);
		cube.togglePauseRotation();
		steps(16);
		Assert.Equal(90, cube.transform.eulerAngles.z, 3);
	}

	[Fact]
	public void CfxHelpersTurnMoveAndCleanUp()
	{
		GameObject spin = null, dir = null, move = null, orbit = null, burst = null, kept = null, alive = null, holder = null, spark = null, fx = null;
		TestWorld.Load(() =>
		{
			spin = Make.Obj("Spin");
			Make.Add<CFX2_AutoRotate>(spin).speed = new Vector3(0, 0, 90);
			dir = Make.Obj("Dir");
			CFX_Demo_RandomDir rd = Make.Add<CFX_Demo_RandomDir>(dir);
			rd.min = new Vector3(0, 0, 30);
			rd.max = new Vector3(0, 0, 60);
			move = Make.Obj("Move");
			CFX_Demo_RandomDirectionTranslate t = Make.Add<CFX_Demo_RandomDirectionTranslate>(move);
			t.speed = 2;
			t.baseDir = Vector3.right;
			orbit = Make.Obj("Orbit", null, 10);
			CFX_Demo_RotateCamera rc = Make.Add<CFX_Demo_RotateCamera>(orbit);
			rc.rotationCenter = spin.transform;
			rc.speed = 90;
			foreach (string n in new[] { "Burst", "Kept", "Alive" })
			{
				GameObject go = Make.Obj(n);
				ParticleSystem ps = Make.Add<ParticleSystem>(go);
				if (n == "Alive") ps.Play();
				Make.Add<CFX_AutoDestructShuriken>(go).OnlyDeactivate = n == "Kept";
				if (n == "Burst") burst = go; else if (n == "Kept") kept = go; else alive = go;
			}
			holder = Make.Obj("Holder");
			spark = Make.Obj("Spark", holder.transform);
			Make.Add<CFX_AutodestructWhenNoChildren>(holder);
			fx = Make.Obj("Fx");
			Make.Add<ParticleSystem>(Make.Obj("Smoke", fx.transform));
			Make.Add<CFX_ShurikenThreadFix>(fx);
		});
		ParticleSystem smoke = fx.GetComponentInChildren<ParticleSystem>();
		// Emission is off right after load, and on and playing after the first frame.
		Assert.False(smoke.enableEmission);
		float z = dir.transform.eulerAngles.z;
		Assert.InRange(z, 30, 60);

		Host.Step(Dt);
		Assert.True(smoke.enableEmission && smoke.isPlaying);
		// Together with the first step this makes 32 steps, one second. Spin turns 90 degrees,
		// move travels 2 along x, and orbit turns 90 degrees round spin, going from x 10 to x 0 at
		// distance 10.
		steps(31);
		Assert.Equal(90, spin.transform.eulerAngles.z, 3);
		// The random z picked at load stays fixed.
		Assert.Equal(z, dir.transform.eulerAngles.z, 3);
		Vector3 p = move.transform.position;
		Assert.Equal(2, p.x, 3);
		Assert.Equal(0, p.y, 3);
		Assert.InRange(p.z, 0, 2.001f);
		Assert.Equal(0, orbit.transform.position.x, 3);
		Assert.Equal(10, orbit.transform.position.magnitude, 3);
		// Of the finished particle systems, Burst, never played, is destroyed, Kept is only
		// deactivated, and Alive, still playing, stays.
		Assert.False(burst);
		Assert.True(kept && !kept.active);
		Assert.True(alive.active);

		Assert.True(holder);
		// Holder goes away within two steps of its last child being gone.
		UnityEngine.Object.Destroy(spark);
		steps(2);
		Assert.False(holder);
		Assert.Empty(Host.Exceptions);
	}
}
