using Syvadex.GameSettings;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Syvadex.GameSettings
{
    public abstract class SyvadexGameSettingsViewElement<T, S> : MonoBehaviour
        where S : SyvadexGameSetting<T>
    {
        public TextMeshProUGUI txt_label;

        public S setting;
        
        public abstract void LoadValue();

        protected virtual void OnEnable()
        {
            // A row instantiated active runs OnEnable before Init, so setting is still null here
            // and Init loads the value.
            if(setting != null)
                LoadValue();
        }
        protected virtual void OnDisable()
        {
        }

        public void Init(S _setting)
        {
            setting = _setting;
            txt_label.text = setting.label;
            LoadValue();
        }
    }
}
