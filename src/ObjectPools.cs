/*
 * Keeps one shared pool, keyed by template, of spare objects for reuse. SwpanObject2 hands out a
 * spare object or makes a new one and remembers its template. IEDestory, run as a coroutine, hides
 * the object after a delay and returns it to that template's list. A reused object comes back
 * still inactive. DestoryAllReal destroys every object ever made and forgets both maps.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 物体池: 回收的物体隐藏起来, 同一个预制体再次生成时重复使用
/// </summary>
public class ObjectPools
{
    private static ObjectPools instance;
    //每个预制体空闲的物体
    private Dictionary<GameObject, List<GameObject>> pools = new Dictionary<GameObject, List<GameObject>>();
    //每个生成的物体对应的预制体
    private Dictionary<GameObject, GameObject> prefabOfObject = new Dictionary<GameObject, GameObject>();

    public static ObjectPools GetInstance()
    {
        if (instance == null)
        {
            instance = new ObjectPools();
        }
        return instance;
    }

    /// <summary>
    /// 取出一个空闲的物体, 没有就生成一个
    /// </summary>
    public GameObject SwpanObject2(GameObject prefab, Vector3 pos, Quaternion rot)
    {
        List<GameObject> pool;
        if (!pools.TryGetValue(prefab, out pool))
        {
            pool = new List<GameObject>();
            pools.Add(prefab, pool);
        }
        // Entries destroyed elsewhere compare equal to null under Unity's rules and are dropped
        // before one is picked.
        pool.RemoveAll(go => go == null);

        GameObject obj;
        if (pool.Count > 0)
        {
            // The object that waited longest is taken first, because returned objects are appended
            // at the end.
            obj = pool[0];
            pool.RemoveAt(0);
        }
        else
        {
            obj = Object.Instantiate(prefab);
            // Only new copies are recorded. Each Instantiate gives a new object, so the key never
            // repeats.
            prefabOfObject.Add(obj, prefab);
        }
        obj.transform.position = pos;
        obj.transform.rotation = rot;
        return obj;
    }

    /// <summary>
    /// 延时回收到池中
    /// </summary>
    public IEnumerator IEDestory(GameObject go, float delay)
    {
        yield return new WaitForSeconds(delay);
        go.SetActive(false);
        // An object that SwpanObject2 did not make, or one made before DestoryAllReal, has no
        // entry here, and the lookup throws KeyNotFoundException.
        pools[prefabOfObject[go]].Add(go);
    }

    /// <summary>
    /// 销毁池中所有物体
    /// </summary>
    public void DestoryAllReal()
    {
        // This includes objects still in use, not only the idle ones.
        foreach (GameObject go in prefabOfObject.Keys)
        {
            Object.Destroy(go);
        }
        pools.Clear();
        prefabOfObject.Clear();
    }
}
