// The host's part, as Unity and a player would play it: it builds the game's scenes in code (Unity's
// scene files are not written), steps the frames, gives the input and prints what the game says and shows.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    public const int Ground = 8;

    public static void Register()
    {
        Host.Register(0, Boot);
        Host.Register(1, Menu);
        Host.Register(2, Level);
    }

    /// <summary>Missing art: a blank clip of the given length.</summary>
    public static AudioClip Clip(string name, float seconds) => AudioClip.Create(name, (int)(44100 * seconds), 1, 44100, false);

    public static GameObject Box(string name, Vector3 at, Vector3 size, Transform parent = null)
    {
        var g = new GameObject(name);
        g.transform.parent = parent;
        g.transform.localPosition = at;
        g.AddComponent<BoxCollider>().size = size;
        return g;
    }

    /// <summary>The narrator's lines, each a blank clip, with the Silence played between them.</summary>
    public static AudioManager Sounds(GameObject g, params string[] lines)
    {
        var manager = g.AddComponent<AudioManager>();
        manager.sounds = Array.ConvertAll(lines, line => new Sound { name = line, clip = Clip(line, 1.5f) });
        manager.sounds[0].clip = Clip("Silence", 0.5f);
        return manager;
    }

    /// <summary>Scene 0: the object kept for the whole game, with the narrator's sounds.</summary>
    public static void Boot()
    {
        var g = new GameObject("DDOL");
        g.AddComponent<DDOL>();
        Sounds(g, "Silence", "InitInventory", "GrabbedObject", "UsedObject", "MissingObject", "Opening");
    }

    /// <summary>Scene 1: the menu.</summary>
    public static void Menu()
    {
        var menu = new GameObject("Menu").AddComponent<MenuScreenManager>();
        menu.clickHere = new GameObject("Cliquez ici").AddComponent<Text>();
        menu.cursorTexture = new Texture2D(32, 32);
    }

    /// <summary>A room with its floor, the subtitles, the narrator, the inventory's panel and the player, whose camera it returns.</summary>
    public static Camera Room(Vector3 at)
    {
        Box("Sol", new Vector3(0, -0.5f, 0), new Vector3(40, 1, 40)).layer = Ground;
        var subtitles = new GameObject("Sous-titres").AddComponent<TextDisplayer>();
        subtitles.actualText = subtitles.gameObject.AddComponent<Text>();
        subtitles.tempsAffichage = 2;
        new GameObject("Narrateur").AddComponent<TheVoice>().subtitles = subtitles;
        var displayer = new GameObject("Inventaire").AddComponent<InventoryDisplayer>();
        displayer.actualText = displayer.gameObject.AddComponent<Text>();

        var player = new GameObject("Joueur") { tag = "Player" };
        player.transform.position = at;
        var movement = player.AddComponent<PlayerMovement>();
        movement.controller = player.AddComponent<CharacterController>();
        movement.groundCheck = new GameObject("Pieds").transform;
        movement.groundCheck.parent = player.transform;
        movement.groundCheck.localPosition = new Vector3(0, -1, 0);
        movement.groundMask = 1 << Ground;
        movement.dot = new GameObject("Viseur");
        movement.displayer = displayer;
        player.AddComponent<Inventory>();
        player.AddComponent<AudioSource>().clip = Clip("pas", 0.6f);

        var eye = new GameObject("Camera");
        eye.transform.parent = player.transform;
        eye.transform.localPosition = new Vector3(0, 0.8f, 0);
        eye.AddComponent<AudioListener>();
        var look = eye.AddComponent<MouseLook>();
        look.player = player;
        look.grabbableDistance = 2;
        look.cursorTexture = new Texture2D(32, 32);
        return eye.AddComponent<Camera>();
    }

    public static GameObject Key(string name, string realName, Vector3 at)
    {
        var key = Box(name, at, new Vector3(0.2f, 0.2f, 0.2f));
        key.AddComponent<Grabable>().realName = realName;
        return key;
    }

    public static DoorOpener Door(GameObject player, Vector3 at, string requiredObject, string doorName)
    {
        var door = Box("porte", at, new Vector3(1.2f, 2, 0.1f));
        door.AddComponent<AudioSource>();
        var opener = door.AddComponent<DoorOpener>();
        opener.player = player;
        opener.toAnimate = door.AddComponent<Animator>();
        opener.sound_lock = Clip("verrou", 0.5f);
        opener.requiredObject = requiredObject;
        opener.door_name = doorName;
        return opener;
    }

    /// <summary>Scene 2: the player wakes on a bed, a key lies on a shelf ahead and a locked door stands beyond.</summary>
    public static void Level()
    {
        var eye = Room(new Vector3(0, 1.7f, 0));
        var music = new GameObject("Musique").AddComponent<AudioSource>();
        music.clip = Clip("musique", 180);
        var intro = new GameObject("Intro").AddComponent<StartScene>();
        intro.Player = eye.transform.parent.gameObject;
        intro.ML = eye.GetComponent<MouseLook>();
        intro.music = music;
        intro.intro_voice = intro.gameObject.AddComponent<AudioSource>();
        intro.intro_voice.clip = Clip("intro", 6);
        intro.black = intro.gameObject.AddComponent<CanvasGroup>();
        intro.restrained_angle = 20;
        intro.intro_fading = 1;
        intro.outro_fading = 1;
        intro.total_duration = 8;
        intro.eye_fade_in_min = intro.eye_fade_out_min = 0.2f;
        intro.eye_fade_in_max = intro.eye_fade_out_max = 0.4f;
        intro.delta_close_min = 0.5f;
        intro.delta_close_max = 1.5f;

        Key("cle", "Clé rouillée", new Vector3(0, 1.8f, 1.5f));
        Door(intro.Player, new Vector3(0, 1, 5), "cle", "la porte du couloir");
    }
}

