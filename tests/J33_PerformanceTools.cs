/*
 * These tests drive each tool by creating objects, flipping a field or a static setting, stepping
 * frames and checking tags, meshes, renderers or log lines. They share static state, so each test
 * sets it first: Game.moss_initialize, Game.optimised_mod, the quality level and the
 * "moss_quality" preference. The moss test raises the quality level to 2, so Dispose puts it back
 * to 1 for the next test.
 */
using UnityEngine;
using Xunit;

/// <summary>J33: editor ticks (anilatorisation, model transfer), moss LOD by "moss_quality", distance and quality switches, Masks.</summary>
public class J33_PerformanceTools : EngineTest
{
	public override void Dispose()
	{
		QualitySettings.SetQualityLevel(1, true);
		base.Dispose();
	}

	[Fact]
	public void J33_AnilatorisationStripsEveryAnimatorOnceAndLogsTheCount()
	{
		var tool = new GameObject("Anilator").AddComponent<AnilatordAnimator>();
		for (int i = 0; i < 3; i++) new GameObject("crowd" + i, typeof(Animator), typeof(Animation));
		Step(2);
		// Without the tick, the tool does nothing, even with Animators present.
		Assert.Empty(log);
		tool.anilatorisation = true; // the inspector tick
		Step(3);
		Assert.Equal(new[] { "Warning: ANILATION!!! 3" }, log.ToArray());
		Assert.False(tool.anilatorisation);
		// Only Animators are removed; the three Animation components stay.
		Assert.Empty(Object.FindObjectsOfType(typeof(Animator)));
		Assert.Equal(3, Object.FindObjectsOfType(typeof(Animation)).Length);
		tool.anilatorisation = true;
		Step();
		// The second tick finds no Animators left, so its log entry, log[1], reads 0.
		Assert.Equal("Warning: ANILATION!!! 0", log[1]); // each tick counts its own
	}

	static GameObject Moss(string name, float x)
	{
		var go = new GameObject(name, typeof(MeshFilter), typeof(MeshRenderer));
		go.tag = "moss";
		go.transform.position = new Vector3(x, 0, 0);
		return go;
	}

