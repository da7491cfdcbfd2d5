/*
 * Drives a player body through a staged training scene: keyboard axes push it every physics step,
 * and each new touch pushes it according to where on the screen it lands. Entering any trigger not
 * tagged Ziel sends the body back to where it started. Entering a Ziel trigger starts a
 * five-second countdown coroutine chosen by the current level, and leaving the trigger cancels it.
 * A finished countdown advances the level and swaps which training objects are active; the fourth
 * countdown ends by loading "Scene 1".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PlayerMovement_Training : MonoBehaviour
{

    /// <summary>
    /// Thrust multipliers for keyboard (Up, Side) and touch (TouchSide, TouchUp) input, set in the
    /// Inspector.
    /// </summary>
    public float thrustUp;
    public float thrustSide;
    public float thrustTouchSide;
    public float thrustTouchUp;

    /// <summary>
    /// Replaced by Screen.width in Start, so any Inspector value is overwritten; used to map a
    /// touch's x position to the range 0 to 1.
    /// </summary>
    public float screenWidth;

    Rigidbody2D rb;
    float forceUp;
    float forceSide;
    Vector2 vectorSide;
    Vector2 vectorUp;
    Vector2 vectorTouchSide;
    Vector2 vectorTouchUp;
    float cosPosXpi;
    float sinPosXpi;

    /// <summary>
    /// Captured once in Start and restored whenever the body enters a trigger not tagged Ziel.
    /// </summary>
    private Vector2 startPosition;
    private Vector2 startVelocity;
    public Text countdownText;

    int trainingDone;
    string trainingDoneS = "trainingDone";

    public GameObject startTraining;
    public GameObject startTest;
    public GameObject trainingLevel1;
    public GameObject trainingLevel2;
    public GameObject trainingLevel3;
    public GameObject trainingLevel4;
    public GameObject trainingLevel5;
    public GameObject great;
    public GameObject awesome;
    public GameObject incredible;
    public GameObject done;
    public GameObject nowready;
    public GameObject playballs;

    public GameObject ExitScreen;

    /// <summary>
    /// Shared between the trigger callbacks and the countdown coroutines: a coroutine clears it
    /// when it begins and quits at its next one-second check once it is set.
    /// </summary>
    bool stopped;
    /// <summary>
    /// Picks the countdown by name ("InsideCollider" + level), so 1 runs InsideCollider1; each
    /// successful countdown raises it.
    /// </summary>
    int level;
    // Start is called before the first frame update
    void Start()
    {
        Application.targetFrameRate = 60;
        rb = GetComponent<Rigidbody2D>();
        startPosition = new Vector2(rb.position.x, rb.position.y);
        startVelocity = new Vector2(rb.velocity.x, rb.velocity.y);
        countdownText.text = string.Empty;
        level = 1;
        screenWidth = Screen.width;
        trainingDone = 1;
        // The flag is written as soon as this scene starts, so StartScript loads "Scene 1" on the
        // next launch whether or not training is finished.
        PlayerPrefs.SetInt(trainingDoneS, trainingDone);
        PlayerPrefs.Save();
    }

    // Update is called once per frame
    void Update()
    {




        // Touch Control

        for (int i = 0; i < Input.touchCount; i++)
        {
            if (Input.GetTouch(i).phase == TouchPhase.Began)
            {
                // With t = x / screenWidth, side force is -cos(pi*t) and up force is sin(pi*t); a
                // touch at a quarter of the width gives about -0.71 sideways and 0.71 up, the
                // centre gives 0 sideways and full up, and the edges push fully left or right with
                // no lift.
                cosPosXpi = Mathf.Cos((Input.GetTouch(i).position.x / screenWidth) * Mathf.PI) * -1f;
                sinPosXpi = Mathf.Sin((Input.GetTouch(i).position.x / screenWidth) * Mathf.PI);
                Vector2 touchSide = new Vector2(cosPosXpi, 0f);
                Vector2 touchUp = new Vector2(0, sinPosXpi);
                rb.AddForce(touchSide * thrustTouchSide);
                rb.AddForce(touchUp * thrustTouchUp);
            }
        }
        if(Input.GetKeyDown("escape"))
        {
            // A time scale of 0 also freezes any running countdown, because WaitForSeconds counts
            // scaled time.
            Time.timeScale = 0f;
            ExitScreen.gameObject.SetActive(true);
        }
        if (startTraining.activeSelf && rb.isKinematic)
        {
            // The body stays kinematic, unmoved by forces, until the startTraining object is
            // active.
            rb.isKinematic = false;
        }
        if (startTest.activeSelf)
        {
            // Deactivating startTest first keeps the coroutine from being started again on the
            // next frame.
            startTest.SetActive(false);
            StartCoroutine(StartTraining());
        }
    }

    void FixedUpdate()
    {
        float forceUp = Input.GetAxis("Vertical") * thrustUp;
        float forceSide = Input.GetAxis("Horizontal") * thrustSide;

        Vector2 vectorUp = new Vector2(0, forceUp);
        Vector2 vectorSide = new Vector2(forceSide, 0);
        rb.AddForce(vectorUp * thrustUp);
        rb.AddForce(vectorSide * thrustSide);


        // Each physics step rotates the body about z by its horizontal speed in degrees, so faster
        // sideways motion spins it faster.
        transform.Rotate(0, 0, rb.velocity.x);


    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag != "Ziel")
        {
            // Both velocity and position are restored, so the body restarts at rest at its start
            // point.
            rb.velocity = startVelocity;
            rb.MovePosition(startPosition);

        }
        else
        {
            stopped = true;
            // A countdown still running from an earlier entry is stopped, so only one runs.
            if (countdownText.text != string.Empty)
            {
                // StopCoroutine with a name only stops coroutines started with that name, which is
                // why StartCoroutine also uses the string form.
                StopCoroutine("InsideCollider" + level);
            }
            StartCoroutine("InsideCollider" + level);
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        // Leaving any trigger sets the flag, ending a running countdown at its next check and
        // clearing the text.
        stopped = true;
    }

    IEnumerator StartTraining()
    {
        // After a two-second delay, the first training object is replaced by the second.
        yield return new WaitForSeconds(2f);
        trainingLevel1.SetActive(false);
        trainingLevel2.SetActive(true);
    }

    IEnumerator InsideCollider1()
    {
        // The trigger handler set the flag to true just before starting this coroutine, so it has
        // to be cleared here or the first check would quit at once.
        stopped = false;
        countdownText.text = "5";
        yield return new WaitForSeconds(1);
        // The body must stay inside for all five one-second steps, at least five seconds in total,
        // or the countdown ends here with the text cleared.
        if (stopped)
        {
            countdownText.text = string.Empty;
            yield break;
        }

        countdownText.text = "4";
        yield return new WaitForSeconds(1);
        if (stopped)
        {
            countdownText.text = string.Empty;
            yield break;
        }

        countdownText.text = "3";
        yield return new WaitForSeconds(1);
        if (stopped)
        {
            countdownText.text = string.Empty;
            yield break;
        }

        countdownText.text = "2";
        yield return new WaitForSeconds(1);
        if (stopped)
        {
            countdownText.text = string.Empty;
            yield break;
        }

        countdownText.text = "1";
        yield return new WaitForSeconds(1);
        if (stopped)
        {
            countdownText.text = string.Empty;
            yield break;
        }


        countdownText.text = string.Empty;
        great.SetActive(true);
        // The next Ziel entry now runs InsideCollider2.
        level = 2;
        yield return new WaitForSeconds(1);
        great.SetActive(false);
        trainingLevel2.SetActive(false);
        trainingLevel3.SetActive(true);
    }

    IEnumerator InsideCollider2()
    {
        // Same five-step countdown as InsideCollider1; on success it shows awesome and moves from
        // the third to the fourth training object.
        stopped = false;
        countdownText.text = "5";
        yield return new WaitForSeconds(1);
        if (stopped)
        {
            countdownText.text = string.Empty;
            yield break;
        }

        countdownText.text = "4";
        yield return new WaitForSeconds(1);
        if (stopped)
        {
            countdownText.text = string.Empty;
            yield break;
        }

        countdownText.text = "3";
        yield return new WaitForSeconds(1);
        if (stopped)
        {
            countdownText.text = string.Empty;
            yield break;
        }

        countdownText.text = "2";
        yield return new WaitForSeconds(1);
        if (stopped)
        {
            countdownText.text = string.Empty;
            yield break;
        }

        countdownText.text = "1";
        yield return new WaitForSeconds(1);
        if (stopped)
        {
            countdownText.text = string.Empty;
            yield break;
        }


        countdownText.text = string.Empty;
        awesome.SetActive(true);
        level = 3;
        yield return new WaitForSeconds(1);
        awesome.SetActive(false);
        trainingLevel3.SetActive(false);
        trainingLevel4.SetActive(true);
    }
    IEnumerator InsideCollider3()
    {
        // Same countdown; on success it shows incredible and moves from the fourth to the fifth
        // training object.
        stopped = false;
        countdownText.text = "5";
        yield return new WaitForSeconds(1);
        if (stopped)
        {
            countdownText.text = string.Empty;
            yield break;
        }

        countdownText.text = "4";
        yield return new WaitForSeconds(1);
        if (stopped)
        {
            countdownText.text = string.Empty;
            yield break;
        }

        countdownText.text = "3";
        yield return new WaitForSeconds(1);
        if (stopped)
        {
            countdownText.text = string.Empty;
            yield break;
        }

        countdownText.text = "2";
        yield return new WaitForSeconds(1);
        if (stopped)
        {
            countdownText.text = string.Empty;
            yield break;
        }

        countdownText.text = "1";
        yield return new WaitForSeconds(1);
        if (stopped)
        {
            countdownText.text = string.Empty;
            yield break;
        }


        countdownText.text = string.Empty;
        incredible.SetActive(true);
        level = 4;
        yield return new WaitForSeconds(1);
        incredible.SetActive(false);
        trainingLevel4.SetActive(false);
        trainingLevel5.SetActive(true);
    }

    IEnumerator InsideCollider4()
    {
        // Final countdown; on success it hides the last training object and leads into the main
        // scene.
        stopped = false;
        countdownText.text = "5";
        yield return new WaitForSeconds(1);
        if (stopped)
        {
            countdownText.text = string.Empty;
            yield break;
        }

        countdownText.text = "4";
        yield return new WaitForSeconds(1);
        if (stopped)
        {
            countdownText.text = string.Empty;
            yield break;
        }

        countdownText.text = "3";
        yield return new WaitForSeconds(1);
        if (stopped)
        {
            countdownText.text = string.Empty;
            yield break;
        }

        countdownText.text = "2";
        yield return new WaitForSeconds(1);
        if (stopped)
        {
            countdownText.text = string.Empty;
            yield break;
        }

        countdownText.text = "1";
        yield return new WaitForSeconds(1);
        if (stopped)
        {
            countdownText.text = string.Empty;
            yield break;
        }


        countdownText.text = string.Empty;
        done.SetActive(true);
        level = 4;
        yield return new WaitForSeconds(1);
        done.SetActive(false);
        trainingLevel5.SetActive(false);




        // Roughly six seconds after the countdown ends, the messages have been shown in turn and
        // "Scene 1" is loaded.
        trainingLevel1.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        nowready.SetActive(true);
        yield return new WaitForSeconds(1.5f);
        playballs.SetActive(true);
        yield return new WaitForSeconds(3f);
        SceneManager.LoadScene("Scene 1");
    }
}
