using UnityEngine;

/// <summary>
/// Handles an enemy shot, which falls at the current enemy speed and can be shot down or can end
/// the game by hitting the ship.
/// </summary>
public class BulletEnemyScript : MonoBehaviour {

	// The velocity set at spawn, kept so that the shot stops while paused and goes on after.
	Vector2 speed;

	// Use this for initialization
	void Start () {
		// Velocity is a struct, so it is copied, changed and written back. Only y is set, so any x
		// the prefab has stays.
		var velocity = rigidbody2D.velocity;
		velocity.y = Globals.enemySpeed;
		rigidbody2D.velocity = velocity;
		speed = velocity;
	}
	
	// Update is called once per frame
	void Update () {
		rigidbody2D.velocity = MoveScript.isPaused ? Vector2.zero : speed;
	}
	
	void OnBecameInvisible () 
	{
		Destroy(gameObject);
	}

	void OnTriggerEnter2D(Collider2D obj)
	{
		string collidedObject = obj.gameObject.name;
		// Unity names instantiated copies "<prefab>(Clone)", so this match depends on the player
		// bullet prefab being named "bullet".
		if (collidedObject=="bullet(Clone)")
		{
			Destroy(gameObject);
			Destroy(obj.gameObject);
		}
		if (collidedObject=="spaceship")
		{
			Destroy(gameObject);
			// Only raises the flag. MoveScript.Update picks it up on its next frame and shows the
			// game-over screen.
			MoveScript.isGameOver = true;
			AudioSource sndEffect = GameObject.Find("Gun").GetComponent<AudioSource>();
			sndEffect.Play();
		}		
	}
}
