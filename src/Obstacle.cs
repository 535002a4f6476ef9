/*
 * Links a figure part to its ChallengeMan and, at Awake, finds the ChallengeItem on that man's
 * parent.
 */
using UnityEngine;
using UnityEngine.UI;

public class Obstacle : MonoBehaviour 
{
    public Part part;
    public ChallengeMan challengeMan;
    public ChallengeItem challengeItem;

    void Awake()
    {
        challengeItem = challengeMan.transform.parent.GetComponent<ChallengeItem>();
    }
}
