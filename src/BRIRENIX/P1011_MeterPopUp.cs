/*
 * Fills the meter pop-up from a meter tile instance. Headline, meter ID and unit are set once per
 * fill, while the reading is refreshed every frame in Update, so it follows the live meter value.
 * FillPopUp also calls Update directly, so the count appears at once.
 */
using Syvadex.i18n;
using TMPro;

namespace BRIRENIX
{
    public class P1011_MeterPopUp : P1010_APopUpFiller
    {
        public SyvadexI18nText i18n_Headline;
        public SyvadexI18nText i18n_MeterCount;
        public TextMeshProUGUI txt_MeterID;
        public SyvadexI18nText i18n_MeterUnit;

        private T2021_MeterTileInstance meterTile;
    
        public override void FillPopUp(T2000_BaseTileInstance tileInstance)
        {
            // The exact type is compared, so instances of classes derived from the meter instance
            // are ignored as well.
            if (tileInstance.GetType() != typeof(T2021_MeterTileInstance))
                return;

            meterTile = tileInstance as T2021_MeterTileInstance;

            i18n_Headline.SetSectionAndLine(meterTile.tile.i18n_NameID.GetSection(), meterTile.tile.i18n_NameID.GetLine());
            txt_MeterID.text = meterTile.meterDisplayID;
            i18n_MeterUnit.SetSectionAndLine(meterTile.meterTile.UnitLongReference);
            
            Update();
        }

        /// <summary>
        /// Before the first fill the field is null, so nothing is written.
        /// </summary>
        private void Update()
        {
            if (meterTile != null)
            {
                i18n_MeterCount.SetDynamicElement(0,
                    meterTile.GetHumanReadableValue(meterTile.GetCurrentMeterReading().TotalMeterReading));
            }
        }
    }
}
