/*
 * Makes an object and its renderers see-through while Fade keeps lowering alpha. Fade's Update
 * subtracts twice the frame time, with a floor of 0.3. This Update adds the frame time back, up to
 * 1. Below 1, every collected material gets that alpha and the fade shader. At 1, the original
 * shader comes back.
 */
using UnityEngine;

[System.Serializable]
public class Fade_object : MonoBehaviour {
	

	public string shader="Transparent/Diffuse";
	[HideInInspector]
	public Shader defaut_shader;
	[HideInInspector]
	public Shader fade_shader;
	private bool is_fade_shader;
	
	[HideInInspector]
	public float alpha=1;
	
	private Renderer[] child_material;
	private int i;
	
	public void Start () {
		
		//on recupère tous les renderers enfants
		Renderer[] renderers =this.GetComponentsInChildren(typeof(Renderer)) as Renderer[];
		//on recupère son propre renderer
		Renderer renderer_local =this.GetComponent(typeof(Renderer)) as Renderer;
		//les collgne dand la liste
		System.Collections.Generic.List<Renderer> list = new System.Collections.Generic.List<Renderer>();
		// Collects the renderers found in children together with the object's own renderer.
		if(renderers!=null)
			list.AddRange(renderers);
        if(renderer_local)
		list.Add(renderer_local);
		//on les met dans le tableau principal
		child_material=list.ToArray();
			
		if(child_material!=null) {
			for(i=0;i<child_material.Length;i++){	
					// Only direct children lose their collider and their own Fade_object, so the
					// fade is driven from this parent alone.
					if(child_material[i].transform.parent==transform) {
						if(child_material[i].collider){
							//suppression colider enfants
							Destroy(child_material[i].collider);
							}
						//suppression des scripts sur les enfants  	
						if(child_material[i].gameObject.GetComponent(typeof(Fade_object))){
							Destroy(child_material[i].gameObject.GetComponent(typeof(Fade_object)));
							}
				}
			}
		}
	}
	
	public void Update () {
		// Example: with alpha at 0.3 and no further rays, alpha climbs back to 1 after about 0.7
		// seconds.
		alpha=Mathf.Min(alpha+Time.deltaTime,1);
		if(alpha<1) {
			for(i=0;i<child_material.Length;i++) {
				Color color=child_material[i].material.color;
				color.a=alpha;
				child_material[i].material.color=color;
			}
			//shader
			if(!is_fade_shader) {
				// The flag makes the shader swap happen once per fade, not on every frame.
				is_fade_shader=true;
				for(i=0;i<child_material.Length;i++)
					child_material[i].material.shader=fade_shader;
			}
		}
		//shader
		else if(is_fade_shader) {
			is_fade_shader=false;
			for(i=0;i<child_material.Length;i++)
					child_material[i].material.shader=defaut_shader;
		}
	}
}
