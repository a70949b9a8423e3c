/*
 * Keeps the player's progress and settings in static fields mirrored to PlayerPrefs. init loads
 * everything once, writing defaults for car 0, each car's default colour, decal 0 and the first
 * scene before reading them back, then works out whether a daily login reward is due. The update
 * methods change a field and write its key, and only some of them flush to disk through save.
 * Scores and the login day are stored offset by SALT, and per-item keys are built by appending
 * indices to a base name.
 */
using UnityEngine;
using System;

public sealed class PlayerData
{
	/// <summary>
	/// Offset added to stored scores and the login day; the effective value is the stored one minus
	/// SALT, so an absent score key, which defaults to SALT, reads as zero.
	/// </summary>
	public const int SALT = -879216;
	
	private const string GAME_GOLD = "game_gold";			
	private const string GAME_BUYEDCAR = "buyed_car"; 		
	private const string BUY_COLOR = "buyColor";
	private const string BUY_DECALS = "buyDecals";
	private const string SOUND_ON = "soundOn";
	private const string MUSIC_ON = "musicOn";
	public const string LIFE = "Life";			
	public const string COLORNUM = "ColorNum";
	public const string DECALSNUM = "DecalsNum";
	public const string HIGH_SCORE = "HighScore";

	public const string CUR_CAR_IDX = "curCarIdx";
	public const string CUR_COLOR_IDX = "curColorIdx";
	public const string CUR_DECAL_IDX = "curDecalIdx";
	private const string GAS_MODE = "gasMode";
	private const string CONTROL_MODE = "controlMode";
	private const string SENSITIVITY = "sensitivity";
	private const string CAR_UNLOCKED = "carUnlocked";
	private const string COLOR_UNLOCKED = "colorUnlocked";
	private const string DECAL_UNLOCKED = "decalUnlocked";
	private const string SPEED_UPGRADE = "speedUpgrade";
	private const string ACC_UPGRADE = "accUpgrade";
	private const string HANDLE_UPGRADE = "handleUpgrade";
	private const string BRAKE_UPGRADE = "brakeUpgrade";
	private const string SCENE_UNLOCK = "sceneUnlock";
	private const string LOGIN_DAY = ".loginDay";
	private const string LOGIN_DATE = ".loginDate";

	//variables: old code
	public static int coin = SALT;
	public static int colorNum = 0;
	public static int decalsNum = 0;
	public static int highScore = SALT;
	public static int oneWayHighScore = SALT;
	public static int twoWayHighScore = SALT;
	public static int timeHighScore = SALT;
	public static int life = 1;
	public static int lastCar = 0;
	/// <summary>
	/// Old-format ownership flags, 1 for owned; entry 0 starts owned, and init uses each entry's
	/// current value as the default when loading.
	/// </summary>
	public static int[] carUnlocked_old = new int[9]{1,0,0,0,0,0,0,0,0};
	public static int[] colorUnlocked_old = new int[8]{1,0,0,0,0,0,0,0};
	public static int[] decalsUnlocked_old = new int[8]{1,0,0,0,0,0,0,0};
	public static bool soundOn = false;
	public static bool musicOn = false;

	//variables : new code
	public static Global.GasMode gasMode = Global.GasMode.MANUAL; 
	public static Global.ControlMode controlMode = Global.ControlMode.GYRO;
	public static float sensitivity = 0.5f;
	/// <summary>
	/// Indexed by car (0 to 8) and, in the two-dimensional arrays, by colour or decal (0 to 7);
	/// init fills them from keys such as colorUnlocked + car + colour.
	/// </summary>
	public static bool[] carUnlocked = new bool[9];
	public static bool[,] colorUnlocked = new bool[9,8];
	public static bool[,] decalUnlocked = new bool[9,8];
	public static int curCarIdx = 0;
	public static int[] curColorIdx = new int[9];
	public static int[] curDecalIdx = new int[9];
	
	public static int[] speedUpgradeLevel = new int[9];
	public static int[] accUpgradeLevel = new int[9];
	public static int[] handleUpgradeLevel = new int[9];
	public static int[] brakeUpgradeLevel = new int[9];
	
	public static bool[] sceneUnlocked = new bool[4];

	public static bool hasLoginReward = true;
	public static int loginDay = SALT;

