using System.Linq;
using UnityEngine;
using Xunit;

// J31: console menu events and the purchase gate, on the SDK stand-in (IsOUYA() is false here, so
// the console-only branches - Demo_mode_group shown, Trigger_loadscene's eject and purchase
// request - can't be reached; the tests cover the off-console branches and Demo_mode's answer).
public class J31_OuyaGate : EngineTest
{
	public J31_OuyaGate() { Demo_mode.demo_state = 0; }

	public override void Dispose()
	{
		OuyaGameObject.SetGameBoughtForTests(false);
		base.Dispose();
	}

	static Nav_Menu Camera()
	{
		var cam = new GameObject("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		return cam.AddComponent<Nav_Menu>();
	}

	// The SDK's object as the scene holds it: the SDK's purchase component and Demo_mode, its receiver.
	static void SdkObject()
	{
		var sdk = new GameObject("OuyaGameObject");
		sdk.AddComponent<OuyaGameObject>();
		sdk.AddComponent<Demo_mode>();
	}

	static Trigger_loadscene Trigger(bool hero)
	{
		var door = new GameObject("door");
		door.AddComponent<MeshRenderer>();
		var box = door.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.enabled = false;
		var trigger = door.AddComponent<Trigger_loadscene>();
		trigger.scene_to_load = "Atlas map";
		var body = new GameObject("tod");
		body.AddComponent<Rigidbody>().isKinematic = true;
		body.AddComponent<BoxCollider>();
		// Only the hero's flag matters here: its frame code needs a whole level.
		var control = body.AddComponent<Character_Control>();
		control.enabled = false;
		control.tod = hero;
		return trigger;
	}

	[Fact]
	public void J31_MenuEvents_LoggedUntilDestroyed()
	{
		var go = new GameObject("ouya");
		go.AddComponent<OuyaShowJavaScript>();
		try
		{
			Step();
			OuyaSDK.SimulateMenuButtonUpForTests();
			OuyaSDK.SimulateMenuAppearingForTests();
			OuyaSDK.SimulatePauseForTests();
			OuyaSDK.SimulateResumeForTests();
			Assert.Equal(new[] { "Void OuyaMenuButtonUp()", "Void OuyaMenuAppearing()", "Void OuyaOnPause()", "Void OuyaOnResume()" },
				log.Where(l => l.StartsWith("Void Ouya")));
		}
		finally
		{
			Object.Destroy(go);
			Step();
		}
		int before = log.Count;
		OuyaSDK.SimulateMenuButtonUpForTests();
		OuyaSDK.SimulatePauseForTests();
		Assert.Equal(before, log.Count);
	}

	[Fact]
	public void J31_Unbought_OffConsole_GroupHidden_LevelLoads()
	{
		Camera();
		SdkObject();
		var group = new GameObject("demo group");
		group.AddComponent<Demo_mode_group>();
		Trigger(true);
		Step();
		Assert.Equal(OuyaGameObject.NotBought, Demo_mode.demo_state);
		Assert.False(PlayerPrefs.HasKey("game_bought"));
		Assert.False(group.activeSelf);
		EngineHost.RunFor(1.5f);
		Assert.DoesNotContain("load", log);
		Assert.Empty(EngineHost.Errors);
		EngineHost.RunFor(1f);
		Assert.Contains("load", log);
		Assert.Contains("[scene] LoadLevelScene", log);
		Assert.Equal("Atlas map", Load_Screen.current_load_level);
	}

	[Fact]
	public void J31_Gate_IgnoresBodyThatIsNotTheHero()
	{
		Camera();
		Trigger(false);
		EngineHost.RunFor(3f);
		Assert.DoesNotContain("load", log);
		Assert.DoesNotContain("[scene] LoadLevelScene", log);
		Assert.Empty(EngineHost.Errors);
	}

	// One "bought" answer is kept at once; "deleteOuyaPurchase" (the console's protocol repair) drops it.
	[Fact]
	public void J31_BoughtAnswer_StoredAtOnce_DeletedByConsol()
	{
		OuyaGameObject.SetGameBoughtForTests(true);
		var nav = Camera();
		SdkObject();
		Step();
		Assert.Equal(1, PlayerPrefs.GetInt("game_bought"));
		nav.Consol("deleteOuyaPurchase");
		Assert.False(PlayerPrefs.HasKey("game_bought"));
	}
}
