/*
 * Data for one tutorial box. Showing and hiding raise events that the box manager turns into a
 * created or destroyed instance. Virtual hooks let subclasses choose the position, parent and
 * prefab.
 */
using Syvadex.i18n;
using Syvadex.PopUps;
using Syvadex.UI;
using UnityEngine;

namespace BRIRENIX
{
    public class P5020_TutorialBoxPopUp
        : ASyvadexPopUp
    {
        public Sprite iconSprite;
        public Color iconColor;
        public SyvadexI18nReference i18n_label;
        public SyvadexI18nReference i18n_text;
        public P5010_PopUpType popUpType;
        [HideInInspector]
        public GameObject instance;
        public Blueprint_Color mainColor;
        public Blueprint_Color bgColor;
        public bool hasActionRecall;
        public P1021_Orientation forceOrientation;
        public P1021_Orientation preferredOrientation;
        public bool isShowing = false;
        public bool showHandGuide;
        public override void Show()
        {
            if (!CanShow())
                return;

            OpenPopUp();
        }

        /// <summary>
        /// A box whose text reference is not set is never opened.
        /// </summary>
        public bool CanShow()
        {
            return i18n_text.IsSet();
        }

        protected void OpenPopUp()
        {
            E1010_Events.ShowMapTutorialPopUp.Invoke(this);
        }

        public override void Hide()
        {
            // The isShowing guard makes a second Hide do nothing. One such call is the close from
            // the instance's own OnDisable after the manager destroys it.
            if (isShowing)
            {
                isShowing = false;
                E1010_Events.HideMapTutorialPopUp.Invoke(this);
                hasHiddenPopUp = true;
                onHidePopUp.Invoke();
            }
        }

        /// <summary>
        /// The defaults give the world origin, no parent and no prefab. The manager replaces the
        /// null parent with its own transform and the null prefab with its default prefab.
        /// </summary>
        public virtual Vector3 GetWorldPosition()
        {
            return Vector3.zero;
        }

        public virtual void SetInstance(GameObject _popUpInstance)
        {
            instance = _popUpInstance;
        }

        public virtual Transform GetParent()
        {
            return null;
        }

        public virtual GameObject GetPrefab()
        {
            return null;
        }

        public SyvadexI18nReference GetTextReference()
        {
            if (i18n_text.IsSet())
                return i18n_text;
            return null;
        }

        /// <summary>
        /// Returns null rather than an unset reference, so the component falls back to a header
        /// chosen by popup type.
        /// </summary>
        public SyvadexI18nReference GetLabelReference()
        {
            if (i18n_label.IsSet())
                return i18n_label;
            return null;
        }
    }
}
