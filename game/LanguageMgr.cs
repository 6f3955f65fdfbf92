/*
 * Serves the game's UI text from an in-memory table keyed first by language name and then by
 * placeholder tokens such as "{$PLAY_BUTTON}". Start stores the component in a static field and
 * fills French and English tables, and the static GetTranslation reads through that field, so
 * Start must have run before any lookup. Before that, Instance is null and GetTranslation throws a
 * NullReferenceException. Lookups choose the table from the device's system language and fall back
 * to DefaultLanguage. If the key is in no table that is searched, the key itself is returned.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Only one instance is meant to feed the static lookup. If several of these components run Start,
/// the last one to do so replaces Instance. Each instance builds its own copy of the tables.
/// </summary>
public class LanguageMgr : MonoBehaviour
{

    #region STATIC

    /// <summary>
    /// Resolves a token in up to three steps: the system language's table, then the default table,
    /// then the raw key. Example: on a German device there is no "German" table, so
    /// "{$PLAY_BUTTON}" is read from English and returns "Play". On a French device it returns
    /// "Jouer". A key absent from every table searched comes back unchanged, such as "{$FOO}", so a
    /// missing entry shows up as the raw token on screen rather than as an error.
    /// </summary>
    public static string GetTranslation(string Key)
    {
        // The SystemLanguage enum name, for example "French" or "English", is used as the table
        // key. It must match the outer dictionary keys exactly, including case.
        string Language =Application.systemLanguage.ToString();

        // Any language without its own table, which here means anything other than French or
        // English, goes straight to the default table.
        if (!Instance.Translations.ContainsKey(Language))
            Language = Instance.DefaultLanguage;

        // Covers a key that exists in English but not in the system language's table. The second
        // condition skips this step when the default is already selected, so that case goes on to
        // the raw-key check below.
        if (!Instance.Translations[Language].ContainsKey(Key) && Language != Instance.DefaultLanguage)
            Language = Instance.DefaultLanguage;

        // This indexing assumes DefaultLanguage names a table that exists. If it does not, this
        // line throws KeyNotFoundException instead of returning the key.
        if (!Instance.Translations[Language].ContainsKey(Key))
            return Key;

        // By this point the earlier checks guarantee that the key is present in the chosen table,
        // so the plain indexer cannot throw.
        return Instance.Translations[Language][Key];
    }
    #endregion

    #region MONOBEHAVIOUR

    /// <summary>
    /// Publishing Instance and building the tables happen together. Any script calling
    /// GetTranslation from its own Awake, or from a Start that runs before this one, hits a null
    /// Instance.
    /// </summary>
    void Start()
    {
        Instance = this;
        // The outer dictionary has to exist before InitializeDictionnary indexes into it.
        // Recreating it on each Start discards any entries added earlier.
        Translations = new Dictionary<string, Dictionary<string, string>>();
        InitializeDictionnary();
    }

    // Update is called once per frame
    void Update()
    {
    }
    #endregion

    #region PRIVATE
    /// <summary>
    /// Fills the two tables with indexer assignments. A repeated key therefore silently overwrites
    /// the earlier value instead of throwing, as Dictionary.Add would. Each inner dictionary is
    /// created before its entries are written, because indexing a missing language key on the outer
    /// dictionary would throw. Tokens should be kept identical across languages. A token present in
    /// only one table makes the other language fall back to English or show the raw key.
    /// </summary>
    void InitializeDictionnary()
    {
        // Indexer assignment on the inner dictionary works only after this line has created it.
        Translations["French"] = new Dictionary<string, string>();

        // Ten per-level taglines, numbered from 1 to 10 inside the token. A new level needs
        // matching tokens in both tables.
        Translations["French"]["{$TEXT_LEVEL1}"]="Déchaîne la puissance du Rock !!!";
		Translations["French"]["{$TEXT_LEVEL2}"]="Deviens super Zeeek et défonce tout !";
		Translations["French"]["{$TEXT_LEVEL3}"]="Le powerslide est la clé !";
		Translations["French"]["{$TEXT_LEVEL4}"]="Ca déchire grave !!";
		Translations["French"]["{$TEXT_LEVEL5}"]="Le Rock c'est la santé !";
		Translations["French"]["{$TEXT_LEVEL6}"]="Fonçe avec style !";
		Translations["French"]["{$TEXT_LEVEL7}"]="Rock's moi tout ça !!!";
		Translations["French"]["{$TEXT_LEVEL8}"]="Esquive avec classe !";
		Translations["French"]["{$TEXT_LEVEL9}"]="Fais un pur score !";
		Translations["French"]["{$TEXT_LEVEL10}"]="Déverse ta fureur en rythme !!!";

        // Embedded \n characters set the line breaks directly in the stored text, so rewording a
        // message also means rebalancing its breaks by hand.
        Translations["French"]["{$TEXT_BOSS1}"]="Renvois le jeton en guidant\nZeeek!\n- Ne laisse pas l'harmonica te\nmarquer des points.\n- Attention à l'accélération\ndu jeton!";
        Translations["French"]["{$TEXT_BOSS2}"]="Rattrape la table de mixage et\narrête la!\n- Récolte les notes,\ndeviens super Zeeek et attaque\nle boss.\n- Evite les mines quoi qu'il arrive!";
        Translations["French"]["{$TEXT_BOSS3}"]="Arrête le yukulele!\n- Récupère les notes et balance\nlui des ondes de chocs!\n- Attention à l'accélération!";
        Translations["French"]["{$TEXT_BOSS4}"]="Le shakuhachi te lance un duel!\n-Tape sur les notes au bon\nmoment (au niveau des trous\nde la flute)\n-Moins tu en rateras, plus le score\nfinal sera élevé!";
		Translations["French"]["{$TEXT_BOSS5}"]="Boss 5";
        Translations["French"]["{$TEXT_BOSS6}"]="Attention mines !\nMaintenez le bouton saut appuyé\npuis relachez le au bon moment pour\nenvoyer le rouquin jusqu'aux mines.\nAttention au sens du vent !";
		Translations["French"]["{$TEXT_BOSS7}"]="Silencio Heart";
//Boutons generaux
        Translations["French"]["{$RETURN_BUTTON}"] = "Retour";
        Translations["French"]["{$PLAY_BUTTON}"] = "Jouer";
        Translations["French"]["{$OPTION_BUTTON}"] = "Options";
        Translations["French"]["{$SCORE_BUTTON}"] = "Scores";
        Translations["French"]["{$SHOP_BUTTON}"] = "Boutique";
		Translations["French"]["{$TUTO_BUTTON}"]="Tutoriel";
		Translations["French"]["{$PARAM_BUTTON}"]="Paramètres";
		Translations["French"]["{$SOUND_BUTTON}"]="Son";
		Translations["French"]["{$NAME_CHANGE}"]="Changer mon nom";

//Page Option
		Translations["French"]["{$OPT_CTRL}"]="Options > Paramètres";
		Translations["French"]["{$OPT_SOUND}"]="Options > Son";
		Translations["French"]["{$OPT_GENERAL}"]="Général :";
		Translations["French"]["{$OPT_MUSIC}"]="Musique :";
		Translations["French"]["{$OPT_SOUNDFX}"]="Effets : ";
		Translations["French"]["{$NAME_CHOICE}"]="Choix du Pseudo";

//Scoreboard
		Translations["French"]["{$SCOREBOARD}"]="Tableau des scores";
		Translations["French"]["{$LOCAL_SCORE}"]="Locaux";
		Translations["French"]["{$WORLD_SCORE}"]="Mondiaux";
		Translations["French"]["{$NM_SCORE}"]="Normal";
		Translations["French"]["{$EX_SCORE}"]="Expert";
		Translations["French"]["{$PSEUDO_SCORE}"]="Pseudonyme";
		Translations["French"]["{$RANKING_SCORE}"]="Note";
		Translations["French"]["{$POINTS_SCORE}"]="Points";
		Translations["French"]["{$TIME_SCORE}"]="Temps";

//LevelSelect
        Translations["French"]["{$CAMPAGNE}"]="Campagne";
        Translations["French"]["{$DIFFICULTE}"]="Difficulté";

        Translations["French"]["{$OUI}"]="Oui";
        Translations["French"]["{$NON}"]="Non";
        Translations["French"]["{$UNLOCK_LEVEL_TITLE}"]="Débloquer Niveau";
        // {LEVEL} and {PRICE} are left in the returned string, because GetTranslation does no
        // substitution. Callers must replace them after lookup, and translations must keep both
        // markers spelled exactly the same.
        Translations["French"]["{$UNLOCK_LEVEL}"]="Debloquer le niveau\n{LEVEL}\nPour {PRICE} Pics";

//Pause
        Translations["French"]["{$REPRENDRE}"]="Reprendre";
        Translations["French"]["{$RECOMMENCER}"]="Recommencer";
		Translations["French"]["{$PARTIETERMINEE}"]="Partie Terminée";

		Translations["French"]["{$LOADING}"]="Chargement...";

//Compte
		Translations["French"]["{$ACCOUNT_TITLE}"]="Créer ou connecter compte";
		Translations["French"]["{$USERNAME}"]="Utilisateur";
		Translations["French"]["{$PASSWORD}"]="Mot de passe";
		Translations["French"]["{$CONNECT}"]="Connecter";
		Translations["French"]["{$DISCONNECT}"]="Déconnecter";

		Translations["French"]["{$REPLACE_SAVE_TITLE}"] = "Synchronisation Sauvegarde";
		Translations["French"]["{$ONLINE_SAVE_TEXT}"]="Une sauvegarde en ligne existe\ndéjà sur ce compte, voulez vous\ncharger la sauvegarde en ligne ?";
		Translations["French"]["{$USE_LOCAL_SAVE}"]="Utiliser la sauvegarde locale";
		Translations["French"]["{$USE_ONLINE_SAVE}"]="Utiliser la sauvegarde en ligne";

//Tuto
		Translations["French"]["{$TUTO_TEXT1}"]="Bienvenue dans le tutoriel !\n\nPour commencer, dans Zeeek,\nle héros se déplace tout seul.";
        Translations["French"]["{$TUTO_TEXT2}"]="Tout d'abord les commandes de base.\nZeeek peut sauter dans les airs\ngrâce au bouton se situant en bas\nà gauche de ton écran.\n\nVas-y, essaie !";
        Translations["French"]["{$TUTO_TEXT3}"]="Bravo !\nTu peux aussi faire un double saut\nen appuyant deux fois sur la touche\nde saut.";
        Translations["French"]["{$TUTO_TEXT4}"]="Zeeek peut aussi attaquer grâce au\nbouton se situant en bas à droite\nde ton écran.\n\nC'est à toi !";
        Translations["French"]["{$TUTO_TEXT5}"]="Yes ! Tu peux combiner attaque\net saut dans n'importe quel\nordre mais tu ne peux pas dépasser\nquatre actions avant de retoucher\nle sol.";
        Translations["French"]["{$TUTO_TEXT6}"]="Nickel !\nZeeek peut également planer dans\nles airs.\nPresse le bouton de saut et laisse\nappuyé.\nTeste pour voir !";
        Translations["French"]["{$TUTO_TEXT7}"]="Excellent ! Passons à la suite.\n\nAttention aux obstacles ! ! !\n\nSaute au dessus des pièges pour\nles esquiver !";
        Translations["French"]["{$TUTO_TEXT8}"]="Bravo ! N'oublie pas, dans Zeeek\nles pièges ne pardonnent pas !\ntu n'as pas de deuxième essai !";
        Translations["French"]["{$TUTO_TEXT9}"]="Collecte les notes pour augmenter\nton score et révéler ton pouvoir !\nGare aux métronomes, les bleus\ndiminuent ta vitesse et les violets\nl'augmentent.";
        Translations["French"]["{$TUTO_TEXT10}"]="Tu t'es transformé en Super Zeeek !\n\nTu peux désormais voler en\nmaintenant la touche saut.\nTu es également invincible face\naux obstacles.";
        Translations["French"]["{$TUTO_TEXT11}"]="La transformation en Super Zeeek\na ses limites :\nElle est temporaire, et l'invincibilité\nne te permet pas de traverser\nles murs. ";
        // The escaped quotes put literal double quotes around "normal" and "expert" in the
        // displayed text.
        Translations["French"]["{$TUTO_TEXT12}"]="De nombreux obstacles te barreront\nla route, détruis les avec une\nattaque !\nIls sont signalés par :\nun rayon violet en mode \"normal\"\net non signalés en mode \"expert\"";
        Translations["French"]["{$TUTO_TEXT13}"]="Les serviteurs du maléfique Silencio\nsont des Etres cruels qui ne te\nferont aucun cadeau !\nDétruis les avec une attaque\nou saute leur dessus !";
        Translations["French"]["{$TUTO_TEXT14}"]="Tu es enfin prêt !\nTu peux continuer à t'entrainer.\nPour quitter le tutoriel, utilise le\nmenu pause en haut à gauche.\n";

		// The embedded line breaks lay out this message on several lines.
		Translations["French"]["{$BOSS_UNLOCK}"]="Vous devez debloquer les\n autres niveau\navant de pouvoir debloquer\n le niveau bonus";
        Translations["French"]["{$PICSNOK_UNLOCK}"]="Vous n'avez pas assez de Pics\npour acheter ce niveau";
		Translations["French"]["{$SPECIAL_LEVEL}"]="> Niveau Bonus <";

        Translations["French"]["{$INVALID}"]="Invalide";
        Translations["French"]["{$SPAM_CLIQUE}"]="Cliquez ici";
        Translations["French"]["{$SPAM_DESCRIPTION}"]="Jouez au jeu sans PUB et gagnez\n plus de PICS !";
        Translations["French"]["{$SPAM_TITRE}"]="Téléchargez la version complète";
        Translations["French"]["{$BTN_VERSION_COMP}"]="Version complète";

        Translations["French"]["{$BUY}"]="Acheter";

        // Prices are literal text inside each translation. Changing a price means editing the
        // string in each language, and the two tables quote different currencies.
        Translations["French"]["{$INAPP_1}"]="5000 Pics pour 0.75E";
        Translations["French"]["{$INAPP_2}"]="20000 Pics pour 2.74E";
        Translations["French"]["{$INAPP_3}"]="50000 Pics pour 4.49E";

        Translations["French"]["{$BUYPICS}"]="Acheter des Pics";
        Translations["French"]["{$BUYSKINS}"]="Skins";
        Translations["French"]["{$BUYMODS}"]="Mods de jeu";

        // The multi-paragraph layout relies on the doubled \n to leave blank lines.
        Translations["French"]["{$TUTOQUERY}"]="Bienvenue sur Zeeek !\n\nIl semble que vous n'ayez encore\njamais joué à Zeeek,\n\nVoulez vous suivre le tutorial afin\nd'apprendre les bases ?";
        Translations["French"]["{$CONTINUE}"]="Continuer";

        Translations["French"]["{$AMELIO}"]="Talents";

        Translations["French"]["{$SHEET}"]="Partition des compétences";

		//English

		Translations["English"] = new Dictionary<string, string>();
        // The English table is also the fallback for every unsupported system language and for
        // tokens missing from the French table. Any token the UI requests should therefore exist
        // here, or players outside French see the raw token.
        Translations["English"]["{$TEXT_LEVEL1}"]="Unleash the power of Rock !!!";
        Translations["English"]["{$TEXT_LEVEL2}"]="Become super Zeeek and destroy everything !";
        Translations["English"]["{$TEXT_LEVEL3}"]="The powerslide is the key !";
        Translations["English"]["{$TEXT_LEVEL4}"]="It rocks !!";
        Translations["English"]["{$TEXT_LEVEL5}"]="Rock is health !";
        Translations["English"]["{$TEXT_LEVEL6}"]="Get a move on with style !";
        Translations["English"]["{$TEXT_LEVEL7}"]="Rock's everything !!!";
        Translations["English"]["{$TEXT_LEVEL8}"]="Dodge with class !";
        Translations["English"]["{$TEXT_LEVEL9}"]="Do a big score !";
        Translations["English"]["{$TEXT_LEVEL10}"]="Bring the thunder !!!";


        // The English boss texts are shorter than their French versions. Each table is used
        // independently, so a French device never sees these strings unless a French entry is
        // missing.
        Translations["English"]["{$TEXT_BOSS1}"]="Return the toke with guidance";
        Translations["English"]["{$TEXT_BOSS2}"]="Catch the mixage table and stop-it !\n- Collect notes, become super Zeeek and attack the boss.\n- dodge mines at all price!";
        Translations["English"]["{$TEXT_BOSS3}"]="Stop the yukulele!";
        Translations["English"]["{$TEXT_BOSS4}"]="Shakuhachi provoke you in duel !\n-Tap notes at the\nright time (holes\nof the flute)\n-The less you miss, bigger\nyour final score will be!";
		Translations["English"]["{$TEXT_BOSS5}"]="Boss 5";
        Translations["English"]["{$TEXT_BOSS6}"]="Beware mines !";
		Translations["English"]["{$TEXT_BOSS7}"]="Silencio Heart";


//Boutons generaux
        Translations["English"]["{$RETURN_BUTTON}"] = "Back";
        Translations["English"]["{$PLAY_BUTTON}"] = "Play";
        Translations["English"]["{$OPTION_BUTTON}"] = "Options";
        Translations["English"]["{$SCORE_BUTTON}"] = "Scores";
        Translations["English"]["{$SHOP_BUTTON}"] = "Shop";
        Translations["English"]["{$TUTO_BUTTON}"]="Tutorial";
		Translations["English"]["{$PARAM_BUTTON}"]="Settings";
		Translations["English"]["{$SOUND_BUTTON}"]="Sound";
		Translations["English"]["{$NAME_CHANGE}"]="Change my name";

//Page Option
		Translations["English"]["{$OPT_CTRL}"]="Options > Settings";
		Translations["English"]["{$OPT_SOUND}"]="Options > Sound";
		Translations["English"]["{$OPT_GENERAL}"]="General :";
		Translations["English"]["{$OPT_MUSIC}"]="Music :";
		Translations["English"]["{$OPT_SOUNDFX}"]="FX :";
		Translations["English"]["{$NAME_CHOICE}"]="Choose a Nickname";

//Scoreboard
		Translations["English"]["{$SCOREBOARD}"]="Scoreboard";
		Translations["English"]["{$LOCAL_SCORE}"]="Local";
		Translations["English"]["{$WORLD_SCORE}"]="World";
		Translations["English"]["{$NM_SCORE}"]="Normal";
		Translations["English"]["{$EX_SCORE}"]="Expert";
		Translations["English"]["{$PSEUDO_SCORE}"]="Nickname";
		Translations["English"]["{$RANKING_SCORE}"]="Rank";
		Translations["English"]["{$POINTS_SCORE}"]="Points";
		Translations["English"]["{$TIME_SCORE}"]="Time";

//LevelSelect
        Translations["English"]["{$CAMPAGNE}"]="Campaign";
        Translations["English"]["{$DIFFICULTE}"]="Difficulty";

        Translations["English"]["{$OUI}"]="Yes";
        Translations["English"]["{$NON}"]="No";
        Translations["English"]["{$UNLOCK_LEVEL_TITLE}"]="Unlock Level";
        // Keeps the same {LEVEL} and {PRICE} markers as the French entry, so the caller's
        // substitution works for either language.
        Translations["English"]["{$UNLOCK_LEVEL}"]="Unlock level\n{LEVEL}\nfor {PRICE} Pics";

//Pause
        Translations["English"]["{$REPRENDRE}"]="Resume";
        Translations["English"]["{$RECOMMENCER}"]="Retry";
        Translations["English"]["{$PARTIETERMINEE}"]="Game Over";


		Translations["English"]["{$LOADING}"]="Loading...";

//Compte
		Translations["English"]["{$ACCOUNT_TITLE}"]="Create or connect account";
		Translations["English"]["{$USERNAME}"]="Username";
		Translations["English"]["{$PASSWORD}"]="Password";
		Translations["English"]["{$CONNECT}"]="Connect";
		Translations["English"]["{$DISCONNECT}"]="Disconnect";

		Translations["English"]["{$REPLACE_SAVE_TITLE}"] = "Save Synchronisation";
		Translations["English"]["{$ONLINE_SAVE_TEXT}"]="An online save already exist\non this account,\ndo you want to charge this save?";
		Translations["English"]["{$USE_LOCAL_SAVE}"]="Use local save";
		Translations["English"]["{$USE_ONLINE_SAVE}"]="Use online save";

//Tuto
		Translations["English"]["{$TUTO_TEXT1}"]="Welcome in this tutorial!\n\nFirst, in Zeeek the main character\nmove alone!";
        Translations["English"]["{$TUTO_TEXT2}"]="In a second time the basic control.\nZeeek can jump\nusing the left\ndown button on your screen.\n\nPress left button !";
        Translations["English"]["{$TUTO_TEXT3}"]="Well done !\nYou can also double jump\ntapping two time the\njump button.";
        Translations["English"]["{$TUTO_TEXT4}"]="Zeeek can also attack with\nthe right down button\nof your screen.\n\nPress right button !";
        Translations["English"]["{$TUTO_TEXT5}"]="You can combine attack\nand jump in every\norder but you can't\ndo more than four actions before\ntouching the ground.";
        Translations["English"]["{$TUTO_TEXT6}"]="Zeeek can glide in the air\nas well.\nkeep pressing the\njump button.";
        Translations["English"]["{$TUTO_TEXT7}"]="Be carefull with obstacles !\n\nJump over the traps\nto avoid them !";
        Translations["English"]["{$TUTO_TEXT8}"]="Don't forget, in Zeeek\ntraps are deadly !\nyou have no second chance !";
        Translations["English"]["{$TUTO_TEXT9}"]="Collect some notes to expand\nyour score and reveal your power !\nWatch out metronomes, blue ones\ndiminish your speed and purple ones\nincrease it.";
        // Text edits here do not propagate to the French entry under the same token; the two
        // tables must be updated separately.
        Translations["English"]["{$TUTO_TEXT10}"]="You became Super Zeeek !\n\nYou can now fly \nby keeping the jump button pressed.\nYou can also break obstacles\nby touching them.";
        Translations["English"]["{$TUTO_TEXT11}"]="Super Zeeek \nhas limits :\nIt's temporary, and it doesn't allow\nyou to pass through walls. ";
        Translations["English"]["{$TUTO_TEXT12}"]="A great variety of obstacles will\ncross your road, destroy them\nwith an attack !\nthey are highlighted :\na purple ray in\"normal\" mode\nand no highlight in\"expert\" mode";
        Translations["English"]["{$TUTO_TEXT13}"]="Minions of the evil lord Silencio\nare cruel beings who\nwill make your life uneasy !\nDestroy them by attacking\nor jumping on them !";
        Translations["English"]["{$TUTO_TEXT14}"]="You are finally ready !\nYou can keep training.\nTo exit tutorial, use\nthe pause menu in the top left of the\nscreen.";

//Play
		Translations["English"]["{$BOSS_UNLOCK}"]="You must unlock\nother levels\nbefore unlocking\nbonus level";
        Translations["English"]["{$PICSNOK_UNLOCK}"]="You do not have enough Pics\nto buy this level";
		Translations["English"]["{$SPECIAL_LEVEL}"]="> Bonus Level <";

        Translations["English"]["{$INVALID}"]="Invalid";
        Translations["English"]["{$SPAM_CLIQUE}"]="Click here";
        Translations["English"]["{$SPAM_DESCRIPTION}"]="Play the game without ADS and earn\nmore PICS !";
        Translations["English"]["{$SPAM_TITRE}"]="Download the full version";
        Translations["English"]["{$BTN_VERSION_COMP}"]="Complete version";

        Translations["English"]["{$BUY}"]="Buy";

        // The same token maps to different amounts per language. Only the display string changes;
        // nothing here computes or converts a price.
        Translations["English"]["{$INAPP_1}"]="5000 Pics for 0.99$";
        Translations["English"]["{$INAPP_2}"]="20000 Pics for 3.55$";
        Translations["English"]["{$INAPP_3}"]="50000 Pics for 5.81$";

        Translations["English"]["{$BUYPICS}"]="Buy Pics";
        Translations["English"]["{$BUYSKINS}"]="Buy Skins";
        Translations["English"]["{$BUYMODS}"]="Buy Mods";

        Translations["English"]["{$TUTOQUERY}"]="Welcome on Zeeek!\n\nIt seems that you have\nnever played to Zeeek,\n\nDo you want to start the tutorial\nto learn the basis ?";
        Translations["English"]["{$CONTINUE}"]="Next";

        Translations["English"]["{$AMELIO}"]="Skills";

        Translations["English"]["{$SHEET}"]="Skills sheet";
    }
    #endregion

    #region FIELDS
    /// <summary>
    /// Static so that GetTranslation can be called without a reference to the component. It stays
    /// null until the first Start runs.
    /// </summary>
    static private LanguageMgr Instance;

    /// <summary>
    /// The outer key is a language name as produced by SystemLanguage.ToString(), and the inner key
    /// is the placeholder token, such as Translations["English"]["{$BUY}"] giving "Buy".
    /// </summary>
    Dictionary<string, Dictionary<string, string>> Translations;
    /// <summary>
    /// This must name a table built in InitializeDictionnary. Changing it to a language with no
    /// table makes GetTranslation throw on its final fallback lookups.
    /// </summary>
    string DefaultLanguage = "English";
    #endregion
}
