/*
 * Marks an action recall source. When enabled, it captures the description's section and line and
 * the two image colours, then announces itself with OnActionRecallPopUp. The popup manager stores
 * a snapshot from GetData, and any recall popup already on screen destroys itself on the same
 * event. Pos maps the window to one of three fixed tilemap cells.
 */
using Syvadex.i18n;
using UnityEngine;
using UnityEngine.UI;

namespace BRIRENIX
{
    public class TS2012_ActionRecall
        : MonoBehaviour
    {
        /// <summary>
        /// These cells are shared static fields that T1012_ActionRecallData.Pos also reads.
        /// </summary>
        public static Vector3Int GWA = new Vector3Int(0, 71, 0);
        public static Vector3Int EMT = new Vector3Int(6, 72, 0);
        public static Vector3Int LV = new Vector3Int(7, 52, 0);

        public AppWindow ActionRecallPopUp;

        public SyvadexI18nText txtDescription;

        [HideInInspector]
        public string section;

        [HideInInspector]
        public string line;

        public Image ctnTutorialWindow;

        [HideInInspector]
        public Color Foreground;

        public Image imgBackground;

        [HideInInspector]
        public Color Background;

        [HideInInspector]
        public bool IsHidden;

        private void OnEnable()
        {
            // Values are captured before the event is raised, so listeners that take a snapshot
            // already get this component's values.
            section = txtDescription.section;
            line = txtDescription.line;

            Foreground = ctnTutorialWindow.color;
            Background = imgBackground.color;

            E1010_Events.OnActionRecallPopUp.Invoke(this);
        }

        private void OnDisable()
        {
            IsHidden = true;
        }

        public Vector3Int Pos
        {
            get
            {
                switch (ActionRecallPopUp)
                {
                    case AppWindow.GWA:
                        return GWA;
                    case AppWindow.EMT:
                        return EMT;
                    case AppWindow.LV:
                        return LV;
                    default:
                        throw new System.NotImplementedException();
                }

            }
        }

        /// <summary>
        /// The snapshot copies the colours and strings but refers to the same text and image
        /// components.
        /// </summary>
        public T1012_ActionRecallData GetData()
        {
            return new T1012_ActionRecallData
                {
                    ActionRecallPopUp = ActionRecallPopUp,
                    txtDescription = txtDescription,
                    section = section,
                    line = line,
                    ctnTutorialWindow = ctnTutorialWindow,
                    Foreground = Foreground,
                    imgBackground = imgBackground,
                    Background = Background
                };
        }
    }
}
