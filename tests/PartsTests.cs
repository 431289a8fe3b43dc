using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class AudioTests : GameTest
{
    /// <summary>
    /// Loaded once per test instance; every play below uses this clip.
    /// </summary>
    readonly AudioClip clip = Resources.Load<AudioClip>("Sounds/boom");

    [Fact]
    public void AudioManagerPlaysOnAnEmitterOrAtAPointForTheClipsLength()
    {
        AudioManager manager = new GameObject("Audio").AddComponent<AudioManager>();
        Assert.Same(manager, AudioManager.GetInstance());
        Transform emitter = new GameObject("Emitter").transform;
        emitter.position = new Vector3(1, 2, 3);
        AudioSource onEmitter = manager.Play(clip, emitter, 0.5f);
        AudioSource atPoint = manager.Play(clip, new Vector3(4, 5, 6));
        Assert.Equal("Audio: boom", onEmitter.name);
        Assert.Same(emitter, onEmitter.transform.parent);
        Assert.Equal(new Vector3(1, 2, 3), onEmitter.transform.position);
        Assert.Equal(new Vector3(4, 5, 6), atPoint.transform.position);
        // Each play prints one Sound line, so two plays give two.
        Assert.Equal(2, output.ToString().Split("Sound: boom").Length - 1);
        Run("wait 0.4");
        Assert.True(onEmitter && atPoint);
        // Both sources still exist at 0.4 seconds and are gone at 0.6, which is when the clip
        // ends.
        Run("wait 0.2");
        Assert.False(onEmitter || atPoint);
    }

    [Fact]
    public void BaseAudioControllerDelaysLoopsAndHonoursTheAudioSwitch()
    {
        BaseAudioController audio = new GameObject("Helper").AddComponent<BaseAudioController>();
        // The delayed source is silent at 0.9 seconds, plays at 1.1 and is gone at 1.6. The looped
        // source keeps playing.
        AudioSource delayed = audio.PlayDelay(clip, Vector3.zero, 1f);
        AudioSource looped = audio.PlayLoop(clip, Vector3.zero);
        Run("wait 0.9");
        Assert.False(delayed.isPlaying);
        Run("wait 0.2");
        Assert.True(delayed.isPlaying);
        Run("wait 0.5");
        Assert.False(delayed);
        Assert.True(looped.isPlaying);
        Constants.SetUseAudio(false);
        // With audio turned off, a play at a point returns null, while a play on a transform still
        // returns a source.
        Assert.Null(audio.Play(clip, Vector3.zero));
        Assert.NotNull(audio.Play(clip, audio.transform));
    }
}

