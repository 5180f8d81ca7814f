/*
 * Base for pop-up components that fill their contents from a tile instance; each concrete subclass
 * implements FillPopUp.
 */
using UnityEngine;

namespace BRIRENIX
{
    public abstract class P1010_APopUpFiller : MonoBehaviour
    {
        public abstract void FillPopUp(T2000_BaseTileInstance tileInstance);
    }
}
