/*
 * ChallengePhysicsLine: the line drawing of challenge levels (the shared DrawLine), enabled by
 * ChallengeLevel when its camera intro ends. Challenge levels spend no ink: lines are drawn in the
 * level's ink colour while drawing is allowed, each finished line joins ChallengeLevel.lineRigidList
 * (which the eraser clears) and the first one starts the ball (ChallengeLevel.EnableBallPhysics).
 */
using UnityEngine;

public class ChallengePhysicsLine : DrawLine
{
    private ChallengeLevel challengeLevel;

    protected override void Awake()
    {
        LevelMng = GameObject.Find("Scripts").GetComponent<LevelManager>();
        challengeLevel = GetComponent<ChallengeLevel>();
    }

    protected override Color InkColor
    {
        get { return challengeLevel.inkColor; }
    }

    protected override bool CanStartLine()
    {
        return true;
    }

    protected override bool SpendInk(float length)
    {
        return true;
    }

    protected override void OnLineFinished(Rigidbody2D line)
    {
        challengeLevel.lineRigidList.Add(line);
        if (challengeLevel.lineRigidList.Count == 1)
        {
            challengeLevel.EnableBallPhysics();
        }
    }
}
