/*
 * Declares a shared event hub where every member is a static readonly SyvadexEvent, typed by the
 * payload that raisers pass. Any class can raise or subscribe through E1010_Events without holding
 * a reference to the class on the other side. Regions group the events by area: app and stage
 * flow, tile clicks and pop-ups, level-object scoring, object tiles and connections, the in-game
 * clock, grid display, and stage gameplay errors. The class has no instance state and no logic.
 * Each field is created once when the type initializes and lives for the rest of the app's run.
 */
using Syvadex.Events;
using UnityEngine;
using UnityEngine.Tilemaps;

namespace BRIRENIX
{
    /// <summary>
    /// Holds only static fields, so an instance gives access to nothing extra; members are reached
    /// as E1010_Events.Name.
    /// </summary>
    public class E1010_Events
    {
        #region *Meta* ●(◕ܫ◕)● AppManager
        /// <summary>
        /// OnLoadScene and OnLoadStage each carry one string whose format the event type does not
        /// constrain, so raisers and listeners must agree on it.
        /// </summary>
        public static readonly SyvadexEvent<string> OnLoadScene = new SyvadexEvent<string>();
        public static readonly SyvadexEvent<string> OnLoadStage = new SyvadexEvent<string>();
        /// <summary>
        /// The parameterless events here carry no data, so a listener needing the current stage
        /// must get it some other way.
        /// </summary>
        public static readonly SyvadexEvent OnStageDone = new SyvadexEvent();
        public static readonly SyvadexEvent OnLoadNextStage = new SyvadexEvent();
        /// <summary>
        /// Unlike OnLoadStage, this event carries a BRIRENIXStage object rather than a string.
        /// </summary>
        public static readonly SyvadexEvent<BRIRENIXStage> OnStageLoadInstantly = new SyvadexEvent<BRIRENIXStage>();
        public static readonly SyvadexEvent OnStageInitDone = new SyvadexEvent();
        public static readonly SyvadexEvent OnStageLoaded = new SyvadexEvent();
        public static readonly SyvadexEvent OnMapChange = new SyvadexEvent();
        /// <summary>
        /// The three mission events share the MI1030_Mission payload, so one handler with that
        /// parameter can be subscribed to any of them.
        /// </summary>
        public static readonly SyvadexEvent<MI1030_Mission> OnMissionAccomplished = new SyvadexEvent<MI1030_Mission>();
        public static readonly SyvadexEvent<MI1030_Mission> OnMissionUnaccomplished = new SyvadexEvent<MI1030_Mission>();
        public static readonly SyvadexEvent<MI1030_Mission> OnNewMissionAccomplished = new SyvadexEvent<MI1030_Mission>();
        public static readonly SyvadexEvent OnMissionLogUpdated = new SyvadexEvent();
        public static readonly SyvadexEvent CloseLegend = new SyvadexEvent();
        public static readonly SyvadexEvent CloseMissionLog = new SyvadexEvent();
        public static readonly SyvadexEvent CloseAllWindows = new SyvadexEvent();
        public static readonly SyvadexEvent MakeAllWindowsInvisible = new SyvadexEvent();
        public static readonly SyvadexEvent MakeWindowsVisibleAgain = new SyvadexEvent();
        public static readonly SyvadexEvent OnStageStay = new SyvadexEvent();
        public static readonly SyvadexEvent OnLevelStart = new SyvadexEvent();
        public static readonly SyvadexEvent OnTutorialDone = new SyvadexEvent();
        public static readonly SyvadexEvent<bool, string> ActivateGameObject = new SyvadexEvent<bool, string>(); // gameObject name has to live in bottom layer

