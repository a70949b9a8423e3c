/*
 * Holds the game's shared constants. The enums' member names double as audio clip names, and the
 * per-car, per-colour and per-decal tables are indexed by the same 0-based numbers that end the
 * menu button names. It also holds salted login rewards, road segment sets and NPC car names.
 * Scenes builds prefabs and audio sets from these arrays, and SelectCar reads prices from them.
 */
using UnityEngine;

public class Global
{
	/// <summary>
	/// Scenes.audioSets makes one clip per member name, in declaration order, so each name here is
	/// also the string that playSound is given.
	/// </summary>
	public enum MenuSound
	{
		sfx_menu_click
	}

	public enum GameSound
	{
		sfx_menu_click,
		sfx_over_bgm,
		LowCrash,
		HardCrash,
		/// <summary>
		/// Of the sound names, only the two starting with "Acceleration" get looping clips in
		/// Scenes.audioSets.
		/// </summary>
		AccelerationHigh,
		AccelerationLow,
		sfx_tire_skid
	}

	public enum MenuMusic
	{
		BGM_menu
	}

	public enum GameMusic
	{
		BGM_game
	}

	public enum Axis
	{
		Left,
		Right,
		Forward,
		Back,
		Up,
		Down
	}

	public enum GameMode
	{
		OneWay,
		TwoWay,
		Time
	}

	public enum ControlMode
	{
		BUTTON,
		GYRO
	}

	public enum GasMode
	{
		MANUAL,
		AUTO
	}

	public static readonly Vector3 VECTOR_ZERO = new Vector3(0, 0, 0);
	public static readonly Vector3 VECTOR_ONE = new Vector3(1, 1, 1);
	public static readonly Vector3 VECTOR_FORWARD = new Vector3(0, 0, 1);
	public static readonly Vector3 VECTOR_BACK = new Vector3(0, 0, -1);
	public static readonly Vector3 VECTOR_LEFT = new Vector3(-1, 0, 0);
	public static readonly Vector3 VECTOR_RIGHT = new Vector3(1, 0, 0);
	public static readonly Vector3 VECTOR_UP = new Vector3(0, 1, 0);
	public static readonly Vector3 VECTOR_DOWN = new Vector3(0, -1, 0);

	//nine cars
	public static readonly int[] DEFAULT_CAR_COLOR = { 0, 0, 0, 0, 0, 0, 0, 0, 0 };
	/// <summary>
	/// Each per-car array has nine entries, indexed by the car number that ends the Car0 to Car8
	/// buttons and the PlayerCar0 to PlayerCar8 prefabs.
	/// </summary>
	public static readonly int[] CAR_LIFE = { 2, 1, 1, 2, 2, 2, 2, 2, 2 };
	public static readonly float[] BASE_SPEED = { 32f, 34f, 36f, 38f, 40f, 42f, 44f, 46f, 48f };
	public static readonly float[] BASE_ACC = { 20f, 22f, 24f, 26f, 28f, 30f, 32f, 34f, 36f };
	public static readonly float[] BASE_HANDLE = { 30f, 32f, 34f, 36f, 38f, 40f, 42f, 44f, 46f };
	/// <summary>
	/// Car 0 costs nothing, and SelectCar compares these prices against the coin count with SALT
	/// removed.
	/// </summary>
	public static readonly int[] CAR_PRICE = { 0, 500, 1000, 1500, 2000, 3000, 4000, 5000, 6000 };

	//eight colors and eight decals
	public static readonly Color[] COLOR_VALUE = {
		new Color(1f, 1f, 1f),
		new Color(0.9f, 0.1f, 0.1f),
		new Color(0.1f, 0.4f, 0.9f),
		new Color(1f, 0.85f, 0f),
		new Color(0.1f, 0.7f, 0.2f),
		new Color(1f, 0.5f, 0f),
		new Color(0.1f, 0.1f, 0.1f),
		new Color(0.6f, 0.2f, 0.8f)
	};
	/// <summary>
	/// Indexed like COLOR_VALUE, so Color3 costs 150. Entry 0 of both price tables is free.
	/// </summary>
	public static readonly int[] COLOR_PRICE = { 0, 100, 100, 150, 150, 200, 200, 300 };
	public static readonly int[] DECAL_PRICE = { 0, 100, 150, 200, 250, 300, 350, 400 };

	//daily rewards, salted: reward + PlayerData.SALT
	public static readonly int[] LOGIN_REWARD_COIN = {
		PlayerData.SALT + 100,
		PlayerData.SALT + 200,
		PlayerData.SALT + 300,
		PlayerData.SALT + 500
	};

	//scene sets and their number of road segments
	public static readonly string[] SCENE_NAME = { "City", "Desert", "Snow", "Forest" };
	/// <summary>
	/// The number of road prefabs per set, numbered from 1; for example, City gives City1 to City3.
	/// </summary>
	public static readonly int[] SCENE_MAX_NUM = { 3, 3, 3, 3 };

	/// <summary>
	/// Scenes gives these cars masses 1 to 4 in this order.
	/// </summary>
	public static readonly string[] NPC_CAR_NAMES = { "NpcCar0", "NpcCar1", "NpcCar2", "NpcCar3" };
	public static readonly int[] NPC_CAR_ROAD_IDX = { -2, -1, 1, 2 };

	/// <summary>
	/// Locks all rotation and the vertical position of the car Rigidbodies.
	/// </summary>
	public static readonly RigidbodyConstraints CAR_RIGID_CONST = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionY;
}
