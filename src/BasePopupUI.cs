/*
 * Gives popups a scale-in on show and a scale-out on hide, with an optional mask sprite that fades
 * out before it is deactivated. The real deactivation and hide callback from BaseUI run only when
 * the shrink tween finishes, 0.2 s after hide is called.
 */
using UnityEngine;

public class BasePopupUI : BaseUI {
	public UISprite maskBg; /// The mask background.
	public float fadeTime = 0.3f; /// The fade time.
	public Vector3 originScale = Global.VECTOR_ONE;
	private static UIPanel root = null;

	/// <summary>
	/// Stores the root UIPanel in a static for hasPopupShow. The popup then starts at 40% of
	/// originScale and bounces up to full size in 0.2 s. For example, (1,1,1) starts at
	/// (0.4,0.4,0.4).
	/// </summary>
	public override void show(System.Action hideEvent = null) {
		root = transform.root.GetComponent<UIPanel>();
		
		base.show(hideEvent);

		if (null != maskBg) {
			maskBg.alpha = 1;
			maskBg.gameObject.SetActive(true);
			Go.killAllTweensWithTarget(maskBg);
		}
		
		Go.killAllTweensWithTarget(transform);
		
		Vector3 oldScale = originScale * 0.4f;
		transform.localScale = oldScale;

		Go.to(transform, 0.2f, new GoTweenConfig().scale(originScale).setEaseType(GoEaseType.BounceOut));
	}
	
	/// <summary>
	/// The mask alpha is reset to 1 before the fade to 0.1. A fadeTime of zero or less deactivates
	/// the mask at once.
	/// </summary>
	public override void hide() {
		if (null != maskBg) {
			maskBg.alpha = 1;
			Go.killAllTweensWithTarget(maskBg);
			if (fadeTime > 0) {
				Go.to(maskBg, fadeTime, new GoTweenConfig().floatProp("alpha", 0.1f)).setOnCompleteHandler(
					delegate(AbstractGoTween c) {
						maskBg.gameObject.SetActive(false);
					});
			} else {
				maskBg.gameObject.SetActive(false);
			}
		}
		
		Go.killAllTweensWithTarget(transform);
		
		Vector3 oldScale = originScale * 0.3f;
		transform.localScale = originScale;
	
		Go.to(transform, 0.2f, new GoTweenConfig().scale(oldScale).setEaseType(GoEaseType.ExpoIn)).setOnCompleteHandler(
			delegate(AbstractGoTween c) {
				base.hide();
			});
	}

	/// <summary>
	/// Determines whether this instance has popup show.
	/// </summary>
	/// <returns>
	/// <c>true</c> if this instance has popup show; otherwise, <c>false</c>.
	/// </returns>
	public static bool hasPopupShow() {
		// Returns false until some popup's show has set root.
		if (null == root) {
			return false;
		}

		return root.widgets.Count > 0;
	}
}
