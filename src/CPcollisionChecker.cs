using UnityEngine;

public class CPcollisionChecker : MonoBehaviour
{

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// Fires once per car leaving any checkpoint trigger; only the StartFinish-tagged trigger also
    /// counts a lap and resets that car's lap timer.
    /// </summary>
    private void OnTriggerExit(Collider col)
    {
        var gameManager = GameObject.Find("GameManager");
        if (col.CompareTag("Player 1") || col.CompareTag("Player 2"))
        {
            if (gameObject.CompareTag("StartFinish"))
            {
                Debug.Log("MEMES");
                // Laps starts at 0, so leaving the start line at race start already makes it 1.
                col.GetComponent<PlayerLapCounter>().Laps += 1;
                col.GetComponent<PlayerLapCounter>().notedLapTime = Mathf.Round(col.GetComponent<PlayerLapCounter>().laptime * 100) / 100f;
                col.GetComponent<PlayerLapCounter>().notedLapTimeText.text = "Check: " + col.GetComponent<PlayerLapCounter>().notedLapTime;
                col.GetComponent<PlayerLapCounter>().laptime = 0;
            }
            col.GetComponent<PlayerLapCounter>().checkpoints += 1;
            // The shared index is the next checkpoint of the car that left one last, so when both
            // cars are tied it is the checkpoint both are heading for.
            gameManager.GetComponent<LapSystem>().index = col.GetComponent<PlayerLapCounter>().checkpoints % gameManager.GetComponent<LapSystem>().checkpoints.Count;
            // Wraps to 0 after the last checkpoint, keeping index valid for checkpoints[index] in
            // LapSystem.
            if (gameManager.GetComponent<LapSystem>().index == gameManager.GetComponent<LapSystem>().checkpoints.Count)
            {
                gameManager.GetComponent<LapSystem>().index = 0;
            }
        }

    }
}
