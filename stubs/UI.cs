// Stand-in for Unity's UI, events and TextMeshPro: components that keep their state, and events
// that call their listeners. Only the members the game calls.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveListener(UnityAction call) { listeners.Remove(call); }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
            {
                call();
            }
        }
    }

    public class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { listeners.Remove(call); }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in listeners.ToArray())
            {
                call(arg0);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 pressPosition;
        public Vector2 position;
    }

    public interface IBeginDragHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class Image : MonoBehaviour
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Slider : MonoBehaviour
    {
        public float maxValue = 1;
        /// <summary>
        /// A plain field here: setting it is not clamped to maxValue and fires no change event,
        /// unlike Unity's Slider.
        /// </summary>
        public float value;
    }

    public class Toggle : MonoBehaviour
    {
        /// <summary>
        /// A plain field here: changing it fires no event and ignores any toggle group, unlike
        /// Unity's Toggle.
        /// </summary>
        public bool isOn;
    }

    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content;
        public float horizontalNormalizedPosition;
    }

    public class CanvasScaler : MonoBehaviour
    {
        public float matchWidthOrHeight;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.MonoBehaviour
    {
        public string text = "";
    }
}
