// USE: derive from LevelTest; `LoadLevel()` (args: scene index into Level.SceneNames, battle, beforeStart hook on Game, frames) composes a level, runs Game.Start; then `game` (Game) and `hero` (the hero's Character_Control) are set. Stable: add, don't change.
using System;
using UnityEngine;

/// <summary>Base for tests that run inside a level.</summary>
public abstract class LevelTest : EngineTest
{
	protected Game game;
	protected Character_Control hero;

	/// <summary>A 2x2x2 trigger box with a renderer, at `at`.</summary>
	protected static GameObject Zone(string name, Vector3 at)
	{
		var go = new GameObject(name);
		go.transform.position = at;
		go.AddComponent<MeshRenderer>();
		var box = go.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.size = new Vector3(2, 2, 2);
		return go;
	}

	/// <summary>Loads level scene `scene` (index into Level.SceneNames), composes it, runs `frames` frames. The load clears
	/// the scene: compose extra objects and prefab templates in `beforeStart`, not before the call.</summary>
	protected Game LoadLevel(int scene = 2, bool battle = false, Action<Game> beforeStart = null, int frames = 3)
	{
		EngineHost.Scenes = Level.SceneNames;
		EngineHost.Composer = name =>
		{
			Level.Install();
			game = Level.Compose(battle);
			beforeStart?.Invoke(game);
		};
		Application.LoadLevel(scene);
		Step(frames);
		hero = Game.current_players_cc != null && Game.current_players_cc[0] ? Game.current_players_cc[0] : null;
		return game;
	}
}
