/*
 * When this object leaves a trigger tagged "tunnel", turns the camera back toward CameraFollow's
 * start rotation and moves that script's offset toward 25 units above.
 */
using UnityEngine;

public class CameraMovementController : MonoBehaviour
{
    public GameObject Cam;

	// Use this for initialization
	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    private void OnTriggerStay(Collider other)

    {
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("tunnel"))
        {
            // Lerp clamps its factor to 1, so once Time.time passes 10 seconds the rotation is set
            // outright.
            Cam.transform.rotation = Quaternion.Lerp(transform.rotation, Cam.GetComponent<CameraFollow>().startRotation, Time.time * 0.1f);
            Cam.GetComponent<CameraFollow>().offset = Vector3.Lerp(transform.position, new Vector3(0, 25, 0), Time.time);
        }
    }
}
