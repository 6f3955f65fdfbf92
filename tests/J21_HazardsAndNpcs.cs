using UnityEngine;
using Xunit;

/// <summary>J21: the level's hazards and NPCs: searchlight, scientist, alarm, hammer, meka arm, dead bag.</summary>
public class J21_HazardsAndNpcs : LevelTest
{
	static GameObject Go(string name, GameObject parent, Vector3 at, params System.Type[] types)
	{
		var go = new GameObject(name);
		if (parent) go.transform.parent = parent.transform;
		go.transform.localPosition = at;
		foreach (var t in types) go.AddComponent(t);
		return go;
	}

	static Animation Anim(GameObject go, params string[] clips)
	{
		var anim = go.GetComponent<Animation>() ?? go.AddComponent<Animation>();
		foreach (string clip in clips) anim.AddClip(new AnimationClip(), clip);
		return anim;
	}

	static Alarme Alarm(string name)
	{
		GameObject go = Go(name, null, new Vector3(0, 6, 0), typeof(Light), typeof(AudioSource));
		go.audio.clip = new AudioClip();
		return go.AddComponent<Alarme>();
	}

	[Fact]
	public void J21_Searchlight_LightingThePlayer_RaisesItsTriggersAndCommands_AlarmPulsesUntilOff()
	{
		Sentinelle light = null;
		Alarme siren = null, beacon = null;
		LoadLevel(beforeStart: g =>
		{
			siren = Alarm("siren");
			beacon = Alarm("beacon");
			beacon.duration = 1.5f;
			GameObject go = Go("sentinelle", null, new Vector3(0, 8, 0), typeof(AudioSource));
			go.SetActive(false);
			light = go.AddComponent<Sentinelle>();
			light.reload_time = 0.5f;
			light.lookat = Go("lookat", go, Vector3.zero).transform;
			light.spot_light = Go("spot", light.lookat.gameObject, new Vector3(0, -0.5f, 0), typeof(Light), typeof(LineRenderer)).GetComponent<Light>();
			light.anime_model = Anim(Go("model", go, Vector3.zero), "open", "close");
			light.sound = new[] { new AudioClip(), new AudioClip() };
			light.Trigger = new[] { beacon.gameObject };
			light.SendComand = new[] { new SendCmd { target = siren.gameObject, comand = "On" } };
			go.SetActive(true);
		});
		Assert.Equal(0, light.spot_light.intensity);
		EngineHost.RunFor(2.4f);                                            // on after 0.5 s, lit after 2 s more
		Assert.True(light.spot_light.intensity > 0);
		Assert.False(siren.is_on);
		EngineHost.RunFor(1.2f);                                            // the beam falls on the hero: 1 s later, the alarms
		Assert.Contains("send : On to siren", log);
		Assert.True(siren.is_on && beacon.is_on && siren.audio.isPlaying);
		Assert.True(light.anime_model["close"].enabled);
		float low = 8, high = 0;
		for (int f = 0; f < 30; f++)
		{
			Step();
			low = Mathf.Min(low, siren.light.intensity);
			high = Mathf.Max(high, siren.light.intensity);
		}
		Assert.True(low < 2 && high > 6, low + " " + high);                 // it pulses
		EngineHost.RunFor(1f);
		Assert.False(beacon.is_on);                                         // a timed alarm stops by itself
		Assert.Equal(0, beacon.light.intensity);
		var off = new GameObject("off").AddComponent<Trigger_Timer>();
		off.timer = 0.1f;
		off.once = true;
		off.SendComand = new[] { new SendCmd { target = siren.gameObject, comand = "Off" } };
		EngineHost.RunFor(0.5f);
		Assert.False(siren.is_on || siren.audio.isPlaying);
		Assert.Equal(0, siren.light.intensity);
		Assert.Empty(EngineHost.Errors);
	}
}
