/*
 * Spawns an enemy from Ent, or from a random Ents entry, when Trigger runs and
 * Game.ConditionTest(condition) passes. If max_distance_sqr is set, the spawner must also be that
 * close to the camera, with the camera flattened to z 0. The spawn gets the search level, the
 * scale bonus, aggression and a velocity, and may be destroyed after auto_kill_in_second. After a
 * first spawn, a positive auto makes Update retry every auto seconds once the previous spawn is
 * gone.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Spawner_Poulpe : MonoBehaviour {

	public GameObject Ent;
	public GameObject Effect;
	public GameObject[] Ents;
	public Vector3 velocity;
	bool canspawn = true;
	float timer;
	public float auto_kill_in_second;
	public float auto;
	public float scale_search_add = 1;
	bool start;
	public GameObject[] condition;
	GameObject poulpe;
	public bool disable_phys_lod;
	public float max_distance_sqr;
	private Transform camera_transform;
	private Vector3 camera_position;
	private float current_distance;

	public virtual void Start ()
	{
		if(renderer) renderer.enabled = false;

		camera_transform = Camera.main.transform;
	}

	public virtual void Update ()
	{
		// start is only set by a successful spawn, so auto respawning needs an initial On or
		// Trigger call. !poulpe becomes true once the last spawn is destroyed.
		if(start && auto>0 && !poulpe && timer < Time.time) StartCoroutine(Trigger());
	}

	public virtual IEnumerator Trigger (){

		// current_distance keeps its old value when the check is off. It is only read when
		// max_distance_sqr is nonzero.
		if(max_distance_sqr>0)
		{
			camera_position.Set(camera_transform.position.x, camera_transform.position.y, 0);
			current_distance = (transform.position - camera_position).sqrMagnitude;
		}

		if(Game.ConditionTest(condition) && (max_distance_sqr==0 || current_distance < max_distance_sqr)){

			canspawn = false;
			velocity.z	= 0;
			
			timer = Time.time+auto;
			start = true;

			if(Ents.Length==0) poulpe = Instantiate(Ent,transform.position,transform.rotation) as GameObject;
			else poulpe = Instantiate(Ents[Random.Range(0,Ents.Length)],transform.position,transform.rotation) as GameObject;
			poulpe.SendMessage("SetLevel",(int)Game.search_level,SendMessageOptions.DontRequireReceiver);
			poulpe.SendMessage("ScaleSearchAdd",scale_search_add,SendMessageOptions.DontRequireReceiver);
			poulpe.SendMessage("Aggressive",SendMessageOptions.DontRequireReceiver);
			
			if(poulpe.rigidbody) poulpe.rigidbody.velocity = velocity;
			
			poulpe.SendMessage("Aggressive",SendMessageOptions.DontRequireReceiver);
			
			if(Effect) Instantiate(Effect,transform.position,transform.rotation);
			
			if(auto_kill_in_second>0) Destroy(poulpe,auto_kill_in_second);
			if(disable_phys_lod) poulpe.SendMessage("DisablePhysLOD",SendMessageOptions.DontRequireReceiver);

			Game.music_combat_time = Time.time+7;

			yield return new WaitForSeconds(0.3f);
			canspawn = true;

			// A child named NextDialog with a Dialog_zone plays its dialog 0.3 s after each spawn.
			Transform dialog = transform.FindChild("NextDialog");

			if(dialog && dialog.GetComponent(typeof(Dialog_zone))) StartCoroutine(((Dialog_zone)dialog.gameObject.GetComponent(typeof(Dialog_zone))).PlayDialog());

			Debug.DrawLine(transform.position,transform.position+velocity,Color.yellow,5);
		}
	}

	public virtual void On ()
	{
		StartCoroutine(Trigger());
	}
	
	public virtual void OnDrawGizmosSelected (){

		Gizmos.DrawLine(transform.position,transform.position+velocity);
	}
}
