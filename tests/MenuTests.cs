// The menu scene and the parts it rests on, then the rules that the menu and those parts carry.
using System;
using System.Collections.Generic;
using System.Globalization;
using IceEngine.Interfaces;
using IceEngine.Patterns;
using UnityEngine;
using UnitySampleAssets.SceneUtils;
using Xunit;

/// What the menu tests share: paths, readings and the small scenes they build.
static class Menu
{
	internal const string Anchor = "/PopupUI/Camera/Anchor/";
	internal const string Login = Anchor + "LoginRewardDlg";
	internal const string Platform = "/UIRoot/SelectCar/CarPlatform";
	internal const string CoinLabel = "/UIRoot/SelectCar/Coin/Num";

	/// <summary>
	/// Splits the text captured in Play.output on the given string, so the number of pieces minus
	/// one is the number of non-overlapping occurrences. For example, "a[ad] interstitialb[ad]
	/// interstitial" splits into 3 pieces, giving 2. Output without the string gives one piece and
	/// so 0.
	/// </summary>
	internal static int count(string text)
	{
		return Play.output.ToString().Split(text).Length - 1;
	}

	internal static int coins()
	{
		// The coin count is kept with SALT added, so subtracting it gives the real count. A test
		// that stores 70 reads 70 back here.
		return PlayerData.coin - PlayerData.SALT;
	}

	/// Which of GetBtn and GotIcon show for day 1 to 4 of the login reward, e.g. "Got Get - -".
	internal static string days()
	{
		List<string> state = new List<string>();
		for (int i = 1; i <= 4; i++)
		{
			string day = Login + "/Day" + i;
			// GetBtn is checked before GotIcon, so a day showing both reads "Get". A day showing
			// neither reads "-".
			state.Add(Play.shown(day + "/GetBtn") ? "Get" : Play.shown(day + "/GotIcon") ? "Got" : "-");
		}
		return string.Join(" ", state);
	}

	internal static void closeLogin()
	{
		// The 0.5 s wait lets the popup's close animation finish. PopupsBounceInAndShrinkOut shows
		// that a dialog is still shown 0.1 s after Close and inactive after a further 0.4 s, so
		// later clicks find the menu beneath it.
		Play.click("Close");
		Play.wait(0.5f);
	}

	/// An AudioPlayer of its own, with sounds s0 to s6 and musics m0 and m1; noClip's sound entry has no clip.
	internal static AudioPlayer audio(int noClip = -1)
	{
		GameObject go = new GameObject("TestAudio");
		// The object stays inactive while its components and sound lists are set up, and is
		// activated only at the end, once both lists are filled.
		go.SetActive(false);
		go.AddComponent<AudioListener>();
		AudioPlayer player = go.AddComponent<AudioPlayer>();
		// Sounds s0 to s6 do not loop; musics m0 and m1 loop.
		player.sounds = sets("s", 7, false);
		player.musics = sets("m", 2, true);
		// The default of -1 leaves every sound with its clip.
		if (noClip >= 0)
		{
			player.sounds[noClip].clip = null;
		}
		go.SetActive(true);
		return player;
	}

	/// <summary>
	/// Builds n sets, each with a new clip named prefix plus index. For example, ("s", 7, false)
	/// gives s0 to s6, none looping.
	/// </summary>
	static List<AudioPlayer.AudioSet> sets(string prefix, int n, bool loop)
	{
		List<AudioPlayer.AudioSet> list = new List<AudioPlayer.AudioSet>();
		for (int i = 0; i < n; i++)
		{
			AudioPlayer.AudioSet set = new AudioPlayer.AudioSet();
			set.clip = new AudioClip();
			set.clip.name = prefix + i;
			set.loop = loop;
			list.Add(set);
		}
		return list;
	}

