/*
 * Plays a one-shot collect effect: it spawns coinCount copies of the coin or diamond prefab under
 * this object and scatters them. It then flies them to an end point, destroys them, calls the
 * optional callback and destroys its own GameObject. StartCollectEffect and ClickCollectEffect
 * start the same coroutine, and isRuning stops a second call from starting a parallel run.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class CollectEffectScript : MonoBehaviour
{
    public int coinCount;
    public GameObject coinPrefab;
    public Transform endPointTrans;
    public GameObject diamodPrefab;
    public Transform endPointTrans2;
    private List<GameObject> coinGoList;
    //运行中
    private bool isRuning;

    void OnDestroy()
    {
        StopAllCoroutines();
    }

    public void StartCollectEffect(int type =0, System.Action collectedCallback = null)
    {
        if (isRuning == false)
        {
            StartCoroutine(CollectEffectCorou(type, collectedCallback));
        }
    }


    public void ClickCollectEffect()
    {
        if (isRuning == false)
        {
            StartCoroutine(CollectEffectCorou(0, null));
        }
    }

    /// <summary>
    /// Any type other than 0 picks diamodPrefab and endPointTrans2. Each piece first moves by a
    /// random offset of up to 400 units on x and y over 0.3 s; Random.Range values 1.5 and -0.5
    /// give (300, -100, 0). The second tween waits 0.4 s, so it starts after the scatter and lands
    /// by 0.9 s, before the 1 s wait ends.
    /// </summary>
    private IEnumerator CollectEffectCorou(int type =0 , System.Action collectedCallback = null)
    {
        isRuning = true;

        coinGoList = new List<GameObject>();
        for (int i = 0; i < coinCount; i++)
        {
            GameObject tempCoinGo = GameObject.Instantiate(type==0? coinPrefab: diamodPrefab, transform);
            tempCoinGo.SetActive(true);
            coinGoList.Add(tempCoinGo);
        }

        for (int i = 0; i < coinGoList.Count; i++)
        {
            var temp = new Vector3(Random.Range(-2.0f, 2.0f), Random.Range(-2.0f, 2.0f), 0) * 200;
            coinGoList[i].transform.DOMove(temp, 0.3f).SetRelative();
            coinGoList[i].transform.DOMove(type==0? endPointTrans.position : endPointTrans2.position, 0.5f).SetDelay(0.4f);

        }

        yield return new WaitForSeconds(1.0f);

        for (int i = 0; i < coinGoList.Count; i++)
        {
            coinGoList[i].SetActive(false);
        }

        yield return null;

        for (int i = 0; i < coinGoList.Count; i++)
        {
            Destroy(coinGoList[i].gameObject);
        }

        isRuning = false;

        if (collectedCallback!=null)   collectedCallback();
        
        Destroy(this.gameObject);
    }
}
