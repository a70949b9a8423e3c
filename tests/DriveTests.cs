// The driving scene and the car and scoring rules, played through Play's fixture.
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

static class Road
{
	/// <summary>
	/// Prefix of the dialog paths under the popup camera's anchor; callers append a dialog name
	/// such as PauseDlg or GameOverDlg.
	/// </summary>
	internal const string DLG = "/PopupUI/Camera/Anchor/";
	internal static PlayerCar car { get { return PlayerCar.instance; } }
	internal static float speed { get { return car.getMoveSpeed(); } }
	internal static Vector3 pos { get { return car.getTrans().position; } }
	internal static Vector3 cam { get { return Game.instance.getTrans().position; } }
	/// <summary>
	/// Reads the text of a label under the root GameUI object, so paths such as Score/Num are
	/// relative to it.
	/// </summary>
	internal static string hud(string path) { return Play.label("/GameUI/" + path); }

	/// Adds coins, closes the login reward and clicks StartGame and then the picks on the select car screen.
	internal static void menu(int coins, params string[] picks)
	{
		PlayerData.updateCoin(coins);
		if (Play.shown(DLG + "LoginRewardDlg"))
		{
			Play.click("Close");
			Play.wait(0.5f);
		}
		Play.click("StartGame");
		foreach (string pick in picks)
		{
			Play.click(pick);
		}
	}

	internal static void enter(int coins, params string[] picks)
	{
		// Goes through menu, then clicks StartBtn; the 0.1-second wait runs a few frames before
		// callers read the road or the HUD.
		menu(coins, picks);
		Play.click("StartBtn");
		Play.wait(0.1f);
	}

	/// Frames until the condition holds, for at most that many seconds.
	internal static void until(Func<bool> done, float seconds = 5)
	{
		// done is checked before each wait, so a condition that already holds waits nothing; the
		// default 5 seconds allows up to 225 waits of 0.02 s.
		for (int i = 0; i < seconds * 45 && !done(); i++)
		{
			Play.wait(0.02f);
		}
	}

	internal static List<NpcCar> traffic()
	{
		List<NpcCar> cars = new List<NpcCar>();
		foreach (GameObject go in Engine.objects)
		{
			NpcCar npc = go.GetComponent<NpcCar>();
			if (null != npc && go.activeInHierarchy)
			{
				cars.Add(npc);
			}
		}
		return cars;
	}

	/// Waits for n traffic cars of the game's and sends the others back to its pool, so no stray car meets the player.
	internal static List<NpcCar> keep(int n)
	{
		until(() => traffic().Count >= n, 8);
		List<NpcCar> cars = traffic();
		Assert.True(cars.Count >= n, "traffic");
		// GetRange(n, Count - n) is every car past the first n; with n = 0 the until passes at
		// once and all traffic goes back to the pool, which clears the road.
		foreach (NpcCar other in cars.GetRange(n, cars.Count - n))
		{
			Game.instance.recycleNpcCar(other);
		}
		return cars.GetRange(0, n);
	}

	/// One traffic car put ahead of the player in a lane that it overlaps.
	internal static NpcCar put(float ahead, int lane, float v, NpcCar.NpcDir dir = NpcCar.NpcDir.Forward)
	{
		NpcCar npc = keep(1)[0];
		// The z is counted from the player's current position, so ahead is a gap in front of the
		// car, not a road coordinate.
		npc.init(pos.z + ahead, lane, v, dir);
		return npc;
	}

	internal static int trails()
	{
		int n = 0;
		foreach (GameObject go in Engine.objects)
		{
			// The tests use this count to see when steering leaves trails and when they are gone
			// again.
			n += null != go.GetComponent<WheelTrial>() && go.activeInHierarchy ? 1 : 0;
		}
		return n;
	}

	internal static bool lives(bool life0, bool life1)
	{
		// Each argument says whether that HUD life icon must show; lives(true, false) means only
		// Life0 is visible.
		return Play.shown("/GameUI/Life/Life0") == life0 && Play.shown("/GameUI/Life/Life1") == life1;
	}

	internal static bool shown(Car c)
	{
		// False while a blink hides the body, which is how the blink tests see the flashing.
		return c.transform.Find("Body").GetComponent<MeshRenderer>().enabled;
	}
}

