/*
 * Plays visual effects at given positions. Touch and score effects are taken from ObjectPools and
 * parented under objectPoolTrans, while fireworks are instantiated and destroyed directly.
 * Destroying this component tells the pool to destroy everything it holds.
 */
using UnityEngine;
using DG.Tweening;

public class VfxHelper : MonoBehaviour {

	[Header("存放模型特效的物体池的Transform")]
	public Transform objectPoolTrans;
	[Header("点击模型后,点下去的特效")]
	public GameObject touchPopGo;
	[Header("礼花效果")]
	public GameObject fireworkdsGo;
	[Header("游戏结束后,总分的计算特效")]
	public GameObject score3DPrefab;

	private void OnDestroy(){
		//销毁所有
		ObjectPools.GetInstance().DestoryAllReal();
	}

	/// <summary>
	/// 播放点击模型的特效
	/// </summary>
	public void PlayTouchPop(Vector3 pos){
		var go = ObjectPools.GetInstance().SwpanObject2(touchPopGo,pos,Quaternion.identity);
		go.transform.parent = objectPoolTrans;
		go.SetActive(true);
		// The pool's delayed release runs as a coroutine on this component after 1 second.
		StartCoroutine(ObjectPools.GetInstance().IEDestory(go,1f));
	}
	/// <summary>
	/// 播放礼花效果
	/// </summary>
	public void PlayFireworks(){
		var go = Instantiate(fireworkdsGo);
		go.SetActive(true);
		Destroy(go,5f);
	}

	//播放总分计算特效
	public void PlayMoneyTextUp(Vector3 startPos,int cutNum){
		var go = ObjectPools.GetInstance().SwpanObject2(score3DPrefab,startPos + new Vector3(-0.4f,0.25f,0f),score3DPrefab.transform.rotation);
		go.transform.parent = objectPoolTrans;
		go.transform.localScale = Vector3.one * 0.4f;
		go.SetActive(true);
		var textMesh = go.GetComponent<TextMesh>();
		textMesh.text = string.Format("+{0}",cutNum);

		// Longer numbers get smaller text: 25 gets size 90 and 150 gets size 80.
		if(cutNum >= 100){
			textMesh.fontSize = 80;
		}else if(cutNum >= 10){
			textMesh.fontSize = 90;
		}else{
			textMesh.fontSize = 100;
		}

		// SetRelative makes the text rise 1 unit from its start over 1 second.
		go.transform.DOMoveY(1f,1f).SetRelative();
		StartCoroutine(ObjectPools.GetInstance().IEDestory(go,1f));
	}
}
