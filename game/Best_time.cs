using System;
using UnityEngine;

/// <summary>
/// Progress shown by the map panels (Info_Scene), read each time from what Game keeps for the
/// loaded save: its uniq keys, its search levels and its chrono times. legs[0] holds one entry per
/// level, 0 to 7.
/// </summary>
[Serializable]
public class Best_time
{
	[Serializable]
	public class Level_info
	{
		public int leg_0;		//jambes gagnees dans le niveau
		public bool leg_1;		//prix du troisieme temps, 1 jambe
		public bool leg_2;		//prix du deuxieme temps, 2 jambes
		public bool leg_3;		//prix du premier temps, 3 jambes
		public bool gold;		//les trois prix
		public bool search;		//niveau de recherche maximum, 5 jambes
		public string title;
	}

	/// <summary>
	/// Best time of the first level; zero or less means no time yet.
	/// </summary>
	public static float time
	{
		get { return Game.time_best[0]; }
	}

	public static Level_info[][] legs
	{
		get
		{
			Level_info[] levels = new Level_info[8];
			for (int i = 0; i < levels.Length; i++)
			{
				levels[i] = new Level_info();
				// The keys are those Game.TimePrice and Game.SearchLevel save with SaveUniq.
				levels[i].leg_1 = Saved("#_price0" + i);
				levels[i].leg_2 = Saved("#_price1" + i);
				levels[i].leg_3 = Saved("#_price2" + i);
				levels[i].search = Saved("#search" + i);
				levels[i].gold = levels[i].leg_1 && levels[i].leg_2 && levels[i].leg_3;
				levels[i].leg_0 = (levels[i].leg_1 ? 1 : 0) + (levels[i].leg_2 ? 2 : 0) + (levels[i].leg_3 ? 3 : 0) + (levels[i].search ? 5 : 0);
				levels[i].title = Language_Manager.GetTranslation("{$LVL" + i + "}");
			}
			return new Level_info[][] { levels };
		}
	}

	private static bool Saved(string key)
	{
		return Game.uniq != null && System.Array.IndexOf(Game.uniq, key) != -1;
	}
}
