/*
 * Moves an object from the nearest tube to this spawner along a curve, and sets up a new spawner
 * to carry on. Trigger finds the closest object tagged "tubing" and spawns the "Spawner poulpe"
 * prefab here. It passes that prefab Ent and a launch velocity, then clones Ent at the tube and
 * gives the clone a Move_Transition toward the new spawner. OnDrawGizmosSelected repeats the tube
 * search and draws the same curve in the editor.
 */
using UnityEngine;

[System.Serializable]
public class Spawner_Poulpe_Transition : MonoBehaviour {
	public GameObject Ent;
	private Transform start;
	public float velocity = 20;
	private int i;
	private float y;
	private float j;
	public virtual void Start () {
		renderer.enabled = false;
	}	
	public virtual void  Trigger (){	
		// récupération de la position des tubes
		GameObject[] target = GameObject.FindGameObjectsWithTag("tubing");
		// Keeps the closest tube; on equal distances the first one found wins.
		float temp_distance = 999999;				
		for (i = 0; i < target.Length; i++){
			float distance = Vector3.Distance(transform.position, target[i].transform.position);
			if (distance < temp_distance){
				temp_distance = distance;
				start = target[i].transform;
			}
		}
		// Aim point for the curve: velocity units above this spawner, offset by the
		// spawner-to-tube vector. The poulpe leaves along the curve, taken on past its end at 1.2.
		Vector3 start_lookat = new Vector3(0, velocity, 0) + (transform.position-start.position);
		GameObject last_poulpe = (GameObject)Instantiate(Resources.Load("Prefabs/Poulpes/Spawner poulpe"), transform.position, new Quaternion(0,0,0,0));
		(last_poulpe.GetComponent(typeof(Spawner_Poulpe)) as Spawner_Poulpe).Ent = Ent;
		(last_poulpe.GetComponent(typeof(Spawner_Poulpe)) as Spawner_Poulpe).velocity = (start.position + (transform.position*1.2f + (start.position+start_lookat)*-0.2f - start.position)*1.2f)-transform.position;
		(last_poulpe.GetComponent(typeof(Spawner_Poulpe)) as Spawner_Poulpe).velocity.z = 0;
		GameObject myclone = (GameObject)Instantiate(Ent, start.position, new Quaternion(0,0,0,0));
		Move_Transition transition = (myclone.AddComponent(typeof(Move_Transition)) as Move_Transition);
		transition.scale_to_zero = false;
		transition.trigger_end = true;
		// Travel lasts 0.05 s per unit of distance, so a tube 20 units away gives a one second
		// transition.
		transition.transition_time = Vector3.Distance(start.position, last_poulpe.transform.position)*0.05f;
		transition.Transfere(start.position, last_poulpe.transform, start_lookat);
	}
	public virtual void  OnDrawGizmosSelected (){
		GameObject[] target = GameObject.FindGameObjectsWithTag("tubing");
		if (target.Length != 0){
			// récupération de la position d'arrivé du poulpe
			float temp_distance = 999999;			
			for (i = 0; i < target.Length; i++){
				float distance = Vector3.Distance(transform.position, target[i].transform.position);
				if (distance < temp_distance){
					temp_distance = distance;
					start = target[i].transform;
				}
			}
			Vector3 start_lookat = new Vector3(0, velocity, 0) + (transform.position-start.position);		
			if (start){
				// Ten segments with y from 0 to 0.9 and j = y + 0.1 cover the curve from 0 to 1:
				// at 0 Lerp returns the tube position, at 1 it returns this spawner's position.
				for (i = 0; i < 10; i++) {
					y = i*0.1f;
					j = y + 0.1f;
					Gizmos.DrawLine(Vector3.Lerp(start.position, transform.position*y + (start.position+start_lookat)*(1-y), y), Vector3.Lerp(start.position, transform.position*j + (start.position+start_lookat)*(1-j), j));
				}
			}
		}
	}
	public virtual void  Main (){}
}
