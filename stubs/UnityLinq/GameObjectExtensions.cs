// Stand-in for LINQ to GameObject (Unity.Linq): traversal of a game object's children.
using System.Collections.Generic;
using UnityEngine;

namespace Unity.Linq
{
    public static class GameObjectExtensions
    {
        /// <summary>The direct children, in sibling order.</summary>
        public static IEnumerable<GameObject> Children(this GameObject origin)
        {
            var parent = origin.transform;
            for (var i = 0; i < parent.childCount; i++)
            {
                yield return parent.GetChild(i).gameObject;
            }
        }
    }
}
