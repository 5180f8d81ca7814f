/*
 * Empty MonoBehaviour with no fields or behaviour of its own.
 */
using UnityEngine;

namespace BRIRENIX
{
    public class A1020_SafetyFeedbackAnimation : MonoBehaviour
    {
    }
}
