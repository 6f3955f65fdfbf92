/*
 * Checks the music player, one-shot sounds, the distance-driven juke box, impact sounds and the
 * hero's voice. Speaker builds the rig for each music test: a tagged main camera, a clickable
 * speaker holding the main AudioSource, and a child AudioSource for the combat track. Static Game
 * fields such as music_volume, music_boss_time, last_music and music_time keep their values
 * between tests, so each test sets the ones it relies on before building the rig.
 */
using UnityEngine;
using Xunit;

/// <summary>J29: music intro then loop, combat fade, mute by click; sounds at their volume, juke box by distance, Tod's voice.</summary>
public class J29_MusicAndSound : LevelTest
{
	/// <summary>
	/// Clips carry only a name, which the asserts use to tell which track a source holds.
	/// </summary>
	static AudioClip Clip(string name) { return new AudioClip { name = name }; }

	/// <summary>The level's music: the clickable speaker in front of the main camera, its combat track on a second source.</summary>
	static Music Speaker()
	{
		var cam = new GameObject("Main Camera", typeof(Camera));
		cam.tag = "MainCamera";
		var speaker = new GameObject("Music", typeof(AudioSource), typeof(BoxCollider));
		// The speaker stands 5 units along z from the camera at the origin, so it projects onto
		// the screen.
		speaker.transform.position = new Vector3(0, 0, 5);
		var music = speaker.AddComponent<Music>();
		music.intro = Clip("intro");
		music.music = Clip("loop");
		music.music_combat = Clip("combat");
		// The combat track plays on a second source on a child object, apart from the main source.
		music.combat_clip = Child(speaker, "combat").AddComponent<AudioSource>();
		return music;
	}