        public static readonly SyvadexEvent OnMissionLogShow = new SyvadexEvent(); // autoOpen for missionLog
        public static readonly SyvadexEvent OnSettingsChanged = new SyvadexEvent(); // listeners can update them with the new settings state
        public static readonly SyvadexEvent OnRestart = new SyvadexEvent(); // resets the state and reloads the scene;
        public static readonly SyvadexEvent InitExistingPaths = new SyvadexEvent(); // init all static connections
        /// <summary>
        /// LockControls uses a single bool for both locking and unlocking, so listeners branch on
        /// the value.
        /// </summary>
        public static readonly SyvadexEvent<bool> LockControls = new SyvadexEvent<bool>();
        #endregion
        #region *LevelManager* ‹›‹›(๑•́ ヮ •̀๑)‹›‹›
        public static readonly SyvadexEvent Click = new SyvadexEvent();
        /// <summary>
        /// Each click event passes the tile asset, its cell position and the Tilemap holding it;
        /// the specific variants type the first argument more narrowly so listeners need no cast.
        /// </summary>
        public static readonly SyvadexEvent<Tile, Vector3Int, Tilemap> OnTileClicked = new SyvadexEvent<Tile, Vector3Int, Tilemap>();
        public static readonly SyvadexEvent<T1010_ConnectionTile, Vector3Int, Tilemap> OnConnectionTileClicked = new SyvadexEvent<T1010_ConnectionTile, Vector3Int, Tilemap>();
        public static readonly SyvadexEvent<T1001_PopUpTile, Vector3Int, Tilemap> OnPopUpTileClicked = new SyvadexEvent<T1001_PopUpTile, Vector3Int, Tilemap>();
        public static readonly SyvadexEvent<T1020_ObjectTile, Vector3Int, Tilemap> OnOpenObject = new SyvadexEvent<T1020_ObjectTile, Vector3Int, Tilemap>();
        public static readonly SyvadexEvent<T1001_PopUpTile, Vector3Int, Tilemap> OnOpenOrClosePopUpTile = new SyvadexEvent<T1001_PopUpTile, Vector3Int, Tilemap>();
        /// <summary>
        /// OnCloseObject takes only a cell position, unlike OnOpenObject, so a listener must locate
        /// the object from the position alone.
        /// </summary>
        public static readonly SyvadexEvent<Vector3Int> OnCloseObject = new SyvadexEvent<Vector3Int>();
        /// <summary>
        /// The world-space variants carry a Vector3 rather than a Vector3Int cell coordinate.
        /// </summary>
        public static readonly SyvadexEvent<Vector3> OnOpenObjectAtWorldSpace = new SyvadexEvent<Vector3>();
        public static readonly SyvadexEvent<Vector3> OnCloseObjectAtWorldSpace = new SyvadexEvent<Vector3>();
        public static readonly SyvadexEvent<T1030_EmptyTile, Vector3Int, Tilemap> OnEmptyTileClicked = new SyvadexEvent<T1030_EmptyTile, Vector3Int, Tilemap>();
        public static readonly SyvadexEvent<Vector3Int> AddConnectionTile = new SyvadexEvent<Vector3Int>();
        public static readonly SyvadexEvent<Vector3Int> RemoveConnectionTile = new SyvadexEvent<Vector3Int>();
        /// <summary>
        /// ChangedTile passes a cell and two T1000_BaseTile values, while AddedTile and RemovedTile
        /// pass one; the signature gives no names, so which argument is the old tile is a contract
        /// between raiser and listeners.
        /// </summary>
        public static readonly SyvadexEvent<Vector3Int, T1000_BaseTile, T1000_BaseTile> ChangedTile = new SyvadexEvent<Vector3Int, T1000_BaseTile, T1000_BaseTile>();
        public static readonly SyvadexEvent<Vector3Int, T1000_BaseTile> AddedTile = new SyvadexEvent<Vector3Int, T1000_BaseTile>();
        public static readonly SyvadexEvent<Vector3Int, T1000_BaseTile> RemovedTile = new SyvadexEvent<Vector3Int, T1000_BaseTile>();

