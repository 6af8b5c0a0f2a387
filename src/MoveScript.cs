/*
 * Runs the player ship and switches between the start, pause, play and game-over screens. The
 * static flags isPaused and isGameOver are shared with the enemy, bullet and spawn scripts. Those
 * objects freeze while isPaused is true, and an enemy touching the ship sets isGameOver, which
 * Update turns into the game-over screen on its next frame. While playing, each frame reads fire,
 * move and pause input from keys, gamepad, mouse or touch; while paused, it waits for a press to
 * resume, restart or quit. The paused screens are told apart only by the text of the StartGame
 * label.
 */
using UnityEngine;
using System.Collections;

public class MoveScript : MonoBehaviour {
	
	public GameObject bullet;
	/// <summary>
	/// Starts true, so nothing moves until the first press leaves the start screen.
	/// </summary>
	public static bool isPaused = true;
	public static bool isGameOver;
	public GoogleAnalyticsV3 googleAnalytics;
	/// <summary>
	/// Cleared by each shot and set again by WaitForNextFire 0.2 seconds later.
	/// </summary>
	bool canFire = true;
	
	string TxtGameOverInfo = "Touch to Continue, Back to Exit Game.";
	/// <summary>
	/// The start screen shows this text, and the pause and game-over screens show TxtGameOverInfo;
	/// on Fire TV, SetFontSize replaces both.
	/// </summary>
	string TxtStartInfo = "Touch to Continue, Back to Exit Game.";
	// Use this for initialization

	void Start () 
	{	
		// Fire TV models begin with "AFT", given by Unity as "Amazon AFT...".
		Globals.isFireTv = SystemInfo.deviceModel.StartsWith("Amazon AFT");
		// Get resolution/orientation for instructions & sizes
		SetFontSize();
	
		ShowStartGameScreen();

		// Track Tracker Screens
		googleAnalytics.LogScreen("Start Tracking");
	}
	
	void SetFontSize()
	{
		// Sizes follow the shorter screen side; for example, 1080 by 1920 in portrait gives 54 for
		// the score labels and 108 for StartGame.
		int minWH = Mathf.Min (Screen.width, Screen.height);
		
		// Only exact Portrait takes this branch; landscape, face-up and unknown orientations use
		// the wider layout.
		if (Input.deviceOrientation == DeviceOrientation.Portrait)
		{
			// Resize Fonts
			GameObject.Find("TotalScore").guiText.fontSize = minWH / 20;
			GameObject.Find("StartGame").guiText.fontSize = minWH / 10;
			GameObject.Find("Info").guiText.fontSize = minWH / 20;
			GameObject.Find("Score").guiText.fontSize = minWH / 20;
		
			// Resize Control Key's position depending on the screen resolution and orientation.
			GameObject.Find("RightArrow").gameObject.transform.position = new Vector2(2.31f, -3.47f);
			GameObject.Find("LeftArrow").gameObject.transform.position = new Vector2(1.23f, -3.47f);
			GameObject.Find("Gun").gameObject.transform.position = new Vector2(-2.66f, -3.98f);
		}
		else
		{
			// Resize Fonts
			GameObject.Find("TotalScore").guiText.fontSize = minWH / 25;
			GameObject.Find("StartGame").guiText.fontSize = minWH / 15;
			GameObject.Find("Info").guiText.fontSize = minWH / 25;
			GameObject.Find("Score").guiText.fontSize = minWH / 25;

			// Resize Control Key's position depending on the screen resolution and orientation.
			GameObject.Find("RightArrow").gameObject.transform.position = new Vector2(6.99f, -3.47f);
			GameObject.Find("LeftArrow").gameObject.transform.position = new Vector2(5.66f, -3.47f);
			GameObject.Find("Gun").gameObject.transform.position = new Vector2(-6.82f, -3.98f);
		}
		
		// Only the sprites are turned off here, and since Update calls this every frame the text
		// and layout follow orientation changes.
		if (Globals.isFireTv==true)
		{
			//Remove Button
			GameObject.Find("RightArrow").gameObject.GetComponent<SpriteRenderer>().enabled = false;
			GameObject.Find("LeftArrow").gameObject.GetComponent<SpriteRenderer>().enabled = false;
			GameObject.Find("Gun").gameObject.GetComponent<SpriteRenderer>().enabled = false;

			if (Input.deviceOrientation == DeviceOrientation.Portrait)
			{
				TxtStartInfo = "Press D-Pad Center in Remote or A button in Gamepad to Continue.\nPress Back to Exit the Game.\n\nFire -> D-Pad Center or A button\nMove Left -> D-Pad Left or X button\nMove Right -> D-Pad Right or B button";
				TxtGameOverInfo = "Press D-Pad Center in Remote or A button in Gamepad to Continue.\nPress Back to Exit the Game.";
			}
			else
			{
				TxtStartInfo = "Press D-Pad Center or A button to Continue, Press Back to Exit the Game.\n\nFire -> D-Pad Center in Remote or A button in Gamepad\nMove Left -> D-Pad Left in Remote or X button in Gamepad\nMove Right -> D-Pad Right in Remote or B button in Gamepad";
				TxtGameOverInfo = "Press D-Pad Center or A button to Continue, Press Back to Exit the Game.";
			}

			
		}
	}
	
