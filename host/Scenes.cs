// The engine's part that the editor's scenes and prefabs play in Unity: the two scenes and the prefabs, built in code,
// with just the objects, components and names the scripts look up. Art is left blank: no meshes, no textures' pixels,
// audio clips that carry only their names.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds every scene and prefab in code, keyed by the paths the scripts load, with the object
/// names and child paths the scripts look up with Find.
/// </summary>
static class Scenes
{
	internal static void register()
	{
		Engine.sceneBuilders["MainMenu"] = buildMainMenu;
		Engine.sceneBuilders["Game"] = buildGame;
		// Nine player cars, PlayerCar0 to PlayerCar8, match the nine entries of Global's per-car
		// arrays.
		for (int i = 0; i < 9; i++)
		{
			// The loop variable is copied so that each builder keeps its own index; a lambda that
			// captured i itself would see its final value, 9.
			int car = i;
			Engine.prefabBuilders["Car/PlayerCar" + i] = () => buildPlayerCar("PlayerCar" + car);
		}
		for (int i = 0; i < Global.NPC_CAR_NAMES.Length; i++)
		{
			// NPC masses rise with the index: NpcCar0 weighs 1 and NpcCar3 weighs 4.
			float mass = 1 + i;
			string name = Global.NPC_CAR_NAMES[i];
			Engine.prefabBuilders["Car/" + name] = () => buildNpcCar(name, mass);
		}
		for (int s = 0; s < Global.SCENE_NAME.Length; s++)
		{
			// Segments count from 1, so with three per set the keys run from "Scene/City/City1" to
			// "Scene/City/City3", twelve roads in all.
			for (int n = 1; n <= Global.SCENE_MAX_NUM[s]; n++)
			{
				string name = Global.SCENE_NAME[s] + n;
				Engine.prefabBuilders["Scene/" + Global.SCENE_NAME[s] + "/" + name] = () => buildRoad(name);
			}
		}
		Engine.prefabBuilders["Trans/WheelTrail"] = () => add<WheelTrial>("WheelTrail", null).gameObject;
	}

