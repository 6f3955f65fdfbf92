/*
 * Draws and runs an in-game options panel with Unity's immediate-mode GUI, covering graphics
 * settings, audio and language, and per-player key and controller bindings, with most choices
 * written to PlayerPrefs. Start copies the current screen, quality, audio and saved preferences
 * into the selection fields, then calls translate to fill the localized labels. OnGUI redraws
 * every frame and shows either the active tab or one modal state: intuitive info, intuitive-off
 * confirmation, key prompt or controller prompt. Update does the actual key and controller capture
 * for the prompts that OnGUI opens, and the wait_for_* flags are the state the two share. Closing
 * the panel saves the audio and resolution values and destroys the panel's own GameObject.
 */
using UnityEngine;

[System.Serializable]
public class GuiOption_v2 : MonoBehaviour {

    /// <summary>
    /// Refills every localized label from Language_Manager, and is called again after a language
    /// button is pressed. txt_active_int is recomputed here from Input_Relay.is_intuitive_mod so
    /// the intuitive button shows the right on/off word.
    /// </summary>
    public void translate () {
        retour.text = Language_Manager.GetTranslation("{$MENU23}");
	intuitive_but.text = Language_Manager.GetTranslation("{$INTUIT}");
	// Index 1 is the "on" word and index 0 the "off" word; OnGUI picks one with txt_active_int and
	// appends it to the intuitive button text.
	txt_active[1]= Language_Manager.GetTranslation("{$MENU18}");
	txt_active[0]= Language_Manager.GetTranslation("{$MENU17}");
	confirm_text.text= Language_Manager.GetTranslation("{$INTEXT}");
	confirm.text= Language_Manager.GetTranslation("{$INTCON}");
	cancel.text= Language_Manager.GetTranslation("{$INTCAN}");
	intuitive_info_text.text= Language_Manager.GetTranslation("{$INTINFO}");
	
	if(Input_Relay.is_intuitive_mod)
		txt_active_int = 1;
	else
		txt_active_int = 0;
	
	
	// A sound label with an empty code keeps the text set in the inspector. Otherwise the code is
	// wrapped as "{$CODE}" to form the translation key.
	for(i=0; i<sound_label.Length;i++){
		if(!string.IsNullOrEmpty(sound_label[i].code))
            		sound_label[i].text = Language_Manager.GetTranslation("{$" + sound_label[i].code + "}");
	}

    }

    /// <summary>
    /// i is a shared loop counter used by several methods. InputConflict declares its own local i
    /// so that its call to Update_input_button, which loops on this field, cannot disturb its outer
    /// loop.
    /// </summary>
    int i,y;

    public TextureToDraw[] texture_foreground;
    public TextureToDraw[] texture_superior;

    public Button fr_box;
    public Button eng_box;

    /// <summary>
    /// Foreground textures are drawn before the audio tab's controls and superior textures after
    /// them, so they sit under and over those controls.
    /// </summary>
    public TextureToDraw[] sound_texture_foreground;
    public TextureToDraw[] sound_texture_superior;
    
    public Label[] sound_label;
    /// <summary>
    /// Indexed 0, 1 and 2 for the master, music and voice sliders. sound_more and sound_less use
    /// the same order for their step buttons.
    /// </summary>
    public Rect[] sound_slider;
    
    public Button[] sound_more;
    public Button[] sound_less;
    
    
    public Button intuitive_but;

    public string[] txt_active = {" ", " "};
    public int txt_active_int;
    
    

    public Button retour;
    
    public Texture2D icon_sound;
    public Texture2D icon_moss_on;
    public Texture2D icon_moss_mid;
    public Texture2D icon_moss_off;
    public Texture2D icon_control;
    public Texture2D icon_screen;
    public Texture2D icon_key;
    public Texture2D icon_mouse;

    public  GUISkin skin;

    /// <summary>
    /// wait_for_key and wait_for_controler are set by OnGUI buttons and cleared by Update once a
    /// key or controller is captured. While either is set, OnGUI hides the tabs.
    /// </summary>
    bool wait_for_key;
    bool wait_for_controler;
    bool controler_enable;
    /// <summary>
    /// Set together with wait_for_key on each bind click. Update clears it only once mouse 0 is no
    /// longer held, and key scanning and the prompt box both wait for that.
    /// </summary>
    bool debug_mouse0;

    Nav_Menu nav_menu;

    Vector2 scroll_general = Vector2.zero;

    string[] select_tab = {"Graphisme", "Audio", "Contrôles"};
    int select_tab_current;

