/*
 * Drives the UI flow of a run: the home screen, a timed ready/start sequence, the first wave
 * launch, per-wave banners, a seconds counter and the end screen. PrepareGame hands control to the
 * MainGameController found on "MainContainer", which calls back into ShowEnemyComingText for each
 * wave, while PlayerControl calls ShowEndView when health runs out. ShowEndView freezes time and
 * stops this component's coroutines, so the counter stops with it. Restarting reloads the scene,
 * where Start sets the time scale back to 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class MainCanvas : MonoBehaviour
{
    public MusicBgManager musicBgManager;
    public GameObject homeView;
    public GameObject gameView;
    public GameObject endView;
    public GameObject dragTipView;
    public Text centerTipText;
    public GameObject touchUI;
    public GameObject innerGameView;
    public Text enemyTipText;

    //场内经过时间
    private float playedTime = 0;

    void Start()
    {
        homeView.SetActive(true);
        gameView.SetActive(false);
        // Restores normal time because the end screen sets it to 0 and the time scale survives a
        // scene reload.
        Time.timeScale = 1f;

        //广告选取初始化
        UnityAdsManager.Instance.IsAdsReady();
    }

    private void Update()
    {
        // Pressing E ends the run at once.
        if (Input.GetKeyDown(KeyCode.E))
        {
            ShowEndView();
        }
    }

    /// <summary>
    /// 开始战斗
    /// </summary>
    public void ClickStartGameBtn() {
        homeView.SetActive(false);
        gameView.SetActive(true);
        StartCoroutine(PrepareGame());
        //振动
        HapticUnitySoupManager.Vibrate(ImpactFeedback.Light);
    }

    /// <summary>
    /// 再来一局
    /// </summary>
    public void ClickRestartBtn() {
        HapticUnitySoupManager.Vibrate(ImpactFeedback.Light);

        // The counter is raised before the check, so an ad can play from the third restart onward,
        // and only when the ad service reports it is ready.
        Constants.AddGamePlayedTimes();
        if (Constants.GetGamePlayedTimes() >= 3 && UnityAdsManager.Instance.IsAdsReady())
        {
            UnityAdsManager.Instance.ShowVideo(null, null);
        }
        SceneManager.LoadScene("MyGame");

        // LoadScene takes effect after this frame, so this line still runs and logs the count that
        // was just raised.
        DataLog.SavePlayTimes(Constants.GetGamePlayedTimes());
    }

    /// <summary>
    /// 准备游戏
    /// </summary>
    /// <returns></returns>
    public IEnumerator PrepareGame() {
        // Sequence: "ready" grows for 1 s, "start" shrinks and then grows over 0.7 s, both hide,
        // then the inner game view appears and the camera zooms to size 4.5. Two frames later the
        // first wave starts, and the counter begins 2.5 s after that.
        dragTipView.SetActive(true);
        touchUI.SetActive(true);

        centerTipText.text = "准 备";
        centerTipText.transform.DOScale(1.2f, 0.6f);
        yield return new WaitForSeconds(1f);

        centerTipText.text = "游戏开始";
        centerTipText.transform.DOScale(1.0f, 0.2f);
        centerTipText.transform.DOScale(1.5f, 0.5f).SetDelay(0.2f);
        yield return new WaitForSeconds(0.7f);
        dragTipView.SetActive(false);
        centerTipText.gameObject.SetActive(false);

        yield return null;
        innerGameView.SetActive(true);
        Camera.main.DOOrthoSize(4.5f, 0.6f);

        yield return null;
        yield return null;

        //第一波提示
        enemyTipText.gameObject.SetActive(true);
        enemyTipText.transform.DOScale(1.2f, 0.4f);
        GameObject.Find("MainContainer").GetComponent<MainGameController>().StartNewWaveComing();

        yield return new WaitForSeconds(2.5f);
        enemyTipText.gameObject.SetActive(false);
        // GameTimer adds its own 2 s delay, so counting begins about 4.5 s after the first wave
        // starts.
        StartCoroutine(GameTimer());
    }

    /// <summary>
    /// 显示结束界面
    /// </summary>
    public void ShowEndView()
    {
        gameView.SetActive(false);
        endView.SetActive(true);
        // playedTime only ever holds whole seconds, so it prints without decimals.
        endView.transform.Find("TimeText").GetComponent<Text>().text = string.Format("{0}秒", playedTime);

        GameObject.Find("MainContainer").GetComponent<MainGameController>().audioHelper.PlayFailAudio();
        musicBgManager.PauseMusic();

        Time.timeScale = 0f;
        StopAllCoroutines();
    }

    /// <summary>
    /// 每波开始提示
    /// </summary>
    public void ShowEnemyComingText(int waveNum)
    {
        StartCoroutine(EnemeyComingTextCoro(waveNum));
    }

    IEnumerator EnemeyComingTextCoro(int waveNum) {
        enemyTipText.text = string.Format("第{0}波 来袭", waveNum);
        // Resetting the scale makes every banner grow from 1 to 1.2, not from wherever an earlier
        // tween left it.
        enemyTipText.transform.localScale = Vector3.one;
        enemyTipText.gameObject.SetActive(true);
        enemyTipText.transform.DOScale(1.2f, 0.4f);

        yield return new WaitForSeconds(2.5f);
        enemyTipText.gameObject.SetActive(false);
    }

    /// <summary>
    /// 记录场内游戏时间
    /// </summary>
    /// <returns></returns>
    public IEnumerator GameTimer() {
        // WaitForSeconds follows scaled time, so counting halts while the time scale is 0.
        yield return new WaitForSeconds(2f);
        while (true) {
            yield return new WaitForSeconds(1f);
            playedTime++;
        }
    }
}
