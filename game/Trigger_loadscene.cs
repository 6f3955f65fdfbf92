/*
 * Loads scene_to_load when a character whose tod flag is set enters. Loading requires that the
 * scene is free, that the stored game_bought value is 1, or that OuyaSDK.IsOUYA() returns false.
 * In any other case the character's velocity is set to eject_force, and the OUYA purchase object
 * found at start is asked to run a purchase and then a purchase check.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Trigger_loadscene : MonoBehaviour {

	public string scene_to_load;
	public bool free_scene;
	public Vector3 eject_force;

    private GameObject OuyaPurchase;

	IEnumerator Start () {
		renderer.enabled = false;
		yield return new WaitForSeconds(2);
		// Entries are only detected through this collider, so nothing can trigger a load before
		// this line runs two seconds after start.
		collider.enabled = true;

        OuyaPurchase = GameObject.Find("OuyaGameObject");

	}

    IEnumerator OnTriggerEnter(Collider collid) {
        if (collid.gameObject.GetComponent(typeof(Character_Control)))
            if ((collid.gameObject.GetComponent(typeof(Character_Control)) as Character_Control).tod)
            {
                if ((free_scene) || (PlayerPrefs.HasKey("game_bought") && PlayerPrefs.GetInt("game_bought") == 1) || !OuyaSDK.IsOUYA())
			{
                    print("load");
					Nav_Menu.relay.LoadLevel(scene_to_load);
				} else {
					// The velocity is replaced rather than added to, so the character leaves with
					// exactly eject_force whatever its speed was on entry.
					collid.rigidbody.velocity = eject_force;
					print ("eject velocity : "+collid.rigidbody.velocity);

                    if (OuyaPurchase )
                    {
                        OuyaPurchase.SendMessage("RequestPurchasingFullGame");
                        // The short wait puts the purchase request and the purchase check on
                        // separate frames.
                        yield return new WaitForSeconds(0.1f);
                        OuyaPurchase.SendMessage("IsGamePurchased");
                    }
				}
		}
	}

	void OnDrawGizmosSelected()
	{
		Debug.DrawLine (transform.position, transform.position + eject_force, Color.red);
	}
}