public class EffectTests : GameTest
{
    static GameObject Template(string name)
    {
        // Inactive, so the template itself shows nothing and runs no scripts; only its clones are
        // made active.
        var go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    [Fact]
    public void CollectEffectFliesCoinsOrDiamondsToTheirEndAndCallsBack()
    {
        int calls = 0;
        var effects = new List<CollectEffectScript>();
        foreach (int type in new[] { 0, 1 })
        {
            CollectEffectScript effect = new GameObject("Collect").AddComponent<CollectEffectScript>();
            effect.coinCount = 3;
            effect.coinPrefab = Template("Coin");
            effect.diamodPrefab = Template("Diamond");
            effect.endPointTrans = new GameObject("CoinEnd").transform;
            effect.endPointTrans2 = new GameObject("DiamondEnd").transform;
            effect.endPointTrans.position = new Vector3(500, 300, 0);
            effect.endPointTrans2.position = new Vector3(-500, 300, 0);
            // Each effect is started twice with the same callback counter. Type 0 flies coins to
            // the first end point and type 1 flies diamonds to the second.
            effect.StartCollectEffect(type, () => calls++);
            effect.StartCollectEffect(type, () => calls++);
            effects.Add(effect);
        }
        Run("wait 0.95");
        // Skip(1) drops the effect's own transform and leaves only the flying clones.
        Transform[] coins = effects[0].GetComponentsInChildren<Transform>().Skip(1).ToArray();
        Transform[] diamonds = effects[1].GetComponentsInChildren<Transform>().Skip(1).ToArray();
        Assert.Equal(3, coins.Count(t => t.name == "Coin(Clone)" && Vector3.Distance(t.position, new Vector3(500, 300, 0)) < 0.01f));
        Assert.Equal(3, diamonds.Count(t => t.name == "Diamond(Clone)" && Vector3.Distance(t.position, new Vector3(-500, 300, 0)) < 0.01f));
        Run("wait 0.2");
        // Four starts end with three clones per effect and a total of two callbacks, one per
        // effect, after which both effects are destroyed.
        Assert.Equal(2, calls);
        Assert.False(effects[0] || effects[1]);
    }

    [Fact]
    public void VfxHelperReusesPooledEffectsUntilItGoes()
    {
        VfxHelper helper = new GameObject("Vfx").AddComponent<VfxHelper>();
        helper.objectPoolTrans = new GameObject("Pool").transform;
        helper.touchPopGo = Template("TouchPop");
        helper.fireworkdsGo = Template("Fireworks");
        helper.score3DPrefab = Template("Score");
        helper.score3DPrefab.AddComponent<TextMesh>();
        helper.PlayTouchPop(Vector3.one);
        GameObject pop = helper.objectPoolTrans.GetChild(0).gameObject;
        Run("wait 1.1");
        Assert.False(pop.activeSelf);
        helper.PlayTouchPop(Vector3.zero);
        // After it has gone inactive, the next pop reuses the pooled object, so the pool still
        // holds one child and that child is active again.
        Assert.Equal(1, helper.objectPoolTrans.childCount);
        Assert.True(pop.activeSelf);
        // Smaller amounts get a bigger font: 7 gives 100, 42 gives 90 and 250 gives 80.
        foreach (var (cut, size) in new[] { (7, 100), (42, 90), (250, 80) })
        {
            helper.PlayMoneyTextUp(Vector3.zero, cut);
            TextMesh text = helper.objectPoolTrans.GetChild(helper.objectPoolTrans.childCount - 1).GetComponent<TextMesh>();
            Assert.Equal("+" + cut, text.text);
            Assert.Equal(size, text.fontSize);
        }
        helper.PlayFireworks();
        Assert.NotNull(GameObject.Find("Fireworks(Clone)"));
        Run("wait 5.1");
        Assert.Null(GameObject.Find("Fireworks(Clone)"));
        // Destroying the helper also removes the pooled pop, even though the pool is a separate
        // object.
        UnityEngine.Object.Destroy(helper.gameObject);
        Run("wait 0.1");
        Assert.False(pop);
    }

    [Fact]
    public void ScorePopShowsTheCutAndRisesUntilItGoes()
    {
        ScoreTextController controller = new GameObject("Scores").AddComponent<ScoreTextController>();
        controller.score3DPrefab = Template("Score3D");
        controller.score3DPrefab.AddComponent<TextMesh>();
        // The pop sizes go the same way as the money texts: 150 gives 80, 12 gives 90 and 2 gives
        // 100. Each pop is gone before the next is made, so Find returns the new one.
        foreach (var (cut, size) in new[] { (150, 80), (12, 90), (2, 100) })
        {
            controller.CreateScore3D(Vector3.zero, cut);
            TextMesh pop = GameObject.Find("Score3D(Clone)").GetComponent<TextMesh>();
            Assert.Equal("-" + cut, pop.text);
            Assert.Equal(size, pop.fontSize);
            Run("wait 0.5");
            Assert.True(pop.transform.position.y > 0.5f);
            Run("wait 0.6");
            Assert.False(pop);
        }
    }

    [Fact]
    public void SlideHandSwingsUntilDisabled()
    {
        GameObject tip = Template("DragTip");
        Image hand = new GameObject("Hand", typeof(RectTransform)).AddComponent<Image>();
        hand.transform.parent = tip.transform;
        tip.AddComponent<SlideHandScript>().slidePlayImg = hand;
        // The hand is parented and its script field set while the tip is inactive, so the script
        // starts only when the tip is turned on.
        tip.SetActive(true);
        Run("wait 0.6");
        // The hand swings out to x 350 by 0.6 seconds and back to 0 by 1.2; once it is disabled it
        // stays where it was.
        Assert.Equal(350f, hand.transform.position.x, 0.5f);
        Run("wait 0.6");
        Assert.Equal(0f, hand.transform.position.x, 0.5f);
        Run("wait 0.3");
        tip.SetActive(false);
        float stopped = hand.transform.position.x;
        Run("wait 0.3");
        Assert.Equal(stopped, hand.transform.position.x);
    }

    [Fact]
    public void InfinityCursorWalksTheFigureEight()
    {
        GameObject view = Template("Infinity");
        Transform cursor = new GameObject("Cursor").transform;
        cursor.parent = view.transform;
        view.AddComponent<InfinityViewScript>().handCursor = cursor;
        view.SetActive(true);
        // Records only positions that differ from the last one, so the list is the cursor's path
        // without repeats.
        var seen = new List<Vector3> { cursor.localPosition };
        for (int i = 0; i < 70; i++)
        {
            Run("wait 0.034");
            if (!seen.Last().Equals(cursor.localPosition)) seen.Add(cursor.localPosition);
        }
        Assert.Equal(new[] { new Vector3(35, -35, 0), new Vector3(45, -17.5f, 0), new Vector3(55, 0, 0) }, seen.Take(3));
        int end = seen.IndexOf(new Vector3(-25, -90, 0));
        // The path reaches (-25, -90) and afterwards returns to the start point (35, -35), so it
        // loops.
        Assert.True(end > 0 && seen.Skip(end).Contains(new Vector3(35, -35, 0)));
    }

    [Fact]
    public void SkillTextsFlySidewaysForFiveSeconds()
    {
        SkillWeaponMove right = new GameObject("Right").AddComponent<SkillWeaponMove>();
        SkillWeaponMove left = new GameObject("Left").AddComponent<SkillWeaponMove>();
        // With moveBool set the text moves right, and otherwise left; at speed 10, one second
        // takes it 300 units, and both are destroyed before 5.1 seconds.
        right.moveBool = true;
        right.speed = left.speed = 10;
        Run("wait 1");
        Assert.Equal(300f, right.transform.localPosition.x);
        Assert.Equal(-300f, left.transform.localPosition.x);
        Run("wait 4.1");
        Assert.False(right || left);
    }
}

public class TouchTests : GameTest
{
    /// <summary>
    /// Every touch test has an event system and an event trigger called Panel, so that a drag with
    /// the name Panel counts as over the UI.
    /// </summary>
    public TouchTests()
    {
        new GameObject("EventSystem").AddComponent<EventSystem>();
        new GameObject("Panel").AddComponent<EventTrigger>();
    }

