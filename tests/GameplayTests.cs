using System;
using System.Globalization;
using System.Linq;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The game played through the stand-in player's commands, from the logo on.
public class GameplayTests : GameTest
{
    /// <summary>
    /// Looked up fresh on each read, so it always holds the enemies present at that moment.
    /// </summary>
    static Enemy[] Enemies => GameObject.Find("MainContainer/EnemyContainer").transform.GetComponentsInChildren<Enemy>();
    static PlayerControl Me => GameObject.Find("Player").GetComponent<PlayerControl>();
    /// <summary>
    /// The texts of the score pops now in the scene, such as "-1" after an enemy hits the player.
    /// </summary>
    static string[] Pops => Engine.Objects().Select(go => go.GetComponent<TextMesh>()).Where(t => t != null && t.name == "Score3D(Clone)").Select(t => t.text).ToArray();

    /// <summary>
    /// Waits three seconds for the logo and the home view, then clicks StartBtn and returns only
    /// what the click printed.
    /// </summary>
    string Battle(params string[] args)
    {
        Start(new[] { "Logo" }.Concat(args).ToArray());
        Run("wait 3");
        return Run("click StartBtn");
    }

    // Keeps the player alive, so that only the job under test decides.
    static void Shield() => Me.playerBlood = 100000;

    // Keeps the player from firing: it starts no sentence while it thinks it is throwing one.
    static void HoldFire() => Me.insting = true;

    // Runs frame by frame until the condition holds.
    string Until(Func<string, bool> condition, float seconds)
    {
        // Each wait of 0.034 seconds rounds to a single frame at 30 frames a second, so the
        // condition is checked once per frame, for seconds times 30 frames, before timing out.
        for (int frame = 0; frame < seconds * 30; frame++)
        {
            string printed = Run("wait 0.034");
            if (condition(printed)) return printed;
        }
        throw new TimeoutException();
    }

    // Turns to the enemy at its point nearest the player's facing and waits until the player's letters kill it.
    Enemy KillOne()
    {
        // Each try looks at the screen after half a second and picks a live enemy, one whose state
        // is angry or talking, with the smallest turn. It then waits up to 40 half seconds, which
        // is 20 seconds, for that enemy to die, and shields the player throughout because the
        // player stands still while it is being hit.
        for (int tries = 0; tries < 60; tries++)
        {
            Shield();
            var actors = Actors(Run("wait 0.5"));
            Actor me = actors.First(a => a.Name == "Player");
            Actor target = actors.Where(a => a.Name.StartsWith("Enemy") && (a.State == "angry" || a.State.StartsWith("talk")))
                .OrderBy(a => Math.Abs(Turn(a, me))).FirstOrDefault();
            // The printed positions are rounded to two decimals, so the component is matched by
            // the nearest position instead of by equality.
            Enemy enemy = target == null ? null : Enemies.OrderBy(e => Vector3.Distance(e.transform.position, new Vector3(target.X, 0, target.Z))).First();
            if (enemy == null || enemy.isDead) continue;
            AimAt(target, me);
            for (int i = 0; i < 40 && !enemy.isDead; i++)
            {
                Shield();
                Run("wait 0.5");
            }
            if (enemy.isDead) return enemy;
        }
        throw new TimeoutException();
    }

    [Fact]
    public void TheLogoFadesInAndTheHomeViewFollows()
    {
        Start("Logo");
        // Half a second in, the logo's alpha is near 0.5. A second later no Image Logo line is
        // printed at all, because the screen lists only images that are part-filled or
        // see-through.
        Assert.Matches(@"Image Logo alpha 0\.(4[5-9]|5[0-5])", LastScreen(Run("wait 0.5")));
        Assert.DoesNotContain("Image Logo", LastScreen(Run("wait 0.5")));
        Assert.Contains("Scene loaded: MyGame", Run("wait 1"));
        Assert.NotNull(GameObject.Find("Canvas/HomeView/StartBtn"));
        Assert.Null(GameObject.Find("GameView"));
    }

    [Theory]
    [InlineData("en-GB", "English")]
    [InlineData("zh-CN", "Chinese(Simplified)")]
    [InlineData("zh-TW", "Chinese(Traditional)")]
    [InlineData("fr-FR", "English")]
    public void TheLanguageFollowsTheSystem(string culture, string language)
    {
        // The UI culture is process-wide, so it is restored in finally; tests run one at a time,
        // as GameTest's assembly attribute sets.
        CultureInfo before = CultureInfo.CurrentUICulture;
        CultureInfo.CurrentUICulture = new CultureInfo(culture);
        try
        {
            Start("Logo");
            Assert.Contains("Language: " + language, Run("wait 0.1"));
            Assert.Equal(language, LocalizationManager.CurrentLanguage);
        }
        finally
        {
            CultureInfo.CurrentUICulture = before;
        }
        // The parameters component answers known names and gives null for an unknown one.
        var parameters = new GameObject("Parameters").AddComponent<GlobalParametersExample>();
        Assert.Equal(new[] { "BUNDA", "5", null }, new[] { "WINNER", "NUM PLAYERS", "OTHER" }.Select(parameters.GetParameterValue));
    }

