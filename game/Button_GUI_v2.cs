/*
 * A menu button that acts on mouse release, or in OnGUI when Nav_Menu reports its focus rectangle
 * as activated. Trigger loads levelToLoad, sends comand to the Nav_Menu console, destroys the
 * parent and sends Trigger to every object in trigger. It does each step only when that option is
 * set.
 */
using UnityEngine;

[System.Serializable]
public class Button_GUI_v2 : MonoBehaviour {

private Nav_Menu nav_menu;
private int i;
public string levelToLoad;
public string comand;
public bool kill_parent;
public GameObject[] trigger;
public Rect focus;
public Vector2 focus_center;
public Vector3 focus_3d_position;
private Vector3 focus_position;
private Rect rectbuffer;

public Button_GUI_v2() {
	focus_center = new Vector2(0.5f,0.5f);
}

	
public virtual void Start() {
	nav_menu = (Camera.main.GetComponent(typeof(Nav_Menu)) as Nav_Menu);
}

public virtual void OnMouseUp() {
	Trigger();
}

public virtual void OnGUI() {
	// A focus rect whose xMin plus yMin is zero skips the Nav_Menu check entirely.
	if (focus.xMin + focus.yMin != 0) {
		if (focus_3d_position.x + focus_3d_position.y + focus_3d_position.z == 0) {
			// With no 3D offset the rect is anchored at a screen fraction: centre (0.5, 0.5) on a
			// 1920 wide screen with xMin -50 puts the left edge at 910.
			rectbuffer.Set((focus.xMin + (Screen.width * focus_center.x)), (focus.yMin + (Screen.height * focus_center.y)), focus.width, focus.height);
			if ((nav_menu.NavControl(rectbuffer,NavControlType.secondary,false))) {
				Trigger();
			}
		} else {
			focus_position = Camera.main.WorldToScreenPoint((transform.position + focus_3d_position));
			// With a 3D offset the rect sits at the projected world point, and its size scales
			// with screen height: width 0.1 at 1080 high gives 108 pixels.
			rectbuffer.Set((focus.xMin + focus_position.x), (focus.yMin + focus_position.y), (focus.width * Screen.height), (focus.height * Screen.height));
			if ((nav_menu.NavControl(rectbuffer,NavControlType.secondary,false))) {
				Trigger();
			}
		}
	}
}


public virtual void Trigger() {
	if (string.IsNullOrEmpty(levelToLoad) == false) {
		Nav_Menu.relay.LoadLevel(levelToLoad);
	}
	if (string.IsNullOrEmpty(comand) == false) {
		(Camera.main.GetComponent(typeof(Nav_Menu)) as Nav_Menu).Consol(comand);
	}

	if (kill_parent == true) {
		Destroy(transform.parent.gameObject);
	}

	if (trigger != null) {
		i = 0;
		while (i < trigger.Length) {
			trigger[i].SendMessage("Trigger");
			i++;
		}
	}
}

public virtual void Main() {
}

}
