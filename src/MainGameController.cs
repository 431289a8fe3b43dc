/*
 * Runs enemy waves. It loads the player's saved level into PlayerControl, caches the attack and
 * spawn positions, and spawns each wave's enemies one at a time, sending each to the nearest free
 * attack point. The free-point list is shared state: spawning removes an index and KillOneEnemy
 * puts it back, so no two living enemies claim the same point. When kills reach the wave size, the
 * generator finishes the wave, which raises the wave number and starts the next wave with fresh
 * counters and a full free-point list. Wave size, enemy health and enemy damage all grow with the
 * wave number.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MainGameController : MonoBehaviour
{
    public MyAudioHelper audioHelper;
    /// <summary>
    /// 是否继续产生敌人
    /// </summary>
    private bool isKeepWaving = false;
    private int curWaveNum = 1;
    private int curKillEnmey = 0;
    private int curEnmeyLeft = 0;
    private int curEnemyCreated = 0;
    //制造敌人速度系数
    private float genSpeed = 1f;
    //制造敌人的协程引用
    private Coroutine generateEnemyCoro;
    //敌人模板
    private GameObject enemyPrefab;

    public Transform playerTrans;
    public Transform _EnemyContainer;
    //敌人攻击点
    public Transform _EnemyPoints;
    //攻击点数组
    private Vector3[] attackPoints;
    //敌人出生点
    //夹在攻击点中间
    public Transform _EnemyBornPoints;
    private Vector3[] bornPoints;

    //攻击点未被占用
    private List<int> attackPointCanUsed;

    public void Start()
    {
        var playerControl = playerTrans.GetComponent<PlayerControl>();
        // isFirstGame stores its flag when it returns true, so only the very first launch starts
        // at level 1 with no experience; later launches read the saved values.
        if (MyGameData.isFirstGame())
        {
            playerControl.level = 1;
            playerControl.ex = 0;
        }
        else
        {
            playerControl.level = MyGameData.GetPlayerLevel();
            playerControl.ex = MyGameData.GetPlayerEx();
        }
        // Health and damage are recomputed from the level, e.g. level 3 gives 300 health and 6
        // damage.
        playerControl.playerBlood = MyGameData.GetPlayerBloodValume(playerControl.level);
        playerControl.damage = MyGameData.GetPlayerdamages(playerControl.level);
        playerControl.damageTex.text = "攻击力：" + playerControl.damage.ToString();
        playerControl.lvTex.text = "Lv." + playerControl.level.ToString();

        // Positions are cached once, so moving the child markers later has no effect.
        attackPoints = new Vector3[_EnemyPoints.childCount];
        for (int i = 0; i < _EnemyPoints.childCount; i++)
        {
            attackPoints[i] = _EnemyPoints.GetChild(i).position;
        }

        bornPoints = new Vector3[_EnemyBornPoints.childCount];
        for (int i = 0; i < _EnemyBornPoints.childCount; i++)
        {
            bornPoints[i] = _EnemyBornPoints.GetChild(i).position;
        }

        // Holds indices into attackPoints that no living enemy has claimed.
        attackPointCanUsed = new List<int>();
        for (int i = 0; i < attackPoints.Length; i++)
        {
            attackPointCanUsed.Add(i);
        }
    }

    public void KillOneEnemy(int posIndex)
    {
        curKillEnmey++;
        // Returns the dead enemy's attack point to the pool so a later spawn can use it.
        attackPointCanUsed.Add(posIndex);

        HapticUnitySoupManager.Vibrate(ImpactFeedback.Light);
    }

    //开启新的一波
    public void StartNewWaveComing()
    {        
        audioHelper.PlayZombieComing();
        //振动
        HapticUnitySoupManager.Vibrate(ImpactFeedback.Medium);

        // Prefabs cycle every four waves: wave 1 loads Enemy_1, wave 3 Enemy_3, wave 4 Enemy_0 and
        // wave 5 Enemy_1 again.
        enemyPrefab = Resources.Load<GameObject>("Enemy/Enemy_" + (curWaveNum % 4));
         
        //提示
        GameObject.Find("Canvas").GetComponent<MainCanvas>().ShowEnemyComingText(curWaveNum);

        // Every attack point is marked free again for the new wave.
        attackPointCanUsed = new List<int>();
        for (int i = 0; i < attackPoints.Length; i++)
        {
            attackPointCanUsed.Add(i);
        }

        // Stopping any earlier generator keeps a single spawn loop running.
        if (generateEnemyCoro != null)
        {
            StopCoroutine(generateEnemyCoro);
            generateEnemyCoro = null;
        }

        generateEnemyCoro = StartCoroutine(GenerateEnemyCoro(2f));
    }

    //完成这波
    public void FinishCurrentWave()
    {
        curWaveNum++;
        curKillEnmey = 0;
        curEnemyCreated = 0;

        playerTrans.GetComponent<PlayerControl>().PlayWinAnim();

        StartNewWaveComing();
    }

    //产生敌人的协程
    public IEnumerator GenerateEnemyCoro(float delay = 0f)
    {
        yield return new WaitForSeconds(delay);
        isKeepWaving = true;

        // The wave size is fixed when the loop starts, e.g. wave 1 spawns 3 enemies and wave 4
        // spawns 6.
        int maxEnemyCount = GetWaveMaxEnemyNum();
        while (isKeepWaving)
        {
            yield return null;            
            
            // The wave ends on kills, not on spawns. After the last kill it waits 1.5 s, then
            // FinishCurrentWave starts the next generator and this one exits.
            if (curKillEnmey >= maxEnemyCount)
            {
                yield return new WaitForSeconds(1.5f);
                isKeepWaving = false;
                FinishCurrentWave();
                yield break;
            }

            // The gap between spawn attempts is a random 0.5 to 2 s, multiplied by genSpeed.
            yield return new WaitForSeconds(Random.Range(0.5f, 2f) * genSpeed);

            // Spawning pauses while every attack point is taken and resumes once a kill frees one.
            if (curEnemyCreated < maxEnemyCount && attackPointCanUsed.Count > 0)
            {
                // Only the first four born points are used, so at least four must exist.
                Vector3 curBornPoint = bornPoints[Random.Range(0, 4)];
                var enemyInstance = Instantiate(enemyPrefab, _EnemyContainer);
                enemyInstance.transform.position = curBornPoint;
                enemyInstance.transform.LookAt(playerTrans);
                enemyInstance.SetActive(true);

                var enemy = enemyInstance.GetComponent<Enemy>();
                // For example, wave 2 enemies get 20 health and 2 damage.
                enemy.bloodValume = MyGameData.GetEnemyBloodValume(curWaveNum);
                enemy.damage = MyGameData.GetEnemydamages(curWaveNum);
                //选中一个最近的，当前未占用的点进攻
                int closestPointIndex = attackPointCanUsed[0];
                float distance = Vector3.Distance(curBornPoint, attackPoints[attackPointCanUsed[0]]);

                for (int i = 1; i < attackPointCanUsed.Count; i++)
                {
                    if (Vector3.Distance(curBornPoint, attackPoints[attackPointCanUsed[i]]) < distance)
                    {
                        distance = Vector3.Distance(curBornPoint, attackPoints[attackPointCanUsed[i]]);
                        closestPointIndex = attackPointCanUsed[i];
                    }
                }

                Vector3 thisAttackPoint = attackPoints[closestPointIndex];
                // Removing by value takes the point out of the pool until KillOneEnemy returns it.
                attackPointCanUsed.Remove(closestPointIndex);

                EnemyControl enemyControl = enemyInstance.GetComponent<EnemyControl>();
                enemyControl.attackPos = thisAttackPoint;
                enemyControl.attackPosIndex = closestPointIndex;

                curEnemyCreated++;
            }
            
        }
    }

    //获取当前波次的最大的敌人数量
    public int GetWaveMaxEnemyNum()
    {
        return curWaveNum + 2;
    }
}
