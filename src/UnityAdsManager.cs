/*
 * Shows Unity Ads video placements through the MonoSingleton instance, pausing game time while an
 * ad plays. Each Show call stores the success and failure callbacks in fields, and
 * HandleShowResult restores time and invokes at most one of them based on the result.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System;
using UnityEngine.UI;

public class UnityAdsManager : MonoSingleton<UnityAdsManager>
{
    private float lastPlayedTime;
    private Action sucAction;
    private Action failAction;

    public bool IsAdsReady()
    {
        return Advertisement.IsReady();
    }

    public void ShowVideo(Action sucAction = null, Action failAction = null)
    {
        if (Advertisement.IsReady())
        {
            // A timeScale of 0 freezes gameplay until HandleShowResult sets it back to 1; when no
            // ad is ready, the failure callback runs at once and time is not touched.
            Time.timeScale = 0;
            lastPlayedTime = Time.time;
            // A second call before the result arrives replaces these callbacks, so only the latest
            // pair is invoked.
            this.sucAction = sucAction;
            this.failAction = failAction;
            ShowOptions options = new ShowOptions {resultCallback = HandleShowResult};
            Advertisement.Show("video", options);
        }
        else if (failAction != null)
        {
            failAction();
        }
    }

    public void ShowRewardVideo(Action sucAction = null, Action failAction = null)
    {
        if (Advertisement.IsReady())
        {
            Time.timeScale = 0;
            lastPlayedTime = Time.time;
            this.sucAction = sucAction;
            this.failAction = failAction;
            ShowOptions options = new ShowOptions {resultCallback = HandleShowResult};
            Advertisement.Show("rewardedVideo", options);
        }
        else if (failAction != null)
        {
            failAction();
        }
    }

    private void HandleShowResult(ShowResult result)
    {
        Time.timeScale = 1;

        switch (result)
        {
            case ShowResult.Finished:
                if (sucAction != null)
                {
                    sucAction();
                }

                Debug.Log("The ad was successfully shown.");
                break;
            // A skipped ad goes down the failure path, so sucAction runs only when the ad was
            // watched to the end.
            case ShowResult.Skipped:
                if (failAction != null)
                {
                    failAction();
                }

                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                if (failAction != null)
                {
                    failAction();
                }

                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }
}
