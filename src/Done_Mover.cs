/*
 * Launches the rigidbody along its forward axis at a fixed speed, then halts it once the game
 * ends.
 */
using UnityEngine;

public class Done_Mover : MonoBehaviour
{
	public float speed = -5; 

	void Start ()
	{
        
		GetComponent<Rigidbody>().velocity = transform.forward * speed;
	}
    void Update()
    {
        if (Global.isGameOver==true)
        {
            GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
        }
    }
}
