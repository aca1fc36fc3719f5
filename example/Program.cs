// Plays the editor's part for one scene: makes what it holds, with blank placeholder art, fills the
// inspector fields, runs the engine stand-in, makes the calls the rest of the game would make, prints.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// Scene clears the engine's static scene, coroutines and played list before building, so nothing
// made earlier survives; no Awake or Start has run yet.
Scene scene = new Scene();
// One 0.02 s frame, so every behaviour has had Awake, Start and its first Update before anything
// below is read.
Engine.Run(Time.deltaTime);
foreach (NPCController npc in scene.NPCs())
    Console.WriteLine($"NPC at x={npc.transform.position.x}: {npc.hatDescription}, {npc.shirtDescription}" + (npc.isFriend ? ", your friend" : ""));
// glow.color has r = 1, so the printed r is the factor that the colour was multiplied by.
Console.WriteLine($"glow on the beat: {scene.Glow().r:F2} x color");
// Scene never sets friendController, so this line relies on the first frame having filled it; it
// is null before Engine.Run.
GameManager.Instance.friendController.GetComponent<NPCaudio>().Talk();
scene.subtitles.setNPCSubtitle("Over here!", 1);
scene.subtitles.setPlayerSubtitle("Found you", 1);
scene.timeEnds.TimeEnds();
Engine.Run(0.2f);
Console.WriteLine($"glow between beats: {scene.Glow().r:F2} x color; subtitles: '{scene.npcText.text}' '{scene.playerText.text}'");
Engine.Run(1);
Console.WriteLine($"after 1 s, subtitles: '{scene.npcText.text}' '{scene.playerText.text}'");
Console.WriteLine($"sputkin turned {Quaternion.Angle(Quaternion.identity, scene.sputkin.transform.rotation):F1} degrees");
Engine.Run(0.8f);
Color color = scene.victory.text.color;
Console.WriteLine($"victory text: scale {scene.victory.rt.localScale.x:F2}, tilt {Quaternion.Angle(Quaternion.identity, scene.victory.rt.rotation):F1}, colour {color.r} {color.g} {color.b}");
// Time elapsed is now 0.02 + 0.2 + 1 + 0.8 + 1.1 = 3.12 s.
Engine.Run(1.1f);
Console.WriteLine("victory text after 3 s: " + (UnityEngine.Object.FindObjectOfType<VictoryOneShot>() == null ? "gone" : "still there"));
// Every Play and PlayOneShot since the Scene constructor cleared the list, with the volume, pitch
// and loop at the moment of the call.
foreach (var sound in AudioSource.played)
    Console.WriteLine($"played {sound.clip.name}: volume {sound.volume:F2}, pitch {sound.pitch}, loop {sound.loop}");

/// <summary>
/// Builds the objects that the example and the tests share, and keeps references to the ones they
/// drive or read.
/// </summary>
public class Scene
{
    public readonly NPCSpawnerController spawner;
    public readonly SubtitleController subtitles;
    public readonly Text playerText, npcText;
    public readonly Syckening glow;
    public readonly SpinningSputkin sputkin;
    public readonly VictoryOneShot victory;
    public readonly TimeEndsAudio timeEnds;