    [Fact]
    public void StartingABattleShowsTheTipsTheFirstWaveAndRunsTheTimer()
    {
        string printed = Battle();
        Assert.Contains("Vibrate: Light", printed);
        // The first tip appears at the click, the second a second later, and the first wave's tip,
        // sound and vibration a second after that.
        Assert.Contains("Text CenterTipText: 准 备", LastScreen(printed));
        Assert.Contains("Text CenterTipText: 游戏开始", LastScreen(Run("wait 1")));
        printed = Run("wait 1");
        Assert.Contains("Sound: zombie_coming", printed);
        Assert.Contains("Vibrate: Medium", printed);
        Assert.Contains("Text EnemyTipText: 第1波 来袭", LastScreen(printed));
        Shield();
        Run("wait 7");
        // Shielded for seven seconds, the time text after the key press shows a whole number of
        // seconds from 1 up.
        Assert.Matches("Text TimeText: [1-9][0-9]*秒", LastScreen(Run("key E")));
    }

    [Fact]
    public void EachWaveBringsMoreAndStrongerEnemiesWhenTheLastAreGone()
    {
        Battle();
        HoldFire();
        Enemy[] first = new Enemy[0];
        // Each enemy as it comes, before the player's letters reach it.
        var born = new System.Collections.Generic.Dictionary<Enemy, string>();
        // Records each new enemy's name, blood and damage as soon as it appears, before any
        // letters could change it. The wave counts as arrived once it has the given number of
        // enemies and each stands within 5.01 of the origin; the extra 0.01 leaves room for
        // rounding at distance 5.
        Func<int, bool> arrived = count =>
        {
            Shield();
            Enemy[] wave = Enemies.Except(first).ToArray();
            foreach (Enemy e in wave) born.TryAdd(e, e.name + " " + e.bloodValume + " " + e.damage);
            return wave.Length == count && wave.All(e => Vector3.Distance(e.transform.position, Vector3.zero) < 5.01f);
        };
        Until(_ => arrived(3), 20);
        Assert.Equal(new[] { "Enemy_1(Clone) 10 1" }, born.Values.Distinct());
        first = Enemies;
        // The three enemies of the first wave each take a different attack position.
        Assert.Equal(3, first.Select(e => e.GetComponent<EnemyControl>().attackPosIndex).Distinct().Count());
        foreach (Enemy enemy in first) enemy.GetComponent<EnemyControl>().Dead();
        string printed = Until(p => p.Contains("Text EnemyTipText: 第2波 来袭"), 5);
        // Between waves the player is shown facing 180 in the win state.
        Assert.Contains("Player at (0.00, 0.00, 0.00) facing 180 win", printed);
        born.Clear();
        Until(_ => arrived(4), 20);
        Assert.Equal(new[] { "Enemy_2(Clone) 20 2" }, born.Values.Distinct());
    }

    [Fact]
    public void EnemiesThrowTheirSentenceAtThePlayerAndDieOnTheirOwn()
    {
        Battle();
        HoldFire();
        // Hold fire lets the first enemy's sentence land: blood falls below 100, the life bar
        // drops into the 0.9 range and a "-1" pop appears.
        string printed = Until(p => Me.playerBlood < 100, 15);
        Assert.Matches(@"Image LifeBar: 0\.9\d", LastScreen(printed));
        Assert.Contains("-1", Pops);
        Shield();
        Func<Enemy, bool> atPoint = e => Vector3.Distance(e.transform.position, Vector3.zero) < 5.01f;
        Until(_ => Enemies.Any(atPoint), 15);
        Enemy enemy = Enemies.First(atPoint);
        for (int i = 0; i < 21; i++)
        {
            Shield();
            Run("wait 1");
        }
        // After 21 seconds the enemy object is destroyed while isDead is still false, so it went
        // away on its own and was not killed.
        Assert.False(enemy);
        Assert.False(enemy.isDead);
    }

    [Fact]
    public void AimingTurnsThePlayerAndItsLettersKillTheEnemyFaced()
    {
        Battle();
        Run("drag 0 TouchUI");
        Enemy enemy = KillOne();
        string screen = LastScreen(Run("wait 0.1"));
        Actor me = Actors(screen).First(a => a.Name == "Player");
        // The player's facing is brought into the range -180 to 180 and must be within 2 degrees
        // of the enemy's bearing from the origin.
        Assert.Equal(Math.Atan2(enemy.transform.position.x, enemy.transform.position.z) * 180 / Math.PI, me.Facing - (me.Facing > 180 ? 360 : 0), 2.0);
        Assert.True(enemy.isStop);
        // One kill leaves the skill mask's fill at a whole tenth.
        Assert.Matches(@"Image SkillMask: 0\.\d0", screen);
        Assert.Contains(Pops, pop => pop != "-1");
    }

