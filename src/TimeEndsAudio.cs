/*
 * Plays the lastCall clip once at a volume scale of 1.3 whenever TimeEnds is called.
 */
using UnityEngine;

public class TimeEndsAudio : MonoBehaviour
{
    public AudioSource audioSource;
    public AudioClip lastCall;

    public void TimeEnds()
    {
        audioSource.PlayOneShot(lastCall, 1.3f);
    }
}
