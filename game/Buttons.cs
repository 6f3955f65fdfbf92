/*
 * Moves a highlight between Button-tagged objects with the directional axes and triggers the
 * highlighted one on left click. Start creates two helper transforms, with distance parented to
 * direction. Direction is aimed along the input and placed on the current button. Distance is
 * moved onto each candidate, so its local coordinates give that candidate's position in the
 * input's frame. The nearest candidate ahead within tolerance becomes current.
 */
using UnityEngine;

[System.Serializable]
public class Buttons : MonoBehaviour {

int i;

public float tolerence;
public int start_button;
GameObject[] buttons;
GameObject current_button;
int current_button_number;
Transform direction;
Transform distance;
/// <summary>
/// Cleared after a move and set again once the stick returns below 0.2, so a held stick moves only
/// one step.
/// </summary>
bool can_move;

public Buttons() {
	tolerence = 5.0f;
	can_move = true;
}

public virtual void Start() {
	buttons = GameObject.FindGameObjectsWithTag("Button");
	i = 0;
	while (i < buttons.Length) {
		buttons[i].renderer.enabled = false;
		i++;
	}
	direction = new GameObject("menu_direction").transform;
	distance = new GameObject("menu_distance").transform;
	distance.parent = direction;
	distance.parent.position = Vector3.zero;
	current_button = buttons[start_button];
	direction.position = current_button.transform.position;
}

public virtual void Update() {
	if (can_move == true) {
		if ((new Vector3(Input.GetAxisRaw("Horizontal"),Input.GetAxisRaw("Vertical"),0.0f)).magnitude > 0.6f) {
			can_move = false;
			direction.LookAt(direction.position + (new Vector3(Input.GetAxisRaw("Horizontal"),Input.GetAxisRaw("Vertical"),0.0f)).normalized,Vector3.up);
			direction.position = current_button.transform.position;
			float distance_stat;
			distance_stat = 999.0f;
			i = 0;
			while (i < buttons.Length) {
				distance.position = buttons[i].transform.position;
				if (buttons[i].renderer) {
					buttons[i].renderer.enabled = false;
				}
				// Local z is the distance ahead along the input, and x+y is the sideways test. A
				// button 4 ahead with x+y of 3 passes at tolerance 5, and the smallest such z
				// wins.
				if (distance.localPosition.z > 0.01f && distance.localPosition.z < distance_stat && distance.localPosition.x + distance.localPosition.y > tolerence * -1.0f && distance.localPosition.x + distance.localPosition.y < tolerence) {
					distance_stat = distance.localPosition.z;
					current_button = buttons[i];
				}
				i++;
			}
		}
	}

	if (can_move == false) {
		if ((new Vector3(Input.GetAxisRaw("Horizontal"),Input.GetAxisRaw("Vertical"),0.0f)).magnitude < 0.2f) {
			can_move = true;
		}
	}

	// Only the current button shows, because the search hides each button it checks.
	current_button.renderer.enabled = true;
	if (Input.GetKeyDown("mouse 0")) {
		// Sent upwards so a handler on the button or any of its parents receives it.
		current_button.SendMessageUpwards("Trigger",SendMessageOptions.DontRequireReceiver);
	}
	Debug.DrawLine(Vector3.zero,current_button.transform.position);
	Debug.DrawLine(current_button.transform.position,current_button.transform.position + direction.forward,Color.red);
}

public virtual void Main() {
}

}
