/*
 * Quits the application when a mouse click on this object's collider is released.
 */
using System;
using UnityEngine;

[Serializable]
public class Quit : MonoBehaviour
{
	public Quit()
	{
	}

	public virtual void OnMouseUp()
	{
		Application.Quit();
	}
}
