/*
 * Ranks the two cars each frame and writes the leader's name to the position and win texts. The
 * leader is decided by lap and checkpoint counts kept by each car's PlayerLapCounter. When both
 * counts are tied, the car nearer the checkpoint at index is chosen. CPcollisionChecker updates
 * index as cars leave checkpoints. Awake names the checkpoints by list position, which Respawning
 * relies on to find "Checkpoint 0".
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LapSystem : MonoBehaviour
{
    public Text positionText;
    public List<GameObject> players = new List<GameObject>();
    public GameObject[] objects;
    public GameObject first;
    /// <summary>
    /// List order is the track order: position 0 becomes "Checkpoint 0", the respawn point.
    /// </summary>
    public List<GameObject> checkpoints = new List<GameObject>();
    public GameObject lapText;
    public int index;
    public int maxLaps;
    public Text winText;
    private void Awake()
    {
        for (int i = 0; i < checkpoints.Count; i++)
        {
            checkpoints[i].name = "Checkpoint " + i;

        }
    }

    // Use this for initialization
    void Start ()
    {
        // vindt alle spelers
        objects = FindObjectsOfType(typeof(GameObject)) as GameObject[];
		// Any object whose tag contains "Player" is added, so the ranking loop runs once per such
		// object.
		for (int i = 0; i < objects.Length; i++)
        {
            if (objects[i].tag.Contains("Player"))
            {
                players.Add(objects[i]);
            }
        }
        winText.enabled = false;
        //maakt winscreen onzichtbaar
	}
	
	// Update is called once per frame
	void Update ()
    {
        checkLap();
		
	}
    // Ranking functie
    private GameObject checkLap()
    { 
        //pakt de eerste speler

        GameObject p1 = GameObject.Find("Player 1");
        GameObject p2 = GameObject.Find("Player 2");

        for (int i = 0; i < players.Count; i++)
        {


            int p1L = p1.GetComponent<PlayerLapCounter>().Laps;
            int p1CP = p1.GetComponent<PlayerLapCounter>().checkpoints;

            int p2L = p2.GetComponent<PlayerLapCounter>().Laps;
            int p2CP = p2.GetComponent<PlayerLapCounter>().checkpoints;


            // Each later test overwrites first, so the last test that holds wins. With Player 1 at
            // 2 laps and 5 checkpoints and Player 2 at 1 lap and 6, the checkpoint comparison near
            // the end picks Player 2.
            if (p2L > p1L || p2CP > p1CP)
            {
                first = p2;
            }
            if (p1L > p2L || p1CP > p2CP)
            {
                first = p1;
            }
            if (p2L < p1L && p2CP < p1CP)
            {
                first = p1;
            }
            if (p2L < p1L || p2CP < p1CP)
            {
                first = p1;
            }
            if (p1L < p2L && p1CP < p2CP)
            {
                first = p2;
            }
            if (p1L < p2L || p1CP < p2CP)
            {
                first = p2;
            }
            if (p1L == p2L && p1CP == p2CP)
            {
                first = checkDistance();
            }
            // A car past the final lap has its rotation frozen; PlayerLapCounter also freezes its
            // position.
            if (p1L > maxLaps)
            {
                var rb = p1.GetComponent<Rigidbody>();
                rb.freezeRotation = true;
                
            }
            if (p2L > maxLaps)
            {
                var rb = p2.GetComponent<Rigidbody>();
                rb.freezeRotation = true;
            }
        }
        positionText.text = first.name + " is in the lead!";
        // The win text is refreshed every frame but stays hidden until PlayerLapCounter enables
        // it.
        winText.text = first.name + " has won!";
        return first;
    }
    /// <summary>
    /// Compares squared distances to the checkpoint at index, which keeps the ordering while
    /// skipping a square root. It also sets first as a side effect.
    /// </summary>
    private GameObject checkDistance()
    {
        var distance = Mathf.Infinity;
        Vector3 pos = Vector3.zero;
        for (int i = 0; i < players.Count; i++)
        {
            pos = players[i].transform.position;
            for (int c = 0; c < checkpoints.Count; c++)
            {

                Vector3 diff = checkpoints[index].transform.position - pos;
                float curd = diff.sqrMagnitude;
                if (curd < distance)
                {
                    first = players[i];
                    distance = curd;
                }
            }
        }
        return first;
    }
}
