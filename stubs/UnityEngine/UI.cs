// Stands in for the Unity engine's UI and events, which are not rebuilt here: the members the scripts call.
using System;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        UnityAction listeners;
        public void AddListener(UnityAction call) => listeners += call;
        public void Invoke() => listeners?.Invoke();
    }

    public class UnityEvent<T0>
    {
        UnityAction<T0> listeners;
        public void AddListener(UnityAction<T0> call) => listeners += call;
        public void Invoke(T0 arg0) => listeners?.Invoke(arg0);
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public sealed class Image : Graphic
    {
        public float fillAmount = 1;
    }

    public sealed class Text : Graphic
    {
        public string text = "";
    }

    /// <summary>
    /// Button has no members here, unlike Unity's Button, whose onClick event runs its listeners
    /// when the button is pressed.
    /// </summary>
    public sealed class Button : Behaviour { }

    /// <summary>value stays within minValue..maxValue; a change of value calls onValueChanged with it.</summary>
    public sealed class Slider : Behaviour
    {
        public sealed class SliderEvent : Events.UnityEvent<float> { }

        float min, max = 1, current;
        public SliderEvent onValueChanged = new SliderEvent();

        public float minValue { get => min; set { min = value; Set(current); } }
        public float maxValue { get => max; set { max = value; Set(current); } }
        public float value { get => current; set => Set(value); }

        void Set(float input)
        {
            input = Math.Max(min, Math.Min(max, input));
            if (input == current) return;
            current = input;
            onValueChanged.Invoke(input);
        }
    }
}
