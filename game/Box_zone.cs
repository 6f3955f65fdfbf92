/*
 * While a collider with a Character_Control stays inside this hidden trigger, the zone sends it
 * Get_Box with box_type. It then blocks further sends for half a second.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Box_zone : MonoBehaviour {

private bool canTrigger;
public int box_type;
public Box_zone() {
	canTrigger = true;
}

public virtual void Start() {
	renderer.enabled = false;
	Debug.LogError("Box_zone");
}

public virtual IEnumerator OnTriggerStay(Collider collid) {
	if (canTrigger && collid.transform.GetComponent(typeof(Character_Control))) {
		canTrigger = false;
		collid.SendMessage("Get_Box",box_type,SendMessageOptions.DontRequireReceiver);
		yield return new WaitForSeconds(0.5f);
		canTrigger = true;
	}
}

public virtual void Main() {
}

}
