/*
 * Turns touch, keyboard, mouse and gamepad input into per-player result arrays that other code
 * reads as static fields: each frame Update fills horizontal, vertical, jump, attack, parry,
 * aspire, box, box_menu and box_direction. Start picks touch or keyboard/gamepad mode from the
 * platform and flags, lays out the touch button rectangles, and then calls Update_key. Update_key
 * turns PlayerPrefs controller ids and key codes into the KeyCode tables that Update polls. Press
 * states use 2 for the first frame a control is down, 1 while it is held and 0 when it is up.
 * Setting need_update makes the next Update reload the bindings before it reads any input.
 */
using UnityEngine;
using System;

[Serializable]
public class Input_Relay : MonoBehaviour{
	/// <summary>
	/// Static handle to this component, set in Start, so other code can reach the instance.
	/// </summary>
	public static Input_Relay relay;
	/// <summary>
	/// When set, the next Update calls Update_key once and clears the flag.
	/// </summary>
	public static bool need_update;
	int i;
	int y;
	
	/// <summary>
	/// True selects the simpler control scheme: the box aims from the facing side, the parry
	/// control acts as box or aspire, and touch drags do not aim the box.
	/// </summary>
	public static bool is_intuitive_mod=true;
	/// <summary>
	/// Exclusive upper bound of the keyboard/gamepad polling loop; Boos4 raises it to 5 so slot 4
	/// is also read.
	/// </summary>
	int player_number=4;
	/// <summary>
	/// First slot polled by the keyboard loop; Boos4 sets it to 4 under touch control so the loop
	/// never overwrites slot 0, which the touch code fills.
	/// </summary>
	int player_start_input_test;
	public Gui_BoxMenu gui_box_menu;
	
	/// <summary>
	/// Time until which a touch on the drag area cannot start a new drag; Freeze sets it 0.2 s
	/// ahead.
	/// </summary>
	public static float freeze_time;

	//Touch
	public TouchButton[] button;
	/// <summary>
	/// Extra textures that are only made visible when touch controls are laid out in Start.
	/// </summary>
	public GUITexture[] support_button;
	
	Vector2 screen_center;
	
	public bool debug_touch_mod;
	[HideInInspector]
	public static bool is_touch_control=false;
	bool touch_control;
	
	//Keyboard
	bool keyboard_test=true;
	
	// Refs
	Character_Control player;
	Camera main_camera;
	Vector3 mouse_position;
	Vector3 current_box_dir;
	float box_direction_freeze;
	Vector3 vector3buffer;
	
	//Buton
	//0 left,1 right,2 drag,3 right jump,4 left jump,5 attack,6 parry,7 aspire, 8 pause
	bool[] touch_press=new bool[4];
	/// <summary>
	/// Per-jump-button memory of being down last frame, used to emit 2 only on the first touched
	/// frame.
	/// </summary>
	bool[] touch_jump_down=new bool[2];
	/// <summary>
	/// Finger holding attack; while it stays down, attack stays pressed even if the finger slides
	/// off the button.
	/// </summary>
	int touch_attack_id=-1;
	int touch_box_id=-1;
	//---menu pause------------------
	bool touch_pause_pressed;
	/// <summary>
	/// Finger dragging the pause button; -1 when none.
	/// </summary>
	int touch_pause_id=-1;
	float touch_pause_start_position;
	float touch_pause_defaut_position;
	
	/// <summary>
	/// touch_freeze_id is set outside this class; touch_freeze is true for a frame only while that
	/// finger is still on screen, and the id is cleared on the first frame it is gone.
	/// </summary>
	public static bool touch_freeze;
	public static int touch_freeze_id=-1;
	
	public bool touch_effect_debug;

	Vector2 input_position;
	Vector2 drag_start_position;
	/// <summary>
	/// Finger that started a drag on button 2; drag_start_position is where it first touched.
	/// </summary>
	int drag_finger_id=-1;
	Touch[] touch_current;
	
	// Box Menu Charge
	float box_menu_charge_max=.3f;

	/// <summary>
	/// Aim of the box action for player 0; box_force is the drag strength from 0 to 1 for touch
	/// drags.
	/// </summary>
	public static Vector3 box_direction;
	public static float box_force;
	