        /// <summary>
        /// Tutorial pop-up events carry the pop-up component itself, so listeners act on that exact
        /// instance; the single pop-ups have show and hide pairs, while the sequential variants
        /// have only a show event.
        /// </summary>
        public static readonly SyvadexEvent<P2020_TutorialDoozyPopUp> ShowTutorialPopUp = new SyvadexEvent<P2020_TutorialDoozyPopUp>();
        public static readonly SyvadexEvent<P2020_TutorialDoozyPopUp> HideTutorialPopUp = new SyvadexEvent<P2020_TutorialDoozyPopUp>();
        public static readonly SyvadexEvent<P2030_SequentialTutorialDoozyPopUps> ShowSequentialTutorialPopUp = new SyvadexEvent<P2030_SequentialTutorialDoozyPopUps>();
        public static readonly SyvadexEvent<P5020_TutorialBoxPopUp> ShowMapTutorialPopUp = new SyvadexEvent<P5020_TutorialBoxPopUp>();
        public static readonly SyvadexEvent<P5020_TutorialBoxPopUp> HideMapTutorialPopUp = new SyvadexEvent<P5020_TutorialBoxPopUp>();
        public static readonly SyvadexEvent<P5040_SquentialMapPopUps> ShowSequentialMapTutorialPopUp = new SyvadexEvent<P5040_SquentialMapPopUps>();
        public static readonly SyvadexEvent Stage2Done = new SyvadexEvent();
        /// <summary>
        /// ShowClickHint takes a cell, but HideClickHint takes none, so hiding does not say which
        /// cell.
        /// </summary>
        public static readonly SyvadexEvent<Vector3Int> ShowClickHint = new SyvadexEvent<Vector3Int>();
        public static readonly SyvadexEvent HideClickHint = new SyvadexEvent();
        /// <summary>
        /// ShowScorePopUp adds a bool flag beside the pop-up; HideScorePopUp and ResetScorePopups
        /// do not.
        /// </summary>
        public static readonly SyvadexEvent<P3020_ScoreDescriptionPopUp, bool> ShowScorePopUp = new SyvadexEvent<P3020_ScoreDescriptionPopUp, bool>();
        public static readonly SyvadexEvent<P3020_ScoreDescriptionPopUp> HideScorePopUp = new SyvadexEvent<P3020_ScoreDescriptionPopUp>();
        public static readonly SyvadexEvent ResetScorePopups = new SyvadexEvent();
        #endregion
        #region *LevelObjects* ☆ﾐ(o*･ω･)ﾉ
        public static readonly SyvadexEvent Reset = new SyvadexEvent();
        /// <summary>
        /// These level-object events carry a Vector3 position. The exceptions are OnNewConnection,
        /// which passes the C2010_Connection, and OnNewCommunicationChannel, which adds a bool.
        /// </summary>
        public static readonly SyvadexEvent<Vector3> OnNewEncryptedConnection = new SyvadexEvent<Vector3>();
        public static readonly SyvadexEvent<Vector3> OnNewSuccessfulAuthentication = new SyvadexEvent<Vector3>();
        public static readonly SyvadexEvent<Vector3, bool> OnNewCommunicationChannel = new SyvadexEvent<Vector3, bool>();
        public static readonly SyvadexEvent<C2010_Connection> OnNewConnection = new SyvadexEvent<C2010_Connection>();
        public static readonly SyvadexEvent<Vector3> OnNewSecurityChip = new SyvadexEvent<Vector3>();
        public static readonly SyvadexEvent<Vector3> OnStageComplete = new SyvadexEvent<Vector3>();
        /// <summary>
        /// Increment and decrement come as separate parameterless pairs and carry no amount.
        /// </summary>
        public static readonly SyvadexEvent OnIncrementSecurity = new SyvadexEvent();
        public static readonly SyvadexEvent OnDecrementSecurity = new SyvadexEvent();
        public static readonly SyvadexEvent OnIncrementClimate = new SyvadexEvent();
        public static readonly SyvadexEvent OnDecrementClimate = new SyvadexEvent();
        /// <summary>
        /// The Canvas variants take a Vector3 and the others a Vector2, each followed by an int and
        /// a bool; a raiser must pick the variant matching the coordinate type it holds.
        /// </summary>
        public static readonly SyvadexEvent<Vector3, int, bool> AddScorePointSecurityCanvas = new SyvadexEvent<Vector3, int, bool>();
        public static readonly SyvadexEvent<Vector3, int, bool> AddScorePointClimateCanvas = new SyvadexEvent<Vector3, int, bool>();
        public static readonly SyvadexEvent<Vector2, int, bool> AddScorePointSecurity = new SyvadexEvent<Vector2, int, bool>();
        public static readonly SyvadexEvent<Vector2, int, bool> AddScorePointClimate = new SyvadexEvent<Vector2, int, bool>();
        #endregion
        #region *Objects* ٩(•̮̮̃•̃)۶
        /// <summary>
        /// OnEMTOpen and OnEMTStage6Open pass different tile-instance types, so a listener for both
        /// needs two handlers.
        /// </summary>
        public static readonly SyvadexEvent<T20231_EMTStage1to5TileInstance> OnEMTOpen = new SyvadexEvent<T20231_EMTStage1to5TileInstance>();
        public static readonly SyvadexEvent<T20232_EMTStage6TileInstance> OnEMTStage6Open = new SyvadexEvent<T20232_EMTStage6TileInstance>();
        public static readonly SyvadexEvent EMTAppOpened = new SyvadexEvent();
        public static readonly SyvadexEvent EMTAppClosed = new SyvadexEvent();
        public static readonly SyvadexEvent<T2025_GWATileInstance> OnGWAOpen = new SyvadexEvent<T2025_GWATileInstance>();
        /// <summary>
        /// The Show and Send configuration events carry a C2010_Connection, while the matching Done
        /// events carry a T2020_ObjectTileInstance, so the payload switches from connection to
        /// object along the sequence.
        /// </summary>
        public static readonly SyvadexEvent<C2010_Connection> ShowGWAConfiguration = new SyvadexEvent<C2010_Connection>();
        public static readonly SyvadexEvent<C2010_Connection> SendGWAConfiguration = new SyvadexEvent<C2010_Connection>();
        public static readonly SyvadexEvent<T2020_ObjectTileInstance> SendGWAConfigurationDone = new SyvadexEvent<T2020_ObjectTileInstance>();
        public static readonly SyvadexEvent<C2010_Connection> ShowEMTConfiguration = new SyvadexEvent<C2010_Connection>();
        public static readonly SyvadexEvent<C2010_Connection> SendEMTConfiguration = new SyvadexEvent<C2010_Connection>();
        public static readonly SyvadexEvent<T2020_ObjectTileInstance> SendEMTConfigurationDone = new SyvadexEvent<T2020_ObjectTileInstance>();
        public static readonly SyvadexEvent<T2020_ObjectTileInstance> OnEndConsumerClicked = new SyvadexEvent<T2020_ObjectTileInstance>();
        public static readonly SyvadexEvent<T2020_ObjectTileInstance> OnEndConsumerOpen = new SyvadexEvent<T2020_ObjectTileInstance>();
        public static readonly SyvadexEvent OnEndUserShown = new SyvadexEvent();
        /// <summary>
        /// Passes a System.Action&lt;C2010_Connection&gt; beside the connection, letting the raiser
        /// supply a callback the listener can invoke with that connection; the Vector3Int is an
        /// extra cell argument.
        /// </summary>
        public static readonly SyvadexEvent<C2010_Connection, System.Action<C2010_Connection>, Vector3Int> AnimateConnectionLine = new SyvadexEvent<C2010_Connection, System.Action<C2010_Connection>, Vector3Int>();
        /// <summary>
        /// Same connection and callback as AnimateConnectionLine, but without the cell.
        /// </summary>
        public static readonly SyvadexEvent<C2010_Connection, System.Action<C2010_Connection>> AnimateRemoveConnectionLine = new SyvadexEvent<C2010_Connection, System.Action<C2010_Connection>>();
        public static readonly SyvadexEvent<C2010_Connection> OnConnectionCreated = new SyvadexEvent<C2010_Connection>();
        public static readonly SyvadexEvent OnDemandReadingDone = new SyvadexEvent();
        public static readonly SyvadexEvent OnConnectionsChanged = new SyvadexEvent();
        public static readonly SyvadexEvent<C2010_Connection> OnConnectionRemoved = new SyvadexEvent<C2010_Connection>();
        public static readonly SyvadexEvent<T20231_EMTStage1to5TileInstance> OnNewEMTData = new SyvadexEvent<T20231_EMTStage1to5TileInstance>();

