using System;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using MyTools;
using UnityEngine;
using Xunit;

public class ConstantsTests : GameTest
{
    [Fact]
    public void SwitchesAreOnUntilTurnedOff()
    {
        // Both switches read true in a fresh settings file; once set to false they stay false.
        Assert.True(Constants.IsUseAudio() && Constants.IsUseViber());
        Constants.SetUseAudio(false);
        Constants.SetUseViber(false);
        Assert.False(Constants.IsUseAudio() || Constants.IsUseViber());
    }

    [Fact]
    public void MoneyIsTakenOnlyWhenTheBalanceCoversIt()
    {
        Assert.Equal(30, Constants.AddMoneyCount(30));
        // A 50 charge against a balance of 30 is refused and leaves the balance at 30, while a
        // charge of exactly 30 goes through and leaves 0.
        Assert.False(Constants.ReduceMoneyCount(50));
        Assert.Equal(30, Constants.GetMoneyCount());
        Assert.True(Constants.ReduceMoneyCount(30));
        Assert.Equal(0, Constants.GetMoneyCount());
    }

    [Fact]
    public void LevelScoresAndPlaysAreKept()
    {
        Assert.Equal(1, Constants.GetGameLevel());
        Constants.AddGameLevel();
        Assert.Equal(2, Constants.GetGameLevel());
        Constants.SetBestScore(120);
        Assert.Equal(120, MyAchievementHelper.BestScoreNumber());
        Constants.AddLastScore(5);
        // AddLastScore returns the running total, so 5 then 3 gives 8.
        Assert.Equal(8, Constants.AddLastScore(3));
        Constants.ClearLastScore();
        Assert.Equal(0, Constants.GetLastScore());
        Constants.AddGamePlayedTimes();
        Assert.Equal(1, Constants.GetGamePlayedTimes());
        // IsFirstPlay answers true only once, so the second call already sees false.
        Assert.True(Constants.IsFirstPlay());
        Assert.False(Constants.IsFirstPlay());
    }

    [Fact]
    public void RateDialogFromRankLevelThreeUntilClicked()
    {
        // The dialog stays off at rank value 39 and turns on at 40. By the rank table below, 20
        // reaches level 2 and 20 more reaches level 3, which matches the test name.
        MyAchievementHelper.AddRankValue(39);
        Assert.False(Constants.CheckShowRateDialog());
        MyAchievementHelper.AddRankValue(1);
        Assert.True(Constants.CheckShowRateDialog());
        Constants.ClickedRateDialog();
        Assert.False(Constants.CheckShowRateDialog());
    }

    /// <summary>
    /// The cases cover one value per band: 9999 is printed as is, 25000 loses three digits and
    /// gains K, 1234567 keeps two decimals as 1.23M, and 1500000000 becomes 1.5B with the trailing
    /// zero dropped.
    /// </summary>
    [Theory]
    [InlineData(9999, "9999")]
    [InlineData(25000, "25K")]
    [InlineData(1234567, "1.23M")]
    [InlineData(1500000000, "1.5B")]
    public void BigMoneyIsShortenedPerBand(int money, string text) => Assert.Equal(text, Constants.FormatBigMoney(money));
}

public class AchievementTests : GameTest
{
    /// <summary>
    /// Writes the last login as a local time some days back, in the format the helper stores, so a
    /// test can fake a login on an earlier day.
    /// </summary>
    static void LastLogin(int daysAgo) =>
        PlayerPrefs.SetString(MyAchievementHelper.PREF_LAST_LOGIN_DATE, DateTime.Now.AddDays(-daysAgo).ToString("yyyy-MM-dd HH:mm:ss"));

    [Fact]
    public void LoginStreakGrowsDayByDayAndResetsAfterAGap()
    {
        // A second check on the same day keeps the streak at 1, and each check after a faked login
        // one day earlier adds a day.
        Assert.Equal(1, MyAchievementHelper.CheckKeepLoginDays());
        Assert.Equal(1, MyAchievementHelper.CheckKeepLoginDays());
        for (int day = 2; day <= 3; day++)
        {
            LastLogin(1);
            Assert.Equal(day, MyAchievementHelper.CheckKeepLoginDays());
        }
        Assert.Equal(3, MyAchievementHelper.CheckKeepLoginDays());
        Assert.True(MyAchievementHelper.AchieveKeepLogin3Days());
        Assert.False(MyAchievementHelper.AchieveKeepLogin7Days());
        // A gap of three days resets the streak to 1.
        LastLogin(3);
        Assert.Equal(1, MyAchievementHelper.CheckKeepLoginDays());
    }

