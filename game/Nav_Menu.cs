using UnityEngine;

[System.Serializable]
public class Nav_Menu : MonoBehaviour{
	private int i;
	[System.NonSerialized]
	public static Nav_Menu relay;
	
	//gui pour le menu pause
	private GameObject pause_gui;
	private GameObject codex_gui;
	//touche de debug du menu pause
	private KeyCode key_controler1;
	private KeyCode key_controler2;
	private KeyCode key_controler3;
	private KeyCode key_controler4;
	private GameObject[] return_but;
    private int current_cp;
	private GameObject[] checkpoints;
	public GUIText last_cheat_info;
	public Texture2D cursor;
	public int cursorSizeX = 16;
	public int cursorSizeY = 16;
	
	private bool nav_dir_pressed;
	private Vector2 nav_direction;
	
	private Rect nav_new_focus;
	//Le dernier "ancrage"
	public Rect nav_last_focus;
	//la distance la plus faible pour déterminé l'emplacementdu prochaine ancrage
	private float nav_closer;
	//Enregistre le dernier signe détecté évenement
	private NavEvent nav_current;
	//Si évenement reçus reset le "ancrage"
	private bool nav_check;
	//Définit les ancrages principaux des secondaires
	private int nav_priority;
	//icon pour définir l'ancrage du menu
	public Texture2D nav_focus_icon;
	//fonction de debug pour suivre plus facillement le "ancrage"
	public bool nav_debug_focus;

	//Choisi si il faut repasser en mode navigation en descendant/remontant dans la hierarchie à l'interieur d'un frame
	private float nav_current_direction;
	
	private bool result_bool;
	private int result_int;

	public void Start (){
		// relay points at the last instance started; a later one replaces it.
		Nav_Menu.relay = this;
		
		checkpoints = GameObject.FindGameObjectsWithTag("CheckPoint");
		
		// Restores normal time in case the previous scene left it frozen by a pause or end screen.
		Time.timeScale = 1.0f;
		
		//curseur de la souris a determiner dans l'editor
		if(cursor)
			Screen.showCursor = false;
		else
			Screen.showCursor = true;
		
		//recolte de touches de debug dans pc
		key_controler1 = (KeyCode)System.Enum.Parse(typeof(KeyCode),"357");
		key_controler2 = (KeyCode)System.Enum.Parse(typeof(KeyCode),"377");
		key_controler3 = (KeyCode)System.Enum.Parse(typeof(KeyCode),"397");
		key_controler4 = (KeyCode)System.Enum.Parse(typeof(KeyCode),"417");
	}
	
	public void OpenHelpMove (){
		
	}
    public void OpenHelpCombat (){
	}
    public void OpenHelpBox (){
	}
	
