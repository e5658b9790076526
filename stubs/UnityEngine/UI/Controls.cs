// Stand-in for UnityEngine.UI's controls: they keep their values; a Button raises its onClick when clicked.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        [SerializeField] bool m_Interactable = true;
        [SerializeField] Graphic m_TargetGraphic;

        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }

        // A placeholder's button draws with the Image on its own object, as Unity's default button does.
        public Image image
        {
            get
            {
                if (m_TargetGraphic == null && m_GameObject.m_Placeholder) m_TargetGraphic = GetComponent<Image>();
                return m_TargetGraphic as Image;
            }
            set { m_TargetGraphic = value; }
        }
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }
    }

    public class Toggle : Selectable
    {
        [SerializeField] bool m_IsOn;

        public bool isOn { get { return m_IsOn; } set { m_IsOn = value; } }
    }

    public class Slider : Selectable
    {
        [SerializeField] float m_Value;

        // the range is the prefab's, which a placeholder has not got: the value is kept as set
        public float value { get { return m_Value; } set { m_Value = value; } }
    }

    public class InputField : Selectable
    {
        [SerializeField] string m_Text = "";

        public string text { get { return m_Text; } set { m_Text = value ?? ""; } }

        // There is no keyboard: nothing to activate.
        public void ActivateInputField() { }
    }

    public class Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            [SerializeField] string m_Text;
            [SerializeField] Sprite m_Image;
            public OptionData() { }
            public OptionData(string text) { m_Text = text; }
            public string text { get { return m_Text; } set { m_Text = value; } }
            public Sprite image { get { return m_Image; } set { m_Image = value; } }
        }

        [SerializeField] List<OptionData> m_Options = new List<OptionData>();
        [SerializeField] int m_Value;

        public List<OptionData> options { get { return m_Options; } set { m_Options = value; RefreshShownValue(); } }

        public int value { get { return m_Value; } set { m_Value = Mathf.Clamp(value, 0, Math.Max(0, m_Options.Count - 1)); } }

        public void AddOptions(List<string> options)
        {
            foreach (var s in options) m_Options.Add(new OptionData(s));
            RefreshShownValue();
        }

        public void AddOptions(List<OptionData> options)
        {
            m_Options.AddRange(options);
            RefreshShownValue();
        }

        public void ClearOptions()
        {
            m_Options.Clear();
            m_Value = 0;
            RefreshShownValue();
        }

        // Unity shows the chosen option's text in the caption; there is no caption here, so only the value is kept in range.
        void RefreshShownValue() { if (m_Value >= m_Options.Count) m_Value = Math.Max(0, m_Options.Count - 1); }
    }

    public class ScrollRect : UIBehaviour
    {
        [SerializeField] bool m_Vertical = true;
        [SerializeField] Vector2 m_NormalizedPosition;

        public bool vertical { get { return m_Vertical; } set { m_Vertical = value; } }
        public Vector2 normalizedPosition
        {
            get { return m_NormalizedPosition; }
            set { m_NormalizedPosition = new Vector2(Mathf.Clamp01(value.x), Mathf.Clamp01(value.y)); }
        }
        public float verticalNormalizedPosition { get { return m_NormalizedPosition.y; } set { normalizedPosition = new Vector2(m_NormalizedPosition.x, value); } }
    }

    // Layout: nothing is laid out, the components only keep their settings.
    public static class LayoutRebuilder
    {
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
    }

    public abstract class LayoutGroup : UIBehaviour { }
    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup { }
    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

    public class LayoutElement : UIBehaviour { }

    public class ContentSizeFitter : UIBehaviour { }
}