	/// <summary>
	/// Makes init run only once per process; clearData does not reset it, so deleted keys are not
	/// reloaded into the fields.
	/// </summary>
	private static bool hasInit = false;

	public static void save() {
		PlayerPrefs.Save();
	}
	
	public static void clearData() {
		PlayerPrefs.DeleteAll();
	}

	public static void init() {
		if (hasInit)
			return;
		hasInit = true;

		//Load coin and highscore
		coin = PlayerPrefs.GetInt(GAME_GOLD, SALT);
		// Per-mode keys append the mode's integer value to HighScore, the same scheme
		// updateHighScore writes with.
		highScore = PlayerPrefs.GetInt(HIGH_SCORE, SALT);
		oneWayHighScore = PlayerPrefs.GetInt(HIGH_SCORE + (int)Global.GameMode.OneWay, SALT);
		twoWayHighScore = PlayerPrefs.GetInt(HIGH_SCORE + (int)Global.GameMode.TwoWay, SALT);
		timeHighScore = PlayerPrefs.GetInt(HIGH_SCORE + (int)Global.GameMode.Time, SALT);

		// Load life count
		life = PlayerPrefs.GetInt(LIFE, 1);

		// Load the bought cars, colours and decals, which the updateBuy functions write back whole
		for (int ii = 0; ii < carUnlocked_old.Length; ++ii)
			carUnlocked_old[ii] = PlayerPrefs.GetInt(GAME_BUYEDCAR + ii, carUnlocked_old[ii]);
		for (int ii = 0; ii < colorUnlocked_old.Length; ++ii)
			colorUnlocked_old[ii] = PlayerPrefs.GetInt(BUY_COLOR + ii, colorUnlocked_old[ii]);
		for (int ii = 0; ii < decalsUnlocked_old.Length; ++ii)
			decalsUnlocked_old[ii] = PlayerPrefs.GetInt(BUY_DECALS + ii, decalsUnlocked_old[ii]);

		// 0 = player use the car originally
		updateCarUnlocked(0, true);

		// Load sound and music switches
		soundOn = PlayerPrefs.GetInt(SOUND_ON, 1) > 0? true : false;
		musicOn = PlayerPrefs.GetInt(MUSIC_ON, 1) > 0? true : false;

		// Stored as a whole percentage: 0.5 is kept as 50 and read back as 0.5; updateSensitivity
		// truncates, so 0.555 returns as 0.55.
		sensitivity = PlayerPrefs.GetInt(SENSITIVITY, 50) * 0.01f;

		// An unrecognised stored value leaves the field's initial value, MANUAL here and GYRO for
		// the control mode below.
		switch (PlayerPrefs.GetInt(GAS_MODE, 0)) {
		case 0:
			gasMode = Global.GasMode.MANUAL;
			break;
		case 1:
			gasMode = Global.GasMode.AUTO;
			break;
		}

		switch (PlayerPrefs.GetInt(CONTROL_MODE, 1)) {
		case 0:
			controlMode = Global.ControlMode.BUTTON;
			break;
		case 1:
			controlMode = Global.ControlMode.GYRO;
			break;
		}

		curCarIdx = PlayerPrefs.GetInt(CUR_CAR_IDX, 0) ;

		int carNum = 9;
		int colorNum = 8;
		for (int ii = 0; ii < carNum; ++ii) {
			// These writes come before the reads below, so each car's default colour and decal 0
			// always load as unlocked; with single-digit indices, car 2 colour 5 uses the key
			// colorUnlocked25.
			PlayerPrefs.SetInt(COLOR_UNLOCKED + ii + Global.DEFAULT_CAR_COLOR[ii], 1);
			PlayerPrefs.SetInt(DECAL_UNLOCKED + ii + 0, 1);
			 
			curColorIdx[ii] = PlayerPrefs.GetInt(CUR_COLOR_IDX + ii, Global.DEFAULT_CAR_COLOR[ii]);
			curDecalIdx[ii] = PlayerPrefs.GetInt(CUR_DECAL_IDX + ii, 0);

			speedUpgradeLevel[ii] = PlayerPrefs.GetInt(SPEED_UPGRADE + ii, 0);
			accUpgradeLevel[ii] = PlayerPrefs.GetInt(ACC_UPGRADE + ii, 0);
			handleUpgradeLevel[ii] = PlayerPrefs.GetInt(HANDLE_UPGRADE + ii, 0);
			brakeUpgradeLevel[ii] = PlayerPrefs.GetInt(BRAKE_UPGRADE + ii, 0);

			// Car 0 always reads as unlocked here, because init wrote its key through
			// updateCarUnlocked before this loop.
			if (PlayerPrefs.GetInt(CAR_UNLOCKED + ii, 0) > 0) 
				carUnlocked[ii] = true; 
			else 
				carUnlocked[ii] = false;

			for (int jj = 0; jj < colorNum; ++jj) {
				if (PlayerPrefs.GetInt(COLOR_UNLOCKED + ii + jj, 0) > 0) 
					colorUnlocked[ii, jj] = true; 
				else 
					colorUnlocked[ii, jj] = false;

				if (PlayerPrefs.GetInt(DECAL_UNLOCKED + ii + jj, 0) > 0) 
					decalUnlocked[ii, jj] = true; 
				else 
					decalUnlocked[ii, jj] = false;
			}

		}

		//first level is unlocked by default
		PlayerPrefs.SetInt(SCENE_UNLOCK + 0, 1);
		// Scene 0 was just written as unlocked, so it always loads true; scenes 1 to 3 depend on
		// saved keys.
		for (int ii = 0; ii < 4; ++ii) {
			if (PlayerPrefs.GetInt(SCENE_UNLOCK + ii, 0) > 0) 
				sceneUnlocked[ii] = true; 
			else 
				sceneUnlocked[ii] = false;
		}
		
		// Stored as SALT plus the day number, so the missing-key default SALT + 1 is day 1.
		loginDay = PlayerPrefs.GetInt(LOGIN_DAY, SALT + 1);
		// loginDay - SALT runs from 1 to 4. At 5 or more the cycle restarts at SALT + 1.
		if (loginDay - SALT > 4) {
			loginDay = SALT + 1;
		}
		
		//check log in reward
		DateTime today = DateTime.Today;
		// The date is written by updateLoginReward in the sortable form ("s"), which DateTime.Parse
		// reads in every culture. A date stored in the culture's own form reads back in that culture.
		string lastLogInDate = PlayerPrefs.GetString(LOGIN_DATE, "firstLogin");

		// With no saved date the player is treated as new: a reward is due and the cycle restarts
		// at day 1, whatever loginDay was read.
		if (lastLogInDate.Equals("firstLogin")) {
			hasLoginReward = true;
			loginDay = SALT + 1;	//day 1
		}
		else {
			hasLoginReward = false;

			DateTime lastLogIn = DateTime.Parse(lastLogInDate);

			// Comparing year, then month, then day grants the reward only when today is a later
			// calendar date than the last claim; the same day or an earlier date gives none.
			if (today.Year > lastLogIn.Year) {
				hasLoginReward = true;
			}
			else if (today.Year == lastLogIn.Year) {
				if (today.Month > lastLogIn.Month) {
					hasLoginReward = true;
				}
				else if (today.Month == lastLogIn.Month) {
					if (today.Day > lastLogIn.Day) {
						hasLoginReward = true;
					}
				}
			}
		}
	}