    [Fact]
    public void GlobalTouchManagerReportsWorldTouchesAndDoubleClicks()
    {
        GlobalTouchManager manager = new GameObject("Touch").AddComponent<GlobalTouchManager>();
        Assert.Same(manager, GlobalTouchManager.GetInstance());
        var events = new List<string>();
        GlobalTouchManager.TouchDownDelegate down = p => events.Add("down " + p.x);
        GlobalTouchManager.TouchMoveDelegate move = d => events.Add("move " + d.x);
        GlobalTouchManager.TouchUpDelegate up = () => events.Add("up");
        GlobalTouchManager.TouchDownEvent += down;
        GlobalTouchManager.TouchMoveEvent += move;
        GlobalTouchManager.TouchUpEvent += up;
        try
        {
            Run("drag 100");
            // A drag of 100 starts at the centre, 960, and moves in ten steps of 10 pixels; each
            // step is reported as 1, followed by one up.
            Assert.Equal(new[] { "down 960" }.Concat(Enumerable.Repeat("move 1", 10)).Append("up"), events);
            events.Clear();
            // While the pointer is over the UI, none of these events are raised.
            Run("drag 100 Panel");
            Assert.Empty(events);
        }
        finally
        {
            GlobalTouchManager.TouchDownEvent -= down;
            GlobalTouchManager.TouchMoveEvent -= move;
            GlobalTouchManager.TouchUpEvent -= up;
        }
        // After the two drags, the double click reads false at once and true after 0.2 seconds; it
        // is used up by that read, and after a further 0.7 seconds it is false.
        Assert.False(manager.IsDoubleClick());
        Run("wait 0.2");
        Assert.True(manager.IsDoubleClick());
        Assert.False(manager.IsDoubleClick());
        Run("wait 0.7");
        Assert.False(manager.IsDoubleClick());
    }

    [Fact]
    public void GlobalTouchManager2ReportsDownAndUp()
    {
        new GameObject("Touch").AddComponent<GlobalTouchManager2>();
        var events = new List<string>();
        GlobalTouchManager2.TouchDownDelegate down = () => events.Add("down");
        GlobalTouchManager2.TouchUpDelegate up = () => events.Add("up");
        GlobalTouchManager2.TouchDownEvent += down;
        GlobalTouchManager2.TouchUpEvent += up;
        try
        {
            // Only the drag that is not over the UI is reported, as one down and one up; moves are
            // not reported.
            Run("drag -50", "drag -50 Panel");
            Assert.Equal(new[] { "down", "up" }, events);
        }
        finally
        {
            GlobalTouchManager2.TouchDownEvent -= down;
            GlobalTouchManager2.TouchUpEvent -= up;
        }
    }

