// Stand-in for the Unity engine API (UnityEngine), written for this project: not Unity's code.
namespace UnityEngine.EventSystems
{
    /// <summary>The pointer press or release the event system hands to a handler.</summary>
    public class PointerEventData
    {
        public Vector2 position;
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}
