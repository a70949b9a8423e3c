/*
 * Runs the endless road for the driving game: it keeps three scene chunks laid end to end, spawns
 * NPC cars in lanes ahead of the player, and pools every spawned object. Scene chunks, NPC cars
 * and generic transforms each go through the same pool pattern: a prefab cache loaded from
 * Resources, plus per-name lists of inactive instances. Instances are named after their pool key,
 * so recycling files them back under that name. `init` must run before `FixedUpdate` does useful
 * work; it picks the scene set, rebuilds the chunks and resets NPC spawning. `FixedUpdate` then
 * scrolls chunks forward and spawns NPCs on a timer while the player is ready and the game is not
 * paused.
 */
using UnityEngine;
using System.Collections.Generic;

public class Game : MonoBehaviour
{
	public static Game instance = null;
	public static Camera mainCam;
	public Material[] bgMaterial;

	private Transform trans;
	private Transform bg;
	private Transform mainCamTrans;

	//游戏模式：相机设置数据
	public float camNormalAngleX = 20;
	public float camNormalH = 5;
	public float camNormalZ = 4f;
	public float camNormalField = 65;
	public float camSpeedZ = 4f;
	public float camSpeedField = 75;
	public float cam2H = 2.7f;
	public float cam2Z = -1.5f;

	public float playerCarInitSpeed = 50f;
	public float npcCarMinSpeed = 15;
	public float npcCarMaxSpeed = 60;

	/// <summary>
	/// Ordered oldest first; index 0 is the chunk the camera rig is leaving, and the last index is
	/// the farthest ahead.
	/// </summary>
	private Scene[] curScenes = new Scene[3];
	private Dictionary<string, Scene> scenePrefabs = new Dictionary<string, Scene>();
	private Dictionary<string, List<Scene>> scenePool = new Dictionary<string, List<Scene>>();
	private string curScenePath = string.Empty;

	private List<NpcCar> npcCars = new List<NpcCar>();
	private Dictionary<string, NpcCar> npcCarPrefabs = new Dictionary<string, NpcCar>();
	private Dictionary<string, List<NpcCar>> npcCarPool = new Dictionary<string, List<NpcCar>>();
	/// <summary>
	/// Live NPC count per spawn slot, indexed by position in Global.NPC_CAR_ROAD_IDX rather than by
	/// road id; it pushes each new car in a busy slot further from the player.
	/// </summary>
	private int[] roadNpcCount = new int[4];
	public float checkNpcInterval = 0.5f;
	private float checkNpcTime = 0;
	private bool canGenerateNpc = false;

	private Dictionary<string, Transform> transPrefabs = new Dictionary<string, Transform>();
	private Dictionary<string, List<Transform>> transPool = new Dictionary<string, List<Transform>>();

	public float trialLife = 5;
	public float trialInterval = 0.2f;

	void Awake()
	{
		Application.targetFrameRate = 45;
		Application.runInBackground = false;

		instance = this;
		trans = transform;
		mainCamTrans = trans.Find("Body");
		mainCam = mainCamTrans.GetComponent<Camera>();
		bg = mainCamTrans.Find("Bg");
		UnityFacade.instance().showInterstitial();

		enabled = true;
	}

	void FixedUpdate()
	{
		if (!PlayerCar.isReady || GameUI.paused)
		{
			return;
		}

		// Once this object's z passes the end of the oldest chunk, that chunk is recycled and a
		// new one is appended ahead.
		if (trans.position.z > curScenes[0].getTrans().position.z + curScenes[0].sceneLen)
		{
			createNextScene();
		}
		
		if (canGenerateNpc)
		{
			checkNpcTime += Time.fixedDeltaTime;
			if (checkNpcTime > checkNpcInterval)
			{
				checkNpcTime = 0;
				checkNpc();
			}
		}
	}

