/*
 * Drives the in-game HUD and input state. Touch presses and releases are turned into shared static
 * flags, and per-frame speed and distance become score, labels and lives. `init` resets all of
 * this and calls `Game.init`, so a new run or a revive both go through it. Lives are changed only
 * via `updateLife`: a loss with lives remaining triggers a revive, while reaching zero shows the
 * crash overlay and the car's death.
 */
using UnityEngine;
using IceEngine.Patterns;

public class GameUI : MonoBehaviour 
{
	public static GameUI instance = null;

	/// <summary>
	/// Static so that any script can read the current control state and run stats through the
	/// class.
	/// </summary>
	public static bool accPressed = false;
	public static bool brakePressed = false;
	public static bool leftPressed = false;
	public static bool rightPressed = false;
	public static bool paused = false;
	public static float score = 0;
	public static float distance = 0;
	public static float highSpeedTime = 0;
	//当前分数距离
	public static float curScoreDis = 0;
	//上次得分距离
	public static float lastScoreDis = 0;

	private Transform trans;
	private UILabel scoreLabel;
	private UILabel speedLabel;
	private UILabel distanceLabel;
	private UILabel highSpeedTimeLabel;
	private float updateUITime = 0;
	/// <summary>
	/// Player z where the current scoring stretch began.
	/// </summary>
	private float lastScoreZ = 0;
	private GameObject highSpeedObj;
	private GameObject crashObj;

	private Transform lifePanel;
	private int maxLife = 1;
	private Transform timePanel;
	private int life = 1;

	void Awake()
	{
		// Player data is initialised before anything reads the control mode, music settings or car
		// index.
		PlayerData.init();

		instance = this;
		trans = transform;
		scoreLabel = trans.Find("Score/Num").GetComponent<UILabel>();
		speedLabel = trans.Find("SpeedNum").GetComponent<UILabel>();
		distanceLabel = trans.Find("DistanceNum").GetComponent<UILabel>();
		highSpeedTimeLabel = trans.Find("HighSpeed/Time").GetComponent<UILabel>();
		highSpeedObj = trans.Find("HighSpeed").gameObject;
		crashObj = trans.Find("Crash").gameObject;

		lifePanel = trans.Find("Life");
		timePanel = trans.Find("Time");
	}

	// Use this for initialization
	void Start () 
	{
		Facade.Instance.RegisterMediator(new GameUIMediator());
		Facade.Instance.SendNotification(Notifications.GAME_UI_INIT);

		// This sends GAME_UI_INIT a second time, after the mediator is registered.
		init(false);
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (!PlayerCar.isReady || PlayerCar.dying || paused)
		{
			return;
		}

		// Escape or Home pauses only when no popup is open. It clears all held inputs first so
		// that nothing stays pressed across the pause.
		if (Input.GetKeyDown(KeyCode.Escape) ||Input.GetKeyDown(KeyCode.Home))
		{
			if (!BasePopupUI.hasPopupShow())
			{
				accPressed = false;
				brakePressed = false;
				leftPressed = false;
				rightPressed = false;
				PlayerCar.instance.endBrake();
				Facade.Instance.SendNotification(Notifications.SHOW_PAUSE_DLG);
				return;
			}
		}

		// Any mouse or touch release drops every held control and ends braking. It then plays the
		// acceleration sound: the high sound in button mode, the low one otherwise.
		if (Input.GetMouseButtonUp(0))
		{
			accPressed = false;
			brakePressed = false;
			leftPressed = false;
			rightPressed = false;

			PlayerCar.instance.endBrake();
			AudioPlayer.instance.stopLastSounds();
			if (PlayerData.controlMode == Global.ControlMode.BUTTON)
			{
				AudioPlayer.instance.playSound(Global.GameSound.AccelerationHigh.ToString());
			}
			else
			{
				AudioPlayer.instance.playSound(Global.GameSound.AccelerationLow.ToString());
			}
		}

		updateUINum();
	}

	public void init(bool revive)
	{
		// Game is reset first, so the road and the player car exist before the HUD counters are
		// zeroed.
		Game.instance.init(revive);
		Facade.Instance.SendNotification(Notifications.GAME_UI_INIT);

		AudioPlayer.instance.updateMusicState(PlayerData.musicOn);
		AudioPlayer.instance.updateSoundState(PlayerData.soundOn);
		AudioPlayer.instance.playMusic(Global.GameMusic.BGM_game.ToString());

		paused = false;
		accPressed = false;
		brakePressed = false;
		leftPressed = false;
		rightPressed = false;
		updateUITime = 0;

		score = 0;
		distance = 0;

		curScoreDis = 0;
		highSpeedTime = 0;
		lastScoreZ = 0;
		lastScoreDis = 0;

		maxLife = Global.CAR_LIFE[PlayerData.curCarIdx];
		highSpeedObj.SetActive(false);
		crashObj.SetActive(false);
		lifePanel.gameObject.SetActive(true);
		// A revive keeps the current life count. A fresh start adds maxLife, and updateLife clamps
		// the result to maxLife.
		if (!revive)
		{
			updateLife(maxLife);
		}

		if (PlayerData.controlMode == Global.ControlMode.BUTTON)
		{
			trans.Find("Button").gameObject.SetActive(true);
			trans.Find("Gravity").gameObject.SetActive(false);
		}
		else
		{
			trans.Find("Button").gameObject.SetActive(false);
			trans.Find("Gravity").gameObject.SetActive(true);
		}

		if (SelectCar.curGameMode == Global.GameMode.Time)
		{
			timePanel.gameObject.SetActive(false);
		}
		else
		{
			timePanel.gameObject.SetActive(false);
		}
	}

