/*
 * Sends an enemy by NavMeshAgent to its attackPos, facing the player until it arrives. On arrival
 * it plays an angry animation and then a random talk animation, and it dies by itself 15 s after
 * the talk starts. Dead plays the death animation, moves the body down to y = -1, reports
 * attackPosIndex to MainGameController.KillOneEnemy and destroys the object after 2 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using DG.Tweening;

public class EnemyControl : MonoBehaviour {

    // 存储生命值。
    public int health = 100;
    private NavMeshAgent navAgent;
    public float speed = 2f;
    private Animator animator;
    private Transform targetPlayer;
    public Vector3 attackPos;
    private Transform mTrans;
    private bool isInAttackPos = false;
    public int attackPosIndex;

    private void Start()
    {
        mTrans = transform;
        navAgent = GetComponent<NavMeshAgent>();
        animator = GetComponent<Animator>();
        targetPlayer = GameObject.Find("MainContainer").GetComponent<MainGameController>().playerTrans;
        navAgent.SetDestination(attackPos);
        animator.Play("walk", 0, 0.2f);

        ResetRandomSkin();
    }

    private void ResetRandomSkin()
    {
        // The last child is left as it is, and one of the others, picked with Random.Range's
        // exclusive upper bound, is shown: with 4 children, children 0–2 are hidden and one of
        // them is enabled again.
        for (int i = 0; i < mTrans.childCount - 1; i++)
        {
            mTrans.GetChild(i).gameObject.SetActive(false);
        }
        mTrans.GetChild(Random.Range(0, mTrans.childCount- 1)).gameObject.SetActive(true);
    }

    private void OnDestroy()
    {
        StopAllCoroutines();
    }

    private void Update()
    {
        // isInAttackPos makes the arrival handling run once, so the attack coroutine starts only
        // once.
        if (Vector3.Distance(mTrans.position, attackPos) < 0.1f && isInAttackPos==false)
        {
            isInAttackPos = true;
            animator.Play("angry",0,0.2f);
            StartCoroutine(StartAttacking());
        }

        if (isInAttackPos == false) mTrans.LookAt(targetPlayer);
    }

    public IEnumerator StartAttacking()
    {
        yield return new WaitForSeconds(Random.Range(1f, 3f));
        // Random.Range(1, 6) on ints yields 1 to 5, so one of talk1 to talk5 plays.
        animator.Play("talk" + Random.Range(1, 6), 0, 0.2f);
        yield return new WaitForSeconds(15f);
        Dead();
    }

    public void Dead()
    {
        if (this.gameObject != null)
        {
            //set dead animation
            animator.Play("dead", 0);
            mTrans.DOMoveY(-1, 1).SetDelay(1.5f);

            GameObject.Find("MainContainer").GetComponent<MainGameController>().KillOneEnemy(attackPosIndex);
            Destroy(gameObject, 2f);
        }
    }
}
