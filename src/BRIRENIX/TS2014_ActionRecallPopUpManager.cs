/*
 * Keeps the snapshot from the latest enabled action recall source. On an action recall event it
 * spawns a recall popup at that source's cell, under this object.
 */
using UnityEngine;

namespace BRIRENIX
{
    public class TS2014_ActionRecallPopUpManager
        : MonoBehaviour
    {
        public GameObject ActionRecallPopUp;

        private T1012_ActionRecallData actionRecall;

        private void OnEnable()
        {
            E1010_Events.OnActionRecallPopUp.Register(SetActionRecallPopUp);
            E1010_Events.OnActionRecall.Register(ActionRecall);
        }
        private void OnDisable()
        {
            E1010_Events.OnActionRecallPopUp.Unregister(SetActionRecallPopUp);
            E1010_Events.OnActionRecall.Unregister(ActionRecall);
        }

        private void SetActionRecallPopUp(TS2012_ActionRecall actionRecall)
        {
            this.actionRecall = actionRecall.GetData();
        }

        public void ActionRecall()
        {
            // Nothing spawns before any source has been announced, or when its window is None. The
            // world position comes from the position tilemap's cell; EMT, for example, gives cell
            // (6, 72, 0).
            if (actionRecall != null && actionRecall.ActionRecallPopUp != AppWindow.None)
            {
                var worldPosition = M2010_TilemapKeeper.GetPositionTilemap().CellToWorld(actionRecall.Pos);
                GameObject popUp = Instantiate(ActionRecallPopUp, worldPosition, Quaternion.identity, transform);
                popUp.GetComponent<TS2013_ActionRecallPopUp>()?.Initialize(actionRecall);
            }
        }
    }
}