	public static void updateLife(int life) {
		PlayerData.life = life;
		PlayerPrefs.SetInt (LIFE, life);
		save ();
	}

	/// <summary>
	/// Marks the car owned, rewrites every old-format car key, then saves; a carid outside 0 to 8
	/// throws IndexOutOfRangeException.
	/// </summary>
	public static void updateBuyedCar(int carid) {
		carUnlocked_old [carid] = 1;
		
		for (int ii = 0; ii < carUnlocked_old.Length; ++ii) {
			PlayerPrefs.SetInt(GAME_BUYEDCAR + ii, carUnlocked_old[ii]);
		}
		save ();
	}
	
	public static void updateBuyColor(int color) {
		colorUnlocked_old [color] = 1;
		
		for (int ii = 0; ii < colorUnlocked_old.Length; ++ii) {
			PlayerPrefs.SetInt (BUY_COLOR + ii, colorUnlocked_old [ii]);
		}
		save ();
	}
	
	/// <summary>
	/// Rewrites every decal key but does not call save, so they reach disk on a later save call or
	/// when Unity saves on quit.
	/// </summary>
	public static void updateBuyDecals(int decals) {
		decalsUnlocked_old [decals] = 1;
		
		for (int ii = 0; ii < decalsUnlocked_old.Length; ++ii) {
			PlayerPrefs.SetInt (BUY_DECALS + ii, decalsUnlocked_old [ii]);
		}
	}

