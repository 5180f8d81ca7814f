/*
 * Runs one tutorial stage: while enabled it listens for new connections and redispatch events.
 * Once the EMT tile under emtPosition reports its endpoints connected, it focuses that spot and
 * shows an explanation popup, whose hiding opens the task popup. A redispatch closes both and
 * shows the win popup, whose hiding opens the restart popup.
 */
using UnityEngine;
using BRIRENIX;

public class ST1040_Stage6 : MonoBehaviour
{
    public Transform emtPosition;
    public P2020_TutorialDoozyPopUp redispatchPopUp;
    public P2020_TutorialDoozyPopUp redispatchAufgabePopUp;
    public UI2010_Restart successPopUp;
    public P2020_TutorialDoozyPopUp WinPopUp;

    private void OnEnable()
    {
        E1010_Events.OnConnectionCreated.Register(Check);
        E1010_Events.OnRedispatch.Register(OnRedispatch);
    }

    private void OnDisable()
    {
        E1010_Events.OnConnectionCreated.Unregister(Check);
        E1010_Events.OnRedispatch.Unregister(OnRedispatch);
    }

    public void Check(C2010_Connection _connection)
    {
        // The world position is converted to a tilemap cell so the object instance at that cell
        // can be looked up.
        var pos = M2010_TilemapKeeper.GetPositionTilemap().WorldToCell(emtPosition.position);
        if(M1010_ObjectTileInstances.instance.GetObjectInstance(pos) is T20232_EMTStage6TileInstance emt)
        {
            if (emt.CheckIfEndpointsConnected() && !redispatchPopUp.hasShownPopUp)
            {
                E1010_Events.OnOpenObjectAtWorldSpace.Invoke(emtPosition.position);
                redispatchPopUp.Show();
                // ShowRedispatch is registered after Show, so the task popup waits until this
                // popup is hidden.
                redispatchPopUp.onHidePopUp.Register(ShowRedispatch);
            }
        }
    }

    private void ShowRedispatch()
    {
        redispatchAufgabePopUp.Show();
    }

    private void OnRedispatch()
    {
        // Removing ShowRedispatch before Hide keeps this hide from reopening the task popup.
        redispatchPopUp.onHidePopUp.Unregister(ShowRedispatch);
        redispatchPopUp.Hide();
        redispatchAufgabePopUp.Hide();
        if (WinPopUp.hasShownPopUp) return;
        WinPopUp.Show();
        // The handler repeats the cleanup before opening the restart popup.
        WinPopUp.onHidePopUp.Register(()=> {
        redispatchPopUp.onHidePopUp.Unregister(ShowRedispatch);
        redispatchPopUp.Hide();
        redispatchAufgabePopUp.Hide();
        successPopUp.ShowRestartPopUp();
        });
    }
}