	public void onClick()
	{
		// Clicks are ignored while a popup is open, before the car is ready, while it is dying or
		// while the game is paused.
		if (BasePopupUI.hasPopupShow() || null == UIEventTrigger.current || !PlayerCar.isReady || PlayerCar.dying || paused)
		{
			return;
		}

		AudioPlayer.instance.playSound(Global.GameSound.sfx_menu_click.ToString());
		string name = UIEventTrigger.current.name;
		switch (name)
		{
			case "PauseBtn":
			{
				Facade.Instance.SendNotification(Notifications.SHOW_PAUSE_DLG);
				break;
			}
			case "ViewBtn":
			{
				PlayerCar.instance.changeCamMode();
				break;
			}
		}
	}

	public void onPress()
	{
		if (BasePopupUI.hasPopupShow() || null == UIEventTrigger.current)
		{
			return;
		}

		string name = UIEventTrigger.current.name;
		switch (name)
		{
			case "Brake":
			{
				// The animation and sound play only on the transition into the brake state, not on
				// every repeated press event. Brake and Acc each clear the other flag.
				if (!brakePressed)
				{
					PlayerCar.instance.playAnim(PlayerCar.AnimState.Brake);
					AudioPlayer.instance.stopLastSounds();
					AudioPlayer.instance.playSound(Global.GameSound.sfx_tire_skid.ToString());
				}

				brakePressed = true;
				accPressed = false;

				PlayerCar.instance.startBrake();
				break;
			}
			case "Acc":
			{
				if (!accPressed)
				{
					PlayerCar.instance.playAnim(PlayerCar.AnimState.Acc);
					AudioPlayer.instance.stopLastSounds();
					AudioPlayer.instance.playSound(Global.GameSound.AccelerationHigh.ToString());
				}

				accPressed = true;
				brakePressed = false;

				PlayerCar.instance.endBrake();
				break;
			}
			case "Left":
			{
				if (!leftPressed)
				{
					PlayerCar.instance.playAnim(PlayerCar.AnimState.Left);
				}
				leftPressed = true;
				rightPressed = false;
				break;
			}
			case "Right":
			{
				if (!rightPressed)
				{
					PlayerCar.instance.playAnim(PlayerCar.AnimState.Right);
				}
				rightPressed = true;
				leftPressed = false;
				break;
			}
		}
	}

	/// <summary>
	/// Speed above 100 adds to highSpeedTime. Above 60, the stretch since lastScoreZ counts toward
	/// score; at or below 60, that stretch is banked and a new one begins at the current z.
	/// Example: 200 units driven above 60, then slowing, plus 3 s of high speed gives (200 + 0) ×
	/// 1.5 + 3 × 10 = 330.
	/// </summary>
	void updateUINum()
	{
		distance = PlayerCar.instance.getTrans().position.z;
		float carSpeed = PlayerCar.instance.getMoveSpeed();
		if (carSpeed > 100)
		{
			highSpeedTime += Time.deltaTime;
			if (!highSpeedObj.activeSelf)
			{
				highSpeedObj.SetActive(true);
			}
		}
		else
		{
			if (highSpeedObj.activeSelf)
			{
				highSpeedObj.SetActive(false);
			}
		}

		if (carSpeed > 60)
		{
			curScoreDis = distance - lastScoreZ;
		}
		else
		{
			if (curScoreDis > 0)
			{
				lastScoreDis += curScoreDis;
				lastScoreZ = distance;
				curScoreDis = 0;
			}
			else
			{
				lastScoreZ = distance;
			}
		}

		score = (lastScoreDis + curScoreDis) * 1.5f + highSpeedTime * 10;

		speedLabel.text = ((int)PlayerCar.instance.getMoveSpeed()).ToString();
		distanceLabel.text = ((int)distance).ToString();
		highSpeedTimeLabel.text = highSpeedTime.ToString("F1");
		scoreLabel.text = ((int)score).ToString();
	}

	/// <summary>
	/// addLife is a delta that can be negative. The panel shows at most two life icons.
	/// </summary>
	public void updateLife(int addLife)
	{
		life += addLife;
		if (life > maxLife)
		{
			life = maxLife;
		}
		else if (life <= 0)
		{
			crashObj.SetActive(true);
			PlayerCar.instance.showDie();
		}
		else
		{
			if (addLife < 0)
			{
				// A loss that leaves lives triggers Game.revive, which re-inits the run without
				// refilling life.
				Game.instance.revive();
			}
		}

		if (life == 2)
		{
			lifePanel.Find("Life0").gameObject.SetActive(true);
			lifePanel.Find("Life1").gameObject.SetActive(true);
		}
		else if (life == 1)
		{
			lifePanel.Find("Life0").gameObject.SetActive(true);
			lifePanel.Find("Life1").gameObject.SetActive(false);
		}
		else
		{
			lifePanel.Find("Life0").gameObject.SetActive(false);
			lifePanel.Find("Life1").gameObject.SetActive(false);
		}
	}
}
