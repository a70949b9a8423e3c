// The shared fixture: starts the game as a new run of the program would (fresh static state, PlayerPrefs in a
// temporary file, the scenes that host/ builds) and drives it the way host/ does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
	static readonly Dictionary<FieldInfo, object> statics = new Dictionary<FieldInfo, object>();
	static string prefsPath;
	internal static StringWriter output;

	static Play()
	{
		foreach (Type type in typeof(PlayerData).Assembly.GetTypes())
		{
			if (type.Namespace == "UnityEngine" || type.ContainsGenericParameters)
			{
				continue;
			}
			foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (!field.IsLiteral && !field.IsInitOnly)
				{
					statics[field] = copy(field.GetValue(null));
				}
			}
		}
	}

	static object copy(object value)
	{
		Array array = value as Array;
		return null != array ? array.Clone() : value;
	}

	/// A first run, with no saved progress.
	internal static void start()
	{
		prefsPath = Path.GetTempFileName();
		File.Delete(prefsPath);
		run();
	}

	/// A new run of the program on the same saved progress, saved as the program saves it when it ends.
	internal static void restart()
	{
		PlayerPrefs.Save();
		run();
	}

	static void run()
	{
		foreach (KeyValuePair<FieldInfo, object> pair in statics)
		{
			pair.Key.SetValue(null, copy(pair.Value));
		}
		Engine.reset();
		UnityEngine.Random.rng = new System.Random(1);
		output = new StringWriter();
		Console.SetOut(output);
		Host.start(prefsPath);
	}

	static void command(string line)
	{
		Assert.Null(Host.command(line));
	}

	internal static void click(string name) { command("click " + name); }
	internal static void press(string name) { command("press " + name); }
	internal static void release() { command("release"); }
	internal static void key(string name) { command("key " + name); }
	internal static void tilt(float x) { command("tilt " + x.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
	internal static void wait(float seconds) { command("wait " + seconds.ToString(System.Globalization.CultureInfo.InvariantCulture)); }

	/// The object at that path from the scene's root ("/PopupUI/Camera/Anchor/RateDlg"), active or not.
	internal static GameObject find(string path)
	{
		string[] parts = path.TrimStart('/').Split(new char[] { '/' }, 2);
		foreach (GameObject go in Engine.objects)
		{
			if (null == go.transform.parent && go.name == parts[0])
			{
				return parts.Length > 1 ? go.transform.Find(parts[1]).gameObject : go;
			}
		}
		return null;
	}

	internal static bool shown(string path)
	{
		return find(path).activeInHierarchy;
	}

	internal static string label(string path)
	{
		return find(path).GetComponent<UILabel>().text;
	}

	internal static bool playing(string clip)
	{
		foreach (GameObject go in Engine.objects)
		{
			AudioSource src = go.GetComponent<AudioSource>();
			if (null != src && src.clip.name == clip && src.isPlaying)
			{
				return true;
			}
		}
		return false;
	}

	/// Menu through the login reward (closed) and StartGame, then StartBtn into the driving scene.
	internal static void drive()
	{
		if (shown("/PopupUI/Camera/Anchor/LoginRewardDlg"))
		{
			click("Close");
			wait(0.5f);
		}
		click("StartGame");
		click("StartBtn");
		wait(0.1f);
	}
}
