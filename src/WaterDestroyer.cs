/*
 * Destroys every object tagged Drop whose collider enters this 2D trigger.
 */
using UnityEngine;

public class WaterDestroyer : MonoBehaviour {

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.tag == "Drop")
        {
            Destroy(collision.gameObject);
        }
    }
}