	/// <summary>
	/// Starting inactive is how popups and screens begin hidden until a script shows them.
	/// </summary>
	static GameObject obj(string name, Transform parent, bool active = true)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.SetActive(active);
		return go;
	}

	static T add<T>(string name, Transform parent, bool active = true) where T : Component, new()
	{
		return obj(name, parent, active).AddComponent<T>();
	}

	/// <summary>
	/// Returns the transform so that a position can be set inline while building.
	/// </summary>
	static Transform at(Transform t, float x, float y, float z)
	{
		t.localPosition = new Vector3(x, y, z);
		return t;
	}

	static UILabel label(string name, Transform parent, string text = "")
	{
		UILabel l = add<UILabel>(name, parent);
		l.text = text;
		return l;
	}

	/// <summary>
	/// A button is a named object carrying UIEventTrigger, because the host's click and press
	/// commands find buttons by name and that component. The handler is then the nearest script up
	/// the parent chain, such as a popup or screen script.
	/// </summary>
	static Transform button(string name, Transform parent)
	{
		GameObject go = obj(name, parent);
		go.AddComponent<UISprite>();
		go.AddComponent<UIEventTrigger>();
		return go.transform;
	}

	static void buttons(Transform parent, params string[] names)
	{
		foreach (string name in names)
		{
			button(name, parent);
		}
	}

	/// A hidden popup with its background sprite and its mask.
	static Transform popup<T>(string name, Transform anchor) where T : BasePopupUI, new()
	{
		T dlg = add<T>(name, anchor, false);
		dlg.gameObject.AddComponent<UISprite>();
		// The mask is a child sprite and is handed to the popup through maskBg.
		dlg.maskBg = add<UISprite>("Mask", dlg.transform);
		return dlg.transform;
	}

	static Transform popupAnchor()
	{
		// The UIPanel on the root makes the host's show command print this hierarchy as a tree;
		// popups hang under PopupUI/Camera/Anchor.
		GameObject root = obj("PopupUI", null);
		root.AddComponent<UIPanel>();
		return obj("Anchor", obj("Camera", root.transform).transform).transform;
	}

	static void audio(Type sounds, Type musics)
	{
		// The host's show command skips a root object with this exact name.
		GameObject go = obj("AudioPlayer", null);
		go.AddComponent<AudioListener>();
		AudioPlayer player = go.AddComponent<AudioPlayer>();
		player.sounds = audioSets(sounds, false);
		player.musics = audioSets(musics, true);
	}

	static List<AudioPlayer.AudioSet> audioSets(Type names, bool music)
	{
		List<AudioPlayer.AudioSet> sets = new List<AudioPlayer.AudioSet>();
		foreach (string name in Enum.GetNames(names))
		{
			AudioPlayer.AudioSet set = new AudioPlayer.AudioSet();
			set.clip = new AudioClip();
			set.clip.name = name;
			// All music loops, but among sounds only the names starting with "Acceleration" loop.
			set.loop = music || name.StartsWith("Acceleration");
			sets.Add(set);
		}
		return sets;
	}

	/// A body renderer whose last two materials are the colour and the decal, with the scripts that change them.
	static void carBody(GameObject body)
	{
		body.AddComponent<MeshRenderer>().materials = new Material[] { new Material(), new Material(), new Material() };
		body.AddComponent<ChangeColor>().ChangeColorSpeed = 2;
		ChangeTexture decals = body.AddComponent<ChangeTexture>();
		// Eight decals, named Decal0 to Decal7, match the eight decal buttons and DECAL_PRICE.
		decals.texture = new Texture[8];
		for (int i = 0; i < decals.texture.Length; i++)
		{
			decals.texture[i] = new Texture();
			decals.texture[i].name = "Decal" + i;
		}
	}

	static void buildMainMenu()
	{
		GameObject root = obj("UIRoot", null);
		root.AddComponent<UIPanel>();
		root.AddComponent<MenuUI>();
		buttons(add<MainMenu>("MainMenu", root.transform, false).transform, "StartGame", "CareerBtn", "SettingBtn");
		Transform select = add<SelectCar>("SelectCar", root.transform, false).transform;
		// SelectCar.updateCoinNum finds this label by the path Coin/Num.
		label("Num", obj("Coin", select).transform);
		// SelectCar.updateCarPlatformState toggles the CarPlatform object.
		carBody(obj("Body", obj("CarModel", obj("CarPlatform", select).transform).transform));
		buttons(select, "StartBtn", "OneWay", "TwoWay", "Time");
		// SelectCar reads the index from a button name's last character, so single-digit names
		// such as Car8 are required.
		for (int i = 0; i < 9; i++)
		{
			button("Car" + i, select);
		}
		for (int i = 0; i < 16; i++)
		{
			// i from 0 to 7 gives Color0 to Color7, and i from 8 to 15 gives Decal0 to Decal7; for
			// example, i = 11 gives Decal3.
			button((i < 8 ? "Color" : "Decal") + i % 8, select);
		}

		Transform anchor = popupAnchor();
		Transform login = popup<LoginRewardDlg>("LoginRewardDlg", anchor);
		for (int i = 1; i <= 4; i++)
		{
			Transform day = obj("Day" + i, login).transform;
			button("GetBtn", day);
			// The login GotIcon starts hidden, unlike the career item's icon below.
			add<UISprite>("GotIcon", day, false);
		}
		button("Close", login);
		buttons(popup<CoinNotEnough>("CoinNotEnough", anchor), "NoBtn", "YesBtn");
		buttons(popup<RateDlg>("RateDlg", anchor), "Ok", "No");
		Transform setting = popup<SettingDlg>("SettingDlg", anchor);
		foreach (string name in new string[] { "Sound", "Music", "Control" })
		{
			// SettingDlg.updateLabels writes to Sound/State, Music/State and Control/State.
			label("State", button(name, setting));
		}
		button("Close", setting);
		Transform career = popup<CareerDlg>("CareerDlg", anchor);
		Transform grid = obj("Grid", obj("DragPanel", career).transform).transform;
		for (int i = 0; i < 15; i++)
		{
			Transform item = add<Item>("Item" + i, grid).transform;
			button("GetBtn", item);
			add<UISprite>("GotIcon", item);
		}
		button("Close", career);

		audio(typeof(Global.MenuSound), typeof(Global.MenuMusic));
	}

	static void buildGame()
	{
		Game game = add<Game>("Game", null);
		game.bgMaterial = new Material[] { new Material(), new Material(), new Material(), new Material() };
		// The camera sits on a Body child of Game, with the background renderer below it.
		GameObject body = obj("Body", game.transform);
		body.AddComponent<Camera>();
		obj("Bg", body.transform).AddComponent<MeshRenderer>();

		GameObject ui = obj("GameUI", null);
		ui.AddComponent<UIPanel>();
		ui.AddComponent<GameUI>();
		Transform t = ui.transform;
		label("Num", obj("Score", t).transform, "0");
		label("SpeedNum", t, "0");
		label("DistanceNum", t, "0");
		ChangeImage sign = add<ChangeImage>("HighSpeed", t);
		sign.image1 = add<UISprite>("Image1", sign.transform).transform;
		sign.image2 = add<UISprite>("Image2", sign.transform).transform;
		// Two labels are named Time: this one under HighSpeed and another directly under GameUI,
		// so a lookup must use the full path.
		label("Time", sign.transform, "0");
		add<UISprite>("Crash", t);
		Transform life = obj("Life", t).transform;
		add<UISprite>("Life0", life);
		add<UISprite>("Life1", life);
		label("Time", t);
		buttons(obj("Button", t).transform, "Acc", "Brake", "Left", "Right");
		// The Acc and Brake names repeat under Button and Gravity; the parent object tells the two
		// sets apart.
		buttons(obj("Gravity", t).transform, "Acc", "Brake");
		buttons(t, "PauseBtn", "ViewBtn");
		at(add<FPS>("FPS", t).transform, 10, 10, 0);

		Transform anchor = popupAnchor();
		buttons(popup<PauseDlg>("PauseDlg", anchor), "Main", "Restart", "Continue");
		Transform over = popup<GameOverDlg>("GameOverDlg", anchor);
		// Each result row has its own ScoreNum and MoneyNum, reached as Score/ScoreNum,
		// Distance/MoneyNum and so on.
		foreach (string name in new string[] { "Score", "Distance", "HighSpeed" })
		{
			Transform row = obj(name, over).transform;
			label("ScoreNum", row);
			label("MoneyNum", row);
		}
		label("MoneyNum", obj("Total", over).transform);
		buttons(over, "MoreGame", "Share", "Continue");
		buttons(popup<RateDlg>("RateDlg", anchor), "Ok", "No");
		add<UISprite>("Sprite", add<Loading>("Loading", anchor, false).transform);

		audio(typeof(Global.GameSound), typeof(Global.GameMusic));
	}

	/// Wheels, lights, a box and a Rigidbody: what Car's scripts look up.
	static T car<T>(string name, float mass) where T : Car, new()
	{
		T c = add<T>(name, null);
		Transform t = c.transform;
		c.wheels = new Transform[4];
		for (int i = 0; i < 4; i++)
		{
			// Even indices go left (x −0.9) and indices below 2 go forward (z 1.4); for example,
			// wheel 3 sits at (0.9, 0.4, −1.4).
			c.wheels[i] = at(obj("Wheel" + i, t).transform, i % 2 == 0 ? -0.9f : 0.9f, 0.4f, i < 2 ? 1.4f : -1.4f);
		}
		c.wheelRotateAxis = Global.Axis.Right;
		c.lightFL = at(obj("LightFL", t).transform, -0.7f, 0.6f, 2.2f);
		c.lightFR = at(obj("LightFR", t).transform, 0.7f, 0.6f, 2.2f);
		c.lightBL = at(obj("LightBL", t).transform, -0.7f, 0.6f, -2.2f);
		c.lightBR = at(obj("LightBR", t).transform, 0.7f, 0.6f, -2.2f);
		c.gameObject.AddComponent<Rigidbody>().mass = mass;
		BoxCollider box = c.gameObject.AddComponent<BoxCollider>();
		// A centre of 0.75 with a height of 1.5 puts the box's bottom at y 0, and a length of 4.4
		// reaches z ±2.2, where the lights sit.
		box.center = new Vector3(0, 0.75f, 0);
		box.size = new Vector3(2, 1.5f, 4.4f);
		return c;
	}

	static GameObject buildPlayerCar(string name)
	{
		PlayerCar c = car<PlayerCar>(name, 1);
		GameObject body = obj("Body", c.transform);
		carBody(body);
		obj("CarAnim", body.transform).AddComponent<Animation>();
		// The trail points sit on the ground under the rear wheels.
		at(obj("TrialBackLeft", body.transform).transform, -0.9f, 0, -1.4f);
		at(obj("TrialBackRight", body.transform).transform, 0.9f, 0, -1.4f);
		return c.gameObject;
	}

	static GameObject buildNpcCar(string name, float mass)
	{
		NpcCar c = car<NpcCar>(name, mass);
		obj("Body", c.transform).AddComponent<MeshRenderer>().material = new Material();
		GameObject detect = obj("NpcDetect", c.transform);
		// The detector box, centred at z 3.2 with a length of 2, spans z 2.2 to 4.2: from the car
		// box's front edge to 2 units ahead of it.
		at(detect.transform, 0, 0.75f, 3.2f);
		detect.AddComponent<BoxCollider>().size = new Vector3(1.6f, 1, 2);
		detect.AddComponent<Rigidbody>();
		return c.gameObject;
	}

	/// A road segment with its side walls at the road's edge.
	static GameObject buildRoad(string name)
	{
		Scene scene = add<Scene>(name, null);
		foreach (string side in new string[] { "SceneLeft", "SceneRight" })
		{
			// The walls stand 7.2 either side of the segment's centre line.
			BoxCollider wall = at(obj(side, scene.transform).transform, side == "SceneLeft" ? -7.2f : 7.2f, 0, 0).gameObject.AddComponent<BoxCollider>();
			// sceneLen is read straight after the Scene is added, so the walls use its initial
			// value. Centring at half the length makes each wall run from local z 0 to sceneLen.
			wall.center = new Vector3(0, 1, scene.sceneLen / 2);
			wall.size = new Vector3(0.4f, 2, scene.sceneLen);
		}
		return scene.gameObject;
	}
}