	//this function will update coin value to phone and game
	//this function will be use when player spend or get coins
	public static void updateCoin(int addNum) {
		// Adds the raw amount to the stored value, so coin keeps whatever offset it started with
		// (SALT when no key existed); a negative addNum spends.
		coin += addNum;
		PlayerPrefs.SetInt (GAME_GOLD, coin);
		save ();
	}

	/// <summary>
	/// Scores are compared and stored with the SALT offset: when the stored record is SALT the best
	/// is 0, so a score of 120 is saved as 120 + SALT. The per-mode record and the overall record
	/// are checked separately, so one run can raise either or both.
	/// </summary>
	public static void updateHighScore(int score) {
		if (SelectCar.curGameMode == Global.GameMode.OneWay) {
			if (score > oneWayHighScore - SALT) {
				oneWayHighScore = score + SALT;
				PlayerPrefs.SetInt(HIGH_SCORE + (int)(SelectCar.curGameMode), oneWayHighScore);
			}
		}
		else if (SelectCar.curGameMode == Global.GameMode.TwoWay) {
			if (score > twoWayHighScore - SALT) {
				twoWayHighScore = score + SALT;
				PlayerPrefs.SetInt(HIGH_SCORE + (int)(SelectCar.curGameMode), twoWayHighScore);
			}
		}
		else if (SelectCar.curGameMode == Global.GameMode.Time) {
			if (score > timeHighScore - SALT) {
				timeHighScore = score + SALT;
				PlayerPrefs.SetInt(HIGH_SCORE + (int)(SelectCar.curGameMode), timeHighScore);
			}
		}

		if (score > highScore - SALT) {
			highScore = score + SALT;
			PlayerPrefs.SetInt (HIGH_SCORE, highScore);
		}
		save ();
	}

	public static void updateColorNum(int num){
		colorNum = num;
		PlayerPrefs.SetInt (COLORNUM, colorNum);
		save ();
	}
	
	public static void updateDecalsNum(int num){
		decalsNum = num;
		PlayerPrefs.SetInt (DECALSNUM, decalsNum);
		save ();
	}

	public static void updateLastCar(int last) {
		lastCar = last;
		PlayerPrefs.SetInt (CUR_CAR_IDX, lastCar);
		save ();
	}

	public static void updateCurrentLevel(int currentLevel){
	}

	public static void updateCurrentEX(int currentEx){
	}

	public static void updateLastSpiderManID(int lasetspidermanid){
	}

	//this function will be used when user turn on/off the sound switch
	public static void updateSoundState(bool turnOn) {
		// Writes 1 or 0 without saving; init reads any value above 0 as on and defaults to on when
		// the key is missing.
		soundOn = turnOn;

		if (turnOn)
			PlayerPrefs.SetInt (SOUND_ON, 1);
		else
			PlayerPrefs.SetInt (SOUND_ON, 0);
	}

	//current logic is the same as sound state
	public static void updateMusicState(bool turnOn) {
		musicOn = turnOn;
		
		if (turnOn)
			PlayerPrefs.SetInt (MUSIC_ON, 1);
		else
			PlayerPrefs.SetInt (MUSIC_ON, 0);
	}

	public static void updateControlMode(Global.ControlMode mode) {
		controlMode = mode;

		PlayerPrefs.SetInt (CONTROL_MODE, (int)mode);
	}

	public static void updateGasMode(Global.GasMode mode) {
		gasMode = mode;
		
		PlayerPrefs.SetInt (GAS_MODE, (int)mode);
	}

	public static void updateSensitivity(float num) {
		sensitivity = num;

		PlayerPrefs.SetInt (SENSITIVITY, (int)(num * 100f));
	}

	//this function will update the current car
	public static void updateCurCar(int idx) {
		// Indices outside 0 to 8 and cars not yet unlocked are ignored, leaving the current
		// selection unchanged.
		if (idx >= 0 && idx < carUnlocked.Length) {
			if (carUnlocked[idx]) {
				curCarIdx = idx;
				PlayerPrefs.SetInt(CUR_CAR_IDX, idx);
			}
		}
	}

