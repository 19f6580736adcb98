using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each job of the game, run from the example's start as a player would.</summary>
public class JobTests
{
    static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

    static void ToRace()
    {
        Race.Start();
        Race.Pointer("click", "Start");
    }

    [Fact]
    public void WaitingScreenHoldsTimeUntilSpace()
    {
        ToRace();
        Race.Hold(1, "Gas");
        Assert.Equal("Connect controllers and press SpaceBar to start!", Get<Text>("Waiting").text);
        Assert.True(Get<Text>("Waiting").enabled);
        Assert.Equal(0.001f, Time.timeScale);
        Assert.Equal(Vector3.zero, GameObject.Find("Player 1").transform.position);
        Race.Hold(0.02f, "Space");
        Assert.False(Get<Text>("Waiting").enabled);
        Assert.Equal(1, Time.timeScale);
    }
}
