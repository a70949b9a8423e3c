using UnityEngine;
using IceEngine.Interfaces;
using IceEngine.Patterns;

public class PlayerCar : Car {
	/// <summary>
	/// Animation state.
	/// </summary>
	public enum AnimState {
		Acc, /// The acc.
		Change, /// The change.
		Left, /// The left.
		Right, /// The right.
		Brake /// The brake.
	}
	
	/// <summary>
	/// Cam mode.
	/// </summary>
	public enum CamMode {
		Back, /// The back.
		Forward /// The forward.
	}
	
	public static PlayerCar instance = null; /// The instance.
	public static bool isReady; /// Whether ready or not.
	public static bool dying; /// Whether in die state
	public Transform trialBackLeft; /// The trial back l.
	public Transform trialBackRight; /// The trial back r.
	
	private Transform camTrans; /// The cam trans.
	private float camH; /// The cam H.
	private float camDis; /// The cam dis.
	private bool speedState; /// Whether in speed state.
	private float accSpeed = 20; /// The acc speed.
	private float maxSpeed = 110; /// The max speed.
	private float handleSpeed = 30; /// The handle speed.
	private Animation carAnim; /// The car animation.
	private Transform carBody; /// The car body.
	private CamMode camMode; /// The cam mode.
	private float trialInterval; /// The trial interval.
	
	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake() {
		instance = this;
		isReady = false;
		enabled = true;

		trans = transform;
		rigid = trans.GetComponent<Rigidbody>();
		carBody = trans.Find("Body");
		carAnim = carBody.Find("CarAnim").GetComponent<Animation>();
		carAnim.Stop();
		trialBackLeft = carBody.Find("TrialBackLeft");
		trialBackRight = carBody.Find("TrialBackRight");
		
		checkFlashRender(trans);
	}

	void Start() {
		init(false);
	}
	
	void FixedUpdate() {
		if (!isReady || GameUI.paused || dying) {
			return;
		}
		
		move();

		reviseCar(); // revice car
		
		camFollow(); // update camera

		updateState(); // update car state
	}

	void OnCollisionEnter(Collision colInfo) {
		Transform col = colInfo.transform;
		
		if (col.name.Equals("SceneLeft") || col.name.Equals("SceneRight")) {
			Game.instance.shakeCam(Global.VECTOR_ONE * 0.2f, 0.2f);
			
			setMoveSpeed(moveSpeed - 15);
			
			// revice position and rotation
			trans.eulerAngles = Global.VECTOR_ZERO;
			rigid.velocity = Global.VECTOR_ZERO;
			rigid.angularVelocity = Global.VECTOR_ZERO;
		}
	}

	/// <summary>
	/// Init the specified revive.
	/// </summary>
	/// <param name='revive'>
	/// Revive.
	/// </param>
	public override void init(bool revive) {
		base.init(revive);

		camTrans = Game.instance.getTrans();

		// normal start
		speedState = false;
		camH = Game.instance.camNormalH;
		camDis = Game.instance.camNormalZ;
		accSpeed = Global.BASE_ACC[PlayerData.curCarIdx] + PlayerData.accUpgradeLevel[PlayerData.curCarIdx] * 5;
		handleSpeed = Global.BASE_HANDLE[PlayerData.curCarIdx] + PlayerData.brakeUpgradeLevel[PlayerData.curCarIdx] * 5;
		maxSpeed = (Global.BASE_SPEED[PlayerData.curCarIdx] + PlayerData.speedUpgradeLevel[PlayerData.curCarIdx] * 5) * 3.5f;
		initSpeed = Game.instance.playerCarInitSpeed;

		if (initSpeed > maxSpeed) {
			initSpeed = maxSpeed;
		}

		setMoveSpeed(initSpeed);
		rigid.constraints = Global.CAR_RIGID_CONST;
		dying = false;
		isReady = true;
		trialInterval = 0;
		
		// cancel all cam tween
		Go.killAllTweensWithTarget(Game.instance.getTrans());

		if (revive) {
			flashCar(0);
		} else {
			Vector3 pos = Global.VECTOR_ZERO;
			pos.z = 5;
			trans.position = pos;
			trans.eulerAngles = Global.VECTOR_ZERO;
			rigid.velocity = Global.VECTOR_ZERO;
			rigid.angularVelocity = Global.VECTOR_ZERO;
			updateCamMode(CamMode.Back);
			camFollow();
			// stop last game sounds
			AudioPlayer.instance.stopLastSounds();
		}

		// play different acc sound by control mode
		if (PlayerData.controlMode == Global.ControlMode.BUTTON) {
			AudioPlayer.instance.playSound(Global.GameSound.AccelerationHigh.ToString());
		} else {
			AudioPlayer.instance.playSound(Global.GameSound.AccelerationLow.ToString());
		}
	}
	
