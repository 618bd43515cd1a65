/*
 * When an object tagged Player enters this trigger, the game ends at once and health drops to
 * zero.
 */
using UnityEngine;

public class DestoryPlayer : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag=="Player")
        {
            Global.isGameOver = true;
            Global.Health = 0;
        }
    }
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
