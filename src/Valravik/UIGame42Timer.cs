/*
 * Defines an empty Unity component type with no fields or behaviour.
 */
namespace Valravik
{
    using UnityEngine;

    public class UIGame42Timer : MonoBehaviour
    {
    }
}
