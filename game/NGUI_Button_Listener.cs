/*
 * Turns NGUI press and hover events into slot 0 of the Input_Relay static arrays. Attack, parry
 * and jump write 2 while held and 0 on release; aspire is a plain bool. The left and right buttons
 * write -1 and 1 to horizontal.
 */
using System;
using UnityEngine;

[Serializable]
public class NGUI_Button_Listener : MonoBehaviour
{
	public ButtonType button_type;
    public void OnPress(bool isDown)
    {
		switch (button_type) {
		case ButtonType.attack:
			if (isDown) {
				if (Input_Relay.attack[0] == 2) Input_Relay.attack[0] = 1;
				Input_Relay.attack[0] = 2;
			} else {
				Input_Relay.attack[0] = 0;
			}
			break;

		case ButtonType.parry:
			if (isDown) {
				if (Input_Relay.parry[0] == 2) Input_Relay.parry[0] = 1;
				Input_Relay.parry[0] = 2;
			} else {
				Input_Relay.parry[0] = 0;
			}
			break;

			case ButtonType.jump:
			if (isDown) {
				if (Input_Relay.jump[0] == 2) Input_Relay.jump[0] = 1;
				Input_Relay.jump[0] = 2;
			} else {
				Input_Relay.jump[0] = 0;
			}
			break;

			case ButtonType.aspire:
			if (isDown) {
				Input_Relay.aspire[0] = true;
			} else {
				Input_Relay.aspire[0] = false;
			}
			break;

		default:
			break;
		}

	}

    public void OnHover(bool isOver)
    {
		switch (button_type) {
		case ButtonType.left:
			if (isOver) Input_Relay.horizontal[0] = -1;
            break;

            case ButtonType.right:
            if (isOver) Input_Relay.horizontal[0] = 1;
            break;

		default:
			break;
		}

		// Leaving a button clears horizontal only if it still holds that button's own value, so
		// leaving left after right has taken over does not cancel right.
		if ((button_type == ButtonType.left && !isOver && Input_Relay.horizontal[0] == -1) 
		    || (button_type == ButtonType.right && !isOver && Input_Relay.horizontal[0] == 1)) {
			Input_Relay.horizontal[0] = 0;
		}
	}
}
