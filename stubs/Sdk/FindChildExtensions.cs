// Stand-in for the SDK's GameObject helpers (namespace TJSDK): FindChild looks for a descendant by
// name in the whole subtree (nearest first), inactive ones included. When there is none it falls back to
// Transform.Find, which in the engine stand-in gives a blank child for missing scene content.
using UnityEngine;

namespace TJSDK
{
    public static class FindChildExtensions
    {
        public static GameObject FindChild(this GameObject go, string name)
        {
            Transform found = Search(go.transform, name);
            if (found == null)
            {
                found = go.transform.Find(name);
            }
            return found == null ? null : found.gameObject;
        }

        public static T FindChild<T>(this GameObject go, string name) where T : Component
        {
            GameObject child = go.FindChild(name);
            return child == null ? null : child.GetComponent<T>();
        }

        private static Transform Search(Transform root, string name)
        {
            // Breadth first, so the nearest descendant of that name is found.
            var queue = new System.Collections.Generic.Queue<Transform>();
            queue.Enqueue(root);
            while (queue.Count > 0)
            {
                Transform parent = queue.Dequeue();
                for (int i = 0; i < parent.childCount; i++)
                {
                    Transform child = parent.GetChild(i);
                    if (child.name == name)
                    {
                        return child;
                    }
                    queue.Enqueue(child);
                }
            }
            return null;
        }
    }
}