	/// <summary>
	/// Move this instance.
	/// </summary>
	protected override void move() {
		base.move();
		
		float deltaTime = Time.fixedDeltaTime;

		if (PlayerData.controlMode == Global.ControlMode.GYRO) {
			// move forward or back
			if (GameUI.accPressed) {
				setMoveSpeed(moveSpeed + accSpeed * deltaTime);
			} else if (GameUI.brakePressed) {
				setMoveSpeed(moveSpeed - handleSpeed * 2 * Mathf.Pow(1.5f, PlayerData.curCarIdx * 0.5f) * deltaTime);
			} else {
				setMoveSpeed(moveSpeed - deltaTime * 3);
			}
		} else {
			// move forward or back
			if (GameUI.brakePressed) {
				setMoveSpeed(moveSpeed - handleSpeed * 2 * Mathf.Pow(1.5f, PlayerData.curCarIdx * 0.5f) * deltaTime);
			} else if (flashState) {
				setMoveSpeed(moveSpeed - deltaTime * 3);
			} else {
				setMoveSpeed(moveSpeed + accSpeed * deltaTime);
			}
		}

		trans.Translate(Global.VECTOR_FORWARD * moveSpeed * deltaTime, Space.World);
		
		// left or right
		Vector3 pos = trans.position;
		
		if (PlayerData.controlMode == Global.ControlMode.GYRO) {
			pos.x += Input.acceleration.x * PlayerData.sensitivity * handleSpeed * 0.015f;
			carBody.localRotation = Quaternion.Lerp(
				Quaternion.Euler(new Vector3(0, carBody.localEulerAngles.y, 0)), 
				Quaternion.Euler(new Vector3(0, Input.acceleration.x * 20, 0)), 0.1f);
		} else {
			if (GameUI.leftPressed) {
				pos.x += -PlayerData.sensitivity * handleSpeed * 0.003f;
				carBody.localRotation = Quaternion.Lerp(
					Quaternion.Euler(new Vector3(0, carBody.localEulerAngles.y, 0)), 
					Quaternion.Euler(new Vector3(0, -10, 0)), 0.1f);
			} else if (GameUI.rightPressed) {
				pos.x += PlayerData.sensitivity * handleSpeed * 0.003f;
				carBody.localRotation = Quaternion.Lerp(
					Quaternion.Euler(new Vector3(0, carBody.localEulerAngles.y, 0)), 
					Quaternion.Euler(new Vector3(0, 10, 0)), 0.1f);
			} else {
				carBody.localRotation = Quaternion.Lerp(
					Quaternion.Euler(new Vector3(0, carBody.localEulerAngles.y, 0)), 
					Quaternion.Euler(Global.VECTOR_ZERO), 0.1f);
			}
		}
		
		trans.position = pos;
	}
	
