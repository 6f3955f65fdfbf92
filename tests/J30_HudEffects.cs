/*
 * Checks HUD helpers that work in viewport space, and the Flash effect. Labels follow world
 * objects and clamp to the screen, pairs blink, popups grow then remove themselves, icons shrink,
 * slide or grow under touch, titles gain a shadow, and a counter shows the frame rate. Gui places
 * every HUD object at the viewport centre (0.5, 0.5), so moves and clamps are measured from there.
 * Flash tests build PoulpeIA enemies with Poulpe and check which are stunned by distance.
 */
using UnityEngine;
using Xunit;

/// <summary>J30: HUD helpers follow, blink, fade and remove themselves; a flash stuns the poulpes around it; the FPS counter.</summary>
public class J30_HudEffects : LevelTest
{
	/// <summary>
	/// Creates a named object with the given components at the viewport centre.
	/// </summary>
	static GameObject Gui(string name, params System.Type[] types)
	{
		var go = new GameObject(name, types);
		go.transform.position = new Vector3(0.5f, 0.5f, 0);
		return go;
	}

	[Fact]
	public void J30_RoboxLabelFollowsItOnScreen_LabelsWithoutTargetHideOrGo()
	{
		LoadLevel();
		// Player index 1 gets the label named Follow_P2.
		game.AddPlayer(1, new Vector3(3, 1, 0)); // a robox joins: its label follows it
		Step(2);
		Transform robox = game.players[1].transform;
		GameObject label = GameObject.Find("Follow_P2(Clone)");
		// The label aims 3 units above the robox, and each viewport coordinate is clamped to
		// 0.1–0.9.
		Vector3 vp = Camera.main.WorldToViewportPoint(robox.position + new Vector3(0, 3, 0));
		Assert.Equal(Mathf.Clamp(vp.x, 0.1f, 0.9f), label.transform.position.x, 3);
		Assert.Equal(Mathf.Clamp(vp.y, 0.1f, 0.9f), label.transform.position.y, 3);
		float d = Vector3.Distance(robox.position, Camera.main.transform.position);
		// Alpha is 0 up to 15 units from the camera and 1 at 30. At 22.5 units, 22.5/15 − 1 gives
		// 0.5.
		Assert.Equal(Mathf.Lerp(0, 1, d / 15 - 1), label.guiText.material.color.a, 3);
		robox.position += new Vector3(-300, 0, 0); // far off screen: held 10% in from the edge
		Step();
		Assert.Equal(0.1f, label.transform.position.x, 3);

		var crate = new GameObject("crate");
		var follow = Gui("crate_label", typeof(GUITexture), typeof(GUI_Follow)).GetComponent<GUI_Follow>();
		follow.target = crate.transform;
		// This label is kept once its target is gone. life_bar keeps the default and goes with its
		// target.
		follow.kill_without_target = false;
		var life = Gui("life_bar", typeof(GUITexture), typeof(GUI_Follow)).GetComponent<GUI_Follow>();
		life.target = crate.transform;
		Step();
		Object.Destroy(crate);
		Step(2);
		// Moving to x = 9999 hides the kept label off screen.
		Assert.Equal(9999f, follow.transform.position.x); // kept, hidden
		Assert.False(life); // removed with its target
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void J30_LabelsBlinkFadeAndRemoveThemselves()
	{
		EngineHost.RunFor(1);

		// A blinking pair swaps every blink_frequence seconds.
		var blink = Gui("wait_p2", typeof(GUI_Blink)).GetComponent<GUI_Blink>();
		blink.A_ = Gui("A", typeof(GUITexture)).guiTexture;
		blink.B_ = Gui("B", typeof(GUITexture)).guiTexture;
		Step();
		// B shows first. After 1.05 s A has taken over.
		Assert.True(blink.B_.enabled && !blink.A_.enabled);
		EngineHost.RunFor(1.05f);
		Assert.True(blink.A_.enabled && !blink.B_.enabled);

		// A popup text grows, holds, shrinks and removes itself, counting from its own start.
		GameObject popup = Gui("popup", typeof(GUIText), typeof(GuiText_Fade));
		popup.guiText.text = "+100";
		// Rising 0.1 a second from y = 0.5, after 2.25 s it sits at 0.5 + 0.225 = 0.725.
		popup.GetComponent<GuiText_Fade>().speed = new Vector2(0, 0.1f);
		EngineHost.RunFor(0.25f);
		Assert.InRange(popup.guiText.fontSize, 13, 17);
		EngineHost.RunFor(2);
		Assert.Equal(30, popup.guiText.fontSize);
		Assert.Contains("+100", EngineHost.Drawn);
		Assert.InRange(popup.transform.position.y, 0.72f, 0.73f);
		// It shrinks from 30 back to 10–20 by 4.75 s and is gone by 5.05 s.
		EngineHost.RunFor(2.5f);
		Assert.InRange(popup.guiText.fontSize, 10, 20);
		EngineHost.RunFor(0.3f);
		Assert.False(popup);
	}

	static PoulpeIA Poulpe(string name, Vector3 at)
	{
		var go = new GameObject(name);
		go.layer = Level.EnemyLayer;
		go.transform.position = at;
		go.AddComponent<Rigidbody>();
		go.AddComponent<BoxCollider>();
		var ia = go.AddComponent<PoulpeIA>();
		ia.lookat = Child(go, "lookat").transform;
		ia.anime_model = Child(go, "model");
		ia.anime_model.AddComponent<Animation>();
		ia.anime_parry = "parry";
		return ia;
	}

	[Fact]
	public void J30_FlashStunsThePoulpesAroundItAndDims()
	{
		LoadLevel();
		// The near poulpe is 2 units from the flash at (1,1,0) and the far one is 11 units away.
		// Only the near one is stunned, for about 6 s, and plays its parry clip.
		PoulpeIA near = Poulpe("poulpe_near", new Vector3(3, 1, 0)), far = Poulpe("poulpe_far", new Vector3(12, 1, 0));
		Step(2);
		var flash = new GameObject("flash", typeof(Light), typeof(Flash));
		flash.transform.position = new Vector3(1, 1, 0);
		flash.GetComponent<Flash>().auto_kill = 0.5f;
		Step();
		Assert.InRange(near.flash_time, Time.time + 5.9f, Time.time + 6.01f);
		Assert.True(near.anime_model.animation["parry"].enabled);
		Assert.Equal(0f, far.flash_time);
		Assert.InRange(flash.light.intensity, 0.8f, 0.9f); // dims by 8 a second
		EngineHost.RunFor(0.2f);
		// The light is off 0.2 s later, and auto_kill removes the flash at 0.5 s.
		Assert.False(flash.light.enabled);
		EngineHost.RunFor(0.3f);
		Assert.False(flash);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void J30_IconsShrinkSlideGrowAndShadow_FpsCounterShowsTheFrameRate()
	{
		GameObject hit = Gui("hit_icon", typeof(GUITexture), typeof(GuiTexture_Fade));
		hit.guiTexture.pixelInset = new Rect(-50, -50, 100, 100);
		GameObject leg = Gui("icon_leg", typeof(GUITexture), typeof(GuiTexture_Transition));
		leg.guiTexture.pixelInset = new Rect(-100, -100, 200, 200);
		leg.guiTexture.enabled = false;
		GameObject wave = Gui("wave_text", typeof(GUIText), typeof(GuiTexture_Transition));
		wave.guiText.fontSize = 10;
		wave.GetComponent<GuiTexture_Transition>().end_kill = true;
		wave.GetComponent<GuiTexture_Transition>().end_scale = 40;
		GameObject pad = Gui("jump_button", typeof(GUITexture), typeof(Touch_Effect));
		pad.guiTexture.pixelInset = new Rect(0, 0, 64, 64);
		GameObject fps = Gui("fps", typeof(GUIText), typeof(cb));
		Step();
		Assert.True(leg.guiTexture.enabled);
		pad.GetComponent<Touch_Effect>().touch = true;
		EngineHost.RunFor(0.1f);
		// A touch adds 10 px to every side and keeps the inset centred: 64 becomes 84, starting at
		// -10.
		Assert.Equal(new Rect(-10, -10, 84, 84), pad.guiTexture.pixelInset); // grown by scale, centred
		Rect inset = hit.guiTexture.pixelInset;
		Assert.InRange(inset.width, 40, 50);
		// As the hit icon shrinks, its x stays at minus half its width, so it stays centred.
		Assert.Equal(inset.width * -0.5f, inset.x, 3);
		EngineHost.RunFor(0.3f);
		Assert.False(hit);
		// The leg icon slides to the lower-right (0.9, 0.1), shrinks from 200 to 80 px wide, then
		// drops its transition component.
		Assert.Equal(new Vector3(0.9f, 0.1f, 0).ToString(), leg.transform.position.ToString());
		Assert.Equal(80f, leg.guiTexture.pixelInset.width, 3);
		Assert.Null(leg.GetComponent<GuiTexture_Transition>()); // kept at its end state
		Assert.False(wave); // end_kill
		pad.GetComponent<Touch_Effect>().touch = false;
		EngineHost.RunFor(0.1f);
		Assert.Equal(new Rect(0, 0, 64, 64), pad.guiTexture.pixelInset);
		// The counter shows two decimals.
		Assert.Equal("60.00", fps.guiText.text);
		Time.timeScale = 0;
		Step();
		Assert.Equal(0f, pad.guiTexture.pixelInset.width); // hidden while paused
		Time.timeScale = 1;

		GameObject title = Gui("title", typeof(GUIText), typeof(GuiTextShadow));
		title.guiText.text = "Options";
		// A shader-less material, used only to check that the shadow receives this same instance.
		var dark = new Material((Shader)null);
		title.GetComponent<GuiTextShadow>().new_mat = dark;
		Step(2);
		Assert.Equal(1, title.transform.childCount);
		GUIText shadow = title.transform.GetChild(0).guiText;
		Assert.Equal(new Vector2(-4, -4), shadow.pixelOffset);
		Assert.Same(dark, shadow.material);
		// At z = -1 the shadow draws beneath the title, offset 4 px down and to the left.
		Assert.Equal(-1f, shadow.transform.position.z);
		// The shadow script runs once and removes itself, and the shadow copy carries none.
		Assert.Null(title.GetComponent<GuiTextShadow>());
		Assert.Null(shadow.GetComponent<GuiTextShadow>());
		Assert.Empty(EngineHost.Errors);
	}
}