	public static void updateCurColor(int carIdx, int colorIdx) {
		if (carIdx >= 0 && carIdx < colorUnlocked.Length) {
			if (colorUnlocked[carIdx, colorIdx]) {
				curColorIdx[carIdx] = colorIdx;
				PlayerPrefs.SetInt (CUR_COLOR_IDX + carIdx, colorIdx);
			}
		}
	}

	public static void updateCurDecal(int carIdx, int decalIdx) {
		if (carIdx >= 0 && carIdx < decalUnlocked.Length) {
			if (decalUnlocked[carIdx, decalIdx]) {
				curDecalIdx[carIdx] = decalIdx;
				PlayerPrefs.SetInt (CUR_DECAL_IDX + carIdx, decalIdx);
			}
		}
	}
	
	/// <summary>
	/// Writes the key as 1 or 0 without saving; init calls this for car 0 before it reads the car
	/// flags.
	/// </summary>
	public static void updateCarUnlocked(int idx, bool unlock) {
		if (idx >= 0 && idx < carUnlocked.Length) {
			carUnlocked[idx] = unlock;
			
			if (unlock) 
				PlayerPrefs.SetInt(CAR_UNLOCKED + idx, 1); 
			else 
				PlayerPrefs.SetInt(CAR_UNLOCKED + idx, 0);
		}
	}
	
	public static void updateColorUnlocked(int carIdx, int colorIdx, bool unlock) {
		if (carIdx >= 0 && carIdx < colorUnlocked.Length) {
			colorUnlocked[carIdx, colorIdx] = unlock;
			
			if (unlock) 
				PlayerPrefs.SetInt(COLOR_UNLOCKED + carIdx + colorIdx, 1); 
			else 
				PlayerPrefs.SetInt(COLOR_UNLOCKED + carIdx + colorIdx, 0);
		}
	}
	
	public static void updateDecalUnlocked(int carIdx, int decalIdx, bool unlock) {
		if (carIdx >= 0 && carIdx < decalUnlocked.Length) {
			decalUnlocked[carIdx, decalIdx] = unlock;
			
			if (unlock) 
				PlayerPrefs.SetInt(DECAL_UNLOCKED + carIdx + decalIdx, 1); 
			else 
				PlayerPrefs.SetInt(DECAL_UNLOCKED + carIdx + decalIdx, 0);
		}
	}

	/// <summary>
	/// carIdx must be 0 to 8, or the array write throws before the key is stored.
	/// </summary>
	public static void updateSpeedUpgradeLevel(int carIdx, int level) {
		speedUpgradeLevel[carIdx] = level;

		PlayerPrefs.SetInt(SPEED_UPGRADE + carIdx, level);
	}

	public static void updateAccUpgradeLevel(int carIdx, int level) {
		accUpgradeLevel[carIdx] = level;

		PlayerPrefs.SetInt(ACC_UPGRADE + carIdx, level);
	}

	public static void updateHandleUpgradeLevel(int carIdx, int level) {
		handleUpgradeLevel[carIdx] = level;

		PlayerPrefs.SetInt(HANDLE_UPGRADE + carIdx, level);
	}

	public static void updateBrakeUpgradeLevel(int carIdx, int level) {
		brakeUpgradeLevel[carIdx] = level;

		PlayerPrefs.SetInt(BRAKE_UPGRADE + carIdx, level);
	}
	
	/// <summary>
	/// sceneIdx must be 0 to 3, the range init reads back.
	/// </summary>
	public static void updateSceneUnlocked(int sceneIdx, bool unlock) {
		sceneUnlocked[sceneIdx] = unlock;

		if (unlock)
			PlayerPrefs.SetInt(SCENE_UNLOCK + sceneIdx, 1); 
		else 
			PlayerPrefs.SetInt(SCENE_UNLOCK + sceneIdx, 0);
	}
	
	/// <summary>
	/// Claiming (true) advances the day and stores today's date in the sortable "s" form that init
	/// parses; passing false only marks a reward as due and writes nothing.
	/// </summary>
	public static void updateLoginReward(bool getted) {
		hasLoginReward = !getted;

		if (getted) {
			loginDay++;
			PlayerPrefs.SetInt (LOGIN_DAY, loginDay);
			PlayerPrefs.SetString (LOGIN_DATE, DateTime.Today.ToString("s"));
		}
	}
}