	/// A mediator for the Facade tests: hears its interests, may send one from OnRegister and act on what it hears.
	internal class Ear : Mediator
	{
		/// <summary>
		/// Records the name of each delivered notification in arrival order, so tests can compare
		/// whole sequences.
		/// </summary>
		internal List<int> heard = new List<int>();
		/// <summary>
		/// Empty by default, so the mediator hears nothing until a test sets its interests.
		/// </summary>
		internal int[] interests = new int[0];
		/// <summary>
		/// Any negative value sends nothing on registration.
		/// </summary>
		internal int sendOnRegister = -1;
		internal Action<INotification> onHear;

		public override IList<int> ListNotificationInterests()
		{
			return interests;
		}

		public override void OnRegister()
		{
			if (sendOnRegister >= 0)
			{
				// Sent while this mediator is being registered. The Facade test shows that the
				// registering mediator already hears it if it is interested.
				SendNotification(sendOnRegister);
			}
		}

		public override void HandleNotification(INotification n)
		{
			// The name is recorded before onHear runs, so it is kept even when the callback
			// changes the Facade's registrations.
			heard.Add(n.Name);
			onHear?.Invoke(n);
		}
	}

	/// <summary>
	/// Ear2 and Ear3 behave exactly like Ear but are distinct types, used alongside Ear in the
	/// Facade test.
	/// </summary>
	internal class Ear2 : Ear
	{
	}

	internal class Ear3 : Ear
	{
	}
}

public class MenuTests
{
	const string Anchor = Menu.Anchor;

	[Fact]
	public void MenuStartLoadsProgressAndShowsTheMainMenu()
	{
		Play.start();
		PlayerData.updateCoin(70);
		// The coins set before the restart must be loaded again by the menu's start.
		Play.restart();
		Assert.Equal(70, Menu.coins());
		Assert.True(Play.shown("/UIRoot/MainMenu"));
		Assert.False(Play.shown("/UIRoot/SelectCar"));
		foreach (string dlg in new string[] { "CoinNotEnough", "RateDlg", "SettingDlg", "CareerDlg" })
		{
			Assert.False(Play.shown(Anchor + dlg));
		}
		// The banner ad is requested at the top middle position.
		Assert.Equal("Middle_Top", UnityFacade.instance().banner);
		Assert.True(Play.playing("BGM_menu"));
		Menu.closeLogin();
		Play.click("StartGame");
		Facade.Instance.SendNotification(Notifications.SHOW_MAIN_MENU);
		Assert.True(Play.shown("/UIRoot/MainMenu"));
		// Going from the main menu to car selection and back logs exactly one interstitial.
		Assert.Equal(1, Menu.count("[ad] interstitial"));
	}

	[Fact]
	public void LoginRewardGivesTheDueDay()
	{
		CultureInfo culture = CultureInfo.CurrentCulture;
		// The first start runs under de-DE and the restart under en-US. The final assert then
		// checks that a reward claimed under one culture still counts as claimed after restarting
		// under another.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		Play.start();
		Assert.True(Play.shown(Menu.Login));
		Assert.Equal("Get - - -", Menu.days());
		// The car platform stays hidden while the login dialog is up, and is shown once the dialog
		// closes.
		Assert.False(Play.find(Menu.Platform).activeSelf);
		Play.click("GetBtn");
		Play.wait(0.5f);
		Assert.False(Play.shown(Menu.Login));
		Assert.True(Play.find(Menu.Platform).activeSelf);
		// Claiming day 1 on a fresh start takes the coins from 0 to 100.
		Assert.Equal(100, Menu.coins());
		Assert.Equal("100", Play.label(Menu.CoinLabel));
		Assert.False(PlayerData.hasLoginReward);
		CultureInfo.CurrentCulture = new CultureInfo("en-US");
		Play.restart();
		// The caller's culture is restored before the final assert.
		CultureInfo.CurrentCulture = culture;
		Assert.False(Play.shown(Menu.Login));
	}

