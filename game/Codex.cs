/*
 * Shows the unlocked collectibles of one category at a time: a category bar, a scrolling strip of
 * names, a rotatable 3D copy of the selected prefab, its text and an optional cheat button.
 * UpdateList rebuilds the visible names and an index map into the category's prefabs. OnGUI swaps
 * the model whenever the selection changes and records it as seen. The selected category and item
 * are static, so they carry over to the next opening.
 */
using UnityEngine;

[System.Serializable]
public class Trophy_list_category {
	public string category;
	public string language_code;
	public GameObject[] trophy_list;
}

[System.Serializable]
public class Codex : MonoBehaviour {

	private Nav_Menu nav_menu;

	private int i;
	private int y;

	public Transform camera_position;
	public Transform trophy_center;

	private GameObject[] trophy_list;

	public Trophy_list_category[] trophy_category;
	private string[] trophy_category_name;
	private int current_category;

	private string[] trophy_name_list;
	/// <summary>
	/// Maps each visible entry, by its position in trophy_name_list, to its index in trophy_list.
	/// Filtered-out prefabs leave gaps, so the two indices can differ.
	/// </summary>
	private int[] trophy_int_list;

	private GameObject current_trophy_object;

	public GUISkin skin;

	public static Vector2 scroll_trophy;
	public static int select_trophy;
	/// <summary>
	/// Starts at -1, so the first OnGUI pass always sees a change and instantiates a model.
	/// </summary>
	private int current_trophy=-1;

	private float slide_3d;
	private Vector2 scroll_texte;

	public Rect rect_A = new Rect(0, 0,220, 66);

	public static int select_category;

	private Rect screen_rect;

	private codex_info current_codex_info;

	public virtual void Start () {

		nav_menu = (Nav_Menu)Camera.main.GetComponent(typeof(Nav_Menu));

		PlayerPrefs.SetInt("save"+Game.current_save+"_codex_news",0);
		Game.codex_news=false;


		camera_position.position = Camera.main.transform.position;		
		camera_position.rotation = Camera.main.transform.rotation;		


		// construction of category list		
		trophy_category_name = new string[trophy_category.Length] ;
		for (i=0; i<trophy_category.Length; i++) trophy_category_name[i] = trophy_category[i].category;


		screen_rect.x = Screen.width * 0.05f;
		screen_rect.y = Screen.height * 0.05f;
		screen_rect.width = Screen.width * 0.90f;
		screen_rect.height = Screen.height * 0.90f;
		// Matching the static selection here keeps OnGUI from resetting the remembered item on its
		// first pass.
		current_category=select_category;
		UpdateList();


		if (GameObject.Find("Phylactery_tod(Clone)")) GameObject.Find("Phylactery_tod(Clone)").SendMessage("Hide",SendMessageOptions.DontRequireReceiver);

	}

