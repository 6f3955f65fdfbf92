/*
 * Above a squared speed of 1000 (about 31.6), the Rigidbody cached by Main switches to continuous
 * collision detection. It returns to discrete below 800 (about 28.3), and that gap stops it
 * flipping every step near one threshold.
 */
using UnityEngine;

[System.Serializable]
public class Bullet_Mod : MonoBehaviour {

Rigidbody self_rigidoby;

bool bullet_mod_on;

public Bullet_Mod() {

}

public virtual void FixedUpdate() {
	if (bullet_mod_on == false) {
		if ((self_rigidoby.velocity).sqrMagnitude > 1000.0f) {
			bullet_mod_on = true;
			self_rigidoby.collisionDetectionMode = CollisionDetectionMode.Continuous;
		}
	}

	if (bullet_mod_on == true) {
		if ((self_rigidoby.velocity).sqrMagnitude < 800.0f) {
			bullet_mod_on = false;
			self_rigidoby.collisionDetectionMode = CollisionDetectionMode.Discrete;
		}
	}
}

public virtual void Main() {
	self_rigidoby = (gameObject.GetComponent(typeof(Rigidbody)) as Rigidbody);

}

}
