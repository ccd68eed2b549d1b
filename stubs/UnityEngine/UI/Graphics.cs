// Stand-in for Unity's UI graphics: Graphic, Text, Image, UIVertex and VertexHelper (plain state, nothing is drawn).
using System.Collections.Generic;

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
            set { m_FillAmount = value < 0f ? 0f : value > 1f ? 1f : value; }
        }
    }

    public class VertexHelper
    {
        readonly List<UIVertex> m_Verts = new List<UIVertex>();

        public void AddVert(UIVertex v)
        {
            m_Verts.Add(v);
        }
    }
}