public class DriveTests
{
	[Fact]
	public void TheRunStartsWithTheSavedCarAndTrafficAfterThreeSeconds()
	{
		Play.start();
		Road.menu(800, "Car1", "Color3", "Decal2");
		// A new run, so the car takes the saved colour and decal rather than the select screen's fade.
		Play.restart();
		// Cleared so the interstitial check below sees only what drive printed.
		Play.output.GetStringBuilder().Clear();
		Play.drive();
		Assert.Equal("Game", Engine.sceneName);
		Assert.Contains("[ad] interstitial", Play.output.ToString());
		Assert.True(Play.playing("BGM_game"));
		List<float> roads = new List<float>();
		foreach (GameObject go in Engine.objects)
		{
			if (null != go.GetComponent<Scene>() && go.activeInHierarchy)
			{
				Assert.StartsWith("Scene/City/City", go.name);
				roads.Add(go.transform.position.z);
			}
		}
		// Three road pieces at the start, 89 apart.
		Assert.Equal(new float[] { 0, 89, 178 }, roads.ToArray());
		Assert.Equal("PlayerCar1(Clone)", Road.car.name);
		Material[] body = Road.car.transform.Find("Body").GetComponent<MeshRenderer>().materials;
		// Colour 3 sits in the body's second material and Decal2 in its third, as picked before
		// the restart.
		Assert.Equal(Global.COLOR_VALUE[3], body[1].color);
		Assert.Equal("Decal2", body[2].mainTexture.name);
		// Car1 shows one life icon, where the default car in the crash tests shows two.
		Assert.True(Road.lives(true, false));
		Assert.Equal("0", Road.hud("Score/Num"));
		Assert.Equal("50", Road.hud("SpeedNum"));
		Assert.False(Play.shown("/GameUI/HighSpeed") || Play.shown("/GameUI/Crash") || Play.shown("/GameUI/Button"));
		Assert.True(Play.shown("/GameUI/Gravity"));
		// No traffic by 2.7 seconds and some by 3.9, so the first cars come at about three
		// seconds.
		Play.wait(2.7f);
		Assert.Empty(Road.traffic());
		Play.wait(1.2f);
		Assert.NotEmpty(Road.traffic());
	}

	[Fact]
	public void ButtonModeSpeedsUpBrakesAndSteersWithinTheRoad()
	{
		Play.start();
		PlayerData.updateControlMode(Global.ControlMode.BUTTON);
		Play.drive();
		Assert.True(Play.shown("/GameUI/Button") && !Play.shown("/GameUI/Gravity"));
		Play.wait(1);
		float v = Road.speed;
		// No pedal is pressed, so in button mode the car speeds up by itself, from 50 to about 70
		// in a second.
		Assert.InRange(v, 65, 75);
		Assert.Equal(((int)v).ToString(), Road.hud("SpeedNum"));
		Play.press("Brake");
		// The brake light is on only while Brake is held.
		Assert.True(Road.car.lightBL.gameObject.activeSelf);
		Play.wait(0.2f);
		Assert.True(Road.speed < v - 5);
		Play.release();
		Assert.False(Road.car.lightBL.gameObject.activeSelf);
		Play.press("Left");
		Play.wait(3.2f);
		// After 3.2 seconds of Left the car has stopped at x = -6.4, to three decimals, and goes
		// no further left.
		Assert.Equal(-6.4f, Road.pos.x, 3);
		Assert.True(Road.trails() > 0);
		Play.release();
		Play.press("Right");
		Play.wait(0.5f);
		Play.release();
		float x = Road.pos.x;
		Assert.InRange(x, -5.5f, -4.5f);
		Play.wait(0.2f);
		// Once released, the car keeps its x and does not drift back to a lane.
		Assert.Equal(x, Road.pos.x);
		Road.until(() => Road.speed > 100);
		Assert.True(Play.shown("/GameUI/HighSpeed"));
		Assert.Equal(((int)Road.pos.z).ToString(), Road.hud("DistanceNum"));
		Assert.True(int.Parse(Road.hud("Score/Num")) > 0);
		bool under = false;
		foreach (GameObject go in Engine.objects)
		{
			Scene road = go.GetComponent<Scene>();
			// under holds when the car's z lies in [z, z + sceneLen) of some active road piece, so
			// road is still laid under the car beyond z = 300.
			under |= null != road && go.activeInHierarchy && road.transform.position.z <= Road.pos.z && Road.pos.z < road.transform.position.z + road.sceneLen;
		}
		Assert.True(under && Road.pos.z > 300);
		// The chase camera trails the car by 3 to 5 units.
		Assert.InRange(Road.pos.z - Road.cam.z, 3, 5);
		Play.wait(5.2f);
		// 5.2 seconds after the last steering all trails are gone.
		Assert.Equal(0, Road.trails());
	}

