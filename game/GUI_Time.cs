/*
 * Appends the current level's three stored times, formatted as minutes and seconds, to three
 * labels on start.
 */
using System;
using UnityEngine;

[Serializable]
public class GUI_Time : MonoBehaviour
{
	public GUIText first;

	public GUIText second;

	public GUIText third;

	public virtual void Start()
	{
		first.text = first.text + ToMinute(Game.time_first[Application.loadedLevel - 1]);
		second.text = second.text + ToMinute(Game.time_second[Application.loadedLevel - 1]);
		third.text = third.text + ToMinute(Game.time_third[Application.loadedLevel - 1]);
	}

	public virtual string ToMinute(float time_)
	{
		// Zero or negative times show as X.
		if (!(time_ <= 0f))
		{
			int minutes = (int)(time_ / 60f);
			// Example: 125.5 gives 2 min 5.5 sec.
			return minutes + " min " + (time_ - minutes * 60) + " sec";
		}
		return "X";
	}

	public virtual void Main()
	{
	}
}
