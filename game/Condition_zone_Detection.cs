/*
 * Condition check that counts objects tagged find_tag strictly closer than detection_distance and
 * compares that count to number. The radius is drawn as a wire sphere when selected.
 */
using UnityEngine;

[System.Serializable]
public class Condition_Zone_Detection : MonoBehaviour {

	private int i;

	public int number;
	public ZoneDetectionType type;

	public string find_tag;
	public float detection_distance=5f;

	private bool is_on;

	private int objects_number;

	public virtual void ConditionTest ( ConditionResult result  ) {

		GameObject[] list = GameObject.FindGameObjectsWithTag(find_tag);

		objects_number=0;

		for (i=0;i<list.Length;i++) if (Vector3.Distance(list[i].transform.position, transform.position) < detection_distance) objects_number++;

		result.result=false;

		// With number 2, MoreThan needs 3 or more, LessThan 1 or fewer, and Equal exactly 2.
		if (type==ZoneDetectionType.MoreThan && objects_number > number) result.result=true;
		if (type==ZoneDetectionType.LessThan && objects_number < number) result.result=true;
		if (type==ZoneDetectionType.Equal && objects_number == number) result.result=true;

		


	}
	
	public virtual void OnDrawGizmosSelected () {

		Gizmos.DrawWireSphere(transform.position,detection_distance);

	}
}