	[Fact]
	public void GyroModeAcceleratesBrakesCoastsAndTilts()
	{
		Play.start();
		Play.drive();
		Play.wait(0.5f);
		// In gyro mode nothing speeds the car up until Acc is pressed.
		Assert.Equal(50, Road.speed);
		Play.press("Acc");
		Play.wait(1);
		float v = Road.speed;
		Assert.InRange(v, 65, 75);
		Play.release();
		Play.wait(1);
		// Coasting for a second after releasing Acc loses 2 to 4 of speed.
		Assert.InRange(Road.speed, v - 4, v - 2);
		Play.tilt(0.5f);
		Play.wait(0.5f);
		// Tilt 0.5 moves the car right, to x between 2 and 3 in half a second, and -0.5 brings it
		// back towards the middle.
		Assert.InRange(Road.pos.x, 2, 3);
		Play.tilt(-0.5f);
		Play.wait(0.3f);
		Assert.InRange(Road.pos.x, 0.5f, 1.5f);
		// Steering at these speeds leaves no trails; above 85, below, it does.
		Assert.Equal(0, Road.trails());
		Play.tilt(0);
		Play.press("Acc");
		Road.until(() => Road.speed > 85);
		Play.tilt(0.5f);
		Play.wait(0.3f);
		Assert.True(Road.trails() > 0);
		Play.tilt(0);
		Play.press("Brake");
		Assert.True(Road.car.lightBR.gameObject.activeSelf);
		Play.wait(0.2f);
		// The right brake light comes on too, and braking takes the speed from over 85 to under 80
		// within 0.2 s.
		Assert.True(Road.speed < 80);
	}

	[Fact]
	public void TrafficDrivesInItsLanesBrakesBehindASlowerCarAndGoes()
	{
		Play.start();
		Road.enter(0, "TwoWay");
		// Waits up to 6 seconds for an oncoming car, one turned 180 degrees about y.
		Road.until(() => Road.traffic().Exists(c => c.transform.eulerAngles.y == 180), 6);
		Dictionary<NpcCar, float> was = new Dictionary<NpcCar, float>();
		foreach (NpcCar npc in Road.traffic())
		{
			Vector3 p = npc.transform.position;
			// Four lane centres; cars on the left half face the player, and every car appears more
			// than 100 ahead.
			Assert.Contains(p.x, new float[] { -4.875f, -1.625f, 1.625f, 4.875f });
			Assert.Equal(p.x < 0, npc.transform.eulerAngles.y == 180);
			Assert.True(p.z > Road.pos.z + 100);
			was[npc] = p.z;
		}
		bool on = false, off = false;
		for (int i = 0; i < 20; i++)
		{
			Play.wait(0.02f);
			foreach (NpcCar npc in was.Keys)
			{
				on |= npc.lightFL.gameObject.activeSelf;
				off |= npc.transform.position.x < 0 && !npc.lightFL.gameObject.activeSelf;
			}
		}
		// Over 20 frames some car's front light is on at some point, and some left-side car's is
		// off at some point.
		Assert.True(on && off);
		foreach (KeyValuePair<NpcCar, float> pair in was)
		{
			// Oncoming cars come towards the player; the others drive on ahead.
			Assert.Equal(pair.Key.transform.position.x < 0, pair.Key.transform.position.z < pair.Value);
		}
		List<NpcCar> cars = Road.keep(2);
		cars[0].init(Road.pos.z + 60, 2, 20, NpcCar.NpcDir.Forward);
		cars[1].init(Road.pos.z + 52, 2, 50, NpcCar.NpcDir.Forward);
		Play.wait(0.1f);
		// The faster car, 8 behind, brakes; the slower one ahead does not.
		Assert.True(cars[1].lightBL.gameObject.activeSelf && !cars[0].lightBL.gameObject.activeSelf);
		float gap = cars[0].transform.position.z - cars[1].transform.position.z;
		Play.wait(0.5f);
		// The gap grows by 0.3 to 0.7 in half a second, so the rear car has dropped below the
		// front one's 20.
		Assert.InRange(cars[0].transform.position.z - cars[1].transform.position.z - gap, 0.3f, 0.7f);
		// One car just ahead at 15, slower than the player's 50, and one 245 ahead at 60; both are
		// still on the road after 0.3 s and both are gone by 0.7 s.
		cars[0].init(Road.pos.z + 5, -2, 15, NpcCar.NpcDir.Forward);
		cars[1].init(Road.pos.z + 245, 2, 60, NpcCar.NpcDir.Forward);
		Play.wait(0.3f);
		Assert.True(cars[0].gameObject.activeSelf && cars[1].gameObject.activeSelf);
		Play.wait(0.4f);
		Assert.False(cars[0].gameObject.activeSelf || cars[1].gameObject.activeSelf);
	}

