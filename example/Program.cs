using System;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// The start: does the host's part. Registers every scene builder, loads Logo, then reads typed lines
/// and runs frames at 1/60 s for each (see README). What the game logs goes to standard output.
/// </summary>
public static class Program
{
	const string Usage = "commands: press|hold|release X Y, tap|down|up ID SECONDID, key NAME down|up, axis NAME VALUE, "
		+ "icade BUTTON down|up, focus true|false, pause true|false, wait SECONDS, show, state, quit";

	public static void Main(string[] args)
	{
		PlayerPrefs.FilePath = "player.prefs";
		// Managers only, unless a scene file registers its own Logo.
		Host.RegisterScene("Logo", Managers.Build);
		foreach (Type t in typeof(Program).Assembly.GetTypes())
		{
			MethodInfo m = t.IsAbstract && t.IsSealed ? t.GetMethod("Register", BindingFlags.Public | BindingFlags.Static, Type.EmptyTypes) : null;
			if (m != null && m.ReturnType == typeof(void)) m.Invoke(null, null);
		}
		Host.LoadScene("Logo");
		Console.WriteLine("[Example] ready; " + Usage);
		string line;
		while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
		{
			string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0) continue;
			if (w[0] == "quit") break;
			try
			{
				if (!run(w)) Console.WriteLine(Usage);
			}
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is OverflowException)
			{
				Console.WriteLine(Usage);
			}
		}
	}

	static float num(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	static bool on(string s)
	{
		if (s == "down" || s == "true") return true;
		if (s == "up" || s == "false") return false;
		throw new FormatException();
	}

	public static bool run(string[] w)
	{
		switch (w[0])
		{
			case "press": case "hold": case "release":
				mouse(new Vector3(num(w[1]), num(w[2])), w[0] != "release");
				return true;
			case "tap": case "down": case "up":
				bool found = false;
				Vector3? p = uiPoint(int.Parse(w[1]), int.Parse(w[2]), ref found);
				string ids = w[1] + " " + w[2];
				if (p == null) { Console.WriteLine(found ? "[Example] UI object " + ids + " is not on screen" : "[Example] no active UI object " + ids); return true; }
				if (w[0] != "up") mouse(p.Value, true);
				if (w[0] == "tap") { mouse(p.Value, true); mouse(p.Value, true); }
				if (w[0] != "down") { mouse(p.Value, false); Host.Step(); }
				return true;
			case "key":
				Input.SetKey(w[1], on(w[2]));
				break;
			case "axis":
				Input.SetAxis(w[1], num(w[2]));
				break;
			case "icade":
				FieldInfo f = typeof(iCadeState).GetField(w[1], BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
				if (f == null) return false;
				object s = iCadeBinding.state;
				f.SetValue(s, on(w[2]));
				iCadeBinding.state = (iCadeState)s;
				break;
			case "focus":
				Host.SendToAll("OnApplicationFocus", on(w[1]));
				break;
			case "pause":
				Host.SendToAll("OnApplicationPause", on(w[1]));
				break;
			case "wait":
				Host.Run(num(w[1]));
				return true;
			case "show":
				show();
				return true;
			case "state":
				Console.WriteLine("state " + (CoreManager.Instance ? CoreManager.Instance.CurrentState.ToString() : "-")
					+ " time " + Time.time.ToString("0.00", CultureInfo.InvariantCulture) + " frame " + Time.frameCount + " scene " + Application.loadedLevelName);
				return true;
			default:
				return false;
		}
		Host.Step();
		return true;
	}

	/// <summary>Mouse (touch) at a screen point, button down or up, then one frame.</summary>
	static void mouse(Vector3 screen, bool down)
	{
		Input.SetMousePosition(screen);
		Input.SetKey("Mouse0", down);
		Host.Step();
	}

	/// <summary>Screen point of the centre of the active UI object with these ids, seen by the main camera,
	/// if it is on screen; found tells whether there is such an object at all.</summary>
	static Vector3? uiPoint(int id, int secondId, ref bool found)
	{
		Camera cam = Camera.main;
		if (!cam) return null;
		foreach (GameObject go in Host.Objects)
		{
			UI_BaseClass ui = go.GetComponent<UI_BaseClass>();
			if (ui && shown(go) && ui.Id == id && ui.SecondId == secondId)
			{
				found = true;
				Collider c = ui.collider;
				Vector3 s = cam.WorldToScreenPoint(c ? c.bounds.center : go.transform.position);
				if (s.x >= 0 && s.y >= 0 && s.x <= Screen.width && s.y <= Screen.height) return new Vector3(s.x, s.y);
			}
		}
		return null;
	}

	static bool shown(GameObject go)
	{
		for (Transform t = go.transform; t != null; t = t.parent)
			if (!t.gameObject.active) return false;
		return true;
	}

	/// <summary>One line per active object, children indented under their parent: name, position,
	/// text shown, sprite animation and frame, UI ids.</summary>
	static void show()
	{
		foreach (GameObject go in Host.Objects)
			if (go.transform.parent == null) show(go.transform, "");
	}

	static void show(Transform t, string indent)
	{
		GameObject go = t.gameObject;
		if (!go.active) return;
		StringBuilder b = new StringBuilder(indent).Append(go.name);
		b.Append(string.Format(CultureInfo.InvariantCulture, " ({0:0.#}, {1:0.#})", t.position.x, t.position.y));
		TextMesh tm = go.GetComponent<TextMesh>();
		GUIText gt = go.GetComponent<GUIText>();
		if (tm) b.Append(" \"").Append(tm.text).Append('"');
		if (gt) b.Append(" \"").Append(gt.text).Append('"');
		SpriteBase spr = go.GetComponent<SpriteBase>();
		UVAnimation a = spr ? spr.GetCurAnim() : null;
		if (a != null) b.Append(" [").Append(a.name).Append(':').Append(a.GetCurPosition()).Append(']');
		UI_BaseClass ui = go.GetComponent<UI_BaseClass>();
		if (ui) b.Append(" ui ").Append(ui.Id).Append(' ').Append(ui.SecondId).Append(ui.Enable ? "" : " off");
		Console.WriteLine(b);
		foreach (Transform child in t) show(child, indent + "  ");
	}
}