	[Fact]
	public void MainMenuOpensItsScreensAndQuits()
	{
		Play.start();
		Play.click("StartGame");
		// StartGame has no effect while the login dialog is still open.
		Assert.False(Play.shown("/UIRoot/SelectCar"));
		Menu.closeLogin();
		Play.click("CareerBtn");
		Assert.True(Play.shown(Anchor + "CareerDlg"));
		// On a fresh start, none of career items 0 to 14 shows a get button or a got icon.
		for (int i = 0; i < 15; i++)
		{
			Assert.False(Play.shown(Anchor + "CareerDlg/DragPanel/Grid/Item" + i + "/GetBtn"));
			Assert.False(Play.shown(Anchor + "CareerDlg/DragPanel/Grid/Item" + i + "/GotIcon"));
		}
		Play.click("SettingBtn");
		// Settings do not open while the career dialog is showing.
		Assert.False(Play.shown(Anchor + "SettingDlg"));
		// Item12's GetBtn is turned on by hand so the next click has a target. The test only
		// checks that the dialog still closes afterwards.
		Play.find(Anchor + "CareerDlg/DragPanel/Grid/Item12/GetBtn").SetActive(true);
		Play.click("GetBtn");
		Play.click("Close");
		Play.wait(0.5f);
		Assert.False(Play.shown(Anchor + "CareerDlg"));
		Play.click("SettingBtn");
		Assert.True(Play.shown(Anchor + "SettingDlg"));
		Play.click("Close");
		Play.wait(0.5f);
		Play.click("StartGame");
		Assert.True(Play.shown("/UIRoot/SelectCar"));
		Assert.False(Play.shown("/UIRoot/MainMenu"));
		// Both Escape and Home, each pressed after a restart, quit the application. After each
		// press, exactly two interstitial lines must appear in the output.
		foreach (string key in new string[] { "Escape", "Home" })
		{
			Play.restart();
			Play.key(key);
			Assert.Equal(2, Menu.count("[ad] interstitial"));
			Assert.Contains("[Application.Quit]", Play.output.ToString());
		}
	}

	static string settings()
	{
		string dlg = Anchor + "SettingDlg/";
		// Reads the three state labels joined by single spaces, e.g. "On On Gyro".
		return Play.label(dlg + "Sound/State") + " " + Play.label(dlg + "Music/State") + " " + Play.label(dlg + "Control/State");
	}

	[Fact]
	public void SettingsSwitchAndHoldAfterARestart()
	{
		Play.start();
		Menu.closeLogin();
		Play.click("SettingBtn");
		Assert.Equal("On On Gyro", settings());
		Play.click("Sound");
		// With sound switched off, the click sound of later clicks is not played.
		Assert.False(Play.playing("sfx_menu_click"));
		Play.click("Music");
		Assert.False(Play.playing("BGM_menu"));
		Play.click("Music");
		Assert.True(Play.playing("BGM_menu"));
		// Three clicks on Music leave it off.
		Play.click("Music");
		Play.click("Control");
		Assert.Equal("Off Off Button", settings());
		Play.click("Close");
		Play.wait(0.5f);
		Assert.False(Play.shown(Anchor + "SettingDlg"));
		// After the restart, every setting holds: no menu music, no click sound, and the same
		// labels.
		Play.restart();
		Assert.False(Play.playing("BGM_menu"));
		Menu.closeLogin();
		Assert.False(Play.playing("sfx_menu_click"));
		Play.click("SettingBtn");
		Assert.Equal("Off Off Button", settings());
	}

