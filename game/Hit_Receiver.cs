/*
 * Relays hit-related events from this object to a script on another object and returns that
 * script's verdict. Start resolves root_script by name. Hit, Imbalance, FrictionOff and LastHit
 * forward their arguments by SendMessage. ProjectionPoint awards points to the player recorded by
 * LastHit. Each relay does nothing when root_script is null.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class HitReceiverResult
	{
		public string result;
	}
[System.Serializable]
public class Hit_Receiver : MonoBehaviour {
	
	public Component root_script;
	public GameObject ia_object;
	public string ia_name;
	[HideInInspector]
	public HitReceiverResult hResult;
	
	public bool give_point;
	
	public bool boxball = false;
	private float boxball_owner_timer;
	private Color[] color_;
	
	public Hit_Receiver()
	{
		hResult = new HitReceiverResult();
		// One tint per player index 0 to 3, used by LastHit in boxball mode.
		color_ = new Color[] {Color.blue, Color.Lerp(Color.black, Color.red, 0.5f), Color.Lerp(Color.black, Color.yellow, 0.4f), Color.Lerp(Color.black, Color.magenta, 0.5f)};
	}
	

    public virtual void Start() {
		// Both fields must be set to replace the inspector value; a name with no matching
		// component leaves root_script null, silencing every relay.
		if (ia_object && !string.IsNullOrEmpty(ia_name))
			root_script = ia_object.GetComponent(ia_name);
	}
	
    /// <summary>
    /// Returns whatever a receiver wrote into hResult.result; if no receiver exists or none writes,
    /// the previous result is returned.
    /// </summary>
    public virtual string Hit(bool phys, Vector3 force, Vector3 point, GameObject hitsource) {
		if (root_script)
			root_script.gameObject.SendMessage("SendHit", new UnityScript.Lang.Array(new object[] { phys, force, point, hitsource, hResult }), SendMessageOptions.DontRequireReceiver);
        return hResult.result;
    }

	
    public virtual IEnumerator  Imbalance (float imbalance_force) {
		if (root_script)
			root_script.gameObject.SendMessage("ImbalanceHit", imbalance_force, SendMessageOptions.DontRequireReceiver);

		// No yield here, so the work runs at call time and an empty enumerator is returned,
		// whether called directly or through StartCoroutine.
		return UnityScript.Lang.UnityRuntimeServices.EmptyEnumerator;
	}
	
    public virtual IEnumerator  FrictionOff (float freeze_time) {
		if (root_script)
			root_script.gameObject.SendMessage("Set_Friction_Freeze_Fime", freeze_time, SendMessageOptions.DontRequireReceiver);
				
		return UnityScript.Lang.UnityRuntimeServices.EmptyEnumerator;
	}
	
    public virtual IEnumerator  LastHit (int player) {
		if (root_script && give_point)
		{
			root_script.gameObject.SendMessage("Set_Last_Source", player);
			// On layer 8 the last source is held with a 10 s timer.
			if (gameObject.layer == 8)
				root_script.gameObject.SendMessage("Set_Last_Source_Timer", Time.time + 10);
		}
	
		// The PhysHit owner is stored even when give_point is false, so ProjectionPoint can still
		// credit that player.
		if ((PhysHit)GetComponent(typeof(PhysHit)))
			((PhysHit)GetComponent(typeof(PhysHit))).player_owner = player;
	
		// Boxball assumes root_script is set and player is 0 to 3 to index color_.
		if (boxball)
		{
			renderer.material.SetColor("_TintColor", color_[player]);
			root_script.gameObject.SendMessage("Set_Last_Source", player);
			root_script.gameObject.SendMessage("Set_Last_Source_Timer", Time.time + 10);
		}	
		return UnityScript.Lang.UnityRuntimeServices.EmptyEnumerator;
	}
	
    public virtual IEnumerator ProjectionPoint (Game game_) {
		if (boxball)
			game_.GetPoint(3, ((PhysHit)GetComponent(typeof(PhysHit))).player_owner);
			
		if (game_.battle && Game.battle_mode == BattleMode.battle && GetComponent(typeof(Character_Control))) // Если режим поединка
			game_.GetPoint(3, ((Character_Control)GetComponent(typeof(Character_Control))).last_source_player_damage);

		return UnityScript.Lang.UnityRuntimeServices.EmptyEnumerator;
	}

	public virtual void Main() {}
}
