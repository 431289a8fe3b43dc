using UnityEngine;

public class SkillWeaponMove : MonoBehaviour
{
    /// <summary>
    /// 左右生成移动布尔
    /// </summary>
    public bool moveBool;
    /// <summary>
    /// 生成速度
    /// </summary>
    public int speed;
    // Start is called before the first frame update
    void Start()
    {
        Destroy(gameObject, 5);
    }

    // Update is called once per frame
    void Update()
    {
        if (moveBool)
            transform.localPosition += new Vector3(speed, 0, 0);
        else
            transform.localPosition -= new Vector3(speed, 0, 0);
    }
}
