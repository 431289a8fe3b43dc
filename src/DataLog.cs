/*
 * Wraps the TalkingDataGA analytics calls. StartLog opens a session and registers an anonymous
 * account keyed by the device ID, and StopLog ends it. Each event method sends one named event
 * with a small parameter dictionary.
 */
using System.Collections.Generic;
using UnityEngine;

public static class DataLog
{
	private static string _TalkingdataAppID = "YOUR_TALKINGDATA_APP_ID";

	public static void StartLog()
	{
		TalkingDataGA.OnStart(_TalkingdataAppID, "TalkingData");
		
		TDGAAccount.SetAccount(TalkingDataGA.GetDeviceId()).SetAccountType(AccountType.ANONYMOUS);
	}

	public static void StopLog()
	{
        TalkingDataGA.OnEnd();
	}

	public static void SavePlayTimes(int playTimes){
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary.Add("playTimes", playTimes);
		TalkingDataGA.OnEvent("PlayTimes",dictionary);
	}

	public static void FinishLevel(string levelID){
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary.Add("level", levelID);
		TalkingDataGA.OnEvent("FinishLevel",dictionary);
		// Also reports the level as a completed mission named from its ID, e.g. "Level 3
		// Completed".
		TDGAMission.OnCompleted (string.Format("Level {0} Completed",levelID));
	}

	public static void FailLevel(string levelID){
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary.Add("level", levelID);
		dictionary.Add ("deviceID", TalkingDataGA.GetDeviceId ());
		TalkingDataGA.OnEvent("FailLevel",dictionary);
		// Failures also go through OnCompleted but under a separate name such as "FailLevel 3", so
		// they count as distinct missions from successes. Only failures carry the device ID.
		TDGAMission.OnCompleted (string.Format("FailLevel {0}",levelID));
	}
}
