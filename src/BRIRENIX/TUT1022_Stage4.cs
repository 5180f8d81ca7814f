/*
 * Stage tutorial that shows its pop-up and opens ObjectToOpen when a level starts. Any new
 * connection hides the pop-up again.
 */
using UnityEngine;

namespace BRIRENIX
{
    public class TUT1022_Stage4 : TUT1020_TutorialPopUpOpener
    {
        public Transform ObjectToOpen;

        private void OnEnable()
        {
            // Both CheckConnection and HidePopUp are registered for new connections, so every new
            // connection hides the pop-up. CheckConnection covers the SMGW–GWA case for subclasses
            // that override it.
            E1010_Events.OnNewConnection.Register(CheckConnection);
            E1010_Events.OnNewConnection.Register(HidePopUp);
            E1010_Events.OnLevelStart.Register(ShowPopUp);   
        }

        private void OnDisable()
        {
           
            E1010_Events.OnNewConnection.Unregister(CheckConnection);
            E1010_Events.OnNewConnection.Unregister(HidePopUp);
            E1010_Events.OnLevelStart.Unregister(ShowPopUp);
        }

        /// <summary>
        /// Opens ObjectToOpen as well as showing the pop-up; ObjectToOpen must be assigned or this
        /// throws.
        /// </summary>
        public override void ShowPopUp()
        {
            base.ShowPopUp();
            E1010_Events.OnOpenObjectAtWorldSpace.Invoke(ObjectToOpen.position);
        }

        protected virtual void CheckConnection(C2010_Connection _connection)
        {
            if (_connection.IsConnectionOfTypes(typeof(T1022_SMGWTile), typeof(T1025_GWATile)))
            {
                HidePopUp();
            }
        }

        /// <summary>
        /// Overload matching the new-connection event signature.
        /// </summary>
        public void HidePopUp(C2010_Connection _connection)
        {
            HidePopUp();
        }
    }
}