	[Fact]
	public void SelectCarChoosesModeCarColourDecalAndStarts()
	{
		Play.start();
		PlayerData.updateCoin(300);
		// Car 2, its colour 2 and its decal 3 are unlocked up front, so selecting them costs
		// nothing; coins stay at 300.
		PlayerData.updateCarUnlocked(2, true);
		PlayerData.updateColorUnlocked(2, 2, true);
		PlayerData.updateDecalUnlocked(2, 3, true);
		Menu.closeLogin();
		Play.click("StartGame");
		Assert.Equal("300", Play.label(Menu.CoinLabel));
		Play.click("Time");
		Play.click("Car2");
		Play.click("Color2");
		Play.click("Decal3");
		// Material 1 carries the body colour and material 2 the decal texture.
		Material[] body = Play.find(Menu.Platform + "/CarModel/Body").GetComponent<MeshRenderer>().materials;
		Assert.NotEqual(Global.COLOR_VALUE[2], body[1].color);
		// The colour changes over time: it has not reached the new value right after the click,
		// and has after 2 seconds.
		Play.wait(2);
		Assert.Equal(Global.COLOR_VALUE[2], body[1].color);
		Assert.Equal("Decal3", body[2].mainTexture.name);
		Assert.Equal(2, PlayerData.curCarIdx);
		Assert.Equal(2, PlayerData.curColorIdx[2]);
		Assert.Equal(3, PlayerData.curDecalIdx[2]);
		Assert.Equal(300, Menu.coins());
		Play.click("StartBtn");
		// StartBtn loads the Game scene with the chosen Time mode.
		Assert.Equal("Game", Engine.sceneName);
		Assert.Equal(Global.GameMode.Time, SelectCar.curGameMode);
	}

	/// Pauses the game and takes Main back to the menu.
	static void returnFromGame()
	{
		Play.click("PauseBtn");
		Play.click("Main");
		Play.wait(0.5f);
		Assert.Equal("MainMenu", Engine.sceneName);
		// Back from a game, the menu opens on car selection with the rate dialog over it.
		Assert.True(Play.shown("/UIRoot/SelectCar"));
		Assert.True(Play.shown(Anchor + "RateDlg"));
	}

	[Fact]
	public void RateDialogOpensOnTheReturnFromAGame()
	{
		Play.start();
		Play.drive();
		returnFromGame();
		Assert.False(Play.shown("/UIRoot/MainMenu"));
		Play.click("No");
		Play.wait(0.5f);
		Assert.False(Play.shown(Anchor + "RateDlg"));
		// Answering No closes the dialog without opening any URL.
		Assert.DoesNotContain("[OpenURL]", Play.output.ToString());
		Play.click("StartBtn");
		Play.wait(0.1f);
		// After a No, the rate dialog still appears on the next return from a game.
		returnFromGame();
		Play.click("Ok");
		Play.wait(0.5f);
		Assert.False(Play.shown(Anchor + "RateDlg"));
		// Answering Ok writes an [OpenURL] line.
		Assert.Contains("[OpenURL] https://play.google.com/store/apps/details?id=", Play.output.ToString());
	}

	[Fact]
	public void AudioPlayerPlaysStopsAndSetsVolumes()
	{
		Play.start();
		// Sound s0 is built without a clip.
		AudioPlayer a = Menu.audio(0);
		a.playSound("s1");
		// Sounds can be played by name or by index; both are checked.
		a.playSound(2);
		Assert.True(Play.playing("s1") && Play.playing("s2"));
		a.stopSound("s1");
		Assert.False(Play.playing("s1"));
		a.playMusic("m0");
		a.playMusic(1);
		// Starting one music stops the other, so only m1 plays.
		Assert.False(Play.playing("m0"));
		Assert.True(Play.playing("m1"));
		a.pauseMusic();
		Assert.False(Play.playing("m1"));
		a.resumeMusic();
		Assert.True(Play.playing("m1"));
		a.stopMusic("m1");
		Assert.False(Play.playing("m1"));
		a.setSoundVolume(0.5f);
		a.setMusicVolume(0.25f);
		// Each clip has its own AudioSource under a Sound or Music child named after the clip. The
		// volume setters reach every one of them.
		Assert.Equal(0.5f, Play.find("/TestAudio/Sound/s6").GetComponent<AudioSource>().volume);
		Assert.Equal(0.25f, Play.find("/TestAudio/Music/m0").GetComponent<AudioSource>().volume);
		a.destroySound("s3");
		a.destroyMusic(0);
		// Destroying a set removes its child object by the next frames; the 0.1 s wait allows for
		// that.
		Play.wait(0.1f);
		Assert.Null(Play.find("/TestAudio/Sound").transform.Find("s3"));
		a.playSound("s3");
		a.playMusic("m0");
		// Playing a destroyed entry, by name, plays nothing and does not throw.
		Assert.False(Play.playing("s3") || Play.playing("m0"));
	}

