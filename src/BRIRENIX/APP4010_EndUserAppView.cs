/*
 * Runs the end user app by keeping one of nine subviews active at a time. Opening it from an end
 * consumer tile stores that tile in the shared model and chooses the SMGW connection view or the
 * login view. UI buttons and application events then move between the content selection, value
 * log, log book, system and live view screens. Every switch goes through ChangeView, which also
 * raises OnEndUserViewChanged, and connection changes can force the view back to the connection
 * screen.
 */
using UnityEngine;
using TMPro;
using Syvadex.i18n;
using UnityEngine.UI;

namespace BRIRENIX
{
    public class APP4010_EndUserAppView : A_APP1010_AAppView
    {
        public APP4030_EndUserAppModel model;

        public GameObject connectSMGWView;
        public GameObject loginView;
        public GameObject contentSelectionView;
        public GameObject valueLogMeterSelectionView;
        public GameObject valueLogView;
        public GameObject logBookView;
        public GameObject systemView;
        public GameObject liveviewMeterSelectionView;
        public GameObject liveviewView;

        /// <summary>
        /// Static, so all instances share it, and the instance enabled last sets it to its content
        /// selection view. GetCurrentPosition must not be called before any instance has been
        /// enabled.
        /// </summary>
        public static Transform currentTransform;
        public static Vector3 GetCurrentPosition() { return currentTransform.position; }





        protected override void OnEnable()
        {
            base.OnEnable();
            E1010_Events.OnEndConsumerClicked.Register(OpenEndUserApp);
            E1010_Events.OnEndConsumerOpen.Register(OpenEndUserApp);
            E1010_Events.OnConnectionsChanged.Register(CheckIfSMGWConnected);

            APP1020_ApplicationEvents.OnShowValueLogMeterSelectionView.Register(ShowValueLogMeterSelectionView);


            currentTransform = contentSelectionView.transform;
        }
        protected override void OnDisable()
        {
            base.OnDisable();

            E1010_Events.OnEndConsumerClicked.Unregister(OpenEndUserApp);
            E1010_Events.OnEndConsumerOpen.Unregister(OpenEndUserApp);
            E1010_Events.OnConnectionsChanged.Unregister(CheckIfSMGWConnected);
            APP1020_ApplicationEvents.OnShowValueLogMeterSelectionView.Unregister(ShowValueLogMeterSelectionView);
        }



        public void OpenEndUserApp(T2020_ObjectTileInstance _objectTileInstance)
        {
            // OpenAppView reports whether the app was closed. The opening animation from the
            // tile's world position runs only in that case, so opening an app that is already open
            // only changes the current tile.
            var wasClosed = OpenAppView();
            model.currentEndUserInstance = _objectTileInstance;
            model.OnEndUserOpened.Invoke();

            if (wasClosed)
            {
                OpenAnimation.onStart(_objectTileInstance.WorldLocation);
            }
            // Without a connected SMGW the user lands on the connection view; otherwise on the
            // login view.
            ChangeView(model.currentEndUserInstance?.connectedSMGW == null ? connectSMGWView : loginView);
        }
        public void ShowContentSelection()
        {
            APP1020_ApplicationEvents.OnShowEndUserLogin.Invoke();
            E1010_Events.OnEndUserShown.Invoke();

            ChangeView(contentSelectionView);
            APP1020_ApplicationEvents.OnShowEndUserOverview.Invoke();
        }
        public void ShowValueLogMeterSelectionView()
        {
            ChangeView(valueLogMeterSelectionView);
            APP1020_ApplicationEvents.OnShowEndUserValueLogSelection.Invoke();
        }
        public void OnSelectValueLogMeter(T1021_MeterTile _meterType)
        {
            // The chosen meter is stored before the switch, so it is already set in the model when
            // the value log view becomes active.
            model._selectedMeter = _meterType;
            ChangeView(valueLogView);
            APP1020_ApplicationEvents.OnShowEndUserValueLog.Invoke();
        }
        /// <summary>
        /// Runs on every connection change. Losing the SMGW always forces the connection view.
        /// Gaining one moves on to login only from the connection view or when no view is set, and
        /// leaves any other screen unchanged.
        /// </summary>
        public void CheckIfSMGWConnected()
        {
            if (model.currentEndUserInstance?.connectedSMGW == null) 
            {
                ChangeView(connectSMGWView);
                return;
            }

            if(currentView == connectSMGWView || currentView == null)
            {
                ChangeView(loginView);
            }
        }
        public void ShowValueLogView()
        {
            ChangeView(valueLogView);
        }
        public void ShowLogBookView()
        {
            ChangeView(logBookView);
            APP1020_ApplicationEvents.OnShowEndUserLog.Invoke();
        }
        public void ShowSystemView()
        {
            ChangeView(systemView);
            APP1020_ApplicationEvents.OnShowEndUserSystem.Invoke();
        }

        public void ShowLiveviewMeterSelectionView()
        {

            ChangeView(liveviewMeterSelectionView);
            APP1020_ApplicationEvents.OnShowEndUserLiveSelection.Invoke();
        }
        public void OnSelectLiveviewMeter(T1021_MeterTile _meterType)
        {
            model._selectedMeter = _meterType;
            ChangeView(liveviewView);
            APP1020_ApplicationEvents.OnShowEndUserLiveView.Invoke();
        }
        public void ShowLiveviewView()
        {
            ChangeView(liveviewView);
        }



        /// <summary>
        /// The base method runs first, then only the view equal to _toActivate is activated.
        /// Passing an object that is none of the nine hides them all, so a new subview needs its
        /// own line here.
        /// </summary>
        public override void ChangeView(GameObject _toActivate)
        {
            base.ChangeView(_toActivate);
            connectSMGWView.SetActive(connectSMGWView == _toActivate);
            loginView.SetActive(loginView == _toActivate);
            contentSelectionView.SetActive(contentSelectionView == _toActivate);
            valueLogMeterSelectionView.SetActive(valueLogMeterSelectionView == _toActivate);
            valueLogView.SetActive(valueLogView == _toActivate);
            logBookView.SetActive(logBookView == _toActivate);
            liveviewMeterSelectionView.SetActive(liveviewMeterSelectionView == _toActivate);
            systemView.SetActive(systemView == _toActivate);
            liveviewView.SetActive(liveviewView == _toActivate);

            APP1020_ApplicationEvents.OnEndUserViewChanged.Invoke();
        }
    }
 }
