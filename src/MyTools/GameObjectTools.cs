/*
 * Static helpers that walk a GameObject's transform hierarchy to find a descendant by name or tag,
 * set a layer on a whole subtree, or gather components from direct children only.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MyTools
{
    public class GameObjectTools
    {                              
    	/// <summary>
        /// 搜索子物体组件-GameObject版
        /// </summary> 
        public static GameObject FindChildWithName(GameObject fromGameObject, string withName)
        {
            // Includes inactive objects and the starting object itself; the first match in array
            // order wins, and null means nothing matched.
            Transform[] ts = fromGameObject.transform.GetComponentsInChildren<Transform>(true);
            foreach (Transform t in ts)
            {
                if (t.gameObject.name == withName)
                    return t.gameObject;
            }
            return null;
        }

        /// <summary>
        /// 搜索子物体标签
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="tag"></param>
        /// <returns></returns>
        public static GameObject FindChildWithTag(Transform parent, string tag)
        {
            Transform[] trans = parent.GetComponentsInChildren<Transform>(true);
            foreach (Transform t in trans)
            {
                // The parent itself is also tested, so it is returned when its own tag matches.
                if (t.gameObject.tag == tag)
                    return t.gameObject;
            }
            return null;
        }

        /// <summary>
        /// 设置Gameobject的层级
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="layer"></param>
        public static void SetLayerRecursive(Transform parent, int layer)
        {
            parent.gameObject.layer = layer;
            // Iterating a Transform yields its direct children, and the recursion carries the
            // layer down every level.
            foreach (Transform child in parent)
                SetLayerRecursive(child, layer);
        }
        
        /// <summary>
        /// 返回指定物体的直接子物体中的所有组件
        /// </summary>
        /// <param name="gameObject"></param>
        /// <returns></returns>
        public static List<T> GetComponentsInDirectChildren<T>(GameObject gameObject) where T : Component
        {
            int count = gameObject.transform.childCount;
            List<T> list = new List<T>();
            for (int i = 0; i < count; i++)
            {
                // Only the first T on each direct child is taken, and children without one are
                // skipped, so the list may be empty.
                T _component = gameObject.transform.GetChild(i).GetComponent<T>();
                if (_component != null)
                    list.Add(_component);
            }
            return list;
        }

    }

}
