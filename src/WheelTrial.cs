using UnityEngine;

/// <summary>
/// Keeps a trail object at its target each physics step. After Game.instance.trialLife seconds it
/// goes back to Game's pool.
/// </summary>
public class WheelTrial : MonoBehaviour {
	private Transform trans;
	private float trialTime;
	private Transform target;

	void Awake() {
		trans = transform;
		enabled = true;
	}

	void FixedUpdate() {
		if (null != target) {
			trans.position = target.position;
		}

		trialTime += Time.fixedDeltaTime;
		
		if (trialTime > Game.instance.trialLife) {
			// Zeroed before recycling so a reused trail starts a fresh lifetime.
			trialTime = 0;
			Game.instance.recycleTrans(trans);
		}
	}

	public void reset(Transform pos) {
		trialTime = 0;
		target = pos;
		trans.position = pos.position;
		enabled = true;
	}
}