	[Fact]
	public void CrashesFlashOrCostALifeAndTheWallsSlowAndShake()
	{
		Play.start();
		Play.drive();
		// Body under Game is the object the crashes shake; its local offset returns to zero when
		// the shake ends.
		Transform shake = Play.find("/Game/Body").transform;
		Road.keep(1);
		Play.press("Acc");
		Road.until(() => Road.speed > 70);
		Play.release();
		// Under 80 into a car going the same way.
		NpcCar npc = Road.put(6, 1, 30);
		Road.until(() => npc.flashState, 1);
		// A low crash gives its sound, flashing and a speed under 55, and keeps both lives.
		Assert.True(Play.playing("LowCrash") && Road.car.flashState && Road.speed < 55 && Road.lives(true, true));
		Play.wait(1.1f);
		// The traffic car that was hit goes back to the pool after its blink.
		Assert.False(npc.gameObject.activeSelf);
		// Two traffic cars that meet.
		List<NpcCar> two = Road.keep(2);
		two[0].init(Road.pos.z + 60, 2, 20, NpcCar.NpcDir.Forward);
		two[1].init(Road.pos.z + 63, 2, 20, NpcCar.NpcDir.Forward);
		// The masses must differ so that exactly one car is the lighter one, the one that flashes.
		Assert.NotEqual(two[0].getMass(), two[1].getMass());
		NpcCar light = two[0].getMass() < two[1].getMass() ? two[0] : two[1], heavy = light == two[0] ? two[1] : two[0];
		Play.wait(0.1f);
		Assert.True(light.flashState && !heavy.flashState);
		Play.wait(1.1f);
		Assert.True(!light.gameObject.activeSelf && heavy.gameObject.activeSelf);
		// Into the right wall.
		Play.press("Acc");
		Play.tilt(1);
		float before = 0;
		// before keeps the last speed read before x passes 6, the point taken as the wall hit.
		Road.until(() => { bool hit = Road.pos.x > 6; before = hit ? before : Road.speed; return hit; }, 2);
		Assert.True(Road.speed < before - 10);
		Play.wait(0.02f);
		Assert.True(shake.localPosition.magnitude > 0);
		Play.tilt(0);
		Play.release();
		Play.wait(0.3f);
		// The shake offset is back to exactly zero 0.3 s later.
		Assert.Equal(0, shake.localPosition.magnitude);
		// Head-on, with a life left.
		Road.put(12, 2, 20, NpcCar.NpcDir.Back);
		Road.until(() => !Road.lives(true, true), 1);
		Assert.True(Play.playing("HardCrash") && Road.lives(true, false) && Road.car.flashState);
		Play.wait(0.02f);
		Assert.True(shake.localPosition.magnitude > 0);
		float z = Road.pos.z;
		Play.wait(0.5f);
		// After a head-on that costs a life the car drives on, over 20 units in half a second.
		Assert.True(Road.pos.z > z + 20);
	}

