// Stand-in for the Unity engine's runtime services (time, input, prefs, log, application, screen,
// camera, audio, renderers, particles, legacy animation), written for this project. No rendering
// or sound output: each keeps the state the scripts read; audio sources print their plays and
// stops.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		public static float timeSinceLevelLoad { get; internal set; }
		public static float maximumDeltaTime = 1f / 3f;
		public static int frameCount { get; private set; }

		internal static void Advance(float dt)
		{
			deltaTime = Mathf.Min(dt, maximumDeltaTime);
			time += deltaTime;
			timeSinceLevelLoad += deltaTime;
			frameCount++;
		}
		internal static void Reset()
		{
			deltaTime = time = timeSinceLevelLoad = 0;
			frameCount = 0;
			maximumDeltaTime = 1f / 3f;
		}
	}

	public enum KeyCode { None, Escape, Space, Return, LeftArrow, RightArrow, UpArrow, DownArrow, Mouse0, Mouse1 }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	/// <summary>Input state is set by the host between frames; Down/Up hold in the frame of the change.</summary>
	public static class Input
	{
		static readonly HashSet<string> _held = new HashSet<string>(), _last = new HashSet<string>();
		static readonly Dictionary<string, float> _axes = new Dictionary<string, float>();
		public static Vector3 mousePosition { get; private set; }

		public static void SetMousePosition(Vector3 p) { mousePosition = p; }
		/// <summary>A key (KeyCode name) or a virtual button ("Left", "Jump") goes down or up.</summary>
		public static void SetKey(string name, bool down) { if (down) _held.Add(name); else _held.Remove(name); }
		public static void SetAxis(string name, float value) { _axes[name] = value; }

		public static bool GetKey(KeyCode key) { return _held.Contains(key.ToString()); }
		public static bool GetKeyDown(KeyCode key) { return _held.Contains(key.ToString()) && !_last.Contains(key.ToString()); }
		public static bool GetKeyUp(KeyCode key) { return !_held.Contains(key.ToString()) && _last.Contains(key.ToString()); }
		public static bool GetButton(string name) { return _held.Contains(name); }
		/// <summary>
		/// An axis that was never set reads 0 in this stub, while Unity throws an ArgumentException
		/// for an axis that is not set up.
		/// </summary>
		public static float GetAxisRaw(string name) { float v; return _axes.TryGetValue(name, out v) ? v : 0; }

		internal static void EndFrame() { _last.Clear(); _last.UnionWith(_held); }
		internal static void Reset() { _held.Clear(); _last.Clear(); _axes.Clear(); mousePosition = Vector3.zero; }
	}

	/// <summary>Values live in memory and in the file named by FilePath, so they survive a restart.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, string> _values = new Dictionary<string, string>();
		static string _path;

		public static string FilePath
		{
			get { return _path; }
			set
			{
				_path = value;
				_values.Clear();
				if (value != null && File.Exists(value))
					foreach (string line in File.ReadAllLines(value))
					{
						int tab = line.IndexOf('\t');
						if (tab > 0) _values[line.Substring(0, tab)] = line.Substring(tab + 1);
					}
			}
		}

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue)
		{
			string v;
			return _values.TryGetValue(key, out v) ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
		}
		public static float GetFloat(string key) { return GetFloat(key, 0); }
		public static float GetFloat(string key, float defaultValue)
		{
			string v;
			return _values.TryGetValue(key, out v) ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
		}
		public static void SetInt(string key, int value) { set(key, value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { set(key, value.ToString("R", CultureInfo.InvariantCulture)); }
		public static void DeleteAll() { _values.Clear(); Save(); }

		/// <summary>
		/// Every set writes the whole file at once, and newlines in the value become spaces. Unity
		/// keeps changes in memory until Save or quit and stores the value as given.
		/// </summary>
		static void set(string key, string value)
		{
			_values[key] = value.Replace('\n', ' ');
			Save();
		}
		public static void Save()
		{
			if (_path == null) return;
			List<string> lines = new List<string>();
			foreach (var kv in _values) lines.Add(kv.Key + "\t" + kv.Value);
			File.WriteAllLines(_path, lines);
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine("[Log] " + message); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Console.WriteLine("[Warning] " + message); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Console.WriteLine("[Error] " + message); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void Break() { Console.WriteLine("[Break]"); }
	}

	public static class Application
	{
		public static int targetFrameRate;
		public static string loadedLevelName { get { return Host.LoadedLevelName; } }
		public static void LoadLevel(string name) { Host.QueueLoad(name, false); }
		public static void LoadLevelAdditive(string name) { Host.QueueLoad(name, true); }
		public static AsyncOperation LoadLevelAsync(string name) { return Host.QueueLoad(name, false); }
		public static AsyncOperation LoadLevelAdditiveAsync(string name) { return Host.QueueLoad(name, true); }
		public static void OpenURL(string url) { Console.WriteLine("[Application] OpenURL " + url); }
		public static void Quit() { Host.QuitRequested = true; Console.WriteLine("[Application] Quit"); }
	}

	public static class Screen
	{
		public static int width = 1136, height = 640;
		static bool _fullScreen;
		public static bool fullScreen
		{
			get { return _fullScreen; }
			set { _fullScreen = value; Console.WriteLine("[Screen] fullScreen " + value); }
		}
	}

	public static class SystemInfo
	{
		/// <summary>
		/// Gives the machine name, while Unity gives a per-device hashed identifier.
		/// </summary>
		public static string deviceUniqueIdentifier { get { return Environment.MachineName; } }
	}

	/// <summary>Orthographic, looking along +z without rotation.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public bool orthographic = true;

		public static Camera main
		{
			get
			{
				foreach (GameObject go in Host.Objects)
					if (go._active && go.tag == "MainCamera")
					{
						Camera c = go.GetComponent<Camera>();
						if (c && c.enabled) return c;
					}
				return null;
			}
		}
		public static Camera mainCamera { get { return main; } }

		/// <summary>
		/// Always maps as an orthographic camera that looks along +z. The orthographic flag and the
		/// camera's rotation are ignored, unlike Unity, which projects by both.
		/// </summary>
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			float aspect = (float)Screen.width / Screen.height;
			Vector3 p = transform.position;
			return new Vector3(p.x + (v.x - 0.5f) * 2 * orthographicSize * aspect, p.y + (v.y - 0.5f) * 2 * orthographicSize, p.z + v.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 v) { return ViewportToWorldPoint(new Vector3(v.x / Screen.width, v.y / Screen.height, v.z)); }
		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			float aspect = (float)Screen.width / Screen.height;
			Vector3 p = transform.position;
			return new Vector3(((w.x - p.x) / (2 * orthographicSize * aspect) + 0.5f) * Screen.width, ((w.y - p.y) / (2 * orthographicSize) + 0.5f) * Screen.height, w.z - p.z);
		}
		public Ray ScreenPointToRay(Vector3 v) { return new Ray(ScreenToWorldPoint(new Vector3(v.x, v.y, 0)), Vector3.forward); }
	}

	public class AudioClip : Object
	{
		public float length = 1;
	}

	/// <summary>isPlaying stays true for the clip's length over pitch unless it loops.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1, pan;
		float _pitch = 1, _end = -1;
		bool _playing;

		public float pitch
		{
			get { return _pitch; }
			set
			{
				if (isPlaying && !loop && value != 0) _end = Time.time + (_end - Time.time) * Mathf.Abs(_pitch / value);
				_pitch = value;
			}
		}
		public bool isPlaying { get { return _playing && (loop || Time.time < _end); } }
		public void Play()
		{
			_playing = true;
			_end = Time.time + (clip ? clip.length : 0) / Mathf.Max(Mathf.Abs(_pitch), 1e-3f);
			print("Play");
		}
		public void Stop() { if (isPlaying) print("Stop"); _playing = false; }
		public void Pause() { _playing = false; }
		void print(string call)
		{
			Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "[Audio] {0} {1} volume {2:0.##} pan {3:0.##}{4}", call, clip ? clip.name : "-", volume, pan, loop ? " loop" : ""));
		}
	}

	public class Material : Object
	{
		public Color color = Color.white;
	}
	public class Mesh : Object {}
	public class TextAsset : Object
	{
		public string text = "";
	}
	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
	}
	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial = new Material();
		public Material material { get { return sharedMaterial; } set { sharedMaterial = value; } }
	}
	public class MeshRenderer : Renderer {}
	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
	}
	public class GUIText : Behaviour
	{
		public string text = "";
		public Color color = Color.white;
	}

	/// <summary>Keeps play state and colour; no particles are simulated.</summary>
	public class ParticleSystem : Component
	{
		public Color startColor = Color.white;
		public bool enableEmission = true;
		public bool isPlaying { get; private set; }
		public bool isPaused { get; private set; }
		public void Play() { Play(true); }
		public void Play(bool withChildren) { isPlaying = true; isPaused = false; each(withChildren, p => p.Play(false)); }
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren) { isPlaying = false; isPaused = false; each(withChildren, p => p.Stop(false)); }
		public void Pause() { Pause(true); }
		public void Pause(bool withChildren) { isPaused = true; each(withChildren, p => p.Pause(false)); }
		/// <summary>
		/// Ignores withChildren and returns the play flag only. Unity's IsAlive stays true while
		/// emitted particles remain.
		/// </summary>
		public bool IsAlive(bool withChildren) { return isPlaying; }
		void each(bool withChildren, Action<ParticleSystem> act)
		{
			if (!withChildren) return;
			foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>())
				if (p != this) act(p);
		}
	}

	public class AnimationState
	{
		public string name;
		public float length, speed = 1, time;
		public bool enabled;
		public WrapMode wrapMode = WrapMode.Once;
	}
	public enum WrapMode { Once, Loop }

	/// <summary>Legacy animation: named states of a length whose time runs by speed while playing;
	/// stopping or reaching the end of a play-once clip rewinds it.</summary>
	public class Animation : MonoBehaviour
	{
		readonly Dictionary<string, AnimationState> _states = new Dictionary<string, AnimationState>();
		public AnimationState this[string name] { get { AnimationState s; return _states.TryGetValue(name, out s) ? s : null; } }
		public AnimationState AddClip(string name, float length, WrapMode wrapMode = WrapMode.Once)
		{
			return _states[name] = new AnimationState { name = name, length = length, wrapMode = wrapMode };
		}
		public bool isPlaying { get { foreach (var s in _states.Values) if (s.enabled) return true; return false; } }
		public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.enabled; }
		public bool Play(string name)
		{
			AnimationState s = this[name];
			if (s == null) return false;
			foreach (var o in _states.Values) o.enabled = false;
			s.enabled = true;
			return true;
		}
		public void Stop() { foreach (var s in _states.Values) { s.enabled = false; s.time = 0; } }
		public void Rewind() { foreach (var s in _states.Values) s.time = 0; }
		/// <summary>
		/// Does nothing here, while Unity's Sample applies the current animation state to the
		/// object.
		/// </summary>
		public void Sample() {}

		void Update()
		{
			foreach (var s in _states.Values)
				if (s.enabled)
				{
					s.time += Time.deltaTime * s.speed;
					if (s.wrapMode == WrapMode.Once && s.time >= s.length) { s.time = 0; s.enabled = false; }
				}
		}
	}
}
