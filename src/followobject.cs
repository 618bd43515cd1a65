using UnityEngine;

public class followobject : MonoBehaviour
{
    private Camera mainCamera;
    private GameObject player;
    public float cameraDistOffset = 10;
    // Start is called before the first frame update
    void Start()
    {
        mainCamera = GetComponent<Camera>();
        player = GameObject.Find("Player");
    }

    // Update is called once per frame
    void LateUpdate()
    {
        Vector3 playerPos = player.transform.position;
        // Set in LateUpdate so the player has already moved; player z 0 with offset 10 puts camera
        // at -10.
        mainCamera.transform.position = new Vector3(playerPos.x, playerPos.y, playerPos.z - cameraDistOffset);
    }
}
