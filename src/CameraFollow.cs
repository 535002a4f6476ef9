/*
 * On the falldown ball, enabled when the level's camera intro ends: from then on the main camera
 * keeps the height it had above or below the ball at that moment, following the ball as it falls.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    private float offsetY;

    void OnEnable()
    {
        offsetY = GameFacade.Instance.mainCamera.transform.position.y - transform.position.y;
    }

    void LateUpdate()
    {
        Transform cam = GameFacade.Instance.mainCamera.transform;
        cam.position = new Vector3(cam.position.x, transform.position.y + offsetY, cam.position.z);
    }
}