	[Fact]
	public void J29_IntroThenLoop_CombatFadesInAndOut_AClickMutes()
	{
		Game.music_volume = 0.5f;
		Game.music_boss_time = 0;
		Music music = Speaker();
		AudioSource main = music.audio, combat = music.combat_clip;
		Step();
		Assert.Same(music, Music.relay);
		Assert.Equal("intro", main.clip.name);
		Assert.True(main.isPlaying);
		EngineHost.RunFor(1.1f);
		Assert.Equal("loop", main.clip.name);
		Assert.True(main.isPlaying);
		// The loop plays at Game.music_volume, which is 0.5 here.
		Assert.Equal(0.5f, main.volume, 3);
		Assert.Same(music.music, Game.last_music);

		// The boss window ends 2 s from now. Combat must be at full volume after 1.1 s and back to
		// zero after a further 2.5 s.
		Game.music_boss_time = Time.time + 2; // a boss shows up
		EngineHost.RunFor(1.1f);
		Assert.True(combat.isPlaying);
		Assert.Equal("combat", combat.clip.name);
		Assert.Equal(0.5f, combat.volume, 3);
		// While combat plays, the main track is silenced rather than stopped.
		Assert.Equal(0f, main.volume, 3);
		EngineHost.RunFor(1.5f); // over: half faded back
		Assert.InRange(combat.volume, 0.05f, 0.45f);
		EngineHost.RunFor(1);
		Assert.Equal(0f, combat.volume, 3);
		Assert.Equal(0.5f, main.volume, 3);

		// The unmute click restores this stored 0.3, not the 0.5 in use before muting.
		PlayerPrefs.SetFloat("music_volume", 0.3f);
		Vector3 at = Camera.main.WorldToScreenPoint(music.transform.position);
		// The screen point's y is flipped because Click measures it from the other edge of the
		// screen.
		EngineHost.Click(at.x, Screen.height - at.y);
		Step(2);
		Assert.Equal(0f, Game.music_volume);
		Assert.False(main.isPlaying);
		EngineHost.Click(at.x, Screen.height - at.y);
		Step(2);
		Assert.Equal(0.3f, Game.music_volume);
		Assert.True(main.isPlaying);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void J29_MutedGameStartsSilentAndResumesTheSameTrackWhereItWas_DialogueLowersIt()
	{
		Game.music_volume = 0;
		Game.last_music = null;
		Game.music_boss_time = 0;
		Music music = Speaker();
		// With no intro, the loop is the first clip, and it stays stopped while the volume is 0.
		music.intro = null;
		Step();
		Assert.False(music.audio.isPlaying);
		Assert.Equal("loop", music.audio.clip.name);
		Game.music_volume = 0.4f; // the options raise it: the sync starts it
		EngineHost.RunFor(0.4f);
		Assert.True(music.audio.isPlaying);

		// The next speaker reuses Game.last_music, so both of its sources seek to the saved 0.5 s.
		Game.music_time = 0.5f; // next scene, same track: resumes at the saved time
		Object.Destroy(music.gameObject);
		Step();
		Music next = Speaker();
		next.intro = null;
		next.music = Game.last_music;
		Step();
		Assert.Equal(0.5f, next.audio.time, 1);
		Assert.Equal(0.5f, next.combat_clip.time, 1);

		// While the timer runs, volume drops to 30%: 0.4 × 0.3 = 0.12.
		Music.music_volume_reduce_timer = Time.time + 1; // a dialogue with reduce_music_time
		Step();
		Assert.Equal(0.4f * 0.3f, next.audio.volume, 3);
		EngineHost.RunFor(2);
		Assert.Equal(0.4f, next.audio.volume, 3);
	}

	[Fact]
	public void J29_SoundsPlayAtTheirVolume_JukeBoxFadesWithDistance_TodSpeaks()
	{
		LoadLevel();
		var sound = (GameObject)Object.Instantiate(game.sound_object, hero.transform.position, Quaternion.identity);
		AudioClip step = Clip("step");
		// The arguments are clip, volume and pitch, as the asserts on 0.3 and 1.2 show.
		sound.GetComponent<Sound>().Play(step, 0.3f, 1.2f);
		Assert.True(sound.audio.isPlaying);
		Assert.Equal("step", sound.name);
		Assert.Equal(0.3f, sound.audio.volume);
		Assert.Equal(1.2f, sound.audio.pitch);
		EngineHost.RunFor(1.1f); // removed after the clip's length
		Assert.False(sound);
		// A sound 100 units away never starts and is removed on the next step.
		var far = (GameObject)Object.Instantiate(game.sound_object, new Vector3(0, 0, 100), Quaternion.identity);
		far.GetComponent<Sound>().Play(step, 1, 1);
		Assert.False(far.audio.isPlaying);
		Step();
		Assert.False(far);

		var juke = new GameObject("jukebox", typeof(AudioSource), typeof(Juke_Box));
		juke.transform.position = hero.transform.position + new Vector3(5, 0, 0);
		Step();
		// 5 units from the hero the juke box plays at 0.123. 20 units up it is silent.
		Assert.Equal(0.123f, juke.audio.volume, 3);
		juke.transform.position = hero.transform.position + new Vector3(0, 20, 0);
		Step();
		Assert.Equal(0f, juke.audio.volume);

		// An impact sound: its level follows the force over the threshold.
		var impact = new GameObject("impact_sound");
		impact.SetActive(false);
		var force = Child(impact, "sound").AddComponent<particles_systeme_force>();
		force.gameObject.AddComponent<AudioSource>();
		force.is_particle = false;
		force.is_sound = true;
		// Impact volume ranges from 0.2 to 1. A force of 10 lands halfway, Lerp(0.2, 1, 0.5) =
		// 0.6.
		force.volume = new Vector2(0.2f, 1);
		game.sounds_ = new[] { EngineHost.MakeAsset(impact) };
		game.PlaySound(0, 10, new Vector3(3, 1, 0));
		var played = GameObject.Find("impact_sound(Clone)");
		Assert.Equal(new Vector3(3, 1, 0), played.transform.position);
		Assert.Equal(Mathf.Lerp(0.2f, 1, 0.5f), played.GetComponentInChildren<AudioSource>().volume, 3);

		// TodTalk plays on the hero's own AudioSource, which is added here.
		hero.gameObject.AddComponent<AudioSource>();
		game.TodTalk(TodIntonation.agressif);
		Assert.True(hero.audio.isPlaying);
		Assert.Empty(EngineHost.Errors);
	}
}
