using UnityEngine;

public class SpawnScript : MonoBehaviour {

	public GameObject Enemy;
	public GameObject EnemyBullet;

	// Use this for initialization
	void Start () 
	{
		// Each spawn schedules the next with the SpanTime of that moment, so changes made during
		// play apply from the next spawn on.
		Invoke("addEnemy", 1.2f);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void addEnemy ()
	{
		//Screen.width is giving less width value, so using the renderer's bounds instead.
		float min_width = transform.position.x - renderer.bounds.size.x/2;
		float max_width = transform.position.x + renderer.bounds.size.x/2;
			
		Vector2 enemyPosition = new Vector2(Random.Range(min_width, max_width), transform.position.y);
		Vector2 enemyBulletPosition = new Vector2(Random.Range(min_width, max_width), transform.position.y);
		
		// Positions are rolled even while paused, but nothing is spawned.
		if (MoveScript.isPaused==false)
		{
			Instantiate(Enemy, enemyPosition, Quaternion.identity);			
			if (calcProbability()) Instantiate(EnemyBullet, enemyBulletPosition, Quaternion.identity);
		}
		Invoke("addEnemy", Globals.SpanTime);
	}
	
	bool calcProbability() {
		if (Score.score<10) return false;
		// The integer Range excludes its max. A score of 10 gives a 1 in 9 chance, 20 gives 1 in
		// 4, and 50 or more gives Range(1,2), which is always 1.
		if (Score.score<100) return 1==Random.Range(1,100/Score.score);
		return true;
	}
}
