/*
 * Holds the difficulty values that the other scripts share and wraps the AGSClient leaderboard and
 * achievement calls. Score.AddPoint raises these values every ten points, and reset restores the
 * defaults the fields start with. init must run before submitScore or highScoreAchievement, and
 * those two do nothing unless AGSClient reports the service ready.
 */
using UnityEngine;
	
public class Globals : MonoBehaviour {
		
		public static int bulletCount = 5;
		public static int enemySpeed = -5;
		public static int spaceSpeed = 6;
		/// <summary>
		/// Seconds between enemy spawns, read by SpawnScript each time it schedules the next one.
		/// </summary>
		public static float SpanTime = 1;
		/// <summary>
		/// Set by MoveScript.Start from the device model; when true, touch buttons are hidden and
		/// remote or gamepad instructions are shown.
		/// </summary>
		public static bool isFireTv;
		
		public static void reset () {
			bulletCount = 5;
			enemySpeed = -5;
			spaceSpeed = 6;
			SpanTime = 1f;
		}
		public static void init () {
			AGSClient.ServiceReadyEvent += serviceReadyHandler;
			AGSClient.ServiceNotReadyEvent += serviceNotReadyHandler;
			
			// Calling init means it will init GameCircle.
			// These are all "Automatic" features of GameCircle.
			bool autoSignInPlayer = true;
			bool autoEnableAppearOnTop = true;
			bool autoShowSignIn = true;
			AGSClient.Init(autoSignInPlayer, autoEnableAppearOnTop, autoShowSignIn);
		}
		public static void submitScore () {
			if (AGSClient.IsServiceReady()) { 
				// The handlers are taken off before they are added, so repeated submits run each once.
				AGSLeaderboardsClient.SubmitScoreSucceededEvent -= submitScoreSucceeded;
				AGSLeaderboardsClient.SubmitScoreFailedEvent -= submitScoreFailed;
				AGSLeaderboardsClient.SubmitScoreSucceededEvent += submitScoreSucceeded;
				AGSLeaderboardsClient.SubmitScoreFailedEvent += submitScoreFailed;
				
				AGSLeaderboardsClient.SubmitScore ("DEEPS_SPCESHOT_L_1" ,Score.score);
			}
		
		}
		
		static void submitScoreSucceeded (string leaderboardId) {
		}
		
		static void submitScoreFailed (string leaderboardId, string error) {
		}
		
		public static void highScoreAchievement () {
			if (AGSClient.IsServiceReady()) {
				// Uses the same remove-then-add step as submitScore, so each handler stays
				// subscribed once however often this runs.
				AGSAchievementsClient.UpdateAchievementSucceededEvent -= updateAchievementSucceeded;
				AGSAchievementsClient.UpdateAchievementFailedEvent -= updateAchievementFailed;
				AGSAchievementsClient.UpdateAchievementSucceededEvent += updateAchievementSucceeded;
				AGSAchievementsClient.UpdateAchievementFailedEvent += updateAchievementFailed;
				
				// Reports 100 percent progress, so a single call completes the achievement.
				AGSAchievementsClient.UpdateAchievementProgress("DEEP_SPACESHOT_A_HS", 100f);
			}
		
		}
		
		static void updateAchievementSucceeded (string achievementId) {
		}
		
		static void updateAchievementFailed (string achievementId, string error) {
		}
		
		static void serviceNotReadyHandler (string error) {
			Debug.Log ("Service is not ready");
		}
		static void serviceReadyHandler () {
			Debug.Log ("Service is ready");	
		}
}