    string[] select_player = { "Contrôles joueur 1", "Contrôles joueur 2", "Contrôles joueur 3", "Contrôles joueur 4" };
    int select_player_current;
    /// <summary>
    /// Starts at -1, which never equals a grid index, so the first frame of the controls tab always
    /// loads the bindings of the selected player.
    /// </summary>
    int player_current = -1;

    float slider_volume = 0.3f;
    float slider_music_volume = 0.3f;
    float slider_voice_volume = 0.3f;


    /// <summary>
    /// Fixed label prefixes that never change. input_list_current holds each prefix followed by the
    /// bound key name or "NONE".
    /// </summary>
    string[] input_list = {"Droite : ", 
                        "Gauche : ", 
                        "Saut : ", 
                        "Attaque : ", 
                        "Défense : ", 
                        "Créer Box : ",
                        "Menu Box : ",
                        "Aspirer : "};
    string[] input_list_current = {"Droite : ", 
                        "Gauche : ", 
                        "Saut : ", 
                        "Attaque : ", 
                        "Défense : ", 
                        "Créer Box : ",
                        "Menu Box : ",
                        "Aspirer : "};
    /// <summary>
    /// Action names used to build PlayerPrefs keys of the form
    /// "key_&lt;action&gt;_p&lt;player&gt;"; for example, jump for player index 1 is stored under
    /// "key_jump_p1". The order matches input_list and input_current.
    /// </summary>
    string[] key_list = {"right", 
                        "left", 
                        "jump", 
                        "attack", 
                        "parry", 
                        "box",
                        "box_menu",
                        "aspire"};

    int input_current;

    Vector2 scroll_control = Vector2.zero;

    string controler = "";

    Vector2 scroll_resolution = Vector2.zero;

    int selectresolution_current;
    /// <summary>
    /// Placeholder entries that Start replaces with "WxH" strings when the screen reports more than
    /// one resolution.
    /// </summary>
    string[] selectresolution = {"Grid 1", "Grid 2", "Grid 3", "Grid 4","Grid 4","Grid 4","Grid 4","Grid 4","Grid 4","Grid 4"};
    Resolution[] resolutions;
    int resolution; 

    int select_full_screen_current;
    string[] select_full_screen = {"Non", "Oui"};

    int select_quality_current;
    string[] select_quality = {"Grid 1", "Grid 2", "Grid 3"};

    int select_mousse_current;
    string[] select_mousse = {"Désactivée", "Performance", "Qualité"};

    /// <summary>
    /// The vegetation option last applied. It starts at 0, so a saved moss setting of 1 or 2 is
    /// applied on the first graphics-tab frame where the quality level is above 1.
    /// </summary>
    int current_vegetation;

    public HelpButton[] help_button;
    public HelpButton[] help_button_audio;
    public HelpButton[] help_button_controls;
    /// <summary>
    /// The help bubble currently open. OnGUI draws it at helper_rect until Time.time passes
    /// helper_time, whatever state the panel is in.
    /// </summary>
    HelpButton current_helper;
    float helper_time;
    Rect helper_rect;

    /// <summary>
    /// Open while the player is asked to confirm turning intuitive mode off. confirm_timer is the
    /// Time.time at which the dialog closes by itself.
    /// </summary>
    bool wait_for_confirm;
    float confirm_timer;

    public Button confirm_text;
    public Button confirm;
    public Button cancel;

    public Button intuitive_info;
    public Button intuitive_info_text;
    public bool intuitive_info_is_active;
    

    bool is_tablette;

    float transition_time;

    /// <summary>
    /// Used by Update when scanning key codes. The four key_controler fields are matched in Update
    /// to controller slots 1 to 4.
    /// </summary>
    KeyCode current_key;
    KeyCode key_controler1;
    KeyCode key_controler2;
    KeyCode key_controler3;
    KeyCode key_controler4;
    int key_i;

