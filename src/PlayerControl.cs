/*
 * Turns the player around the vertical axis from touch input and attacks whatever its forward ray
 * hits. TouchControl feeds drag angles and release spin through TouchDownAngle, TouchMoveAngle and
 * TouchUpAngle. Update applies either the drag offset or a decaying spin, then fires. A hit enemy
 * is halted and pelted with one flying character per letter of a random line until the ray loses
 * it, and the insting flag keeps only one volley running at a time. Experience, level-ups, health
 * loss and the end-of-run call are also handled here.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerControl : MonoBehaviour
{
    private Transform mTrans;
    public Animator animator;
    public int playerBlood;
    private Transform weapon;
    public Color[] weaponColors;
    Vector3 fwd;    //角色自己的z轴方向，用于射击检测 
    public float fireSpeed; //武器发射速度
    private float nowfireTime;      //累积时间
    public string[] mingTexts;

    //文本开启
    public bool insting = false;
    //经验
    public int ex = 0;
    //等级
    public int level;
    //武器伤害
    public int damage;
    public GameObject nowHitObject;
    public Image lifeBar;
    public ScoreTextController scoreTextController;
    public Text lvTex;
    public Text damageTex;

    void Start()
    {
        mTrans = transform;
        weapon = Resources.Load<Transform>("Weapon");

        scoreTextController = GameObject.Find("MainContainer").GetComponent<ScoreTextController>();
    }

    //陀螺玩
    float deltaAngle = 180f;
    public void TouchMoveAngle(float touchMoveAngle)
    {
        deltaAngle = touchMoveAngle;
    }

    Vector3 originAngles;
    public void TouchDownAngle()
    {
        originAngles = mTrans.eulerAngles;
        useForceRotate = false;
    }
    public void TouchUpAngle(float _forcePower = 0)
    {
        // Clearing the offset and taking the current rotation as the new origin keeps the drag
        // turn from being added twice.
        deltaAngle = 0;
        originAngles = mTrans.eulerAngles;

        // A release power of 0.01 or less counts as no spin.
        if (Mathf.Abs(_forcePower) > 0.01f)
        {
            useForceRotate = true;
            forcePower = _forcePower;
        }
    }

    bool useForceRotate = false;    //是否使用力量旋转
    float forcePower = 0;
    private void Update()
    {
        if (!useForceRotate)
        {
            // Rotation is rebuilt from the origin every frame instead of being accumulated.
            mTrans.eulerAngles = originAngles + new Vector3(0, deltaAngle, 0);
        }
        else
        {
            // Spin speed is forcePower*14400 degrees per second, e.g. 0.2 at 60 fps turns 48
            // degrees per frame.
            mTrans.eulerAngles += new Vector3(0, forcePower * 360 * Time.deltaTime * 40, 0);
            // Each frame moves forcePower part of the way toward 0. Once it drops under 0.1, the
            // spin stops and drag control takes over again.
            forcePower = Mathf.Lerp(forcePower, 0, 0.5f * Time.deltaTime);
            if (Mathf.Abs(forcePower) < 0.1)
            {
                useForceRotate = false;
            }
            // Keeping the origin in step lets a new drag start from wherever the spin stopped.
            originAngles = mTrans.eulerAngles;
        }

        FireWeapon();
    }

    void FireWeapon() {
        fwd = transform.TransformDirection(Vector3.forward);        //获取自身z轴方向
        Debug.DrawRay(transform.position + new Vector3(0, 0.5f, 0), transform.forward * 1000, Color.red);
        RaycastHit hit;
        // The ray starts half a unit above the pivot and reaches 1000 units along local forward.
        if (Physics.Raycast(transform.position + new Vector3(0, 0.5f, 0), fwd, out hit, 1000))

        {
            if (!insting)
            {
                //振动
                HapticUnitySoupManager.Vibrate(ImpactFeedback.Light);

                // The integer range picks talk1 to talk4.
                animator.Play("talk" + Random.Range(1,5), 0, 0.2f);
                insting = true;
                // The hit collider must carry an Enemy component.
                hit.collider.GetComponent<Enemy>().isStop = true;
                nowHitObject = hit.collider.gameObject;
                StartCoroutine(InstanteText(MyGameData.GetMingTexts(), hit.collider.transform));
            }
        }
        else
        {
            // When the ray finds nothing, the last target resumes moving and a new volley can
            // start.
            if (nowHitObject != null)
            {
                nowHitObject.GetComponent<Enemy>().isStop = false;
                insting = false;
            }
        }
    }

    IEnumerator InstanteText(string str, Transform hitTrn) {
        Color thisColor = MyGameData.GetPlayerColor();
        // One colour is used for the whole volley.
        for (int i = 0; i < str.Length; i++) {          //根据名字文本，制作武器

            yield return new WaitForSeconds(0.3f);
            // Unity reports destroyed objects as null, so the volley ends when the target dies,
            // when the ray loses it, or when the line runs out.
            if (!insting || hitTrn == null)
            {
                break;
            }

            Transform wp = Instantiate(weapon);
            wp.position = transform.position + new Vector3(0, 1f, 0);
            wp.GetComponentInChildren<TextMesh>().color = thisColor;

            Weapon weaponNew = wp.GetComponent<Weapon>();
            weaponNew.isPlayerWeapon = true;
            weaponNew.to = hitTrn.transform;
            weaponNew.from = transform;

            wp.GetComponentInChildren<TextMesh>().text = str[i].ToString();
            wp.gameObject.SetActive(true);
        }

        // Re-arms firing so the next hit can start a new volley.
        insting = false;
    }

    public void LossBlood( int lossValume ) {
        playerBlood -= lossValume;
        // For example, level 2 with 150 health left shows 150/200 = 0.75.
        lifeBar.fillAmount = playerBlood / (float)MyGameData.GetPlayerBloodValume(level);

        scoreTextController.CreateScore3D(transform.position + new Vector3(0, 2.3f, 0), 1);

        if (playerBlood <= 0) {
            lifeBar.fillAmount = 0f;
            GameObject.Find("Canvas").GetComponent<MainCanvas>().ShowEndView();
        }
    }

    public void AddEx() {
        ex += 10;
        // The test is strictly greater: at level 1 the first +10 reaches 10 and does not level up,
        // and the second reaches 20 and does.
        if (ex > MyGameData.GetUpgradeLevelEx(level)) {
            level++;

            // The level is saved at once, but experience is saved only on quit.
            MyGameData.SetPlayerLevel(level);

            // A level-up restores full health for the new level.
            playerBlood = MyGameData.GetPlayerBloodValume(level);
            ex = 0;
            lvTex.text = "Lv." + level.ToString();
            damage = MyGameData.GetPlayerdamages(level);
            damageTex.text = "攻击力：" + damage.ToString();
        }
    }

    public void OnApplicationQuit()
    {
        MyGameData.SetPlayerLevel(level);
        MyGameData.SetPlayerEx(ex);
    }

    public void PlayWinAnim()
    {
        animator.Play("win", 0, 0.2f);
    }
}