	public virtual void OnGUI () {


		camera_position.position = Camera.main.transform.position;		
		camera_position.rotation = Camera.main.transform.rotation;	

	

		GUI.skin = skin ;


		GUI.BeginGroup(screen_rect);


		
		// choix des catégories
		select_category=GUI.SelectionGrid(new Rect(0, 0, screen_rect.width, 50),select_category, trophy_category_name,trophy_category_name.Length);
		// The mouse grid's value is passed through nav_menu.NavSelect, and that call's result is
		// the one kept.
		select_category = nav_menu.NavSelect(new Rect(0, 0, screen_rect.width, 50), select_category, trophy_category_name.Length,true);

		// Changing category resets the item to the first entry and forces a model swap through
		// current_trophy -1.
		if (current_category!=select_category)
		{
			current_category=select_category;
			select_trophy=0;
			current_trophy=-1;
			UpdateList();
		}



		

		// liste horizontal
		scroll_trophy = GUI.BeginScrollView(new Rect(66,50,screen_rect.width-132, 66),scroll_trophy, new Rect(20,100,200*trophy_name_list.Length,50));

		// Each entry is 200 pixels wide, so 5 entries make a 1000-pixel strip. The view is 132
		// pixels narrower than the group, leaving room for the two 66-pixel arrow buttons.
		select_trophy =GUI.SelectionGrid(new Rect(20,100,200*trophy_name_list.Length,50), select_trophy, trophy_name_list, trophy_name_list.Length);


		GUI.EndScrollView();



		// bouton gauche droite
		if ((GUI.Button (new Rect(0,50,66,66), "<") && select_trophy>0)
		|| (nav_menu.NavControl(new Rect(0,50,66,66),NavControlType.button) && select_trophy>0))
		{
			// Arrows step one entry and scroll by the same 200 pixels so the selection stays in
			// view. The bounds checks stop at the first and last entry.
			select_trophy--;
			scroll_trophy.x-=200;
		}

		if ((GUI.Button (new Rect(screen_rect.width-66,50,66,66), ">") && select_trophy+1 < trophy_name_list.Length)
		|| (nav_menu.NavControl(new Rect(screen_rect.width-66,50,66,66),NavControlType.button) && select_trophy+1 < trophy_name_list.Length))
		{
			select_trophy++;
			scroll_trophy.x+=200;
		}



		// changement de trophes

		if (select_trophy!=current_trophy)
		{
			if (current_trophy_object) Destroy(current_trophy_object);

			current_trophy=select_trophy;

			if (trophy_name_list.Length>0) {

				current_trophy_object=(GameObject)Instantiate(trophy_list[trophy_int_list[current_trophy]], trophy_center.position, trophy_center.rotation);
				current_trophy_object.transform.parent=trophy_center;

				// Each new model starts at a yaw of 40, the value the slider below treats as idle.
				slide_3d=40;
				Vector3 angles = trophy_center.localEulerAngles;
				angles.y=slide_3d;
				trophy_center.localEulerAngles=angles;


				// The key uses the category and the prefab's index in trophy_list, matching the
				// key UpdateList tests when adding the new ! label.
				Game.relay.SaveUniq("##New_"+current_category+"_"+trophy_int_list[current_trophy]);

			}

		}




		// boite description


		if (trophy_name_list.Length>0) {


		scroll_texte = GUI.BeginScrollView(new Rect(30,150,screen_rect.width*0.4f+20, screen_rect.height - 250),scroll_texte, new Rect(30,150,screen_rect.width*0.4f, screen_rect.height*2));

		// The text is read from the instantiated copy, so current_trophy_object must exist
		// whenever the list is non-empty.
		GUI.Box(new Rect(30,150,screen_rect.width*0.4f, screen_rect.height*2),((codex_info)current_trophy_object.GetComponent(typeof(codex_info))).text);

		GUI.EndScrollView();


		// flèches
		if ((GUI.Button (new Rect(30+screen_rect.width*0.4f, 150, 50, 50), "/\\"))
			|| ( nav_menu.NavControl(new Rect(30+screen_rect.width*0.4f, 150, 50, 50),NavControlType.button)))	scroll_texte.y-=50;
			
		if ((GUI.Button (new Rect(30+screen_rect.width*0.4f, screen_rect.height-120, 50, 50), "\\/"))
			|| (nav_menu.NavControl(new Rect(30+screen_rect.width*0.4f, screen_rect.height-120, 50, 50),NavControlType.button))) scroll_texte.y+=50;

		// horizontal slider
		if (((codex_info)trophy_list[trophy_int_list[select_trophy]].GetComponent(typeof(codex_info))).can_turn == true)
		{

			

			// The slider runs from 220 on the left to -140 on the right. While it sits exactly at
			// 40, the model spins 0.02 degrees per OnGUI call; once it is moved, the yaw follows
			// the slider.
			slide_3d = GUI.HorizontalSlider(new Rect(screen_rect.width*0.5f, screen_rect.height - 70, screen_rect.width*0.4f, 30), slide_3d,220,-140);

				if (slide_3d!=40)
				{

				Vector3 angles = trophy_center.localEulerAngles;
				angles.y=slide_3d;
				trophy_center.localEulerAngles=angles;

				}
				else {

					Vector3 angles = trophy_center.localEulerAngles;
					angles.y=trophy_center.localEulerAngles.y+0.02f;
					trophy_center.localEulerAngles=angles;

				}


			}



		// bonton de cheat



		if (!string.IsNullOrEmpty(((codex_info)trophy_list[trophy_int_list[select_trophy]].GetComponent(typeof(codex_info))).comand))

		if ((GUI.Button (new Rect(190, screen_rect.height - 70, 200, 50), "Active Cheat"))  ||
			(nav_menu.NavControl(new Rect(190, screen_rect.height - 70, 200, 50),NavControlType.button)))

				((Nav_Menu)Camera.main.GetComponent(typeof(Nav_Menu))).Consol(((codex_info)trophy_list[trophy_int_list[select_trophy]].GetComponent(typeof(codex_info))).comand);

				 }



		// bouton de retour
		


	if ((GUI.Button (new Rect(20, screen_rect.height - 70, 150, 50), "return")) ||
		Input.GetKey("escape") || 
		(Input_Relay.xbox_controler[0] > 0 && Input.GetKey(Input_Relay.key_parry[0])) ||
		(nav_menu.NavControl(new Rect(20, screen_rect.height - 70, 150, 50),NavControlType.quit))
		)

		
	((Nav_Menu)Camera.main.GetComponent(typeof(Nav_Menu))).Consol("codex_off");



		GUI.EndGroup();

	}

