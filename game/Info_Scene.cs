/*
 * Runs a level info panel. Start fills the title, leg count, prize icons, search icon and chrono
 * text from Best_time.legs[0][scene_int]. A trigger entry grows scaled_parent from zero to its
 * starting size, and once contact ends it shrinks and hides it. GrowUp and Diable share debug_int
 * as a generation counter, so starting either one stops the loop of the other.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

[Serializable]
public class Info_Scene : MonoBehaviour
{
	
	[HideInInspector]
	public bool contact = false;
	private float frequenty = 0.5F;
	
	private int i = 0;
	private int y = 0;
	private int p = 0;
	public int scene_int = 0;
	public int legs_max;
	
	//Growing animation
	public Transform scaled_parent;
	public AnimationCurve grow_curve;
	public AnimationCurve disable_curve;
	public float grow_speed = 2;
	public float disable_speed = 2;
	
	private float start_scale;
	
	public TextMesh txt_title, txt_leg, txt_search, txt_chrono;
	//Affichage des ic√¥nes
	public GameObject price_1leg, price_2leg, price_3leg, price_search;
	private bool[] prices = new bool[21];
	private int legs_founded;
	
	private bool is_open = false;
	private int debug_int = 0;
	private float current_scale;

	private float start_time; //- top chrono : quand demarre le niveau
	
	public virtual IEnumerator Start()
	{
		// Read before any wait, so the panel's own size is the reference before a trigger can
		// grow it.
		start_scale = scaled_parent.localScale.x;
		// This ratio is 1 here, and GrowUp and Diable recompute it from the live scale anyway.
		current_scale = scaled_parent.localScale.x/start_scale;
		
		if(scene_int == 0)
		{
			start_time = Best_time.time;
			txt_chrono.text = ToMinute(Best_time.time);
		}
		else
		{
			yield return new WaitForSeconds(0.5F);
			start_time = Best_time.time;
			txt_chrono.text = "X";
		}
		
		yield return new WaitForEndOfFrame();

		//---aff nb leg
		txt_leg.text = Best_time.legs[0][scene_int].leg_0 + " / " +legs_max;
		//---fin aff leg
		
		//---display leg found
		if(Best_time.legs[0][scene_int].gold == true)
		{
			// A gray tint marks a prize as taken; a gold result grays all three.
			price_1leg.GetComponent<SpriteRenderer>().color = new Color(0.5F,0.5F,0.5F,1.0F);
			price_2leg.GetComponent<SpriteRenderer>().color = new Color(0.5F,0.5F,0.5F,1.0F);
			price_3leg.GetComponent<SpriteRenderer>().color = new Color(0.5F,0.5F,0.5F,1.0F);
		}
		else
		{
			if(Best_time.legs[0][scene_int].leg_1 == true)
				price_1leg.GetComponent<SpriteRenderer>().color = new Color(0.5F,0.5F,0.5F,1.0F);
			if(Best_time.legs[0][scene_int].leg_2 == true)
				price_2leg.GetComponent<SpriteRenderer>().color = new Color(0.5F,0.5F,0.5F,1.0F);
			if(Best_time.legs[0][scene_int].leg_3 == true)
				price_3leg.GetComponent<SpriteRenderer>().color = new Color(0.5F,0.5F,0.5F,1.0F);
		}
		//---end display leg found
		
		
		//---affiche titre
		txt_title.text = Best_time.legs[0][scene_int].title;
		//---end aff titre
		
		//---affiche search
		price_search.SetActive(false);
		
		if(Best_time.legs[0][scene_int].search == true)
			price_search.SetActive(true);
		//---end display search
	}
	
	//Quand rentre en contact avec le joueur
	public virtual IEnumerator OnTriggerEnter(Collider collid)
	{
		if(!contact)
		{
			contact = true;
			if(!is_open)
				StartCoroutine(GrowUp());
		}
		// Contact is sensed by switching the collider off for frequenty seconds and back on. A
		// fresh entry during the next fixed step turns it off again, so this older call sees it
		// disabled and leaves the panel open.
		gameObject.collider.enabled = false;
		yield return new WaitForSeconds(frequenty);
		gameObject.collider.enabled = true;
		yield return new WaitForFixedUpdate();
		if(collider.enabled)
		{
			contact = false;
			
			if(is_open)
				StartCoroutine(Diable());
			
		}
	}
	
	//Grossit
	public virtual IEnumerator GrowUp()
	{
		scaled_parent.gameObject.SetActive(true);
		
		
		debug_int ++;
		// Each run keeps its own token; a later GrowUp or Diable bumps debug_int and ends this
		// loop.
		int uniq_int = debug_int;
		is_open = true;
		
		current_scale = scaled_parent.localScale.x/start_scale;
		
		while(uniq_int == debug_int && current_scale < 1)
		{
			// x comes from the curve and y and z are then copied from x, keeping the scale
			// uniform; with start_scale 2 and a curve value of 0.5, the scale becomes (1,1,1).
			scaled_parent.localScale = new Vector3(grow_curve.Evaluate(current_scale) * start_scale, scaled_parent.localScale.y, scaled_parent.localScale.z);
			
			scaled_parent.localScale = new Vector3(scaled_parent.localScale.x, scaled_parent.localScale.x, scaled_parent.localScale.z);
			scaled_parent.localScale = new Vector3(scaled_parent.localScale.x, scaled_parent.localScale.y, scaled_parent.localScale.x);
			
			// With grow_speed 2, the ratio goes from 0 to 1 in about half a second.
			current_scale += Time.deltaTime * grow_speed;
			yield return new WaitForEndOfFrame();
		}
		
		// Only the newest animation snaps to its end size, so an interrupted grow cannot overwrite
		// a later shrink.
		if(uniq_int == debug_int)
		{
			current_scale = 1;
			scaled_parent.localScale = new Vector3(start_scale, scaled_parent.localScale.y, scaled_parent.localScale.z);
			
			scaled_parent.localScale = new Vector3(scaled_parent.localScale.x, start_scale, scaled_parent.localScale.z);
			scaled_parent.localScale = new Vector3(scaled_parent.localScale.x, scaled_parent.localScale.y, start_scale);
		}
	}
	
	//R√©tr√©cit
	public virtual IEnumerator Diable()
	{

		debug_int ++;
		int uniq_int = debug_int;
		is_open = false;
		
		current_scale = scaled_parent.localScale.x/start_scale;
		
		while(uniq_int == debug_int && current_scale > 0)
		{
			scaled_parent.localScale = new Vector3(disable_curve.Evaluate(current_scale) * start_scale, scaled_parent.localScale.y, scaled_parent.localScale.z);
			
			scaled_parent.localScale = new Vector3(scaled_parent.localScale.x, scaled_parent.localScale.x, scaled_parent.localScale.z);
			scaled_parent.localScale = new Vector3(scaled_parent.localScale.x, scaled_parent.localScale.y, scaled_parent.localScale.x);
			
			current_scale -= Time.deltaTime  * disable_speed;
			yield return new WaitForEndOfFrame();
		}
		
		if(uniq_int == debug_int)
		{
			current_scale = 0;
			
			scaled_parent.localScale = new Vector3(0, scaled_parent.localScale.y, scaled_parent.localScale.z);
			scaled_parent.localScale = new Vector3(scaled_parent.localScale.x, 0, scaled_parent.localScale.z);
			scaled_parent.localScale = new Vector3(scaled_parent.localScale.x, scaled_parent.localScale.y, 0);
			
			// The panel is hidden only once fully shrunk; GrowUp activates it again before
			// scaling.
			scaled_parent.gameObject.SetActive(false);
		}
		
	}
	
	/// <summary>
	/// 125.5 gives 2 minutes and "2 min 5.5 sec"; zero or a negative time gives "X".
	/// </summary>
	public virtual string ToMinute(float time_)
	{
		string time_text = null;
		if(time_ > 0)
		{
			int min = (int)(time_ / 60);
			time_text = min + " min " + (time_ - min * 60) + " sec";
			
		}
		else
			time_text = "X";
		return time_text;
	}
	public virtual void Main ()
	{
	}
}
