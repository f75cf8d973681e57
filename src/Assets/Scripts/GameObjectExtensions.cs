using System.Collections.Generic;
using UnityEngine;

public static class GameObjectExtensions
{
    public static void SetLayerRecursively(this GameObject obj, int layer)
    {
        obj.layer = layer;
        foreach (Transform child in obj.transform)
        {
            child.gameObject.SetLayerRecursively(layer);
        }
    }

    public static T GetComponentInParents<T>(this GameObject obj) where T : Component
    {
        for (Transform t = obj.transform.parent; t != null; t = t.parent)
        {
            T component = t.GetComponent<T>();
            if (component != null)
            {
                return component;
            }
        }
        return null;
    }

    public static T GetComponentInParents<T>(this Component component) where T : Component
    {
        return component.gameObject.GetComponentInParents<T>();
    }

    public static T GetOrAddComponent<T>(this GameObject obj) where T : Component
    {
        T component = obj.GetComponent<T>();
        return component != null ? component : obj.AddComponent<T>();
    }

    public static List<T> GetListComponentsInChildren<T>(this Transform transform) where T : Component
    {
        return new List<T>(transform.GetComponentsInChildren<T>());
    }

    public static void DestroyAllChildren(this Transform transform)
    {
        foreach (Transform child in transform)
        {
            Object.Destroy(child.gameObject);
        }
    }

    public static void DestroyAllChildrenImmediate(this Transform transform)
    {
        for (int i = transform.childCount - 1; i >= 0; i--)
        {
            Object.DestroyImmediate(transform.GetChild(i).gameObject);
        }
    }

    public static GameObject[] FindChildrenWithTag(this GameObject obj, string tag)
    {
        List<GameObject> found = new List<GameObject>();
        foreach (Transform t in obj.GetComponentsInChildren<Transform>())
        {
            if (t != obj.transform && t.CompareTag(tag))
            {
                found.Add(t.gameObject);
            }
        }
        return found.ToArray();
    }

    public static Transform SearchContains(this Transform transform, string text)
    {
        foreach (Transform child in transform)
        {
            if (child.name.ToLower().Contains(text.ToLower()))
            {
                return child;
            }
            Transform found = child.SearchContains(text);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }
}
