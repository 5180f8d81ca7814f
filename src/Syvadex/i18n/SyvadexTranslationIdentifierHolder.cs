/*
 * A ScriptableObject that forwards section and line lookups to a swappable
 * SyvadexTranslationIdentifier. OnEnable resets it to defaultIdentifier, SetIdentifier swaps it
 * and raises OnChanged, and each getter returns empty strings while no identifier is set.
 */
using System;
using TMPro;
using UnityEngine;

namespace Syvadex.i18n
{
    /// <summary>
    /// A Scriptable Object that holds an exchangeable translation identifier
    /// </summary>
    [CreateAssetMenu(fileName = "SyvadexTranslationIdentifierHolder", menuName = "Syvadex/i18n/SyvadexTranslationIdentifierHolder", order = 0)]
    public class SyvadexTranslationIdentifierHolder : ASyvadexTranslationIdentifier
    {
        [SerializeField]
        private SyvadexTranslationIdentifier translationIdentifier;
        [SerializeField]
        private SyvadexTranslationIdentifier defaultIdentifier;

        private void OnEnable()
        {
            // Runtime swaps are not kept across enables; each enable starts again from the
            // default.
            translationIdentifier = defaultIdentifier;
        }

        public void SetIdentifier(SyvadexTranslationIdentifier _newIdentifier)
        {
            translationIdentifier = _newIdentifier;
            // OnChanged fires even when the new identifier is the same one or null.
            OnChanged();
        }

        public override (string,string) GetValues()
        {
            if (translationIdentifier != null) return translationIdentifier.GetValues();
            else return ("","");
        }
        
        public override string GetSection()
        {
            if (translationIdentifier != null) return translationIdentifier.GetSection();
            else return "";
        }
        public override string GetLine()
        {
            if (translationIdentifier != null) return translationIdentifier.GetLine();
            else return "";
        }
    }
}