	public void Update (){
		//OUYA START RETOUR MENU
		if(OuyaSDK.IsOUYA() && (Input.GetKeyDown(Input_Relay.key_start[0]) || Input.GetKeyDown(Input_Relay.key_start[1]) || Input.GetKeyDown(Input_Relay.key_start[2]) || Input.GetKeyDown(Input_Relay.key_start[3]))  || (!OuyaSDK.IsOUYA() && (Input.GetKeyDown("escape") || Input.GetKeyDown(key_controler1) || Input.GetKeyDown(key_controler2) || Input.GetKeyDown(key_controler3) || Input.GetKeyDown(key_controler4)))){
			// The Return button with the highest z among objects tagged Button is triggered, so
			// the topmost open menu closes first. A Return at or below -999 is never picked.
			return_but = GameObject.FindGameObjectsWithTag("Button");
			if(return_but.Length != 0){
				//recherche l'option retour la plus présente a l'ecran
				float dernier_z = -999;
				GameObject dernier_return_but = null;
				for (i=0; i<return_but.Length; i++) {
					if(return_but[i].name == "Return"){
						if(return_but[i].transform.position.z > dernier_z){
							dernier_z = return_but[i].transform.position.z;
							dernier_return_but = return_but[i];
						}
					}
				}
				if(dernier_return_but)
					dernier_return_but.SendMessage("Trigger", SendMessageOptions.DontRequireReceiver);
			}
		}
		//RISK NAVIGATION LETHAL !
		if(nav_check){
			//prend en compte le support de la manette xbox pour le menu de navigation
			if(Input_Relay.xbox_controler[0] != 0)
				nav_direction.Set(Input_Relay.horizontal[0], -Input_Relay.vertical[0]);
			
			//evite les navigations alambiquées
			if(nav_dir_pressed && nav_direction.magnitude < 0.4f)
				nav_dir_pressed = false;
			
			//si aucune navigation n'était utilisé et que la direction est au dessus de 0.5
			if(!nav_dir_pressed && nav_direction.magnitude > 0.5f){
				//prend en compte le premier appui de manette pour le declenchement de la premiere option visible
				if(nav_last_focus == new Rect(1,0,0,0) && nav_new_focus == new Rect(1,0,0,0))
					nav_current = NavEvent.next;
				else if(Mathf.Abs(nav_direction.x) > Mathf.Abs(nav_direction.y)){
					if(nav_direction.x > 0)
						nav_current_direction = 1;
					else
						nav_current_direction = -1;
					nav_current = NavEvent.X;
				}
				else {
					if(nav_direction.y > 0)
						nav_current_direction = 1;
					else
						nav_current_direction = -1;
					nav_current = NavEvent.Y;
				}
				nav_dir_pressed = true;
			} else if(Input.GetKeyDown(Input_Relay.key_right[0])){
				nav_current = NavEvent.next;
			} else if(Input.GetKeyDown(Input_Relay.key_left[0])){
				nav_current = NavEvent.before;
			} else if(Input.GetKeyUp(Input_Relay.key_attack[0]) || Input.GetKeyUp(Input_Relay.key_jump[0])){
				nav_current = NavEvent.action;
			} else if(nav_last_focus == new Rect(1,0,0,0) && nav_new_focus == new Rect(1,0,0,0))
				nav_current = NavEvent.next;
			else
				nav_current = NavEvent.nothing;
			
			//ca c'est pour eviter le caca html <- la hierarchie en personnue pas foufou même si ca a le merite d'exister et de montré ma propre incompetence
			nav_last_focus = nav_new_focus;
			nav_priority = Mathf.Max(0, nav_priority - 1);
			// Zero means no candidate yet for the next pass.
			nav_closer = 0;
			nav_check = false;
		}
	}
	
	public void LoadLevel(string level){
		// The load screen prefab reads current_load_level, so both must be set before the scene
		// changes.
		Instantiate(Resources.Load("Prefabs/GUI/load_screen_1"));
		Load_Screen.current_load_level = level;
		Application.LoadLevel("LoadLevelScene");
	}
	
