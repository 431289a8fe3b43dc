/*
 * Tracks player progress in PlayerPrefs, namely a login streak, an accumulated rank value,
 * diamond, first-place and enemy-hit counters and a best score, and turns those values into
 * achievement checks. The Add and Check methods write the stored values; the Achieve methods only
 * read them through the getters and compare against fixed thresholds. Rank value maps to a level
 * through rankArray, and UserRankData also reports progress within the current level.
 * CheckKeepLoginDays must run once per launch for the streak read by KeepLoginDays to advance.
 */
using System;
using UnityEngine;

public class MyAchievementHelper
{
    public static readonly string PREF_RANK_VALUE = "PREF_RANK_VALUE"; // 优惠等级

    public static readonly string PREF_KEEP_LOGIN_DAYS = "PREF_KEEP_LOGIN_DAYS"; // 连续登录天数
    public static readonly string PREF_LAST_LOGIN_DATE = "PREF_LAST_LOGIN_DATE"; // 上次登陆日期

    public static readonly string PREF_EAT_DIAMOND_COUNT = "PREF_EAT_DIAMOND_COUNT"; // 吃钻石的数量
    public static readonly string PREF_BEST_SCORE_COUNT = "PREF_BEST_SCORE_COUNT"; // 最高的一次得分
    public static readonly string PREF_FIRST_PLACE_COUNT = "PREF_FIRST_PLACE_COUNT"; // 获得冠军的次数
    public static readonly string PREF_HIT_ENEMY_COUNT = "PREF_HIT_ENEMY_COUNT"; // 击打敌怪的次数

    /// <summary>
    /// Each row is {level, bound}: a rank value below the bound, and not below the previous row's
    /// bound, belongs to that level, so 0 to 19 is level 1 and 20 to 39 is level 2. Values from
    /// 1020 up are treated as level 16 by the methods that read this table.
    /// </summary>
    public static readonly int[,] rankArray = new int[,]
    {
        {1, 20}, {2, 40}, {3, 60}, {4, 100}, {5, 140}, {6, 180}, {7, 240}, {8, 300}, {9, 360}, {10, 440}, {11, 520},
        {12, 600}, {13, 700}, {14, 800}, {15, 900}, {16, 1020}
    };


    #region 成就计算 -- 固定计算规则

    /**
     * 成就 -- 连续登录3天 及以上
     */
    public static bool AchieveKeepLogin3Days()
    {
        // 检测连续登陆天数 等于或大于3天
        if (KeepLoginDays() >= 3)
        {
            // KeepLoginDays only reads the stored streak, so this reflects the last
            // CheckKeepLoginDays call, not today's date.
            return true;
        }

        return false;
    }

    /**
     * 成就 -- 连续登录7天 及以上
     */
    public static bool AchieveKeepLogin7Days()
    {
        // 检测连续登陆天数 等于或大于7天
        if (KeepLoginDays() >= 7)
        {
            return true;
        }

        return false;
    }

    /**
     * 成就 -- 优惠等级3
     */
    public static bool AchieveUserLevel3()
    {
        // 优惠等级 >= 3
        if (UserRankLevel() >= 3)
        {
            // Level 3 means a rank value of at least 40; the level 5 and level 10 checks below
            // need 100 and 360.
            return true;
        }

        return false;
    }
    
    /**
     * 成就 -- 优惠等级5
     */
    public static bool AchieveUserLevel5()
    {
        // 优惠等级 >= 5
        if (UserRankLevel() >= 5)
        {
            return true;
        }

        return false;
    }
    
    /**
     * 成就 -- 优惠等级10
     */
    public static bool AchieveUserLevel10()
    {
        // 优惠等级 >= 10
        if (UserRankLevel() >= 10)
        {
            return true;
        }

        return false;
    }

    /**
     * 成就 -- 吃钻石100
     */
    public static bool AchieveEatDiamond100()
    {
        // 吃钻石数量 >= 100
        if (EatDiamondCount() >= 100)
        {
            // These thresholds compare against counters raised by AddEatDiamondCount and, for the
            // checks further down, CheckBestScore, AddFirstPlaceCount and AddHitEnemyCount.
            return true;
        }

        return false;
    }
    
