// Stand-in for Unity's RectTransform, RectTransformUtility, Canvas and CanvasGroup (plain state, no layout or drawing).
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }

        public Rect rect
        {
            get { return new Rect(-sizeDelta.x / 2f, -sizeDelta.y / 2f, sizeDelta.x, sizeDelta.y); }
        }
    }

    public sealed class RectTransformUtility
    {
        /// <summary>
        /// Ignores cam and always returns true, unlike Unity, which projects through the camera and
        /// can fail.
        /// </summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 p = rect.InverseTransformPoint(new Vector3(screenPoint.x, screenPoint.y, rect.position.z));
            localPoint = new Vector2(p.x, p.y);
            return true;
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        public float scaleFactor { get; } = 1f;
        public Camera worldCamera { get; }
    }

    public sealed class CanvasGroup : Component
    {
        public float alpha { get; set; } = 1f;
    }
}