    // Use this for initialization
    public void Start () {
        // Nav_Menu is read from the main camera. OnGUI calls it on every control, so a main camera
        // carrying that component is needed before the first OnGUI.
        nav_menu = (Nav_Menu)Camera.main.GetComponent(typeof(Nav_Menu));

        // The key codes are parsed from their numeric values. Update checks each with GetKey to
        // know which controller slot was pressed.
        key_controler1 = (KeyCode)System.Enum.Parse(typeof(KeyCode), "357");
        key_controler2 = (KeyCode)System.Enum.Parse(typeof(KeyCode), "377");
        key_controler3 = (KeyCode)System.Enum.Parse(typeof(KeyCode), "397");
        key_controler4 = (KeyCode)System.Enum.Parse(typeof(KeyCode), "417");

        select_quality_current = QualitySettings.GetQualityLevel();

        if (Screen.fullScreen)
            select_full_screen_current = 1;
        else
            select_full_screen_current = 0;

        // With no saved value, select_mousse_current stays 0.
        if (PlayerPrefs.HasKey("moss_quality"))
            select_mousse_current = PlayerPrefs.GetInt("moss_quality");


	// The else binds to the inner if, so with no saved "intuitive" key
	// Input_Relay.is_intuitive_mod is left as it is.
	if(PlayerPrefs.HasKey("intuitive"))
		if( PlayerPrefs.GetInt("intuitive") != 0 )
			Input_Relay.is_intuitive_mod = true;
		else
			Input_Relay.is_intuitive_mod = false;


        // With only one listed resolution the picker keeps its placeholder labels and resolutions
        // stays null; the Length check in OnGUI makes sure it is never indexed then.
        if (Screen.resolutions.Length != 1) {
            resolutions = Screen.resolutions;
            selectresolution = new string[resolutions.Length];

            for (i = 0; i < resolutions.Length; i++) {
                // The entry that matches the current resolution sets both selectresolution_current
                // and resolution, so OnGUI sees no change and does not call SetResolution on the
                // first frame.
                selectresolution[i] = resolutions[i].width + "x" + resolutions[i].height;
                if (resolutions[i].width == Screen.currentResolution.width && resolutions[i].height == Screen.currentResolution.height) {
                    selectresolution_current = i;
                    resolution = i;
                }
            }
        }

        // Called before reading Game.music_volume and Game.voice_volume so the sliders start from
        // the initialized values.
        Game.SoundInitialize();

        slider_volume = AudioListener.volume;
        slider_music_volume = Game.music_volume;
        slider_voice_volume = Game.voice_volume;

        // With time running, the panel slides in from transition_time. With time stopped,
        // transition_time is 0, so the elapsed value is the game time so far and the slide is
        // complete once a second or more has passed.
        if (Time.timeScale != 0)
            transition_time = Time.time;
        else
            transition_time = 0;

        is_tablette = true;
        // Start always opens the audio tab. OnGUI draws no control that changes
        // select_tab_current.
        select_tab_current = 1;
	
	
	// Runs last because it reads Input_Relay.is_intuitive_mod, which is loaded from PlayerPrefs
	// above.
	translate();
    }

