/*
 * Shows a control-box tile instance's charger value with its unit, its PV on/off state, or both,
 * with each part switched on by an inspector flag. FillPopUp keeps only an object whose exact type
 * is T2026_ControlBoxInstance and then calls Update.
 */
using Syvadex.i18n;
using TMPro;
using UnityEngine;
using UnityEngine.Serialization;

namespace BRIRENIX {
    public class P1014_ControlBoxPopUp : P1010_APopUpFiller
    {
        public bool ShowChargerValues;
        public SyvadexI18nText i18n_MeterValue;
        public SyvadexI18nText i18n_MeterUnit;
        public bool ShowPVValues;
        public TextMeshProUGUI txt_PVSetting;

        public T1021_MeterTile chargerTile;

        private T2026_ControlBoxInstance controlBox;
        
        public override void FillPopUp(T2000_BaseTileInstance tileInstance)
        {
            if (tileInstance.GetType() != typeof(T2026_ControlBoxInstance)){return;}
            controlBox = tileInstance as T2026_ControlBoxInstance;
            Update();
        }

        private void Update()
        {
            if (controlBox == null) {return;}

            // The unit label is set even when ShowChargerValues is off, so chargerTile has to be
            // assigned in every case.
            i18n_MeterUnit.SetSectionAndLine(chargerTile.UnitLongReference);
            if (ShowChargerValues)
            {
                // Dynamic element 0 gets the charger value and the unit's cross-reference string,
                // joined by one space.
                i18n_MeterValue.SetDynamicElement(0, $"{controlBox.charger} {chargerTile.UnitReference.ToCrossReference()}");                
            }
            if (ShowPVValues)
            {
                txt_PVSetting.text = SyvadexI18n.instance.LoadTranslation("Common", controlBox.PVIsOn? "TurnedOn" : "TurnedOff");
            }
        }
    }
}
