/*
 * Keeps a sibling translated text's key in step with an identifier asset: while enabled, Apply is
 * registered with the asset's change notification, and each Apply copies the asset's section and
 * line into the text.
 */
using UnityEngine;

namespace Syvadex.i18n
{
    /// <summary>
    /// Feeds the key of a translation identifier asset into the SyvadexI18nText on the same
    /// object and follows the asset's changes.
    /// </summary>
    [RequireComponent(typeof(SyvadexI18nText))]
    public class SyvadexI18nTextFromIdentifier : MonoBehaviour
    {
        [SerializeField]
        private ASyvadexTranslationIdentifier identifier;
        private ASyvadexTranslationIdentifier registered;

        private void OnEnable()
        {
            SetIdentifier(identifier);
        }

        private void OnDisable()
        {
            if (registered != null) registered.UnregisterChanged(Apply);
            registered = null;
        }

        public void SetIdentifier(ASyvadexTranslationIdentifier _identifier)
        {
            // Unregisters from the previous asset first, so swapping assets never leaves Apply
            // subscribed twice or to the old one.
            OnDisable();
            identifier = _identifier;
            // While disabled, only the field is stored, and OnEnable registers it later.
            if (identifier != null && isActiveAndEnabled)
            {
                registered = identifier;
                registered.RegisterChanged(Apply);
            }
            // A null identifier leaves the text's current key unchanged.
            Apply();
        }

        private void Apply()
        {
            if (identifier != null) GetComponent<SyvadexI18nText>().SetSectionAndLine(identifier.GetSection(), identifier.GetLine());
        }
    }
}
