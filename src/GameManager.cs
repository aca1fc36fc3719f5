/*
 * Keeps the most recently woken GameManager in the static Instance, for other scripts to reach.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public static GameManager Instance;
    public NPCController friendController;

    private void Awake()
    {
        Instance = this;
    }
}
