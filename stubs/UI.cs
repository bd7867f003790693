// Stand-in for the Unity engine, not the engine: the members of UnityEngine.UI, UnityEngine.Events
// and TMPro that the game's scripts and example/ call.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
            {
                call();
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        /// <summary>
        /// Unity clamps fillAmount to 0..1; this field keeps any value.
        /// </summary>
        public float fillAmount = 1;
    }

    public class Text : Graphic
    {
        public string text;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Slider : Selectable
    {
        public float maxValue = 1;
        float current;

        /// <summary>
        /// Clamped to 0..maxValue.
        /// </summary>
        public float value
        {
            get => current;
            // Unity's setter also raises onValueChanged; this one only stores the clamped value.
            set => current = Math.Clamp(value, 0, maxValue);
        }
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.UI.Graphic
    {
        public string text;
    }
}
