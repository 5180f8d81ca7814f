/*
 * Locks the contract toggles and hides the send button once the current EMT instance has sent its
 * contract, showing an info text instead. OnEnable applies the lock and copies the sent settings
 * into the toggles. After each SendEMTConfiguration event, SetView applies the lock again but
 * leaves the toggle values as they are.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BRIRENIX
{
    public class APP3120_ContractView : MonoBehaviour
    {
        public APP3040_EMTAppModel model;
        public Toggle isYearlyBilling, isDayNightTariff;
        public GameObject btn_SendButton;
        public GameObject txt_afterSendInfoText;
        private void OnEnable()
        {
            // Registered before the null check, so the handler stays registered even when no EMT
            // instance is set.
            E1010_Events.SendEMTConfiguration.Register(OnEMTConfigurationSent);

            if (model.currentEmtInstance == null)
                return;

            bool canChange = !model.currentEmtInstance.HasSendContract;
            isYearlyBilling.interactable = canChange;
            isDayNightTariff.interactable = canChange;
            btn_SendButton.SetActive(canChange);
            txt_afterSendInfoText.SetActive(!canChange);

            if (!canChange)
            {
                // Yearly billing is shown as the opposite of monthly billing.
                isYearlyBilling.isOn = !model.currentEmtInstance.isContractMonthlyBilling;
                isDayNightTariff.isOn = model.currentEmtInstance.isContractDayNightTariff;
            }
        }
        private void OnDisable()
        {
            E1010_Events.SendEMTConfiguration.Unregister(OnEMTConfigurationSent);

        }
        private void OnEMTConfigurationSent(C2010_Connection connection)
        {
            SetView();
        }
        private void SetView()
        {
            if (model.currentEmtInstance == null)
                return;

            bool canChange = !model.currentEmtInstance.HasSendContract;
            isYearlyBilling.interactable = canChange;
            isDayNightTariff.interactable = canChange;
            btn_SendButton.SetActive(canChange);
            txt_afterSendInfoText.SetActive(!canChange);
        }
    }
}
