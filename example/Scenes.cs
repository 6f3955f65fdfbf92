// The scenes' content, composed in code as the engine's scene files would hold it (scenes are not part of the
// sources): "menu", "LoadLevelScene", "Atlas map", the battle maps, the intro cinematic and the tutorial, and the
// prefabs the menu opens.
using UnityEngine;

public static partial class Scenes
{
	public static void Install()
	{
		EngineHost.Scenes = Level.SceneNames;
		EngineHost.Composer = Compose;
		Level.Install();
		InstallMenu();
		InstallOptions();
		InstallSave();
		InstallCodex();
		InstallBattle();
	}

	static void Compose(string scene)
	{
		switch (scene)
		{
			case "menu": Menu(); break;
			case "LoadLevelScene": LoadLevelScene(); break;
			case "Atlas map": AtlasMapScene(); break;
			case "battle": case "battle_2": Game game = Level.Compose(true); LevelHud(game); Level.Battle(game); break;
			case "cinematique_intro_": CinematicScene(); break;
			case "salle d'entrainement": TutorialScene(); break;
			default: Debug.Log("Scene \"" + scene + "\" has no content here."); break;
		}
	}
}
