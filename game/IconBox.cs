using UnityEngine;

[System.Serializable]
public class IconBox {//objet des GUI "boite" qui possede une icone d'une affiche et le nombre de cette affiche restantes
	

	public GUITexture icon;
	public GUIText icon_number;
	public GUIText icon_number_shadow;
	
	public Rect rect;
	public Vector2 open_position;
	public IconBox (GUITexture icn,GUIText nmbr,GUIText shd){
		icon_number= nmbr;
		icon = icn;
		icon_number_shadow = shd;
	}
}
