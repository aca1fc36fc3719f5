/*
 * Places NPCs on tagged spawner objects in the scene at startup and gives each a different hat and
 * shirt pairing. Start calls SpawnNPCs once. SpawnNPCs hides and shuffles the spawners, then calls
 * SpawnNPCto for each chosen spawner and sets up the NPCController it returns. The first NPC
 * spawned becomes the friend.
 */
using System.Collections.Generic;
using UnityEngine;

public class NPCSpawnerController : MonoBehaviour
{
    [SerializeField] private GameObject[] hatVariations;
    [SerializeField] private string[] hatVariationDescriptions;
    [SerializeField] private Material[] shirtVariations;
    [SerializeField] private string[] shirtVariationDescriptions;
    [SerializeField] private GameObject spawnableNPC;
    private int npcsToSpawn = 50;
    private float npcYOffset = .45f;
    private float hatYOffset = .48f;
    private float shirtYOffset = -.25f;

    private void Start()
    {
        SpawnNPCs(npcsToSpawn);
    }

    private void SpawnNPCs(int amount)
    {
        // Only objects with this tag count as spawners. Each one needs a MeshRenderer, because its
        // renderer is switched off with no null check.
        GameObject[] npcSpawners = GameObject.FindGameObjectsWithTag("NPCSpawner");

        //hide all spawner cubes
        foreach (GameObject npcSpawner in npcSpawners)
        {
            npcSpawner.GetComponent<MeshRenderer>().enabled = false;
        }

        //shuffle
        for (int i = 0; i < npcSpawners.Length; i++)
        {
            GameObject tempGO = npcSpawners[i];
            // This is a Fisher–Yates shuffle: the integer Random.Range excludes the upper bound,
            // so randomIndex falls between i and Length-1. Taking the first maxSpawning entries
            // afterwards picks spawners at random.
            int randomIndex = Random.Range(i, npcSpawners.Length);
            npcSpawners[i] = npcSpawners[randomIndex];
            npcSpawners[randomIndex] = tempGO;
        }

        //spawn npcs
        int maxVariations = hatVariations.Length * shirtVariations.Length;
        // The count is capped by the number of spawners and by the number of distinct pairings.
        // For example, 3 hats × 4 shirts = 12 pairings, 50 requested and 8 spawners gives 8 NPCs.
        int maxSpawning = Mathf.Min(new[] { amount, npcSpawners.Length, maxVariations });
        List<int[]> usedVariations = new List<int[]>();
        for (int i = 0; i < maxSpawning; i++)
        {
            NPCController npc = SpawnNPCto(npcSpawners[i]).GetComponent<NPCController>();

            int hatVariationIndex = Random.Range(0, hatVariations.Length);
            int shirtVariationIndex = Random.Range(0, shirtVariations.Length);
            // Both indices are rerolled until the pair is not yet in usedVariations. Because
            // maxSpawning never exceeds maxVariations, a free pair always remains, though the
            // number of tries is random.
            while (usedVariations.Find((variationIndex) => variationIndex[0] == hatVariationIndex && variationIndex[1] == shirtVariationIndex) != null)
            {
                hatVariationIndex = Random.Range(0, hatVariations.Length);
                shirtVariationIndex = Random.Range(0, shirtVariations.Length);
            }

            GameObject hat = hatVariations[hatVariationIndex];
            Material shirt = shirtVariations[shirtVariationIndex];
            npc.addHat(hat, hatYOffset);
            npc.addShirt(shirt);
            // The description arrays are read with the same indices, so each must be at least as
            // long as its variation array.
            npc.hatDescription = hatVariationDescriptions[hatVariationIndex];
            npc.shirtDescription = shirtVariationDescriptions[shirtVariationIndex];

            int[] variationIndex = { hatVariationIndex, shirtVariationIndex };
            usedVariations.Add(variationIndex);

            // After the shuffle, the first NPC stands at a random spawner, and it is registered
            // with GameManager as the friend.
            if (i == 0)
            {
                npc.isFriend = true;
                GameManager.Instance.friendController = npc;
            }
        }
    }

    private GameObject SpawnNPCto(GameObject npcSpawner)
    {
        // Keeps the spawner's x and z, raises y by npcYOffset (0.45) and copies the spawner's
        // rotation.
        Vector3 position = new Vector3(npcSpawner.transform.position.x, npcSpawner.transform.position.y + npcYOffset, npcSpawner.transform.position.z);
        return Instantiate(spawnableNPC, position, npcSpawner.transform.rotation);
    }
}
