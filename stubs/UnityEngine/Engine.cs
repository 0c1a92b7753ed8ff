// Stand-in for the Unity engine's static services the scripts call: Application, Time, Input,
// Cursor, Screen, Debug, Resources and the Camera. Their state is held for PlayerLoop.cs.
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Application
	{
		public static int loadedLevel { get; internal set; }
		public static bool isPlaying { get { return true; } }
		public static void LoadLevel(string name) { PlayerLoop.LoadLevel(name); }
		public static AsyncOperation LoadLevelAsync(string name) { return PlayerLoop.LoadLevelAsync(name); }
		public static void Quit() { PlayerLoop.quitRequested = true; }
	}

	public static class Time
	{
		public static float timeScale = 1f;
		public static float deltaTime { get { return PlayerLoop.FrameTime * timeScale; } }
		public static float time { get; internal set; }
		public static int frameCount { get { return PlayerLoop.frameCount; } }
		internal static void Reset() { timeScale = 1f; time = 0; }
	}

	public enum KeyCode
	{
		None, Return, Escape, Space, BackQuote, KeypadEnter, I,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		Keypad0, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9
	}

	public static class Input
	{
		public static bool GetButton(string name) { return PlayerLoop.held.Contains(name); }
		public static bool GetButtonDown(string name) { return GetButton(name) && !PlayerLoop.heldBefore.Contains(name); }
		public static bool GetKeyDown(KeyCode key) { return GetButtonDown(key.ToString()); }
		public static float GetAxis(string name) { return PlayerLoop.axes.TryGetValue(name, out float v) ? v : 0f; }
		public static bool anyKeyDown { get { return PlayerLoop.held.Any(h => !PlayerLoop.heldBefore.Contains(h)); } }
	}

	public enum CursorLockMode { None, Locked, Confined }
	public static class Cursor
	{
		public static CursorLockMode lockState;
		public static bool visible = true;
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1920 by 1080 in this stub, unlike Unity, which reports the size of the actual
		/// game window.
		/// </summary>
		public static int width { get { return 1920; } }
		public static int height { get { return 1080; } }
	}

	public static class Debug
	{
		public static void Log(object message) { System.Console.WriteLine(message); }
		public static void LogWarning(object message) { System.Console.WriteLine(message); }
		public static void LogError(object message)
		{
			PlayerLoop.errors.Add("" + message);
			System.Console.WriteLine("Error: " + message);
		}
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public static class Resources
	{
		public static Object Load(string path) { return Load<TextAsset>(path); }
		public static T Load<T>(string path) where T : Object
		{
			// Any path yields a 1-second AudioClip, even one with no asset behind it, unlike
			// Unity, which returns null for a path it cannot find. Other types are looked up only
			// as a .txt file under Assets/Resources.
			if (typeof(T) == typeof(AudioClip))
				return (T)(Object)new AudioClip { name = path, length = 1f };
			string file = Path.Combine("Assets", "Resources", path + ".txt");
			if (!File.Exists(file))
				return null;
			return (T)(Object)new TextAsset { name = Path.GetFileNameWithoutExtension(file), text = File.ReadAllText(file) };
		}
		public static void UnloadAsset(Object asset) { }
	}

	public sealed class Camera : Behaviour
	{
		public float fieldOfView = 60f;

		public static Camera main
		{
			get
			{
				return PlayerLoop.behaviours.OfType<Camera>().FirstOrDefault(c => c.isActiveAndEnabled && c.gameObject.tag == "MainCamera");
			}
		}

		/// <summary>Perspective projection onto the screen; z is the distance in front of the camera.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float scale = Screen.height / 2f / Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
			if (local.z == 0)
				return new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
			return new Vector3(Screen.width / 2f + local.x / local.z * scale, Screen.height / 2f + local.y / local.z * scale, local.z);
		}
	}
}