	/// <summary>
	/// Updates the state.
	/// </summary>
	protected override void updateState() {
		base.updateState();
		
		// update move trial
		trialInterval += Time.fixedDeltaTime;
		if (trialInterval > Game.instance.trialInterval) {
			trialInterval = 0;
			
			if (moveSpeed > 80) {
				if (GameUI.brakePressed) {
					generateTrial(trialBackLeft);
					generateTrial(trialBackRight);
				} else {
					if (PlayerData.controlMode == Global.ControlMode.BUTTON) {
						if (GameUI.leftPressed) {
							generateTrial(trialBackLeft);
						} else if (GameUI.rightPressed) {
							generateTrial(trialBackRight);
						}
					} else {
						if (Input.acceleration.x > 0.3f) {
							generateTrial(trialBackRight);
						} else if (Input.acceleration.x < -0.3f) {
							generateTrial(trialBackLeft);
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// cam follow car
	/// </summary>
	private void camFollow() {
		Vector3 rot = Global.VECTOR_ZERO;
		rot.x = Game.instance.camNormalAngleX;
		rot.y = trans.eulerAngles.y;
		
		if (camMode == CamMode.Back) {
			camH = Mathf.Lerp(camH, Game.instance.camNormalH, 0.1f);
		} else {
			camH = Game.instance.cam2H;
		}
		
		if (moveSpeed > 60) {
			if (camMode == CamMode.Back) {
				camDis = Mathf.Lerp(camDis, Game.instance.camSpeedZ, 0.01f);
			} else {
				camDis = Game.instance.cam2Z;
			}
			
			Game.mainCam.fieldOfView = Mathf.Lerp(Game.mainCam.fieldOfView, Game.instance.camSpeedField, 0.01f);
		} else {
			if (camMode == CamMode.Back) {
				camDis = Mathf.Lerp(camDis, Game.instance.camNormalZ, 0.01f);
			} else {
				camDis = Game.instance.cam2Z;
			}
			
			Game.mainCam.fieldOfView = Mathf.Lerp(Game.mainCam.fieldOfView, Game.instance.camNormalField, 0.01f);
		}
		
		Quaternion rotation = Quaternion.Lerp(Game.instance.getTrans().rotation, Quaternion.Euler(rot), 0.01f);
		rot = trans.position - rotation * Vector3.forward * camDis;
		rot.y = Mathf.Lerp(Game.instance.getTrans().position.y, trans.position.y + camH, 0.1f);
		Game.instance.getTrans().position = rot;
		Game.instance.getTrans().rotation = rotation;
	}
	
	/// <summary>
	/// Plaies the animation.
	/// </summary>
	/// <param name='state'>
	/// State.
	/// </param>
	public void playAnim(AnimState state) {
		carAnim.Stop();
		carAnim.Play(state.ToString(), PlayMode.StopSameLayer);
	}
	
	/// <summary>
	/// Gets the trans.
	/// </summary>
	/// <returns>
	/// The trans.
	/// </returns>
	public Transform getTrans() {
		return trans;
	}

	/// <summary>
	/// Flash the car.
	/// </summary>
	/// <param name='lossLife'>
	/// Loss life.
	/// </param>
	public override void flashCar(int lossLife) {
		trans.eulerAngles = Global.VECTOR_ZERO;
		
		base.flashCar(lossLife);
		
		if (lossLife < 0) {
			Game.instance.shakeCam(Global.VECTOR_ONE * 0.3f, 0.2f);
			GameUI.instance.updateLife(lossLife);
		}
		
		setMoveSpeed(moveSpeed - 15);
	}
	
	/// <summary>
	/// Sets the speed of the move.
	/// </summary>
	/// <param name='speed'>
	/// Speed.
	/// </param>
	protected override void setMoveSpeed(float speed) {
		base.setMoveSpeed(speed);
		
		if (moveSpeed > maxSpeed) {
			moveSpeed = maxSpeed;
		} else if (moveSpeed < initSpeed) {
			moveSpeed = initSpeed;
		}
	}
	
	/// <summary>
	/// Gets the speed of the move.
	/// </summary>
	/// <returns>
	/// The move speed.
	/// </returns>
	public float getMoveSpeed() {
		return moveSpeed;
	}

	/// <summary>
	/// Revise car position and rotation
	/// </summary>
	private void reviseCar() {
		Vector3 pos = trans.position;
		
		float minX = -6.4f;
		float maxX = 6.4f;
		
		if (pos.x < minX) {
			pos.x = minX;
			trans.eulerAngles = Global.VECTOR_ZERO;
			
			resetRigid();
		} else if (pos.x > maxX) {
			pos.x = maxX;
			trans.eulerAngles = Global.VECTOR_ZERO;
			
			resetRigid();
		}
		
		trans.position = pos;
	}

	/// <summary>
	/// Shows the die.
	/// </summary>
	public void showDie() {
		dying = true;
		Go.killAllTweensWithTarget(Game.instance.getTrans());
		
		Vector3 oldPos = Game.instance.getTrans().position;
		oldPos.z += 30;
		
		Go.to(Game.instance.getTrans(), 1f, new GoTweenConfig().position(oldPos)).setOnCompleteHandler(
			delegate(AbstractGoTween c) {
				dying = false;
				Facade.Instance.SendNotification(Notifications.SHOW_GAMEOVER_DLG);
			}
		);
	}
	
	/// <summary>
	/// change cam mode
	/// </summary>
	public void updateCamMode(CamMode mode) {
		camMode = mode;
	}
	
	/// <summary>
	/// Changes the cam mode.
	/// </summary>
	public void changeCamMode() {
		if (camMode == CamMode.Back) {
			updateCamMode(CamMode.Forward);
		} else {
			updateCamMode(CamMode.Back);
		}
		
		Vector3 rot = Global.VECTOR_ZERO;
		rot.x = Game.instance.camNormalAngleX;
		rot.y = trans.eulerAngles.y;
		
		if (camMode == CamMode.Back) {
			camH = Game.instance.camNormalH;
		} else {
			camH = Game.instance.cam2H;
		}
		
		if (moveSpeed > 60) {
			if (camMode == CamMode.Back) {
				camDis = Game.instance.camNormalZ;
			} else {
				camDis = Game.instance.cam2Z;
			}
			
			Game.mainCam.fieldOfView = Mathf.Lerp(Game.mainCam.fieldOfView, Game.instance.camSpeedField, 0.01f);
		} else {
			if (camMode == CamMode.Back) {
				camDis = Game.instance.camNormalZ;
			} else {
				camDis = Game.instance.cam2Z;
			}
			
			Game.mainCam.fieldOfView = Mathf.Lerp(Game.mainCam.fieldOfView, Game.instance.camNormalField, 0.01f);
		}
		
		Quaternion rotation = Quaternion.Euler(rot);
		rot = trans.position - rotation * Vector3.forward * camDis;
		rot.y = trans.position.y + camH;
		Game.instance.getTrans().position = rot;
		Game.instance.getTrans().rotation = rotation;
	}
	
	/// <summary>
	/// Starts the brake.
	/// </summary>
	public void startBrake() {
		lightBL.gameObject.SetActive(true);
		lightBR.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Ends the brake.
	/// </summary>
	public void endBrake() {
		lightBL.gameObject.SetActive(false);
		lightBR.gameObject.SetActive(false);
	}

	/// <summary>
	/// Generates the trial.
	/// </summary>
	/// <param name='pos'>
	/// Position.
	/// </param>
	private void generateTrial(Transform pos) {
		Transform trial = Game.instance.getTrans("WheelTrail", "Trans");
		
		if (null != trial) {
			WheelTrial trialScr = trial.GetComponent<WheelTrial>();
			trialScr.reset(pos);
		}
	}
}