    public void OnGUI()
    {

        GUI.skin = skin;

        // Lerp clamps its third argument to 0..1, so the view slides up from y = 800 to 0 over one
        // second; after 0.5 s it is at y = 400. The content area is a fixed 800x600.
        scroll_general = GUI.BeginScrollView(new Rect(0, Mathf.Lerp(800, 0, Time.time - transition_time), Screen.width, Screen.height), scroll_general, new Rect(0, 0, 800, 600));

        // Centres the 800x600 layout. On a 1280x720 screen it starts at (240, 60), and on a screen
        // smaller than 800x600 it starts at 0.
        Rect rect_scroll = new Rect(Mathf.Max(0, Screen.width - 800) * 0.5f,
                    Mathf.Max(0, Screen.height - 600) * 0.5f,
                    800,
                    600);

        GUI.Box(new Rect(0, 0, Screen.width, Screen.height), " ");

        GUI.BeginGroup(rect_scroll);


        GUI.Label(new Rect(20, 20, 200, 70), "Options");


        // Tabs and the close button are drawn only when no modal state is active. The else-if
        // chain below shows the first active modal in a fixed order.
        if (!(wait_for_key || wait_for_controler || wait_for_confirm || intuitive_info_is_active))
        {
            if (select_tab_current == 0)
            {

                GUI.Box(new Rect(500, 310, 250, 250), "Résolution");
                // Each resolution row is 50 pixels tall, so five resolutions make 250 pixels of
                // content in a 190-pixel view and the list scrolls.
                scroll_resolution = GUI.BeginScrollView(new Rect(510, 360, 230, 190), scroll_resolution, new Rect(0, 0, 210, 50 * selectresolution.Length));
                selectresolution_current = GUI.SelectionGrid(new Rect(0, 0, 210, 50 * selectresolution.Length), selectresolution_current, selectresolution, 1);
                // The Length check keeps resolutions, which stays null with a single listed
                // resolution, from being indexed here.
                if (Screen.resolutions.Length != 1 && selectresolution_current != resolution)
                {
                    resolution = selectresolution_current;
                    Screen.SetResolution(resolutions[resolution].width, resolutions[resolution].height, Screen.fullScreen);

                }
                GUI.EndScrollView();
                nav_menu.NavControl(new Rect(500, 310, 250, 250), NavControlType.quit);



                GUI.Box(new Rect(20, 130, 440, 170), "Qualité graphique");
                // The grid is drawn with QualitySettings.names and the Nav_Menu result overrides
                // it in the same frame. A change is applied at once with expensive changes
                // allowed.
                select_quality_current = GUI.SelectionGrid(new Rect(30, 180, 420, 110), select_quality_current, QualitySettings.names, QualitySettings.names.Length);
                select_quality_current = nav_menu.NavSelect(new Rect(30, 180, 420, 110), select_quality_current, QualitySettings.names.Length, true);
                if (select_quality_current != QualitySettings.GetQualityLevel())
                    QualitySettings.SetQualityLevel(select_quality_current, true);

                // Vegetation options appear only above quality level 1. Otherwise a disabled box
                // is shown and the last applied vegetation values stay in effect.
                if (QualitySettings.GetQualityLevel() > 1)
                {
                    GUI.Box(new Rect(70, 330, 350, 170), "Végétation");
                    select_mousse_current = GUI.SelectionGrid(new Rect(80, 380, 330, 110), select_mousse_current, select_mousse, 3);
                    select_mousse_current = nav_menu.NavSelect(new Rect(80, 380, 330, 110), select_mousse_current, select_mousse.Length, true);
                    if (select_mousse_current != current_vegetation)
                    {
                        current_vegetation = select_mousse_current;
                        // Mapping: 0 turns moss off with lod_quality -16, 1 turns moss on with
                        // lod_quality -16, and 2 turns moss on with lod_quality 0. Each choice is
                        // also saved as moss_quality for Start to read back.
                        if (select_mousse_current == 0)
                        {
                            Game.lod_quality = -16;
                            Game.moss = false;
                            PlayerPrefs.SetInt("moss_quality", 0);
                        }
                        else if (select_mousse_current == 1)
                        {
                            Game.lod_quality = -16;
                            Game.moss = true;
                            PlayerPrefs.SetInt("moss_quality", 1);
                        }
                        else
                        {
                            Game.lod_quality = 0;
                            Game.moss = true;
                            PlayerPrefs.SetInt("moss_quality", 2);
                        }

                    }
                }
                else
                    GUI.Box(new Rect(70, 330, 350, 170), "Végétations Off");

                GUI.Box(new Rect(500, 130, 250, 150), "Plein écran");
                select_full_screen_current = GUI.SelectionGrid(new Rect(510, 180, 230, 90), select_full_screen_current, select_full_screen, 2);
                select_full_screen_current = nav_menu.NavSelect(new Rect(510, 180, 230, 90), select_full_screen_current, select_full_screen.Length, true);

                // Screen.fullScreen is written only when it differs from the selection, so it is
                // not set again on every frame.
                if (select_full_screen_current == 0 && Screen.fullScreen)
                    Screen.fullScreen = false;
                else if (select_full_screen_current == 1 && !Screen.fullScreen)
                    Screen.fullScreen = true;



                for (i = 0; i < help_button.Length; i++)
                {
                    // The help buttons are 60x60 and centred on each HelpButton position, hence
                    // the -30 offsets.
                    if (GUI.Button(new Rect(help_button[i].position.x - 30, help_button[i].position.y - 30, 60, 60), "?", skin.GetStyle("help")))
                    {
                        current_helper = help_button[i];
                        helper_rect = Game.HelpDialog(current_helper);

                        // Shows the bubble for a quarter second per character, with a minimum of 4
                        // s; 40 characters give 10 s and 8 characters give 4 s.
                        helper_time = Time.time + Mathf.Max(4, current_helper.text.Length * 0.25f);
                    }
                }


            }
            else if (select_tab_current == 1)
            {
                for (i = 0; i < sound_texture_foreground.Length; i++)
                    GUI.DrawTexture(sound_texture_foreground[i].position, sound_texture_foreground[i].tex);

		
		// Master volume ranges from 0 to 1 in 0.05 steps, so 20 presses of "more" take it from 0
		// to 1. The more/less pair is exclusive with else, so at most one step is applied per
		// frame.
		slider_volume = GUI.HorizontalSlider(sound_slider[0], slider_volume, 0.0f, 1.0f);
                if (GUI.Button(sound_more[0].rect_position, "", skin.customStyles[sound_more[0].customStyles_number]) || nav_menu.NavControl(sound_more[0].rect_position, NavControlType.button))
                    slider_volume = slider_volume + 0.05f;
                else if (GUI.Button(sound_less[0].rect_position, "", skin.customStyles[sound_less[0].customStyles_number]) || nav_menu.NavControl(sound_less[0].rect_position, NavControlType.button))
                    slider_volume = slider_volume - 0.05f;


		
		// Music and voice sliders run from 0 to 0.2, with buttons stepping by 0.01, so 20 presses
		// cover the full range.
		slider_music_volume = GUI.HorizontalSlider(sound_slider[1], slider_music_volume, 0.0f, 0.2f);
                if (GUI.Button(sound_more[1].rect_position, "", skin.customStyles[sound_more[1].customStyles_number]) || nav_menu.NavControl(sound_more[1].rect_position, NavControlType.button))
                    slider_music_volume = slider_music_volume + 0.01f;
                else if (GUI.Button(sound_less[1].rect_position, "", skin.customStyles[sound_less[1].customStyles_number]) || nav_menu.NavControl(sound_less[1].rect_position, NavControlType.button))
                    slider_music_volume = slider_music_volume - 0.01f;


		slider_voice_volume = GUI.HorizontalSlider(sound_slider[2], slider_voice_volume, 0.0f, 0.2f);
                if (GUI.Button(sound_more[2].rect_position, "", skin.customStyles[sound_more[2].customStyles_number]) || nav_menu.NavControl(sound_more[2].rect_position, NavControlType.button))
                    slider_voice_volume = slider_voice_volume + 0.01f;
                else if (GUI.Button(sound_less[2].rect_position, "", skin.customStyles[sound_less[2].customStyles_number]) || nav_menu.NavControl(sound_less[2].rect_position, NavControlType.button))
                    slider_voice_volume = slider_voice_volume - 0.01f;

		

                // The slider values are pushed out every frame the audio tab is shown; they are
                // saved to PlayerPrefs only when the panel closes.
                Game.music_volume = slider_music_volume;
                Game.voice_volume = slider_voice_volume;


                AudioListener.volume = slider_volume;

                // Language and intuitive-mode controls are drawn only while time is running.
                if (Time.timeScale > 0)
                {

                    if (GUI.Button(eng_box.rect_position, eng_box.text, skin.customStyles[eng_box.customStyles_number]) || nav_menu.NavControl(eng_box.rect_position, NavControlType.button))
                    {
                        // The language is stored as "English" or "French". The two language groups
                        // are switched only when both exist, and translate then refreshes every
                        // label.
                        Language_Manager.current_language = "English";
                        PlayerPrefs.SetString("language", "English");
                        if(Language_Group.fr_group != null && Language_Group.eng_group != null){
			    Language_Group.fr_group.SetActive(false);
			    Language_Group.eng_group.SetActive(true);
			}	
			translate();
                    }

                    if (GUI.Button(fr_box.rect_position, fr_box.text, skin.customStyles[fr_box.customStyles_number]) || nav_menu.NavControl(fr_box.rect_position, NavControlType.button))
                    {
                        Language_Manager.current_language = "French";
                        PlayerPrefs.SetString("language", "French");
			if(Language_Group.fr_group != null && Language_Group.eng_group != null){
			    Language_Group.fr_group.SetActive(true);
			    Language_Group.eng_group.SetActive(false);
			}
			translate();
                    }
		    
		    
		    // Turning intuitive mode on takes effect and is saved at once. Turning it off only
		    // opens a confirmation dialog that closes by itself after 15 s.
		    if (GUI.Button(intuitive_but.rect_position, intuitive_but.text + " "+ txt_active[txt_active_int], skin.customStyles[intuitive_but.customStyles_number]) || nav_menu.NavControl(intuitive_but.rect_position, NavControlType.button))
		    	if(Input_Relay.is_intuitive_mod){
				confirm_timer = Time.time + 15;
                		wait_for_confirm = true;
		    	}else{
				Input_Relay.is_intuitive_mod = true;
			    	txt_active_int =1;
				PlayerPrefs.SetInt("intuitive", 1);
			}
			
		    // While the info text is shown, OnGUI skips the tabs until any key is pressed.
		    if (GUI.Button(intuitive_info.rect_position, intuitive_info.text, skin.customStyles[intuitive_info.customStyles_number]) || nav_menu.NavControl(intuitive_info.rect_position, NavControlType.button))
                	intuitive_info_is_active = true;
		    
		    
		    
		    
                }

                for (i = 0; i < sound_texture_superior.Length; i++)
                    GUI.DrawTexture(sound_texture_superior[i].position, sound_texture_superior[i].tex);
		
		for(i=0; i<sound_label.Length;i++){
			// customStyles_number 0 means the skin's default label style; any other value indexes
			// skin.customStyles.
			if(sound_label[i].customStyles_number==0)
            			GUI.Label(sound_label[i].position, sound_label[i].text);
			else
            			GUI.Label(sound_label[i].position, sound_label[i].text, skin.customStyles[sound_label[i].customStyles_number]);
		}

                for (i = 0; i < help_button_audio.Length; i++)
                {
                    if (GUI.Button(new Rect(help_button_audio[i].position.x - 30, help_button_audio[i].position.y - 30, 60, 60), "?", skin.GetStyle("help")))
                    {
                        current_helper = help_button_audio[i];
                        helper_rect = Game.HelpDialog(current_helper);

                        helper_time = Time.time + Mathf.Max(4, current_helper.text.Length * 0.25f);
                    }
                }

            }
            else if (select_tab_current == 2)
            {
                // select_player_current is a 0-based index (0 to 3) used in every "_p" PlayerPrefs
                // suffix, although the labels number players from 1.
                select_player_current = GUI.SelectionGrid(new Rect(20 , 110, 760, 70), select_player_current, select_player, 4);
                select_player_current = nav_menu.NavSelect(new Rect(20, 110, 760, 70), select_player_current, select_player.Length, true);

                // When the player changes, the controller caption and all key labels are reloaded
                // from PlayerPrefs for the newly selected player.
                if (select_player_current != player_current)
                {
                    player_current = select_player_current;
                    Update_input_button();
                }

                
                    // Key bind buttons appear only while the selected player has no controller
                    // assigned. A controller assignment shows a single button that removes it.
                    if (!controler_enable)
                    {
                        // Each bind button sets input_current to its slot in key_list and starts a
                        // key prompt, with debug_mouse0 set so the click itself is not taken as
                        // the key.
                        if (GUI.Button(new Rect(360, 370, 280, 50), input_list_current[0]) || nav_menu.NavControl(new Rect(360, 370, 280, 50), NavControlType.button))
                        {
                            input_current = 0;
                            wait_for_key = true;
                            debug_mouse0 = true;
                        }
                        if (GUI.Button(new Rect(50, 370, 280, 50), input_list_current[1]) || nav_menu.NavControl(new Rect(50, 370, 280, 50), NavControlType.button))
                        {
                            input_current = 1;
                            wait_for_key = true;
                            debug_mouse0 = true;
                        }

                        if (GUI.Button(new Rect(200, 280, 280, 50), input_list_current[2]) || nav_menu.NavControl(new Rect(200, 280, 280, 50), NavControlType.button))
                        {
                            input_current = 2;
                            wait_for_key = true;
                            debug_mouse0 = true;
                        }
                        if (GUI.Button(new Rect(500, 210, 280, 50), input_list_current[3]) || nav_menu.NavControl(new Rect(500, 210, 280, 50), NavControlType.button))
                        {
                            input_current = 3;
                            wait_for_key = true;
                            debug_mouse0 = true;
                        }
                        if (GUI.Button(new Rect(500, 300, 280, 50), input_list_current[4]) || nav_menu.NavControl(new Rect(500, 300, 280, 50), NavControlType.button))
                        {
                            input_current = 4;
                            wait_for_key = true;
                            debug_mouse0 = true;
                        }

                        // Only player index 0 gets the box and box-menu bindings. Slot 7,
                        // "aspire", has no button here, although Update_input_button still fills
                        // its label.
                        if (select_player_current == 0)
                        {
                            if (GUI.Button(new Rect(150, 450, 280, 50), input_list_current[5]) || nav_menu.NavControl(new Rect(150, 450, 280, 50), NavControlType.button))
                            {
                                input_current = 5;
                                wait_for_key = true;
                                debug_mouse0 = true;
                            }


                            //INPUT BOX MENU\\
                            if (GUI.Button(new Rect(480, 450, 280, 50), input_list_current[6]) || nav_menu.NavControl(new Rect(480, 450, 280, 50), NavControlType.button))
                            {
                                input_current = 6;
                                wait_for_key = true;
                                debug_mouse0 = true;
                            }
                        }
                    }
                    else
                    {
                        if (GUI.Button(new Rect(500, 210, 280, 50), "Désactiver Manette Xbox 360") || nav_menu.NavControl(new Rect(500, 210, 280, 50), NavControlType.button))
                        {
                            // Removing the saved controller and setting Input_Relay.need_update
                            // lets Input_Relay pick up the change.
                            PlayerPrefs.DeleteKey("xbox_controler_p" + select_player_current);
                            controler = "Activer manette xbox360";
                            Input_Relay.need_update = true;
                            controler_enable = false;
                        }
                    }
                    // Opens the controller prompt. Update then assigns the slot whose key is
                    // pressed, or clears the assignment on any other key.
                    if (GUI.Button(new Rect(20, 210, 280, 50), controler) || nav_menu.NavControl(new Rect(20, 210, 280, 50), NavControlType.button))
                        wait_for_controler = true;

                    for (i = 0; i < help_button_controls.Length; i++)
                    {
                        if (GUI.Button(new Rect(help_button_controls[i].position.x - 30, help_button_controls[i].position.y - 30, 60, 60), "?", skin.GetStyle("help")))
                        {
                            current_helper = help_button_controls[i];
                            helper_rect = Game.HelpDialog(current_helper);

                            helper_time = Time.time + Mathf.Max(4, current_helper.text.Length * 0.25f);

                        }
                    }
                

            }
            
            // Escape also closes the menu, but Update clears a key prompt on escape's release, when
            // escape is no longer held here, so a single escape during a prompt does not close the
            // menu.
            if ((GUI.Button(retour.rect_position, retour.text, skin.customStyles[retour.customStyles_number]) || Input.GetKey("escape") || (Input_Relay.xbox_controler[0] > 0 && Input.GetKey(Input_Relay.key_parry[0])) || nav_menu.NavControl(retour.rect_position, NavControlType.quit)))
            {
                // Stores the index into Screen.resolutions, not the width and height.
                PlayerPrefs.SetInt("resolution", resolution);

                PlayerPrefs.SetFloat("sound_volume", AudioListener.volume);
                PlayerPrefs.SetFloat("music_volume", Game.music_volume);
                PlayerPrefs.SetFloat("voice_volume", Game.voice_volume);

                // Saved after the four values above are set, so they are written to disk now.
                PlayerPrefs.Save();

                // Closing destroys the panel's whole GameObject, so any reopening must create it
                // again.
                Destroy(gameObject);

            }


        }
        else if (intuitive_info_is_active)
        {
            
            GUI.Box(intuitive_info_text.rect_position, intuitive_info_text.text, skin.customStyles[intuitive_info_text.customStyles_number]);
            // Any key press closes the info box, and the tabs return on the next OnGUI.
            if (Input.anyKeyDown)
                intuitive_info_is_active = false;
            
        }
        else if (wait_for_confirm)
        {

            GUI.Box(confirm_text.rect_position, confirm_text.text, skin.customStyles[confirm_text.customStyles_number]);

            // Confirm turns intuitive mode off, updates the button word and saves 0 under
            // "intuitive".
            if (GUI.Button(confirm.rect_position, confirm.text, skin.customStyles[confirm.customStyles_number]) || nav_menu.NavControl(confirm.rect_position, NavControlType.button))
            {
                wait_for_confirm = false;
                Input_Relay.is_intuitive_mod = false;
                txt_active_int = 0;
                PlayerPrefs.SetInt("intuitive", 0);
            }

            // Timeout and cancel both close the dialog and leave intuitive mode on.
            if (confirm_timer < Time.time || GUI.Button(cancel.rect_position, cancel.text, skin.customStyles[cancel.customStyles_number]) || nav_menu.NavControl(cancel.rect_position, NavControlType.button))
                wait_for_confirm = false;



        }
        else if (wait_for_key && !debug_mouse0)
        {
            GUI.Box(new Rect(200, 200, 400, 200), "Appuyez sur une touche ou échap pour annuler");
            nav_menu.NavControl(new Rect(200, 200, 400, 200), NavControlType.button);
        }
        else if (wait_for_controler)
        {
            GUI.Box(new Rect(200, 200, 400, 200), "Appuyez sur Start de votre manette Xbox 360 ou échap pour annuler");
            nav_menu.NavControl(new Rect(200, 200, 400, 200), NavControlType.button);
        }

        // Drawn after every branch, so a help bubble stays visible over the modal states too.
        if (helper_time > Time.time)
        {
            GUI.Box(helper_rect, current_helper.text, skin.GetStyle("bubble"));

        }


        
        // EndGroup and EndScrollView close the group and view begun at the top and must stay in
        // that reverse order.
        GUI.EndGroup();

        GUI.EndScrollView();
	
    }

