/*
 * Checks the scenes that Program.Setup registers. Each test loads a scene, steps the player loop
 * with Run and Frame, and feeds in touches, keys, axes and contacts. It then asserts on objects,
 * texts and the scene name. PlayerLoop, Input, Time and PlayerPrefs are static and shared, so the
 * constructor resets them before each test and parallel runs are turned off.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Runs the scenes that the example builds through the stand-in's player loop.
public class GameTests
{
    public GameTests()
    {
        // GetTempFileName creates an empty file, so prefs start empty; setting the path also drops
        // any cached values.
        PlayerPrefs.path = Path.GetTempFileName();
        // An earlier test may have left time paused at 0.
        Time.timeScale = 1;
        // Axis values would otherwise persist from one test to the next.
        Input.axes.Clear();
        Program.Setup();
    }

    static GameObject Find(string name) => Program.Find(name);
    static Rigidbody2D Ball => Find("Ball").GetComponent<Rigidbody2D>();
    static string Countdown => Find("countdownText").GetComponent<Text>().text;

    static void StartTraining()
    {
        PlayerLoop.Load("Scene 001");
        Find("startTraining").SetActive(true);
        // Load runs no frame, so this frame also sends Start to every script of the scene.
        PlayerLoop.Frame();
    }

    static void Touch(TouchPhase phase)
    {
        // An x of 270 is a quarter of the 1080 Screen.width that Setup sets.
        Input.touches.Add(new Touch { position = new Vector2(270, 0), phase = phase });
        PlayerLoop.Frame();
    }

    [Fact]
    public void StartScreenAnimatesThenOpensTrainingWhenNoneIsStored()
    {
        PlayerLoop.Load("Start");
        PlayerLoop.Run(2.9f);
        Assert.True(Find("Logo").GetComponent<Animator>().bools["pressStart"]);
        PlayerLoop.Run(0.2f);
        Assert.Equal("Scene 001", PlayerLoop.scene);
    }

    [Fact]
    public void TrainingStartStoresCompletionForTheNextLaunch()
    {
        PlayerLoop.Load("Scene 001");
        PlayerLoop.Frame();
        // Reassigning the same path drops the cache and acts as a relaunch: only what was saved to
        // the file survives.
        PlayerPrefs.path = PlayerPrefs.path;
        PlayerLoop.Load("Start");
        PlayerLoop.Run(3.1f);
        Assert.Equal("Scene 1", PlayerLoop.scene);
    }

    [Fact]
    public void TrainingMenuOpensTrainingAfterHalfASecond()
    {
        PlayerLoop.Load("Training");
        PlayerLoop.Run(0.4f);
        Assert.Equal("Training", PlayerLoop.scene);
        PlayerLoop.Run(0.2f);
        Assert.Equal("Scene 001", PlayerLoop.scene);
    }

    [Fact]
    public void TapAtQuarterWidthPushesLeftAndUp()
    {
        StartTraining();
        Touch(TouchPhase.Began);
        PlayerLoop.Frame();
        // The expected value is -0.7071 × 300 / 60 ≈ -3.54, which is one frame's worth of that
        // sideways force.
        Assert.Equal(-0.7071f * 300 * PlayerLoop.frameTime, Ball.velocity.x, 2);
        Assert.True(Ball.velocity.y > 0);
    }

    [Fact]
    public void HeldTouchPushesOnlyOnce()
    {
        StartTraining();
        Touch(TouchPhase.Began);
        for (int i = 0; i < 30; i++)
        {
            Touch(TouchPhase.Stationary);
        }
        Assert.Equal(-0.7071f * 300 * PlayerLoop.frameTime, Ball.velocity.x, 2);
    }

    [Fact]
    public void VerticalAxisPushesUpAndHorizontalSidewaysWithSquaredThrust()
    {
        StartTraining();
        Input.axes["Vertical"] = 1;
        Input.axes["Horizontal"] = 1;
        PlayerLoop.Run(1);
        // Run(1) is 60 frames of 1/60 s, so velocity gains exactly one second of acceleration: 25
        // - 9.81 = 15.19 upward and 16 sideways.
        Assert.Equal(5 * 5 - 9.81f, Ball.velocity.y, 2);
        Assert.Equal(4 * 4, Ball.velocity.x, 2);
        Assert.True(Ball.transform.eulerAngles.z > 0);
    }

    [Fact]
    public void EscapePausesPhysicsAndCountdown()
    {
        StartTraining();
        PlayerLoop.Contact(Find("Ball"), Find("Goal"), true);
        PlayerLoop.Frame();
        Input.keys.Add("escape");
        // The goal contact reached the scripts in the previous frame, and escape arrives in this
        // one.
        PlayerLoop.Frame();
        var position = Ball.position;
        PlayerLoop.Run(2);
        Assert.Equal(0, Time.timeScale);
        Assert.True(Find("ExitScreen").activeSelf);
        // With timeScale 0, Frame skips FixedUpdate, Step and contacts. Waits do not advance
        // either, because the loop's time grows by deltaTime, which is 0.
        Assert.Equal(position, Ball.position);
        Assert.Equal("5", Countdown);
    }

    [Fact]
    public void FourGoalsRunTheStagesThenLoadTheMainGame()
    {
        StartTraining();
        Find("startTest").SetActive(true);
        PlayerLoop.Run(2.1f);
        Assert.False(Find("trainingLevel1").activeSelf);
        string[] banners = { "great", "awesome", "incredible", "done" };
        for (int stage = 2; stage <= 5; stage++)
        {
            Assert.True(Find("trainingLevel" + stage).activeSelf);
            PlayerLoop.Contact(Find("Ball"), Find("Goal"), true);
            PlayerLoop.Frame();
            foreach (var count in new[] { "5", "4", "3", "2", "1" })
            {
                Assert.Equal(count, Countdown);
                PlayerLoop.Run(1);
            }
            Assert.Equal("", Countdown);
            Assert.True(Find(banners[stage - 2]).activeSelf);
            PlayerLoop.Run(1);
            Assert.False(Find("trainingLevel" + stage).activeSelf);
            // The exit is queued ahead of the next stage's enter, so both reach the scripts in
            // that stage's first frame, exit first.
            PlayerLoop.Contact(Find("Ball"), Find("Goal"), false);
        }
        Assert.True(Find("trainingLevel1").activeSelf);
        PlayerLoop.Run(5);
        Assert.Equal("Scene 1", PlayerLoop.scene);
        // Scene 1 has no builder, so Load leaves no objects.
        Assert.Empty(PlayerLoop.objects);
    }

    [Fact]
    public void LeavingTheGoalEarlyClearsTheCountdown()
    {
        StartTraining();
        PlayerLoop.Contact(Find("Ball"), Find("Goal"), true);
        PlayerLoop.Run(1.5f);
        PlayerLoop.Contact(Find("Ball"), Find("Goal"), false);
        PlayerLoop.Run(1);
        Assert.Equal("", Countdown);
        PlayerLoop.Run(5);
        Assert.False(Find("great").activeSelf);
    }

    [Fact]
    public void HazardPutsTheBallBackAtItsStart()
    {
        StartTraining();
        PlayerLoop.Run(1);
        PlayerLoop.Contact(Find("Ball"), Find("Wall"), true);
        PlayerLoop.Run(2 * PlayerLoop.frameTime);
        Assert.Equal(new Vector2(0, 0), Ball.position);
        // The value -9.81 / 60 ≈ -0.164 is one frame of gravity from rest.
        Assert.Equal(-9.81f * PlayerLoop.frameTime, Ball.velocity.y, 3);
    }

    [Fact]
    public void PropellerTurnsAboutYByDrehzahlPerSecond()
    {
        PlayerLoop.Load("Scene 001");
        PlayerLoop.Run(1);
        // With the stub's unwrapped Rotate, 60 frames reach -90 rather than 270.
        Assert.Equal(-90, Find("Propeller").transform.eulerAngles.y, 2);
    }

    [Fact]
    public void PulseSwingsItsScaleUntilAContact()
    {
        PlayerLoop.Load("Scene 001");
        PlayerLoop.Run(1);
        // realtimeSinceStartup is never reset and carries over from earlier tests, so the value is
        // read here rather than assumed.
        var sin = Mathf.Sin(Time.realtimeSinceStartup);
        Assert.Equal(sin * sin * 0.5f + 0.25f, Find("Pulse").transform.localScale.x, 4);
        PlayerLoop.Contact(Find("Pulse"), Find("Wall"), true);
        PlayerLoop.Frame();
        var scale = Find("Pulse").transform.localScale;
        PlayerLoop.Run(1);
        // The scale read right after the contact frame must hold for the next 60 frames.
        Assert.Equal(scale, Find("Pulse").transform.localScale);
    }
}
