using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty engine, an empty PlayerPrefs file and a fixed random seed.</summary>
public abstract class EngineTest : IDisposable
{
	protected readonly System.Collections.Generic.List<string> log = new System.Collections.Generic.List<string>();
	readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");

	protected EngineTest()
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs);
		EngineHost.Reset();
		EngineHost.Output = log.Add;
		UnityEngine.Random.seed = 1;
	}

	public virtual void Dispose()
	{
		EngineHost.Reset();
		if (File.Exists(prefs)) File.Delete(prefs);
	}

	/// <summary>A template object: inactive while it is composed, handed to MakeAsset or Register after.</summary>
	protected static GameObject Template(string name)
	{
		var go = new GameObject(name);
		go.SetActive(false);
		return go;
	}

	protected static GameObject Child(GameObject parent, string name)
	{
		var go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}

	protected static void Step(int frames = 1) { EngineHost.Step(frames); }
}