    [Fact]
    public void PinchZoomsTheCameraAndItSpringsBackIntoRange()
    {
        Camera cam = new GameObject("Camera").AddComponent<Camera>();
        new GameObject("Touch").AddComponent<GlobalTouchManager3>().selectedCam = cam;
        cam.orthographicSize = 9.5f;
        // A closing pinch of 2000 takes the view from 9.5 past 10.5, and one second later it
        // springs back to 10. An opening pinch takes it from 4.2 below 3.9, and it springs back to
        // 4.
        Run("pinch -2000");
        Assert.True(cam.orthographicSize > 10.5f);
        Run("wait 1");
        Assert.Equal(10f, cam.orthographicSize, 0.01f);
        cam.orthographicSize = 4.2f;
        Run("pinch 200");
        Assert.True(cam.orthographicSize < 3.9f);
        Run("wait 1");
        Assert.Equal(4f, cam.orthographicSize, 0.01f);
    }
}

public class ServiceTests : GameTest
{
    MyCrossShare Launch()
    {
        var go = new GameObject("Share");
        // The object stays inactive until all fields are set, so no script runs on a half-built
        // object.
        go.SetActive(false);
        MyCrossShare share = go.AddComponent<MyCrossShare>();
        share.shareItems = "ABC".Select((c, i) => new MyCrossShare.CrossShareItem { name = c.ToString(), appID = (i + 1).ToString() }).ToArray();
        share.shareBtn = go.AddComponent<Button>();
        share.screenshotImg = go.AddComponent<Image>();
        // The name text is private, so it is set through reflection.
        typeof(MyCrossShare).GetField("shareNameText", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(share, go.AddComponent<Text>());
        share.InitShareItems();
        return share;
    }

    static string Shown(MyCrossShare share) => share.GetComponent<Text>().text;

    [Fact]
    public void CrossShareShowsOneItemPerLaunchSkippingClickedOnes()
    {
        // Each launch shows the next item: A, then B. B is clicked, which opens the link for app
        // id 2 and destroys the share object; the later launches then show C and go on to A,
        // skipping B.
        Assert.Equal("A", Shown(Launch()));
        MyCrossShare clicked = Launch();
        Assert.Equal("B", Shown(clicked));
        clicked.ClickShare();
        Run("wait 0.1");
        Assert.Contains("Open URL: https://itunes.apple.com/app/id2", output.ToString());
        Assert.False(clicked);
        Assert.Equal("C", Shown(Launch()));
        Assert.Equal("A", Shown(Launch()));
    }

    [Fact]
    public void AdsPauseTimeAndReportTheirOutcomeToOneKeptManager()
    {
        UnityAdsManager ads = UnityAdsManager.Instance;
        UnityAdsManager second = new GameObject("Second").AddComponent<UnityAdsManager>();
        SceneManager.LoadScene("Empty");
        Run("wait 0.1");
        // Across the scene load the first manager is kept and remains the instance, while the
        // second one is destroyed.
        Assert.True(ads && !second);
        Assert.Same(ads, UnityAdsManager.Instance);
        string result = "";
        foreach (ShowResult outcome in new[] { ShowResult.Finished, ShowResult.Skipped, ShowResult.Failed })
        {
            // Each ad stops time while it shows and starts it again by 1.1 seconds. Finished calls
            // the success callback, while Skipped and Failed call the failure one.
            Advertisement.nextResult = outcome;
            ads.ShowRewardVideo(() => result += "ok ", () => result += "fail ");
            Assert.Equal(0f, Time.timeScale);
            Run("wait 1.1");
            Assert.Equal(1f, Time.timeScale);
        }
        Advertisement.nextResult = ShowResult.Finished;
        ads.ShowVideo(() => result += "video", null);
        Run("wait 1.1");
        Assert.Equal("ok fail fail video", result);
    }

    [Fact]
    public void DataLogSendsTheSessionAndTheEvents()
    {
        DataLogScript script = new GameObject("DataLog").AddComponent<DataLogScript>();
        Run("wait 0.1");
        DataLog.SavePlayTimes(3);
        DataLog.FinishLevel("2");
        DataLog.FailLevel("4");
        UnityEngine.Object.Destroy(script.gameObject);
        // Run returns only what was printed since it was called, so the earlier output is added to
        // cover the whole session, from start to end.
        string printed = output.ToString() + Run("wait 0.1");
        foreach (string call in new[] { "OnStart: YOUR_TALKINGDATA_APP_ID, TalkingData", "SetAccountType: " + Environment.MachineName + " ANONYMOUS",
            "OnEvent: PlayTimes playTimes=3", "OnEvent: FinishLevel level=2", "mission completed: Level 2 Completed",
            "OnEvent: FailLevel level=4, deviceID=" + Environment.MachineName, "mission completed: FailLevel 4", "OnEnd" })
        {
            Assert.Contains("TalkingData " + call, printed);
        }
    }
}
