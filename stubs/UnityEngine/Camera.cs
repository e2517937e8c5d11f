// Stand-in for Unity's Camera: not the real engine. Nothing is rendered; a camera is orthographic maths over the
// screen the host sets (Screen.width/height): its view is orthographicSize high either side of its transform's
// position (not rotated), aspect wide. Camera.main is the enabled camera on an active GameObject tagged MainCamera.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>Orthographic by default, as in a 2D project.</summary>
        public bool orthographic = true;
        public float orthographicSize = 5f;
        public Color backgroundColor = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0f);
        public int cullingMask = -1;
        /// <summary>Cameras draw in order of depth: the canvases of a higher one are in front.</summary>
        public float depth;

        public static Camera main
        {
            get
            {
                foreach (Camera camera in FindObjectsOfType<Camera>())
                {
                    if (camera.isActiveAndEnabled && camera.CompareTag("MainCamera")) return camera;
                }
                return null;
            }
        }

        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }
        public float aspect { get { return (float)pixelWidth / pixelHeight; } }

        /// <summary>Screen pixels (z: distance in front of the camera) to world.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z));
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector3 p = transform.position;
            float halfHeight = orthographicSize, halfWidth = orthographicSize * aspect;
            return new Vector3(p.x + (position.x * 2f - 1f) * halfWidth, p.y + (position.y * 2f - 1f) * halfHeight, p.z + position.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 p = transform.position;
            float halfHeight = orthographicSize, halfWidth = orthographicSize * aspect;
            return new Vector3((position.x - p.x) / halfWidth * 0.5f + 0.5f, (position.y - p.y) / halfHeight * 0.5f + 0.5f, position.z - p.z);
        }

        /// <summary>Whether the renderer's layer is drawn by this camera and its bounds overlap the view.</summary>
        internal bool Sees(Renderer renderer)
        {
            if ((cullingMask & (1 << renderer.gameObject.layer)) == 0) return false;
            Vector3 p = transform.position;
            float halfHeight = orthographicSize, halfWidth = orthographicSize * aspect;
            Bounds b = renderer.bounds;
            return b.max.x >= p.x - halfWidth && b.min.x <= p.x + halfWidth && b.max.y >= p.y - halfHeight && b.min.y <= p.y + halfHeight;
        }
    }
}
