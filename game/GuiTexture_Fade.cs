/*
 * Shrinks the GUITexture by 500 pixels per second, keeping it square and centred on its position,
 * and destroys the object once the width reaches zero.
 */
using UnityEngine;

[System.Serializable]
public class GuiTexture_Fade : MonoBehaviour{ //fadeout d'une guitexture.
	public virtual void Update () {
		Rect inset = gameObject.guiTexture.pixelInset;
		inset.width -= Time.deltaTime*500;
		inset.height = inset.width;
		inset.x = inset.width*-0.5f;
		inset.y = inset.x;
		gameObject.guiTexture.pixelInset = inset;
		if (gameObject.guiTexture.pixelInset.width<=0){
			Destroy(gameObject);
		}
	}
}
