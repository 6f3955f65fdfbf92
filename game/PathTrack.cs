using UnityEngine;

[System.Serializable]
public class PathTrack : MonoBehaviour {
	
	public Transform[] path;
	
	public bool add_path;
	public bool clear_path;
	public GameObject path_prefab;
	
	private int i;
	
	private bool is_play;
	
	//regarde les points de passage
	public void Start (){
		for (i=0; i<path.Length; i++) {
			// Each point faces the next one, and the last faces the first, closing the loop.
			path[i].LookAt(path[(int)Mathf.Repeat(i + 1, path.Length)]);
		}
		is_play = true;
	}
	
	public void OnDrawGizmosSelected (){
		if(!is_play){
			if(add_path){
				add_path = false;
				//regarde si il n'y a pas de points de passages vide
				var undefine = false;
				// A point is added only if no slot is empty and a prefab is set.
				for (i=0; i<path.Length; i++) {
					if(!path[i])
						undefine = true;
				}
				//verifi si le path prefab n'a pas encore été supprimé
				if(!undefine && path_prefab){
					//anciens paths
					var undefined_path = path;
					//definit les nouveaux paths
					path = new Transform[undefined_path.Length + 1];
					//donne les nouveaux paths au path
					for (i=0; i<path.Length; i++) {
						if(i != path.Length - 1)
							path[i] = undefined_path[i];
						else{
							//defini un nouveau path en fonction du precedent
							path[i] = ((GameObject)Instantiate(path_prefab)).transform;
							path[i].name = name + " " + i;
							path[i].parent = this.transform;
							if(i == 0)
								path[i].position = this.transform.position;
							else if(i == 1)
								path[i].position = path[0].position + new Vector3(3,0,0);
							else
								path[i].position = path[i-1].position + (path[i - 1].position - path[i - 2].position) * 0.5f;
						}
					}
						
				} else
					Debug.LogWarning("Vous n'avez pas choisi le prefab du point de passage ou un des points de passages manque");
			}
			//vide le path
			if(clear_path){
				clear_path = false;
				for (i=0; i<path.Length; i++) {
					if(path[i])
						DestroyImmediate(path[i].gameObject);
				}
				path = new Transform[0];
			}
		}
	}
	
	//dessine les lignes des paths
	public void OnDrawGizmos (){
		if(!is_play && path.Length !=0){
			for (i=0; i<path.Length; i++) {
				if(path[i] && path[(int)Mathf.Repeat(i + 1, path.Length)])
					Gizmos.DrawLine(path[i].position,path[(int)Mathf.Repeat(i + 1, path.Length)].position);
			}
		}
	}
}
