/*
 * Destroys any object entering this trigger whose tag is one of six: enemy birds, collectible
 * BirdB birds, three fruits and flowers; objects with any other tag are left alone.
 */
using UnityEngine;

public class Done_DestroyByBoundary : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        // Tags must match exactly, including the spelling stawberry.
        if (other.gameObject.tag == "Enemybird") {
            Destroy(other.gameObject);
        }
        if (other.gameObject.tag == "BirdB") {
            Destroy(other.gameObject);
        }
        if (other.gameObject.tag == "stawberry") {
            Destroy(other.gameObject);
        }
        if (other.gameObject.tag == "apple") {
            Destroy(other.gameObject);
        }
        if (other.gameObject.tag == "pear") {
            Destroy(other.gameObject);
        }
        if (other.gameObject.tag == "flower") {
            Destroy(other.gameObject);
        }
    }
}