	public void init(bool revive)
	{
		checkNpcTime = 0;
		canGenerateNpc = false;
		// The spawn counters and timer are cleared here, and spawning stays off until the delayed
		// callback sets the flag after a delay of 3.
		for (int i = 3; i >= 0; --i)
		{
			roadNpcCount[i] = 0;
		}
		DelayInvoke.delayDo(() => {canGenerateNpc = true;}, 3);

		// Falls back to the current background material when the array has no entry for this scene
		// index.
		if (bgMaterial.Length > SelectCar.curSceneIdx)
		{
			bg.GetComponent<MeshRenderer>().material = bgMaterial[SelectCar.curSceneIdx];
		}

		// Recycles the NPCs before rebuilding the road, so no car from the previous run is left
		// standing on the new chunks.
		recycleAllNpcCar();
		curScenePath = "Scene/" + Global.SCENE_NAME[SelectCar.curSceneIdx] + "/" + Global.SCENE_NAME[SelectCar.curSceneIdx];
		initScenes();

		if (revive)
		{
			if (null != PlayerCar.instance)
			{
				PlayerCar.instance.init(true);
			}
		}
		else
		{
			if (null != PlayerCar.instance)
			{
				PlayerCar.instance.init(false);
			}
			else
			{
				initPlayerCar();
			}
		}
	}

	void initPlayerCar()
	{
		GameObject.Instantiate(Resources.Load<PlayerCar>("Car/PlayerCar" + PlayerData.curCarIdx));
	}

	/// <summary>
	/// Every current chunk goes back to its pool, and three random chunks are laid out from the
	/// origin. Each one starts one unit before the previous one ends, so the pieces overlap. For
	/// example, a first chunk of length 100 at z=0 places the second at z=99.
	/// </summary>
	void initScenes()
	{
		int lens = curScenes.Length;

		for (int i = 0; i < lens; ++i)
		{
			recycleScene(curScenes[i]);
			curScenes[i] = null;
		}

		// Chunk names are the scene path plus a random suffix from 1 to SCENE_MAX_NUM inclusive,
		// because the upper bound of integer Random.Range is exclusive.
		Scene scene = getScene(curScenePath + Random.Range(1, Global.SCENE_MAX_NUM[SelectCar.curSceneIdx] + 1));
		scene.getTrans().position = Global.VECTOR_ZERO;
		scene.getTrans().eulerAngles = Global.VECTOR_ZERO;
		curScenes[0] = scene;

		Scene tempScene = null;
		Vector3 pos;

		for (int i = 1; i < lens; ++i)
		{
			tempScene = getScene(curScenePath + Random.Range(1, Global.SCENE_MAX_NUM[SelectCar.curSceneIdx] + 1));
			pos = scene.getTrans().position;
			pos.z += scene.sceneLen - 1;
			tempScene.getTrans().position = pos;
			tempScene.getTrans().eulerAngles = Global.VECTOR_ZERO;
			scene = tempScene;

			curScenes[i] = scene;
		}
	}

	/// <summary>
	/// Pops the most recently pooled instance for this name if there is one. Otherwise it
	/// instantiates from the cached prefab, loading and caching that prefab on first use; a missing
	/// prefab is cached as null and only logged.
	/// </summary>
	Scene getScene(string sceneName)
	{
		Scene retScene = null;
		List<Scene> scenes = null;

		if (scenePool.ContainsKey(sceneName))
		{
			scenes = scenePool[sceneName];
			if (scenes.Count > 0)
			{
				retScene = scenes[scenes.Count - 1];
				scenes.RemoveAt(scenes.Count - 1);
				retScene.gameObject.SetActive(true);
				return retScene;
			}
		}

		if (!scenePrefabs.ContainsKey(sceneName))
		{
			retScene = Resources.Load<Scene>(sceneName);
			scenePrefabs.Add(sceneName, retScene);
		}

		if (null == scenePrefabs[sceneName])
		{
			Debug.LogError("catched, scene is null " + sceneName);
		}

		retScene = GameObject.Instantiate(scenePrefabs[sceneName]);
		// The instance is named after the key, because recycleScene files chunks by their name.
		retScene.name = sceneName;

		retScene.gameObject.SetActive(true);
		return retScene;
	}

