// The start: plays the engine's part. It loads a level, then reads standard input one line a
// step and prints what changed on screen after each.
//   [N] token…             hold buttons, keys (KeyCode names) or axes (Name=value) for N frames
//   send PATH METHOD [ARG] SendMessage to the object at PATH, as a UI button or editor event does
//   click PATH             a mouse click on that object (OnMouseDown)
// "_" in a token stands for a space; a blank line is one frame with nothing held.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	public static int Main(string[] args)
	{
		Scenes.Register();
		PlayerLoop.Boot(args.Length > 0 ? args[0] : "Menu");
		ScreenPrinter screen = new ScreenPrinter();
		screen.Print();
		string line;
		while (!PlayerLoop.quitRequested && (line = Console.ReadLine()) != null)
		{
			Run(line.Trim());
			screen.Print();
		}
		return 0;
	}

	/// <summary>Carries out one input line and runs its frames.</summary>
	public static void Run(string line)
	{
		string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length >= 3 && words[0] == "send")
		{
			GameObject target = PlayerLoop.Find(words[1]);
			if (target == null)
				Console.WriteLine("no object " + words[1]);
			else if (words.Length > 3)
				target.SendMessage(words[2], int.TryParse(words[3], out int number) ? number : bool.TryParse(words[3], out bool flag) ? flag : (object)words[3].Replace('_', ' '));
			else
				target.SendMessage(words[2]);
			PlayerLoop.Step();
			return;
		}
		if (words.Length == 2 && words[0] == "click")
		{
			GameObject target = PlayerLoop.Find(words[1]);
			if (target == null)
				Console.WriteLine("no object " + words[1]);
			PlayerLoop.Click(target);
			PlayerLoop.Step();
			return;
		}
		int frames = 1;
		if (words.Length > 0 && int.TryParse(words[0], out frames))
			words = words.Skip(1).ToArray();
		else
			frames = 1;
		PlayerLoop.Hold(words);
		PlayerLoop.Step(frames);
		PlayerLoop.Hold();
	}
}

/// <summary>Prints what changed on screen since the last print.</summary>
public class ScreenPrinter
{
	Dictionary<string, string> _last = new Dictionary<string, string>();
	string _level;

	public void Print()
	{
		Console.WriteLine("frame " + PlayerLoop.frameCount);
		bool sameLevel = PlayerLoop.loadedLevel == _level;
		if (!sameLevel)
		{
			_level = PlayerLoop.loadedLevel;
			Console.WriteLine("level " + _level);
		}
		Dictionary<string, string> now = Snapshot();
		foreach (KeyValuePair<string, string> entry in now)
		{
			// A value may carry what it is compared by after a '|'. Poses and visibility print on
			// change; texts, lights and effects also when new.
			bool known = _last.TryGetValue(entry.Key, out string before);
			// A new object prints its visibility only when active with its renderer off.
			if (known ? Compared(before) != Compared(entry.Value) : !entry.Key.EndsWith(" @") && (!entry.Key.EndsWith(" is") || entry.Value == "hidden" && PlayerLoop.Find(entry.Key.Substring(0, entry.Key.Length - 3))?.activeInHierarchy == true))
				Console.WriteLine(entry.Key + " " + entry.Value.Split('|')[0]);
		}
		foreach (string key in _last.Keys)
			if (sameLevel && key.EndsWith(" is") && !now.ContainsKey(key))
				Console.WriteLine(key.Substring(0, key.Length - 3) + " destroyed");
		foreach (var (source, clip) in PlayerLoop.TakePlayed())
			if (source != null)
				Console.WriteLine(PlayerLoop.PathOf(source.gameObject) + " plays " + clip);
		_last = now;
	}

	static string Compared(string value) { return value.Substring(value.IndexOf('|') + 1); }
	static string F(float v) { return v.ToString("0.##", CultureInfo.InvariantCulture); }
	static string V(Vector3 v) { return F(v.x) + "," + F(v.y) + "," + F(v.z); }
	static Vector3 Round(Vector3 v) { return new Vector3(Mathf.Round(v.x) % 360, Mathf.Round(v.y) % 360, Mathf.Round(v.z) % 360); }

	static Dictionary<string, string> Snapshot()
	{
		Dictionary<string, string> s = new Dictionary<string, string>();
		s["timeScale"] = F(Time.timeScale);
		s["cursor"] = Cursor.lockState.ToString();
		foreach (GameObject go in PlayerLoop.Objects)
		{
			string path = PlayerLoop.PathOf(go);
			Transform t = go.transform;
			s[path + " @"] = V(t.position) + " rot " + V(Round(t.eulerAngles)) + "|" + V(t.localPosition) + V(Round(t.localEulerAngles));
			Renderer renderer = go.GetComponent<Renderer>();
			Graphic graphic = go.GetComponent<Graphic>();
			bool shown = go.activeInHierarchy && (renderer == null || renderer.enabled) && (graphic == null || graphic.enabled);
			s[path + " is"] = shown ? (graphic != null && !(graphic is Text) ? "shown alpha " + F(graphic.color.a) : "shown") : "hidden";
			if (shown && renderer != null && go.GetComponent<PickUpAbleObject>() != null && renderer.material.GetColor("_MKGlowColor") != Color.black)
				s[path + " is"] = "shown glowing";
			if (!go.activeInHierarchy)
				continue;
			if (go.GetComponent<Text>() != null)
				s[path + ":"] = "\"" + go.GetComponent<Text>().text + "\"";
			if (go.GetComponent<TextMesh>() != null && (renderer == null || renderer.enabled))
				s[path + " text:"] = "\"" + go.GetComponent<TextMesh>().text + "\"";
			if (go.GetComponent<Light>() != null)
			{
				Light l = go.GetComponent<Light>();
				s[path + " light"] = (l.enabled ? "on" : "off") + " intensity " + F(l.intensity) + " range " + F(l.range) + " angle " + F(l.spotAngle);
			}
			PostEffectsBase[] effects = go.GetComponents<PostEffectsBase>();
			for (int i = 0; i < effects.Length; i++)
			{
				PostEffectsBase effect = effects[i];
				string value = effect is ScreenOverlayCS o ? F(o.intensity) : effect is ContrastEnhance c ? F(c.intensity) : effect is MotionBlur m ? F(m.blurAmount) : null;
				if (value != null)
					s[path + " " + effect.GetType().Name + "#" + i] = value;
			}
		}
		return s;
	}
}
