/*
 * Fills one list row from a meter package. It sets the translated meter name, a composed metering
 * ID, the meter display ID, a billing period label, the OBIS code and the unit. It also writes the
 * total reading and total usage. The day/night split rows are shown and filled only when the
 * package uses a day/night tariff.
 */
using Syvadex.i18n;
using Syvadex.PATTERNS;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace BRIRENIX
{
    public class ME2030_FillMeterDataEntry : ASearchableListEntryInitialiser<C3065_RegularMeterPackageData>
    {
        public SyvadexI18nTextFromIdentifier i18n_MeterName;
        public TextMeshProUGUI txt_MeteringID;
        public TextMeshProUGUI txt_MeterID;
        public SyvadexI18nTextFromIdentifier i18N_billingPeriod;
        public ASyvadexTranslationIdentifier i18N_yearlyTranslationID;
        public ASyvadexTranslationIdentifier i18N_monthlyTranslationID;
        public TextMeshProUGUI txt_OBISCode;

        public SyvadexI18nText i18N_Unit;
        public SyvadexI18nText i18n_TotalMeterValue;
        public SyvadexI18nText i18n_TotalMeterUsage;

        /// <summary>
        /// These containers are shown only for day/night tariff packages.
        /// </summary>
        public GameObject ctn_MainMeterUsage;
        public GameObject ctn_SideMeterUsage;
        public SyvadexI18nText i18n_MainMeterUsage;
        public SyvadexI18nText i18n_SideMeterUsage;


        public override void InitialiseEntry(C3065_RegularMeterPackageData _content)
        {
            i18n_MeterName.SetIdentifier(_content.meterTileInstance.tile.i18n_NameID);

            // Joins the tile's prefix, the package's TAF string and a fixed suffix with hyphens.
            txt_MeteringID.text = _content.meterTileInstance.meterTile.MeteringIdPrefix + "-" + _content.GetTAFString() + "-ATL";
            txt_MeterID.text = _content.meterTileInstance.meterDisplayID;
            // Chooses between the two inspector-assigned identifiers; no text is built here.
            i18N_billingPeriod.SetIdentifier(_content.isMonthlyBilling ? i18N_monthlyTranslationID : i18N_yearlyTranslationID);
            txt_OBISCode.text = _content.meterTileInstance.GetOBISCode();

            i18N_Unit.SetSectionAndLine(_content.meterTileInstance.meterTile.UnitLongReference);
            // Each value is formatted by the meter instance and placed in dynamic slot 0 of its
            // translated text.
            i18n_TotalMeterValue.SetDynamicElement(0, _content.meterTileInstance.GetHumanReadableValue(_content.meterReading.TotalMeterReading));
            i18n_TotalMeterUsage.SetDynamicElement(0, _content.meterTileInstance.GetHumanReadableValue(_content.meterUsage.TotalMeterUsage));

            // Both containers follow the same flag, so the split is shown whole or not at all.
            ctn_MainMeterUsage.SetActive(_content.isDayNightTariff);
            ctn_SideMeterUsage.SetActive(_content.isDayNightTariff);

            // When the flag is off, the main and side texts are not written, so they keep any
            // earlier values while hidden.
            if (_content.isDayNightTariff)
            {
                i18n_MainMeterUsage.SetDynamicElement(0, _content.meterTileInstance.GetHumanReadableValue(_content.meterUsage.MainTarifMeterUsage));
                i18n_SideMeterUsage.SetDynamicElement(0, _content.meterTileInstance.GetHumanReadableValue(_content.meterUsage.SideTarifMeterUsage));
            }
        }
    }
}