        public static readonly SyvadexEvent<T2022_SMGWTileInstance> OnNewSMGWData = new SyvadexEvent<T2022_SMGWTileInstance>();
        public static readonly SyvadexEvent<T2022_SMGWTileInstance> OnNewSMGWLogData = new SyvadexEvent<T2022_SMGWTileInstance>();
        public static readonly SyvadexEvent OnNewSMGWReadingData = new SyvadexEvent();
        public static readonly SyvadexEvent OnNewSMGWLiveData = new SyvadexEvent();
        /// <summary>
        /// Of the data events, only this one carries a C3065_DayPackageData; the others pass a tile
        /// instance or nothing.
        /// </summary>
        public static readonly SyvadexEvent<C3065_DayPackageData> OnNewEMTOnDemandReadingData = new SyvadexEvent<C3065_DayPackageData>();
        public static readonly SyvadexEvent OnSMGWConfigurated = new SyvadexEvent();
        public static readonly SyvadexEvent OnMeterValueRepaired = new SyvadexEvent();
        #endregion
        #region *Time* ٩(ˊoˋ*)و )
        /// <summary>
        /// One bool serves for both pausing and resuming.
        /// </summary>
        public static readonly SyvadexEvent<bool> PauseTimeSystem = new SyvadexEvent<bool>();
        /// <summary>
        /// Every clock event passes a System.DateTime; NewMinute also passes a float.
        /// </summary>
        public static readonly SyvadexEvent<System.DateTime> NewYear = new SyvadexEvent<System.DateTime>();
        public static readonly SyvadexEvent<System.DateTime> NewMonth = new SyvadexEvent<System.DateTime>();
        public static readonly SyvadexEvent<System.DateTime> NewDay = new SyvadexEvent<System.DateTime>();
        public static readonly SyvadexEvent<System.DateTime> NewDateHour = new SyvadexEvent<System.DateTime>();
        public static readonly SyvadexEvent<System.DateTime> NewTimeHour = new SyvadexEvent<System.DateTime>();
        public static readonly SyvadexEvent<System.DateTime> NewQuarterHour = new SyvadexEvent<System.DateTime>();
        public static readonly SyvadexEvent<System.DateTime, float> NewMinute = new SyvadexEvent<System.DateTime, float>();
        #endregion
        #region *Game* (*･◡･*)
        /// <summary>
        /// Both blink events take the cell, so a listener can track blinking per position.
        /// </summary>
        public static readonly SyvadexEvent<Vector3Int> BlinkTile = new SyvadexEvent<Vector3Int>();
        public static readonly SyvadexEvent<Vector3Int> StopBlinkTile = new SyvadexEvent<Vector3Int>();
        public static readonly SyvadexEvent OnStartEncryption = new SyvadexEvent();
        /// <summary>
        /// OnShowGrid and OnGridShown are separate parameterless events, allowing a request and its
        /// completion to be signalled apart.
        /// </summary>
        public static readonly SyvadexEvent OnShowGrid = new SyvadexEvent();
        public static readonly SyvadexEvent OnGridShown = new SyvadexEvent();
        #endregion


