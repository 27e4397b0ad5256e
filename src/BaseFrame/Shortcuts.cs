/*
 * Helpers that create GameObjects under a parent, placed at the parent's local origin.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace BaseFrame
{
    public static class Shortcuts
    {
        public static GameObject Instantiate(GameObject origial, Transform parent, [CanBeNull] string name = null)
        {
            // The copy falls back to the original's name when none is given. Position and scale
            // are reset after parenting, giving unit scale at the parent's origin. Rotation is
            // left as is.
            var obj = Object.Instantiate(origial);
            obj.name = name ?? origial.name;
            obj.transform.SetParent(parent);
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = Vector3.one;
            return obj;
        }

        public static GameObject NewGameObject(Transform parent, string name)
        {
            // Only the local position is reset here, not scale.
            var obj = new GameObject(name);
            obj.transform.SetParent(parent);
            obj.transform.localPosition = Vector3.zero;
            return obj;
        }
    }
}
