/*
 * Makes the object's scale pulse with the real time since startup, and removes this component on
 * its first trigger entry, which leaves the size as it last was.
 */
using UnityEngine;

public class SizeSinus : MonoBehaviour
{

    float sinSize;
    Rigidbody2D rb;
    float sinSizexyz;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
    }

    void FixedUpdate()
    {
        sinSize = Mathf.Sin(Time.realtimeSinceStartup);
        // Gives 0.5·sin²(t) + 0.25, so the scale runs between 0.25 and 0.75 and repeats every pi
        // seconds, for example 0.75 at t = pi/2.
        sinSizexyz = sinSize * sinSize * 0.5f + 0.25f;
        Debug.Log(sinSizexyz);
        rb.transform.localScale = new Vector3(sinSizexyz, sinSizexyz, sinSizexyz);

    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        Destroy(this);
    }
}