	void recycleScene(Scene scene)
	{
		if (null == scene)
		{
			return;
		}

		List<Scene> scenes = null;

		if (scenePool.ContainsKey(scene.name))
		{
			scenes = scenePool[scene.name];
		}
		else
		{
			scenes = new List<Scene>();
			scenePool.Add(scene.name, scenes);
		}

		// The Contains check keeps a chunk that is recycled twice from appearing twice in its
		// pool.
		if (!scenes.Contains(scene))
		{
			scenes.Add(scene);
			scene.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Shifts the chunk array down by one, then places a new random chunk one unit short of the end
	/// of the last chunk.
	/// </summary>
	void createNextScene()
	{
		Scene tempScene = curScenes[0];
		int lens = curScenes.Length;

		for (int i = 0; i < lens; ++i)
		{
			if (i + 1 < lens)
			{
				curScenes[i] = curScenes[i + 1];
			}
		}

		string sceneName = curScenePath + Random.Range(1, Global.SCENE_MAX_NUM[SelectCar.curSceneIdx] + 1);
		Scene newScene = null;

		// When the rolled name matches the chunk being dropped, that chunk is simply moved to the
		// front, with no pool round trip.
		if (sceneName.Equals(tempScene.name))
		{
			newScene = tempScene;
		}
		else
		{
			newScene = getScene(sceneName);
			recycleScene(tempScene);
		}

		Vector3 pos = curScenes[lens - 1].getTrans().position;
		pos.z += curScenes[lens - 1].sceneLen - 1;
		newScene.getTrans().position = pos;
		newScene.getTrans().eulerAngles = Global.VECTOR_ZERO;

		curScenes[lens - 1] = newScene;
	}

	public Transform getTrans()
	{
		return trans;
	}

	public void restart()
	{
		// Clearing isReady halts FixedUpdate spawning and scrolling until the player car is ready
		// again; GameUI.init then re-runs init here.
		PlayerCar.isReady = false;
		GameUI.instance.init(false);
		UnityFacade.instance().showInterstitial();
	}

	public void revive()
	{
		PlayerCar.isReady = false;
		GameUI.instance.init(true);
	}

	/// <summary>
	/// Same pool pattern as getScene, loading prefabs from "Car/" plus the name.
	/// </summary>
	NpcCar getNpcCar(string carName)
	{
		NpcCar npcCar = null;
		List<NpcCar> cars = null;

		if (npcCarPool.ContainsKey(carName))
		{
			cars = npcCarPool[carName];
			if (cars.Count > 0)
			{
				npcCar = cars[cars.Count - 1];
				cars.RemoveAt(cars.Count - 1);
				npcCar.gameObject.SetActive(true);
				return npcCar;
			}
		}

		if (!npcCarPrefabs.ContainsKey(carName))
		{
			npcCar = Resources.Load<NpcCar>("Car/" + carName);
			npcCarPrefabs.Add(carName, npcCar);
		}

		if (null == npcCarPrefabs[carName])
		{
			Debug.LogError("catched, npc car is null " + carName);
		}

		npcCar = GameObject.Instantiate(npcCarPrefabs[carName]);
		npcCar.name = carName;

		npcCar.gameObject.SetActive(true);
		return npcCar;
	}

	public void recycleNpcCar(NpcCar car)
	{
		if (null == car)
		{
			return;
		}

		// Removing from the live list first lets a car that is already pooled still be dropped
		// from tracking. The slot counter is decremented only when the car actually enters the
		// pool, and it is clamped at zero.
		npcCars.Remove(car);
		List<NpcCar> cars = null;

		if (npcCarPool.ContainsKey(car.name))
		{
			cars = npcCarPool[car.name];
		}
		else
		{
			cars = new List<NpcCar>();
			npcCarPool.Add(car.name, cars);
		}

		if (!cars.Contains(car))
		{
			cars.Add(car);
			car.gameObject.SetActive(false);

			int genIdx = getNpcGenerateIdx(car.getRoadIdx());
			roadNpcCount[genIdx]--;
			if (roadNpcCount[genIdx] < 0)
			{
				roadNpcCount[genIdx] = 0;
			}
		}
	}

	void checkNpc()
	{
		// Always spawns when fewer than 2 cars are live. With 2 to 11 cars it spawns on a 5-in-10
		// roll, and at 12 or more it never spawns.
		if (npcCars.Count < 2 || (npcCars.Count < 12 && Random.Range(0, 10) < 5))
		{
			NpcCar car = getNpcCar(Global.NPC_CAR_NAMES[Random.Range(0, Global.NPC_CAR_NAMES.Length)]);
			if (null != car)
			{
				npcCars.Add(car);

				int genIdx = 0;
				if (SelectCar.curGameMode == Global.GameMode.TwoWay)
				{
					// In two-way mode, about 35% of spawns go to the first half of the slots and
					// move toward the player. They start at player z + 210, pulled 10 closer for
					// each car already in that slot. Other spawns go to the second half and start
					// at 180 plus 10 per existing car; with 2 cars in the slot, that is 200 ahead.
					if (Random.Range(0, 100) < 35)
					{
						genIdx = Random.Range(0, (int)(Global.NPC_CAR_ROAD_IDX.Length * 0.5f));
						car.init(PlayerCar.instance.getTrans().position.z + 210 - roadNpcCount[genIdx] * 10, Global.NPC_CAR_ROAD_IDX[genIdx],
							Random.Range(npcCarMinSpeed, npcCarMaxSpeed), NpcCar.NpcDir.Back);
					}
					else
					{
						genIdx = Random.Range((int)(Global.NPC_CAR_ROAD_IDX.Length * 0.5f), Global.NPC_CAR_ROAD_IDX.Length);
						car.init(PlayerCar.instance.getTrans().position.z + 180 + roadNpcCount[genIdx] * 10, Global.NPC_CAR_ROAD_IDX[genIdx],
							Random.Range(npcCarMinSpeed, npcCarMaxSpeed), NpcCar.NpcDir.Forward);
					}
				}
				else
				{
					genIdx = Random.Range(0, Global.NPC_CAR_ROAD_IDX.Length);
					car.init(PlayerCar.instance.getTrans().position.z + 180 + roadNpcCount[genIdx] * 10, Global.NPC_CAR_ROAD_IDX[genIdx],
						Random.Range(npcCarMinSpeed, npcCarMaxSpeed), NpcCar.NpcDir.Forward);
				}
				roadNpcCount[genIdx]++;
			}
		}
	}

	void recycleAllNpcCar()
	{
		int count = npcCars.Count;

		// Iterates backward because recycleNpcCar removes entries from npcCars.
		for (int i = count - 1; i >= 0; --i)
		{
			if (null != npcCars[i])
			{
				recycleNpcCar(npcCars[i]);
			}
		}
		npcCars.Clear();
	}

	/// <summary>
	/// Maps a road id back to its slot position; an unknown road id falls back to slot 0.
	/// </summary>
	int getNpcGenerateIdx(int roadIdx)
	{
		int idx = 0;
		for (int i = Global.NPC_CAR_ROAD_IDX.Length - 1; i >= 0; --i)
		{
			if (roadIdx == Global.NPC_CAR_ROAD_IDX[i])
			{
				idx = i;
				break;
			}
		}
		return idx;
	}

	public void shakeCam(Vector3 shakePos, float shakeTime = 0.2f)
	{
		// Existing tweens on the camera are killed first so shakes never stack. This also runs
		// when the method then returns early.
		Go.killAllTweensWithTarget(mainCamTrans);
		if (!PlayerCar.isReady || GameUI.paused)
		{
			return;
		}

		GoTween tween = Go.to(mainCamTrans, shakeTime, new GoTweenConfig()
			.shake(shakePos, GoShakeType.Position, 1, true)
			.setUpdateType(GoUpdateType.FixedUpdate));
		// Restores the camera's local offset once the shake finishes.
		tween.setOnCompleteHandler((c) =>
		{
			mainCamTrans.localPosition = Global.VECTOR_ZERO;
		});
	}

	/// <summary>
	/// The prefab cache is keyed by transName only, so the first pathName used for a given name is
	/// the one that stays loaded.
	/// </summary>
	public Transform getTrans(string transName, string pathName)
	{
		Transform retTrans = null;
		List<Transform> transs = null;

		if (transPool.ContainsKey(transName))
		{
			transs = transPool[transName];
			if (transs.Count > 0)
			{
				retTrans = transs[transs.Count - 1];
				transs.RemoveAt(transs.Count - 1);
				retTrans.gameObject.SetActive(true);
				return retTrans;
			}
		}

		if (!transPrefabs.ContainsKey(transName))
		{
			retTrans = Resources.Load<Transform>(pathName + "/" + transName);
			transPrefabs.Add(transName, retTrans);
		}

		if (null == transPrefabs[transName])
		{
			Debug.LogError("catched, get trans is null " + transName);
		}

		retTrans = GameObject.Instantiate(transPrefabs[transName]);
		retTrans.name = transName;

		retTrans.gameObject.SetActive(true);
		return retTrans;
	}

	public void recycleTrans(Transform obj)
	{
		if (null == obj)
		{
			return;
		}

		List<Transform> transs = null;

		if (transPool.ContainsKey(obj.name))
		{
			transs = transPool[obj.name];
		}
		else
		{
			transs = new List<Transform>();
			transPool.Add(obj.name, transs);
		}

		if (!transs.Contains(obj))
		{
			// The transform is detached before it is pooled, so a later parent's destruction does
			// not take the pooled object with it.
			obj.parent = null;
			transs.Add(obj);
			obj.gameObject.SetActive(false);
		}
	}
}
