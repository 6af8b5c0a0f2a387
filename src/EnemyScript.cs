/*
 * Moves an enemy downward with a random spin while play runs and stops it while paused. A player
 * bullet destroys both objects and scores a point, and touching the ship ends the game.
 */
using UnityEngine;

public class EnemyScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (MoveScript.isPaused==false)
		{
			var velocity = rigidbody2D.velocity;
			// The speed is set again every frame, so a change that Score.AddPoint makes to
			// enemySpeed also reaches enemies already moving.
			velocity.y = Globals.enemySpeed;
			rigidbody2D.velocity = velocity;
			rigidbody2D.angularVelocity = Random.Range(-200, 200);	
		}
		else
		{
			rigidbody2D.velocity = Vector2.zero;
		}
	}
	
	void OnBecameInvisible ()
	{
		Destroy(gameObject);
	}

	void OnTriggerEnter2D(Collider2D obj)
	{
		string collidedObject = obj.gameObject.name;
		if (collidedObject=="bullet(Clone)")
		{
			Destroy(gameObject);
			Score.AddPoint();
			Destroy(obj.gameObject);
		}
		if (collidedObject=="spaceship")
		{
			Destroy(gameObject);
			MoveScript.isGameOver = true;
			AudioSource sndEffect = GameObject.Find("Gun").GetComponent<AudioSource>();
			sndEffect.Play();
		}		
	}
}
