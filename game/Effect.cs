/*
 * Drives a legacy particle emitter, plus an optional audio source, from a force vector.
 * effect(force) turns the force's length into t = force.magnitude / max_force and uses t to blend
 * each min/max pair into particle size, lifetime, emission rate, world velocity along the force's
 * direction and random velocity, then plays the clip once and starts emitting. OnDrawGizmos runs
 * the same particle mapping with force_test in the editor, so the values can be previewed without
 * a real force. Start can schedule the object's own destruction.
 */
using UnityEngine;

[System.Serializable]
public class Effect : MonoBehaviour {
	
	//force du vent pour effectuer un test d'emission	
	public bool test;
	/// <summary>
	/// Preview force used by OnDrawGizmos while test is true; its length of 10 gives t = 10/30 with
	/// the default max_force.
	/// </summary>
	public Vector3 force_test=new Vector3(10,0,0);
	
	//tuer l'effet après x secondes
	public float auto_kill_in_seconde;
	
	//les variables d'entrées de la fonction effect
	public float max_force=30;
	
	/// <summary>
	/// Each *_variation is a fraction that widens a value into a band: the low end is scaled by (1
	/// - variation) and the high end by (1 + variation).
	/// </summary>
	public float min_size=0.5f;
	public float max_size=1;
	public float size_variation=0.5f;
	
	public float min_life=0.5f;
	public float max_life=1;
	public float life_variation=0.2f;
	
	public float min_emission=1;
	public float max_emission=5;
	public float emission_variation=0.5f;
	
	public float min_world_velocity=3;
	public float max_world_velocity=5;
	
	public float min_rand_velocity=3;
	public float max_rand_velocity=5;
	
	public float sound_min_volume=0.5f;
	public float sound_max_volume=1;
	
	public float sound_min_pitch=1.2f;
	public float sound_max_pitch=0.8f;
	
