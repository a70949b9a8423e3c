/*
 * Moves NPC traffic along a lane and resolves its collisions. The car is set up by `init` from
 * Game's spawner and moves each physics step at its clamped speed. It hands itself back to Game's
 * pool once it is out of range or has fallen off the road. Brake lights stay on for a second after
 * braking, and oncoming cars blink their front lights.
 */
using UnityEngine;

public class NpcCar : Car 
{
	public enum NpcDir
	{
		Forward = 0,
		Back,
	}

	private int roadIdx = 1;
	private NpcDir moveDir;
	private bool braking = false;
	private float brakeTime = 0;
	private float flashLightTime = 0;

	void Awake()
	{
		enabled = true;
		trans = transform;
		rigid = trans.GetComponent<Rigidbody>();
		checkFlashRender(trans);
	}

	void FixedUpdate()
	{
		if (!PlayerCar.isReady || GameUI.paused)
		{
			return;
		}

		if (moveDir == NpcDir.Forward)
		{
			trans.Translate(moveSpeed * Global.VECTOR_FORWARD * Time.fixedDeltaTime);
		}
		else
		{
			trans.Translate(moveSpeed * Global.VECTOR_BACK * Time.fixedDeltaTime, Space.World);
		}

		Vector3 pos = trans.position;
		float playerZ = PlayerCar.instance.getTrans().position.z;
		// The car is recycled once it is more than 10 behind the player, more than 250 ahead, or
		// below y -5.
		if (playerZ > pos.z + 10 || pos.z > playerZ + 250 || pos.y < -5)
		{
			Game.instance.recycleNpcCar(this);
		}

		updateState();
	}

	void OnCollisionEnter(Collision colInfo)
	{
		Transform colTrans = colInfo.transform;
		// Hitting another car's "NpcDetect" collider makes that car brake to one below this car's
		// speed.
		if (colTrans.name.Equals("NpcDetect"))
		{
			NpcCar npcCar = colTrans.root.GetComponent<NpcCar>();
			npcCar.brake(moveSpeed - 1);
		}
		else
		{
			Car beColCar = colTrans.root.GetComponent<Car>();
			if (null != beColCar)
			{
				if (beColCar is PlayerCar)
				{
					// A player slower than 80 who hits a same-direction car gets the low crash:
					// both cars flash, the player brakes, and this car is recycled after 1. Any
					// other hit on the player is a hard crash.
					if (((PlayerCar)beColCar).getMoveSpeed() < 80)
					{
						if (moveDir == NpcDir.Forward)
						{
							AudioPlayer.instance.playSound(Global.GameSound.LowCrash.ToString());
							beColCar.flashCar(0); 
							beColCar.brake(moveSpeed - 1);
							flashCar(0);
							DelayInvoke.delayDo(()=>{Game.instance.recycleNpcCar(this);}, 1f);
						}
						else
						{
							AudioPlayer.instance.playSound(Global.GameSound.HardCrash.ToString());
							beColCar.flashCar(-1); 
						}
					}
					else
					{
						AudioPlayer.instance.playSound(Global.GameSound.HardCrash.ToString());
						beColCar.flashCar(-1); 
					}
				}
				else if (beColCar is NpcCar)
				{
					// This car is snapped back onto the road. When neither car is flashing, the
					// lighter one flashes and is recycled after 1; on equal mass, the other car is
					// the one removed.
					Vector3 pos = trans.position;
					pos.y = 0.1f;
					trans.position = pos;
					trans.eulerAngles = Global.VECTOR_ZERO;
					resetRigid();
					if (!flashState && !beColCar.flashState)
					{
						if (getMass() < beColCar.getMass())
						{
							beColCar = this;
						}
						beColCar.flashCar(0);
						DelayInvoke.delayDo(()=>{Game.instance.recycleNpcCar((NpcCar)beColCar);}, 1f);
					}
				}
			}
		}
	}

	public void init(float posZ, int roadId, float speed, NpcDir dir)
	{
		base.init(false);

		Vector3 pos = Global.VECTOR_ZERO;
		pos.z = posZ;
		pos.y = 0.1f;
		// Lane centre is 3.25 × road id, shifted 1.625 toward zero. For example, road id 2 gives
		// 4.875, -1 gives -1.625, and 0 gives 1.625.
		pos.x = 3.25f * roadId + 1.625f * (roadId > 0 ? -1 : 1);
		trans.position = pos;

		Vector3 euler = Global.VECTOR_ZERO;
		if (dir == NpcDir.Back)
		{
			euler.y = 180;
		}
		trans.eulerAngles = euler;

		roadIdx = roadId;
		initSpeed = speed;
		moveSpeed = speed;
		moveDir = dir;

		braking = false;
		brakeTime = 0;
		flashLightTime = 0;

		if (null != rigid)
		{
			rigid.velocity = Global.VECTOR_ZERO;
			rigid.angularVelocity = Global.VECTOR_ZERO;
			// All rigidbody motion is frozen, so the car moves only through the Translate calls in
			// FixedUpdate.
			rigid.constraints = RigidbodyConstraints.FreezeAll;
		}

		enabled = true;
	}

	public int getRoadIdx()
	{
		return roadIdx;
	}

	/// <summary>
	/// Speed is clamped to Game's NPC range, for example 15 to 60 with the inspector defaults.
	/// </summary>
	protected override void setMoveSpeed(float speed)
	{
		base.setMoveSpeed(speed);
		if (moveSpeed > Game.instance.npcCarMaxSpeed)
		{
			moveSpeed = Game.instance.npcCarMaxSpeed;
		}
		else if (moveSpeed < Game.instance.npcCarMinSpeed)
		{
			moveSpeed = Game.instance.npcCarMinSpeed;
		}
	}

	public override void brake(float toSpeed)
	{
		base.brake(toSpeed);
		braking = true;
		brakeTime = 0;

		lightBL.gameObject.SetActive(true);
		lightBR.gameObject.SetActive(true);
	}

	protected override void updateState()
	{
		base.updateState();
		if (braking)
		{
			brakeTime += Time.fixedDeltaTime;
			// Brake lights turn off after more than 1 s of accumulated fixed time.
			if (brakeTime > 1)
			{
				braking = false;
				brakeTime = 0;

				lightBL.gameObject.SetActive(false);
				lightBR.gameObject.SetActive(false);
			}
		}

		// Oncoming cars toggle both front lights every 0.2 s.
		if (moveDir == NpcDir.Back)
		{
			flashLightTime += Time.fixedDeltaTime;
			if (flashLightTime > 0.2f)
			{
				flashLightTime = 0;

				bool state = !lightFL.gameObject.activeSelf;
				lightFL.gameObject.SetActive(state);
				lightFR.gameObject.SetActive(state);
			}
		}
	}
}
