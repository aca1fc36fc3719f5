/*
 * Start plays a clip and runs a three-phase animation on a RectTransform and a Text. It also
 * schedules the object's destruction three seconds later, after the roughly 1.67 seconds the
 * phases take.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class VictoryOneShot : MonoBehaviour
{
    public RectTransform rt;
    public Text text;
    public Color color;

    public AudioSource source;
    public AudioClip clip;

    void Start()
    {
        StartCoroutine(OneShot());
        Destroy(gameObject, 3);
    }

    IEnumerator OneShot()
    {
        source.PlayOneShot(clip);

        float t = 0f;

        while (t < 1f)
        {
            // Dividing by 0.469 makes this phase last 0.469 seconds. Raising t to the fifth power
            // keeps the 10-degree tilt and the growth to 1.3× slow until near the end.
            t += Time.deltaTime / 0.469f;
            // Clamping makes the last frame land exactly on t = 1.
            t = Mathf.Clamp01(t);

            rt.rotation = Quaternion.Lerp(Quaternion.identity, Quaternion.Euler(0, 0, 10), Mathf.Pow(t, 5));
            rt.localScale = Vector3.Lerp(Vector3.one, Vector3.one*1.3f, Mathf.Pow(t, 5));
            yield return null;
        }

        t = 0f;
        
        while (t < 1f)
        {
            // Multiplying by 5 gives a 0.2-second phase. The ease-out 1-(1-t)^2 quickly grows the
            // element to 1.4× and turns the text white.
            t += Time.deltaTime * 5;
            t = Mathf.Clamp01(t);

            rt.localScale = Vector3.Lerp(Vector3.one * 1.3f, Vector3.one * 1.4f, 1 - Mathf.Pow(1 - t, 2));
            text.color = Vector4.Lerp(color, Color.white, 1 - Mathf.Pow(1 - t, 2));
            yield return null;
        }

        t = 0f;

        while (t < 1f)
        {
            // This one-second phase eases the element back to 1.3× and the text back to its
            // original colour.
            t += Time.deltaTime * 1;
            t = Mathf.Clamp01(t);

            rt.localScale = Vector3.Lerp(Vector3.one * 1.4f, Vector3.one * 1.3f, 1 - Mathf.Pow(1 - t, 5));
            text.color = Vector4.Lerp(Color.white, color, 1 - Mathf.Pow(1 - t, 5));
            yield return null;
        }
    }
}
