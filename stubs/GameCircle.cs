// Plain stand-in for the Amazon GameCircle plug-in (sign-in, leaderboards, achievements): it signs in
// a local player at once and prints what would be sent; nothing reaches a server.
using System;
using UnityEngine;

public static class AGSClient {
	static bool ready;
	public static event Action ServiceReadyEvent;
	public static event Action<string> ServiceNotReadyEvent;

	public static void Init (bool autoSignInPlayer, bool autoEnableAppearOnTop, bool autoShowSignIn) {
		ready = true;
		ServiceReadyEvent?.Invoke();
	}
	public static bool IsServiceReady () { return ready; }
}

public static class AGSLeaderboardsClient {
	public static event Action<string> SubmitScoreSucceededEvent;
	public static event Action<string, string> SubmitScoreFailedEvent;

	public static void SubmitScore (string leaderboardId, long score) {
		Debug.Log("Leaderboard " + leaderboardId + ": " + score);
		SubmitScoreSucceededEvent?.Invoke(leaderboardId);
	}
}

public static class AGSAchievementsClient {
	public static event Action<string> UpdateAchievementSucceededEvent;
	public static event Action<string, string> UpdateAchievementFailedEvent;

	public static void UpdateAchievementProgress (string achievementId, float progress) {
		Debug.Log("Achievement " + achievementId + ": " + progress + "%");
		UpdateAchievementSucceededEvent?.Invoke(achievementId);
	}
}