	/// <summary>
	/// String command dispatcher. Each if is tested in turn, and some commands call Consol again.
	/// </summary>
	public void Consol (string comand){
		//teleporteur 
		if (comand == "teleport"){
			// Walks the checkpoints in the order the tag search returned them, wrapping back to 0.
			checkpoints[current_cp].BroadcastMessage("Trigger");
			if(current_cp + 1 < checkpoints.Length)
				current_cp++;
			else
				current_cp =0;
		}
		
		//checkpoint
		if (comand == "checkpoint" && Game.relay.players[0] && !((Character_Control)Game.relay.players[0].GetComponent(typeof(Character_Control))).boss4){
			((Character_Control)Game.relay.players[0].GetComponent(typeof(Character_Control))).Kill();
			// Kills the player to respawn at the checkpoint, then closes the pause menu.
			Consol("pause_off");
		}
		
		//ouvre le menu pause
		if (comand == "pause_on" && !pause_gui){
			// pause_gui doubles as the guard against opening the pause menu twice.
			Time.timeScale = 0;
			
			//désactive l'affiche des codex hors combat
			Game.relay.codex_news_text.enabled = false;
			Game.relay.codex_news_empty.enabled = false;
			
			if(Game.relay.battle)
				pause_gui = (GameObject)Instantiate(Resources.Load("Prefabs/GUI/Pause_Battle"));
			else
				pause_gui = (GameObject)Instantiate(Resources.Load("Prefabs/GUI/Pause"));
			Game.relay.gui_menu.SetActive(false);
			if(Input_Relay.is_touch_control)
				Game.relay.gui_info.SetActive(true);
			else
				Game.relay.gui_info.SetActive(false);
			
			Gui_BoxMenu.relay.Freeze();
			Input_Relay.Freeze();
		}
		
		//détruit le menu pause
		if (comand == "pause_off" && pause_gui){
			Time.timeScale = 1;
			Destroy(pause_gui);
			Game.relay.gui_menu.SetActive(true);
			if(Input_Relay.is_touch_control)
				Game.relay.gui_info.SetActive(false);
			else
				Game.relay.gui_info.SetActive(true);
		}
		
		//configure les touches de controle
		if (comand == "edit_key")
			Instantiate(Resources.Load("Prefabs/GUI/Options"));
		//dans le cas ou la version ouya a eu un problème de protocol
		if (comand == "deleteOuyaPurchase")
			PlayerPrefs.DeleteKey("game_bought");
		
		if (comand == "edit_save")
			Instantiate(Resources.Load("Prefabs/GUI/SaveMenu"));		
		
		//ouvre le menu clasement
		if (comand == "score")
			Instantiate(Resources.Load("Prefabs/GUI/GUI_Score"));
		
		//configure le multijoueur
		if (comand == "edit_multiplayer")
			Instantiate(Resources.Load("Prefabs/GUI/MultiMenu"));
		
		//charge le menu
		if (comand == "menu"){
			// From a battle, the map, the training room or with no level in progress this goes to
			// the main menu; otherwise it goes back to the map.
			if(Game.relay.battle || Application.loadedLevelName == "Atlas map" || Application.loadedLevelName == "salle d'entrainement" || Game.level_in_progress == 0)
				LoadMap("menu");
			else
				LoadMap("Atlas map");
		}
		
        //charge la scene de presentation
        if (comand == "cinematic"){
            cinematic_script.scene_after_cinematic = "menu";
             relay.LoadLevel("cinematique_intro_");
        }
            

		//recomence la map
		if (comand == "reload")
			LoadMap(Application.loadedLevelName);
		
		//fin de la battle
		if (comand == "end_battle" && !pause_gui && Time.timeScale != 0){
			// The pause_gui and timeScale checks keep the progression from being raised twice.
			Time.timeScale = 0;
			
			//active le niveau suivant
			PlayerPrefs.SetInt("game_progression", PlayerPrefs.GetInt("game_progression", 0) + 1);
			pause_gui = (GameObject)Instantiate(Resources.Load("Prefabs/GUI/End_Battle"));
		}
		
		//ouvre le menu codex
		if (comand == "codex_on" && !codex_gui){
			Time.timeScale = 0;
			Game.relay.SetFOV(true);
			
			//désactive l'affiche des codex hors combat
			Game.relay.codex_news_text.enabled = false;
			Game.relay.codex_news_empty.enabled = false;
			
			// The codex replaces the pause menu. codex_off reopens it through pause_on, whose
			// guard passes because pause_gui was destroyed.
			Destroy(pause_gui);
			codex_gui = (GameObject)Instantiate(Resources.Load("Prefabs/GUI/Codex"));
		}
		
		//détruit le menu copdex
		if (comand == "codex_off" && codex_gui){
			Game.relay.SetFOV(false);
			Destroy(codex_gui);
			Consol("pause_on");
		}
		
		//quitte le niveau
		if (comand == "quit")
			Application.Quit();
		
		//enregistre le temps de la map en mode chrono
		if (comand == "end_chrono" && !pause_gui && Time.timeScale != 0){
			Time.timeScale = 0;
			// The chrono end screen shows only when SaveTime returns false; otherwise the map
			// loads at once.
			if(Game.relay.mode_chrono && !Game.relay.SaveTime())
				pause_gui = (GameObject)Instantiate(Resources.Load("Prefabs/GUI/End_Chrono"));
			else
				LoadMap("Atlas map");
		}
		
		if (comand == "retry"){
			Game.relay.ReloadBoxs();
			LoadMap(Application.loadedLevelName);
		}
		
		//lance l'écran de financement
		if (comand == "donation")
			Application.OpenURL("http://studio.example/archives/soutien/index.html");
		
		//CHEAT !
		for (i=0; i<12; i++) {
		//prend en compte les cheats des box
		if (comand == "C"+i)
			if(!Game.box_cheat[i]){
				if(i == 6)
					Game.boxs[6] = 3;
				else if(i == 9)
					Game.boxs[9] = 100;
				else
					Game.boxs[i] = 5;
				((Character_Control)Game.relay.players[0].GetComponent(typeof(Character_Control))).BoxIconUpdate();
				Game.box_cheat[i] = true;
				CheatInfo("Box cheat activated");
			} else{
				Game.box_cheat[i] = false;
				CheatInfo("Box cheat Disabled");
			}
		}
		
		//prend en compte le mode dieu des tod
		if (comand == "Cgod")
			if(!Game.god_tod){
				Game.god_tod = true;
				CheatInfo("Cheater !");
			} else {
				Game.god_tod = false;
				CheatInfo("Fat cheat Disabled");
			}
		
		//prend en compte le mode dieu mechant
		if (comand == "Chard")
			if(!Game.god_poulpe){
				Game.god_poulpe = true;
				CheatInfo("Goodluck !");
			} else {
				Game.god_poulpe = false;
				CheatInfo("hardcore Mod disabled");
			}
		
		//prend en compte le mode infini abusé
		if (comand == "infinitewave")
			if(!Game.infinite_waves){
				Game.infinite_waves = true;
				CheatInfo("Lag !");
			} else {
				Game.infinite_waves = false;
				CheatInfo("haaaaaaaaa !");
			}
		
	}
	
