using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty engine, an empty PlayerPrefs file and a fixed random seed.</summary>
public abstract class EngineTest : IDisposable
{
	protected readonly System.Collections.Generic.List<string> log = new System.Collections.Generic.List<string>();
	readonly System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentUICulture;
	readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");

	// The game keeps its state in static fields, as the engine's one process does; each test starts from their first values.
	static readonly (FieldInfo field, object value)[] statics = typeof(Game).Assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition)
		.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
		.Where(f => !f.IsLiteral && !f.IsInitOnly).Select(f => (f, Fresh(f.GetValue(null)))).ToArray();

	static object Fresh(object value)
	{
		if (value is Array a) return a.Clone();
		if (value is IList list && value.GetType().IsGenericType) return Activator.CreateInstance(value.GetType(), list);
		return value;
	}

	protected EngineTest()
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs);
		foreach (var s in statics) s.field.SetValue(null, Fresh(s.value));
		EngineHost.Reset();
		EngineHost.Output = log.Add;
		UnityEngine.Random.seed = 1;
	}

	public virtual void Dispose()
	{
		System.Globalization.CultureInfo.CurrentUICulture = culture;	// Application.systemLanguage reads it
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

	/// <summary>A left click on the middle of a text drawn this frame, then `frames` frames.</summary>
	protected static void ClickOn(string text, int frames = 1)
	{
		Rect r = EngineHost.RectOf(text);
		Assert.True(r.width > 0, text);
		EngineHost.Click(r.center.x, r.center.y);
		Step(frames);
	}
}
