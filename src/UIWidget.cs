/*
 * Wraps the RectTransform of a UI instance. The constructors chain from a resource path through
 * ResourceManager to a prefab, instantiate it and keep the instance's RectTransform as the root.
 * Show, Hide, IsActive and Destroy act on the root's GameObject, and Reset is an empty hook.
 */
using Braravex.Engine;
using UnityEngine;

namespace Braravex
{
    public class UIWidget
    {

        public UIWidget(string rootPrefabPath) : this(ResourceManager.Self.Get<GameObject>(rootPrefabPath)) { }
        public UIWidget(GameObject rootPrefab) : this(Object.Instantiate(rootPrefab).GetComponent<RectTransform>()){}

        public UIWidget(RectTransform rootInstance)
        {
            root = rootInstance;

        }

        public void SetParent(RectTransform parent, bool worldPositionStays = true)
        {
            root.SetParent(parent,worldPositionStays);
        }

        public virtual bool IsActive
        {
            // Reads activeSelf, the object's own flag, which stays true even while a parent is
            // inactive.
            get { return Root.gameObject.activeSelf;  }
        }

        protected RectTransform Root
        {
            get { return root; }
        }

        private readonly RectTransform root;

        public virtual void Show()
        {
            Root.gameObject.SetActive(true);
        }
        public virtual void Hide()
        {
            Root.gameObject.SetActive(false);
        }

        public virtual void Reset()
        {
            //override me
        }

        public virtual void Destroy()
        {
            Object.Destroy(Root.gameObject);
        }
    }
}
