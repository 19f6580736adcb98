/*
 * When a car touches this object, moves it to the object named "Checkpoint 0" and clears its
 * rotation.
 */
using UnityEngine;

public class Respawning : MonoBehaviour
{

    GameObject spawn;

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.transform.tag == "Player 1" || collision.transform.tag == "Player 2")
        {
            spawn = GameObject.Find("Checkpoint 0");
            collision.transform.position = spawn.transform.position;
            collision.transform.rotation = Quaternion.identity;

        }
    }

}
