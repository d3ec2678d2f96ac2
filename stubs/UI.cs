// Stand-in for Unity's UnityEngine.Events and UnityEngine.UI (Graphic, Image, Text, Selectable, Button): a plain implementation so the game runs without the engine.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent
    {
        // Persistent listeners stand for the ones a scene's inspector wires: they run first and stay on RemoveAllListeners.
        internal readonly List<UnityAction> persistent = new List<UnityAction>();
        readonly List<UnityAction> runtime = new List<UnityAction>();

        public void AddListener(UnityAction call) => runtime.Add(call);
        public void RemoveAllListeners() => runtime.Clear();
        public void AddPersistentListener(UnityAction call) => persistent.Add(call);

        public void Invoke()
        {
            var calls = new List<UnityAction>(persistent);
            calls.AddRange(runtime);
            foreach (UnityAction call in calls) call();
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        Sprite m_OverrideSprite;
        [SerializeField] float m_FillAmount = 1f;

        public Sprite overrideSprite
        {
            get { return m_OverrideSprite != null ? m_OverrideSprite : sprite; }
            set { m_OverrideSprite = value; }
        }

        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    [Serializable]
    public struct ColorBlock
    {
        public Color normalColor;
        public Color disabledColor;
        /// <summary>
        /// Unity's defaultColorBlock also sets highlighted, pressed and selected colours, and its
        /// disabled colour is (200, 200, 200, 128)/255. This stub keeps only two fields and uses
        /// Color.gray for the disabled colour.
        /// </summary>
        public static ColorBlock defaultColorBlock => new ColorBlock { normalColor = Color.white, disabledColor = Color.gray };
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
        public Graphic targetGraphic;
        public ColorBlock colors = ColorBlock.defaultColorBlock;
        public Image image { get { return targetGraphic as Image; } set { targetGraphic = value; } }
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }
}