    /// <summary>
    /// Columns are rank value, level, progress in the level and the level's width. Level 1 needs 20
    /// and 19 gives 19 of 20; exactly 20 gives level 2 at 0 of 20; 150 gives level 6 at 10 of 40;
    /// and at level 16 the progress climbs to 120 of 120, with 1020 still at level 16.
    /// </summary>
    [Theory]
    [InlineData(19, 1, 19, 20)]
    [InlineData(20, 2, 0, 20)]
    [InlineData(150, 6, 10, 40)]
    [InlineData(1019, 16, 119, 120)]
    [InlineData(1020, 16, 120, 120)]
    public void RankLevelAndProgress(int value, int level, int progress, int width)
    {
        MyAchievementHelper.AddRankValue(value);
        Assert.Equal(level, MyAchievementHelper.UserRankLevel());
        Assert.Equal(new[] { level, progress, width }, MyAchievementHelper.UserRankData());
    }

    [Fact]
    public void CountersReachTheirAchievements()
    {
        // The diamond achievement needs exactly 100 counts: it is still off after 99 and on after
        // the hundredth.
        for (int i = 0; i < 99; i++) MyAchievementHelper.AddEatDiamondCount();
        Assert.False(MyAchievementHelper.AchieveEatDiamond100());
        MyAchievementHelper.AddEatDiamondCount();
        Assert.True(MyAchievementHelper.AchieveEatDiamond100() && !MyAchievementHelper.AchieveEatDiamond500());
        for (int i = 0; i < 20; i++) MyAchievementHelper.AddHitEnemyCount();
        for (int i = 0; i < 5; i++) MyAchievementHelper.AddFirstPlaceCount();
        Assert.True(MyAchievementHelper.HitEnemyCount20() && MyAchievementHelper.AchieveFirstTimes5());
        Assert.True(MyAchievementHelper.CheckBestScore(500));
        // CheckBestScore reports a new best only the first time, so the same 500 a second time
        // gives false.
        Assert.False(MyAchievementHelper.CheckBestScore(500));
        Assert.True(MyAchievementHelper.AchieveBestScore500());
        // A rank value of 100 reaches at least level 5 but stays below level 10.
        MyAchievementHelper.AddRankValue(100);
        Assert.True(MyAchievementHelper.AchieveUserLevel3() && MyAchievementHelper.AchieveUserLevel5());
        Assert.False(MyAchievementHelper.AchieveUserLevel10());
    }
}

public class ToolTests : GameTest
{
    [Fact]
    public void GameDataColoursStatsAndFirstGame()
    {
        // The expected colours are 0 to 255 channel values scaled to the 0 to 1 range used by
        // Color.
        Assert.Equal(new Color(1f, 206 / 255f, 0f, 1f), MyGameData.playerColors[0]);
        Assert.Equal(new Color(112 / 255f, 0f, 162 / 255f, 1f), MyGameData.enemyColors[3]);
        // At level 3 the tables give player blood 300, player damage 6, enemy blood 30, enemy
        // damage 3 and 30 experience for the level.
        Assert.Equal(new[] { 300, 6, 30, 3, 30 }, new[] { MyGameData.GetPlayerBloodValume(3), MyGameData.GetPlayerdamages(3),
            MyGameData.GetEnemyBloodValume(3), MyGameData.GetEnemydamages(3), MyGameData.GetUpgradeLevelEx(3) });
        Assert.True(MyGameData.isFirstGame());
        Assert.False(MyGameData.isFirstGame());
    }

