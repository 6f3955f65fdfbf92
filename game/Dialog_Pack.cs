/*
 * Picks voice lines for a speaker. Start localises texts and voice paths. PlayList and
 * ForcePlayList gate on a shared busy time in Game.relay, and Play shows a line through the
 * parent's Dialog and voices it on the parent's audio. The line counter is static, so all packs
 * advance one shared rotation.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class VarDialog {
	public string texte;
	public string language_manager_code;
	public AudioClip sound;
	public AudioClip sound_eng;

	public string sound_str;
	public string sound_str_eng;
	
}

[System.Serializable]
public class VarDialogPack {
	public string title;
	public VarDialog[] dialog_list;
}

[System.Serializable]
public class Dialog_Pack : MonoBehaviour {

	public VarDialogPack[] dialog_pack;

	static public int last_dialog_int;
	


	public float wait;
	private float distance = 30;
	private int line_index;

	public int id;
	private int i;
	private int y;


	/// <summary>
	/// In battle the distance limit is lifted to 999; localisation runs after the first frame ends.
	/// </summary>
	public virtual IEnumerator Start () {

		if (Game.relay.battle==true) distance = 999;

		yield return new WaitForEndOfFrame();

		for (i=0; i<dialog_pack.Length; i++)
		{
			for (y=0; y<dialog_pack[i].dialog_list.Length; y++)
			{


			if (!string.IsNullOrEmpty(dialog_pack[i].dialog_list[y].language_manager_code)) dialog_pack[i].dialog_list[y].texte = Language_Manager.GetTranslation("{$"+dialog_pack[i].dialog_list[y].language_manager_code+"}");


			// In French the sound_str path overwrites sound_str_eng, which is the path Play loads.
			if (Language_Manager.current_language == "French" && !string.IsNullOrEmpty(dialog_pack[i].dialog_list[y].sound_str)) dialog_pack[i].dialog_list[y].sound_str_eng = dialog_pack[i].dialog_list[y].sound_str ;

			}


		}
				
		
		
	}


	public virtual void PlayList (int pack_number) {
		

		// dialog_density is a shared busy-until time. This plays only when it is less than 3
		// seconds ahead; ForcePlayList allows up to 7.
		if (Game.relay.dialog_density-Time.time < 3)
		Play(pack_number);
		



	}

	public virtual void ForcePlayList (int pack_number) {
		
		if (Game.relay.dialog_density-Time.time < 7)
			Play(pack_number);
		
		
		
		
	}



	public virtual void Play (int pack_number) {


		if (wait < Time.time)


		if (Vector2.Distance(new Vector2(Camera.main.transform.position.x,Camera.main.transform.position.y),new Vector2(transform.position.x,transform.position.y)) < distance)
		if (Game.relay.current_dialog==null)
		if (dialog_pack[pack_number].dialog_list.Length>0)		
		{

			
				last_dialog_int+=1	;

		line_index = last_dialog_int % dialog_pack[pack_number].dialog_list.Length;


		if (dialog_pack!=null) ((Dialog)transform.parent.GetComponent(typeof(Dialog))).PlayDialog(dialog_pack[pack_number].dialog_list[line_index].texte);

		// The sound_eng clip only gates playback. The clip actually played is loaded from
		// Resources by the sound_str_eng path.
		if (dialog_pack[pack_number].dialog_list[line_index].sound_eng!=null)
		{

		transform.parent.audio.Stop();
			
			transform.parent.audio.PlayOneShot((AudioClip)Resources.Load(dialog_pack[pack_number].dialog_list[line_index].sound_str_eng),Game.voice_volume);

		}
		
		

		wait=Time.time+3;


		// Each line pushes the busy time at least 3 seconds ahead. If it was 2 seconds ahead, it
		// becomes 5, which blocks PlayList but not ForcePlayList.
		Game.relay.dialog_density=Mathf.Max( Time.time+3, Game.relay.dialog_density+3 );



		}
		
		
		
		
	}
}
