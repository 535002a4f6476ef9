// Stand-in for the Unity engine, written for this project since Unity can't run here:
// UnityEngine.Events (UnityAction, UnityEvent), UnityEngine.EventSystems (EventSystem, pointer events),
// and the namespaces the game imports without using a type from them.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    // Runtime listeners only; they run in the order they were added.
    [Serializable]
    public class UnityEvent
    {
        private readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            calls.Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in calls.ToArray())
            {
                call();
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0>
    {
    }
}

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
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

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }
    }

    // There is no raycast: nothing is drawn, so the pointer is never over a UI object.
    // Taps on UI are delivered by UnityHost.Click.
    public class EventSystem : UIBehaviour
    {
        private static EventSystem s_current;

        // The scene's EventSystem; when the scene has none, a blank one is made (a placeholder for
        // the scene content that is not written).
        public static EventSystem current
        {
            get
            {
                if (s_current == null)
                {
                    s_current = new GameObject("EventSystem").AddComponent<EventSystem>();
                }
                return s_current;
            }
            set { s_current = value; }
        }

        private void OnEnable()
        {
            s_current = this;
        }

        public bool IsPointerOverGameObject()
        {
            return false;
        }

        public bool IsPointerOverGameObject(int pointerId)
        {
            return false;
        }
    }
}

namespace UnityEngine.Networking
{
    internal class NetworkingPlaceholder
    {
    }
}

namespace UnityEngine.SocialPlatforms
{
    internal class SocialPlatformsPlaceholder
    {
    }
}
