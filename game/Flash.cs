using UnityEngine;

[System.Serializable]
public class Flash : MonoBehaviour {
	
	public float distance=4;
	public float auto_kill=3;
	private int i;
	
	/// <summary>
	/// Lights up nearby objects once, then the light dims and the object is removed.
	/// </summary>
	public void Start () {
		if(auto_kill>0)
			Destroy(gameObject,auto_kill);
		//on balance un overlap boolean sphere
		Collider[] flash_on = null;
		// Objects without a Flash method ignore the message.
		flash_on=Physics.OverlapSphere(transform.position, distance,Masks.ti[7]);
		//envoi du message "flash" aux objets overlappe
		for(i=0;i<flash_on.Length;i++) 
			flash_on[i].SendMessage("Flash",SendMessageOptions.DontRequireReceiver);
	}
	
	public void Update () {
		if(light.intensity>0)
			//degradation progressive de la lumiere
			light.intensity-=Time.deltaTime*8;
		else if(light.enabled)
			light.enabled=false;	
	}
	
	//pour voir le rayon du flash dans l'éditeur
	public void OnDrawGizmosSelected () {
		Gizmos.DrawWireSphere(transform.position,distance);
	}
}
