// The start: does the engine's part. Loads "MainMenu", runs frames at Application.targetFrameRate and reads typed
// commands from standard input, one a line, until quit or the end of input.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;

static class Host
{
	static void Main()
	{
		start(Environment.GetEnvironmentVariable("RACING_PREFS") ?? "PlayerPrefs.txt");
		string line;
		while (!Engine.quit && null != (line = Console.ReadLine()))
		{
			string output = command(line.Trim());
			if (null != output)
			{
				Console.Write(output);
			}
		}
		// As Unity does when the application quits.
		PlayerPrefs.Save();
	}

	internal static void start(string prefsPath)
	{
		Scenes.register();
		PlayerPrefs.open(prefsPath);
		Engine.loadScene("MainMenu");
		frame();
	}

	internal static void frame()
	{
		Engine.runFrame(1f / Application.targetFrameRate);
	}

	/// Runs one command; gives what it prints, or null.
	internal static string command(string line)
	{
		string[] words = line.Split(new char[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		string arg = words.Length > 1 ? words[1].Trim() : "";
		float number;
		switch (words.Length > 0 ? words[0] : "")
		{
			case "show":
				return show();
			case "click":
				return trigger(arg, "onClick");
			case "press":
				return trigger(arg, "onPress");
			case "release":
				Input.mouseUp.Add(0);
				frame();
				return null;
			case "key":
				KeyCode key;
				if (!Enum.TryParse(arg, out key))
				{
					return "no key " + arg + "\n";
				}
				Input.keysDown.Add(key);
				frame();
				return null;
			case "tilt":
				if (!float.TryParse(arg, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out number))
				{
					return "tilt takes a number\n";
				}
				Input.acceleration = new Vector3(number, 0, 0);
				return null;
			case "wait":
				if (!float.TryParse(arg, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out number))
				{
					return "wait takes seconds\n";
				}
				for (int i = (int)Math.Round(number * Application.targetFrameRate); i > 0 && !Engine.quit; i--)
				{
					frame();
				}
				return null;
			case "quit":
				Engine.quit = true;
				return null;
			case "":
				return null;
			default:
				return "unknown command: " + line + " (show, click NAME, press NAME, release, key NAME, tilt X, wait SECONDS, quit)\n";
		}
	}

	/// The active button of that name, topmost first; its handler is the nearest script above it that has one.
	static string trigger(string name, string handler)
	{
		// Input reaches the scripts within a frame, after the Start of what a level load brought.
		Engine.runStarts();
		for (int i = Engine.objects.Count - 1; i >= 0; i--)
		{
			GameObject go = Engine.objects[i];
			UIEventTrigger button = go.GetComponent<UIEventTrigger>();
			if (go.name != name || null == button || !go.activeInHierarchy)
			{
				continue;
			}
			for (Transform t = go.transform; null != t; t = t.parent)
			{
				foreach (Component c in t.gameObject.components.ToArray())
				{
					MethodInfo method = Engine.message(c.GetType(), handler);
					if (c is MonoBehaviour && null != method && method.GetParameters().Length == 0)
					{
						UIEventTrigger.current = button;
						try
						{
							Engine.invoke(c, method, null);
						}
						finally
						{
							UIEventTrigger.current = null;
						}
						frame();
						return null;
					}
				}
			}
		}
		return "no active button " + name + "\n";
	}

	/// The screen: the scene, the UI as a tree, the audio playing, the GUI text and the other objects.
	internal static string show()
	{
		// The first screen after a level load is drawn after the loaded scene's Start.
		Engine.runStarts();
		StringBuilder sb = new StringBuilder();
		sb.Append("scene: " + Engine.sceneName + "\n");
		List<string> music = new List<string>(), sounds = new List<string>();
		foreach (GameObject go in Engine.objects)
		{
			AudioSource src = go.GetComponent<AudioSource>();
			if (null != src && src.isPlaying)
			{
				(go.transform.parent.name == "Music" ? music : sounds).Add(src.clip.name);
			}
		}
		foreach (GameObject go in Engine.objects)
		{
			if (null == go.transform.parent && go.activeSelf)
			{
				if (null != go.GetComponent<UIPanel>())
				{
					tree(go.transform, 0, sb);
				}
				else if (go.name != "AudioPlayer")
				{
					sb.Append(go.name + " " + go.transform.position + "\n");
				}
			}
		}
		sb.Append("music: " + string.Join(", ", music) + "\n");
		sb.Append("sounds: " + string.Join(", ", sounds) + "\n");
		if (GUI.drawn.Count > 0)
		{
			sb.Append("GUI: " + string.Join(" | ", GUI.drawn) + "\n");
		}
		if (null != UnityFacade.instance().banner)
		{
			sb.Append("[ad] banner at " + UnityFacade.instance().banner + "\n");
		}
		return sb.ToString();
	}

	static void tree(Transform t, int depth, StringBuilder sb)
	{
		UILabel label = t.GetComponent<UILabel>();
		sb.Append(new string(' ', depth * 2) + t.name + (null != label ? ": " + label.text : "") + "\n");
		for (int i = 0; i < t.childCount; i++)
		{
			if (t.GetChild(i).gameObject.activeSelf)
			{
				tree(t.GetChild(i), depth + 1, sb);
			}
		}
	}
}
