using UnityEngine;

/// <summary>
/// Shows or hides a UI object by activating it, and holds a callback that runs when it is hidden.
/// </summary>
public class BaseUI : MonoBehaviour {
	private System.Action hideEvent;
	
	public virtual void show(System.Action hideEvent = null) {
		this.hideEvent = hideEvent;
		if (!gameObject.activeSelf) {
			gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// The activeSelf check means a second hide call does nothing, so hideEvent fires once per
	/// hide.
	/// </summary>
	public virtual void hide() {
		if (gameObject.activeSelf) {
			gameObject.SetActive(false);
			if (null != hideEvent) {
				hideEvent();
			}
		}
	}
}
