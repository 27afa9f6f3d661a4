// Stand-in for Unity's UnityEngine.EventSystems (written for this project from Unity's public API; not Unity's code).
// There is no pointer device: events reach the handlers only when a caller (a test) raises them.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
    }

    public class EventSystem : UIBehaviour
    {
    }

    public class PointerEventData
    {
        private readonly EventSystem m_EventSystem;

        public PointerEventData(EventSystem eventSystem)
        {
            m_EventSystem = eventSystem;
        }

        // Screen position of the pointer (world x/y here: nothing is projected).
        public Vector2 position { get; set; }
    }

    public struct RaycastResult
    {
        private GameObject m_GameObject;

        public GameObject gameObject
        {
            get { return m_GameObject; }
            set { m_GameObject = value; }
        }
    }

    public interface IEventSystemHandler
    {
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}
