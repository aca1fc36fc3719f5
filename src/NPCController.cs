/*
 * Holds an NPC's friend flag and outfit descriptions, puts a copy of a hat above the NPC as its
 * child, and gives the NPC's renderer a shirt material.
 */
using UnityEngine;

public class NPCController : MonoBehaviour
{
    public bool isFriend;
    public string hatDescription;
    public string shirtDescription;

    public void addHat(GameObject hat, float yOffset)
    {
        Vector3 position = new Vector3(transform.position.x, transform.position.y + yOffset, transform.position.z);
        Instantiate(hat, position, transform.rotation, transform);
    }

    public void addShirt(Material shirt)
    {
        GetComponent<Renderer>().material = shirt;
    }
}