	/// <summary>
	/// Zeroes the score but leaves difficulty alone; ShowGameOverScreen has already reset it.
	/// </summary>
	void ShowStartGameScreen()
	{
		isPaused = true;
		Score.score = 0;
		
		GameObject.Find("TotalScore").guiText.enabled = false;
		
		GameObject.Find("StartGame").guiText.enabled = true;
		GameObject.Find("StartGame").guiText.text = "Start Game";
		
		GameObject.Find("Info").guiText.enabled = true;
		GameObject.Find("Info").guiText.text = TxtStartInfo;
	}
	
	void ShowPauseGameScreen()
	{
		isPaused = true;
		GameObject.Find("TotalScore").guiText.enabled = false;
		
		GameObject.Find("StartGame").guiText.enabled = true;
		GameObject.Find("StartGame").guiText.text = "Game Paused";
		
		GameObject.Find("Info").guiText.enabled = true;
		GameObject.Find("Info").guiText.text = TxtGameOverInfo;
	}
	
	void ShowGameOverScreen()
	{
		isPaused = true;
		// Cleared at once so that Update builds this screen a single time and not on every frame.
		isGameOver = false;
		GameObject.Find("TotalScore").guiText.enabled = true;
		
		// AddPoint raises highScore together with score, so equal values mean this run reached the
		// record; a score of 0 against a high score of 0 also takes the else branch.
		if (Score.score!=Score.highScore)
			GameObject.Find("TotalScore").guiText.text = "Score : " + Score.score.ToString();
		else
		{
			GameObject.Find("TotalScore").guiText.text = "New High Score : " + Score.score.ToString();
			Globals.highScoreAchievement();
		}
		Globals.submitScore();
			
		GameObject.Find("StartGame").guiText.enabled = true;
		GameObject.Find("StartGame").guiText.text = "Game Over";
		
		GameObject.Find("Info").guiText.enabled = true;
		GameObject.Find("Info").guiText.text = TxtGameOverInfo;
		
		// Difficulty goes back to the defaults, so the next run starts at the easiest settings.
		Globals.reset();
	}
	
	void OnApplicationPause(bool pauseStatus)
	{
		// pauseStatus is not read, so losing or regaining focus during play both show the pause
		// screen.
		if (isPaused==false)
		{
			ShowPauseGameScreen();
		}
	}
	
	void ExitGame()
	{
		Application.Quit();
	}
	
	void ResumeGame()
	{
		isPaused = false;
		GameObject.Find("Info").guiText.enabled = false;
		GameObject.Find("TotalScore").guiText.enabled = false;
		GameObject.Find("StartGame").guiText.enabled = false;
	}
	
	void FireBullet()
	{
		try
		{
			Debug.Log(canFire);
			// At most Globals.bulletCount objects tagged BulletTag may exist; with the default 5
			// already on screen, the press does nothing.
			if (GameObject.FindGameObjectsWithTag("BulletTag").Length < Globals.bulletCount && canFire==true)
			{
				Instantiate(bullet, transform.position, Quaternion.identity);
				canFire = false;
				StartCoroutine(WaitForNextFire(0.2f));
				AudioSource sndEffect = GameObject.Find("spawn").GetComponent<AudioSource>();
				sndEffect.Play();
			}
		}
		catch (UnityException ex)
		{
			// If the tag lookup throws, a bullet is still spawned, but without the cap, cooldown
			// or sound.
			Debug.Log("Exception" + ex.ToString());
			Instantiate(bullet, transform.position, Quaternion.identity);
		}
	}
	
