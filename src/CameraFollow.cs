using UnityEngine;

/// <summary>
/// Keeps the camera at the start-up distance from the player. Runs in LateUpdate so it sees the
/// player's position after this frame's movement.
/// </summary>
public class CameraFollow : MonoBehaviour
{
    public GameObject player;
    private Vector3 offset;     //Private variable to store the offset distance between the player and camera

    // Use this for initialization
    void Start()
    {
        //Calculate and store the offset value by getting the distance between the player's position and camera's position.
        offset = transform.position - player.transform.position;
    }

    // LateUpdate is called after Update each frame
    void LateUpdate()
    {
        // Set the position of the camera's transform to be the same as the player's, but offset by the calculated offset distance.
        if (player != null) {
            transform.position = player.transform.position + offset;
        } else {
            return;
        }
       
    }
}
