using UnityEngine;

public class Rotate : MonoBehaviour {

    public float speed;

    float rotation;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        rotation += speed;
        transform.localEulerAngles = Vector3.back*rotation;

    }
}
