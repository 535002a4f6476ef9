/*
 * The water level's drawing: while the mouse (or finger) is held down, the length drawn in world
 * units is counted as ink used.
 */
using UnityEngine;

namespace Water
{
    public class DrawController : Five.SceneSingleton<DrawController>
    {
        public float InkUsed;

        Vector3 lastPoint;

        private void Update()
        {
            if (!Input.GetMouseButton(0))
            {
                return;
            }
            Vector3 point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            point.z = 0;
            if (!Input.GetMouseButtonDown(0))
            {
                InkUsed += Vector3.Distance(lastPoint, point);
            }
            lastPoint = point;
        }
    }
}
