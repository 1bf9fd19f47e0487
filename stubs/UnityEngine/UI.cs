// Stand-in for the Unity engine's UI, events and event system: values that fire their change
// events, buttons that fire onClick, and an event system that keeps the selection.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() => listeners.ToList().ForEach(l => l());
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void Invoke(T0 arg0) => listeners.ToList().ForEach(l => l(arg0));
    }
}

namespace UnityEngine
{
    public class CanvasGroup : Component
    {
        public float alpha = 1f;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Button : Behaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Slider : Behaviour
    {
        float current;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        /// <summary>
        /// The value is stored as given, with no clamping, unlike Unity, which clamps it to the
        /// slider's minValue to maxValue range (0 to 1 by default).
        /// </summary>
        public float value { get => current; set => Change(ref current, value, onValueChanged); }

        internal static void Change<T>(ref T field, T value, UnityEvent<T> changed, UnityAction<T> shown = null)
        {
            if (!EqualityComparer<T>.Default.Equals(field, value))
            {
                field = value;
                shown?.Invoke(value);
                changed.Invoke(value);
            }
        }
    }

    public class Toggle : Behaviour
    {
        bool on;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        public bool isOn { get => on; set => Slider.Change(ref on, value, onValueChanged); }
    }

    public class Dropdown : Behaviour
    {
        int current;
        public List<OptionData> options = new List<OptionData>();
        public Text captionText;
        public UnityEvent<int> onValueChanged = new UnityEvent<int>();

        // As the engine does, the caption shows the picked option before the change fires.
        public int value { get => current; set => Slider.Change(ref current, value, onValueChanged, Show); }

        /// <summary>
        /// The index is used as given, unlike Unity, which first clamps the dropdown's value to the
        /// range of its options.
        /// </summary>
        void Show(int index)
        {
            if (captionText != null)
            {
                captionText.text = options[index].text;
            }
        }

        public class OptionData
        {
            public string text;

            public OptionData(string text)
            {
                this.text = text;
            }
        }
    }

    public class ScrollRect : Behaviour
    {
        public RectTransform content;
        public RectTransform viewport;
        /// <summary>
        /// Setting this field scrolls nothing, unlike Unity, where setting normalizedPosition moves
        /// the content inside the viewport.
        /// </summary>
        public Vector2 normalizedPosition = new Vector2(0f, 1f);
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface IUpdateSelectedHandler : IEventSystemHandler
    {
        void OnUpdateSelected(BaseEventData eventData);
    }

    public interface ICancelHandler : IEventSystemHandler
    {
        void OnCancel(BaseEventData eventData);
    }

    public class BaseEventData
    {
        readonly EventSystem eventSystem;

        public BaseEventData(EventSystem eventSystem)
        {
            this.eventSystem = eventSystem;
        }

        public GameObject selectedObject => eventSystem.currentSelectedGameObject;
    }

    /// <summary>Keeps the selection, and each frame sends OnUpdateSelected to the selected object
    /// alone, not to its parents.</summary>
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; private set; }
        public GameObject currentSelectedGameObject { get; private set; }

        void OnEnable() => current = this;

        void OnDisable()
        {
            if (current == this)
            {
                current = null;
            }
        }

        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;

        void Update()
        {
            if (currentSelectedGameObject)
            {
                currentSelectedGameObject.GetComponents<IUpdateSelectedHandler>().ToList().ForEach(h => h.OnUpdateSelected(new BaseEventData(this)));
            }
        }
    }
}
