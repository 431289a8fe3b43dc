/*
 * Spawns short-lived floating "-n" numbers in world space that rise and then vanish.
 */
using UnityEngine;
using DG.Tweening;


public class ScoreTextController : MonoBehaviour
{
    public GameObject score3DPrefab;
    public GameObject critTextPrefab;

    public void CreateScore3D(Vector3 startPos, int cutNum) {
        GameObject go = GameObject.Instantiate(score3DPrefab);
        go.transform.position = startPos + new Vector3(-0.1f, 0, 0.3f);
        go.transform.localScale = Vector3.one * 0.4f;
        go.SetActive(true);
        TextMesh txtM = go.GetComponent<TextMesh>();
        txtM.text = string.Format("-{0}", cutNum);
        // Longer numbers get a smaller font: 100 and up gets 80, 10 to 99 gets 90, and below 10
        // gets 100.
        if (cutNum >= 100)
        {
            txtM.fontSize = 80;
        }
        else if (cutNum >= 10)
        {
            txtM.fontSize = 90;
        }
        else
        {
            txtM.fontSize = 100;
        }
     
        // The text rises 2 units over 1 s and is destroyed as the tween ends.
        go.transform.DOMoveY(2, 1f).SetRelative(true);
        GameObject.Destroy(go, 1f);
    }
}
