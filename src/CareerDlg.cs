/*
 * Drives a popup list of Item rows. Each show hides every row's GetBtn and GotIcon. Clicks are
 * sent to onClick, which plays the menu click sound and acts on the clicked object's name.
 */
using System.Collections.Generic;
using UnityEngine;

public class CareerDlg : BasePopupUI {
	private static Dictionary<string, int> gq; /// the career quest data

	void Awake() {
		enabled = false;
	}

	public override void show(System.Action hideEvent = null) {
		base.show(hideEvent);

		// refresh alls state
		Transform dragTrans = transform.Find("DragPanel/Grid");
		Transform itemTrans = null;

		// Expects the Grid children to be named Item0 to Item(childCount-1). Any other name makes
		// Find return null.
		for (int i = dragTrans.childCount - 1; i >= 0; i--) {
			itemTrans = dragTrans.Find("Item" + i);
			itemTrans.Find("GetBtn").gameObject.SetActive(false);
			itemTrans.Find("GotIcon").gameObject.SetActive(false);
		}
	}

	public void onClick() {
		if (null == UIEventTrigger.current) {
			return;
		}

		AudioPlayer.instance.playSound(Global.MenuSound.sfx_menu_click.ToString());

		string btnName = UIEventTrigger.current.name;
		
		switch (btnName) {
		case "Close":
			hide();
			break;
		case "GetBtn":
			// Takes the row index from the parent's name after its "Item" prefix. For example,
			// "Item7" gives 7.
			int idx = int.Parse(UIEventTrigger.current.transform.parent.name.Substring("Item".Length));

			switch (idx) {
			case 0:
				break;
			case 1:
				break;
			case 2:
				break;
			case 3:
				break;
			case 4:
				break;
			case 5:
				break;
			case 6:
				break;
			case 7:
				break;
			case 8:
				break;
			case 9:
				break;
			case 10:
				break;
			case 11:
				break;
			case 12:
				break;
			case 13:
				break;
			case 14:
				break;
			}
			break;
		}
	}
}
