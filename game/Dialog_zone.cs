/*
 * Plays one line of dialog when something enters its trigger, then hands off to the next line.
 * Start renames the object "NextDialog", which is how a parent zone finds it with FindChild, and
 * resolves the text and voice path for the current language after the first frame. OnTriggerStay
 * starts the PlayDialog coroutine, which shows Texte through the speaker's Dialog component, plays
 * a voice clip loaded from Resources, runs animations and commands, waits, then switches on and
 * plays its child zone. Game.relay.current_dialog is shared with Stop and with other zones and
 * decides whether a waiting line may continue the chain, while Update unloads the loaded clip once
 * it has finished.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class Dialog_zone : MonoBehaviour
{
    private bool canTrigger = true;
    public bool rename;
    public string Texte;
    public string language_manager_code;
    private int i;
    /// <summary>
    /// A negative value makes PlayDialog derive the wait from the text length and English clip;
    /// zero or more is used as a fixed wait in seconds.
    /// </summary>
    public float response_time = -1f;
    public float response_time_eng = -1f;
    public GameObject response_source;
    private bool tod_response = true;
    public SendCmd[] SendComand;
    public GameObject[] condition;
    public bool start_off;
    /// <summary>
    /// When set, the line plays only once: PlayDialog and Stop leave the collider disabled and
    /// is_on false, and the child is detached from this object.
    /// </summary>
    public bool once = true;
    private bool is_on = true;
    public AudioClip clip_audio;
    public AudioClip clip_audio_eng;
    public string clip_audio_str;
    public string clip_audio_str_eng;
    public TodIntonation tod_intonation;
    public string anime;
    public float fade;
    public float anime_time;
    public string[] anime_queu;
    public string SourceComand;
    public bool speaker = false;
    public bool secondary = false;
    public float reduce_music_time;
    /// <summary>
    /// Saved through Game.relay.SaveUniq when the line plays; Start destroys the zone if Game
    /// already reports the key.
    /// </summary>
    public string uniq;
    private float startAudioTime;
    public PlayAnime[] PlayAnimation;
    private float fixed_time;
    private Dialog_zone child;
    private PoulpeIA root_script;
    /// <summary>
    /// Set while PlayDialog runs so a trigger during the wait cannot start an overlapping run.
    /// </summary>
    private bool is_active;
    private Transform child_transform;
    public float estimated_time_audio;
    public float estimated_time_audio_eng;
    public float estimated_time_texte;

    public virtual IEnumerator Start()
    {
        name = "NextDialog";
        if (start_off)
        {
            is_on = false;
            if (this.GetComponent<Collider>())
            {
                this.GetComponent<Collider>().enabled = false;
            }
        }
        if (this.GetComponent<Renderer>())
        {
            this.GetComponent<Renderer>().enabled = false;
        }
        if (!String.IsNullOrEmpty(uniq) && ((Game)GameObject.Find("Ent_Base").GetComponent(typeof(Game))).TestUniq(uniq))
        {
            UnityEngine.Object.Destroy(gameObject);
        }
        if (response_source)
        {
            tod_response = false;
        }
        else
        {
            tod_response = true;
        }
        // A positive English wait replaces response_time whatever the current language is.
        if (response_time_eng > 0)
        {
            response_time = response_time_eng;
        }
        yield return new WaitForEndOfFrame();
        // PlayDialog only loads clip_audio_str_eng, so in French the French path is copied over it
        // and becomes the clip that plays.
        if (Language_Manager.current_language == "French" && !String.IsNullOrEmpty(clip_audio_str))
        {
            clip_audio_str_eng = clip_audio_str;
        }
        if (!String.IsNullOrEmpty(language_manager_code))
        {
            // The code is wrapped as {$code} before lookup, and the result replaces any text set
            // in the inspector.
            Texte = Language_Manager.GetTranslation("{$" + language_manager_code + "}");
        }
    }

    public virtual void OnTriggerStay(Collider collid)
    {
        if (is_on && !(fixed_time >= Time.time))
        {
            // Fires for colliders without Character_Control, or for characters whose tod flag is
            // set; other characters are ignored.
            if (((Character_Control)collid.gameObject.GetComponent(typeof(Character_Control)) && ((Character_Control)collid.gameObject.GetComponent(typeof(Character_Control))).tod) || !(Character_Control)collid.gameObject.GetComponent(typeof(Character_Control)))
            {
                fixed_time = Time.time + 0.7f;
                StartCoroutine_Auto(PlayDialog());
            }
        }
    }

    public virtual void Trigger()
    {
        is_on = true;
        if (this.GetComponent<Collider>())
        {
            this.GetComponent<Collider>().enabled = true;
        }
    }

    public virtual void On()
    {
        Trigger();
    }

    public virtual void Off()
    {
        is_on = false;
        if (this.GetComponent<Collider>())
        {
            this.GetComponent<Collider>().enabled = false;
        }
    }

    public virtual void Kill()
    {
        UnityEngine.Object.Destroy(gameObject);
    }

    public virtual void Update()
    {
        GameObject resp_pos = null;
        if (response_source)
        {
            resp_pos = response_source;
        }
        else
        {
            resp_pos = Game.relay.players[0];
        }
        if (resp_pos)
        {
            if (clip_audio)
            {
                // Once the time since PlayDialog started the clip reaches its length, the asset is
                // unloaded and the field is cleared.
                if (!(Time.time - startAudioTime < clip_audio.length))
                {
                    Resources.UnloadAsset(clip_audio);
                    clip_audio = null;
                }
            }
        }
    }

    public virtual IEnumerator PlayDialog()
    {
        // Start set tod_response to mean that no response_source was given, so this holds only
        // when a source given at Start has since been destroyed; is_on false then skips the block
        // below.
        if (!response_source && !tod_response && !speaker)
        {
            is_on = false;
            Kill();
        }
        if (is_on && Game.ConditionTest(condition) && !is_active)
        {
            is_on = false;
            is_active = true;
            GameObject source_position = null;
            if (response_source)
            {
                source_position = response_source;
            }
            else
            {
                source_position = Game.relay.players[0];
            }
            // Speaker and secondary lines do not claim current_dialog, so they neither replace the
            // running chain nor get cut off by it.
            if (!speaker && !secondary)
            {
                ((Dialog)source_position.GetComponent(typeof(Dialog))).last_dialog = this.gameObject;
                Game.relay.current_dialog = this.gameObject;
            }
            if (!String.IsNullOrEmpty(uniq))
            {
                Game.relay.SaveUniq(uniq);
            }
            if (reduce_music_time > 0)
            {
                Music.music_volume_reduce_timer = Time.time + reduce_music_time;
            }
            // Sources without PoulpeIA play the animation plus its queue on their own Animation.
            // PoulpeIA sources play it on anime_model and freeze their AI for anime_time. A line
            // spoken by the first player plays no animation.
            if (!String.IsNullOrEmpty(anime) && response_source && !(PoulpeIA)response_source.GetComponent(typeof(PoulpeIA)))
            {
                response_source.animation.CrossFade(anime, fade);
                for (i = 0; i < anime_queu.Length; i++)
                {
                    response_source.animation.CrossFadeQueued(anime_queu[i], fade);
                }
            }
            else
            {
                if (!String.IsNullOrEmpty(anime) && response_source)
                {
                    root_script = (PoulpeIA)response_source.GetComponent(typeof(PoulpeIA));
                    root_script.anime_freeze_time = Time.time + anime_time;
                    root_script.anime_model.animation.Stop();
                    root_script.anime_model.animation.Play(anime);
                }
            }
            // At zero voice volume neither the clip nor TodTalk plays; text, commands and
            // animations below still run.
            if (Game.voice_volume != 0)
            {
                if (!String.IsNullOrEmpty(clip_audio_str_eng))
                {
                    startAudioTime = Time.time;
                    source_position.audio.Stop();
                    clip_audio = ((AudioClip)Resources.Load(clip_audio_str_eng));
                    source_position.audio.PlayOneShot(clip_audio, Game.voice_volume);
                }
                else
                {
                    if (tod_response && !String.IsNullOrEmpty(Texte))
                    {
                        Game.relay.TodTalk(tod_intonation);
                    }
                }
            }
            Game.SendCMD(SendComand);
            if (PlayAnimation != null)
            {
                Game.PlayAnm(PlayAnimation);
            }
            if (!String.IsNullOrEmpty(Texte))
            {
                ((Dialog)source_position.GetComponent(typeof(Dialog))).PlayDialog(Texte);
            }
            if (!String.IsNullOrEmpty(SourceComand))
            {
                source_position.SendMessage(SourceComand, SendMessageOptions.DontRequireReceiver);
            }
            // Start renamed every zone NextDialog, so this finds a direct child zone as the next
            // line; without one the run ends here.
            child_transform = transform.FindChild("NextDialog");
            if (child_transform)
            {
                child = ((Dialog_zone)child_transform.GetComponent(typeof(Dialog_zone)));
                if (response_time >= 0)
                {
                    // Pushes dialog_density to at least three seconds past this line: at time 10
                    // with response_time 2 and density 0 it becomes max(15, 3) = 15.
                    Game.relay.dialog_density = Mathf.Max(Time.time + 3 + response_time, Game.relay.dialog_density + 3);
                    yield return new WaitForSeconds(response_time);
                }
                else
                {
                    float time_wait = default(float);
                    if (!clip_audio_eng)
                    {
                        // 0.07 s per character with a 0.8 s floor: 20 characters give 1.4 s and 5
                        // characters give 0.8 s; a 3 s English clip raises the 20-character case
                        // to 3 s.
                        time_wait = Mathf.Max(0.8f, Texte.Length * 0.07f);
                    }
                    else
                    {
                        time_wait = Mathf.Max(0.8f, Mathf.Max(clip_audio_eng.length, Texte.Length * 0.07f));
                    }
                    // Unlike the fixed-wait branch, the wait is also added to the previous
                    // density, so back-to-back lines push it further out.
                    Game.relay.dialog_density = Mathf.Max(Time.time + 3 + time_wait, Game.relay.dialog_density + 3 + time_wait);
                    yield return new WaitForSeconds(time_wait);
                }
                // The chain continues only if the speaker still exists and either current_dialog
                // still points here, so no newer line or Stop took it, or the line is secondary.
                if (source_position && Game.relay.current_dialog == this.gameObject || source_position && secondary)
                {
                    child.On();
                    StartCoroutine_Auto(child.PlayDialog());
                    if (once)
                    {
                        // Once detached, this zone's FindChild no longer finds the child, and
                        // destroying this object no longer destroys it.
                        child.transform.parent = null;
                    }
                }
            }
            is_active = false;
            if (once)
            {
                if (this.GetComponent<Collider>())
                {
                    this.GetComponent<Collider>().enabled = false;
                }
                is_on = false;
            }
        }
    }

    public virtual void Stop()
    {
        // Clearing current_dialog makes a waiting PlayDialog skip its child at the check after the
        // wait.
        if (Game.relay.current_dialog == this.gameObject)
        {
            Game.relay.current_dialog = null;
            if (once)
            {
                if (this.GetComponent<Collider>())
                {
                    this.GetComponent<Collider>().enabled = false;
                }
                is_on = false;
            }
        }
    }

    public virtual void OnDrawGizmosSelected()
    {
        if (rename)
        {
            // Editor helper: names the object Dlg_ plus the first 20 characters of Texte; Start
            // renames it NextDialog again at play time.
            rename = false;
            name = "Dlg_";
            Dialog_zone script = null;
            script = ((Dialog_zone)gameObject.GetComponent(typeof(Dialog_zone)));
            for (i = 0; i < 20 && i < script.Texte.Length; i++)
            {
                name = name + script.Texte[i];
            }
        }
        Game.DrawCMD(SendComand, transform);
        // Same 0.07 s per character rate as PlayDialog's wait; each audio estimate is -1 when its
        // clip is missing.
        estimated_time_texte = Texte.Length * 0.07f;
        if (clip_audio_eng)
        {
            estimated_time_audio_eng = clip_audio_eng.length;
        }
        else
        {
            estimated_time_audio_eng = -1;
        }
        if (clip_audio)
        {
            estimated_time_audio = clip_audio.length;
        }
        else
        {
            estimated_time_audio = -1;
        }
    }
}
