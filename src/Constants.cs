/*
 * Wraps PlayerPrefs reads and writes for settings, counters and scores behind static helpers, each
 * keyed by one of the string constants below, and formats large coin totals for display. Every
 * helper reads or writes the stored value directly, so values persist across launches and any
 * caller sees the latest write. The rank and best-score keys hold the same strings as the keys in
 * MyAchievementHelper, so both classes read and write the same stored values.
 */
using System;
using UnityEngine;


public static class Constants
{
    public static readonly string PREF_USE_AUDIO = "PREF_USE_AUDIO";
    public static readonly string PREF_USE_VIBER = "PREF_USE_VIBER";
    public static readonly string PREF_GAME_LEVEL = "PREF_GAME_LEVEL";
    public static readonly string PREF_ALL_MONEY_COUNT = "PREF_ALL_MONEY_COUNT";

    public static readonly string PREF_USER_NAME = "PREF_USER_NAME";
    public static readonly string PREF_RANK_VALUE = "PREF_RANK_VALUE";
    public static readonly string PREF_BEST_SCORE_COUNT = "PREF_BEST_SCORE_COUNT";
    public static readonly string PREF_LAST_SCORE_COUNT = "PREF_LAST_SCORE_COUNT";
    public static readonly string PREF_IS_FIRST_PLAY = "PREF_IS_FIRST_PLAY";
    public static readonly string LAST_TIME_OPEN = "LAST_TIME_OPEN";
    /// <summary>
    /// Changing any key string here makes values already saved under the old string unreadable.
    /// </summary>
    public static readonly string PREF_SELECTED_PLAYER_INDEX = "pref_selected_player_index";
    public static readonly string PREF_BOUGHT_PLAYER_JSON = "pref_bought_player_json";
    public static readonly string PREF_SELECTED_PLAYER_NAME = "pref_selected_player_name";

    public static readonly string PREF_ALREADY_REMOVED_ADS = "pref_already_removed_ads";

    public static readonly string HAVE_CLICKED_RATE = "HAVE_CLICKED_RATE";
    public static readonly string RATE_NEED_LEVEL = "RATE_NEED_LEVEL"; // 可以弹rate界面的默认等级
    public static readonly string GAME_PLAYED_TIMES = "GAME_PLAYED_TIMES";

    public static bool IsUseAudio()
    {
        // A missing key defaults to 1, so audio is on until SetUseAudio(false) is called.
        return PlayerPrefs.GetInt(PREF_USE_AUDIO, 1) == 1;
    }

    public static bool SetUseAudio(bool use)
    {
        PlayerPrefs.SetInt(PREF_USE_AUDIO, use ? 1 : 0);
        // Returns its argument so a caller can store the new setting and use it in one expression.
        return use;
    }

    public static bool IsUseViber()
    {
        return PlayerPrefs.GetInt(PREF_USE_VIBER, 1) == 1;
    }

    public static bool SetUseViber(bool use)
    {
        PlayerPrefs.SetInt(PREF_USE_VIBER, use ? 1 : 0);
        return use;
    }

    public static bool IsFirstPlay()
    {
        // The first call ever finds the default 0, stores 1 and returns true; every later call
        // returns false, so a caller must keep the result if it needs it more than once.
        if (PlayerPrefs.GetInt(PREF_IS_FIRST_PLAY, 0) == 0)
        {
            PlayerPrefs.SetInt(PREF_IS_FIRST_PLAY, 1);
            return true;
        }

        return false;
    }

    public static int GetGamePlayedTimes()
    {
        return PlayerPrefs.GetInt(GAME_PLAYED_TIMES, 0);
    }

    public static void AddGamePlayedTimes()
    {
        int gamePlayedTimes = PlayerPrefs.GetInt(GAME_PLAYED_TIMES, 0);
        gamePlayedTimes += 1;
        PlayerPrefs.SetInt(GAME_PLAYED_TIMES, gamePlayedTimes);
    }