	[Fact]
	public void PlayerDataComesBackOnTheNextStart()
	{
		Play.start();
		// With Time mode current, the score updates both the Time best score and the overall best
		// score.
		SelectCar.curGameMode = Global.GameMode.Time;
		PlayerData.updateHighScore(700);
		PlayerData.updateCarUnlocked(3, true);
		PlayerData.updateCurCar(3);
		PlayerData.updateColorUnlocked(3, 6, true);
		PlayerData.updateCurColor(3, 6);
		PlayerData.updateDecalUnlocked(3, 2, true);
		PlayerData.updateCurDecal(3, 2);
		PlayerData.updateSpeedUpgradeLevel(3, 4);
		PlayerData.updateGasMode(Global.GasMode.AUTO);
		PlayerData.updateSensitivity(0.25f);
		// The data is saved explicitly before the restart.
		PlayerData.save();
		Play.restart();
		Assert.Equal(700, PlayerData.timeHighScore - PlayerData.SALT);
		Assert.Equal(700, PlayerData.highScore - PlayerData.SALT);
		Assert.True(PlayerData.carUnlocked[3] && PlayerData.colorUnlocked[3, 6] && PlayerData.decalUnlocked[3, 2]);
		// Only the given indices are unlocked; their neighbours stay locked.
		Assert.False(PlayerData.carUnlocked[4] || PlayerData.colorUnlocked[3, 5] || PlayerData.decalUnlocked[3, 3]);
		Assert.Equal(3, PlayerData.curCarIdx);
		Assert.Equal(6, PlayerData.curColorIdx[3]);
		Assert.Equal(2, PlayerData.curDecalIdx[3]);
		Assert.Equal(4, PlayerData.speedUpgradeLevel[3]);
		Assert.Equal(Global.GasMode.AUTO, PlayerData.gasMode);
		// Compared to 3 decimal places because the sensitivity is a float.
		Assert.Equal(0.25f, PlayerData.sensitivity, 3);
	}

	[Fact]
	public void DelayInvokeRunsAfterTheDelayInGameTime()
	{
		Play.start();
		int ran = 0;
		DelayInvoke.delayDo(() => ran++, 1);
		// At 0.9 s nothing has run; by 2.0 s in total the action has run once and only once.
		Play.wait(0.9f);
		Assert.Equal(0, ran);
		Play.wait(1.1f);
		Assert.Equal(1, ran);
	}

	[Fact]
	public void PopupsBounceInAndShrinkOut()
	{
		Play.start();
		Menu.closeLogin();
		Assert.False(BasePopupUI.hasPopupShow());
		Play.click("SettingBtn");
		Transform dlg = Play.find(Anchor + "SettingDlg").transform;
		UISprite mask = Play.find(Anchor + "SettingDlg/Mask").GetComponent<UISprite>();
		// Right after opening, the dialog is still scaling up. After 0.3 s it sits at full scale.
		Assert.InRange(dlg.localScale.x, 0.4f, 0.99f);
		Play.wait(0.3f);
		Assert.Equal(1, dlg.localScale.x, 3);
		Assert.True(BasePopupUI.hasPopupShow());
		Play.click("Close");
		Play.wait(0.1f);
		// 0.1 s after Close, the dialog is still shown, shrinking, with its mask fading, and still
		// counts as an open popup.
		Assert.True(Play.shown(Anchor + "SettingDlg"));
		Assert.InRange(dlg.localScale.x, 0.3f, 0.99f);
		Assert.InRange(mask.alpha, 0.1f, 0.99f);
		Assert.True(BasePopupUI.hasPopupShow());
		Play.wait(0.4f);
		// By 0.5 s after Close, both the dialog and its mask are inactive and no popup counts as
		// showing.
		Assert.False(Play.find(Anchor + "SettingDlg").activeSelf);
		Assert.False(mask.gameObject.activeSelf);
		Assert.False(BasePopupUI.hasPopupShow());
	}

