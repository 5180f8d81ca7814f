/*
 * Tints a sunset overlay and a night overlay by the in-game hour, and switches listed objects on
 * and off at set hours. OnEnable resets both overlays and all listed objects, then applies the
 * current hour at once. After that, each NewDateHour event calls NewHour, which runs SetNightCycle
 * and then SetLights. Hour boundaries are read from the settings on every access, so changed
 * settings apply from the next hour. Colour changes are tweened over 1.9 seconds with DOTween,
 * except the direct resets to startColor.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace BRIRENIX {
    public class A1030_DayNightCycle : MonoBehaviour {

        /// <summary>
        /// Switched on when the hour equals onTime and off when it equals offTime; hours are 0 to
        /// 23, as DateTime.Hour gives them.
        /// </summary>
        [Serializable] public class NightCycleObject {
            public GameObject go_ObjectToSet;
            public int onTime;
            public int offTime;
        }

        public List<NightCycleObject> nightCycleObjects = new List<NightCycleObject>();

        [Space] 
        public Color startColor;
        public SpriteRenderer img_sunset;
        public Color sunsetStartColor;
        public Color sunsetColor;
        public int sunsetStart => G3020_SettingsManager.GetSettings().sunsetStart.Get();
        public int sunsetZenith => G3020_SettingsManager.GetSettings().sunsetZenith.Get();
        public int sunsetDone => G3020_SettingsManager.GetSettings().sunsetDone.Get();

        [Space] 
        public SpriteRenderer img_night;
        public Color nightStartColor;
        public Color nightColor;
        public int nightStart => G3020_SettingsManager.GetSettings().nightStart.Get();
        public int nightZenith => G3020_SettingsManager.GetSettings().nightZenith.Get();
        public int dawnStart => G3020_SettingsManager.GetSettings().dawnStart.Get();
        public int dawnEnd => G3020_SettingsManager.GetSettings().dawnEnd.Get();

        public void OnEnable() {
            E1010_Events.NewDateHour.Register(NewHour);

            img_night.color = startColor;
            img_sunset.color = startColor;
            // Every listed object starts off, and one whose onTime has already passed stays off
            // until that hour comes round again, since SetLights acts only on exact matches.
            nightCycleObjects.ForEach(o => o.go_ObjectToSet.SetActive(false));
            NewHour(TS1020_TimeSystemModel.date);
        }

        private void OnDisable() {
            E1010_Events.NewDateHour.Unregister(NewHour);
        }

        private void NewHour(DateTime _time) {
            SetNightCycle(_time.Hour);
            SetLights(_time.Hour);
        }

        private void SetNightCycle(int _hour) {
            // Sunset fades in from start to zenith and back out to done; e.g. start 18, zenith 20,
            // hour 19 gives percent 0.5, halfway to sunsetColor. At hour 20 the first range is
            // tested first, giving full sunsetColor.
            if (IsBetween(_hour, sunsetStart, sunsetZenith)) {
                var percent = GetPercent(_hour, sunsetStart, sunsetZenith);
                LerpColorSmooth(img_sunset, sunsetStartColor, sunsetColor, percent);
            }
            else if (IsBetween(_hour, sunsetZenith, sunsetDone)) {
                var percent = GetPercent(_hour, sunsetZenith, sunsetDone);
                LerpColorSmooth(img_sunset, sunsetColor, sunsetStartColor, percent);
            }
            else {
                img_sunset.color = startColor;
            }

            // Hours from the night zenith to dawn start, also across midnight, keep the full night
            // tint. Other hours outside both night ranges keep the last night tint. A range
            // crossing midnight (start above end) never matches.
            if (IsBetween(_hour, nightStart, nightZenith)) {
                var percent = GetPercent(_hour, nightStart, nightZenith);
                LerpColorSmooth(img_night, nightStartColor, nightColor, percent);
            }
            else if (IsBetween(_hour, dawnStart, dawnEnd)){
                var percent = GetPercent(_hour, dawnStart, dawnEnd);
                LerpColorSmooth(img_night, nightColor, nightStartColor, percent);
            }
            else if ((_hour - nightZenith + 24) % 24 < (dawnStart - nightZenith + 24) % 24) {
                LerpColorSmooth(img_night, nightStartColor, nightColor, 1);
            }
        }

        /// <summary>
        /// Color.Lerp clamps the percent to 0..1, and each call starts a fresh DOColor tween from
        /// the renderer's current colour.
        /// </summary>
        private void LerpColorSmooth(SpriteRenderer _renderer, Color _start, Color _end, float _percent) {
            var percentColor = Color.Lerp(_start, _end, _percent);
            _renderer.DOColor(percentColor, 1.9f);
        }

        private bool IsBetween(int value, int _min, int _max) => value >= _min && value <= _max;
        /// <summary>
        /// Linear fraction through a range; e.g. hour 19 in 18..22 gives 1/4 = 0.25.
        /// </summary>
        private float GetPercent(float _currentTime, float _startTime, float _endTime) => (_currentTime - _startTime) / (_endTime - _startTime);

        /// <summary>
        /// If onTime equals offTime, the object is switched on and then off in the same call, so it
        /// ends off.
        /// </summary>
        private void SetLights(int _hour) {
            foreach (var o in nightCycleObjects) {
                if (_hour == o.onTime) {
                    o.go_ObjectToSet.SetActive(true);
                }

                if (_hour == o.offTime) {
                    o.go_ObjectToSet.SetActive(false);
                }
            }
        }
    }
}
