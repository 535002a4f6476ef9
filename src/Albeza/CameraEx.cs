/*
 * Sizes an orthographic camera so that a world-space rectangle of viewSize always fits on screen.
 * The fit reruns whenever the component is enabled, edited in the Inspector or drawn as a gizmo.
 * With ExecuteInEditMode, this keeps the editor view in step with the settings.
 */
using UnityEngine;

namespace Albeza
{
    [ExecuteInEditMode]
    public class CameraEx : Five.SceneSingleton<CameraEx>
    {
        private Camera targetCamera;
        public Vector2 viewSize = new Vector2(10, 10);

        public Camera Camera { get { return targetCamera; } }

        /// <summary>
        /// Registers the scene singleton only in play mode, so edit-mode instances never claim
        /// Instance.
        /// </summary>
        protected override void Awake()
        {
            if (Application.isPlaying)
            {
                base.Awake();
            }
        }

        private void OnEnable()
        {
            Apply();
        }

        private void OnValidate()
        {
            Apply();
        }

        private void OnDrawGizmos()
        {
            Apply();

            Gizmos.color = Color.green;
            Gizmos.DrawWireCube(transform.position, new Vector3(viewSize.x, viewSize.y, 0.1f));
        }


        public void Apply()
        {
            // Skips fitting when the object's scene reports no root objects.
            if (gameObject.scene.rootCount > 0)
            {
                if (targetCamera == null) targetCamera = GetComponent<Camera>();

                if (targetCamera != null)
                {
                    float screenAspect = targetCamera.aspect;
                    float targetAspect = viewSize.x / viewSize.y;
                    // A narrower screen fits the width: viewSize 10x10 on aspect 0.5 gives
                    // 10*1/0.5*0.5 = 10, so 20 high by 10 wide. Otherwise the height fits: aspect
                    // 2 gives 10*2/2*0.5 = 5, so 10 high by 20 wide.
                    if (screenAspect < targetAspect)
                    {
                        targetCamera.orthographicSize = (viewSize.y * targetAspect) * (1.0f / targetCamera.aspect) * 0.5f;
                    }
                    else
                    {
                        targetCamera.orthographicSize = (viewSize.y * screenAspect) * (1.0f / targetCamera.aspect) * 0.5f;
                    }
                }
            }
        }
    }
}
