/*
 * Implements a screen-clearing skill: Max fills the screen with randomly styled text lines that
 * scroll across, then kills every enemy under enemyParent. skillValue is a charge shown on the
 * skill image. SkillValueUpdate drains it while the skill is closed and makes the image
 * unclickable at zero, and SkillDamage makes it clickable again.
 */
using UnityEngine;
using UnityEngine.UI;


public class Skill : MonoBehaviour
{
    public int textNumber;
    /// <summary>
    /// 技能文本
    /// </summary>
    public Text skillText;
    /// <summary>
    /// 技能生成文本的父亲
    /// </summary>
    public Transform skillParent;
    /// <summary>
    /// 右边生成文本的子物体编号
    /// </summary>
    public int rightID;
    /// <summary>
    /// 左边生成文本的子物体编号
    /// </summary>
    public int leftID;
    /// <summary>
    /// 屏幕高度
    /// </summary>
    public int hight;
    /// <summary>
    /// 生成文本的偏移量
    /// </summary>
    public int offest;
    /// <summary>
    /// 武器颜色组
    /// </summary>
    public Color[] colors;
    /// <summary>
    /// 敌人父亲组
    /// </summary>
    public Transform enemyParent;
    /// <summary>
    /// 敌人组件
    /// </summary>
    public Enemy[] enemies;
    /// <summary>
    /// 技能值
    /// </summary>
    public int skillValue;
    /// <summary>
    /// 技能图
    /// </summary>
    public Image skill;
    /// <summary>
    /// 技能是否打开
    /// </summary>
    public bool isOpen;
    /// <summary>
    /// 技能文本打开时间
    /// </summary>
    public float skillTime;

    void Start()
    {
        // The charge starts full at 10.
        skillValue = 10;
    }

    void Update()
    {
    }

    public void Max()
    {
        isOpen = true;
        // Division happens first, in integers: a height of 1920 with offest 120 gives 16*2 = 32
        // lines. offest must be non-zero.
        textNumber = Screen.height / offest*2;
        hight = Screen.height;
        rightID = 0;
        leftID = 0;
        for (int i = 0; i < textNumber; i++)
        {
            
            RectTransform re = Instantiate(skillText).rectTransform;
            re.parent = skillParent;
            // Even lines start at the right edge and move left (moveBool false), and odd lines
            // start at the left edge and move right. Each side stacks its rows offest apart,
            // starting from the bottom.
            if (i % 2 == 0)
            {
                re.localPosition = new Vector3(Screen.width / 2, -hight / 2 + offest * rightID, 0);
                re.GetComponent<SkillWeaponMove>().moveBool = false;
                rightID++;
            }
            else
            {
                re.localPosition = new Vector3(-Screen.width / 2, -hight / 2 + offest * leftID, 0);
                re.GetComponent<SkillWeaponMove>().moveBool = true;
                leftID++;
            }
            // Speed is 5 to 14 pixels per frame because the int range excludes 15. SkillWeaponMove
            // destroys each line after 5 seconds.
            re.GetComponent<SkillWeaponMove>().speed=Random.Range(5,15);
            re.gameObject.SetActive(true);
            re.GetComponent<Text>().color= colors[Random.Range(0, colors.Length)];
            re.GetComponent<Text>().fontSize = Random.Range(40, 100);
            re.GetComponent<Text>().text = MyGameData.GetMingTexts();
        }
        // Damage lands immediately, while the text is still scrolling.
        SkillDamage();
        skillValue = 10;
    }

    public void SkillValueUpdate()
    {
        if (!isOpen)
        {
            skillValue--;
            // Ten calls drain a full charge to zero; at 7 the image shows 0.7.
            if (skillValue == 0)
            {
                skill.fillAmount = 0;
                skill.raycastTarget = false;
                return;
            }
            skill.fillAmount = skillValue / 10.0f;
        }
    }

    /// <summary>
    ///技能伤害执行者
    /// </summary>
    public void SkillDamage()
    {
        // Only enemies present at this moment are hit.
        enemies = enemyParent.GetComponentsInChildren <Enemy>();
        for (int i = 0; i < enemies.Length; i++)
        {
            enemies[i].skillDead();
        }
        // Closing the skill lets SkillValueUpdate drain the charge again.
        isOpen = false;
        skill.raycastTarget = true;

        GameObject.Find("Helper/AudioHelper").GetComponent<MyAudioHelper>().PlayBoomAudio();
    }
}
