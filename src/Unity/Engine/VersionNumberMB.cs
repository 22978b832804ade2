/*
 * Declares an empty MonoBehaviour with no fields or methods.
 */
using UnityEngine;

namespace Braravex.Unity.Engine
{
    public class VersionNumberMB : MonoBehaviour
    {
        
    }
}