	/// <summary>
	/// Makes two passes over the category. The first counts the prefabs that pass the filters, to
	/// size the arrays; the second fills them. Both filter chains must stay identical, or the
	/// arrays overflow or keep empty slots.
	/// </summary>
	public virtual void UpdateList () {

		trophy_list=trophy_category[current_category].trophy_list;


		int number_test;
		number_test=0;

		for (i=0;i<trophy_list.Length;i++)
		{



		current_codex_info=(codex_info)trophy_list[i].GetComponent(typeof(codex_info));

		// An entry shows when three things hold. It has no sav_code, or its code was unlocked with
		// the #_ prefix. It has no tested intuitive mode, or that mode matches the current one. It
		// has no platform flag, or a flag matching OUYA, touch, or PC (neither of those).
		if (string.IsNullOrEmpty(current_codex_info.sav_code) || Game.relay.TestUniq("#_"+current_codex_info.sav_code))
		if (current_codex_info.test_intuitive_mode==false || current_codex_info.intuitive_mode==Input_Relay.is_intuitive_mod)
		if (
		(!current_codex_info.only_ouya && !current_codex_info.only_tactil && !current_codex_info.only_pc ||
		(current_codex_info.only_ouya && OuyaSDK.IsOUYA())
		||(current_codex_info.only_tactil && Input_Relay.is_touch_control)
		||(current_codex_info.only_pc && !Input_Relay.is_touch_control && !OuyaSDK.IsOUYA())
		))
		number_test++;





		}


		trophy_name_list= new string[number_test];
		trophy_int_list= new int[number_test];


		int current_test;
		current_test=0;

		for (i=0;i<trophy_list.Length;i++)
		{



		current_codex_info=(codex_info)trophy_list[i].GetComponent(typeof(codex_info));

		if (string.IsNullOrEmpty(current_codex_info.sav_code) || Game.relay.TestUniq("#_"+current_codex_info.sav_code))
		if (current_codex_info.test_intuitive_mode==false || current_codex_info.intuitive_mode==Input_Relay.is_intuitive_mod)
		if (
		(!current_codex_info.only_ouya && !current_codex_info.only_tactil && !current_codex_info.only_pc ||
		(current_codex_info.only_ouya && OuyaSDK.IsOUYA())
		||(current_codex_info.only_tactil && Input_Relay.is_touch_control)
		||(current_codex_info.only_pc && !Input_Relay.is_touch_control && !OuyaSDK.IsOUYA())		
		))
		{

		// is the object is data never seen ?
		if (!Game.relay.TestUniq("##New_"+current_category+"_"+i))
		trophy_name_list[current_test]=trophy_name_list[current_test]+"new !\n"+(trophy_list[i]).name;
		else trophy_name_list[current_test]=(trophy_list[i]).name;


		// Records where this visible entry lives in trophy_list. An entry whose ##New_ key is
		// unset was given new ! on a line above its name.
		trophy_int_list[current_test]=i;

		current_test++;

		}





		}


		
	}
}
