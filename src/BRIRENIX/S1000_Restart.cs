/*
 * Raises the global OnRestart event through a single public method.
 */
#region NameSpaces

using UnityEngine;

#endregion

namespace BRIRENIX
{
    public class S1000_Restart : MonoBehaviour
    {
        public void Restart()
        {
            E1010_Events.OnRestart.Invoke();
        }
    }
}
