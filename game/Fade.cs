using UnityEngine;

/// <summary>
/// Placed on the player: scenery tagged "fade" between it and the camera is made see-through.
/// </summary>
[System.Serializable]
public class Fade : MonoBehaviour {
	
	private Transform main_camera;
	public LayerMask mask;
	private int i;
	private GameObject[] objects;
	
	public void Start () {
		//on recupe les positions de la caméra
		main_camera=GameObject.Find("Main Camera").transform;
		
		//on recupére tous les objets pour éviter les erreurs plus tard
		objects=GameObject.FindGameObjectsWithTag("fade");
		
		//on parcourt tous ces objets
		for(i=0;i<objects.Length;i++) {

			
			//on change les layer de tous les objets "fade" pour pouvoir raycast uniquement dessus
			objects[i].layer=15;
			
			//on vérifie chaque objet pour ne pas buger
				//verification de la présence d'un renderer on envoie en cas d'erreur la position xy du object fade
			if(!objects[i].renderer) print("erreur fade sur " + objects[i].name + " en position x: " + objects[i].transform.position.x + "  y: " + objects[i].transform.position.y);	
				//verif présence script fade object
			if(objects[i].GetComponent(typeof(Fade_object))) {
					//gestion des shader
						//on mémorise le shader d'origine du renderer
					if(objects[i].renderer) ((Fade_object)(objects[i].GetComponent(typeof(Fade_object)))).defaut_shader=objects[i].renderer.material.shader;
						//on récupère le shader de transparence
					((Fade_object)(objects[i].GetComponent(typeof(Fade_object)))).fade_shader=Shader.Find(((Fade_object)(objects[i].GetComponent(typeof(Fade_object)))).shader);
				}
				//sinon
				else {
					//on crée le script
					objects[i].AddComponent(typeof(Fade_object));
					//gestion des shader
						//on mémorise le shader d'origine du renderer
					if(objects[i].renderer) ((Fade_object)(objects[i].GetComponent(typeof(Fade_object)))).defaut_shader=objects[i].renderer.material.shader;
						//on récupère le shader de transparence
					((Fade_object)(objects[i].GetComponent(typeof(Fade_object)))).fade_shader=Shader.Find("Transparent/Diffuse");
				}
				//verification de la présence d'un collideur
			if(!objects[i].collider) {
				//il n'a pas de collideur donc on lui en donne un
				objects[i].AddComponent(typeof(BoxCollider));
				// en temps que trigger
				objects[i].collider.isTrigger=true;
			}
			//changement de couleur pour ne pas buger
			if(objects[i].renderer) {
			Color color=objects[i].renderer.material.color;
			// The material alpha starts at 0, but Fade_object raises it back to 1 on its first
			// frames.
			color.a=0;
			objects[i].renderer.material.color=color;
			}
		}
	}
	
	//on balance un raycast sur l'objet actuel vers la caméra
	//on active la fonction fade uniquement sur les objets qui ont été sortis par le raycast
	
	public void Update () {
		RaycastHit[] objects_fade;
		// Limited to 50 units; every hit must carry a Fade_object, which Start ensures for tagged
		// objects.
		objects_fade=Physics.RaycastAll(transform.position,
			main_camera.position-transform.position,
			50,mask);
		for(i=0;i<objects_fade.Length;i++)
			((Fade_object)(objects_fade[i].collider.GetComponent(typeof(Fade_object)))).alpha=Mathf.Max(((Fade_object)(objects_fade[i].collider.GetComponent(typeof(Fade_object)))).alpha-Time.deltaTime*2,0.3f);
	}

}
