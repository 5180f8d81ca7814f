/*
 * Creates, tracks and destroys tutorial box instances in response to tutorial events. A show event
 * reaches InitPopUp, which builds the instance through CreatePopUp and marks the popup as shown. A
 * hide event reaches HidePopUp, which destroys the instance. lastPopUp holds the component of the
 * newest box so a close-all event can hide it. lastHiddenPopUp remembers the last hidden box so an
 * action recall event can rebuild it.
 */
using Syvadex.PopUps;
using UnityEngine;

namespace BRIRENIX
{
    public class P5010_TutorialBoxPopUpManager
        : ASyvadexPopUpManager<P5020_TutorialBoxPopUp>
    {
        public GameObject popUpPrefab;

        public P5030_TutorialBoxPopUpComponent lastPopUp;
        public P5020_TutorialBoxPopUp lastHiddenPopUp;

        protected override int autoHideTime()
        {
            return G3020_SettingsManager.GetSettings().popUpAutoHideTime.Get();
        }

        protected override int longAutoHideTime()
        {
            return G3020_SettingsManager.GetSettings().popUpAutoHideTime.Get();
        }

        private void OnEnable()
        {
            E1010_Events.ShowMapTutorialPopUp.Register(InitPopUp);
            E1010_Events.HideMapTutorialPopUp.Register(HidePopUp);
            E1010_Events.ShowSequentialMapTutorialPopUp.Register(ShowSequentialPopUps);
            E1010_Events.OnActionRecall.Register(ShowActionRecall);
            E1010_Events.CloseAllWindows.Register(CloseLast);
        }

        private void OnDisable()
        {
            E1010_Events.ShowMapTutorialPopUp.Unregister(InitPopUp);
            E1010_Events.HideMapTutorialPopUp.Unregister(HidePopUp);
            E1010_Events.ShowSequentialMapTutorialPopUp.Unregister(ShowSequentialPopUps);
            E1010_Events.OnActionRecall.Unregister(ShowActionRecall);
            E1010_Events.CloseAllWindows.Unregister(CloseLast);
        }

        /// <summary>
        /// A show-once popup that was already shown is ignored here, before any instance is
        /// created.
        /// </summary>
        protected override void InitPopUp(P5020_TutorialBoxPopUp _popUp)
        {
            if (_popUp.onlyShowOnce && _popUp.hasShownPopUp)
                return;

            lastPopUp = CreatePopUp(_popUp);
            _popUp.hasShownPopUp = true;

            base.InitPopUp(_popUp);
        }

        /// <summary>
        /// Falls back to the manager's own transform when the popup gives no parent, and to
        /// popUpPrefab when it gives no prefab. Clearing lastHiddenPopUp means a recall can rebuild
        /// a hidden box only once, until another box is hidden. The result is null when the prefab
        /// has no P5030_TutorialBoxPopUpComponent, and lastPopUp then stays null.
        /// </summary>
        protected P5030_TutorialBoxPopUpComponent CreatePopUp(P5020_TutorialBoxPopUp _popUp)
        {
            _popUp.isShowing = true;
            lastHiddenPopUp = null;
            var worldPosition = _popUp.GetWorldPosition();
            var parent = _popUp.GetParent();
            if (parent == null)
                parent = transform;

            var prefab = _popUp.GetPrefab();
            if (prefab == null)
                prefab = popUpPrefab;
            var popUpInstance = Instantiate(prefab, worldPosition, Quaternion.identity, parent);
            var popUpComponent =
                popUpInstance
                .GetComponent<P5030_TutorialBoxPopUpComponent>();
            if (popUpComponent != null)
            {
                popUpComponent.FillPopUp(_popUp);
            }

            _popUp.SetInstance(popUpInstance);

            return popUpComponent;
        }

        /// <summary>
        /// lastPopUp is cleared only when it belongs to the popup being hidden, so hiding an older
        /// box leaves the newest one closable.
        /// </summary>
        protected override void HidePopUp(P5020_TutorialBoxPopUp _popUp)
        {
            if (lastPopUp != null && lastPopUp.currentPopUp == _popUp)
                lastPopUp = null;
            lastHiddenPopUp = _popUp;
            base.HidePopUp(_popUp);
            if (_popUp.instance == null)
                return;

            Destroy(_popUp.instance);
        }

        /// <summary>
        /// Hide raises the hide event, which comes back to HidePopUp and clears lastPopUp.
        /// </summary>
        protected void CloseLast()
        {
            if (lastPopUp != null)
            {
                lastPopUp.currentPopUp.Hide();
            }
        }

        private void ShowSequentialPopUps(P5040_SquentialMapPopUps _popUps)
        {
            // ShowNext is registered on this popup's hide callback, so hiding this step calls
            // ShowNext on the sequence.
            P5021_TutorialMapPopUp popup = _popUps.popUps[_popUps.currentPopUp];
            popup.onHidePopUp.Register(_popUps.ShowNext);
            ShowPopUp(popup);
        }

        private void ShowActionRecall()
        {
            // Rebuilds the box directly without InitPopUp, so the show-once check and the
            // hasShownPopUp update are skipped.
            P5020_TutorialBoxPopUp popup = lastHiddenPopUp;
            if (popup != null && popup.hasActionRecall)
                lastPopUp = CreatePopUp(lastHiddenPopUp);
        }
    }
}
