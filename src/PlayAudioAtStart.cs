/*
 * At start, has the scene's AudioManager play the Silja and wallah sounds, then plays the assigned
 * AudioSource.
 */
using UnityEngine;

public class PlayAudioAtStart : MonoBehaviour
{
    public AudioSource audioSource;

    private void Start() {
        FindObjectOfType<AudioManager>().Play("Silja");
        FindObjectOfType<AudioManager>().Play("wallah");
        audioSource.Play();

    }

    private void Update() {
        
    }
}
