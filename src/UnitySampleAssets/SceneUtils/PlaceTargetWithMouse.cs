using UnityEngine;

namespace UnitySampleAssets.SceneUtils
{
    /// <summary>
    /// Each left-click casts a ray from the main camera through the cursor. On a hit it moves this
    /// object just off the surface and passes its transform to setTargetOn.
    /// </summary>
    public class PlaceTargetWithMouse : MonoBehaviour
    {
        public GameObject setTargetOn;

        public float surfaceOffset = 1.5f;


        private void Update()
        {
            if (!Input.GetMouseButtonDown(0)) return;

            var cam = Camera.main;
            var ray = cam.ScreenPointToRay(Input.mousePosition);

            RaycastHit hit;
            if (Physics.Raycast(ray, out hit))
            {
                // Pushes the point out along the surface normal. A hit at (0,0,0) with an upward
                // normal and an offset of 1.5 gives (0,1.5,0).
                transform.position = hit.point + hit.normal*surfaceOffset;

                if (setTargetOn != null)
                {
                    setTargetOn.SendMessage("SetTarget", transform);
                }
            }
        }
    }
}