    // Update is called once per frame
    public void Update()
    {


        // Key capture runs in Update. OnGUI only opens the prompt and shows it.
        if (wait_for_key)
        {
            if (debug_mouse0)
            {
                // Scanning starts on a frame after mouse 0 is released, so the click on the bind
                // button is not bound as a key.
                if (!Input.GetKey("mouse 0"))
                    debug_mouse0 = false;

            }
            else
            {
                // Escape cancels the prompt on release. The label shows NONE, but PlayerPrefs is
                // left unchanged.
                if (Input.GetKeyUp("escape"))
                {

                    wait_for_key = false;
                    input_list_current[input_current] = input_list[input_current] + "NONE";
                }
		else {
                    // Tries every KeyCode value from 1 to 499 and binds the first one released
                    // this frame. For example, releasing a key whose code is 32 stores 32 under
                    // "key_<action>_p<player>".
                    for (key_i = 1; key_i < 500; key_i++) {
                        current_key = (KeyCode)System.Enum.Parse(typeof(KeyCode), key_i.ToString());
                        if (Input.GetKeyUp(current_key)) {
                            // Runs before the new binding is saved, so only older bindings of the
                            // same key, for any player, are removed and the new one stays.
                            InputConflict(key_i);
			    wait_for_key = false;
			    input_list_current[input_current] = input_list[input_current] + System.Enum.Parse(typeof(KeyCode), key_i.ToString());

			    PlayerPrefs.SetInt("key_" + key_list[input_current] + "_p" + select_player_current, key_i);

			    // Tells Input_Relay to reload bindings from PlayerPrefs.
			    Input_Relay.need_update = true;

                            break;
                        }
                    }

		}

            }
        }
        else if (wait_for_controler)
        {
            

            // The first matching slot wins. That slot is first removed from every other player by
            // ControlerConflict, then saved for the selected player.
            if (Input.GetKey(key_controler1))
            {
                wait_for_controler = false;
                ControlerConflict(1);
                PlayerPrefs.SetInt("xbox_controler_p" + select_player_current, 1);
                controler = "Manette Xbox 360 1";
                controler_enable = true;
                Input_Relay.need_update = true;
            }
            else if (Input.GetKey(key_controler2))
            {
                wait_for_controler = false;
                ControlerConflict(2);
                PlayerPrefs.SetInt("xbox_controler_p" + select_player_current, 2);
                controler = "Manette Xbox 360 2";
                controler_enable = true;
                Input_Relay.need_update = true;
            }
            else if (Input.GetKey(key_controler3))
            {
                wait_for_controler = false;
                ControlerConflict(3);
                PlayerPrefs.SetInt("xbox_controler_p" + select_player_current, 3);
                controler = "Manette Xbox 360 3";
                controler_enable = true;
                Input_Relay.need_update = true;
            }
            else if (Input.GetKey(key_controler4))
            {
                wait_for_controler = false;
                ControlerConflict(4);
                PlayerPrefs.SetInt("xbox_controler_p" + select_player_current, 4);
                controler = "Manette Xbox 360 4";
                controler_enable = true;
                Input_Relay.need_update = true;
            }
            else if (wait_for_controler && (Input.anyKey && !Input.GetKey("escape") || Input.GetKeyUp("escape"))) {
                PlayerPrefs.DeleteKey("xbox_controler_p" + select_player_current);
                controler = "Activer manette xbox360";
                controler_enable = false;
                wait_for_controler = false;
                Input_Relay.need_update = true;
            }
        }
    }

