/*
 * Clicks through the room's furniture, props, ladder and both endings: Thing builds each as a box
 * carrying an AudioSource with a clip from Scenes.Clip, an Animator and the script, and the
 * helpers fill the script's fields as a scene would. Things stand in a row along x at -3, 0, 3 and
 * 6, and At moves the player before one, so a Click meets only the thing ahead. Each test gives
 * items with Give, clicks or walks, and then reads animator flags, sounds, shown objects, the
 * inventory and Said.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Locked furniture, props, the ladder and the endings, each clicked or stepped on as a player meets it.</summary>
public class RoomTests : Game
{
    /// <summary>A box with its sound and animator, and the script, for the player to click.</summary>
    static T Thing<T>(string name, Vector3 at, Vector3 size) where T : MonoBehaviour, new()
    {
        var thing = Scenes.Box(name, at, size);
        thing.AddComponent<AudioSource>().clip = Scenes.Clip(name, 1);
        thing.AddComponent<Animator>();
        return thing.AddComponent<T>();
    }

    /// <summary>
    /// A box 1 wide, 2 tall and 0.4 deep centred at z 1.2 has its front face at z 1.0, one unit
    /// ahead of a player at z 0.
    /// </summary>
    static T Thing<T>(string name, float x) where T : MonoBehaviour, new() => Thing<T>(name, new Vector3(x, 1, 1.2f), new Vector3(1, 2, 0.4f));

    static GameObject Hidden(string name)
    {
        var g = new GameObject(name);
        g.SetActive(false);
        return g;
    }

    static GameObject Player => Find<PlayerMovement>().gameObject;

    /// <summary>The player steps before what stands at x.</summary>
    static void At(float x, float z = 0) => Player.transform.position = new Vector3(x, 1, z);

    static CupboardOpener Cupboard()
    {
        var cupboard = Thing<CupboardOpener>("armoire", 0);
        cupboard.player = Player;
        cupboard.toAnimate = cupboard.GetComponent<Animator>();
        cupboard.toAnimate.SetBool("first_opening", true);
        cupboard.ObjectToUnhide = new GameObject("dedans").AddComponent<Renderer>();
        // The renderer starts disabled so the test can see the cupboard switch it on.
        cupboard.ObjectToUnhide.enabled = false;
        cupboard.sound_lock = Scenes.Clip("verrou", 1);
        cupboard.requiredObject = "petite_cle";
        // Setting a component's name renames its game object, and the cupboard's open line reads
        // it back as l'armoire.
        cupboard.name = "l'armoire";
        return cupboard;
    }

    static LockerOpener Locker()
    {
        var locker = Thing<LockerOpener>("casier", -3);
        locker.player = Player;
        locker.LockerAnimator = locker.GetComponent<Animator>();
        locker.ChestAnimator = new GameObject("coffre").AddComponent<Animator>();
        locker.requiredObject = "fiole";
        return locker;
    }

    static DeskOpener Desk(string requiredObject)
    {
        var desk = Thing<DeskOpener>("bureau", 3);
        desk.player = Player;
        desk.toAnimate = desk.GetComponent<Animator>();
        desk.requiredObject = requiredObject;
        desk.name = "le bureau";
        return desk;
    }

    [Fact]
    public void Locked_furniture_takes_its_item_then_opens_and_closes()
    {
        Room(new Vector3(0, 1, 0));
        var cupboard = Cupboard();
        var locker = Locker();
        var desk = Desk("cle_bureau");
        Run(0.1f);

        Click();
        Assert.Equal("Il me manque : petite_cle.", Said());
        Give("petite_cle");
        Click();
        Assert.True(cupboard.ObjectToUnhide.enabled);
        // The click that spends petite_cle shows what is inside and plays the cupboard's sound;
        // only the next click opens it.
        Assert.True(cupboard.GetComponent<AudioSource>().isPlaying);
        Assert.False(Find<Inventory>().has("petite_cle"));
        Click();
        Assert.True(cupboard.toAnimate.GetBool("open"));
        Assert.Equal("C'est ouvert : l'armoire.", Said());
        Run(2);
        Click();
        Assert.False(cupboard.toAnimate.GetBool("open"));
        Assert.Null(Said());

        At(3);
        Give("cle_bureau");
        Click();
        Assert.False(desk.toAnimate.GetBool("open"));
        Click();
        Assert.True(desk.toAnimate.GetBool("open"));
        Assert.Equal("C'est ouvert : le bureau.", Said());

        At(-3);
        Give("fiole");
        Click();
        // Unlike the cupboard and the desk, the locker opens on the same click that spends fiole,
        // and the following click opens the chest.
        Assert.True(locker.LockerAnimator.GetBool("open"));
        Assert.Equal("Le casier s'est ouvert.", Said());
        Click();
        Assert.True(locker.ChestAnimator.GetBool("open"));
    }

    [Fact]
    public void Furniture_ignores_a_far_click_stays_shut_without_its_item_and_opens_at_once_when_it_needs_none()
    {
        // At z -0.5 the cupboard's front face is 1.5 away, which this test expects to be out of
        // reach: petite_cle stays and nothing is shown.
        Room(new Vector3(0, 1, -0.5f));
        var cupboard = Cupboard();
        var locker = Locker();
        var desk = Desk("");
        Run(0.1f);
        Give("petite_cle");
        Click();
        Assert.False(cupboard.ObjectToUnhide.enabled);
        Assert.True(Find<Inventory>().has("petite_cle"));

        At(-3);
        Click();
        Assert.False(locker.LockerAnimator.GetBool("open"));
        Assert.Equal("Il me manque : fiole.", Said());

        At(3);
        Click();
        Assert.True(desk.toAnimate.GetBool("open"));
    }

    [Fact]
    public void Props_toggle_the_frame_takes_its_photos_and_the_broken_floor_creaks_then_breaks_open()
    {
        var eye = Room(new Vector3(0, 1, 0));
        var book = Thing<BookOpener>("livre", -3);
        book.player = Player;
        book.anim = book.GetComponent<Animator>();
        // Speed starts at 1, so the first click must reverse the book to Speed -1 from its end, at
        // normalizedTime 1, and the second must restore the forward start.
        book.anim.SetFloat("Speed", 1);
        var shape = Thing<Shape>("forme", 3);
        shape.player = Player;
        shape.anim = shape.GetComponent<Animator>();
        shape.shape_name = "le triangle";
        var frame = Thing<Frame>("cadre", 6);
        frame.player = Player;
        frame.photo1 = Hidden("photo1");
        frame.photo2 = Hidden("photo2");
        // The floor trigger spans y -0.1 to 0.2 and z 1.9 to 3.1. The player's box, y 0 to 2 and
        // 0.5 on each side of its centre, reaches it once its centre passes z 1.4, which half a
        // second of walking does; as a trigger it does not stop Move.
        var floor = Thing<BrokenFloor>("plancher", new Vector3(0, 0.05f, 2.5f), new Vector3(1.2f, 0.3f, 1.2f));
        floor.GetComponent<BoxCollider>().isTrigger = true;
        floor.player = Player;
        floor.toAnimate = floor.GetComponent<Animator>();
        floor.grincement = Scenes.Clip("grincement", 1);
        floor.cassure = Scenes.Clip("cassure", 1);
        floor.requiredObject = "pied_de_biche";
        Run(0.1f);

        At(-3);
        Click();
        Assert.Equal((-1f, 1f), (book.anim.GetFloat("Speed"), book.anim.normalizedTime));
        Assert.Equal("Un vieux livre... rien d'utile.", Said());
        Click();
        Assert.Equal((1f, 0f), (book.anim.GetFloat("Speed"), book.anim.normalizedTime));

        At(3);
        Click();
        Assert.True(shape.anim.GetBool("open"));
        Assert.Equal("J'ai retourné le triangle.", Said());
        Click();
        Assert.False(shape.anim.GetBool("open"));

        At(6);
        Give("photo1");
        Click();
        Assert.True(frame.photo1.activeSelf);
        Assert.False(frame.photo2.activeSelf);
        Give("photo2");
        Click();
        Assert.True(frame.photo2.activeSelf);

        At(0);
        Input.axes["Vertical"] = 1;
        Run(0.5f);
        Input.axes["Vertical"] = 0;
        Assert.Same(floor.grincement, floor.GetComponent<AudioSource>().clip);
        Assert.Equal("Le plancher craque sous mes pieds.", Said());
        // A Mouse Y of -10 tilts the other way from the +10 that gave -80 in the ground tests, so
        // the view points down at the floor before the pied_de_biche click.
        Input.axes["Mouse Y"] = -10;
        Run(0.5f);
        Give("pied_de_biche");
        Click();
        Assert.True(floor.toAnimate.GetBool("open"));
        Assert.Same(floor.cassure, floor.GetComponent<AudioSource>().clip);
        Click();
        Assert.False(floor.toAnimate.GetBool("open"));
    }

    static Ladder Ladder()
    {
        var ladder = Thing<Ladder>("echelle", new Vector3(0, 2, 1), new Vector3(0.6f, 4, 0.2f));
        ladder.player = Player;
        ladder.barreauxCaches = new[] { new GameObject("barreau"), new GameObject("barreau"), new GameObject("barreau") };
        ladder.TrapdoorOpener = new GameObject("trappe").AddComponent<Animator>();
        ladder.Top = new GameObject("haut").transform;
        // Top stands at y 2.5 and Bottom at the player's start (0, 1, 0), which is where climbing
        // down must bring the player back.
        ladder.Top.position = new Vector3(0, 2.5f, 0.3f);
        ladder.Bottom = new GameObject("bas").transform;
        ladder.Bottom.position = new Vector3(0, 1, 0);
        Run(0.1f);
        return ladder;
    }

    [Fact]
    public void The_ladder_is_repaired_with_hammer_and_nails_then_climbed_up_and_down_once_the_trapdoor_is_open()
    {
        Room(new Vector3(0, 1, 0));
        var ladder = Ladder();
        Give("marteau", "clous", "barreau1", "barreau3");
        Click();
        // With marteau and clous given, barreau1 and barreau3 are fitted on one click, while the
        // second rung, given only later, stays hidden.
        Assert.Equal(new[] { true, true, false }, ladder.barreauxCaches.Select(b => b.activeSelf));
        Assert.True(ladder.GetComponent<AudioSource>().isPlaying);
        Give("barreau2");
        Click();
        Assert.Equal("L'échelle est réparée.", Said());
        Click();
        Assert.Equal("La trappe est fermée.", Said());

        ladder.TrapdoorOpener.SetBool("open", true);
        Click();
        Assert.True(Player.transform.position.y > 2);
        Click();
        Assert.Equal(1, Player.transform.position.y, 1);
        Assert.Equal("Je prends l'échelle : bottom.", Said());
    }

    static EndGame End()
    {
        var end = new GameObject("fin").AddComponent<EndGame>();
        end.player = Find<PlayerMovement>();
        // A fadeDuration of 2 with alpha starting at 0 lets the fade's progress be read straight
        // from alpha.
        end.fadeDuration = 2;
        end.exitBackgroundImageCanvasGroup = end.gameObject.AddComponent<CanvasGroup>();
        end.exitBackgroundImageCanvasGroup.alpha = 0;
        end.PortalEnd = Hidden("fin par le portail");
        end.DoorEnd = Hidden("fin par la porte");
        return end;
    }

    static IncompleteDoor Exit(EndGame end)
    {
        var door = Thing<IncompleteDoor>("sortie", 0);
        door.player = Player;
        door.toAnimate = door.GetComponent<Animator>();
        door.Handle = Hidden("poignee");
        door.Key = Hidden("cle");
        door.end = end;
        door.door_name = "la sortie";
        Run(0.1f);
        return door;
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void The_exit_door_with_key_and_handle_or_the_portal_stops_the_player_and_fades_the_end_in(bool byTheDoor)
    {
        Room(new Vector3(0, 1, 0));
        var end = End();
        if (byTheDoor)
        {
            var door = Exit(end);
            Give("escape_key");
            Click();
            Give("vis", "tournevis", "handle");
            Click();
            Assert.True(door.Key.activeSelf && door.Handle.activeSelf);
            Assert.True(door.toAnimate.GetBool("open"));
        }
        else
        {
            // The portal trigger spans z 2.75 to 3.25 and y 0 to 1; half a second at full Vertical
            // carries the player's centre past z 2.25, where its 0.5 radius meets it.
            var portal = Thing<Portal>("portail", new Vector3(0, 0.5f, 3), new Vector3(1, 1, 0.5f));
            portal.GetComponent<BoxCollider>().isTrigger = true;
            portal.end = end;
            Run(0.1f);
            Assert.Equal(1, portal.GetComponent<AudioSource>().volume);
            Input.axes["Vertical"] = 1;
            Run(0.5f);
        }
        Assert.False(end.player.getCanMove());
        Assert.True((byTheDoor ? end.DoorEnd : end.PortalEnd).activeSelf);
        // The fade must have begun but be under halfway; then Said's one second plus 1.5 s, 2.5 s
        // in all, outlasts the fadeDuration of 2, so alpha reaches 1.
        Assert.InRange(end.exitBackgroundImageCanvasGroup.alpha, 0.001f, 0.5f);
        Assert.Equal(byTheDoor ? "C'est ouvert : la sortie." : "Un portail... je me laisse emporter.", Said());
        Run(1.5f);
        Assert.Equal(1, end.exitBackgroundImageCanvasGroup.alpha);
    }

    [Fact]
    public void The_ladder_fits_no_rung_without_hammer_and_nails_and_the_exit_stays_shut_without_its_handle()
    {
        Room(new Vector3(0, 1, 0));
        var ladder = Ladder();
        Give("clous", "barreau1");
        Click();
        // Clous without marteau fit no rung, leave barreau1 in the inventory and narrate marteau
        // as missing.
        Assert.All(ladder.barreauxCaches, b => Assert.False(b.activeSelf));
        Assert.True(Find<Inventory>().has("barreau1"));
        Assert.Equal("Il me manque : marteau.", Said());

        // The ladder spans z 0.9 to 1.1, in front of the exit's face at z 1.0; deactivating it
        // takes its collider out of the queries, so the click reaches the door.
        ladder.gameObject.SetActive(false);
        var end = End();
        var door = Exit(end);
        Give("escape_key", "vis", "tournevis");
        Click();
        Assert.True(door.Key.activeSelf);
        // Everything but the handle shows the key only; the player keeps moving and no ending
        // appears.
        Assert.False(door.Handle.activeSelf);
        Assert.True(end.player.getCanMove());
        Assert.False(end.DoorEnd.activeSelf);
    }
}
