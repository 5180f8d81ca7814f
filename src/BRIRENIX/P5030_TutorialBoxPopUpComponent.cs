/*
 * Fills and controls one instantiated tutorial box. FillPopUp copies the box data into the label,
 * icon, text, type-specific element groups, colour setters and orientator, and keeps the data as
 * currentPopUp. A stage-done event closes the box through currentPopUp.Hide, as does being
 * disabled with HideOnDisable set, so the manager destroys the instance. The invisible and visible
 * events only change the canvas group's alpha and leave the box in place.
 */
using Syvadex.i18n;
using Syvadex.UI;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace BRIRENIX
{
    public class P5030_TutorialBoxPopUpComponent
        : MonoBehaviour
    {
        public List<UISetColorOfGraphicElement> MainColorSetters = new List<UISetColorOfGraphicElement>();
        public List<UISetColorOfGraphicElement> BGColorSetters = new List<UISetColorOfGraphicElement>();

        public SyvadexI18nText i18n_label;
        public Image icon;
        public SyvadexI18nText i18n_text;
        public GameObject infoElements;
        public GameObject taskElements;
        public GameObject descriptionElements;
        public GameObject errorElements;
        public P5020_TutorialBoxPopUp currentPopUp;
        public P1021_TextBoxOrientator orientator;
        public bool HideOnDisable;
        public TUT2030_ClickHintDisplayUI clickHint;

        public CanvasGroup canvasGroup;

        private void OnEnable()
        {
            E1010_Events.OnStageDone.Register(ClosePopUp);
            E1010_Events.MakeAllWindowsInvisible.Register(BecomeInvisible);
            E1010_Events.MakeWindowsVisibleAgain.Register(BecomeVisible);
        }
        private void OnDisable()
        {
            E1010_Events.MakeAllWindowsInvisible.Unregister(BecomeInvisible);
            E1010_Events.MakeWindowsVisibleAgain.Unregister(BecomeVisible);
            E1010_Events.OnStageDone.Unregister(ClosePopUp);

            // When the manager destroys the instance, this closes again, but the popup's isShowing
            // flag is already false, so the second Hide does nothing.
            if (HideOnDisable)
                ClosePopUp();
        }

        public void BecomeInvisible()
        {
            // Alpha zero hides the box visually without disabling it, so OnDisable and its close
            // are not triggered.
            canvasGroup.alpha = 0;
        }

        public void BecomeVisible()
        {
            canvasGroup.alpha = 1;
        }

        public void FillPopUp(P5020_TutorialBoxPopUp _popUp)
        {
            currentPopUp = _popUp;

            // A label set on the popup wins. Otherwise the header comes from popUpType: Task, for
            // example, gives the taskHeader line of the popUps section. Any other type leaves the
            // label unchanged.
            SyvadexI18nReference i18nLabel = _popUp.GetLabelReference();
            if (i18nLabel != null)
                i18n_label.SetSectionAndLine(i18nLabel);
            else
            {
                switch (currentPopUp.popUpType)
                {
                    case P5010_PopUpType.Info:
                        i18n_label.SetSectionAndLine("popUps", "informationHeader");
                        break;
                    case P5010_PopUpType.Task:
                        i18n_label.SetSectionAndLine("popUps", "taskHeader");
                        break;
                    case P5010_PopUpType.Description:
                        i18n_label.SetSectionAndLine("popUps", "descriptionHeader");
                        break;
                    case P5010_PopUpType.Error:
                        i18n_label.SetSectionAndLine("popUps", "errorHeader");
                        break;
                }
            }

            // Without a sprite the icon object is switched off and iconColor is not used.
            if (_popUp.iconSprite == null)
            {
                icon.gameObject.SetActive(false);
            }
            else
            {
                icon.sprite = _popUp.iconSprite;
                icon.color = _popUp.iconColor;
                icon.gameObject.SetActive(true);
            }

            SyvadexI18nReference i18nText = _popUp.GetTextReference();
            // An unset text reference leaves the text component unchanged.
            if (i18nText != null)
                i18n_text.SetSectionAndLine(i18nText);

            // For the four known types exactly one of these groups is active; any other type
            // leaves all four off.
            infoElements.SetActive(_popUp.popUpType == P5010_PopUpType.Info);
            taskElements.SetActive(_popUp.popUpType == P5010_PopUpType.Task);
            descriptionElements.SetActive(_popUp.popUpType == P5010_PopUpType.Description);
            errorElements.SetActive(_popUp.popUpType == P5010_PopUpType.Error);

            if (_popUp.mainColor != null)
                SetColors(MainColorSetters, _popUp.mainColor);

            if (_popUp.bgColor != null)
                SetColors(BGColorSetters, _popUp.bgColor);

            if (orientator != null)
            {
                // None counts as "not set" here, so only a chosen preference or force is passed
                // to the orientator.
                if (_popUp.preferredOrientation != P1021_Orientation.None)
                {
                    orientator.PreferOrientation(_popUp.preferredOrientation);
                }
                if (_popUp.forceOrientation != P1021_Orientation.None)
                {
                    orientator.ForceOrientation(_popUp.forceOrientation);
                }
            }

            // clickHint must be assigned whenever a popup asks for the hand guide.
            if (_popUp.showHandGuide)
            {
                clickHint.StartCountDown();
            }
        }

        /// <summary>
        /// Every setter in the list gets the same colour; an empty list does nothing.
        /// </summary>
        private void SetColors(List<UISetColorOfGraphicElement> _setters, Blueprint_Color _color)
        {
            foreach (UISetColorOfGraphicElement setter in _setters)
            {
                setter.Color = _color;
            }
        }

        public void ClosePopUp()
        {
            currentPopUp.Hide();
        }
    }
}
