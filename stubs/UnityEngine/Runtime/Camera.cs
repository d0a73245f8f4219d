// Stand-in for Unity's UnityEngine.Camera, Screen, Canvas and RectTransformUtility: an orthographic map between world and screen, no drawing.

namespace UnityEngine
{
    public sealed class Screen
    {
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;
        public static float dpi { get; private set; } = 160f;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            // Applied at once and fullscreen is ignored; Unity applies the change after the
            // current frame and sets fullscreen too.
            Screen.width = width;
            Screen.height = height;
        }
    }

    // Screen points are pixels from the bottom-left; the camera looks along its forward axis and shows
    // 2 * orthographicSize world units over the screen height, centred on its position.
    public sealed class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public float orthographicSize { get; set; } = 5f;
        public RenderTexture targetTexture { get; set; }

        // The first enabled camera tagged MainCamera, else the first enabled camera.
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (Camera c in Object.FindObjectsOfType<Camera>())
                {
                    if (c == null || !c.enabled || !c.gameObject.activeInHierarchy)
                    {
                        continue;
                    }
                    if (c.tag == "MainCamera")
                    {
                        return c;
                    }
                    // Unity gives null when no enabled camera is tagged MainCamera; this fallback
                    // to the first enabled camera belongs to the stub alone.
                    if (first == null)
                    {
                        first = c;
                    }
                }
                return first;
            }
        }

        public int pixelWidth
        {
            get { return targetTexture != null ? targetTexture.width : Screen.width; }
        }

        public int pixelHeight
        {
            get { return targetTexture != null ? targetTexture.height : Screen.height; }
        }

        /// <summary>
        /// Draws nothing; Unity renders the camera's view, into targetTexture when one is set.
        /// </summary>
        public void Render()
        {
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 d = position - transform.position;
            Quaternion rot = transform.rotation;
            float scale = PixelsPerUnit();
            return new Vector3(pixelWidth / 2f + Vector3.Dot(d, rot * new Vector3(1, 0, 0)) * scale,
                pixelHeight / 2f + Vector3.Dot(d, rot * new Vector3(0, 1, 0)) * scale,
                Vector3.Dot(d, rot * new Vector3(0, 0, 1)));
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Quaternion rot = transform.rotation;
            float scale = PixelsPerUnit();
            return transform.position
                + rot * new Vector3(1, 0, 0) * ((position.x - pixelWidth / 2f) / scale)
                + rot * new Vector3(0, 1, 0) * ((position.y - pixelHeight / 2f) / scale)
                + rot * new Vector3(0, 0, 1) * position.z;
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            return ScreenToWorldPoint(new Vector3(position.x * pixelWidth, position.y * pixelHeight, position.z));
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0f)), transform.rotation * new Vector3(0, 0, 1));
        }

        private float PixelsPerUnit()
        {
            return pixelHeight / (2f * Mathf.Max(1e-4f, orthographicSize));
        }
    }

    public sealed class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
        public float scaleFactor { get; set; } = 1f;
    }

    public sealed class RectTransformUtility
    {
        // Screen-space overlay canvas: world positions are screen pixels, so the point is tested
        // against the transform's rect placed at its world position.
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint)
        {
            if (rect == null)
            {
                return false;
            }
            // The transform's rotation and scale are ignored here, while Unity takes them into
            // account.
            Rect r = rect.rect;
            Vector3 p = rect.position;
            float x = screenPoint.x - p.x, y = screenPoint.y - p.y;
            return x >= r.x && x <= r.x + r.width && y >= r.y && y <= r.y + r.height;
        }
    }
}
