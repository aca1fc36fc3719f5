using System.Linq;
using UnityEngine;
using Xunit;

// One class, so that the tests take turns with the engine stand-in's one scene.
public class JobTests
{
    /// <summary>
    /// One shirt gives 3 hats × 1 = 3 outfits, fewer than the five spawn points; two shirts give 6
    /// outfits, capped at the 5 spawn points.
    /// </summary>
    [Theory]
    [InlineData(1, 3)]
    [InlineData(2, 5)]
    public void SpawnsNPCsWithUniqueOutfitsAndOneFriend(int shirts, int expected)
    {
        Scene scene = new Scene();
        // The list is replaced before the first frame, so the spawner reads the trimmed list; the
        // two shirt descriptions stay as Scene set them.
        Engine.Set(scene.spawner, "shirtVariations", new[] { new Material { name = "striped shirt" }, new Material { name = "plain shirt" } }.Take(shirts).ToArray());
        Engine.Run(Time.deltaTime);

        GameObject[] spawners = GameObject.FindGameObjectsWithTag("NPCSpawner");
        Assert.All(spawners, spawnPoint => Assert.False(spawnPoint.GetComponent<MeshRenderer>().enabled));
        NPCController[] npcs = scene.NPCs();
        Assert.Equal(expected, npcs.Length);
        Assert.Equal(expected, npcs.Select(npc => npc.hatDescription + npc.shirtDescription).Distinct().Count());
        // All spawn x values differ, so distinct x values mean that no two NPCs share a spawn
        // point.
        Assert.Equal(expected, npcs.Select(npc => npc.transform.position.x).Distinct().Count());
        foreach (NPCController npc in npcs)
        {
            Transform spawnPoint = spawners.Single(s => s.transform.position.x == npc.transform.position.x).transform;
            Assert.Equal(spawnPoint.position.y + 0.45f, npc.transform.position.y);
            Assert.Equal(spawnPoint.rotation, npc.transform.rotation);
            // The NPC prefab has no children, so its only child is the hat added at spawn, 0.48
            // above the NPC.
            Transform hat = Assert.Single(npc.transform.children);
            Assert.Equal(npc.transform.position.y + 0.48f, hat.position.y);
            Assert.Equal("a " + hat.name, npc.hatDescription);
            // addShirt uses the material setter, which stores the shirt without copying it, so the
            // renderer's material keeps the shirt's name.
            Assert.Equal("a " + npc.GetComponent<Renderer>().sharedMaterial.name, npc.shirtDescription);
        }
        Assert.Same(GameManager.Instance.friendController, Assert.Single(npcs, npc => npc.isFriend));
    }

    [Fact]
    public void StartPlaysTheNamedSoundsAndItsOwnSource()
    {
        new Scene();
        Engine.Run(Time.deltaTime);
        var played = AudioSource.played.Select(sound => (sound.clip.name, sound.volume, sound.pitch, sound.loop));
        Assert.Contains(("Silja", 0.8f, 1f, true), played);
        Assert.Contains(("wallah", 1.2f, 1.1f, false), played);
        Assert.Contains(("music", 0.5f, 1f, false), played);
    }

    [Fact]
    public void TalkPlaysAnyGibberishClip()
    {
        new Scene();
        Engine.Run(Time.deltaTime);
        NPCaudio npc = GameManager.Instance.friendController.GetComponent<NPCaudio>();
        AudioSource.played.Clear();
        for (int i = 0; i < 100; i++) npc.Talk();
        // The NPC's AudioSource is left at volume 1, so each Talk must come out at 0.75.
        Assert.All(AudioSource.played, sound => Assert.Equal(0.75f, sound.volume, 4));
        // With 100 random picks from three clips, the chance that any one clip never comes up is
        // about 3 × (2/3)^100, roughly 7e-18.
        Assert.Equal(new[] { "gibberish 1", "gibberish 2", "gibberish 3" }, AudioSource.played.Select(sound => sound.clip.name).Distinct().Order());

        Engine.Set(npc, "siansaksa", new[] { new AudioClip { name = "only" } });
        npc.Talk();
        Assert.Equal("only", AudioSource.played.Last().clip.name);
    }

