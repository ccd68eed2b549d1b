// Stand-in for Unity's UnityEngine.EventSystems event data (plain values set by the caller).
namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
    }

    public class PointerEventData : BaseEventData
    {
        public Vector2 delta { get; set; }
    }
}
