// Stand-in for TextMesh Pro's TMPro.TMP_InputField (small working replacement; not the vendor's code).
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    // An input field: setting text to a new value raises onValueChanged with it, as typing does.
    public class TMP_InputField : Selectable
    {
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }

        [SerializeField] protected string m_Text = "";
        public OnChangeEvent onValueChanged = new OnChangeEvent();

        public string text
        {
            get => m_Text;
            set
            {
                string newText = value ?? "";
                if (newText == m_Text) return;
                m_Text = newText;
                onValueChanged.Invoke(m_Text);
            }
        }
    }
}
