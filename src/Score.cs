using UnityEngine;

public class Score : MonoBehaviour {

		/// <summary>
		/// This is loaded from PlayerPrefs in Start and saved only in OnDestroy.
		/// </summary>
		public static int highScore;
	
		public static int score = 0;
			
		public static void AddPoint ()
		{
			score +=1;
			
			if (score > highScore)
			{
				highScore = score;
			}
			
			// Every 10 points adds one bullet slot and raises both speeds by 1. SpanTime goes 1,
			// 0.8, 0.6, 0.4, about 0.2, then stops.
			if (score % 10 == 0)
			{
				Globals.bulletCount +=1;
				Globals.spaceSpeed +=1;
				Globals.enemySpeed -=1;
				if (Globals.SpanTime > 0.3f)
				{
					Globals.SpanTime -=0.2f;
				}
			}

		}

		// Use this for initialization
		void Start () {
			score = 0;
			// This component must be in the scene for GameCircle to be initialised, since
			// Globals.init runs only here.
			highScore = PlayerPrefs.GetInt("highScore",0);
			
			/* Initialize the Amazon GameCircle service.
			 * NOTE: this needs to be done before forwarding any calls to the service.
			 * see also:
			 * AGSClient.IsServiceReady() */			
			Globals.init();

		}
		
		void OnDestroy() {
			
			PlayerPrefs.SetInt("highScore", highScore);
			PlayerPrefs.Save();
		}

		// Update is called once per frame
		void Update () {
			guiText.text = "Score: " + score + "\n" + "High Score: " + highScore;

		}
}
