/*
 * Ties the analytics session to this component's lifetime: it starts in Start and ends when the
 * object is destroyed.
 */
using UnityEngine;

//初始化监控策略脚本
public class DataLogScript : MonoBehaviour
{
    void Start()
    {
        DataLog.StartLog();
    }

    public virtual void OnDestroy()
    {
        DataLog.StopLog();
    }
}
