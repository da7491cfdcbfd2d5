/*
 * Starts the "pressStart" animation, waits three seconds, then loads "Scene 1" if the saved
 * trainingDone flag is 1 and the training scene "Scene 001" otherwise.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class StartScript : MonoBehaviour
{

    Rigidbody2D rb;
    Animator anim;
    int trainingDone;
    string trainingDoneS = "trainingDone";

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
        anim.SetBool("pressStart", true);

        trainingDone = 0;
        // GetInt returns 0 when the key has never been saved, so a first launch goes to the
        // training scene.
        trainingDone = PlayerPrefs.GetInt(trainingDoneS);


        StartCoroutine(StartGame());
    }

    IEnumerator StartGame()
    {
        yield return new WaitForSeconds(3f);
        if (trainingDone == 1)
        {
            SceneManager.LoadScene("Scene 1");
        }
        else
        {
            SceneManager.LoadScene("Scene 001");
        }

    }
}