	[Fact]
	public void GameOverShowsTheRunAddsItsCoinsAndKeepsTheBestScore()
	{
		Play.start();
		Road.enter(500, "Car1", "TwoWay");
		Road.keep(1);
		Play.press("Acc");
		Play.wait(1);
		Play.release();
		Play.output.GetStringBuilder().Clear();
		// Head-on with car 1's only life.
		Road.put(12, 1, 20, NpcCar.NpcDir.Back);
		Road.until(() => Play.shown("/GameUI/Crash"), 1);
		string score = Road.hud("Score/Num"), distance = Road.hud("DistanceNum"), over = Road.DLG + "GameOverDlg";
		Assert.True(Play.playing("HardCrash") && int.Parse(score) > 0);
		float z = Road.pos.z, cam = Road.cam.z;
		Play.wait(0.5f);
		// After the last life the car stands still while the camera moves on by over 10; the
		// dialog is not up at 0.5 s but is by 1.1 s.
		Assert.True(Road.pos.z == z && Road.cam.z > cam + 10 && !Play.shown(over));
		Play.wait(0.6f);
		Assert.True(Play.shown(over));
		Assert.Equal(score, Play.label(over + "/Score/ScoreNum"));
		Assert.Equal(distance, Play.label(over + "/Distance/ScoreNum"));
		int total = int.Parse(Play.label(over + "/Total/MoneyNum"));
		Assert.True(total > 0);
		// Coins and best scores read back as the value plus SALT; oneWayHighScore stays at SALT,
		// since this run is TwoWay.
		Assert.Equal(total, PlayerData.coin - PlayerData.SALT);
		Assert.Equal(int.Parse(score), PlayerData.twoWayHighScore - PlayerData.SALT);
		Assert.Equal(int.Parse(score), PlayerData.highScore - PlayerData.SALT);
		Assert.Equal(PlayerData.SALT, PlayerData.oneWayHighScore);
		Assert.Equal("Middle_Bottom", UnityFacade.instance().banner);
		Assert.Contains("[ad] interstitial", Play.output.ToString());
		Assert.True(Play.playing("sfx_over_bgm") && !Play.playing("BGM_game"));
		Play.output.GetStringBuilder().Clear();
		Play.click("MoreGame");
		Play.click("Share");
		string url = "[OpenURL] " + UnityFacade.instance().getMoreUrl() + "\n";
		// MoreGame and Share both open the same URL; carriage returns are dropped before
		// comparing.
		Assert.Equal(url + url, Play.output.ToString().Replace("\r", ""));
		Play.click("Continue");
		Play.wait(0.1f);
		Assert.True(Engine.sceneName == "MainMenu" && Play.shown("/UIRoot/SelectCar"));
		// After a reload the coins and the TwoWay best score are kept.
		Play.restart();
		Assert.Equal(total, PlayerData.coin - PlayerData.SALT);
		Assert.Equal(int.Parse(score), PlayerData.twoWayHighScore - PlayerData.SALT);
	}

	[Fact]
	public void PauseStopsTheGameAndItsMusicThenContinuesRestartsOrLeaves()
	{
		Play.start();
		Play.drive();
		string pause = Road.DLG + "PauseDlg";
		Play.click("PauseBtn");
		float z = Road.pos.z;
		Play.wait(0.5f);
		// While paused the car does not move and the game music stops.
		Assert.True(Play.shown(pause) && Road.pos.z == z && !Play.playing("BGM_game"));
		Play.click("Continue");
		Play.wait(0.5f);
		Assert.True(!Play.shown(pause) && Road.pos.z > z + 20 && Play.playing("BGM_game"));
		Play.key("Escape");
		Assert.True(Play.shown(pause));
		Play.output.GetStringBuilder().Clear();
		Play.click("Restart");
		// Restart puts the car back near the start, z under 7, with the music on and an
		// interstitial printed.
		Assert.True(Road.pos.z < 7 && Play.playing("BGM_game"));
		Assert.Contains("[ad] interstitial", Play.output.ToString());
		Play.wait(0.5f);
		Assert.True(!Play.shown(pause) && Road.pos.z > 20);
		Play.click("PauseBtn");
		Play.click("Main");
		Play.wait(0.1f);
		Assert.True(Engine.sceneName == "MainMenu" && Play.shown("/UIRoot/SelectCar"));
	}

	[Fact]
	public void ViewBtnSwitchesBetweenTheChaseAndTheDriversView()
	{
		Play.start();
		Play.drive();
		Play.wait(0.5f);
		// Chase view: camera over 3 behind the car and above 4; the driver's view puts it ahead of
		// the car's origin and below 3.
		Assert.True(Road.cam.z < Road.pos.z - 3 && Road.cam.y > 4);
		Play.click("ViewBtn");
		Play.wait(0.5f);
		Assert.True(Road.cam.z > Road.pos.z && Road.cam.y < 3);
		Play.click("ViewBtn");
		Play.wait(0.5f);
		Assert.True(Road.cam.z < Road.pos.z - 3 && Road.cam.y > 4);
	}

