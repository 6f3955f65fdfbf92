using UnityEngine;

[System.Serializable]
public class GuiTextShadow : MonoBehaviour{ //ce petit script permet de faire apparaitre facilement une ombre lorsque l'on souhaite ecrire une phrase.
	
	public Material new_mat;
	
	public virtual void Start () {//lors du demarrage
		
		// The copy carries every component of the original, this script included.
		GUIText shadow =((GameObject)Instantiate(gameObject)).guiText;//on instancie le texte
		shadow.transform.parent = transform;//on le greffe
		
		shadow.pixelOffset = new Vector2(shadow.pixelOffset.x - 4, shadow.pixelOffset.y);//on le décale légèrement en vue d'en faire une ombre
		shadow.pixelOffset = new Vector2(shadow.pixelOffset.x, shadow.pixelOffset.y - 4);
		// Moving the copy back by 1 on z draws it behind the original text.
		shadow.material = new_mat;//on le place plus loin dans la scene
		shadow.transform.position = new Vector3(shadow.transform.position.x, shadow.transform.position.y, shadow.transform.position.z - 1);
		// The script is removed from the copy, or its own Start would spawn another shadow and
		// repeat without end.
		Destroy((GuiTextShadow)shadow.gameObject.GetComponent(typeof(GuiTextShadow)));//on detruit le script sur le fantome en vue de ne pas refaire de nouvelles instances
		// The script is also removed from the original so the shadow is made only once.
		Destroy((GuiTextShadow)gameObject.GetComponent(typeof(GuiTextShadow)));//on detruit se script sur l'original
		
		if (shadow.gameObject.GetComponent(typeof(Button_GUI_v2))){//on detruit les scripts inutiles au fantome
			Destroy((Button_GUI_v2)shadow.gameObject.GetComponent(typeof(Button_GUI_v2)));
		}
	} 
}
