/*
 * Shows a splash logo that fades in from transparent to opaque, then loads the next scene
 * asynchronously, while picking the localization language from the system language. Start zeroes
 * the alpha, launches the FadeIn coroutine and sets the language in the same frame. FadeIn starts
 * LoadScene only after its loop ends. The fade and the load keep their progress in the currentTime
 * and async fields on this component.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using I2.Loc;
 
public class LogoController : MonoBehaviour
{
    // 淡入淡出效果持续时间
    private float fadeDuration = 1f;
    // 图片alpha值最大值
    private int endAlphaRange = 255;
    // 临时插图
    public Image splashLogo;
    // 动画曲线，为了实现Logo渐变过程中平滑
    private readonly AnimationCurve smoothCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
    // 场景跳转目的地
    public string nextScene;
    // 透明度范围0~1
    private int startAlphaRange = 0;
    // 已消耗时间
    private float currentTime;
    // 异步加载
    AsyncOperation async;
    // 当前加载进度
    private int nowProcess = 0;

    void Start()
    {
        // Hides the logo before the first fade frame is drawn.
        UpdateAlpha(splashLogo, startAlphaRange);
        StartCoroutine(FadeIn());
        InitLocalLanguage();
        
    }
	
    IEnumerator LoadScene()
    {
        async = SceneManager.LoadSceneAsync(nextScene);
        while (async.isDone == false)
        {
            yield return null;
        }
        yield return null;
    }
    
    IEnumerator FadeIn()
    {
        currentTime = 0;
        // Using <= lets one more frame run after the duration passes, and Lerp clamps its factor,
        // so that frame sets alpha to exactly 1.
        while (currentTime <= fadeDuration)
        {
            currentTime += Time.deltaTime;
            // endAlphaRange/255f turns 255 into 1, so at 0.5 s of a 1 s fade the linear curve
            // gives 0.5 and alpha becomes 0.5.
            UpdateAlpha(splashLogo, Mathf.Lerp(startAlphaRange, endAlphaRange/255f, smoothCurve.Evaluate(currentTime / fadeDuration)));
            yield return null;
        }
        StartCoroutine(LoadScene());
    }
    /// <summary>
    /// 更新图片透明度
    /// </summary>
    /// <param name="img">淡入图片</param>
    /// <param name="alpha">透明度</param>
    void UpdateAlpha(Image img, float alpha)
    {
        img.color = new Color(img.color.r, img.color.g, img.color.b, alpha);
    }

    void InitLocalLanguage()
    {

        if (Application.systemLanguage==SystemLanguage.English)
        {
            SetLanguage("English");
            return;
        }
        else  if (Application.systemLanguage == SystemLanguage.ChineseSimplified) //简体
        {
            SetLanguage("Chinese(Simplified)");
            return;
        }
        else if (Application.systemLanguage == SystemLanguage.ChineseTraditional) // 繁体
        {
            SetLanguage("Chinese(Traditional)");
            return;
        }
        // Any other system language falls back to English.
        SetLanguage("English");
    }
    
    public  void SetLanguage(string LangName)
    {
        // If the language is supported, change it, other case use default
        if (LocalizationManager.HasLanguage(LangName))
            LocalizationManager.CurrentLanguage = LangName;
    }
 
}
