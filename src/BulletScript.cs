using UnityEngine;

/// <summary>
/// Handles a player bullet. It rises at the speed read once at spawn, so later speed increases
/// apply only to new bullets.
/// </summary>
public class BulletScript : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		var velocity = rigidbody2D.velocity;
		velocity.y = Globals.spaceSpeed;
		rigidbody2D.velocity = velocity;
	}
	
	// Update is called once per frame
	void Update () {}
	
	void OnBecameInvisible ()
	{
		// Removing bullets when they leave the view keeps the "BulletTag" count that FireBullet
		// caps in step.
		Destroy(gameObject);
	}
}