	[Fact]
	public void FpsCounterAndTheBlinkingHighSpeedSign()
	{
		Play.start();
		PlayerData.updateControlMode(Global.ControlMode.BUTTON);
		Play.drive();
		Road.until(() => Road.speed > 100);
		Play.wait(0.5f);
		// The only text drawn is the counter: 45.00 frames a second and the heap in MB.
		Assert.Matches(@"^45\.00 / \d+MB$", Assert.Single(GUI.drawn));
		GameObject one = Play.find("/GameUI/HighSpeed/Image1"), two = Play.find("/GameUI/HighSpeed/Image2");
		bool first = one.activeSelf;
		Assert.NotEqual(first, two.activeSelf);
		Play.wait(20f / 45);
		// Image1 and Image2 swap every 20/45 seconds.
		Assert.True(one.activeSelf != first && two.activeSelf == first);
		Play.wait(20f / 45);
		Assert.True(one.activeSelf == first && two.activeSelf != first);
	}
}

public class DriveRuleTests
{
	[Fact]
	public void ABlinkLastsOneSecondAndOnlyACrashAt80OrMoreCostsALife()
	{
		Play.start();
		Play.drive();
		Road.keep(1);
		Play.press("Acc");
		// Contact within the next step, which adds at most 0.4 to the speed.
		Road.until(() => Road.speed >= 78);
		Road.put(4.6f, 1, 20);
		Road.until(() => Road.car.flashState, 0.2f);
		// A crash under 80 plays LowCrash and keeps both lives.
		Assert.True(Play.playing("LowCrash") && Road.lives(true, true));
		bool hidden = false;
		int frames = 0;
		for (; frames < 90 && Road.car.flashState; frames++)
		{
			hidden |= !Road.shown(Road.car);
			Play.wait(0.02f);
		}
		Assert.True(hidden && Road.shown(Road.car));
		// The blink is counted in 0.02-second waits while flashState holds; 43 to 46 of them,
		// about one second, with the body hidden at some point and shown again at the end.
		Assert.InRange(frames, 43, 46);
		Road.until(() => Road.speed >= 80);
		Road.put(4.6f, 1, 20);
		Road.until(() => !Road.lives(true, true), 0.2f);
		// The same crash at 80 or more costs a life.
		Assert.True(Play.playing("HardCrash") && Road.lives(true, false));
	}

	[Fact]
	public void ThePlayersSpeedStaysBetweenItsStartAndTopSpeed()
	{
		Play.start();
		PlayerData.updateSpeedUpgradeLevel(0, 1);
		PlayerData.updateControlMode(Global.ControlMode.BUTTON);
		Play.drive();
		float top = 0, low = 1000;
		for (int i = 0; i < 200; i++)
		{
			Play.wait(0.02f);
			top = Math.Max(top, Road.speed);
		}
		// With speed upgrade level 1 on car 0 the top speed is (BASE_SPEED[0] + 5) * 3.5, reached
		// and then held.
		Assert.Equal((Global.BASE_SPEED[0] + 5) * 3.5f, top);
		Assert.Equal(top, Road.speed);
		// Traffic is cleared so braking meets nothing; the speed then bottoms out at the start
		// speed of 50 and stays there.
		Road.keep(0);
		Play.press("Brake");
		for (int i = 0; i < 80; i++)
		{
			Play.wait(0.02f);
			low = Math.Min(low, Road.speed);
		}
		Assert.Equal(50, low);
		Assert.Equal(50, Road.speed);
	}

