/*
 * Shows a short banner when a mission is newly accomplished: after a delay it fades the mission
 * text in, ticks the checkmark half a second later, holds for shortInfoDuration, then fades out
 * and hides. With the defaults the whole sequence lasts 1 + 0.5 + 2.5 + 0.5 = 4.5 seconds.
 * Whenever any toggle in the group is on, Update hides the banner at once and stops the sequence.
 */
using System.Collections;
using DG.Tweening;
using Syvadex.i18n;
using UnityEngine;
using UnityEngine.UI;

namespace BRIRENIX
{
    public class MI1030_MissionManagerShortInfo : MonoBehaviour
    {
        public float shortInfoDuration = 2.5f;
        public float delay = 1f;

        public ToggleGroup group;
        public GameObject shortInfo;
        public SyvadexI18nText i18n_mission;
        public CanvasGroup canvasGroup;
        public MI1040_MissionLogLineDisplay lineDisplay;

        public MI1020_MissionCheckmarkDisplay checkmarkDisplay;

        private void OnEnable()
        {
            E1010_Events.OnNewMissionAccomplished.Register(ShowShortInfo);
        }

        private void OnDisable()
        {
            E1010_Events.OnNewMissionAccomplished.Unregister(ShowShortInfo);
        }

        /// <summary>
        /// Checked every frame, so the banner disappears in the same frame a toggle in the group is
        /// switched on.
        /// </summary>
        private void Update()
        {
            if (group.AnyTogglesOn() && shortInfo.activeSelf)
            {
                HideShortInfo();
            }
        }

        /// <summary>
        /// Starts only when the mission's entry in MI1010_MissionManager.Missions is false at the
        /// moment the event arrives.
        /// </summary>
        public void ShowShortInfo(MI1030_Mission _mission)
        {
            if (!MI1010_MissionManager.Missions[_mission.missionID])
            {
                StartCoroutine(ShowAndHideShortInfo(_mission));
            }
        }

        private IEnumerator ShowAndHideShortInfo(MI1030_Mission _mission)
        {
            yield return new WaitForSeconds(delay);

            // When a toggle is already on after the delay, this mission's banner is never shown.
            if (group.AnyTogglesOn())
                yield break;

            checkmarkDisplay.SetCheckmark(false);
            
            i18n_mission.SetSectionAndLine(_mission.translation);
            // Alpha is set to zero before activation so the banner starts invisible and fades in.
            canvasGroup.alpha = 0;
            shortInfo.SetActive(true);
            canvasGroup.DOFade(1f, 0.5f);
            lineDisplay.ShowCurrentLine(true);
            yield return new WaitForSeconds(0.5f);

            checkmarkDisplay.SetCheckmark(true);

            yield return new WaitForSeconds(shortInfoDuration);

            canvasGroup.DOFade(0f, 0.5f);
            lineDisplay.ShowCurrentLine(false);
            yield return new WaitForSeconds(0.5f);
            
            HideShortInfo();
        }

        private void HideShortInfo()
        {
            // Stops every coroutine on this component, so when two banners overlap, the first one
            // to finish also cancels the other.
            StopAllCoroutines();
            shortInfo.SetActive(false);
        }
    }
}
