/*
 * Drives an enemy's ranged attack and its hit points. Update counts time and, every fireSpeed
 * seconds while not stopped, starts Fire. Fire spawns one Weapon per character of a text from
 * MyGameData, 0.3 s apart, each showing its character in one colour chosen per volley, with to set
 * to the player and from set to this enemy. LossBlood subtracts level-based player damage. When
 * that reaches zero it calls EnemyControl.Dead, calls Skill.SkillValueUpdate if the skill is not
 * open, and calls PlayerControl.AddEx.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enemy : MonoBehaviour {

    public int bloodValume = 10;
    public int damage = 1;
    public float fireSpeed = 1.0f;
    public float nowFireTime = 0f;
    public Color[] weaponColors;
    Transform weapon;
    public Transform player;
    public bool insting = false;
    public string[] mingTexts;
    public bool isStop = false;
    public ScoreTextController scoreTextController;
    private PlayerControl playerControl;
    public Skill skill;
    public bool isDead = false;


    // Use this for initialization
    void Start () {
        weapon = Resources.Load<Transform>("Weapon");
        player = GameObject.Find("Player").transform;
        scoreTextController = GameObject.Find("MainContainer").GetComponent<ScoreTextController>();
        playerControl = player.GetComponent<PlayerControl>();
        skill = GameObject.Find("MainContainer").GetComponent<Skill>();
    }
	
	// Update is called once per frame
	void Update () {
        if (!isStop)
        {
            nowFireTime += Time.deltaTime;
            // insting stays true for the whole volley, so no second Fire starts until it ends.
            // nowFireTime keeps counting meanwhile, so with fireSpeed 1 a 5-character volley (1.5
            // s) is followed by the next one on the frame after it ends.
            if (nowFireTime >= fireSpeed && insting==false)
            {
                insting = true;
                StartCoroutine(Fire(MyGameData.GetEnemyTexts(), player));
                nowFireTime = 0f;
            }
        }
        else
        {
            nowFireTime = 0f;
        }
    }

    public void LossBlood()
    {
        // isDead makes the reward steps below run once; later hits neither lower bloodValume nor
        // show numbers.
        if (isDead == false)
        {
            bloodValume -= MyGameData.GetPlayerdamages(playerControl.level);
            scoreTextController.CreateScore3D(transform.position + new Vector3(0, 2.3f, 0), MyGameData.GetPlayerdamages(playerControl.level));
            if (bloodValume <= 0)
            {
                GetComponent<EnemyControl>().Dead();
                if (skill.isOpen == false) skill.SkillValueUpdate();
                playerControl.AddEx();
                isDead = true;
            }
            
        }
    }

    public void skillDead()
    {
        scoreTextController.CreateScore3D(transform.position + new Vector3(0, 2.3f, 0), bloodValume);
        GetComponent<EnemyControl>().Dead();
    }

    IEnumerator Fire(string str, Transform hitTrn)
    {
        while (insting)
        {
            Color color = MyGameData.GetEnemyColor();
            for (int i = 0; i < str.Length; i++)
            {
                // Setting isStop ends the volley early; insting is then cleared below, and the
                // outer loop exits after this single pass.
                if (isStop == true) break;
                yield return new WaitForSeconds(0.3f);
                Transform weaponObj = Instantiate(weapon);
                weaponObj.position = this.transform.position + new Vector3(0, 2.3f, 0);
                weaponObj.GetComponentInChildren<TextMesh>().color = color;
                weaponObj.GetComponent<Weapon>().isEnemyWeapon = true;
                weaponObj.GetComponent<Weapon>().to = hitTrn.transform;
                weaponObj.GetComponent<Weapon>().from = this.transform;

                weaponObj.GetComponentInChildren<TextMesh>().text = str[i].ToString();
                weaponObj.gameObject.SetActive(true);
            }
            insting = false;
        }
       
    }
}