    [Fact]
    public void KillsRaiseTheLevelAndTheNextStartContinuesFromIt()
    {
        Assert.Contains("Text LvText: Lv.1", LastScreen(Battle()));
        Run("drag 0 TouchUI");
        // While still at level 1, each kill adds exactly 10 experience.
        while (Me.level == 1)
        {
            KillOne();
            if (Me.level == 1) Assert.Equal(10, Me.ex);
        }
        string screen = LastScreen(Run("wait 0.1"));
        Assert.Contains("Text LvText: Lv.2", screen);
        Assert.Contains("Text DamageText: 攻击力：4", screen);
        while (Me.ex == 0) KillOne();
        int level = Me.level, ex = Me.ex;
        // Quitting saves progress; the next battle shows the same level and experience.
        player.Command("quit");
        Assert.Contains("Text LvText: Lv." + level, LastScreen(Battle()));
        Assert.Equal(ex, Me.ex);
    }

    [Fact]
    public void TheSkillOpensAfterTenKillsAndClearsTheField()
    {
        Battle();
        // The mask lies over the button at the same place, so before the skill is ready the click
        // goes to the mask.
        Assert.Contains("Click on SkillBtn caught by SkillMask", Run("click SkillBtn"));
        Run("drag 0 TouchUI");
        for (int kill = 0; kill < 11; kill++) KillOne();
        Assert.Contains("Image SkillMask: 0.00", LastScreen(Run("wait 0.1")));
        Until(_ => { Shield(); return Enemies.Any(e => !e.isDead); }, 20);
        Enemy[] field = Enemies;
        string printed = Run("click SkillBtn");
        Assert.Contains("Click SkillBtn", printed);
        Assert.Contains("Sound: boom", printed);
        // One use of the skill puts twenty skill texts on the screen.
        Assert.Equal(20, LastScreen(printed).Split("Text SkillText(Clone): ").Length - 1);
        // Each enemy on the field shows a pop equal to its whole blood, and all of them are gone
        // 2.1 seconds later.
        Assert.All(field, e => Assert.Contains("-" + e.bloodValume, Pops));
        Shield();
        Run("wait 2.1");
        Assert.All(field, e => Assert.False(e));
        Assert.Contains("caught by SkillMask", Run("click SkillBtn"));
    }

    [Fact]
    public void AtZeroBloodTheEndViewShowsTheTimePlayedAndTimeStops()
    {
        Battle();
        // Unshielded, forty seconds is enough for the player's blood to reach zero.
        string printed = Run("wait 40");
        Assert.Contains("Sound: fail", printed);
        Assert.Matches("Sound paused: Music[1-3]", printed);
        Assert.Matches("Text TimeText: [1-9][0-9]*秒", LastScreen(printed));
        Assert.Equal(0f, Me.lifeBar.fillAmount);
        float stopped = Time.time;
        Run("wait 1");
        // Time.time does not move after the end, so game time has stopped.
        Assert.Equal(stopped, Time.time);
    }

    [Fact]
    public void RestartCountsPlaysAndShowsAnAdFromTheThird()
    {
        Battle();
        for (int play = 1; play <= 3; play++)
        {
            Run("key E");
            string printed = Run("click RestartBtn");
            Assert.Contains("TalkingData OnEvent: PlayTimes playTimes=" + play, printed);
            Assert.Contains("Scene loaded: MyGame", printed);
            // Plays are counted from 1 on each restart, and the video ad is shown only on the
            // third.
            Assert.Equal(play == 3, printed.Contains("Ad shown: video"));
            Assert.Contains("Text LvText: Lv.1", LastScreen(Run("wait 1", "click StartBtn")));
        }
    }

    [Fact]
    public void MusicPlaysAFirstTrackThenThePianoTracks()
    {
        Start("Logo");
        Assert.Matches("Sound: Music[1-3]", Run("wait 2"));
        Assert.Null(GameObject.Find("Music/PianoPlayer"));
        player.Command("quit");
        // Three counted plays are enough for the next start to pick a piano track and create the
        // PianoPlayer.
        for (int play = 0; play < 3; play++) Constants.AddGamePlayedTimes();
        Start("Logo");
        Assert.Matches("Sound: Music[4-9]", Run("wait 2"));
        Assert.NotNull(GameObject.Find("Music/PianoPlayer"));
    }

    [Theory]
    [InlineData(1920, 1080, 60f)]
    [InlineData(1024, 768, 70f)]
    [InlineData(2436, 1125, 50f)]
    [InlineData(1000, 1000, 60f)]
    public void TheCameraFitsTheScreenAndFollowsThePlayer(int width, int height, float view)
    {
        Start("Logo", "-screen-width", width.ToString(), "-screen-height", height.ToString());
        // The field of view depends on the screen shape: 16:9 and square screens give 60, 4:3
        // gives 70, and the wider 2436 by 1125 gives 50.
        Assert.Contains("field of view " + view, LastScreen(Run("wait 1.2")));
        Assert.Contains("Camera Main Camera at (0.00, 10.00, -7.00) field of view " + view, LastScreen(Run("wait 3")));
        Transform cam = Camera.main.transform;
        // The camera's forward direction points at the origin to within 0.001.
        Assert.True(Vector3.Distance(cam.forward, (Vector3.zero - cam.position).normalized) < 0.001f);
    }
}
