/*
 * A plain snapshot of an action recall's settings. The recall popup manager keeps it and passes it
 * to each popup it spawns.
 */
using Syvadex.i18n;
using UnityEngine;
using UnityEngine.UI;

namespace BRIRENIX
{
    public class T1012_ActionRecallData
    {
        public AppWindow ActionRecallPopUp;

        public SyvadexI18nText txtDescription;

        public string section;

        public string line;

        public Image ctnTutorialWindow;

        public Color Foreground;

        public Image imgBackground;

        public Color Background;

        /// <summary>
        /// Maps the window to the fixed cell held by TS2012_ActionRecall. None or any other value
        /// throws NotImplementedException, so callers check for None first.
        /// </summary>
        public Vector3Int Pos
        {
            get
            {
                switch (ActionRecallPopUp)
                {
                    case AppWindow.GWA:
                        return TS2012_ActionRecall.GWA;
                    case AppWindow.EMT:
                        return TS2012_ActionRecall.EMT;
                    case AppWindow.LV:
                        return TS2012_ActionRecall.LV;
                    default:
                        throw new System.NotImplementedException();
                }

            }
        }
    }
}
