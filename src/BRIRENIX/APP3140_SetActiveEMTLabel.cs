/*
 * While this object is enabled, the EMT label shows the aEMTLabel reference; when it is disabled,
 * the label goes back to the default reference.
 */
using Syvadex.i18n;
using UnityEngine;

namespace BRIRENIX
{
    public class APP3140_SetActiveEMTLabel : MonoBehaviour
    {
        public SyvadexI18nText i18n_EMTLabel;

        public SyvadexI18nReference i18nR_defaultEMTLabel;
        public SyvadexI18nReference i18nR_aEMTLabel;

        private void OnEnable()
        {
            i18n_EMTLabel.SetSectionAndLine(i18nR_aEMTLabel);
        }

        private void OnDisable()
        {
            i18n_EMTLabel.SetSectionAndLine(i18nR_defaultEMTLabel);
        }
    }
}
