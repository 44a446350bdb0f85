// The example host: it plays the Unity player's part. It builds the objects the scenes would hold, plays the
// first frames, then for each line of standard input such as "Settings.musicOnOff" presses that button and
// plays a few seconds of frames.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ScriptTests also calls Build, so these objects are the fixture its facts check.
/// </summary>
public static class Host
{
    /// <summary>
    /// Each GameObject joins UnityPlayer.scene in its constructor. A second Build without
    /// UnityPlayer.Clear leaves two of every object, and lookups take the first.
    /// </summary>
    public static void Build()
    {
        new GameObject("Player").AddComponent<LevelController>().targetBall = 3;

        var home = new GameObject("Spawner");
        home.AddComponent<AudioSource>();
        var spawner = home.AddComponent<Spawner>();
        spawner.isHomeActive = true;
        spawner.spawnWait = 0.5f;
        spawner.enemies = new[] { new GameObject("Ball1"), new GameObject("Ball2"), new GameObject("Ball3") };

        var sound = new GameObject("Settings");
        sound.AddComponent<AudioSource>();
        var settings = sound.AddComponent<Settings>();
        var music = new GameObject("Music");
        settings.btnMusic = music.AddComponent<Button>();
        settings.btnMusic.image = music.AddComponent<Image>();
        settings.on = new Sprite { name = "on" };
        settings.off = new Sprite { name = "off" };

        new GameObject("Purchaser").AddComponent<Purchaser>();

        var success = new GameObject("SuccessController").AddComponent<SuccessController>();
        success.txtLevel = new GameObject("LevelText").AddComponent<Text>();
        success.txtStars = new GameObject("StarsText").AddComponent<Text>();
        success.stars = new[] { new GameObject("Star1"), new GameObject("Star2"), new GameObject("Star3") };
        // effects[i] sits on the same object as stars[i].
        success.effects = success.stars.Select(star => star.AddComponent<ParticleSystem>()).ToArray();
        success.animator = success.gameObject.AddComponent<Animator>();
        success.totalLevels = 3;
    }

    static void Main()
    {
        Build();
        // About 200 frames of 0.02 seconds, so delayed calls and coroutines begun in Start get to
        // run.
        UnityPlayer.Play(4f);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            var parts = line.Trim().Split('.');
            // Takes the first component in scene order whose short type name matches; a line with
            // no dot leaves all of it in parts[0].
            var target = UnityPlayer.scene.SelectMany(o => o.components).FirstOrDefault(c => c.GetType().Name == parts[0]);
            // DeclaredOnly keeps inherited members such as Invoke from counting as buttons.
            var button = target?.GetType().GetMethod(parts.Last(), BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            // The method is invoked with no arguments, so one with parameters is refused, as is
            // any line without exactly one dot.
            if (parts.Length != 2 || button == null || button.GetParameters().Length > 0)
            {
                Console.WriteLine("no button: " + line);
                continue;
            }
            button.Invoke(target, null);
            UnityPlayer.Play(3f);
        }
    }
}
