/*
 * Plays the example through Race.Start, Race.Pointer and Race.Hold, just as console lines would,
 * then reads the scene's objects by name. ToRace reaches the race scene, Racing adds Space and the
 * start lights, and Circling drives Player 1 round. Standing writes lap counts straight into both
 * counters. All tests share the static Host, SceneManager and Input, so each begins with
 * Race.Start, and the assembly attribute runs them one at a time.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each job of the game, run from the example's start as a player would.</summary>
public class JobTests
{
    /// <summary>
    /// Throws NullReferenceException when no object of that name exists in the active scene.
    /// </summary>
    static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();
    static Transform Car => GameObject.Find("Player 1").transform;

    static void ToRace()
    {
        Race.Start();
        Race.Pointer("click", "Start");
    }

    /// <summary>The race after Space and the start lights.</summary>
    static void Racing()
    {
        ToRace();
        // One frame of Space ends the waiting screen. 5.2 s then outlasts the lights, which go off
        // between 4.1 and 5.1 s after Space in StartLightsStepThenLetTheCarsGo.
        Race.Hold(Host.frame, "Space");
        Race.Hold(5.2f);
    }

    /// <summary>The race, then Player 1 round the circuit for that many seconds after the straight start.</summary>
    static void Circling(float seconds)
    {
        Racing();
        // 1.2 s of gas straight ahead, then full p1stick turns Player 1 clockwise round the
        // circuit.
        Race.Hold(1.2f, "Gas");
        Race.Hold(seconds, "Gas", "p1stick=1");
    }

    [Fact]
    public void MenuStartLoadsTheRace()
    {
        ToRace();
        Assert.Equal("examen", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void MenuQuitEndsTheRun()
    {
        Race.Start();
        Race.Pointer("click", "Quit");
        Assert.True(Host.quit);
    }

    [Fact]
    public void HoverMovesTheButton()
    {
        Race.Start();
        Race.Pointer("hover", "Start");
        Assert.True(Get<Animator>("Start").GetBool("onHover"));
        Race.Pointer("leave", "Start");
        Assert.False(Get<Animator>("Start").GetBool("onHover"));
    }

    [Fact]
    public void WaitingScreenHoldsTimeUntilSpace()
    {
        ToRace();
        // At timeScale 0.001, a 0.02 s frame adds 0.00002 s of game time, so 50 frames add about
        // 0.001 s, far under one 0.02 s fixed step. The car therefore stays exactly at the origin.
        Race.Hold(1, "Gas");
        Assert.Equal("Connect controllers and press SpaceBar to start!", Get<Text>("Waiting").text);
        Assert.True(Get<Text>("Waiting").enabled);
        Assert.Equal(0.001f, Time.timeScale);
        Assert.Equal(Vector3.zero, Car.position);
        Race.Hold(Host.frame, "Space");
        Assert.False(Get<Text>("Waiting").enabled);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(new Rect(0, 0.5f, 1, 0.5f), Get<Camera>("Player 1 camera").rect);
        Assert.Equal(new Rect(0, 0, 1, 0.5f), Get<Camera>("Player 2 camera").rect);
    }

    [Fact]
    public void RestartGoesBackToTheWaitingScreen()
    {
        Racing();
        Race.Hold(1.5f, "Gas");
        // 1.5 s of gas has carried the car out of Start/Finish (z up to 20), which counts the
        // first lap.
        Assert.Equal(1, Get<PlayerLapCounter>("Player 1").Laps);
        Race.Hold(0.04f, "R");
        Assert.Equal(0, Get<PlayerLapCounter>("Player 1").Laps);
        Assert.True(Get<Text>("Waiting").enabled);
        Assert.Equal(0.001f, Time.timeScale);
    }

    [Fact]
    public void StartLightsStepThenLetTheCarsGo()
    {
        ToRace();
        Race.Hold(Host.frame, "Space");
        // Joystick2Button0 drives Player 2, as GasDrivesAndTheStickTurns shows. Both players hold
        // gas here, yet Player 1 stays at the origin until the lights finish.
        Race.Hold(2.1f, "Gas", "Joystick2Button0");
        Assert.Equal("red 1", Get<RawImage>("Lights").texture.name);
        Assert.Equal("honk", Get<AudioSource>("Lights").played.name);
        Race.Hold(2, "Gas", "Joystick2Button0");
        Assert.Equal("red 3", Get<RawImage>("Lights").texture.name);
        Assert.False(Get<StartLightSequence>("Lights").sequenceComplete);
        Assert.Equal(Vector3.zero, Car.position);
        Race.Hold(1);
        Assert.Equal("lights off", Get<RawImage>("Lights").texture.name);
        Assert.Equal("last honk", Get<AudioSource>("Lights").played.name);
        Assert.True(Get<StartLightSequence>("Lights").sequenceComplete);
        Assert.Equal(3, Get<StartLightSequence>("Lights").i);
        Get<AudioSource>("Lights").played = null;
        Race.Hold(2);
        Assert.False(Get<RawImage>("Lights").enabled);
        Assert.Null(Get<AudioSource>("Lights").played);
    }

    [Fact]
    public void GasDrivesAndTheStickTurns()
    {
        Racing();
        Race.Hold(1.2f, "Gas", "Joystick2Button0");
        Assert.Equal(30, Get<PlayerCarMovement>("Player 1").MoveSpeed);
        Assert.Equal(3.75f, Get<AudioSource>("Player 1").pitch);
        Assert.Equal(30, Get<PlayerCarMovement>("Player 2").MoveSpeed);
        Assert.True(Car.position.z > 15);
        Race.Hold(0.3f, "Gas", "p1stick=1");
        // 27 is Race.Car's turningspeed of 90 times the 0.3 s the stick was held.
        Assert.Equal(27, Car.rotation.eulerAngles.y, 0.01f);
        Race.Hold(1.2f);
        Assert.Equal(0, Get<PlayerCarMovement>("Player 1").MoveSpeed);
    }

    [Fact]
    public void OffTheGroundTheCarFallsAndKeepsItsSpeed()
    {
        Racing();
        // 2.26 s of gas runs Player 1 off the ground, which ends at z 48; 0.1 s later it is below
        // y 0 and keeps its speed.
        Race.Hold(2.26f, "Gas");
        Race.Hold(0.1f);
        Assert.True(Car.position.y < 0);
        Assert.Equal(30, Get<PlayerCarMovement>("Player 1").MoveSpeed);
    }

    [Fact]
    public void DriftThrowsTheCarAndTurnsItHarder()
    {
        Racing();
        Race.Hold(1.2f, "Gas");
        Race.Hold(0.3f, "Gas", "p1stick=1", "Joystick1Button7");
        // The same 0.3 s that gives 27° without Joystick1Button7 gives more than 35° with it.
        Assert.True(Car.rotation.eulerAngles.y > 35);
        Assert.True(Car.position.x < 1.9f);
        Race.Hold(Host.frame, "Gas");
        Assert.Equal(0.8f, Get<Rigidbody>("Player 1").drag);
        Assert.Equal(0.5f, Get<Rigidbody>("Player 1").angularDrag);
    }

    [Fact]
    public void TheSlopeTiltsTheCar()
    {
        // A pitch between 0.01° and 0.1° is the tilt expected from the slope box, which Race
        // turned -20° about x.
        Circling(3);
        Assert.InRange(Car.rotation.eulerAngles.x, 0.01f, 0.1f);
    }

    [Fact]
    public void TheCameraFollowsFromAbove()
    {
        Racing();
        Race.Hold(1.5f, "Gas", "p1stick=1");
        var camera = GameObject.Find("Player 1 camera").transform;
        Assert.Equal(Car.position + new Vector3(0, 25, 0), camera.position);
        Assert.Equal(-1, camera.forward.y, 0.0001f);
    }

    [Fact]
    public void LeavingTheTunnelResetsTheCamera()
    {
        Circling(4);
        var follow = Get<CameraFollow>("Player 1 camera");
        // Offset and rotation are spoiled by hand, so only leaving the tunnel box (x 28 to 36, z
        // 27 to 35) can restore the offset of 25 up and the downward view.
        follow.offset = new Vector3(0, 5, -5);
        follow.transform.rotation = Quaternion.identity;
        Race.Hold(4, "Gas", "p1stick=1");
        Assert.Equal(new Vector3(0, 25, 0), follow.offset);
        Assert.Equal(-1, follow.transform.forward.y, 0.0001f);
    }

    [Fact]
    public void LeavingStartFinishCountsALap()
    {
        // Laps is already 1 once the car first leaves Start/Finish, so one full lap shows 2, as in
        // "Lap: 2 / 3".
        Circling(4.5f);
        var counter = Get<PlayerLapCounter>("Player 1");
        Assert.Equal(2, counter.Laps);
        Assert.Equal(5, counter.checkpoints);
        Assert.Equal("Check: 4", counter.notedLapTimeText.text);
        Assert.Equal("Lap: 2 / 3", counter.lapText.text);
        Assert.StartsWith("Lap time: 0.", counter.lapTimeText.text);
        Assert.Equal("Player 1 is in the lead!", Get<Text>("Position").text);
        Assert.Equal(1, Get<LapSystem>("GameManager").index);
    }

    [Fact]
    public void AFinishedLeaderWins()
    {
        // 13 s takes Player 1 past maxLaps 3 to 4 laps. A finished car's Rigidbody is frozen with
        // FreezeAll, so a further second of gas leaves it where it stopped.
        Circling(13);
        var stop = Car.position;
        Race.Hold(1, "Gas", "p1stick=1");
        Assert.Equal(4, Get<PlayerLapCounter>("Player 1").Laps);
        Assert.Equal(stop, Car.position);
        Assert.True(Get<Text>("Win").enabled);
        Assert.Equal("Player 1 has won!", Get<Text>("Win").text);
    }

    [Fact]
    public void TheRespawnBoxPutsTheCarBackAtTheStart()
    {
        Racing();
        // 2.5 s of gas drives past the ground's end into the Respawn box (z 56 to 64). The box
        // puts the car back upright at y 0, with z under 5.
        Race.Hold(2.5f, "Gas");
        Assert.Equal(Quaternion.identity, Car.rotation);
        Assert.Equal(0, Car.position.y);
        Assert.True(Car.position.z < 5);
    }

    /// <summary>
    /// Sets both counters directly instead of driving, then runs two frames so LapSystem can rank
    /// them. Space is never pressed, so time stays at scale 0.001.
    /// </summary>
    static void Standing(int p1Laps, int p1Checkpoints, int p2Laps, int p2Checkpoints)
    {
        ToRace();
        var (p1, p2) = (Get<PlayerLapCounter>("Player 1"), Get<PlayerLapCounter>("Player 2"));
        (p1.Laps, p1.checkpoints, p2.Laps, p2.checkpoints) = (p1Laps, p1Checkpoints, p2Laps, p2Checkpoints);
        Race.Hold(0.04f);
    }

    [Theory]
    [InlineData(1, 5, 2, 3, "Player 2")]
    [InlineData(2, 3, 1, 5, "Player 2")]
    [InlineData(2, 6, 1, 5, "Player 1")]
    [InlineData(0, 0, 0, 0, "Player 1")]
    public void TheLeaderIsRankedByLapsCheckpointsThenDistance(int p1Laps, int p1Checkpoints, int p2Laps, int p2Checkpoints, string leader)
    {
        Standing(p1Laps, p1Checkpoints, p2Laps, p2Checkpoints);
        Assert.Equal(leader + " is in the lead!", Get<Text>("Position").text);
    }

    [Fact]
    public void OnATieTheCarNearerTheNextCheckpointLeads()
    {
        Racing();
        // Player 2 holds its gas for 1.22 s in all and Player 1 for only 0.96 s. After 1.5 s of
        // coasting both have one checkpoint, and Player 2, having driven longer, is nearer the
        // next one and leads.
        Race.Hold(0.96f, "Gas", "Joystick2Button0");
        Race.Hold(0.26f, "Joystick2Button0");
        Race.Hold(1.5f);
        Assert.Equal(1, Get<PlayerLapCounter>("Player 1").checkpoints);
        Assert.Equal(1, Get<PlayerLapCounter>("Player 2").checkpoints);
        Assert.Equal("Player 2 is in the lead!", Get<Text>("Position").text);
    }

    /// <summary>
    /// With 3 laps, Player 1 has not finished. With 4 laps it finishes and wins against Player 2's
    /// 3 laps and 0 checkpoints. With Player 2 at 5 checkpoints, Player 1 still finishes but does
    /// not lead, so Win stays hidden.
    /// </summary>
    [Theory]
    [InlineData(3, 0, false, false)]
    [InlineData(4, 0, true, true)]
    [InlineData(4, 5, true, false)]
    public void ACarFinishesAboveMaxLapsAndWinsOnlyInTheLead(int p1Laps, int p2Checkpoints, bool finished, bool wins)
    {
        Standing(p1Laps, 0, 3, p2Checkpoints);
        Assert.Equal(finished, Get<Rigidbody>("Player 1").constraints == RigidbodyConstraints.FreezeAll);
        Assert.Equal(wins, Get<Text>("Win").enabled);
    }
}
