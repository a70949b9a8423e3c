// Stand-in for NGUI's widgets, panel and event trigger: not NGUI's code. Nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	public float alpha = 1;
}

public class UIPanel : MonoBehaviour
{
	/// The enabled widgets in the active objects below the panel.
	public List<UIWidget> widgets
	{
		get
		{
			List<UIWidget> found = new List<UIWidget>();
			collect(transform, found);
			return found;
		}
	}

	static void collect(Transform t, List<UIWidget> found)
	{
		if (!t.gameObject.activeSelf)
		{
			return;
		}
		UIWidget widget = t.GetComponent<UIWidget>();
		if (null != widget && widget.enabled)
		{
			found.Add(widget);
		}
		for (int i = t.childCount - 1; i >= 0; i--)
		{
			collect(t.GetChild(i), found);
		}
	}
}

public class UIEventTrigger : MonoBehaviour
{
	/// The button whose handler is running.
	public static UIEventTrigger current;
}