public static class Program
{
    const float Step = 1 / 60f;
    static string lastText = "", printed = "";
    static bool inventoryShown;

    /// <summary>Steps the frames of so many seconds, printing each subtitle once typed and the inventory when shown.</summary>
    public static void Run(float seconds)
    {
        for (float t = 0; t < seconds && Host.running; t += Step)
        {
            Host.Frame(Step);
            var subtitles = UnityEngine.Object.FindObjectOfType<TextDisplayer>();
            string text = subtitles ? subtitles.actualText.text : "";
            if (text == "") printed = "";
            else if (text == lastText && text != printed) Console.WriteLine("[voix] " + (printed = text));
            lastText = text;

            var inventory = UnityEngine.Object.FindObjectOfType<InventoryDisplayer>();
            bool shown = inventory && inventory.actualText.text != "";
            if (shown && !inventoryShown) Console.Write("[inventaire]\n" + inventory.actualText.text);
            inventoryShown = shown;
        }
    }

    /// <summary>Holds a key (or "mouse 0") for a frame, then lets it go.</summary>
    public static void Press(string key)
    {
        Input.held.Add(key);
        Run(Step);
        Input.held.Remove(key);
        Run(Step);
    }

    public static void Main()
    {
        Scenes.Register();
        SceneManager.LoadScene(0);
        Run(1);
        Console.WriteLine("[joueur] clique sur Commencer");
        UnityEngine.Object.FindObjectOfType<MenuScreenManager>().StartButton();
        Run(9);
        Console.WriteLine("[joueur] clique sur la clé");
        Press("mouse 0");
        Run(1.5f);
        Console.WriteLine("[joueur] tient I");
        Input.held.Add("i");
        Run(0.5f);
        Input.held.Remove("i");
        Run(0.1f);
        Console.WriteLine("[joueur] marche vers la porte");
        Input.axes["Vertical"] = 1;
        Run(1.5f);
        Input.axes["Vertical"] = 0;
        Console.WriteLine("[joueur] clique sur la porte");
        Press("mouse 0");
        Run(2);
        Console.WriteLine("[joueur] clique encore sur la porte");
        Press("mouse 0");
        var door = GameObject.FindObjectOfType<DoorOpener>();
        Console.WriteLine("[porte] " + (door.toAnimate.GetBool("open") ? "ouverte" : "fermée"));
        Press("escape");
    }
}
