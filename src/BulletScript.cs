using UnityEngine;

/// <summary>
/// Handles a player bullet. It rises at the speed read once at spawn, so later speed increases
/// apply only to new bullets.
/// </summary>
public class BulletScript : MonoBehaviour {
	
	// The velocity set at spawn, kept so that the bullet stops while paused and goes on after.
	Vector2 speed;

	// Use this for initialization
	void Start () {
		var velocity = rigidbody2D.velocity;
		velocity.y = Globals.spaceSpeed;
		rigidbody2D.velocity = velocity;
		speed = velocity;
	}
	
	// Update is called once per frame
	void Update () {
		rigidbody2D.velocity = MoveScript.isPaused ? Vector2.zero : speed;
	}
	
	void OnBecameInvisible ()
	{
		// Removing bullets when they leave the view keeps the "BulletTag" count that FireBullet
		// caps in step.
		Destroy(gameObject);
	}
}
