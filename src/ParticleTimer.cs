/*
 * Destroys its object once duration seconds of scaled time have passed since it was last enabled.
 */
using UnityEngine;

public class ParticleTimer : MonoBehaviour
{
    private float currentDuration;
    public float duration;

    private void OnEnable()
    {
        currentDuration = duration;
    }

    private void Update()
    {
        currentDuration -= Time.deltaTime;
        if (currentDuration <= 0)
        {
            Destroy(gameObject);
        }
    }
}
