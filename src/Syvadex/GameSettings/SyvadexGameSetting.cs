/*
 * Holds one labelled, serialized setting value: Set stores the value and raises the shared save
 * event, while SetWithoutSave only stores it.
 */
using UnityEngine;

namespace Syvadex.GameSettings
{
    [System.Serializable]
    public class SyvadexGameSetting<T>
    {
        public string label;
        
        [SerializeField]
        protected T value;

        public SyvadexGameSetting(T _value, string _label)
        {
            value = _value;
            label = _label;
        }
        
        public T Value
        {
            get => Get();
            set => Set(value);
        }

        public virtual T Get()
        {
            return value;
        }

        public virtual void Set(T _value)
        {
            value = _value;
            // Raising OnSave makes every manager subscribed in its OnEnable rewrite its whole
            // settings file, so each Set costs a full file write.
            SyvadexSettingSaveEvent.OnSave.Invoke();
        }
        
        public virtual void SetWithoutSave(T _value)
        {
            value = _value;
        }
    }
}
