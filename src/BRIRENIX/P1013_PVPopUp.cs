/*
 * Shows a control-box tile instance's PV state as the translated "TurnedOn" or "TurnedOff" line
 * from the "Common" section. FillPopUp accepts only an object whose exact type is
 * T2026_ControlBoxInstance, stores it and then calls Update to write the text.
 */
using Syvadex.i18n;
using TMPro;
using UnityEngine;

namespace BRIRENIX {
    public class P1013_PVPopUp : P1010_APopUpFiller
    {
        public TextMeshProUGUI txt_MeterID;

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

            txt_MeterID.text = SyvadexI18n.instance.LoadTranslation("Common", controlBox.PVIsOn? "TurnedOn" : "TurnedOff");
        }
    }
}
