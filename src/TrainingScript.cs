using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TrainingScript : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(OpenTraining());
    }
    IEnumerator OpenTraining()
    {
        // Waits half a second, then opens the training scene.
        yield return new WaitForSeconds(0.5f);
        SceneManager.LoadScene("Scene 001");
    }
}
