// Stand-in for the Unity engine, written for this project since Unity can't run here:
// the UI components (UnityEngine.UI, Canvas, CanvasGroup) as plain data holders (nothing is drawn),
// and the UnityHost part that taps a UI object as the EventSystem would.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public Color color = Color.white;

        public RectTransform rectTransform
        {
            get { return GetComponent<RectTransform>(); }
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        private float m_FillAmount = 1f;

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }

        // Would size the rect to the sprite's pixels; sprites have no pixels here.
        public void SetNativeSize()
        {
        }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture;
    }

    public class Text : MaskableGraphic
    {
        public string text = "";
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class InputField : Selectable
    {
        public string text = "";
    }

    public class Slider : Selectable
    {
        private float m_MaxValue = 1f;
        private float m_Value;

        public float maxValue
        {
            get { return m_MaxValue; }
            set { m_MaxValue = value; this.value = m_Value; }
        }

        public float value
        {
            get { return m_Value; }
            set { m_Value = Mathf.Clamp(value, 0f, m_MaxValue); }
        }
    }

    public class Scrollbar : Selectable
    {
    }

    public class ScrollRect : UIBehaviour
    {
        public Vector2 normalizedPosition;
    }

    public class CanvasScaler : UIBehaviour
    {
        public Vector2 referenceResolution = new Vector2(800, 600);
    }
}

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }

    public static partial class UnityHost
    {
        public static void Click(Component c)
        {
            Click(c.gameObject);
        }

        // A tap on go, as the EventSystem delivers it: nothing when go is inactive, when a CanvasGroup
        // on it or a parent blocks raycasts, or when its Button is not interactable (itself or through
        // a parent CanvasGroup). Otherwise OnPointerDown, OnPointerUp, OnPointerClick on go's handlers
        // (enabled ones), then its Button's onClick when the Button is enabled. An exception is logged
        // and the tap goes on, as in the engine.
        public static void Click(GameObject go)
        {
            if (go == null || !go.activeInHierarchy)
            {
                return;
            }
            bool groupsInteractable = true;
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                CanvasGroup group = OwnComponent<CanvasGroup>(t.gameObject);
                if (group != null && group.enabled)
                {
                    if (!group.blocksRaycasts)
                    {
                        return;
                    }
                    groupsInteractable &= group.interactable;
                }
            }
            Button button = OwnComponent<Button>(go);
            if (button != null && !(button.interactable && groupsInteractable))
            {
                return;
            }
            PointerEventData data = new PointerEventData(EventSystem.current);
            foreach (IPointerDownHandler h in Handlers<IPointerDownHandler>(go))
            {
                Guarded(() => h.OnPointerDown(data));
            }
            foreach (IPointerUpHandler h in Handlers<IPointerUpHandler>(go))
            {
                Guarded(() => h.OnPointerUp(data));
            }
            foreach (IPointerClickHandler h in Handlers<IPointerClickHandler>(go))
            {
                Guarded(() => h.OnPointerClick(data));
            }
            if (button != null && button.enabled)
            {
                Guarded(button.onClick.Invoke);
            }
        }

        // The first component of type T on go itself, never adding one.
        internal static T OwnComponent<T>(GameObject go) where T : class
        {
            foreach (Component c in go.GetComponents<Component>())
            {
                T t = c as T;
                if (t != null)
                {
                    return t;
                }
            }
            return null;
        }

        private static List<T> Handlers<T>(GameObject go) where T : class
        {
            List<T> list = new List<T>();
            foreach (Component c in go.GetComponents<Component>())
            {
                Behaviour b = c as Behaviour;
                if (c is T && (b == null || b.enabled))
                {
                    list.Add(c as T);
                }
            }
            return list;
        }

        private static void Guarded(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}
