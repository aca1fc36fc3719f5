/*
 * Plays a random siansaksa clip through the object's own AudioSource each time Talk is called;
 * Awake sets that source's base volume to 0.3.
 */
using UnityEngine;

public class NPCaudio : MonoBehaviour
{
    [SerializeField] private AudioClip[] siansaksa;
    public AudioSource audioSource;

    void Awake()
    {
        audioSource = GetComponent<AudioSource>();
        audioSource.volume = 0.3f;
    }
    public void Talk()
    {
        AudioClip clip = GetRandomClip();
        audioSource.PlayOneShot(clip, 2.5f);
    }

    private AudioClip GetRandomClip()
    {
        return siansaksa[UnityEngine.Random.Range(0, siansaksa.Length)];
    }

}
