using UnityEngine;
using System.Collections;

public class DelayInvoke : MonoBehaviour {
	private static bool hasInit = false;

	private static DelayInvoke instance; /// The instance.

	void Awake() {
		enabled = false;
		instance = this;
	} 

	/// <summary>
	/// Delay invoke the specified action and delayTime.
	/// </summary>
	/// <param name='action'>
	/// Action.
	/// </param>
	/// <param name='delayTime'>
	/// Delay time.
	/// </param>
	public static void delayDo(System.Action action, float delayTime) {
		if (!hasInit) {
			hasInit = true;
			GameObject go = new GameObject("DelayInvoke");
			go.AddComponent<DelayInvoke>();
			DontDestroyOnLoad(go);
		}
		
		instance.StartCoroutine(start(action, delayTime));
	}

	/// <summary>
	/// Start the specified action and delayTime.
	/// </summary>
	/// <param name='action'>
	/// Action.
	/// </param>
	/// <param name='delayTime'>
	/// Delay time.
	/// </param>
	public static IEnumerator start(System.Action action, float delayTime) {
		yield return new WaitForSeconds(delayTime);

		if (null != action) {
			action();
		}
	}
}