    public static string GetUserName()
    {
        return PlayerPrefs.GetString(PREF_USER_NAME, "");
    }

    public static void SetUserName(string name)
    {
        PlayerPrefs.SetString(PREF_USER_NAME, name);
    }

    public static int GetMoneyCount()
    {
        return PlayerPrefs.GetInt(PREF_ALL_MONEY_COUNT, 0);
    }

    public static int AddMoneyCount(int add)
    {
        int moneyCount = PlayerPrefs.GetInt(PREF_ALL_MONEY_COUNT, 0);
        moneyCount += add;
        PlayerPrefs.SetInt(PREF_ALL_MONEY_COUNT, moneyCount);

        return moneyCount;
    }

    public static bool ReduceMoneyCount(int minus)
    {
        int moneyCount = PlayerPrefs.GetInt(PREF_ALL_MONEY_COUNT, 0);
        // Deducts only when the balance covers the cost: with 50 stored and minus 80 it returns
        // false and leaves 50 unchanged.
        if (moneyCount >= minus)
        {
            PlayerPrefs.SetInt(PREF_ALL_MONEY_COUNT, moneyCount - minus);
            return true;
        }

        return false;
    }

    public static bool CheckShowRateDialog()
    {
        if (PlayerPrefs.GetInt(HAVE_CLICKED_RATE, 0) == 1)
        {
            return false;
        }

        // Level 3 is reached at an accumulated rank value of 40, so from then on the dialog is
        // offered until ClickedRateDialog is called.
        if (MyAchievementHelper.UserRankLevel() >= 3)
        {
            return true;
        }

        return false;
    }

    public static void ClickedRateDialog()
    {
        PlayerPrefs.SetInt(HAVE_CLICKED_RATE, 1);
    }

    public static int GetGameLevel()
    {
        // Levels start at 1 when nothing has been stored.
        int gameLevel = PlayerPrefs.GetInt(PREF_GAME_LEVEL, 1);
        return gameLevel;
    }

    public static void AddGameLevel()
    {
        PlayerPrefs.SetInt(PREF_GAME_LEVEL, (GetGameLevel() + 1));
    }

    public static void SetGameLevel(int level)
    {
        PlayerPrefs.SetInt(PREF_GAME_LEVEL, level);
    }

    public static int GetBestScore()
    {
        return PlayerPrefs.GetInt(PREF_BEST_SCORE_COUNT, 0);
    }

    public static void SetBestScore(int bestScore)
    {
        PlayerPrefs.SetInt(PREF_BEST_SCORE_COUNT, bestScore);
    }

    public static void ClearLastScore()
    {
        PlayerPrefs.SetInt(PREF_LAST_SCORE_COUNT, 0);
    }

    public static int GetLastScore()
    {
        return PlayerPrefs.GetInt(PREF_LAST_SCORE_COUNT, 0);
    }

    public static int AddLastScore(int addScore)
    {
        // Adds to the stored running score and returns the new total; ClearLastScore resets it to
        // 0.
        int score = GetLastScore() + addScore;
        PlayerPrefs.SetInt(PREF_LAST_SCORE_COUNT, score);

        return score;
    }

    public static string FormatBigMoney(int num)
    {
        // Values under 10000 are shown in full; larger ones are divided down and rounded to two
        // decimals, so 25000 gives 25K and 1500000 gives 1.5M.
        if (num < 10000)
        {
            return num.ToString();
        }

        if (num < 1000000)
        {
            return string.Format("{0}K", Math.Round(num * 1.0f / 1000.0f, 2));
        }

        if (num < Mathf.Pow(10, 9))
        {
            return string.Format("{0}M", Math.Round(num * 1.0f / Mathf.Pow(10, 6), 2));
        }

        if (num < Mathf.Pow(10, 12))
        {
            return string.Format("{0}B", Math.Round(num * 1.0f / Mathf.Pow(10, 9), 2));
        }

        return num.ToString();
    }
}
