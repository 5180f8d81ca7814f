/*
 * An empty MonoBehaviour subclass that adds nothing of its own.
 */
using UnityEngine;

namespace BRIRENIX
{
    public class MonoBehaviourHelper : MonoBehaviour
    {
    }
}
