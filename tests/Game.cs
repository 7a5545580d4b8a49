using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The host is static: one game at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test plays a new game in a small scene, stepped and fed as the example does.</summary>
public abstract class Game
{
    protected Game() => Host.Reset();

    protected static T Find<T>() where T : Component => Object.FindObjectOfType<T>();

    protected static void Run(float seconds) => Program.Run(seconds);

    /// <summary>The narrator's sounds: Silence and a line for each of TheVoice's events.</summary>
    protected static AudioManager Sounds() => Scenes.Sounds(new GameObject("Sons"), new[] { "Silence" }.Concat(
        typeof(TheVoice).GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly).Select(m => m.Name)).ToArray());

    /// <summary>A room with the player standing at the given place, started; returns the player's camera.</summary>
    protected static Camera Room(Vector3 at)
    {
        Sounds();
        var eye = Scenes.Room(at);
        Run(0.1f);
        return eye;
    }

    /// <summary>The subtitle once typed.</summary>
    protected static string Said()
    {
        Run(1);
        return Find<TextDisplayer>()?.actualText.text;
    }

    protected static void Click() => Program.Press("mouse 0");

    /// <summary>A click with the free mouse over a point of the world, as seen by the camera.</summary>
    protected static void ClickAt(Camera camera, Vector3 world)
    {
        var v = camera.WorldToViewportPoint(world);
        Input.pointer = new Vector3(v.x * camera.pixelWidth, v.y * camera.pixelHeight, 0);
        Click();
    }

    protected static GameObject Give(params string[] names)
    {
        GameObject item = null;
        foreach (var name in names)
        {
            item = new GameObject(name);
            item.AddComponent<Grabable>().realName = name;
            Find<Inventory>().add(item);
        }
        return item;
    }
}