    /// <summary>
    /// Rebuilds the controller caption and all eight key labels from PlayerPrefs for
    /// select_player_current. A stored key number is shown by its KeyCode name, and a missing one
    /// is shown as "NONE".
    /// </summary>
    public void Update_input_button()
    {
        if (PlayerPrefs.HasKey("xbox_controler_p" + select_player_current))
        {
            controler = "Manette Xbox 360 " + PlayerPrefs.GetInt("xbox_controler_p" + select_player_current);
            controler_enable = true;
        }
        else
        {
            controler = "Activer manette xbox360";
            controler_enable = false;

        }

        for (i = 0; i < input_list_current.Length; i++) {
                string input_name = "key_" + key_list[i] + "_p" + select_player_current;
                if(PlayerPrefs.HasKey(input_name))
                        input_list_current[i] = input_list[i] + System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetInt(input_name).ToString());
                else
                        input_list_current[i] = input_list[i] + "NONE";
        }
    }


    /// <summary>
    /// Removes a key code from every binding of all four players. Update_input_button runs after
    /// each removal, so labels of the selected player refresh when one of their keys is taken.
    /// </summary>
    public void InputConflict(int input_int)
    {
        
        // The local i keeps this loop separate from the field i that Update_input_button uses
        // inside it.
        for (int i = 0; i < 4; i++)
        {
            for (y = 0; y < key_list.Length; y++)
                if (PlayerPrefs.HasKey("key_" + key_list[y] + "_p" + i) && PlayerPrefs.GetInt("key_" + key_list[y] + "_p" + i) == input_int)
                {
                        PlayerPrefs.DeleteKey("key_" + key_list[y] + "_p" + i);
                        Update_input_button();
                }

        }
    }

    /// <summary>
    /// GetInt returns 0 for a missing key and controller slots are 1 to 4, so players without a
    /// controller never match. Any player holding the slot loses it.
    /// </summary>
    public void ControlerConflict(int input_int)
    {
        for (i = 0; i < 4; i++)
            if ( PlayerPrefs.GetInt("xbox_controler_p" + i)  == input_int)
                PlayerPrefs.DeleteKey("xbox_controler_p" + i);
    }
}
