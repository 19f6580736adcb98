/*
 * Tracks one car's lap count, running checkpoint total and current lap time, and shows them in its
 * texts. CPcollisionChecker bumps the counts and resets laptime on the start/finish line.
 * LapSystem reads the counts to rank the cars. When the car passes maxLaps, it is frozen in place.
 * If it is also LapSystem's current leader, the win text is shown.
 */
using UnityEngine;
using UnityEngine.UI;


public class PlayerLapCounter : MonoBehaviour
{
    public Text lapTimeText;
    public Text notedLapTimeText;
    public Text lapText;
    public int Laps;
    /// <summary>
    /// Running total across all laps, never reset during a race; LapSystem compares it between
    /// cars.
    /// </summary>
    public int checkpoints;
    /// <summary>
    /// Increased by deltaTime every frame and set back to 0 when the car leaves the start/finish
    /// trigger.
    /// </summary>
    public float laptime;
    public float notedLapTime;
    public float startTime;
    // Use this for initialization
    void Start()
    {
        Laps = 0;
        checkpoints = 0;
        startTime = Time.timeSinceLevelLoad;
    }

    // Update is called once per frame
    void Update()
    {
        LapTimes();
    }
    void LapTimes()
    {
        var gameManager = GameObject.Find("GameManager");

        var maxLaps = gameManager.GetComponent<LapSystem>().maxLaps; 
        laptime += Time.deltaTime;
        // Shows hundredths, e.g. 12.346 as 12.35.
        lapTimeText.text = "Lap time: " + Mathf.Round(laptime * 100) / 100f;

        if (gameObject.CompareTag("Player 1"))
        {
            lapText.text = "Lap: " + Laps.ToString() + " / " + maxLaps;
            // Finishing needs Laps to exceed maxLaps: with maxLaps 3 the car freezes when Laps
            // reaches 4.
            if (Laps > maxLaps)
            {
                var rb = GetComponent<Rigidbody>();
                // FreezeAll locks every position and rotation axis, which stops the car
                // completely.
                rb.constraints = RigidbodyConstraints.FreezeAll;

                
                // Only the car LapSystem currently ranks first reveals the win text.
                if (gameObject == gameManager.GetComponent<LapSystem>().first)
                {
                    gameManager.GetComponent<LapSystem>().winText.enabled = true;
                    
                }



            }
        }
        if (gameObject.CompareTag("Player 2"))
        {
            lapText.text = "Lap: " + Laps.ToString() + " / " + maxLaps;
            if (Laps > maxLaps)
            {
                var rb = GetComponent<Rigidbody>();
                rb.constraints = RigidbodyConstraints.FreezeAll;
                
                
                if (gameObject == gameManager.GetComponent<LapSystem>().first)
                {
                    gameManager.GetComponent<LapSystem>().winText.enabled = true;
                    
                }
            }
        }
    }
}
