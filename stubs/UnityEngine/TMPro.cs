// Stand-in for the TextMesh Pro asset (TMPro): text, input field and dropdown, keeping their state.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        [SerializeField]
        private string m_text = "";

        public virtual string text
        {
            get { return m_text; }
            set { m_text = value ?? ""; }
        }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public class TMP_InputField : Selectable
    {
        [SerializeField]
        private string m_Text = "";

        public string text
        {
            get { return m_Text; }
            // Setting text here only stores it, unlike TextMesh Pro's TMP_InputField, which also
            // applies the character limit and fires onValueChanged.
            set { m_Text = value ?? ""; }
        }
    }

    public class TMP_Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            public string text { get; set; }
        }

        [Serializable]
        public class DropdownEvent : UnityEvent<int>
        {
        }

        public DropdownEvent onValueChanged = new DropdownEvent();

        [SerializeField]
        private List<OptionData> m_Options = new List<OptionData>();
        [SerializeField]
        private int m_Value;

        public List<OptionData> options
        {
            get { return m_Options; }
            set { m_Options = value; }
        }

        /// <summary>Kept within the options; a different value invokes onValueChanged.</summary>
        public int value
        {
            get { return m_Value; }
            set
            {
                int v = Mathf.Clamp(value, 0, Math.Max(0, m_Options.Count - 1));
                if (v != m_Value)
                {
                    m_Value = v;
                    onValueChanged.Invoke(v);
                }
            }
        }
    }
}
