/*
 * Sets the attached camera's field of view once in Awake by matching the screen aspect to one of
 * three known ratios, each with its own inspector value.
 */
using UnityEngine;

public class CameraViewAdapter : MonoBehaviour
{

    public int iPhoneView = 60;
    public int iPadView = 70;
    public int iPhoneXView = 50;

    // Use this for initialization
    void Awake()
    {
        StartScreenAdapt();
    }

    /// <summary>
    /// 根据屏幕尺寸适配相机视角大小。
    /// </summary>
    void StartScreenAdapt()
    {
        Camera cam = GetComponent<Camera>();
        float iTargetView = cam.fieldOfView;
        float iTargetAspect = (float)Screen.width / Screen.height;
        // The ratios are tested in order with a ±0.1 tolerance. For example, 1920×1080 gives 1.778
        // and picks iPhoneView. Any unmatched ratio, including every portrait one below 1, keeps
        // the existing field of view.
        if (Mathf.Abs(iTargetAspect - 1.7778f) <= 0.1f)
        {
            iTargetView = iPhoneView;
        }
        else if (Mathf.Abs(iTargetAspect - 1.33f) <= 0.1f)
        {
            iTargetView = iPadView;
        }
        else if (Mathf.Abs(iTargetAspect - 2.165f) <= 0.1f)  //Iphone X - 1125*2436
        {
            iTargetView = iPhoneXView;
        }
        cam.fieldOfView = iTargetView;
    }
}
