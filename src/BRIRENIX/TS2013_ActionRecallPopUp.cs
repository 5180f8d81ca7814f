/*
 * A spawned action recall popup at a tilemap cell. Initialize applies a snapshot's text line and
 * colours and stores its cell. The popup destroys itself when its own cell is clicked, when
 * another recall or recall source is announced, or when a connection is made.
 */
using Syvadex.i18n;
using UnityEngine;
using UnityEngine.Tilemaps;
using UnityEngine.UI;

namespace BRIRENIX
{
    public class TS2013_ActionRecallPopUp
        : MonoBehaviour
    {
        public SyvadexI18nText Description;

        public Image[] Foregrounds;

        public Image[] Backgrounds;

        private Vector3Int pos;

        private void OnEnable()
        {
            E1010_Events.OnPopUpTileClicked.Register(OnObjectTileClicked);
            E1010_Events.OnActionRecall.Register(Disappear);
            E1010_Events.OnActionRecallPopUp.Register(Disappear);
            E1010_Events.OnNewConnection.Register(Disappear);
            E1010_Events.OnConnectionCreated.Register(Disappear);
        }

        private void OnDisable()
        {
            E1010_Events.OnPopUpTileClicked.Unregister(OnObjectTileClicked);
            E1010_Events.OnActionRecall.Unregister(Disappear);
            E1010_Events.OnActionRecallPopUp.Unregister(Disappear);
            E1010_Events.OnNewConnection.Unregister(Disappear);
            E1010_Events.OnConnectionCreated.Unregister(Disappear);
        }

        /// <summary>
        /// For None nothing is applied and pos keeps its default zero cell. Checking for None first
        /// also keeps the Pos getter from throwing.
        /// </summary>
        public void Initialize(T1012_ActionRecallData actionRecall)
        {
            if (actionRecall.ActionRecallPopUp != AppWindow.None)
            {
                Description.SetSectionAndLine(actionRecall.section, actionRecall.line);

                foreach (Image Foreground in Foregrounds)
                {
                    Foreground.color = actionRecall.Foreground;
                }

                foreach (Image Background in Backgrounds)
                {
                    Background.color = actionRecall.Background;
                }

                pos = actionRecall.Pos;
            }
        }

        /// <summary>
        /// Only a click on the stored cell closes this popup; the tile and the tilemap are not
        /// checked.
        /// </summary>
        private void OnObjectTileClicked(T1001_PopUpTile tile, Vector3Int pos, Tilemap map)
        {
            if (this.pos == pos)
                Disappear();
        }

        private void Disappear()
        {
            Destroy(gameObject);
        }
        /// <summary>
        /// These overloads only adapt the event signatures, so every listed event ends in the same
        /// Destroy.
        /// </summary>
        private void Disappear(C2010_Connection connection)
        {
            Disappear();
        }
        private void Disappear(TS2012_ActionRecall actionRecall)
        {
            Disappear();
        }
    }
}
