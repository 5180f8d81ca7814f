using Syvadex.Events;

namespace BRIRENIX
{
    /// <summary>
    /// Events between the app screens and the game logic behind them.
    /// </summary>
    public static class APP1020_ApplicationEvents
    {
        #region *GWA app*
        public static readonly SyvadexEvent OnSendSMGWWakeUp = new SyvadexEvent();
        public static readonly SyvadexEvent OnSendTAF7 = new SyvadexEvent();
        #endregion

        #region *EMT app*
        public static readonly SyvadexEvent<bool> OnBlinkMeterSelectionButton = new SyvadexEvent<bool>();
        /// <summary>
        /// Asks for the EMT–SMGW link to be opened; OnShowControlView follows once it is open.
        /// </summary>
        public static readonly SyvadexEvent OnOpenControlConnection = new SyvadexEvent();
        public static readonly SyvadexEvent OnShowControlView = new SyvadexEvent();
        /// <summary>
        /// Arguments: PV changed, charger changed, PV on, charger value, charger maximum.
        /// </summary>
        public static readonly SyvadexEvent<bool, bool, bool, int, int> OnSendControlSettings = new SyvadexEvent<bool, bool, bool, int, int>();
        public static readonly SyvadexEvent OnCloseControlSetting = new SyvadexEvent();
        #endregion

        #region *End-user app*
        public static readonly SyvadexEvent ShowEndUserTutorial = new SyvadexEvent();
        public static readonly SyvadexEvent OnShowValueLogMeterSelectionView = new SyvadexEvent();
        public static readonly SyvadexEvent OnShowEndUserLogin = new SyvadexEvent();
        public static readonly SyvadexEvent OnShowEndUserOverview = new SyvadexEvent();
        public static readonly SyvadexEvent OnShowEndUserValueLogSelection = new SyvadexEvent();
        public static readonly SyvadexEvent OnShowEndUserValueLog = new SyvadexEvent();
        public static readonly SyvadexEvent OnShowEndUserLog = new SyvadexEvent();
        public static readonly SyvadexEvent OnShowEndUserSystem = new SyvadexEvent();
        public static readonly SyvadexEvent OnShowEndUserLiveSelection = new SyvadexEvent();
        public static readonly SyvadexEvent OnShowEndUserLiveView = new SyvadexEvent();
        public static readonly SyvadexEvent OnEndUserViewChanged = new SyvadexEvent();
        #endregion
    }
}
