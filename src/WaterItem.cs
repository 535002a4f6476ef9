/*
 * Sets up one water drop. SetState gives the drop its gravity, its size and a starting velocity
 * along one axis. The drop's circle collider is switched on 0.2 seconds after Awake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class WaterItem : MonoBehaviour
{


    private void Awake()
    {
        StartCoroutine(WaitForEnableCollider());
    }

    IEnumerator WaitForEnableCollider()
    {
        // WaitForSeconds counts scaled game time, so a time scale of zero holds the collider off.
        yield return new WaitForSeconds(0.2f);
        GetComponent<CircleCollider2D>().enabled = true;
    }

    public void SetState (Direction waterDirection,float waterInitSpeed,float gravityScale,float tranformScale)
    {
        GetComponent<Rigidbody2D>().gravityScale = gravityScale;
        transform.localScale = new Vector3(tranformScale, tranformScale, 1);
        // NONE stops the drop. Any other value not listed here keeps the current velocity. For
        // example, LEFT with speed 3 gives a velocity of (-3, 0).
        if (waterDirection == Direction.NONE)
        {
            GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
        } else if (waterDirection == Direction.UP)
        {
            GetComponent<Rigidbody2D>().velocity = new Vector2(0, waterInitSpeed);
        }
        else if (waterDirection == Direction.DOWN)
        {
            GetComponent<Rigidbody2D>().velocity = new Vector2(0, -waterInitSpeed);
        }
        else if (waterDirection == Direction.LEFT)
        {
            GetComponent<Rigidbody2D>().velocity = new Vector2(-waterInitSpeed,0);
        }
        else if (waterDirection == Direction.RIGHT)
        {
            GetComponent<Rigidbody2D>().velocity = new Vector2(waterInitSpeed, 0);
        }
    }
}
