using UnityEngine;

public class SpinningSputkin : MonoBehaviour
{
    private float rotation;
    public float rotationSpeed;

    // Update is called once per frame
    void Update()
    {
        // Turns ten times rotationSpeed degrees per second; a speed of 3 gives 30° a second.
        rotation += Time.deltaTime * 10 * rotationSpeed;
        transform.rotation = Quaternion.Euler(0,rotation, 0);
    }
}
