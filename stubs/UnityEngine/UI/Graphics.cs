// Stand-in for Unity's UI graphics: Graphic, Text, Image, UIVertex and VertexHelper (plain state, nothing is drawn).
namespace UnityEngine
{
    public struct UIVertex
    {
        public Vector3 position;
        public Color color;
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;

        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
        }
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class Image : Graphic
    {
        float m_FillAmount = 1f;

        public Sprite sprite { get; set; }
        public bool preserveAspect { get; set; }

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }
    }

    public class VertexHelper
    {
        /// <summary>
        /// Discards the vertex, unlike Unity, which adds it to the mesh being built.
        /// </summary>
        public void AddVert(UIVertex v)
        {
        }
    }
}