	[Fact]
	public void ATrafficCarsSpeedStaysWithinTheGamesRange()
	{
		Play.start();
		Play.drive();
		Road.until(() => Road.traffic().Count >= 3, 8);
		Dictionary<NpcCar, float> was = new Dictionary<NpcCar, float>();
		foreach (NpcCar npc in Road.traffic())
		{
			was[npc] = npc.transform.position.z;
		}
		// The player holds 50, so its path over the same fixed steps gives the traffic's speeds.
		float z = Road.pos.z;
		Play.wait(0.2f);
		foreach (KeyValuePair<NpcCar, float> pair in was)
		{
			// Each car's displacement over the player's, times 50, gives its speed; every one is
			// within 15 to 60.
			Assert.InRange((pair.Key.transform.position.z - pair.Value) / (Road.pos.z - z) * 50, 15, 60);
		}
		List<NpcCar> cars = Road.keep(2);
		// Braking behind a car at the lowest speed stops at that speed, not 1 below.
		cars[0].init(Road.pos.z + 60, 2, 15, NpcCar.NpcDir.Forward);
		cars[1].init(Road.pos.z + 52, 2, 40, NpcCar.NpcDir.Forward);
		Play.wait(0.2f);
		float a = cars[1].transform.position.z;
		z = Road.pos.z;
		Play.wait(0.2f);
		Assert.True(cars[1].lightBL.gameObject.activeSelf);
		// The braking car settles at 15, the lead car's speed, within 0.01.
		Assert.InRange((cars[1].transform.position.z - a) / (Road.pos.z - z) * 50, 14.99f, 15.01f);
	}

	[Fact]
	public void TheScoreCountsAbove60AndAbove100AndTheCoinsFollowIt()
	{
		Play.start();
		Road.enter(500, "Car1");
		Play.wait(1);
		// At 50 the score stays 0 while the distance grows.
		Assert.True(Road.hud("Score/Num") == "0" && int.Parse(Road.hud("DistanceNum")) > 50);
		Play.press("Acc");
		float from = 0;
		// from keeps the player's z at the last check before the speed passes 60.
		Road.until(() => { from = Road.speed > 60 ? from : Road.pos.z; return Road.speed > 60; });
		Road.until(() => Road.speed > 95);
		// Above 60 the score grows by 1.5 for each unit of z, rounded down by at most 1.
		Assert.InRange(int.Parse(Road.hud("Score/Num")) - (Road.pos.z - from) * 1.5f, -1, 0);
		Assert.False(Play.shown("/GameUI/HighSpeed"));
		int high = 0;
		for (int i = 0; i < 90; i++)
		{
			Play.wait(0.02f);
			high += Road.speed > 100 ? 1 : 0;
		}
		// HighSpeed/Time is the frames above 100 over 45, to one decimal; each of those seconds
		// adds 10 to the score.
		Assert.Equal((high / 45f).ToString("F1"), Road.hud("HighSpeed/Time"));
		Assert.InRange(int.Parse(Road.hud("Score/Num")) - (Road.pos.z - from) * 1.5f - high * 10 / 45f, -1, 0);
		Road.keep(0);
		Play.press("Brake");
		Road.until(() => Road.speed <= 60);
		string score = Road.hud("Score/Num"), distance = Road.hud("DistanceNum"), time = Road.hud("HighSpeed/Time");
		Play.wait(0.5f);
		// At 60 or less the score and the high-speed time stop, while the distance goes on.
		Assert.True(Road.hud("Score/Num") == score && Road.hud("HighSpeed/Time") == time && Road.hud("DistanceNum") != distance);
		Play.release();
		// Game over: car 1 has one life.
		Road.put(10, 1, 15, NpcCar.NpcDir.Back);
		string over = Road.DLG + "GameOverDlg/";
		Road.until(() => Play.shown(over.TrimEnd('/')), 2);
		int[] n = Array.ConvertAll(new string[] { "Score", "Distance", "HighSpeed" }, row => int.Parse(Play.label(over + row + "/ScoreNum")));
		Assert.Equal(score, n[0].ToString());
		Assert.Equal((int)float.Parse(time), n[2]);
		Assert.Equal((n[0] / 100).ToString(), Play.label(over + "Score/MoneyNum"));
		Assert.Equal((n[1] / 50).ToString(), Play.label(over + "Distance/MoneyNum"));
		Assert.Equal((n[2] * 10).ToString(), Play.label(over + "HighSpeed/MoneyNum"));
		Assert.True(n[0] > 100 && n[2] > 0);
		// Total coins are score / 100 + distance / 50 + high-speed seconds * 10, the first two in
		// integer division; for example score 250, distance 120 and 2 seconds give 2 + 2 + 20 =
		// 24.
		Assert.Equal((n[0] / 100 + n[1] / 50 + n[2] * 10).ToString(), Play.label(over + "Total/MoneyNum"));
	}
}