	/// <summary>
	/// Cases: no saved value or 0 give no moss; 1 gives moss with lod -16; 2 gives moss with lod 0.
	/// </summary>
	[Theory]
	[InlineData(-1, false, -16)]                                           // nothing saved: stored as 0
	[InlineData(0, false, -16)]
	[InlineData(1, true, -16)]
	[InlineData(2, true, 0)]
	public void J33_MossDetailFollowsMossQuality(int quality, bool moss, float lod)
	{
		if (quality >= 0) PlayerPrefs.SetInt("moss_quality", quality);
		// This is a static flag; clearing it stops one theory case's moss setup from carrying into
		// the next.
		Game.moss_initialize = false;
		QualitySettings.SetQualityLevel(2, true);
		var cam = new GameObject("Main Camera", typeof(Camera));
		cam.tag = "MainCamera";
		GameObject near = Moss("moss_near", 5), mid = Moss("moss_mid", 25), far = Moss("moss_far", 60);
		var lods = new GameObject("moss_lod").AddComponent<Lod_Mousse>();
		lods.search_tag = "moss";
		lods.lods = new[] { new Mesh(), new Mesh() };
		lods.distances = new float[] { 20, 40 };
		Step(60);
		Assert.Equal(quality < 0 ? 0 : quality, PlayerPrefs.GetInt("moss_quality"));
		Assert.Equal(moss, Game.moss);
		Assert.Equal(lod, Game.lod_quality);
		if (!moss)
			Assert.False(near.renderer.enabled || mid.renderer.enabled || far.renderer.enabled);
		else if (lod == 0)
		{
			Assert.Same(lods.lods[0], near.GetComponent<MeshFilter>().mesh);
			Assert.Same(lods.lods[1], mid.GetComponent<MeshFilter>().mesh);
			Assert.True(near.renderer.enabled && mid.renderer.enabled && !far.renderer.enabled);
		}
		else
		{
			// The distances 20 and 40 plus lod -16 give 4 and 24. Near at 5 is past 4 and gets
			// lods[1]; mid at 25 is past 24 and is hidden.
			Assert.Same(lods.lods[1], near.GetComponent<MeshFilter>().mesh); // limits 4 and 24
			Assert.True(near.renderer.enabled && !mid.renderer.enabled && !far.renderer.enabled);
		}
		QualitySettings.SetQualityLevel(1, true); // lower quality: moss all hidden
		Step();
		Assert.False(near.renderer.enabled);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void J33_DistanceQualityAndStartupSwitches_MasksPublished_ModelTransfer()
	{
		var cam = new GameObject("Main Camera", typeof(Camera));
		cam.tag = "MainCamera";
		var rock = new GameObject("rock", typeof(MeshRenderer), typeof(DisableByDistanse));
		rock.tag = "Respawn";
		Step();
		Assert.Equal("Respawn", rock.tag);
		// At x 250, the rock is far enough away that it is retagged "disable" and tinted red
		// within 0.6 seconds.
		cam.transform.position = new Vector3(250, 0, 0);
		EngineHost.RunFor(0.6f);
		Assert.Equal("disable", rock.tag);
		Assert.Equal(Color.red, rock.renderer.material.color);
		cam.transform.position = new Vector3(150, 50, -400); // depth does not count
		EngineHost.RunFor(0.6f);
		Assert.Equal("Respawn", rock.tag);
		Assert.Equal(Color.white, rock.renderer.material.color);

		var smoke = new GameObject("smoke", typeof(ParticleSystem), typeof(ParticleOptimizer)).GetComponent<ParticleOptimizer>();
		smoke.life_time_scale = 0.5f;
		smoke.emission_rate_scale = 0.2f;
		Game.optimised_mod = true;
		Step();
		// The values are scales of the particle system's defaults: 0.5 × 5 gives a lifetime of
		// 2.5, and 0.2 × 10 gives an emission rate of 2.
		Assert.Equal(2.5f, smoke.particleSystem.startLifetime);
		Assert.Equal(2f, smoke.particleSystem.emissionRate);

		var pack = new GameObject("load_pack", typeof(LoadPack));
		Step(2);
		// LoadPack deactivates its own object within two frames.
		Assert.False(pack.activeSelf);

		var masks = new GameObject("Ent_Base").AddComponent<Masks>();
		// The ints convert implicitly to LayerMasks.
		masks.mask = new LayerMask[] { 1, 2, 4 };
		var crate = new GameObject("crate", typeof(BoxCollider), typeof(Rigidbody), typeof(perfinder));
		Step();
		Assert.Same(masks.mask, Masks.ti);
		Assert.Contains("crate (Rigidbody)", log);
		// perfinder logs its rigidbody once at start and once more within the next 2.1 seconds.
		EngineHost.RunFor(2.1f);
		Assert.Equal(2, log.FindAll(l => l == "crate (Rigidbody)").Count);

		// model_position: the model takes the target's pose; extra pieces on the target move to the matching joints.
		var model = new GameObject("model").AddComponent<model_position>();
		Transform hand = Child(model.gameObject, "hand").transform;
		var rig = new GameObject("rig");
		rig.transform.position = new Vector3(1, 2, 3);
		GameObject rigHand = Child(rig, "hand"), sword = Child(rigHand, "sword");
		sword.transform.localPosition = new Vector3(0, 1, 0);
		model.target = rig.transform;
		model.TRANSFERE = true;
		Step();
		// The tick clears itself after one transfer. The sword moves to the model's matching
		// "hand" and keeps its local offset, while the rig's own hand stays on the rig.
		Assert.False(model.TRANSFERE);
		Assert.Equal(rig.transform.position, model.transform.position);
		Assert.Same(hand, sword.transform.parent);
		Assert.Equal(new Vector3(0, 1, 0), sword.transform.localPosition);
		Assert.Same(rig.transform, rigHand.transform.parent);
		Assert.Empty(EngineHost.Errors);
	}
}
