/*
 * Loads levelToLoad in one of two ways: directly on a left mouse press when clic_to_load is set,
 * or through Trigger. Trigger first stores the music position and spawner_number in Game statics
 * and loads through Nav_Menu.relay. The load flag stops a second request.
 */
using System;
using UnityEngine;

[Serializable]
public class Menu : MonoBehaviour
{
	public string levelToLoad;

	public bool clic_to_load;

	private bool load;

    public int spawner_number;

	public Menu() {
		clic_to_load = true;
	}
    public void Update()
    {
		if (Input.GetKey("mouse 0") && !load && clic_to_load) {
			load = true;
			Application.LoadLevel(levelToLoad);
		}
	}

    public void Trigger()
    {
		if (!load) {
			load = true;
			if (Game.music_source) Game.music_time = Game.music_source.audio.time;
			Game.current_spawner = spawner_number;
			Nav_Menu.relay.LoadLevel(levelToLoad);
		}
	}
}
