/*
 * Runs once at start: in optimised mode or at the lowest quality level, it multiplies the particle
 * system's start lifetime and emission rate by the two scales.
 */
using UnityEngine;

[System.Serializable]
public class ParticleOptimizer : MonoBehaviour {

	public float life_time_scale = 1.0f;
	public float emission_rate_scale = 1.0f;
	
	public void Start (){
		//modifi les particules en fonction du niveau de graphisme
		if(Game.optimised_mod || QualitySettings.GetQualityLevel() == 0){
			particleSystem.startLifetime = particleSystem.startLifetime * life_time_scale;
			particleSystem.emissionRate = particleSystem.emissionRate * emission_rate_scale;
		}
	}
}