	//Keyboard and joystick
	public static int[] xbox_controler=new int[5];
	public static KeyCode[] key_right=new KeyCode[5];
	public static KeyCode[] key_left=new KeyCode[5];
	public static KeyCode[] key_jump=new KeyCode[5];
	public static KeyCode[] key_attack=new KeyCode[5];
	public static KeyCode[] key_parry=new KeyCode[5];
	public static KeyCode[] key_aspire=new KeyCode[5];
	public static KeyCode[] key_box=new KeyCode[5];
	public static KeyCode[] key_box_menu=new KeyCode[5];
	public static KeyCode[] key_start=new KeyCode[5];

	// Result
	public static float[] horizontal=new float[5];
	public static float[] vertical=new float[5];
	public static int[] jump=new int[5];
	public static int[] attack=new int[5];
	public static int[] parry=new int[5];
	public static bool[] aspire=new bool[5];
	public static bool[] box=new bool[5];
	public static bool[] box_menu=new bool[5];
	public static float[] box_menu_charge=new float[5];
	
	// Debug
	public GUIText info_manette;
		
	/// <summary>
	/// Pad type detected per joystick slot by GetControlerType, used only when Update_key runs on
	/// OUYA.
	/// </summary>
	ControlerType[] controler_type=new ControlerType[4];
	
	
	/// <summary>
	/// Blocks new touch drags for the next 0.2 seconds.
	/// </summary>
	public static void Freeze(){
		freeze_time=Time.time + .2f;
	}
	
	/// <summary>
	/// Opens a fifth input slot; with touch control the keyboard loop then handles only slot 4.
	/// </summary>
	public void Boos4(){
		player_number=5;
		if (touch_control)player_start_input_test=4;
		keyboard_test=true;

	}
	
