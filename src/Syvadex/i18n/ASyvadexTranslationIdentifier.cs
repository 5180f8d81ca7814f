using System;
using UnityEngine;

namespace Syvadex.i18n
{
    /// <summary>
    /// An asset naming one translation by section and line. Subclasses call OnChanged when the key
    /// or its text changed, so texts showing it update.
    /// </summary>
    public abstract class ASyvadexTranslationIdentifier : ScriptableObject
    {
        private Action changed;

        public abstract (string, string) GetValues();
        public abstract string GetSection();
        public abstract string GetLine();

        public void RegisterChanged(Action _callback)
        {
            changed += _callback;
        }

        public void UnregisterChanged(Action _callback)
        {
            changed -= _callback;
        }

        protected void OnChanged()
        {
            changed?.Invoke();
        }
    }
}
