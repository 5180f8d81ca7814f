/*
 * Drives a charger Animator from control settings events. Triggers switch between charging and not
 * charging only when the charger value crosses zero. A float parameter scales the animation speed
 * linearly between the configured minimum and maximum according to the value's share of the
 * maximum.
 */
using UnityEngine;

namespace BRIRENIX
{
    public class ME1030_AnimCharger : MonoBehaviour
    {
        public Animator anim_Charger;

        public float animationMinSpeed;
        public float animationMaxSpeed;

        private int lastChargerValue = 0;

        private void OnEnable()
        {
            anim_Charger.SetTrigger("IsNotCharging");
            anim_Charger.SetFloat("ChargingSpeed", 0);
            // Resetting to 0 on enable makes the first positive value fire IsCharging.
            lastChargerValue = 0;

            E1010_Events.OnControlSettingsSendDone.Register(UpdateControllee);
        }

        private void OnDisable()
        {
            E1010_Events.OnControlSettingsSendDone.Unregister(UpdateControllee);
        }

        private void UpdateControllee(bool _pvChanged, bool _chargerChanged, bool _pvIsOn, int _chargerValue, int _chargerMax)
        {
            if (_chargerChanged)
            {
                // A change between two positive values keeps the current animation state and only
                // alters the speed.
                if ((_chargerValue == 0 && lastChargerValue > 0) || (_chargerValue > 0 && lastChargerValue == 0))
                {
                    anim_Charger.SetTrigger(_chargerValue > 0 ? "IsCharging" : "IsNotCharging");
                }
                lastChargerValue = _chargerValue;
            }


            // Speed is recomputed on every event, even when the charger is unchanged: with min
            // 0.5, max 2 and value 5 of 10, it is 1.5 × 0.5 + 0.5 = 1.25.
            float speed = 0;
            if (_chargerValue > 0)
            {
                var percent = (float)_chargerValue / (float)_chargerMax;
                speed = (animationMaxSpeed - animationMinSpeed) * percent + animationMinSpeed;
            }
            
            anim_Charger.SetFloat("ChargingSpeed", speed);
        }
    }
}