        #region *Gamestages* (*･◡･*)
        /// <summary>
        /// Carries three bools and then two ints, identified only by position, so raisers and
        /// listeners must keep the same order.
        /// </summary>
        public static readonly SyvadexEvent<bool, bool, bool, int, int> OnControlSettingsSendDone = new SyvadexEvent<bool, bool, bool, int, int>();
        public static readonly SyvadexEvent<int> UpdateNoActionTimer = new SyvadexEvent<int>();
        public static readonly SyvadexEvent OnActionRecall = new SyvadexEvent();
        public static readonly SyvadexEvent OnRedispatch = new SyvadexEvent();
        public static readonly SyvadexEvent<TS2012_ActionRecall> OnActionRecallPopUp = new SyvadexEvent<TS2012_ActionRecall>();
        /// <summary>
        /// The three error events pass the C2010_Connection involved, so one handler signature fits
        /// all of them.
        /// </summary>
        public static readonly SyvadexEvent<C2010_Connection> OnNotConfiguredError = new SyvadexEvent<C2010_Connection>();
        public static readonly SyvadexEvent<C2010_Connection> OnWrongConnectionError = new SyvadexEvent<C2010_Connection>();
        public static readonly SyvadexEvent<C2010_Connection> OnWrongNetworkError = new SyvadexEvent<C2010_Connection>();
        public static readonly SyvadexEvent OnCameraChanged = new SyvadexEvent();
        #endregion
    }
}
