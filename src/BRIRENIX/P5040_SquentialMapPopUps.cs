/*
 * A sequence of map tutorial boxes that sends its show request as an event for the tutorial box
 * manager.
 */
using Syvadex.i18n;
using Syvadex.PopUps;
using Syvadex.UI;
using System.Linq;
using UnityEngine;

namespace BRIRENIX
{
    [System.Serializable]
    public class P5040_SquentialMapPopUps
        : ASyvadexSequentialPopUps<P5021_TutorialMapPopUp>
    {
        /// <summary>
        /// popUps.First() throws on an empty list, so the sequence needs at least one popup.
        /// </summary>
        public void ShowAt(Vector3Int _position)
        {
            popUps.First().popUpPosition = _position;
            Show();
        }

        public override void SendShowEvent()
        {
            E1010_Events.ShowSequentialMapTutorialPopUp.Invoke(this);
        }
    }
}
