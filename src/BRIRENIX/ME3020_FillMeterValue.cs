/*
 * Types a meter tile's start value into a text field one character at a time on enable. The OK
 * button stays disabled until the whole string is shown, and the unit label is set from the tile.
 */
using System.Collections;
using Syvadex.i18n;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace BRIRENIX
{
    public class ME3020_FillMeterValue : MonoBehaviour
    {
        public T1021_MeterTile MeterToFill;
        public TextMeshProUGUI txt_Value;
        public float SecondsPerCharacter = .5f;
        public SyvadexI18nText i18n_Unit;
        public Button btn_Ok;

        private void OnEnable()
        {
            // Clearing first makes the loop below start from an empty string on every enable.
            txt_Value.text = string.Empty;
            btn_Ok.interactable = false;
            StartCoroutine(TypeText());
            i18n_Unit.SetSectionAndLine(MeterToFill.UnitReference);
       }

        private IEnumerator TypeText()
        {
            string wholeText = MeterToFill.StartValue.ToCultureSpecificString("0.##");
            // One character is added per pass, followed by a wait: five characters at 0.5 seconds
            // each take about 2.5 seconds.
            while (txt_Value.text.Length < wholeText.Length)
            {
                txt_Value.text = wholeText.Substring(0, txt_Value.text.Length + 1);

                yield return new WaitForSeconds(SecondsPerCharacter);
            }

            btn_Ok.interactable = true;
        }
    }

}