    /**
     * 成就 -- 吃钻石500
     */
    public static bool AchieveEatDiamond500()
    {
        // 吃钻石数量 >= 500
        if (EatDiamondCount() >= 500)
        {
            return true;
        }

        return false;
    }

    /**
     * 成就 -- 获得历史最高分 >= 500
     */
    public static bool AchieveBestScore500()
    {
        // 检测历史最高分数
        if (BestScoreNumber() >= 500)
        {
            return true;
        }

        return false;
    }

    /**
     * 成就 -- 获得第1名的次数达到 5次及以上
     */
    public static bool AchieveFirstTimes5()
    {
        // 获得第1名次数
        if (FirstPlaceCount() >= 5)
        {
            return true;
        }

        return false;
    }

    /**
     * 成就 -- 击打敌怪次数 >= 20次
     */
    public static bool HitEnemyCount20()
    {
        // 击打敌怪次数
        if (HitEnemyCount() >= 20)
        {
            return true;
        }

        return false;
    }
    

    #endregion

    #region 计算条件

    /// <summary>
    /// Call this once per launch. The first call ever stores the current time and counts it as day 1.
    /// </summary>
    public static int CheckKeepLoginDays()
    {
        DateTime curDate = DateTime.Now;
        // An empty stored date means no login was ever recorded, so the streak starts at 1 with
        // the current time as the last login.
        if (PlayerPrefs.GetString(PREF_LAST_LOGIN_DATE, "") == "")
        {
            PlayerPrefs.SetString(PREF_LAST_LOGIN_DATE, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            PlayerPrefs.SetInt(PREF_KEEP_LOGIN_DAYS, 1);

            return 1;
        }
        else
        {
            // The date is read back from the format written above; only its Date part is compared,
            // so the time of day never affects the streak.
            DateTime lastLoginDate = Convert.ToDateTime(PlayerPrefs.GetString(PREF_LAST_LOGIN_DATE, ""));
            if (curDate.Date != lastLoginDate.Date)
            {
                // Duration() makes the gap absolute, so a clock moved back one day also counts.
                // Since the dates differ here, ts.Days is at least 1. Monday then Tuesday gives 1,
                // so the streak grows; Monday then Thursday gives 3, so it starts again at 1.
                TimeSpan ts = lastLoginDate.Date.Subtract(curDate.Date).Duration();
                if (ts.Days <= 1)
                {
                    int keepLoginDays = PlayerPrefs.GetInt(PREF_KEEP_LOGIN_DAYS, 0);
                    keepLoginDays += 1;
                    PlayerPrefs.SetInt(PREF_KEEP_LOGIN_DAYS, keepLoginDays);
                    PlayerPrefs.SetString(PREF_LAST_LOGIN_DATE, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                    return keepLoginDays;
                }
                else
                {
                    PlayerPrefs.SetInt(PREF_KEEP_LOGIN_DAYS, 1);
                    PlayerPrefs.SetString(PREF_LAST_LOGIN_DATE, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                    return 1;
                }
            }
            else if (curDate.Date == lastLoginDate.Date)
            {
                // A second launch on the same day returns the stored streak without rewriting the
                // date or count.
                return PlayerPrefs.GetInt(PREF_KEEP_LOGIN_DAYS, 0);
            }

            return 0;
        }
    }

    // 检测当前登录天数是否支持成就的连续登录成就
    public static int KeepLoginDays()
    {
        return PlayerPrefs.GetInt(PREF_KEEP_LOGIN_DAYS, 0);
    }

    // 检测当前的玩家等级--值越大等级越高
    public static int UserRankLevel()
    {
        int rank = PlayerPrefs.GetInt(PREF_RANK_VALUE, 0);
        // 1020 is the last bound in rankArray, so anything at or above it is fixed at the top
        // level, 16.
        if (rank >= 1020)
        {
            return 16;
        }
        
        int rankLevel = 1;
        for (int i = 0; i < rankArray.GetLength(0); i++)
        {
            // The first row whose bound exceeds rank gives the level: 150 passes 140 and stops at
            // 180, giving level 6.
            if (rank < rankArray[i, 1])
            {
                rankLevel = rankArray[i, 0];
                break;
            }
        }

        return rankLevel;
    }

    // 增加优惠等级
    public static void AddRankValue(int value)
    {
        int rank = PlayerPrefs.GetInt(PREF_RANK_VALUE, 0);
        rank += value;
        // The value only accumulates here, and the level is recomputed from this total whenever it
        // is read.
        PlayerPrefs.SetInt(PREF_RANK_VALUE, rank);
    }

    // 获取优惠等级数据 -- 当前等级 -- 已经积攒优惠总值 -- 升级所需值
    public static int[] UserRankData()
    {
        int rank = PlayerPrefs.GetInt(PREF_RANK_VALUE, 0);
        if (rank >= 1020)
        {
            // At the cap it reports 120 of 120, the size of the last step from 900 to 1020, so
            // progress reads as complete.
            return new int[] {16, 120, 120};
        }
        
        int rankLevel = 1;
        int rankValue = 0;
        int rankUp = 20;
        for (int i = 0; i < rankArray.GetLength(0); i++)
        {
            if (rank < rankArray[i, 1])
            {
                rankLevel = rankArray[i, 0];
                if (i == 0)
                {
                    // Below the first bound the level starts at 0, so progress is the raw value
                    // out of 20.
                    rankValue = rank;
                    rankUp = rankArray[i, 1];
                    break;
                }
                else
                {
                    // Progress is measured from the previous bound: rank 150 gives level 6 with
                    // 150 − 140 = 10 out of 180 − 140 = 40, returned as {6, 10, 40}.
                    rankValue = rank - rankArray[i - 1, 1];
                    rankUp = rankArray[i, 1] - rankArray[i - 1, 1];
                    break;
                }
            }
        }

        return new int[] {rankLevel, rankValue, rankUp};
    }

    // 获取 吃钻石的数量
    public static int EatDiamondCount()
    {
        return PlayerPrefs.GetInt(PREF_EAT_DIAMOND_COUNT, 0);
    }

    // 增加保存吃钻石数量
    public static void AddEatDiamondCount()
    {
        int eatDiamondCount = PlayerPrefs.GetInt(PREF_EAT_DIAMOND_COUNT, 0);
        eatDiamondCount++;
        PlayerPrefs.SetInt(PREF_EAT_DIAMOND_COUNT, eatDiamondCount);
    }

    // 获取最高一次得分
    public static int BestScoreNumber()
    {
        return PlayerPrefs.GetInt(PREF_BEST_SCORE_COUNT, 0);
    }

    // 检测最高一次得分
    public static bool CheckBestScore(int score)
    {
        int bestScore = PlayerPrefs.GetInt(PREF_BEST_SCORE_COUNT, 0);
        // Only a strictly higher score is stored and reported as new; a tie with the best returns
        // false. The key string matches Constants.PREF_BEST_SCORE_COUNT, so Constants.GetBestScore
        // sees the same value.
        if (bestScore >= score)
        {
            return false;
        }
        else
        {
            PlayerPrefs.SetInt(PREF_BEST_SCORE_COUNT, score);
            return true;
        }
    }

    // 获得第1名的次数
    public static int FirstPlaceCount()
    {
        return PlayerPrefs.GetInt(PREF_FIRST_PLACE_COUNT, 0);
    }

    // 增加获得第1名的次数
    public static void AddFirstPlaceCount()
    {
        int firstPlaceCount = PlayerPrefs.GetInt(PREF_FIRST_PLACE_COUNT, 0);
        firstPlaceCount++;
        PlayerPrefs.SetInt(PREF_FIRST_PLACE_COUNT, firstPlaceCount);
    }
    
    // 获得敌怪被击次数
    public static int HitEnemyCount()
    {
        return PlayerPrefs.GetInt(PREF_HIT_ENEMY_COUNT, 0);
    }

    // 增加敌怪被击次数
    public static void AddHitEnemyCount()
    {
        int hitEnemyCount = PlayerPrefs.GetInt(PREF_HIT_ENEMY_COUNT, 0);
        hitEnemyCount++;
        PlayerPrefs.SetInt(PREF_HIT_ENEMY_COUNT, hitEnemyCount);
    }

    #endregion
}
