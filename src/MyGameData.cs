/*
 * Holds static game data and formulas: PlayerPrefs keys with accessors for the saved level,
 * experience and first-launch flag, colour palettes, two text pools picked at random, and linear
 * stat formulas. Player stats scale with the level, while enemy stats scale with the wave number,
 * which callers pass in as the level. All members are static.
 */
using UnityEngine;

public class MyGameData 
{
    public static string LEVEL = "LEVEL";
    public static string EX = "EX";
    public static string FIRSTGAME = "FIRSTGAME";

    public static Color[] playerColors = new Color[] {
        ColorTools.HexToColor("FFCE00")
    };

    public static Color[] enemyColors = new Color[] {
        ColorTools.HexToColor("FF0000"),
        ColorTools.HexToColor("B800FD"),
        ColorTools.HexToColor("004CFD"),
        ColorTools.HexToColor("7000A2"),
        ColorTools.HexToColor("A10059"),
    };

    public static string[] mingTexts = new string[]
{
        "不要你觉得，我要我觉得，听我的，好看",
        "我不要你觉得，我要我觉得，香港就是中国的，听我的",
        "我不管，听我的，这件事不用讨论了，我一个人决定",
        "你好倔强啊",
        "我不管几套，我要全部搞定，我再说一遍，全部搞定，不要    再问我几套，全部，听懂了吗！全部搞定！",
        "不够大，买",
        "我不要你觉得，我要我觉得，听我的，不做完不许下班",
        "我不要你觉得，我要我觉得，听我的，改成五彩斑斓的黑",
        "我不要你觉得，我要我觉得，听我的，我们马上在一起",
        "智能卡车的厉害，不光我觉得，还要你觉得。S形弯道你觉得它应付不了，可闪转腾挪我觉得刚刚好",
        "美方总是摆出那么一副”霸道总裁“的样子，不要你觉得好！我要我觉得好！都什么年代了？我们没有那么多时间陪你”作“！",
		"不用管几个，全部做完",
		"全部做完，别问了",
		"这个问题不需要商量，都听我的",
		"想要多少给他就是了",
		"我不接电话，是因为我很忙的，没有时间经常看手机，OK？",
		"让我站在厨房中央，瞪眼睛静止5秒",
		"买,买,买",
		"我不管，我说一个就一个",
		"别说了，听我的",
		"听我的，就这样",
		"你们不要闹了，就这样，都听我的",
		"都听我的，我不管你怎么想，都听我的",
		"我不觉得这是个问题",
		"这是你的问题，你必须要解决",
		"这个问题不需要商量，都听我的",
		"全做！全都做!",
		"说完了吧？那我总结一下",
		"要不你别干了",
		"我的错，我的错，ok？",
		"我的帅气，不光我觉得，还要你觉得",
		"在干嘛呢？好了都别弄了，把手里东西放了，我们都过来讨论一下",
		"我不管几个，我要全部搞定，我再说一遍，全部搞定，不要再问我几个，全部，听懂了吗！全部搞定！"
};

    public static string[] enemyTexts = new string[]
    {
        "只有我一个人觉得XXX不好看吗",
        "你说的不对",
        "我不能赞同",
        "好纠结，刷题我该做多少套啊",
        "把大象装冰箱分几步",
        "这个不着急，明天来做也可以",
        "这个方案非常适合我们的产品",
        "我不喜欢你，我们不合适",
        "智能卡车有这么厉害么",
        "A套餐需要做几份？",
        "我们来商量一下这个问题",
        "我给你打电话打不通",
        "中国超市满200欧免费配送，我想买3瓶醋，不给送",
        "器皿不够",
        "鸡肉还没切好",
    };

    //enemy属性
    public static int GetPlayerBloodValume(int level) {
        // For example, level 4 gives 400 health.
        return level * 100;
    }
    public static int GetPlayerdamages(int level)        {
        return level * 2;
    }
    public static int GetEnemyBloodValume(int level)        {
        // Called with the wave number, so wave 3 gives 30 health.
        return level * 10;
    }
    public static int GetEnemydamages(int level)        {
        // Enemy damage equals the wave number.
        return level;
    }

    public static void SetPlayerLevel(int level)
    {
        PlayerPrefs.SetInt(LEVEL, level);
    }

    public static int GetPlayerLevel()
    {
        // Falls back to level 1 when nothing has been saved.
        return PlayerPrefs.GetInt(LEVEL, 1);
    }

    public static void SetPlayerEx(int ex)
    {
        PlayerPrefs.SetInt(EX, ex);
    }

    public static int GetPlayerEx()
    {
        // Returns 0 when no experience has been saved.
        return PlayerPrefs.GetInt(EX);
    }

    public static Color GetPlayerColor()
    {
        // Random.Range with ints excludes the upper bound, so any valid index can be picked and
        // none past the end.
        return playerColors[Random.Range(0, playerColors.Length)];
    }

    public static Color GetEnemyColor()
    {
        return enemyColors[Random.Range(0, enemyColors.Length)];
    }

    public static int[] damages;

    public static string GetMingTexts()
        {
        return mingTexts[Random.Range(0, mingTexts.Length)];
    }
    public static string GetEnemyTexts()
    {
        return enemyTexts[Random.Range(0, enemyTexts.Length)];
    }

    public static int GetUpgradeLevelEx(int level) {
        // PlayerControl levels up only when experience exceeds this value, e.g. level 2 needs more
        // than 20.
        return (level) * 10;
    }

    public static bool isFirstGame()
    {
        // The first call finds no stored flag, stores one and returns true. Every later call
        // returns false, even in the same session, so callers must read it once and keep the
        // result.
        if (PlayerPrefs.GetString(FIRSTGAME,"") == "")
        {
            PlayerPrefs.SetString(FIRSTGAME, "no first");
            return true;
        }
        else
        {
            return false;
        }
    }
}
