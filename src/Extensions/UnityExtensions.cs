using UnityEngine;

namespace Braravex.Extensions
{
    public static class UnityExtensions
    {
        /// <summary>
        /// The first T on the transform or below it, inactive objects included, whose object is
        /// called name; any object when name is null.
        /// </summary>
        public static T FindComponent<T>(this Transform transform, string name = null) where T : Component
        {
            foreach (var component in transform.GetComponentsInChildren<T>(true))
            {
                if (name == null || component.gameObject.name == name) return component;
            }
            return null;
        }

        /// <summary>
        /// Makes the rect fill its anchors.
        /// </summary>
        public static void StretchToAnchoredPosition(this RectTransform rectTransform)
        {
            rectTransform.offsetMin = Vector2.zero;
            rectTransform.offsetMax = Vector2.zero;
        }
    }
}
