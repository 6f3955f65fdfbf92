/*
 * Drives the box-selection menu: twelve box icons that sit as a three-slot strip (previous,
 * current, next) while closed and spread into a four-column grid while open. Initialize builds the
 * icons, and UpdateBoxMenu lays out the grid and hit rectangles and then sets update. Update turns
 * touch, mouse, stick and button input into the open, next and prev flags, then starts Transition
 * coroutines that move and tint each icon. The selected box lives in Game.box_current[0]; counts
 * come from Game.boxs. Opening the menu slows Time.timeScale to 0.001, and Transition compensates
 * so the animations still run at normal speed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

[System.Serializable]
public class Gui_BoxMenu : MonoBehaviour {

	/// <summary>
	/// Index into every per-input array below (icon_scale, ank_position, the position arrays).
	/// Initialize sets it to 0 for touch platforms or debug touch mode and to 1 on OUYA, so each
	/// such array needs an entry for the value in use.
	/// </summary>
	public int input_type=1;
	/// <summary>
	/// Static handle to this component, assigned in Initialize.
	/// </summary>
	[NonSerialized]
	public static Gui_BoxMenu relay;
	/// <summary>
	/// open is the requested state and is_open is the state the animations have reached. Update
	/// compares the two to start the open or close sequence.
	/// </summary>
	public bool open=false;
	private bool is_open;
	/// <summary>
	/// One-shot requests to step the strip forward or back. Update clears them when it acts on
	/// them.
	/// </summary>
	public bool next=false;
	public bool prev=false;
	/// <summary>
	/// Set by UpdateBoxMenu so that the next Update replays the current state with the new layout.
	/// </summary>
	public bool update=false;

	/// <summary>
	/// Controller slot used to index Input_Relay.box_menu and box_menu_charge. Slot 4 always takes
	/// the button/mouse path, even on touch control.
	/// </summary>
	public int box_menu_controller;
	public GUITexture touch_zone;
	private Rect touch_rect;

	/// <summary>
	/// Twelve entries, one per box, in the same order as Game.boxs and boxs_names.
	/// </summary>
	public IconBox[] icons;

	/// <summary>
	/// Each array is indexed by input_type. first_open_position is the grid offset of icon 0. The
	/// current, prev and next entries are the three strip slots. The out_ entries are where icons
	/// enter from or leave to when the strip scrolls.
	/// </summary>
	public Vector2[] first_open_position;
	public Vector2[] current_box_position;
	public Vector2[] prev_box_position;
	public Vector2[] next_box_position;
	
	public Vector2[] out_prev_box_position;
	public Vector2[] out_next_box_position;
	
	private int i;
	private int y;
	
	private Vector2 vector2buffer;
	
	public int[] icon_scale;
	public Vector3[] ank_position;
	public Vector2[] position_increment;
	public Vector2 shadow_position;
	
	/// <summary>
	/// Extra size and offset applied only to icon 10, which is drawn larger than the others.
	/// </summary>
	public float beast_box_addscale=100f;
	public Vector2 beast_box_addpose=new Vector2(-50,-50);
	
	private string[] boxs_names={"RockBox","BoingBox","FlashBox","GluBox","BoomBox","OverBox","RobBox","GunBox","JukeBox","PowerBox","BeastBox","AspiBox"};
	
	private Vector2 screen_center;
	
	private Vector2 screen_anked;
	
	public bool touch_zone_test;
	
	private Color colorbuffer;
	
	private Touch[] touch_current;
	public Color color_open;
	public Color color_close;
	
	public Color color_select;
	public Color color_selectempty;
	
	public Color color_empty;
	public Color color_halfempty;
	public Color color_halfopen;
	
	//icons when all fireflies are collected
	public Texture2D[] icons_fyrefly;
	private bool icon_firefly_full=false;
	
	private int boxs_number=0;

	//touch stuff
	private int menu_box_id=-1;
	/// <summary>
	/// fingerId of the touch dragging on the closed menu's touch zone, or -1 when no finger holds
	/// it.
	/// </summary>
	private int menu_current_id=-1;
	private Vector2 menu_start_position;
	private Vector2 menu_current_position;
	private bool menu_pressed=false;

	[NonSerialized]
	public static float freeze_box_menu=0f;
	[NonSerialized]
	public static float freeze_create=0f;

	/// <summary>
	/// Latch for the stick so one push moves the selection once. It is re-armed only after the
	/// stick falls back below a smaller threshold.
	/// </summary>
	private bool direction_in=false;

	public Vector3 select_add_position=new Vector3(0,30,0);
	private Vector2 touch_delta;
	/// <summary>
	/// fingerId of the finger that opened the menu by dragging right. The menu stays open while
	/// that finger is down.
	/// </summary>
	private int touch_box_select_id=-1;
	private bool touch_box_select_down=false;

	private Vector3 mouse_position;

	/// <summary>
	/// Set after a scroll lands on an empty box, so the next allowed frame scrolls again in the
	/// same direction and skips empty boxes.
	/// </summary>
	private bool lock_next=false;
	private bool lock_prev=false;


	public float input_speed;

	//time for animations
	public float freeze_time;
	/// <summary>
	/// Time until which the strip ignores scroll and open touches, so a new animation does not
	/// start on top of one in progress.
	/// </summary>
	private float transition_time;  //used as freeze

	private int intbuffer;
	private int intbuffer2;
	private int intbuffer3;

	public AnimationCurve grow_curve;
	public Vector2 number_position;

	/// <summary>
	/// Pushes the input lock forward by freeze_time from now, the same lock the open, close and
	/// scroll branches set.
	/// </summary>
	public virtual void Freeze (){transition_time=Time.time+freeze_time;}

	/// <summary>
	/// Picks the input layout, instantiates the twelve icons with their number and shadow labels,
	/// sizes and anchors them, then waits one frame before laying out the grid. The object is
	/// destroyed after setup when Game.relay.battle is set.
	/// </summary>
	public virtual IEnumerator Initialize () {
		
		//Input controller
		relay=(Gui_BoxMenu)GetComponent(typeof(Gui_BoxMenu));
		
		// Mobile and handheld players use the touch layout (index 0). The OUYA check comes after
		// and overrides it with layout 1, and debug touch mode forces layout 0 last of all.
		if((Application.platform  == RuntimePlatform.IPhonePlayer || Application.platform  == RuntimePlatform.Android || Application.platform  == RuntimePlatform.MetroPlayerARM || 
		    Application.platform  == RuntimePlatform.MetroPlayerX64 || Application.platform  == RuntimePlatform.MetroPlayerX86 ||Application.platform  == RuntimePlatform.WP8Player || 
		    Application.platform  == RuntimePlatform.BB10Player)){
			
			input_type=0;
		}	
		
		if(OuyaSDK.IsOUYA()){
			input_type=1;
		}

		if(Input_Relay.relay.debug_touch_mod){
			input_type=0;
		}

		//Scale and initial position
		icons=new IconBox[12];

		
		//icons
		icons[0]=new IconBox(((GameObject)(UnityEngine.Object.Instantiate(Resources.Load("Prefabs/GUI/icon_rock_box")))).guiTexture, ((GameObject)(UnityEngine.Object.Instantiate(Resources.Load("Prefabs/GUI/icon_number")))).guiText, ((GameObject)(UnityEngine.Object.Instantiate(Resources.Load("Prefabs/GUI/icon_number_shadow")))).guiText);
		icons[1]=new IconBox(((GameObject)(UnityEngine.Object.Instantiate(Resources.Load("Prefabs/GUI/icon_boing_box")))).guiTexture, ((GameObject)(UnityEngine.Object.Instantiate(Resources.Load("Prefabs/GUI/icon_number")))).guiText, ((GameObject)(UnityEngine.Object.Instantiate(Resources.Load("Prefabs/GUI/icon_number_shadow")))).guiText);
		icons[2]=new IconBox(((GameObject)(UnityEngine.Object.Instantiate(Resources.Load("Prefabs/GUI/icon_lumi_box")))).guiTexture, ((GameObject)(UnityEngine.Object.Instantiate(Resources.Load("Prefabs/GUI/icon_number")))).guiText, ((GameObject)(UnityEngine.Object.Instantiate(Resources.Load("Prefabs/GUI/icon_number_shadow")))).guiText);
		icons[3]=new IconBox(((GameObject)(UnityEngine.Object.Instantiate(Resources.Load("Prefabs/GUI/icon_glu_box")))).guiTexture, ((GameObject)(UnityEngine.Object.Instantiate(Resources.Load("Prefabs/GUI/icon_number")))).guiText, ((GameObject)(UnityEngine.Object.Instantiate(Resources.Load("Prefabs/GUI/icon_number_shadow")))).guiText);
		icons[4]=new IconBox(((GameObject)(UnityEngine.Object.Instantiate(Resources.Load("Prefabs/GUI/icon_boom_box")))).guiTexture, ((GameObject)(UnityEngine.Object.Instantiate(Resources.Load("Prefabs/GUI/icon_number")))).guiText, ((GameObject)(UnityEngine.Object.Instantiate(Resources.Load("Prefabs/GUI/icon_number_shadow")))).guiText);
		icons[5]=new IconBox(((GameObject)(UnityEngine.Object.Instantiate(Resources.Load("Prefabs/GUI/icon_mcfly_box")))).guiTexture, ((GameObject)(UnityEngine.Object.Instantiate(Resources.Load("Prefabs/GUI/icon_number")))).guiText, ((GameObject)(UnityEngine.Object.Instantiate(Resources.Load("Prefabs/GUI/icon_number_shadow")))).guiText);
		icons[6]=new IconBox(((GameObject)(UnityEngine.Object.Instantiate(Resources.Load("Prefabs/GUI/icon_rob_box")))).guiTexture, ((GameObject)(UnityEngine.Object.Instantiate(Resources.Load("Prefabs/GUI/icon_number")))).guiText, ((GameObject)(UnityEngine.Object.Instantiate(Resources.Load("Prefabs/GUI/icon_number_shadow")))).guiText);
		icons[7]=new IconBox(((GameObject)(UnityEngine.Object.Instantiate(Resources.Load("Prefabs/GUI/icon_death_box")))).guiTexture, ((GameObject)(UnityEngine.Object.Instantiate(Resources.Load("Prefabs/GUI/icon_number")))).guiText, ((GameObject)(UnityEngine.Object.Instantiate(Resources.Load("Prefabs/GUI/icon_number_shadow")))).guiText);
		icons[8]=new IconBox(((GameObject)(UnityEngine.Object.Instantiate(Resources.Load("Prefabs/GUI/icon_jute_box")))).guiTexture, ((GameObject)(UnityEngine.Object.Instantiate(Resources.Load("Prefabs/GUI/icon_number")))).guiText, ((GameObject)(UnityEngine.Object.Instantiate(Resources.Load("Prefabs/GUI/icon_number_shadow")))).guiText);
		icons[9]=new IconBox(((GameObject)(UnityEngine.Object.Instantiate(Resources.Load("Prefabs/GUI/icon_firefly")))).guiTexture, ((GameObject)(UnityEngine.Object.Instantiate(Resources.Load("Prefabs/GUI/icon_number")))).guiText, ((GameObject)(UnityEngine.Object.Instantiate(Resources.Load("Prefabs/GUI/icon_number_shadow")))).guiText);
		icons[10]=new IconBox(((GameObject)(UnityEngine.Object.Instantiate(Resources.Load("Prefabs/GUI/icon_beast_box")))).guiTexture, ((GameObject)(UnityEngine.Object.Instantiate(Resources.Load("Prefabs/GUI/icon_number")))).guiText, ((GameObject)(UnityEngine.Object.Instantiate(Resources.Load("Prefabs/GUI/icon_number_shadow")))).guiText);
		icons[11]=new IconBox(((GameObject)(UnityEngine.Object.Instantiate(Resources.Load("Prefabs/GUI/icon_aspi_box")))).guiTexture, ((GameObject)(UnityEngine.Object.Instantiate(Resources.Load("Prefabs/GUI/icon_number")))).guiText, ((GameObject)(UnityEngine.Object.Instantiate(Resources.Load("Prefabs/GUI/icon_number_shadow")))).guiText);
		
		
		//Initial propierties
		for(i=0;i<12;i++){
			// Icons are parented to this object and start hidden; Transition enables each one when
			// it animates.
			icons[i].icon.transform.parent=transform;
			icons[i].icon_number.transform.parent=transform;
			icons[i].icon_number_shadow.transform.parent=transform;
			
			icons[i].icon.enabled=false;
			icons[i].icon_number.enabled=false;
			icons[i].icon_number_shadow.enabled=false;
			
			//scale
			Rect insetbuffer=icons[i].icon.pixelInset;
			insetbuffer.width=icon_scale[input_type];
			insetbuffer.height=icon_scale[input_type];
			icons[i].icon.pixelInset=insetbuffer;
			
			// Icon 10 is grown by beast_box_addscale on top of the common size; with the default
			// 100 and a scale of 80 it becomes 180 pixels square.
			if(i==10){
				insetbuffer.width=insetbuffer.width+beast_box_addscale;
				insetbuffer.height=insetbuffer.height+beast_box_addscale;
				icons[i].icon.pixelInset=insetbuffer;
			}
			
			//open position
				icons[i].icon.transform.position=ank_position[input_type];
				icons[i].icon_number.transform.position=ank_position[input_type];
				Vector3 positionbuffer=icons[i].icon_number.transform.position;
				positionbuffer.z=positionbuffer.z+1;
				icons[i].icon_number.transform.position=positionbuffer;
				icons[i].icon_number_shadow.transform.position=ank_position[input_type];
				positionbuffer=icons[i].icon_number_shadow.transform.position;
				positionbuffer.z=positionbuffer.z+.5f;
				icons[i].icon_number_shadow.transform.position=positionbuffer;
		}
		
		// Waits until the end of the frame so the new objects exist before UpdateBoxMenu reads
		// Screen sizes and Game.boxs.
		yield return new WaitForEndOfFrame();
		UpdateBoxMenu();
		if(Game.relay.battle)Destroy(this.gameObject);
	}

	/// <summary>
	/// Recomputes each icon's open position and hit rectangle from the screen size, totals the box
	/// counts into boxs_number, refreshes the labels and the firefly texture, then raises update so
	/// Update re-plays the menu state with the new layout.
	/// </summary>
	public virtual void UpdateBoxMenu (){
		boxs_number=0;
		screen_center=new Vector2(Screen.width*.5f,Screen.height*.5f);
		// pixelInset is measured from the anchor's pixel position. Adding 0.5*size - anchor*size
		// moves the origin to screen centre: with width 1000 and anchor x 0.9 this gives -400, so
		// an offset of 0 lands on the centre.
		screen_anked=new Vector2(Screen.width*(.5f-ank_position[input_type].x),Screen.height*(.5f-ank_position[input_type].y));
		vector2buffer=new Vector2();

		//restart position
		vector2buffer=first_open_position[input_type];
		
		//position icons
		for(i=0;i<12;i++){
			//open position-Scail from first open position to last open position
			icons[i].open_position=(vector2buffer)+screen_anked;
			
			//rect for controll
			icons[i].rect.x=vector2buffer.x+screen_center.x;
			// Hit rectangles use screen-centre coordinates and icon_scale, without the icon 10
			// enlargement, and are compared against raw touch and mouse positions.
			icons[i].rect.y=vector2buffer.y+screen_center.y;
			icons[i].rect.width=icon_scale[input_type];
			icons[i].rect.height=icon_scale[input_type];
			
			// boxs_number is the total count over all boxes. When it is zero, the lock_prev and
			// lock_next auto-skip cannot run, so scrolling does not loop over empty boxes forever.
			boxs_number=boxs_number+Game.boxs[i];
			SetBoxNumber(i,false);
			
			// Grid of four columns: after icons 3 and 7, x resets and y advances one row. With an
			// increment of (80,-80), icons 0-3 sit at x 0,80,160,240, and icon 4 returns to x 0
			// one row lower.
			if(i==3 || i==7){
				vector2buffer.x=first_open_position[input_type].x;
				vector2buffer.y=vector2buffer.y+position_increment[input_type].y;
			}
			else vector2buffer.x=vector2buffer.x+position_increment[input_type].x;
		}

		//FireFly full
		if(Game.boxs[9]<100 && icon_firefly_full){
			icon_firefly_full=false;
			icons[9].icon.texture=icons_fyrefly[0];
		}
		else if(Game.boxs[9]>99 && !icon_firefly_full){
			icon_firefly_full=true;
			icons[9].icon.texture=icons_fyrefly[1];
		}

		// The touch zone is kept only as a rectangle for hit testing; its texture is hidden.
		touch_rect=touch_zone.pixelInset;
		touch_zone.enabled=false;
		update=true;
	}

	//Writte box number and (opcional) write the name of it
	public virtual void SetBoxNumber(int box_number,bool box_name){
		icons[box_number].icon_number.text=string.Empty;
		if(box_name) icons[box_number].icon_number.text=icons[box_number].icon_number.text+boxs_names[box_number]+"\n";

		if(box_number==9) icons[box_number].icon_number.text=icons[box_number].icon_number.text+Game.boxs[box_number]+" %";
		else icons[box_number].icon_number.text=icons[box_number].icon_number.text+Game.boxs[box_number]+"/5";
		icons[box_number].icon_number_shadow.text=icons[box_number].icon_number.text;

	}

	//Return the assign base color for the box icon
	public virtual Color GetIconColor (int icon_number,Color zero_color,Color active_color){
		// A box with a count above zero gets the active colour, and a count of zero or less gets
		// the empty colour.
		if(Game.boxs[icon_number]>0)colorbuffer=active_color;
		else colorbuffer=zero_color;
		return colorbuffer;
	} 

	//Make transitions to active the menu
	public virtual IEnumerator Open (){
		yield return new WaitForEndOfFrame();
		// Cancels the strip and close animations still running, so they do not keep writing to the
		// same icons.
		StopAllCoroutines();
		for(i=0;i<12;i++){
			if(Game.box_current[0]!=i){
				StartCoroutine(Transition(i,icons[i].open_position,GetIconColor(i,color_empty,color_open),true,(0.3f+UnityEngine.Random.value*.3f)));
			}else{
				StartCoroutine(Transition(i,icons[i].open_position+(Vector2)select_add_position,GetIconColor(i,color_selectempty,color_select),true,(0.3f+UnityEngine.Random.value*.3f)));
				SetBoxNumber(i,true);
			}
			icons[i].icon_number.enabled=true;
			icons[i].icon_number_shadow.enabled=true;
		}

	}
	
	/// <summary>
	/// Per frame, unless freeze_box_menu lies in the future: applies the update request, opens or
	/// closes the menu, scrolls the strip, then reads input for the next frame. Touch input and
	/// button/mouse input are handled on separate paths.
	/// </summary>
	public virtual void Update (){
		if(!(freeze_box_menu>=Time.time)){
			//update
			if(update){
				update=false;
				// Swaps is_open so that the open or close branch below runs this same frame. A
				// closed menu is re-closed and an open one is reopened; timeScale is reset first
				// because opening requires it to be 1.
				if(!is_open){
					is_open=true;
					open=false;
				}
				else{
					Time.timeScale=1;
					is_open=false;
					open=true;
				}
			}
			//Direct Open
			if(open && !is_open && Time.timeScale==1){
				is_open=true;
				transition_time=Time.time+freeze_time;
				Time.timeScale=0.001f;
				StartCoroutine(Open());
			}
			
			//close
			if(!open && is_open){
				is_open=false;
				prev=false;
				next=false;
				transition_time=Time.time+freeze_time;
				StopAllCoroutines();
				for(i=0;i<12;i++){
					//restart from position
					vector2buffer.Set(icons[i].icon.pixelInset.x,icons[i].icon.pixelInset.y);
					//animate current box
					if(i==Game.box_current[0]){
						StartCoroutine(Transition(i,current_box_position[input_type],GetIconColor(i,color_empty,color_open),true,0.7f));
						icons[i].icon_number.enabled=true;
						icons[i].icon_number_shadow.enabled=true;
						SetBoxNumber(i,false);
					}//animate prev box
					else if(i==(int)Mathf.Repeat(Game.box_current[0]-1,12)){
						StartCoroutine(Transition(i,prev_box_position[input_type],GetIconColor(i,color_halfempty,color_halfopen),true,0.7f));
						icons[i].icon_number.enabled=false;
						icons[i].icon_number_shadow.enabled=false;
					}//animate next box
					else if(i==(int)Mathf.Repeat(Game.box_current[0]+1,12)){
						StartCoroutine(Transition(i,next_box_position[input_type],GetIconColor(i,color_halfempty,color_halfopen),true,0.7f));
						icons[i].icon_number.enabled=false;
						icons[i].icon_number_shadow.enabled=false;
					}//animate current position
					else{
						StartCoroutine(Transition(i,current_box_position[input_type],color_close,false,(0.3f+UnityEngine.Random.value*.3f)));
						icons[i].icon_number.enabled=false;
						icons[i].icon_number_shadow.enabled=false;
					}
				}
				
				// Restores normal speed only when the slowdown set by opening is still in place.
				if(Time.timeScale==.001f) Time.timeScale=1;
			}
			
			//move to prev
			if(!is_open && !(transition_time>=Time.time) && (prev || (lock_prev && boxs_number>0))){

				prev=false;
				lock_prev=false;
				lock_next=false;
				transition_time=Time.time+freeze_time;
				StopAllCoroutines();
				
				intbuffer=(int)Mathf.Repeat(Game.box_current[0]-2,12);
				intbuffer2=(int)Mathf.Repeat(Game.box_current[0]-1,12);
				intbuffer3=(int)Mathf.Repeat(Game.box_current[0]+1,12);
				//animate prev box
				for(i=0;i<12;i++){
					if(i==intbuffer){
						// The entering icon is placed at the off-strip position at once, so its
						// Transition starts from there rather than from wherever it was left.
						Rect insetbuffer=icons[intbuffer].icon.pixelInset;
						insetbuffer.x=out_prev_box_position[input_type].x;
						insetbuffer.y=out_prev_box_position[input_type].y;
						icons[intbuffer].icon.pixelInset=insetbuffer;
						
						icons[intbuffer].icon_number.pixelOffset=new Vector2(out_prev_box_position[input_type].x+number_position.x,out_prev_box_position[input_type].y+number_position.y);
						
						icons[intbuffer].icon_number_shadow.pixelOffset=icons[intbuffer].icon_number.pixelOffset+shadow_position;
						StartCoroutine(Transition(intbuffer,prev_box_position[input_type],GetIconColor(intbuffer,color_halfempty,color_halfopen),true, (0.3f+UnityEngine.Random.value*.3f)));
						icons[intbuffer].icon_number.enabled=false;
						icons[intbuffer].icon_number_shadow.enabled=false;
					}
					else if(i==intbuffer2){
						StartCoroutine(Transition(intbuffer2,current_box_position[input_type],GetIconColor(intbuffer2,color_empty,color_open),true,0.3f+UnityEngine.Random.value*.3f));
						icons[intbuffer2].icon_number.enabled=true;
						icons[intbuffer2].icon_number_shadow.enabled=true;
					}
					else if(i==Game.box_current[0]){
						StartCoroutine(Transition(i,next_box_position[input_type],GetIconColor(i,color_halfempty,color_halfopen),true,0.3f+UnityEngine.Random.value*.3f));
						icons[i].icon_number.enabled=false;
						icons[i].icon_number_shadow.enabled=false;
					}
					else if(i==intbuffer3){
						StartCoroutine(Transition(intbuffer3,out_next_box_position[input_type],color_close,false,(0.3f+UnityEngine.Random.value*.3f)));
						icons[intbuffer3].icon_number.enabled=false;
						icons[intbuffer3].icon_number_shadow.enabled=false;
					}else {
						icons[i].icon_number.enabled=false;
						icons[i].icon_number_shadow.enabled=false;
						icons[i].icon.enabled=false;
					}
				}
				//Set the values for avoid quick inputs
				freeze_create=Time.time+.3f;

				// The selection changes only after the animations are started, because the loop
				// above relies on the old index.
				Game.box_current[0]=(int)Mathf.Repeat(Game.box_current[0]-1,12);


				// Landing on an empty box arms lock_prev, so the following allowed frame steps
				// back again until a non-empty box is reached.
				if(Game.boxs[Game.box_current[0]]==0)lock_prev=true;
			}

			//move to next
			if(!is_open && !(transition_time>=Time.time) && (next || (lock_next && boxs_number>0))){

				next=false;
				lock_prev=false;
				lock_next=false;
				transition_time=Time.time+freeze_time;
				StopAllCoroutines();
				
				intbuffer=(int)Mathf.Repeat(Game.box_current[0]+2,12);
				intbuffer2=(int)Mathf.Repeat(Game.box_current[0]+1,12);
				intbuffer3=(int)Mathf.Repeat(Game.box_current[0]-1,12);
				//animate prev box

				for(i=0;i<12;i++){
					if(i==intbuffer){
						Rect insetbuffer=icons[intbuffer].icon.pixelInset;
						insetbuffer.x=out_next_box_position[input_type].x;
						insetbuffer.y=out_next_box_position[input_type].y;
						icons[intbuffer].icon.pixelInset=insetbuffer;
						
						icons[intbuffer].icon_number.pixelOffset=new Vector2(out_next_box_position[input_type].x+number_position.x,out_next_box_position[input_type].y+number_position.y);
						
						icons[intbuffer].icon_number_shadow.pixelOffset=icons[intbuffer].icon_number.pixelOffset+shadow_position;
						StartCoroutine(Transition(intbuffer,next_box_position[input_type],GetIconColor(intbuffer,color_halfempty,color_halfopen),true,(0.3f+UnityEngine.Random.value*.3f)));
						icons[intbuffer].icon_number.enabled=false;
						icons[intbuffer].icon_number_shadow.enabled=false;
					}
					else if(i==intbuffer2){
						StartCoroutine(Transition(intbuffer2,current_box_position[input_type],GetIconColor(intbuffer2,color_empty,color_open),true,(0.3f+UnityEngine.Random.value*.3f)));
						icons[intbuffer2].icon_number.enabled=true;
						icons[intbuffer2].icon_number_shadow.enabled=true;
					}
					else if(i==Game.box_current[0]){
						StartCoroutine(Transition(i,prev_box_position[input_type],GetIconColor(i,color_halfempty,color_halfopen),true,(0.3f+UnityEngine.Random.value*.3f)));
						icons[i].icon_number.enabled=false;
						icons[i].icon_number_shadow.enabled=false;
					}
					else if(i==intbuffer3){
						StartCoroutine(Transition(intbuffer3,out_prev_box_position[input_type],color_close,false,(0.3f+UnityEngine.Random.value*.3f)));
						icons[intbuffer3].icon_number.enabled=false;
						icons[intbuffer3].icon_number_shadow.enabled=false;
					}else {
						icons[i].icon_number.enabled=false;
						icons[i].icon_number_shadow.enabled=false;
						icons[i].icon.enabled=false;
					}
				}

				//Set the values for avoid quick inputs
				freeze_create=Time.time+.3f;
				Game.box_current[0]=(int)Mathf.Repeat(Game.box_current[0]+1,12);
				if(Game.boxs[Game.box_current[0]]==0)lock_next=true;
			}


				//send inputs to closest box pressed
				if(Input_Relay.is_touch_control && box_menu_controller!=4 && !Input_Relay.relay.debug_touch_mod){
					touch_current=Input.touches;
					touch_box_select_down=false;
					for(i=0;i<touch_current.Length;i++){
						//touch control
						if(is_open){
							// Hit tests use strict bounds, so a touch exactly on an icon edge
							// selects nothing.
							if(touch_box_select_id==-1 || touch_box_select_id==touch_current[i].fingerId){
								for(y=0;y<12;y++){
									if( touch_current[i].position.x<icons[y].rect.xMax &&
									    touch_current[i].position.x>icons[y].rect.xMin &&
									    touch_current[i].position.y<icons[y].rect.yMax &&
									    touch_current[i].position.y>icons[y].rect.yMin){
										if(Game.box_current[0]!=y){
											SetBoxNumber(Game.box_current[0],false);
											StartCoroutine(Transition(Game.box_current[0],icons[Game.box_current[0]].open_position,GetIconColor(Game.box_current[0],color_empty,color_open),true,0.2f));
											StartCoroutine(Transition(y,icons[y].open_position+(Vector2)select_add_position,GetIconColor(y,color_selectempty,color_select),true,0.2f));
											SetBoxNumber(y,true);
											Game.box_current[0]=y;
										}
										break;
									}
								}
								if(touch_box_select_id!=-1 && touch_box_select_id==touch_current[i].fingerId)touch_box_select_down=true;
							}
							// While the menu is open, touches never reach the open and scroll
							// handling below.
							freeze_create=Time.time+.1f;
							continue;
						}
						
						//open menu
						if(!(transition_time>=Time.time)){
							// Only one finger owns the touch zone at a time. Its id is also passed
							// to Input_Relay.touch_freeze_id, and its start point becomes the
							// origin for the drag offsets.
							if(menu_current_id==-1 && 
							   (touch_current[i].position.x<touch_rect.xMax && touch_current[i].position.x>touch_rect.xMin &&
							 	touch_current[i].position.y<touch_rect.yMax && touch_current[i].position.y>touch_rect.yMin)
							   ){
								menu_current_id=touch_current[i].fingerId;
								Input_Relay.touch_freeze_id=touch_current[i].fingerId;
								menu_start_position=touch_current[i].position;
								menu_current_position=Vector2.zero;
								menu_pressed=true;                                                                              //menu flag like down
								continue;
							}

							//if the touch is from active finger and input for this controller is in 
							if(touch_current[i].fingerId==menu_current_id){
								menu_pressed=true;
								menu_current_position=touch_current[i].position-menu_start_position;                     
							}
						}
					}
					
					// Drag thresholds are 30 pixels, checked in the order up, down, right. Up and
					// down also move the origin 30 pixels, so a drag of 95 pixels upward yields
					// one scroll per frame until the offset drops back under 30. Dragging right
					// opens the menu and hands the finger over to box selection.
					if(menu_pressed){                       //check for activate touch for move boxs
						if(!(transition_time>=Time.time)){
											if(menu_current_position.y>30){                                       //up
												menu_start_position.y=menu_start_position.y+30;                          //this for updates the ank position
												prev=true;
											}else if(menu_current_position.y<-30){						           //down
												menu_start_position.y=menu_start_position.y-30;                          //this for updates the ank position
												next=true;
											}else if(menu_current_position.x>30){		                           //right
												open=true;
												touch_box_select_id=menu_current_id;
												menu_current_id=-1;
											}
						}
					}else if(!(transition_time>=Time.time)){
						// A frame with no matching touch releases the menu finger; during a
						// transition the finger is not tracked, so it is kept.
						menu_current_id=-1;
					}
					// Cleared each frame so menu_pressed only reflects touches seen this frame.
					menu_pressed=false;
					// The menu closes once the finger that opened it is no longer touching. A menu
					// opened without such a finger stays open on this path.
					if(is_open && !touch_box_select_down && touch_box_select_id!=-1){
						touch_box_select_id=-1;
						open=false;
					}
				}else{   //standar control

					//get mouse position
					mouse_position=Input.mousePosition;
					
					//ManageInputs
					
					//select box by mouse or open
						if(is_open){
							if(Input.GetMouseButtonDown(0))	{
								for(y=0;y<12;y++){
									if(!(mouse_position.x>=icons[y].rect.xMax) && !(mouse_position.x<=icons[y].rect.xMin) && 
									   !(mouse_position.y>=icons[y].rect.yMax) && !(mouse_position.y<=icons[y].rect.yMin)
									   ){
										
										SetBoxNumber(Game.box_current[0],false);
										StartCoroutine(Transition(Game.box_current[0],icons[Game.box_current[0]].open_position,GetIconColor(Game.box_current[0],color_empty,color_open),true,0.2f));
										StartCoroutine(Transition(y,icons[y].open_position+(Vector2)select_add_position,GetIconColor(y,color_selectempty,color_select),true,0.2f));
										
										SetBoxNumber(y,true);
										Game.box_current[0]=y;
										break;
									}
								}
							}else if(!direction_in && !(Mathf.Abs(Input_Relay.horizontal[0])+Mathf.Abs(Input_Relay.vertical[0])<=.4f)){
								direction_in=true;
								// The larger axis wins. Horizontal steps one box, and vertical
								// steps four, one grid row, with wrapping: from box 1, up gives
								// Repeat(-3,12) = 9.
								if(!(Mathf.Abs(Input_Relay.horizontal[0])<=Mathf.Abs(Input_Relay.vertical[0]))){
									if(!(Input_Relay.horizontal[0]<=0)){
										SetBoxNumber(Game.box_current[0],false);
										StartCoroutine(Transition(Game.box_current[0],icons[Game.box_current[0]].open_position,GetIconColor(Game.box_current[0],color_empty,color_open),true,.2f));
										Game.box_current[0]=(int)Mathf.Repeat(Game.box_current[0]+1,12);
										SetBoxNumber(Game.box_current[0],true);
										StartCoroutine(Transition(Game.box_current[0],icons[Game.box_current[0]].open_position+(Vector2)select_add_position,GetIconColor(Game.box_current[0],color_selectempty,color_select),true,0.2f));
									}else{
										SetBoxNumber(Game.box_current[0],false);
										StartCoroutine(Transition(Game.box_current[0],icons[Game.box_current[0]].open_position,GetIconColor(Game.box_current[0],color_empty,color_open),true,.2f));
										Game.box_current[0]=(int)Mathf.Repeat(Game.box_current[0]-1,12);
										SetBoxNumber(Game.box_current[0],true);
										StartCoroutine(Transition(Game.box_current[0],icons[Game.box_current[0]].open_position+(Vector2)select_add_position,GetIconColor(Game.box_current[0],color_selectempty,color_select),true,0.2f));
									}
								}else{
									if(!(Input_Relay.vertical[0]<=0)){
										SetBoxNumber(Game.box_current[0],false);
										StartCoroutine(Transition(Game.box_current[0],icons[Game.box_current[0]].open_position,GetIconColor(Game.box_current[0],color_empty,color_open),true,.2f));
										Game.box_current[0]=(int)Mathf.Repeat(Game.box_current[0]-4,12);
										SetBoxNumber(Game.box_current[0],true);
										StartCoroutine(Transition(Game.box_current[0],icons[Game.box_current[0]].open_position+(Vector2)select_add_position,GetIconColor(Game.box_current[0],color_selectempty,color_select),true,0.2f));
									}else{
										SetBoxNumber(Game.box_current[0],false);
										StartCoroutine(Transition(Game.box_current[0],icons[Game.box_current[0]].open_position,GetIconColor(Game.box_current[0],color_empty,color_open),true,.2f));
										Game.box_current[0]=(int)Mathf.Repeat(Game.box_current[0]+4,12);
										SetBoxNumber(Game.box_current[0],true);
										StartCoroutine(Transition(Game.box_current[0],icons[Game.box_current[0]].open_position+(Vector2)select_add_position,GetIconColor(Game.box_current[0],color_selectempty,color_select),true,0.2f));
									}
								}
							}else if(direction_in){
								if(Mathf.Abs(Input_Relay.horizontal[0])+Mathf.Abs(Input_Relay.vertical[0])<.3f)direction_in=false;
							}
						}
						// Holding the button once its charge time has passed opens the menu.
						// Releasing it while open closes the menu, and releasing it before the
						// charge time scrolls to the next box. Each case resets the charge to 0,
						// so a held button keeps the menu open.
						if(Input_Relay.box_menu[box_menu_controller] && Input_Relay.box_menu_charge[box_menu_controller]<Time.time){
							//open
							open=true;
							Input_Relay.box_menu_charge[box_menu_controller]=0;
						}else if(is_open && !Input_Relay.box_menu[box_menu_controller]){
							//close		
							open=false;
							Input_Relay.box_menu_charge[box_menu_controller]=0;
						}else if(!Input_Relay.box_menu[box_menu_controller] && Input_Relay.box_menu_charge[box_menu_controller]>Time.time){
							//quick change box with select_button
							next=true;
							Input_Relay.box_menu_charge[box_menu_controller]=0;
						}
				}
		}
	}

	//Animate boxes
	//Event for move icon from current position to end_position
	//inputs are freeze during animations, unless box menu is open
	public virtual IEnumerator Transition (int icon_number,Vector2 end_position,Color end_color,bool end_enabled,float time){
		icons[icon_number].icon.enabled=true;
		float normalized_time=0;
		Rect insetbuffer;
		// Icon 10 is stored with beast_box_addpose added. Removing it here gives the start
		// position in the same frame as the other icons; it is added back after each write.
		if(icon_number==10){
			insetbuffer=icons[icon_number].icon.pixelInset;
			insetbuffer.x=insetbuffer.x-beast_box_addpose.x;
			insetbuffer.y=insetbuffer.y-beast_box_addpose.y;
			icons[icon_number].icon.pixelInset=insetbuffer;
		}
		Vector2 start_position=new Vector2();
		start_position.Set(icons[icon_number].icon.pixelInset.x,icons[icon_number].icon.pixelInset.y);
		Color start_color=new Color();
		start_color=icons[icon_number].icon.color;
		// The loop stops early if time is fully paused. The icon still snaps to its end state
		// below, so it never stays half-way.
		while(!(normalized_time>=1)&&Time.timeScale!=0){
			insetbuffer=icons[icon_number].icon.pixelInset;
			insetbuffer.x=Mathf.Lerp(start_position.x,end_position.x,grow_curve.Evaluate(normalized_time));
			insetbuffer.y=Mathf.Lerp(start_position.y,end_position.y,grow_curve.Evaluate(normalized_time));
			icons[icon_number].icon.pixelInset=insetbuffer;
			
			icons[icon_number].icon_number.pixelOffset=new Vector2(insetbuffer.x+number_position.x,insetbuffer.y+number_position.y);
			
			icons[icon_number].icon_number_shadow.pixelOffset=icons[icon_number].icon_number.pixelOffset+shadow_position;
			
			if(icon_number==10){
				insetbuffer.x=insetbuffer.x+beast_box_addpose.x;
				insetbuffer.y=insetbuffer.y+beast_box_addpose.y;
				icons[icon_number].icon.pixelInset=insetbuffer;
			}
			
			// The colour reaches its target at half the duration, because normalized_time is
			// doubled.
			icons[icon_number].icon.color=Color.Lerp(start_color,end_color,normalized_time*2);
			yield return new WaitForEndOfFrame();
			// Dividing by timeScale turns scaled frame time back into real time, so a 0.3 second
			// move still takes about 0.3 seconds while the open menu runs the game at 0.001.
			normalized_time=normalized_time+((Time.deltaTime/time)/Time.timeScale);
		}
		// Final snap to the exact end position and labels, which the curve may not have reached on
		// the last frame.
		insetbuffer=icons[icon_number].icon.pixelInset;
		insetbuffer.x=end_position.x;
		insetbuffer.y=end_position.y;
		icons[icon_number].icon.pixelInset=insetbuffer;
		
		icons[icon_number].icon_number.pixelOffset=new Vector2(end_position.x+number_position.x,end_position.y+number_position.y);
		
		icons[icon_number].icon_number_shadow.pixelOffset=icons[icon_number].icon_number.pixelOffset+shadow_position;
		
		if(icon_number==10){
			insetbuffer.x=insetbuffer.x+beast_box_addpose.x;
			insetbuffer.y=insetbuffer.y+beast_box_addpose.y;
			icons[icon_number].icon.pixelInset=insetbuffer;
		}
		icons[icon_number].icon.enabled=end_enabled;
	}



}