	void MoveLeft()
	{
		// Keeps the ship at least 20 pixels from the left edge, and each call moves it 0.13 world
		// units.
		if (Camera.main.WorldToScreenPoint(GameObject.Find("spaceship").transform.position).x > 20)
		{
			GameObject.Find("spaceship").gameObject.transform.Translate (new Vector2(-0.13f, 0f));
		}
	}
	
	void MoveRight()
	{
		if (Camera.main.WorldToScreenPoint(GameObject.Find("spaceship").transform.position).x < Screen.width-20)
		{
			GameObject.Find("spaceship").gameObject.transform.Translate (new Vector2(0.13f, 0f));
		}
	}

	// Update is called once per frame
	void Update () 
	{
		SetFontSize();
		
		if (isGameOver==true)
		{
			ShowGameOverScreen();
		}
		
		if (isPaused == false)
		{
			
			// Firing uses GetKeyDown, so each press gives one shot, while movement uses GetKey, so
			// a held key moves the ship every frame.
			if (Input.GetKeyDown("space") || Input.GetKeyDown(KeyCode.JoystickButton0) || Input.GetKeyDown(KeyCode.RightShift))
			{
				FireBullet();
			}
			
			if (Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.JoystickButton2) || Input.GetAxis ("Horizontal") < 0)
			{
				MoveLeft();
			}
			
			if (Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.JoystickButton1) || Input.GetAxis ("Horizontal") > 0)
			{
				MoveRight();
			}
	
			// Pausing uses GetKey but quitting uses GetKeyDown, so one held press pauses without
			// also quitting on the next frame.
			if (Input.GetKey(KeyCode.Escape) || Input.GetKey(KeyCode.LeftShift))
			{
				ShowPauseGameScreen();
			}

			if (Input.GetMouseButtonDown(0)) {
				Debug.DrawLine(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
				// A ray with zero direction only checks the point itself, which finds the
				// on-screen button under the click.
				RaycastHit2D buttonFound = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
				PerformTouchAction(buttonFound);
			}
						
			// Only the first touch is read, on every frame it lasts, so holding an arrow keeps the
			// ship moving.
			if (Input.touches.Length > 0) 
			{		
				RaycastHit2D touchHit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.touches[0].position), Vector2.zero);
				PerformTouchAction(touchHit);
			}
		}
		else
		{
			if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.LeftShift))
			{
				ExitGame();
			}
			
			if (Input.GetKeyDown(KeyCode.JoystickButton0) || Input.GetMouseButtonDown(0))
			{
				// The game-over screen leads to a new start screen, and any other paused screen
				// resumes play.
				if (GameObject.Find("StartGame").guiText.text.Contains("Over"))
				{
					ShowStartGameScreen();
				}
				else
				{
					ResumeGame();
				}
			}
		}
	}
	
	/// <summary>
	/// Runs as a coroutine, so canFire becomes true again after the delay without blocking Update.
	/// </summary>
	IEnumerator WaitForNextFire(float time)
	{
		Debug.Log("before wait");
    	yield return new WaitForSeconds (time);
    	canFire = true;
    	Debug.Log("after wait");
	}
	
	void PerformTouchAction(RaycastHit2D hit)
	{
		Debug.Log("T Position: " + hit.collider);
		if (hit.collider != null) {
			Debug.Log("Position: " + hit.collider.gameObject.transform.position);
			Debug.Log("Position: " + hit.collider.gameObject.name);
			
			if (hit.collider.gameObject.name=="RightArrow")
			{
				MoveRight();
			}
			if (hit.collider.gameObject.name=="LeftArrow")
			{
				MoveLeft();
			}
			// With no touches (a mouse click), or on the first frame of a touch, the gun fires; a
			// held touch does not fire again every frame.
			if (hit.collider.gameObject.name=="Gun" && (Input.touches.Length == 0 || Input.touches[0].phase == TouchPhase.Began))
			{
				FireBullet();
			}
		}
	}
}
