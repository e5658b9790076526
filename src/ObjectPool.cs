using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reuses copies of a prefab: GetObject hands out a copy, DestroyObject puts it back after a delay.
/// </summary>
public class ObjectPool : MonoBehaviour
{
    public GameObject prefab;
    public int initialCount = 5;

    private Queue<GameObject> freeObjects = new Queue<GameObject>();

    private void Awake()
    {
        for (int i = 0; i < initialCount; i++)
        {
            GameObject obj = CreateObject();
            obj.SetActive(false);
            freeObjects.Enqueue(obj);
        }
    }

    public GameObject GetObject()
    {
        GameObject obj = null;
        while (obj == null && freeObjects.Count > 0)
        {
            // a pooled object destroyed by someone else is skipped
            obj = freeObjects.Dequeue();
        }
        if (obj == null)
        {
            obj = CreateObject();
        }

        // As the last sibling it draws on top and sits last in any layout.
        obj.transform.SetAsLastSibling();
        obj.SetActive(true);
        return obj;
    }

    /// <summary>
    /// Puts the object back in the pool after delay seconds.
    /// </summary>
    public void DestroyObject(GameObject obj, float delay)
    {
        if (obj == null)
        {
            return;
        }
        if (delay <= 0f)
        {
            ReturnObject(obj);
            return;
        }
        // The coroutine runs on the pool. If the pool is disabled or destroyed first, the object
        // is never returned.
        StartCoroutine(C_ReturnAfter(obj, delay));
    }

    private IEnumerator C_ReturnAfter(GameObject obj, float delay)
    {
        yield return new WaitForSeconds(delay);
        ReturnObject(obj);
    }

    private void ReturnObject(GameObject obj)
    {
        // Returning an object twice would queue it twice and hand it out to two users, so a second
        // return is ignored.
        if (obj == null || freeObjects.Contains(obj))
        {
            return;
        }
        obj.SetActive(false);
        freeObjects.Enqueue(obj);
    }

    private GameObject CreateObject()
    {
        // Without a prefab, an empty GameObject is pooled.
        GameObject obj = prefab != null ? Instantiate(prefab, transform) : new GameObject();
        obj.transform.SetParent(transform, false);
        obj.name = (prefab != null ? prefab.name : "PooledObject") + "_" + transform.childCount;
        return obj;
    }
}
