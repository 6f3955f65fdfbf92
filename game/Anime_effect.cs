/*
 * Plays the clips in animes_list one after another by cross-fading. Each clip runs for its own
 * duration, or for the clip's length when that duration is zero or less. After the last clip it
 * destroys object_to_kill.
 */
using System;
using UnityEngine;

[System.Serializable]
public class AnimeList
{
	public AnimationClip animation;
	public float duration;
	public float fade;
}

public class Anime_effect : MonoBehaviour
{
	public AnimeList[] animes_list;
	private float start_time;
	private int current_animation;
	
	public GameObject object_to_kill;
	
	void Update () 
	{
		// start_time begins at zero, so the first clip starts on the first frame once Time.time is
		// above zero.
		if(!(start_time >= Time.time))
		{
			if(current_animation < animes_list.Length)
			{
				if(animes_list[current_animation].duration > 0)
					start_time = Time.time + animes_list[current_animation].duration;
				else
					start_time = Time.time + animes_list[current_animation].animation.length;
				animation.CrossFade(animes_list[current_animation].animation.name, animes_list[current_animation].fade);
				current_animation++;
			}
			else
			{
				Destroy(object_to_kill);
			}
		}
	}
}
