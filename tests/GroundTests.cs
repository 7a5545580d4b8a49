/*
 * Checks the boot, the intro and basic play on the Game base: each test builds a scene with the
 * Scenes helpers, advances time with Run and feeds input through Input's axes, held keys and
 * pointer or Program.Press, then asserts on components found with Find. Run lengths are picked to
 * land before or after a known moment, such as the intro's end or a queued line's turn. Changing a
 * timing in the game can therefore move a result to the other side of an assertion.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Boot and menu, intro, walk and look, pick up, inventory, narration and the locked door.</summary>
public class GroundTests : Game
{
    [Fact]
    public void Boot_keeps_its_object_and_loads_the_menu_whose_button_starts_the_level()
    {
        Scenes.Register();
        SceneManager.LoadScene(0);
        Run(0.5f);
        var menu = Find<MenuScreenManager>();
        Assert.NotNull(Find<DDOL>());
        Assert.Same(menu.cursorTexture, Cursor.texture);
        // The label's alpha is read half a second apart and must differ, so it has to change over
        // time rather than hold one value.
        float alpha = menu.clickHere.color.a;
        Run(0.5f);
        Assert.NotEqual(alpha, menu.clickHere.color.a);

        menu.StartButton();
        Run(0.1f);
        Assert.Null(Find<MenuScreenManager>());
        Assert.NotNull(Find<StartScene>());
        Assert.NotNull(Find<DDOL>());
    }

    [Fact]
    public void The_intro_holds_the_player_under_its_effects_then_gives_speed_controller_and_view_back()
    {
        Sounds();
        Scenes.Level();
        var player = Find<PlayerMovement>();
        var look = Find<MouseLook>();
        var intro = Find<StartScene>();
        Run(3);
        Assert.Equal(0, player.speed);
        Assert.False(player.controller.enabled);
        Assert.Equal(20, look.angle);
        // The cast throws unless the first setting of the first PostProcessVolume found is a
        // MotionBlur.
        var blur = (MotionBlur)Find<PostProcessVolume>().settings[0];
        Assert.InRange(blur.shutterAngle.value, 1, 2999);

        // Six more seconds, nine in all, must see the intro gone; intro was kept from before, so
        // its music can still be checked once the object is no longer found.
        Run(6);
        Assert.Null(Find<StartScene>());
        Assert.Equal(5, player.speed);
        Assert.True(player.controller.enabled);
        Assert.Equal(80, look.angle);
        Assert.True(intro.music.isPlaying);
    }

    [Fact]
    public void The_axes_walk_the_player_on_the_floor_and_the_mouse_turns_and_tilts_within_angle()
    {
        var eye = Room(new Vector3(0, 3, 0));
        var player = eye.transform.parent;
        Run(1);
        Assert.Equal(1, player.position.y, 2);

        Input.axes["Vertical"] = 1;
        Run(0.5f);
        Assert.InRange(player.position.z, 2, 3);
        Assert.Equal(1, player.position.y, 2);
        Assert.True(player.GetComponent<AudioSource>().isPlaying);

        Input.axes["Vertical"] = 0;
        Input.axes["Mouse X"] = 1;
        Input.axes["Mouse Y"] = 10;
        Run(0.5f);
        Assert.NotEqual(0, player.eulerAngles.y);
        // A Mouse Y of 10 for half a second must push the tilt to its bound: an x of 280 is -80
        // wrapped, matching the angle of 80 that the intro test expects once it ends.
        Assert.Equal(360 - 80, eye.transform.localEulerAngles.x, 1);

        Program.Press("escape");
        Assert.False(Host.running);
    }

    [Fact]
    public void A_click_takes_a_grabable_in_reach_and_leaves_one_out_of_reach()
    {
        var eye = Room(new Vector3(0, 1, 0));
        var key = Scenes.Key("cle", "Clé", new Vector3(0, 1.8f, 3));
        Click();
        // From z 0 the key is 3 ahead along z and the click leaves it; from z 1.5 it is 1.5 ahead
        // and taken, so the reach lies between these two.
        Assert.True(key.activeSelf);

        eye.transform.parent.position = new Vector3(0, 1, 1.5f);
        Click();
        Assert.False(key.activeSelf);
        Assert.True(Find<Inventory>().has("cle"));
    }

    [Fact]
    public void The_inventory_packs_what_is_popped_narrates_and_shows_while_I_is_held()
    {
        Room(new Vector3(0, 1, 0));
        var inventory = Find<Inventory>();
        Give("a", "b", "c");
        Assert.Equal("J'ai pris : c.", Said());
        Assert.Equal("b", inventory.pop("b").name);
        Assert.Null(inventory.pop("b"));
        Assert.Equal("J'ai utilisé : b.", Said());
        Assert.False(inventory.has("b"));
        Assert.Equal("Il me manque : b.", Said());
        Assert.StartsWith("• a\n• c\n•\n", inventory.makeString());

        Input.held.Add("i");
        Run(0.1f);
        Assert.Equal(inventory.makeString(), Find<InventoryDisplayer>().actualText.text);
        Input.held.Remove("i");
        Run(0.1f);
        Assert.Null(Find<InventoryDisplayer>());
    }

    [Fact]
    public void Each_line_waits_its_turn_after_a_silence_and_its_subtitle_types_then_hides()
    {
        var sounds = Sounds();
        Scenes.Room(new Vector3(0, 1, 0));
        AudioSource Line(string name) => sounds.sounds.First(s => s.name == name).source;
        Run(1 / 60f);
        Assert.True(Line("Silence").isPlaying);
        Assert.False(Line("InitInventory").isPlaying);
        Find<TheVoice>().UsedBook();
        Run(0.6f);
        Assert.Equal("Un vieux livre... rien d'utile.", Find<TextDisplayer>().actualText.text);
        // At 0.6 s the subtitle shown is already UsedBook's while InitInventory is the line
        // sounding, and UsedBook's own sound still waits.
        Assert.True(Line("InitInventory").isPlaying);
        Assert.False(Line("UsedBook").isPlaying);
        Run(1.6f);
        Assert.False(Line("UsedBook").isPlaying);
        Run(0.5f);
        // UsedBook must still be silent at 2.2 s but sounding by 2.7 s, and by then its subtitle
        // is gone.
        Assert.True(Line("UsedBook").isPlaying);
        Assert.Null(Find<TextDisplayer>());
    }

    [Fact]
    public void The_locked_door_wants_its_key_uses_it_then_opens_on_the_next_click()
    {
        var eye = Room(new Vector3(0, 1, 4));
        var door = Scenes.Door(eye.transform.parent.gameObject, new Vector3(0, 1, 5), "cle", "la porte");
        Click();
        Assert.Equal("Il me manque : cle.", Said());
        Click();
        Assert.False(door.toAnimate.GetBool("open"));

        Give("cle");
        Click();
        Assert.Equal("C'est ouvert : la porte.", Said());
        Assert.False(Find<Inventory>().has("cle"));
        // The click that spends the key only unlocks; opening takes one more click.
        Assert.False(door.toAnimate.GetBool("open"));
        Click();
        Assert.True(door.toAnimate.GetBool("open"));
    }

    [Fact]
    public void A_full_play_queue_refuses_more_and_empties_once_played()
    {
        var sounds = Sounds();
        Run(1 / 60f);
        var log = new StringWriter();
        var console = Console.Out;
        Console.SetOut(log);
        for (int i = 0; i < 11; i++) sounds.Play("Opening");
        Console.SetOut(console);
        // Eleven plays are sent with console output captured, and exactly one line may mention
        // saturation, so ten fit and the eleventh is refused.
        Assert.Single(log.ToString().Split('\n'), l => l.Contains("saturated"));

        // Written as ten entries of two seconds each plus half a second, the run has to outlast
        // the whole queue.
        Run(10 * 2 + 0.5f);
        var silence = sounds.sounds[0].source;
        Assert.False(silence.isPlaying);
        sounds.Play("Opening");
        Assert.True(silence.isPlaying);
    }
}