	public void Start(){
		// Both lookups target this GameObject, so Character_Control must sit on the same object
		// for player to be set.
		relay = (GetComponent(typeof (Input_Relay)) as Input_Relay);
		player = (GetComponent(typeof (Character_Control)) as Character_Control);
		main_camera = Camera.main;
		screen_center.Set(Screen.width * .5f, Screen.height * .5f);
		// Touch platforms read touches and skip the keyboard loop.
		if (Application.platform == RuntimePlatform.Android || Application.platform==RuntimePlatform.BB10Player ||Application.platform==RuntimePlatform.IPhonePlayer || Application.platform==RuntimePlatform.WP8Player || Application.platform==RuntimePlatform.MetroPlayerARM || Application.platform==RuntimePlatform.MetroPlayerX64 ||Application.platform==RuntimePlatform.MetroPlayerX86){
			is_touch_control=true;
			touch_control=true;
			keyboard_test=false;
		}
		
		// Debug touch mode lays out the touch buttons but keeps keyboard input; is_touch_control
		// is cleared again at the end of Start.
		if (debug_touch_mod){
			is_touch_control=true;
			touch_control=false;
			keyboard_test=true;
		}
		
		
		// On OUYA touch is off and players 0 to 3 are given gamepads 1 to 4 in PlayerPrefs before
		// Update_key reads them.
		if (OuyaSDK.IsOUYA())
        {
			is_touch_control=false;
			touch_control=false;
			keyboard_test=true;
			PlayerPrefs.SetInt("xbox_controler_p0",1);
			PlayerPrefs.SetInt("xbox_controler_p1",2);
			PlayerPrefs.SetInt("xbox_controler_p2",3);
			PlayerPrefs.SetInt("xbox_controler_p3",4);
        }

		
		
		if (is_touch_control){
			
		for (i=0;i<button.Length;i++){
			if (i!=2){
			// A button's hit rectangle in pixels is its GUITexture pixelInset shifted by its
			// viewport position times the screen size; for example, x 0.5 on a 1280-wide screen
			// with inset xMin -50 gives xMin 590.
			button[i].rect.xMin=button[i].guitexture.pixelInset.xMin + Screen.width*button[i].guitexture.transform.position.x;
			button[i].rect.xMax=button[i].guitexture.pixelInset.xMax + Screen.width*button[i].guitexture.transform.position.x;
			button[i].rect.yMin=button[i].guitexture.pixelInset.yMin + Screen.height*button[i].guitexture.transform.position.y;
			button[i].rect.yMax=button[i].guitexture.pixelInset.yMax + Screen.height*button[i].guitexture.transform.position.y;
			button[i].touch_effect=(button[i].guitexture.gameObject.GetComponent(typeof(Touch_Effect)) as Touch_Effect);
			button[i].guitexture.enabled=true;
			}
		}
		
		// Button 2, the drag area, is not laid out from its own texture: it spans from button 3's
		// right edge to button 4's left edge, from button 4's top to the top of the screen, and
		// stays invisible.
		if (button.Length!=0){
		button[2].rect.xMin=button[3].guitexture.pixelInset.xMax + Screen.width*button[3].guitexture.transform.position.x;
		button[2].rect.xMax=button[4].guitexture.pixelInset.xMin + Screen.width*button[4].guitexture.transform.position.x;
		button[2].rect.yMin=button[4].guitexture.pixelInset.yMax + Screen.height*button[4].guitexture.transform.position.y;
		button[2].rect.yMax=Screen.height;
		button[2].touch_effect=(button[2].guitexture.gameObject.GetComponent(typeof(Touch_Effect)) as Touch_Effect);
		button[2].guitexture.enabled=false;
		}
		
		
		for (i=0;i<support_button.Length;i++){
			support_button[i].enabled=true;
		}
		
		//initialize pause touch
		
		if (button.Length!=0)touch_pause_defaut_position=button[8].guitexture.pixelInset.height;
		
		}

		Update_key();
		
		
		// The box menu starts initializing only after the bindings are loaded.
		if (gui_box_menu)StartCoroutine(gui_box_menu.Initialize());
		
		if (debug_touch_mod)is_touch_control=false;

	}
		

	
	public void Update(){

		if (need_update){
			need_update=false;
			Update_key();
		}
		
		
		// The touch branch writes only slot 0; horizontal, box, aspire and the press flags are
		// reset each frame and rebuilt from the current touches.
		if(touch_control){
			
			horizontal[0]=0;
			
			box[0]=false;
			aspire[0]=false;
	
			touch_current=Input.touches;
			
			touch_press[0]=false;
			touch_press[1]=false;
			touch_press[2]=false;
			touch_press[3]=false;

			//Reset dbug effect
			for(y=0;y<button.Length;y++){
				// Highlights are cleared each frame, or all kept on when touch_effect_debug is
				// set, before hits light them again.
				button[y].touch_effect.touch=touch_effect_debug;
			}

			// If no finger held pause last frame, the pause finger is released and the button
			// shrinks back to its resting height.
			if (!touch_pause_pressed){
				touch_pause_id=-1;
				if (button.Length!=0){
					Rect pause_inset=button[8].guitexture.pixelInset;
					pause_inset.height=touch_pause_defaut_position;
					button[8].guitexture.pixelInset=pause_inset;
				}
			}
			
			touch_pause_pressed=false;

			
			for(i=0;i<touch_current.Length;i++){
				for(y=0;y<button.Length;y++){
					input_position = touch_current[i].position;
					// A touch counts only strictly inside the rectangle, since points on the edges
					// are excluded; touching both arrows at once cancels out to 0.
					if (!(input_position.x >= button[y].rect.xMax || input_position.x <= button[y].rect.xMin || input_position.y >= button[y].rect.yMax || input_position.y <= button[y].rect.yMin)){
						button[y].touch_effect.touch=true;
						if(y==0){
							horizontal[0]--;		
						}
						else if(y==1){
							horizontal[0]++;
						}
						else if(y==2 ){
							// A drag starts only after the freeze time has passed, when no drag is
							// active and no freeze finger is held.
							if (freeze_time < Time.time && drag_finger_id==-1 && touch_freeze_id==-1){
								drag_finger_id=touch_current[i].fingerId;
								drag_start_position=touch_current[i].position;
							}
						}
						else if(y==4){
							touch_press[0]=true;
						}
						else if(y==3){
							touch_press[3]=true;
						}
						else if(y==5 && touch_attack_id==-1){
							touch_press[1]=true;
							touch_attack_id=touch_current[i].fingerId;
						}
						else if(y==6 && drag_finger_id==-1 && touch_box_id==-1){
							touch_press[2]=true;
							touch_box_id=touch_current[i].fingerId;
						}
						else if(y==7 && drag_finger_id==-1){
							aspire[0]=true;
						}						
						else if(y==8 && touch_pause_id==-1){
							touch_pause_id=touch_current[i].fingerId;
							touch_pause_start_position=touch_current[i].position.y;
						}
						
					}
				}

				// Keeps the freeze flag alive while the externally set freeze finger is still
				// down.
				if (touch_freeze_id!=-1 && touch_freeze_id==touch_current[i].fingerId){
					touch_freeze=true;
				}
				
				// Outside intuitive mode, the drag finger aims the box by its offset from the
				// start point. box_force is that distance over the screen height: on a 1000-pixel
				// screen, a 300-pixel drag gives 0.3, and a 500-pixel drag gives 0.5, which is
				// clamped to 1.
				if (!is_intuitive_mod && drag_finger_id!=-1 && drag_finger_id==touch_current[i].fingerId){
					box[0]=true;
					box_direction.Set(touch_current[i].position.x - drag_start_position.x,touch_current[i].position.y - drag_start_position.y,0);  
					box_force=box_direction.magnitude / Screen.height;
					
					if (box_force > .4f){
						box_force=1;
						box_direction.Normalize();
					}
					else if(box_force > .02f){
						box_direction.Normalize();
					}
					else{
						box_force=0;
						box_direction.Set(Game.current_players_cc[0].look_side, 
									(Game.current_players_cc[0].rigidbody.velocity.y * .05f ) +.2f,
									0);
						box_direction.Normalize();
					}									
				}

				else if(touch_attack_id!=-1 && touch_attack_id==touch_current[i].fingerId){
					touch_press[1]=true;
					button[5].touch_effect.touch=true;
				}
				else if(touch_box_id!=-1 && touch_box_id==touch_current[i].fingerId){
					touch_press[2]=true;
					button[6].touch_effect.touch=true;
				}

				if(touch_pause_id==touch_current[i].fingerId){
	
					touch_pause_pressed=true;
					Rect pause_inset=button[8].guitexture.pixelInset;
					// Pulling up stretches the pause button by the finger's vertical travel; more
					// than 60 pixels above the start calls the pause command and lets the button
					// reset on the next frame.
					pause_inset.height=touch_pause_defaut_position + (touch_current[i].position.y - touch_pause_start_position);
					button[8].guitexture.pixelInset=pause_inset;
					button[8].touch_effect.touch=true;

					if (touch_current[i].position.y - touch_pause_start_position > 60 ){
						touch_pause_pressed=false;
						Nav_Menu.relay.Consol("pause_on");
					}
				}
				
			}
			
			if (!touch_freeze){
				touch_freeze_id=-1;
			}
			touch_freeze=false;
			
			//jump
			if (touch_press[3]){
				if (!touch_jump_down[1]){
					touch_jump_down[1]=true;
					jump[0]=2;
				}
				else{
					jump[0]=1;
				}
			}
			else{
				touch_jump_down[1]=false;
			}
			
			if (touch_press[0]){
				if (!touch_jump_down[0]){
					touch_jump_down[0]=true;
					jump[0]=2;
				}
				else{
					jump[0]=1;
				}
			}
			else{
				touch_jump_down[0]=false;
			}
			
			if (!touch_press[0] && !touch_press[3]){
				jump[0]=0;
			}
			
			//attaque
			if (touch_press[1]){
				if(attack[0]==0){
					attack[0]=2;
				}
				else if(attack[0]==2){
					attack[0]=1;
				}
			}
			else{
				touch_attack_id=-1;
				attack[0]=0;
			}

			// The box/parry button gives parry press states in the classic scheme, and in
			// intuitive mode it holds box with a fixed aim of (look_side, 0.4) normalized.
			if (touch_press[2]){
				if (!is_intuitive_mod){
					if((parry[0])==0){
						(parry[0])=2;
					}
					else if((parry[0])==2){
						(parry[0])=1;
					}
				}
				else{
					box[0]=true;
					vector3buffer.Set(Game.current_players_cc[0].look_side,0.4f,0);
					box_direction = vector3buffer.normalized;
				}
			}
			else{
				touch_box_id=-1;
				if (is_intuitive_mod){
					box[0]=false;
				}
				else{
					parry[0]=0;
				}

			}

			// A drag ends once box is no longer set, which happens when the drag finger lifts.
			if (drag_finger_id!=-1 && !box[0]){
				drag_finger_id=-1;
			}
			
		}
		
		if(keyboard_test){
			// Polls each slot from player_start_input_test up to, but not including, player_number
			// with the same 2/1/0 encoding: GetKeyDown gives 2, and GetKey alone gives 1.
			for (i=player_start_input_test;i<player_number;i++){
				
				if (Input.GetKeyDown(key_attack[i])){
					attack[i]=2;
				}
				else if(Input.GetKey(key_attack[i])){
					attack[i]=1;
				}
				else{
					attack[i]=0;
				}
				
				if (Input.GetKeyDown(key_jump[i])){
					jump[i]=2;
				}
				else if(Input.GetKey(key_jump[i])){
					jump[i]=1;
				}
				else{
					jump[i]=0;
				}
				
				
				// In intuitive mode parry is not read here, so parry[i] keeps whatever value it
				// already had.
				if (!is_intuitive_mod){
					
					if (Input.GetKeyDown(key_parry[i])){
						parry[i]=2;
					}
					else if(Input.GetKey(key_parry[i])){
						parry[i]=1;
					}
					else{
						parry[i]=0;
					}
				}
				
				//aspire=attack+parry
				if ( Input.GetKey(key_aspire[i]) || ( !is_intuitive_mod && Input.GetKey(key_attack[i]) && Input.GetKey(key_parry[i]) || is_intuitive_mod && Input.GetKey(key_parry[i]) )){
					aspire[i]=true;
				}
				else{
					aspire[i]=false;
				}
				
				// Only slots 0 and 4 read box and box menu keys.
				if (i==0 || i==4){
					box[i]=Input.GetKey(key_box[i]);

					// Box Menu
					if (box_menu[i] != Input.GetKey(key_box_menu[i])){
						box_menu[i]=Input.GetKey(key_box_menu[i]);
						box_menu_charge[i] = Time.time + box_menu_charge_max;

					}
				}
				
				// Keyboard slots get -1, 0 or +1 from the left and right keys; holding both gives
				// 0.
				if (xbox_controler[i]==0){
					
					horizontal[i]=0;
					
					if (Input.GetKey(key_right[i])){
						horizontal[i]++;

					}
					if (Input.GetKey(key_left[i])){
						horizontal[i]--;
					}

					if (i==0 && Game.relay && Game.relay.players[0]){
						if (is_intuitive_mod) {
							vector3buffer.Set(Game.current_players_cc[0].look_side, 0.4f, 0);
							box_direction = vector3buffer.normalized;
						} else {
							// The mouse point is projected at a depth equal to minus the camera's
							// z, then the box aims along the normalized line from player 0 to that
							// point.
							vector3buffer.Set(Input.mousePosition.x, Input.mousePosition.y,
								(Camera.main).transform.position.z * -1.0f);
							mouse_position=main_camera.ScreenToWorldPoint(vector3buffer);
							box_direction=(mouse_position - Game.relay.players[0].transform.position).normalized;
						}
					}


				}
				else{
					//horizontal
						horizontal[i]= Input.GetAxisRaw("Xbox" + xbox_controler[i]+ "x");
						// Gamepad slots read raw stick axes from input axes named by the
						// controller number.
						vertical[i]= Input.GetAxisRaw("Xbox" + xbox_controler[i]+ "y");
					if (i==0 && Game.relay){
						
						current_box_dir.Set(Input.GetAxisRaw("Xbox" + xbox_controler[i]+ "bx"),
											Input.GetAxisRaw("Xbox" + xbox_controler[i]+ "by"),
											0);
						
						if (is_intuitive_mod) {
							vector3buffer.Set(Game.current_players_cc[0].look_side, 0.4f, 0);
							box_direction = vector3buffer.normalized;
						} else {
							// A right-stick deflection above 0.3 eases box_direction toward the
							// stick by deltaTime×20 of the gap each frame (about a third at 60
							// fps) and holds that aim for 1 s. The result is not renormalized.
							if (current_box_dir.magnitude > .3f){
								box_direction+=(current_box_dir - box_direction) * (Time.deltaTime * 20);
								box_direction_freeze=Time.time + 1;
							}
							else{
								// After the hold expires, the aim's x is mirrored to match the
								// facing side and it eases toward (look_side, 0.4) at rate 5.
								if (box_direction_freeze < Time.time){
									if ((box_direction.x > 0 && Game.current_players_cc[0].look_side < 0) || (box_direction.x < 0 && Game.current_players_cc[0].look_side > 0)){
										box_direction.x = -box_direction.x;
									}
									vector3buffer.Set(Game.current_players_cc[0].look_side, 0.4f, 0);
									box_direction+=(vector3buffer - box_direction) * (Time.deltaTime * 5);
								}
								else{
									// During the last half second of the hold, the aim drifts
									// slowly toward the facing default at rate 0.5.
									if (box_direction_freeze - .5f < Time.time){
										vector3buffer.Set(Game.current_players_cc[0].look_side, 0.4f, 0);
										box_direction+=(vector3buffer - box_direction) * (Time.deltaTime * .5f);
									}
								}
							}
									
						}
					}
				}
			}
			
		}
	}
	
	
	// Key
	public void Update_key(){
		// Rebuilds bindings for slots 0 to 3 only; slot 4's keys are left as they are.
		for (int i=0;i<4;i++){
			//xbox controler
			xbox_controler[i]=0;
			if (PlayerPrefs.HasKey("xbox_controler_p" + i)){
				xbox_controler[i]=PlayerPrefs.GetInt("xbox_controler_p" + i);
				
			}
			
			
			
			// Keyboard player 0 gets default keys written to PlayerPrefs the first time, so the
			// parsing below finds stored values.
			if(i==0 && xbox_controler[i]==0){
				if(!PlayerPrefs.HasKey("key_right_p0")){PlayerPrefs.SetInt("key_right_p0",(int)KeyCode.D);}
				if(!PlayerPrefs.HasKey("key_left_p0")){PlayerPrefs.SetInt("key_left_p0",(int)KeyCode.Q);}
				if(!PlayerPrefs.HasKey("key_jump_p0")){PlayerPrefs.SetInt("key_jump_p0",(int)KeyCode.Z);}
				if(!PlayerPrefs.HasKey("key_attack_p0")){PlayerPrefs.SetInt("key_attack_p0",(int)KeyCode.Mouse0);}
				if(!PlayerPrefs.HasKey("key_parry_p0")){PlayerPrefs.SetInt("key_parry_p0",(int)KeyCode.Mouse1);}
				if(!PlayerPrefs.HasKey("key_aspire_p0")){PlayerPrefs.SetInt("key_aspire_p0",(int)KeyCode.E);}
				if(!PlayerPrefs.HasKey("key_box_p0")){PlayerPrefs.SetInt("key_box_p0",(int)KeyCode.Mouse2);}
				if(!PlayerPrefs.HasKey("key_box_menu_p0")){PlayerPrefs.SetInt("key_box_menu_p0",(int)KeyCode.A);}
			}
			
			// Every binding is cleared first, so a slot that changes device keeps no stale key.
			key_right[i]=KeyCode.None;
			key_left[i]=KeyCode.None;
			key_jump[i]=KeyCode.None;
			key_attack[i]=KeyCode.None;
			key_parry[i]=KeyCode.None;
			key_aspire[i]=KeyCode.None;
			key_box[i]=KeyCode.None;
			key_box_menu[i]=KeyCode.None;
			key_start[i]=KeyCode.None;
			
			// On OUYA, buttons come from the detected pad type and joystick index, and only for
			// slots that have a connected joystick.
			if (OuyaSDK.IsOUYA()){
				if (Input.GetJoystickNames().Length > i){

					GetControlerType(i,Input.GetJoystickNames()[i]);
					
					// Each case binds the same action layout to the slot's own joystick number
					// (slot 0 to Joystick1 and so on), with button numbers differing by pad type.
					if (controler_type[i]==ControlerType.ouya){	

						switch (i){	
							case 0:
							key_jump[i]=KeyCode.Joystick1Button0;
							key_attack[i]=KeyCode.Joystick1Button1;
							key_parry[i]=KeyCode.Joystick1Button3;
							key_aspire[i]=KeyCode.Joystick1Button2;
							key_box[i]=KeyCode.Joystick1Button5;
							key_box_menu[i]=KeyCode.Joystick1Button4;
							key_start[i]=KeyCode.Joystick1Button8;
							break;
							case 1:
							key_jump[i]=KeyCode.Joystick2Button0;
							key_attack[i]=KeyCode.Joystick2Button1;
							key_parry[i]=KeyCode.Joystick2Button3;
							key_aspire[i]=KeyCode.Joystick2Button2;
							key_box[i]=KeyCode.Joystick2Button5;
							key_box_menu[i]=KeyCode.Joystick2Button4;
							key_start[i]=KeyCode.Joystick2Button8;
							break;
							case 2:
							key_jump[i]=KeyCode.Joystick3Button0;
							key_attack[i]=KeyCode.Joystick3Button1;
							key_parry[i]=KeyCode.Joystick3Button3;
							key_aspire[i]=KeyCode.Joystick3Button2;
							key_box[i]=KeyCode.Joystick3Button5;
							key_box_menu[i]=KeyCode.Joystick3Button4;
							key_start[i]=KeyCode.Joystick3Button8;
							break;
							case 3:
							key_jump[i]=KeyCode.Joystick4Button0;
							key_attack[i]=KeyCode.Joystick4Button1;
							key_parry[i]=KeyCode.Joystick4Button3;
							key_aspire[i]=KeyCode.Joystick4Button2;
							key_box[i]=KeyCode.Joystick4Button5;
							key_box_menu[i]=KeyCode.Joystick4Button4;
							key_start[i]=KeyCode.Joystick4Button8;
							break;
						}
					}

					else if (controler_type[i]==ControlerType.xbox360){
						
						
						switch (i){	
							case 0:
							key_jump[i]=KeyCode.Joystick1Button0;
							key_attack[i]=KeyCode.Joystick1Button3;
							key_parry[i]=KeyCode.Joystick1Button1;
							key_aspire[i]=KeyCode.Joystick1Button4;
							key_box[i]=KeyCode.Joystick1Button7;
							key_box_menu[i]=KeyCode.Joystick1Button6;
							key_start[i]=KeyCode.Joystick1Button11;
							break;
							case 1:
							key_jump[i]=KeyCode.Joystick2Button0;
							key_attack[i]=KeyCode.Joystick2Button3;
							key_parry[i]=KeyCode.Joystick2Button1;
							key_aspire[i]=KeyCode.Joystick2Button4;
							key_box[i]=KeyCode.Joystick2Button7;
							key_box_menu[i]=KeyCode.Joystick2Button6;
							key_start[i]=KeyCode.Joystick2Button11;
							break;
							case 2:
							key_jump[i]=KeyCode.Joystick3Button0;
							key_attack[i]=KeyCode.Joystick3Button3;
							key_parry[i]=KeyCode.Joystick3Button1;
							key_aspire[i]=KeyCode.Joystick3Button4;
							key_box[i]=KeyCode.Joystick3Button7;
							key_box_menu[i]=KeyCode.Joystick3Button6;
							key_start[i]=KeyCode.Joystick3Button11;
							break;
							case 3:
							key_jump[i]=KeyCode.Joystick4Button0;
							key_attack[i]=KeyCode.Joystick4Button3;
							key_parry[i]=KeyCode.Joystick4Button1;
							key_aspire[i]=KeyCode.Joystick4Button4;
							key_box[i]=KeyCode.Joystick4Button7;
							key_box_menu[i]=KeyCode.Joystick4Button6;
							key_start[i]=KeyCode.Joystick4Button11;
							break;
						}
						
						
					}

					else if (controler_type[i]==ControlerType.playstation){
						
						
						switch (i){	
							case 0:
							key_jump[i]=KeyCode.Joystick1Button14;
							key_attack[i]=KeyCode.Joystick1Button15;
							key_parry[i]=KeyCode.Joystick1Button13;
							key_aspire[i]=KeyCode.Joystick1Button12;
							key_box[i]=KeyCode.Joystick1Button11;
							key_box_menu[i]=KeyCode.Joystick1Button10;
							key_start[i]=KeyCode.Joystick1Button3;
							break;
							case 1:
							key_jump[i]=KeyCode.Joystick2Button14;
							key_attack[i]=KeyCode.Joystick2Button15;
							key_parry[i]=KeyCode.Joystick2Button13;
							key_aspire[i]=KeyCode.Joystick2Button12;
							key_box[i]=KeyCode.Joystick2Button11;
							key_box_menu[i]=KeyCode.Joystick2Button10;
							key_start[i]=KeyCode.Joystick2Button3;
							break;
							case 2:
							key_jump[i]=KeyCode.Joystick3Button14;
							key_attack[i]=KeyCode.Joystick3Button15;
							key_parry[i]=KeyCode.Joystick3Button13;
							key_aspire[i]=KeyCode.Joystick3Button12;
							key_box[i]=KeyCode.Joystick3Button11;
							key_box_menu[i]=KeyCode.Joystick3Button10;
							key_start[i]=KeyCode.Joystick3Button3;
							break;
							case 3:
							key_jump[i]=KeyCode.Joystick4Button14;
							key_attack[i]=KeyCode.Joystick4Button15;
							key_parry[i]=KeyCode.Joystick4Button13;
							key_aspire[i]=KeyCode.Joystick4Button12;
							key_box[i]=KeyCode.Joystick4Button11;
							key_box_menu[i]=KeyCode.Joystick4Button10;
							key_start[i]=KeyCode.Joystick4Button3;
							break;
						}

						
						
					}
				}
				
			}
			else{
			
			// Keyboard slots parse the stored integer back into a KeyCode; a key that was never
			// stored reads as 0.
			if(xbox_controler[i]==0){
				key_right[i]=(KeyCode)System.Enum.Parse( typeof(KeyCode),(PlayerPrefs.GetInt("key_right_p" + i)).ToString());
				key_left[i]=(KeyCode)System.Enum.Parse( typeof(KeyCode),(PlayerPrefs.GetInt("key_left_p" + i)).ToString());
				key_jump[i]=(KeyCode)System.Enum.Parse( typeof(KeyCode),(PlayerPrefs.GetInt("key_jump_p" + i)).ToString());
				key_attack[i]=(KeyCode)System.Enum.Parse( typeof(KeyCode),(PlayerPrefs.GetInt("key_attack_p" + i)).ToString());
				key_parry[i]=(KeyCode)System.Enum.Parse( typeof(KeyCode),(PlayerPrefs.GetInt("key_parry_p" + i)).ToString());
				key_aspire[i]=(KeyCode)System.Enum.Parse( typeof(KeyCode),(PlayerPrefs.GetInt("key_aspire_p" + i)).ToString());
				if (i==0){
					key_box[i]=(KeyCode)System.Enum.Parse( typeof(KeyCode),(PlayerPrefs.GetInt("key_box_p" + i)).ToString());
					key_box_menu[i]=(KeyCode)System.Enum.Parse( typeof(KeyCode),(PlayerPrefs.GetInt("key_box_menu_p" + i)).ToString());
				}
			}
			else {
				// Gamepad buttons are computed from a base that moves by 20 for each controller
				// number, plus a fixed offset per action: jump +0, parry +1, attack +2, aspire +3,
				// box menu +4 and box +5. For example, controller 2 gives jump 370, parry 371 and
				// attack 372.
				key_jump[i]=(KeyCode)System.Enum.Parse( typeof(KeyCode),((350+20*xbox_controler[i])-20).ToString());
				key_attack[i]=(KeyCode)System.Enum.Parse( typeof(KeyCode),((352+20*xbox_controler[i])-20).ToString());
				key_parry[i]=(KeyCode)System.Enum.Parse( typeof(KeyCode),((351+20*xbox_controler[i])-20).ToString());
				key_aspire[i]=(KeyCode)System.Enum.Parse( typeof(KeyCode),((353+20*xbox_controler[i])-20).ToString());
				if (i==0){
					key_box[i]=(KeyCode)System.Enum.Parse( typeof(KeyCode),((355+20*xbox_controler[i])-20).ToString());
					key_box_menu[i]=(KeyCode)System.Enum.Parse( typeof(KeyCode),((354+20*xbox_controler[i])-20).ToString());
				}
			}
			}
		}
	}
	
	
	/// <summary>
	/// Upper-cases the joystick name, adds it to the debug text if that is present, and matches it
	/// against known names; an unmatched name leaves controler_type[number] unchanged.
	/// </summary>
	public void GetControlerType(int number,string type_name){
		if (info_manette) info_manette.text=info_manette.text + type_name.ToUpper() + "\n";

		switch (type_name.ToUpper()){
		case "XBOX 360 WIRELESS RECEIVER":
		case "CONTROLLER (AFTERGLOW GAMEPAD FOR XBOX 360)":
		case "CONTROLLER (ROCK CANDY GAMEPAD FOR XBOX 360)":
		case "CONTROLLER (XBOX 360 WIRELESS RECEIVER FOR WINDOWS)":
		case "MICROSOFT X-BOX 360 PAD":
		case "CONTROLLER (XBOX 360 FOR WINDOWS)":
		case "CONTROLLER (XBOX360 GAMEPAD)":
		case "XBOX 360 FOR WINDOWS (CONTROLLER)":
		controler_type[number]=ControlerType.xbox360;
		break;	
		case "SONY PLAYSTATION(R)3 CONTROLLER":
		controler_type[number]=ControlerType.playstation;
		break;
		case "BLUETOOTH JOYSTICK":
		case "OUYA GAME CONTROLLER":
		controler_type[number]=ControlerType.ouya;
		break;		
		}	
	}
	

		
}