	//permet de crée une ligne d'info de cheat
	public void CheatInfo (string cheat_info_text){
		//on supprime le dernier info de cheat pour éviter la confusion
		if(last_cheat_info)
			Destroy(last_cheat_info.gameObject);
		
		//creation de la ligne d'info de cheat
		last_cheat_info = ((GameObject)Instantiate(Resources.Load("Prefabs/GUI/cheat_info"))).guiText;
		last_cheat_info.text = cheat_info_text;
	}
	
	public void OnGUI (){
		//curseur de la souris !
		if(cursor)
			GUI.DrawTexture(new Rect(Event.current.mousePosition.x-cursorSizeX*0.5f, Event.current.mousePosition.y-cursorSizeY*0.5f, cursorSizeX, cursorSizeY), cursor);
	}
	
	/// <summary>
	/// Every map change saves first, reload and retry included.
	/// </summary>
	public void LoadMap (string map_name){
		// enregistre la partie
		Game.relay.SaveGame();
		relay.LoadLevel(map_name);
	}
	
	//fonction de navigation pour menu
	public bool NavControl (Rect pose, NavControlType nav_type) => NavControl(pose, nav_type, true);
	/// <summary>
	/// Called for each entry on each GUI pass. It returns true only on the pass where the action
	/// lands on the focused entry. The candidate stays in nav_new_focus until Update commits it.
	/// </summary>
	public bool NavControl (Rect pose, NavControlType nav_type, bool nav_focus_center){
		result_bool = false;
		Vector2 pos = new Vector2();
		Vector2 last_pos = new Vector2();
		float x = 0;
		float a = 0;
		float b = 0;
		if(nav_focus_center){
		 	pos = pose.center;
			last_pos = nav_last_focus.center;
		}
		else{
			pos = new Vector2(pose.xMin, pose.yMin);
			last_pos = new Vector2(nav_last_focus.xMin, nav_last_focus.yMin);
		}
		
		//regarde si c'est une option secondaire
		if(nav_priority < 3 && nav_type != NavControlType.secondary || nav_priority == 0 && nav_type == NavControlType.secondary){
			//regarde si c'est une option principale
			if(nav_type == NavControlType.button)
				nav_priority = 2;
			
			//regarde si c'est une navigation par fleche suivant horizontale
			if(nav_current == NavEvent.next && pose.xMin > nav_last_focus.xMin){
				if(nav_new_focus.xMin == nav_last_focus.xMin || pose.xMin < nav_new_focus.xMin)
					nav_new_focus = pose;
			}
			//regarde si c'est une navigation par fleche sens inverse de l'horizontale
			else if(nav_current == NavEvent.before && pose.xMin < nav_last_focus.xMin){
				if(nav_new_focus.xMin == nav_last_focus.xMin || pose.xMin > nav_new_focus.xMin)
					nav_new_focus = pose;
			}
			//regarde si il est possible de traverser toute les options par un raytrac 2D
			else if(nav_current == NavEvent.direction){
				if(Vector2.Angle(pose.center - nav_last_focus.center, nav_direction) < 90){
					// Distance weighted by angle, with a floor of 25 degrees, so entries nearly in
					// line compare by distance alone.
					x = Vector2.Distance(nav_last_focus.center, pose.center) * Mathf.Max(25, Vector2.Angle(pose.center - nav_last_focus.center, nav_direction));
					if(nav_closer == 0 || x < nav_closer){
						nav_new_focus = pose;
						nav_closer = x;
					}
				}
			}
			//regarde si il est possible de traverser toute les options par un raytrac en X
			else if(nav_current == NavEvent.X){
				// The distance along the axis must exceed half the cross offset. Score is along +
				// 4 × cross: along 100 and cross 20 give 100 + 80 = 180.
				x = (pos.x - last_pos.x) * nav_current_direction;
				b = Mathf.Abs(pos.y - last_pos.y) * 0.5f;
				if(x > b){
					x = Mathf.Max(0, x + b * 8);
					if(nav_closer == 0 || x < nav_closer){
						nav_new_focus = pose;
						nav_closer = x;
					}
				}
			}
			//regarde si il est possible de traverser toute les options par un raytrac en Y
			else if(nav_current == NavEvent.Y){
				b = (pos.y - last_pos.y) * nav_current_direction;
				a = Mathf.Abs(pos.x - last_pos.x) * 0.5f;
				if(b > a){
					x = Mathf.Max(0, b + a * 8);
					if(nav_closer == 0 || x < nav_closer){
						nav_new_focus = pose;
						nav_closer = x;
					}
				}
			}
			//regarde si c'est l'action d'appui sur l'ancrage
			else if(nav_current == NavEvent.action && nav_last_focus == pose){
				nav_current = NavEvent.nothing;
				result_bool = true;
				// menu quit
				if(nav_type == NavControlType.quit){
					// Quitting resets the focus to the no-focus marker.
					nav_new_focus = new Rect(1,0,0,0);
					nav_last_focus = new Rect(1,0,0,0);
				}
				// Blocks entries for two frames so one press cannot activate twice.
				nav_priority = 4;
			}
			//dessine l'ancrage
			if(nav_last_focus == pose || nav_debug_focus)
				GUI.DrawTexture(pose, nav_focus_icon);
		}
		nav_check = true;
		return result_bool;
	}
	//Créé un menu binaire de navigation
	public int NavSelect (Rect pose_, int current_value, int button_number, bool horizontal){
		// Splits the rect into equal slots (width 300 with 3 buttons gives 100 each). Returns the
		// slot activated, else current_value.
		result_int = current_value;
		if(nav_priority < 3){
			nav_priority = 2;
			Rect selection = new Rect();
			for (i=0; i<button_number; i++) {
				var size = 1f;
				if(horizontal){
					size = pose_.width / button_number;
					selection = new Rect(pose_.xMin + size * i, pose_.yMin, size, pose_.height);
				} else{
					size = pose_.height / button_number;
					selection = new Rect(pose_.xMin, pose_.yMin + size * i, pose_.width, size);
				}
				if(NavControl(selection, NavControlType.button)){
					result_int = i;
					nav_new_focus = selection;
				}
			}
		}
		nav_check = true;
		return result_int;
	}
}