	class Seeker : MonoBehaviour
	{
		internal Transform target;

		/// <summary>
		/// SetTarget is private and nothing in this code calls it. It is reached by name, which the
		/// test confirms when seeker.target becomes the placed transform.
		/// </summary>
		void SetTarget(Transform t)
		{
			target = t;
		}
	}

	[Fact]
	public void PlaceTargetWithMouseMovesToTheSurfaceUnderThePointer()
	{
		Play.start();
		GameObject cam = new GameObject("TestCamera");
		cam.AddComponent<Camera>();
		cam.transform.position = new Vector3(0, 10, 0);
		// The camera sits 10 units up, pitched 90 degrees to look straight down.
		cam.transform.rotation = Quaternion.Euler(new Vector3(90, 0, 0));
		GameObject floor = new GameObject("Floor");
		floor.transform.position = new Vector3(0, -0.5f, 0);
		// The box's centre is at y = -0.5 and it is 1 high, so its top surface lies at y = 0 over
		// a 40 by 40 square.
		floor.AddComponent<BoxCollider>().size = new Vector3(40, 1, 40);
		Seeker seeker = new GameObject("Seeker").AddComponent<Seeker>();
		PlaceTargetWithMouse place = new GameObject("Target").AddComponent<PlaceTargetWithMouse>();
		place.setTargetOn = seeker.gameObject;
		// The pointer is off centre, so the expected hit has x and z above 1 and a wrong placement
		// cannot pass by staying at the origin.
		Input.mousePosition = new Vector3(360, 600, 0);
		Engine.runFrame(0.02f);
		Assert.Null(seeker.target);
		// Without a mouse press, nothing moves and no target is set.
		Assert.Equal(0, place.transform.position.y);
		Input.mouseDown.Add(0);
		Engine.runFrame(0.02f);
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		// Scales the ray until it has fallen 10 units from the camera's height to the floor top at
		// y = 0. Looking straight down (direction.y = -1), the factor is 10.
		Vector3 hit = ray.origin + ray.direction * (10 / -ray.direction.y);
		Assert.True(hit.x > 1 && hit.z > 1);
		Assert.Equal(hit.x, place.transform.position.x, 3);
		// The target is placed 1.5 units above the hit surface.
		Assert.Equal(1.5f, place.transform.position.y, 3);
		Assert.Equal(hit.z, place.transform.position.z, 3);
		Assert.Same(place.transform, seeker.target);
	}

	[Fact]
	public void NotificationsReachTheMediatorsThatListen()
	{
		Play.start();
		Menu.closeLogin();
		Menu.Ear ear = new Menu.Ear { interests = new[] { Notifications.SHOW_SETTING } };
		Facade.Instance.RegisterMediator(ear);
		Play.click("SettingBtn");
		Assert.True(Play.shown(Anchor + "SettingDlg"));
		// The settings button sends SHOW_SETTING, and the listening mediator receives exactly that
		// one notification.
		Assert.Equal(new[] { Notifications.SHOW_SETTING }, ear.heard);
	}
}

