/*
 * Loops the slide-hint image 350 units right and back, eased over 0.6 s each way, while the object
 * is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SlideHandScript : MonoBehaviour
{
    public Image slidePlayImg;

    Tweener t;

    void OnEnable() {
        t = slidePlayImg.rectTransform.DOMoveX(350, 0.6f).SetRelative(true).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutSine);
    }

    void OnDisable() {
        if (t != null)
        {
            // Killing the tween on disable stops re-enabling from stacking a second looping tween.
            t.Kill();
        }
    }
}