    [Fact]
    public void TimestampsConvertBothWays()
    {
        var date = new DateTime(2020, 1, 2, 3, 4, 5, DateTimeKind.Utc);
        // The conversion is checked with a UTC time, both to seconds and back.
        Assert.Equal(1577934245, DateTools.DateTimeToUnixTimestamp(date));
        Assert.Equal(date, DateTools.UnixTimestampToDateTime(DateTime.UtcNow, 1577934245));
        long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        Assert.InRange(DateTools.GetTimeStamp(true), now - 1, now + 1);
        // With true the stamp is in seconds and otherwise in milliseconds; the ranges allow for
        // the clock moving between the two reads.
        Assert.InRange(DateTools.GetTimeStamp(), now * 1000 - 1000, now * 1000 + 2000);
    }

    /// <summary>
    /// Each case puts a stamp that many seconds before now. The expected counts are whole
    /// quotients: 100 days over 30 gives 3, 20 days over 7 gives 2, and 5 hours 1 minute gives 5. A
    /// stamp 60 seconds in the future still reads as 1 second.
    /// </summary>
    [Theory]
    [InlineData(100 * 86400, "3个月前")]
    [InlineData(70 * 86400, "2个月前")]
    [InlineData(40 * 86400, "1个月前")]
    [InlineData(20 * 86400, "2周前")]
    [InlineData(10 * 86400, "1周前")]
    [InlineData(3 * 86400 + 600, "3天前")]
    [InlineData(5 * 3600 + 60, "5小时前")]
    [InlineData(10 * 60 + 5, "10分钟前")]
    [InlineData(30, "30秒前")]
    [InlineData(-60, "1秒前")]
    public void RelativeTimePerBand(long secondsAgo, string text) =>
        Assert.Equal(text, DateTools.DateStringFromNow((DateTimeOffset.UtcNow.ToUnixTimeSeconds() - secondsAgo).ToString()));

    [Fact]
    public void RandomNamesComeFromTheShippedList()
    {
        string list = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "RandomNames.json"));
        // The seed makes the draw repeatable, and the names are checked as whole quoted entries of
        // the shipped list, not as any substring of it.
        var names = new MyRandomName(new System.Random(7)).RandomNames(20);
        Assert.Equal(20, names.Count);
        Assert.All(names, name => Assert.Contains("\"" + name + "\"", list));
        // A fresh generator with the same seed gives the same first five names, so the order
        // depends only on the seed.
        Assert.Equal(names.Take(5), new MyRandomName(new System.Random(7)).RandomNames(5));
    }

    [Fact]
    public void GameObjectToolsSearchTheWholeTreeAndSetLayers()
    {
        var root = new GameObject("Root");
        var child = new GameObject("Child");
        var other = new GameObject("Other");
        var deep = new GameObject("Deep");
        child.transform.parent = root.transform;
        other.transform.parent = root.transform;
        deep.transform.parent = child.transform;
        // The child is made inactive so the checks below show that searches and layer setting also
        // reach inactive objects.
        child.SetActive(false);
        deep.tag = "Enemy";
        child.AddComponent<Camera>();
        deep.AddComponent<Camera>();
        // FindChildWithName matches the root itself as well as any depth below it, and returns
        // null when no name matches.
        Assert.Same(deep, GameObjectTools.FindChildWithName(root, "Deep"));
        Assert.Same(root, GameObjectTools.FindChildWithName(root, "Root"));
        Assert.Null(GameObjectTools.FindChildWithName(root, "None"));
        Assert.Same(deep, GameObjectTools.FindChildWithTag(root.transform, "Enemy"));
        Assert.Null(GameObjectTools.FindChildWithTag(root.transform, "Player"));
        GameObjectTools.SetLayerRecursive(root.transform, 5);
        Assert.All(new[] { root, child, other, deep }, go => Assert.Equal(5, go.layer));
        // Only the child's camera is returned; the deep object's camera sits one level further
        // down and is left out.
        Assert.Equal(new[] { child.GetComponent<Camera>() }, GameObjectTools.GetComponentsInDirectChildren<Camera>(root));
    }

    [Fact]
    public void NetworkIsAvailableWhenAnInterfaceIsUp()
    {
        // The expected answer is computed independently: any interface that is up and not
        // loopback.
        bool up = NetworkInterface.GetAllNetworkInterfaces()
            .Any(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback);
        Assert.Equal(up, NetworkTools.CheckNetworkAvailable());
    }
}
