/*
 * On each of a challenge level's initial bodies, enabled by ChallengeLevel.EnableBallPhysics: the
 * body stays still until it comes inside the main camera's view, then it starts to fall.
 */
using UnityEngine;

public class ScreenActiveObj : MonoBehaviour
{
    private Rigidbody2D rigid;

    void Awake()
    {
        rigid = GetComponent<Rigidbody2D>();
    }

    void Update()
    {
        Vector3 screenPos = GameFacade.Instance.mainCamera.WorldToScreenPoint(transform.position);
        if (screenPos.x >= 0 && screenPos.x <= Screen.width && screenPos.y >= 0 && screenPos.y <= Screen.height)
        {
            rigid.isKinematic = false;
            enabled = false;
        }
    }
}