    public Scene()
    {
        Engine.Clear();
        Add<GameManager>("GameManager");
        spawner = Add<NPCSpawnerController>("NPCSpawnerController");
        // Five tagged spawn points at x = 0, 3, 6, 9 and 12, with y alternating 0 and 1, turned 0
        // to 280 degrees about y. The distinct x values let the tests match each NPC to its point.
        for (int i = 0; i < 5; i++)
        {
            MeshRenderer spawnPoint = Add<MeshRenderer>("NPCSpawner");
            spawnPoint.gameObject.tag = "NPCSpawner";
            spawnPoint.transform.position = new Vector3(i * 3, i % 2, 0);
            spawnPoint.transform.rotation = Quaternion.Euler(0, i * 70, 0);
        }
        // The prefab is out of the scene, so its components never wake; Instantiate copies them
        // onto each spawned NPC.
        GameObject npc = Engine.Prefab("NPC");
        npc.AddComponent<NPCController>();
        npc.AddComponent<MeshRenderer>();
        npc.AddComponent<AudioSource>();
        // Set looks the field up by name through reflection; a misspelled name gives a null
        // FieldInfo and a NullReferenceException.
        Engine.Set(npc.AddComponent<NPCaudio>(), "siansaksa", new[] { Clip("gibberish 1"), Clip("gibberish 2"), Clip("gibberish 3") });
        // Three hats and two shirts make six outfits for five spawn points; the tests expect five
        // NPCs, or three with a single shirt.
        string[] hats = { "cap", "top hat", "beanie" }, shirts = { "striped shirt", "plain shirt" };
        Engine.Set(spawner, "spawnableNPC", npc);
        Engine.Set(spawner, "hatVariations", hats.Select(Engine.Prefab).ToArray());
        Engine.Set(spawner, "hatVariationDescriptions", hats.Select(hat => "a " + hat).ToArray());
        Engine.Set(spawner, "shirtVariations", shirts.Select(shirt => new Material { name = shirt }).ToArray());
        Engine.Set(spawner, "shirtVariationDescriptions", shirts.Select(shirt => "a " + shirt).ToArray());

        // sounds must be filled before the first frame, because AudioManager.Awake reads it to
        // make the sources.
        Add<AudioManager>("AudioManager").sounds = new[]
        {
            new Sound { name = "Silja", clip = Clip("Silja"), volume = 0.8f, pitch = 1, loop = true },
            new Sound { name = "wallah", clip = Clip("wallah"), volume = 1.2f, pitch = 1.1f },
        };
        AudioSource music = Add<PlayAudioAtStart>("PlayAudioAtStart").audioSource = Add<AudioSource>("Music");
        music.clip = Clip("music");
        music.volume = 0.5f;

        subtitles = Add<SubtitleController>("Canvas");
        playerText = Add<Text>("PlayerSubtitles");
        npcText = Add<Text>("NPCSubtitles");
        playerText.transform.position = new Vector3(0, -100, 0);
        playerText.transform.parent = npcText.transform.parent = subtitles.transform;

        glow = Add<Syckening>("Disco floor");
        glow.gameObject.AddComponent<MeshRenderer>().sharedMaterial = new Material { name = "floor" };
        glow.color = new Color(1, 0.5f, 0);
        glow.firstBeatOffset = Time.deltaTime;
        sputkin = Add<SpinningSputkin>("Sputkin");
        sputkin.rotationSpeed = 3;

        victory = Add<VictoryOneShot>("Victory");
        // rt is a second component beside the object's own Transform, so the victory text's scale
        // and tilt are read from rt, not from victory.transform.
        victory.rt = victory.gameObject.AddComponent<RectTransform>();
        victory.text = victory.gameObject.AddComponent<Text>();
        victory.color = victory.text.color = new Color(1, 0.8f, 0);
        victory.source = victory.gameObject.AddComponent<AudioSource>();
        victory.clip = Clip("victory");
        timeEnds = Add<TimeEndsAudio>("Timer");
        timeEnds.audioSource = Add<AudioSource>("Timer speaker");
        timeEnds.audioSource.volume = 0.6f;
        timeEnds.lastCall = Clip("last call");
    }

    public NPCController[] NPCs() => Engine.scene.Select(obj => obj.GetComponent<NPCController>()).Where(npc => npc != null).ToArray();

    /// <summary>
    /// Reads the renderer's current sharedMaterial, which is its own copy once the material getter
    /// has run; GetColor throws KeyNotFoundException if _EmissionColor was never set.
    /// </summary>
    public Color Glow() => glow.GetComponent<Renderer>().sharedMaterial.GetColor("_EmissionColor");

    static T Add<T>(string name) where T : Component, new() => new GameObject(name).AddComponent<T>();

    static AudioClip Clip(string name) => new AudioClip { name = name };
}
