/*
 * Scene-tree search helpers: a depth-first lookup of a descendant by exact name, and
 * GetComponentInChildren overloads that can also reach inactive objects. Those overloads use
 * either Unity's array-returning search or a recursive walk that allocates no array.
 */
using UnityEngine;

public static class Extensions {
    public static Transform FindInChilds(this Transform target, string name) {
        // The node itself is tested before its children, so target can match itself, and the first
        // match in child order wins.
        if (target.name == name) return target;
        for (int i = 0; i < target.childCount; ++i) {
            Transform result = target.GetChild(i).FindInChilds(name);
            if (result != null) { return result; }
        }
        return null;
    }
    // As FindInChilds, by tag.
    public static Transform FindTagInChilds(this Transform target, string tag) {
        if (target.tag == tag) return target;
        for (int i = 0; i < target.childCount; ++i) {
            Transform result = target.GetChild(i).FindTagInChilds(tag);
            if (result != null) { return result; }
        }
        return null;
    }
    public static T GetComponentInChildren<T>(this GameObject o, bool searchInactive, bool avoidGC = false) where T : Component {
        return o.transform.GetComponentInChildren<T>(searchInactive, avoidGC);
    }
    public static T GetComponentInChildren<T>(this Component c, bool searchInactive, bool avoidGC = false) where T : Component {
        return c.transform.GetComponentInChildren<T>(searchInactive, avoidGC);
    }
    public static T GetComponentInChildren<T>(this Transform t, bool searchInactive, bool avoidGC = false) where T : Component {
        if (!searchInactive) return t.GetComponentInChildren<T>();
        // Unity allocates a new array on every call; only its first element is used.
        if (!avoidGC) { T[] trackeds = t.GetComponentsInChildren<T>(true); return trackeds.Length > 0 ? trackeds[0] : null; }
        // The walk tests this transform, then each child's subtree in order, stopping at the first
        // hit.
        T tracked = t.GetComponent<T>();
        if (tracked == null) {
            for (int i = 0; i < t.childCount; ++i) {
                tracked = t.GetChild(i).GetComponentInChildren<T>(searchInactive, avoidGC);
                if (tracked != null) break;
            }
        }
        return tracked;
    }
    // A search text that searches for nothing: empty or blanks only.
    public static bool IsBlank(this string s) {
        return s.Trim().Length == 0;
    }
    // True for a collection with no elements.
    public static bool CaseInsensitiveEmpty<T>(this System.Collections.Generic.ICollection<T> c) {
        return c.Count == 0;
    }
    public static bool IsEmpty<T>(this System.Collections.Generic.ICollection<T> c) {
        return c.Count == 0;
    }
}
