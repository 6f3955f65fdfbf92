using UnityEngine;
using System; // for [Serializeable]

[Serializable]
public class GUI_Follow : MonoBehaviour
{
	// the target the gui will follow
	public Transform target;
	
	// str life bar to make it fade out when you are not around
	public bool inverse_fade;
	
	// used to make sure the life bar cannot go farther acree the edges of the screen
	public Vector2 clamp_x = new Vector2(0.1f, 0.9f);
	public Vector2 clamp_y = new Vector2(0.1f, 0.9f);

	// GUIs used in the coop
	public GUITexture gui_2;
	private float fixed_time;
	private bool first_gui = true;
	
	// usually kills gui without target but not those in the coop
	public bool kill_without_target = true;
	
	/// <summary>
	/// Unparented so the viewport coordinates written to position are not offset by a parent
	/// transform.
	/// </summary>
	public virtual void Start()
	{
		// make them be alone in their separated world
		this.transform.parent = null;
	}
	
	public virtual void Update ()
	{
		if(!target) {
			if(kill_without_target) {
				// kills itself if it has no target
				Destroy(this.gameObject);
			}
			else {
				// or hide it too far
				var hide_pos = this.transform.position;
				// Moved far outside the 0..1 viewport range so it stays alive but is never seen.
				hide_pos.x = 9999;
				hide_pos.y = 9999;
				this.transform.position = hide_pos;
			}
		}
		else 
		{
			// get viewport point
			var vpPoint = Camera.main.WorldToViewportPoint(target.position + new Vector3(0, 3, 0));
			
			// adjust to match edges of the screen
			var screen_pos = this.transform.position;
			// Position is taken as a viewport coordinate (0..1), so the defaults keep it 10% in
			// from each edge even when the target is off screen.
			screen_pos.x = Mathf.Clamp(vpPoint.x, clamp_x.x, clamp_x.y);
			screen_pos.y = Mathf.Clamp(vpPoint.y, clamp_y.x, clamp_y.y);
			this.transform.position = screen_pos;
			
			// text fade
			if (this.guiText && this.guiText.material)
			{
				if (inverse_fade)
				{
					// Alpha is Lerp(1, 0, d/15 - 1) with d the camera distance: fully opaque up to
					// 15 units, transparent from 30 on; at 22.5 units it is 0.5. Lerp clamps t, so
					// alpha stays in 0..1.
					var color = this.guiText.material.color;
					color.a = Mathf.Lerp(1f, 0f, Vector3.Distance(target.position, Camera.main.transform.position) / 15 - 1);
					this.guiText.material.color = color;
				}
				else
				{
					// Mirror of the inverse case: transparent up to 15 units, opaque from 30 units
					// on.
					var color = this.guiText.material.color;
					color.a = Mathf.Lerp(0f, 1f, Vector3.Distance(target.position, Camera.main.transform.position) / 15 - 1);
					this.guiText.material.color = color;
				}
			}
			// textrues (coop for now)
			else if (this.guiTexture && gui_2)
			{
				if(Time.time > fixed_time)
				{
					// Every 1.3 seconds the two coop textures swap: first_gui picks which one
					// fades with distance, and the other is set to alpha 0 once per swap.
					fixed_time = Time.time + 1.3f;
					if(first_gui)
					{
						first_gui = false;
						var color = this.guiTexture.color;
						color.a = 0;
						this.guiTexture.color = color;							
					}
					else
					{
						
						first_gui = true;
						var color = gui_2.color;
						color.a = 0;
						gui_2.color = color;
					}
				}
				
				if(first_gui == true)
				{
					if (inverse_fade)
					{
						// Textures use half the range of text: alpha tops out at 0.5, with the
						// same 15 to 30 unit band.
						var color = this.guiTexture.color;
						color.a = Mathf.Lerp(0.5f, 0f, Vector3.Distance(target.position, Camera.main.transform.position) / 15 - 1);
						this.guiTexture.color = color;
					}
					else
					{
						var color = this.guiTexture.color;
						color.a = Mathf.Lerp(0f, 0.5f, Vector3.Distance(target.position, Camera.main.transform.position) / 15 - 1);
						this.guiTexture.color = color;					
					}
				}
				else
				{
					if (inverse_fade)
					{
						var color = gui_2.color;
						color.a = Mathf.Lerp(0.5f, 0f, Vector3.Distance(target.position, Camera.main.transform.position) / 15 - 1);
						gui_2.color = color;
					}
					else
					{
						var color = gui_2.color;
						color.a = Mathf.Lerp(0f, 0.5f, Vector3.Distance(target.position, Camera.main.transform.position) / 15 - 1);
						gui_2.color = color;					
					}
				}
			}
			// textrues (life bar)
			else if (this.guiTexture)
			{
				if (inverse_fade)
				{
					var color = this.guiTexture.color;
					color.a = Mathf.Lerp(0.5f, 0f, Vector3.Distance(target.position, Camera.main.transform.position) / 15 - 1);
					this.guiTexture.color = color;
				}
				else
				{
					var color = this.guiTexture.color;
					color.a = Mathf.Lerp(0f, 0.5f, Vector3.Distance(target.position, Camera.main.transform.position) / 15 - 1);
					this.guiTexture.color = color;					
				}
			}
		}
	}
}
