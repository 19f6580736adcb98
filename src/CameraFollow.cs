/*
 * Keeps the camera at a fixed offset from its target car and sets a starting rotation that
 * CameraMovementController can blend back to after a tunnel.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour {
    public GameObject Player;
    public Vector3 offset;
    [HideInInspector]
    public Quaternion startRotation;
    public Quaternion tunnelRotation;

    private void Start()
    {
        startRotation = new Quaternion(90, 0, 0, 90);
        transform.rotation = startRotation;
    }

    // Update is called once per frame
    void LateUpdate () {
        
        
        if (Player != null)
        {
            // LateUpdate runs after all Update calls, so the camera reflects where the car ended
            // up this frame.
            transform.position = Player.transform.position + offset;

            
        }
		
	}
}
