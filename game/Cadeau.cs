/*
 * A gift that, when triggered, opens, enables its tank piece, pushes it with a random impulse and
 * plays the effect. Unless no_leg is set, it also grants a leg through Game, shows a leg icon that
 * slides to a screen corner and removes itself, and saves a key. On later loads, Start finds that
 * key and shows the gift already open.
 */
using UnityEngine;

[System.Serializable]
public class Cadeau : MonoBehaviour {

private Game Game_local;

public GameObject tank_close;
public GameObject tank_open;
public ParticleSystem effect;
public Rigidbody tank_phys;
public bool no_leg;

string uniq;

public Cadeau() {
}

public virtual void Start() {
	Game_local = (GameObject.Find("Ent_Base").GetComponent(typeof(Game)) as Game);
	
	// The key comes from the world x and y, so two gifts at the same x and y share one saved
	// state.
	uniq = "&leg" + transform.position.x.ToString() + transform.position.y;
	if (Game_local.TestUniq(uniq)) {
		tank_close.SetActive(false);
		tank_open.SetActive(true);
	}

}

public virtual void Trigger() {
	if (no_leg == false) {
	Game_local.NewLeg();
	GameObject guitexture;
	guitexture = ((GameObject)Instantiate(Resources.Load("Prefabs/GUI/icon_leg")));
	guitexture.guiTexture.enabled = true;
	guitexture.AddComponent(typeof(GuiTexture_Transition));
	(guitexture.GetComponent(typeof(GuiTexture_Transition)) as GuiTexture_Transition).end_position = new Vector3(0.1f,0.1f,0.0f);
	(guitexture.GetComponent(typeof(GuiTexture_Transition)) as GuiTexture_Transition).transition_in_second = 1.5f;
	(guitexture.GetComponent(typeof(GuiTexture_Transition)) as GuiTexture_Transition).end_kill = true;

	if (string.IsNullOrEmpty(uniq) == false) {
		Game_local.SaveUniq(uniq);
	}
	Game_local.SaveUniq("#_leg");
	}

	tank_open.SetActive(true);

	tank_phys.gameObject.SetActive(true);

	// Each axis gets an impulse between -3.5 and 3.5.
	tank_phys.AddForce((Random.value - 0.5f) * 7.0f,(Random.value - 0.5f) * 7.0f,(Random.value - 0.5f) * 7.0f,ForceMode.Impulse);
	effect.Play();
}

public virtual void Main() {
}

}