public class MenuTestsOfRules
{
	[Fact]
	public void PlayerDataKeepsCoinsAndBestScoresSalted()
	{
		Play.start();
		// On a fresh start, the Two Way best score holds only SALT, i.e. zero.
		Assert.Equal(PlayerData.SALT, PlayerData.twoWayHighScore);
		PlayerData.updateCoin(40);
		PlayerData.updateCoin(-15);
		// Coin deltas add up, 40 - 15 = 25, and are stored salted under "game_gold".
		Assert.Equal(PlayerData.SALT + 25, PlayerPrefs.GetInt("game_gold"));
		SelectCar.curGameMode = Global.GameMode.TwoWay;
		PlayerData.updateHighScore(1200);
		// The lower score 1000 does not replace 1200, so both keys keep the same stored value.
		PlayerData.updateHighScore(1000);
		Assert.Equal(-878016, PlayerPrefs.GetInt("HighScore1"));
		Assert.Equal(-878016, PlayerPrefs.GetInt("HighScore"));
		SelectCar.curGameMode = Global.GameMode.OneWay;
		PlayerData.updateHighScore(1100);
		// Each mode stores under its own key: HighScore0 for One Way, HighScore1 for Two Way. The
		// lower 1100 leaves the overall best at 1200, and the Time best is untouched.
		Assert.Equal(PlayerData.SALT + 1100, PlayerPrefs.GetInt("HighScore0"));
		Assert.Equal(PlayerData.SALT + 1200, PlayerData.highScore);
		Assert.Equal(PlayerData.SALT + 1200, PlayerData.twoWayHighScore);
		Assert.Equal(PlayerData.SALT, PlayerData.timeHighScore);
	}

	/// A new run whose last login reward was day `day - 1`, claimed `daysAgo` days ago.
	static void lastLogin(int day, int daysAgo)
	{
		// The date is written in the sortable "s" format, counting back the given number of days
		// from today.
		PlayerPrefs.SetString(".loginDate", DateTime.Today.AddDays(-daysAgo).ToString("s"));
		PlayerPrefs.SetInt(".loginDay", PlayerData.SALT + day);
		Play.restart();
	}

	[Fact]
	public void LoginRewardFollowsTheCalendarAndCycles()
	{
		Play.start();
		lastLogin(2, 1);
		// One day after claiming day 1, day 2 is due. Closing without claiming adds no coins.
		Assert.Equal("Got Get - -", Menu.days());
		Menu.closeLogin();
		Assert.False(Play.shown(Menu.Login));
		Assert.Equal(0, Menu.coins());
		lastLogin(4, 3);
		// Three days later, day 4 is still the one due, and claiming it gives 500 coins.
		Assert.Equal("Got Got Got Get", Menu.days());
		Play.click("GetBtn");
		Assert.Equal(500, Menu.coins());
		Play.restart();
		// Once claimed, a restart on the same day shows no login dialog.
		Assert.False(Play.shown(Menu.Login));
		lastLogin(5, 1);
		// After day 4, the reward cycles back to day 1.
		Assert.Equal("Get - - -", Menu.days());
	}

	[Fact]
	public void LockedItemsCannotBecomeCurrent()
	{
		Play.start();
		// Car 3, colour 5 and decal 4 are locked, so all three calls leave the current index at 0.
		PlayerData.updateCurCar(3);
		PlayerData.updateCurColor(0, 5);
		PlayerData.updateCurDecal(0, 4);
		Assert.Equal(0, PlayerData.curCarIdx);
		Assert.Equal(0, PlayerData.curColorIdx[0]);
		Assert.Equal(0, PlayerData.curDecalIdx[0]);
	}

