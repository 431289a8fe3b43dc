// Stand-ins for the plug-ins the game calls: Unity Ads (UnityEngine.Advertisements, an ad service: every ad is
// ready and reports its outcome after a second), TalkingData analytics (TalkingDataGA, TDGAAccount, TDGAMission:
// each call is printed), the haptics plug-in (HapticUnitySoupManager: the vibration is printed) and I2 Localization
// (I2.Loc: the languages come from the text asset I2Languages that the game ships).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        // The outcome the next ads report; tests may set another.
        public static ShowResult nextResult = ShowResult.Finished;

        public static bool IsReady() => true;

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Engine.Print("Ad shown: " + placementId);
            int frames = 30;
            Engine.perFrame.Add(() =>
            {
                if (--frames > 0) return true;
                Engine.Print("Ad " + placementId + ": " + nextResult);
                showOptions.resultCallback?.Invoke(nextResult);
                return false;
            });
        }
    }
}

public enum AccountType
{
    ANONYMOUS
}

public static class TalkingDataGA
{
    public static void OnStart(string appId, string channelId) => Engine.Print("TalkingData OnStart: " + appId + ", " + channelId);
    public static void OnEnd() => Engine.Print("TalkingData OnEnd");
    public static string GetDeviceId()
    {
        Engine.Print("TalkingData GetDeviceId");
        return Environment.MachineName;
    }

    public static void OnEvent(string actionId, Dictionary<string, object> parameters) =>
        Engine.Print("TalkingData OnEvent: " + actionId + " " + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)));
}

public class TDGAAccount
{
    readonly string accountId;

    TDGAAccount(string accountId) => this.accountId = accountId;

    public static TDGAAccount SetAccount(string accountId)
    {
        Engine.Print("TalkingData SetAccount: " + accountId);
        return new TDGAAccount(accountId);
    }

    public void SetAccountType(AccountType type) => Engine.Print("TalkingData SetAccountType: " + accountId + " " + type);
}

public static class TDGAMission
{
    public static void OnCompleted(string missionId) => Engine.Print("TalkingData mission completed: " + missionId);
}

public enum ImpactFeedback
{
    Light,
    Medium
}

public static class HapticUnitySoupManager
{
    public static void Vibrate(ImpactFeedback feedback) => Engine.Print("Vibrate: " + feedback);
}

namespace I2.Loc
{
    public static class LocalizationManager
    {
        static string currentLanguage;

        public static string CurrentLanguage
        {
            get => currentLanguage ?? Languages().FirstOrDefault();
            set
            {
                currentLanguage = value;
                Engine.Print("Language: " + value);
            }
        }

        public static bool HasLanguage(string language) => Languages().Contains(language);

        static IEnumerable<string> Languages() =>
            (Resources.Load<TextAsset>("I2Languages")?.text ?? "").Split('\n').Select(line => line.Trim()).Where(line => line.Length > 0);

        internal static void Reset() => currentLanguage = null;
    }

    // Sources of global parameters for translations; a null value means this source has none.
    public class RegisterGlobalParameters : MonoBehaviour
    {
        public virtual string GetParameterValue(string ParamName) => null;
    }
}
