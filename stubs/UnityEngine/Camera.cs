// Stand-in for Unity's Camera (orthographic mapping over the Screen, centred on the camera; headless, draws nothing).
namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public int cullingMask { get; set; } = -1;
        public RenderTexture targetTexture { get; set; }

        // The first enabled camera on an active object tagged "MainCamera", or null.
        public static Camera main
        {
            get
            {
                foreach (Camera c in Registry<Camera>.Active())
                {
                    if (c.tag == "MainCamera") return c;
                }
                return null;
            }
        }

        public int pixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
        public int pixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }

        // Pixels per world unit: the view is 2 * orthographicSize units high.
        float Scale { get { return pixelHeight / (2f * orthographicSize); } }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3(pixelWidth / 2f + (position.x - c.x) * Scale,
                               pixelHeight / 2f + (position.y - c.y) * Scale,
                               position.z - c.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (position.x - pixelWidth / 2f) / Scale,
                               c.y + (position.y - pixelHeight / 2f) / Scale,
                               c.z + position.z);
        }

        // Headless: nothing is drawn, the target texture stays blank.
        public void Render() { }
    }
}