	[Fact]
	public void FacadeDeliversOnlyInterestsFromOnRegisterUntilRemoved()
	{
		Play.start();
		Menu.Ear a = new Menu.Ear { interests = new[] { 900, 901 } };
		Menu.Ear2 b = new Menu.Ear2 { interests = new[] { 901, 902 }, sendOnRegister = 902 };
		Menu.Ear3 c = new Menu.Ear3 { interests = new[] { 901 } };
		// When a hears anything, it removes c.
		a.onHear = n => Facade.Instance.RemoveMediator(c.MediatorName);
		Facade.Instance.RegisterMediator(a);
		Facade.Instance.RegisterMediator(b);
		Facade.Instance.RegisterMediator(c);
		// While b registers, it sends 902 and hears it itself; a is not interested in 902.
		Assert.Equal(new[] { 902 }, b.heard);
		Facade.Instance.SendNotification(901);
		Facade.Instance.SendNotification(900);
		// On the first 901, a's callback removes c before c receives it, so c hears nothing. The
		// later removals of an already removed mediator do not throw, and 900 reaches only a.
		Facade.Instance.SendNotification(901);
		Assert.Equal(new[] { 901, 900, 901 }, a.heard);
		Assert.Equal(new[] { 902, 901, 901 }, b.heard);
		Assert.Empty(c.heard);
	}

	[Fact]
	public void AudioPlayerSwitchesAndLastSounds()
	{
		Play.start();
		AudioPlayer a = Menu.audio();
		for (int i = 0; i < 7; i++)
		{
			a.playSound("s" + i);
		}
		a.stopLastSounds();
		// After all seven sounds start, stopLastSounds leaves s0 and s1 playing and stops s2 to
		// s6.
		Assert.True(Play.playing("s0") && Play.playing("s1"));
		for (int i = 2; i < 7; i++)
		{
			Assert.False(Play.playing("s" + i));
		}
		a.updateSoundState(false);
		a.playSound("s2");
		a.playSound(3);
		// With sound off, playing by name or index plays nothing.
		Assert.False(Play.playing("s2") || Play.playing("s3"));
		a.playMusic("m1");
		a.updateMusicState(false);
		Assert.False(Play.playing("m1"));
		a.updateMusicState(true);
		// Switching music back on resumes the music that was playing, m1, not m0.
		Assert.True(Play.playing("m1"));
		Assert.False(Play.playing("m0"));
	}

	[Fact]
	public void PurchasesNeedTheCoinsAndTakeThePriceOnce()
	{
		Play.start();
		// Claiming day 1 gives exactly 100 coins to spend.
		Play.click("GetBtn");
		Play.wait(0.5f);
		Play.click("StartGame");
		Assert.Equal("100", Play.label(Menu.CoinLabel));
		Play.click("Car1");
		// Car 1 costs more than 100: the CoinNotEnough dialog opens, the platform hides, and
		// coins, locks and the current car stay unchanged.
		Assert.True(Play.shown(Menu.Anchor + "CoinNotEnough"));
		Assert.False(Play.find(Menu.Platform).activeSelf);
		Assert.Equal(100, Menu.coins());
		Assert.False(PlayerData.carUnlocked[1]);
		Assert.Equal(0, PlayerData.curCarIdx);
		Play.click("NoBtn");
		Play.wait(0.5f);
		Assert.False(Play.shown(Menu.Anchor + "CoinNotEnough"));
		// NoBtn closes the dialog and brings the platform back.
		Assert.True(Play.find(Menu.Platform).activeSelf);
		Play.click("Color1");
		Play.click("Color1");
		// Colour 1 costs all 100 coins. The second click only selects the now unlocked colour, so
		// the price is charged once.
		Assert.Equal(0, Menu.coins());
		Assert.Equal("0", Play.label(Menu.CoinLabel));
		Assert.True(PlayerData.colorUnlocked[0, 1]);
		Assert.Equal(1, PlayerData.curColorIdx[0]);
		Play.click("Decal1");
		Play.click("YesBtn");
		Play.wait(0.5f);
		Assert.False(Play.shown(Menu.Anchor + "CoinNotEnough"));
		Assert.False(PlayerData.decalUnlocked[0, 1]);
		// With 0 coins, Decal1 opens the dialog; YesBtn closes it while the decal stays locked and
		// not current.
		Assert.Equal(0, PlayerData.curDecalIdx[0]);
	}
}
