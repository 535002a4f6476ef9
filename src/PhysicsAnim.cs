/*
 * Moves a Rigidbody2D back and forth at constant speed between its starting position and
 * targetPos, turning round whenever it gets farther than the path length from either end.
 */
using UnityEngine;

public class PhysicsAnim : MonoBehaviour {
    public Rigidbody2D myRigidbody;
    public Vector3 targetPos;
    Vector3 targetPos2;
    public float speed;
    Vector2 pos;
    Vector3 targetDir;
    float moveLenght;
    // Use this for initialization
    void Start () {
        // targetPos must be set before Start runs. If targetPos equals the start, the length and
        // direction are both zero, and the body stays still.
        targetPos2 = transform.position;
        targetDir = (targetPos - targetPos2).normalized;
        moveLenght = (targetPos - targetPos2).magnitude;
        if (GetComponent<Rigidbody2D>())
        {
            myRigidbody = GetComponent<Rigidbody2D>();
        }
    }
	
	// Update is called once per frame
	void FixedUpdate () {
        // The turn happens one step after passing an end, so the body can overshoot by speed ×
        // step: 0.05 at speed 2.5 and a 0.02 s step.
        if ((targetPos2- transform.position).magnitude> moveLenght)
        {
            targetDir *= -1f;
        }
        if ((targetPos - transform.position).magnitude > moveLenght)
        {
            targetDir *= -1f;
        }
        pos = transform.position;
        pos += (Vector2)targetDir * speed * Time.fixedDeltaTime; 
        myRigidbody.MovePosition(pos);
    }
}