    [Fact]
    public void SputkinTurnsAboutY()
    {
        Scene scene = new Scene();
        Engine.Run(1);
        Assert.InRange(Quaternion.Angle(Quaternion.Euler(0, 30, 0), scene.sputkin.transform.rotation), 0, 0.1f);
    }

    [Fact]
    public void SubtitlesShowThenBlankAndThePlayerLineShakes()
    {
        Scene scene = new Scene();
        Engine.Run(Time.deltaTime);
        scene.subtitles.setNPCSubtitle("Over here", 1);
        scene.subtitles.setPlayerSubtitle("Found you", 0.5f);
        Assert.Equal("- Over here", scene.npcText.text);
        Assert.Equal("- Found you", scene.playerText.text);
        // 30 frames take the clock past the player line's 0.5 s but keep it inside the NPC line's
        // 1 s.
        Engine.Run(0.6f);
        Assert.Equal("", scene.playerText.text);
        Assert.Equal("- Over here", scene.npcText.text);
        Engine.Run(0.5f);
        Assert.Equal("", scene.npcText.text);

        Vector3 position = scene.playerText.transform.position;
        Assert.NotEqual(new Vector3(0, -100, 0), position);
        Assert.InRange(position.x, -5, 5);
        Assert.InRange(position.y, -105, -95);
        Assert.InRange(position.z, -5, 5);
        // The shake may move the line up to 5 units each way and tilt it by up to about 3 degrees.
        Assert.InRange(Quaternion.Angle(Quaternion.identity, scene.playerText.transform.rotation), 0, 3.01f);
    }

    [Fact]
    public void GlowPeaksOnTheBeatOnItsOwnMaterial()
    {
        Scene scene = new Scene();
        Material shared = scene.glow.GetComponent<Renderer>().sharedMaterial;
        scene.glow.firstBeatOffset = Time.deltaTime - 30f / 128; // half a beat in at the first frame
        Engine.Run(Time.deltaTime);
        // The colour is (1, 0.5, 0), so r and g both show a factor of 2.75 half a beat in: 2.75 ×
        // 0.5 = 1.375.
        Assert.Equal(2.75f, scene.Glow().r, 3);
        Assert.Equal(1.375f, scene.Glow().g, 3);
        // 12 frames are 0.24 s, about the remaining half beat of 30/128 ≈ 0.234 s, where the test
        // expects a factor of 3.
        Engine.Run(12 * Time.deltaTime);
        Assert.Equal(3f, scene.Glow().r, 3);
        // The test expects the renderer to hold its own copy by now, no longer Scene's floor
        // material.
        Assert.NotSame(shared, scene.glow.GetComponent<Renderer>().sharedMaterial);
    }

    [Fact]
    public void TimeEndsPlaysTheLastCall()
    {
        Scene scene = new Scene();
        // No frame runs, so the sound has to come from the call itself; 0.78 is the speaker's 0.6
        // × 1.3.
        scene.timeEnds.TimeEnds();
        var sound = Assert.Single(AudioSource.played);
        Assert.Equal("last call", sound.clip.name);
        Assert.Equal(0.78f, sound.volume, 4);
    }

    [Fact]
    public void VictoryTextAnimatesThenGoes()
    {
        Scene scene = new Scene();
        Engine.Run(2);
        Assert.Single(AudioSource.played, sound => sound.clip.name == "victory");
        Assert.Equal(Vector3.one * 1.3f, scene.victory.rt.localScale);
        Assert.Equal(10, Quaternion.Angle(Quaternion.identity, scene.victory.rt.rotation), 1);
        Assert.Equal(scene.victory.color, scene.victory.text.color);
        Assert.NotNull(Object.FindObjectOfType<VictoryOneShot>());
        Engine.Run(1.1f);
        // At 3.1 s in all, the victory object has been destroyed and removed from the scene.
        Assert.Null(Object.FindObjectOfType<VictoryOneShot>());
    }
}