	/// <summary>
	/// A value of zero or less keeps the effect alive until something else destroys it.
	/// </summary>
	public void Start () {
		if(auto_kill_in_seconde>0)
			Destroy(gameObject,auto_kill_in_seconde);
	}
	/// <summary>
	/// Mathf.Lerp clamps t to [0,1], so any force at or above max_force gives the max_* values. A
	/// zero force gives t = 0 and the min_* values.
	/// </summary>
	public void effect (Vector3 force) {
		
		// Example with the defaults and a force of length 15: t = 0.5, so minSize = Lerp(0.25,
		// 0.5, 0.5) = 0.375 and maxSize = Lerp(0.75, 1.5, 0.5) = 1.125.
		particleEmitter.minSize=Mathf.Lerp(min_size-min_size*size_variation,max_size-max_size*size_variation,force.magnitude/max_force);
		particleEmitter.maxSize=Mathf.Lerp(min_size+min_size*size_variation,max_size+max_size*size_variation,force.magnitude/max_force);
		
		// Emitter energy is the particle lifetime, banded the same way with life_variation.
		particleEmitter.minEnergy=Mathf.Lerp(min_life-min_life*life_variation,max_life-max_life*life_variation,force.magnitude/max_force);
		particleEmitter.maxEnergy=Mathf.Lerp(min_life+min_life*life_variation,max_life+max_life*life_variation,force.magnitude/max_force);
		
		particleEmitter.minEmission=Mathf.Lerp(min_emission-min_emission*emission_variation,max_emission-max_emission*emission_variation,force.magnitude/max_force);
		particleEmitter.maxEmission=Mathf.Lerp(min_emission+min_emission*emission_variation,max_emission+max_emission*emission_variation,force.magnitude/max_force);
		
		//	velocité du vent
	
			//world_velocity	
			Vector3 world_velocity=particleEmitter.worldVelocity;
			// The blended speed is multiplied by the unit direction of the force, so particles
			// drift the way the force points. A zero force has a zero normalized vector and leaves
			// the world velocity at zero.
			world_velocity.x=Mathf.Lerp(min_world_velocity,max_world_velocity,force.magnitude/max_force)*force.normalized.x;
			world_velocity.y=Mathf.Lerp(min_world_velocity,max_world_velocity,force.magnitude/max_force)*force.normalized.y;
			world_velocity.z=Mathf.Lerp(min_world_velocity,max_world_velocity,force.magnitude/max_force)*force.normalized.z;
			particleEmitter.worldVelocity=world_velocity;
			//rnd_velocity
			Vector3 rnd_velocity=particleEmitter.rndVelocity;
			// Random velocity uses the same blended value on all three axes, with no direction
			// attached.
			rnd_velocity.x=Mathf.Lerp(min_rand_velocity,max_rand_velocity,force.magnitude/max_force);
			rnd_velocity.y=Mathf.Lerp(min_rand_velocity,max_rand_velocity,force.magnitude/max_force);
			rnd_velocity.z=Mathf.Lerp(min_rand_velocity,max_rand_velocity,force.magnitude/max_force);
			particleEmitter.rndVelocity=rnd_velocity;
			
	//son	
		if(gameObject.audio){
			// With the defaults, pitch falls from 1.2 to 0.8 as t rises, while volume rises from
			// 0.5 to 1.
			audio.pitch=Mathf.Lerp(sound_min_pitch,sound_max_pitch,force.magnitude/max_force);
			audio.volume=Mathf.Lerp(sound_min_volume,sound_max_volume,force.magnitude/max_force);
			audio.PlayOneShot(audio.clip);
			}
		
	// emission des particules
		particleEmitter.emit=true;
	}

	
	public void OnDrawGizmos () {
		// Emission follows the test flag on every gizmo pass, so clearing test stops the preview
		// emission. No sound is played here.
		particleEmitter.emit=test;
		if (particleEmitter.emit==true) {
		particleEmitter.minSize=Mathf.Lerp(min_size-min_size*size_variation,max_size-max_size*size_variation,force_test.magnitude/max_force);
		particleEmitter.maxSize=Mathf.Lerp(min_size+min_size*size_variation,max_size+max_size*size_variation,force_test.magnitude/max_force);
		
		particleEmitter.minEnergy=Mathf.Lerp(min_life-min_life*life_variation,max_life-max_life*life_variation,force_test.magnitude/max_force);
		particleEmitter.maxEnergy=Mathf.Lerp(min_life+min_life*life_variation,max_life+max_life*life_variation,force_test.magnitude/max_force);
		
		particleEmitter.minEmission=Mathf.Lerp(min_emission-min_emission*emission_variation,max_emission-max_emission*emission_variation,force_test.magnitude/max_force);
		particleEmitter.maxEmission=Mathf.Lerp(min_emission+min_emission*emission_variation,max_emission+max_emission*emission_variation,force_test.magnitude/max_force);
		
		//	velocité du vent
	
			//world_velocity	
			Vector3 world_velocity=particleEmitter.worldVelocity;
			world_velocity.x=Mathf.Lerp(min_world_velocity,max_world_velocity,force_test.magnitude/max_force)*force_test.normalized.x;
			world_velocity.y=Mathf.Lerp(min_world_velocity,max_world_velocity,force_test.magnitude/max_force)*force_test.normalized.y;
			world_velocity.z=Mathf.Lerp(min_world_velocity,max_world_velocity,force_test.magnitude/max_force)*force_test.normalized.z;
			particleEmitter.worldVelocity=world_velocity;
			//rnd_velocity
			Vector3 rnd_velocity=particleEmitter.rndVelocity;
			rnd_velocity.x=Mathf.Lerp(min_rand_velocity,max_rand_velocity,force_test.magnitude/max_force);
			rnd_velocity.y=Mathf.Lerp(min_rand_velocity,max_rand_velocity,force_test.magnitude/max_force);
			rnd_velocity.z=Mathf.Lerp(min_rand_velocity,max_rand_velocity,force_test.magnitude/max_force);
			particleEmitter.rndVelocity=rnd_velocity;
		}
	}
}
