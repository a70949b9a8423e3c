using UnityEngine;

public class Scene : MonoBehaviour {
	private Transform trans;
	public float sceneLen = 90;

	void Awake() {
		trans = transform;
		enabled = false;
	}

	public void updateState() {

	}

	public void reset() {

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
}
