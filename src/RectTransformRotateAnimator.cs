using UnityEngine;

namespace Braravex
{
    /// <summary>
    /// Class allows to set a constant rotation speed for a 
    /// game object containing a rectTransform.
    /// </summary>
    public class RectTransformRotateAnimator : MonoBehaviour
    {
        [SerializeField]
        private float speed;
        void Update()
        {
            // Speed is in degrees per second around z, driven by Time.deltaTime rather than
            // CustomTime.
            transform.Rotate (0, 0, speed * Time.deltaTime);
        }
    }
}
