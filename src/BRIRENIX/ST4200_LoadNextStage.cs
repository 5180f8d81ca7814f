/*
 * Raises the global OnLoadNextStage event through a single public method.
 */
#region NameSpaces

using UnityEngine;

#endregion

namespace BRIRENIX
{
    public class ST4200_LoadNextStage : MonoBehaviour
    {
        public void LoadNextStage()
        {
            E1010_Events.OnLoadNextStage.Invoke();
        }
    }
}
