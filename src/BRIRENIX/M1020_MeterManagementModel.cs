/*
 * An empty MonoBehaviour that declares no fields or methods.
 */
using UnityEngine;

namespace BRIRENIX
{
    public class M1020_MeterManagementModel : MonoBehaviour
    {
    }
}
