/*
 * Keeps a Rigidbody2D kinematic from Start until Simulate hands it over to physics.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class SleepStart : MonoBehaviour 
{
	Rigidbody2D rb;

	void Start()
	{
		// Skipped when Simulate ran first, so that body stays dynamic.
		if (rb == null)
		{
			rb = GetComponent<Rigidbody2D>();
			rb.isKinematic = true;
		}
	}

	public void Simulate()
	{
		if (rb == null)
		{
			rb = GetComponent<Rigidbody2D>();
		}

		rb.isKinematic = false;
	}
}
