using UnityEngine;

public class Propeller : MonoBehaviour
{

    public int drehzahl;

    // Update is called once per frame
    void Update()
    {
        // Degrees per second about Y. deltaTime keeps the speed independent of frame rate.
        transform.Rotate(0, Time.deltaTime * -drehzahl, 0);
    }
}
