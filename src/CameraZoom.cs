/*
 * Grows the object named background by 0.01 per axis every second frame, then snaps it back to its
 * start scale.
 */
using UnityEngine;

public class CameraZoom : MonoBehaviour {

	private int count;
	private Vector2 start;

	// Use this for initialization
	void Start () {
		start = GameObject.Find("background").gameObject.transform.localScale;
	}
	
	// Update is called once per frame
	void Update () {
		// Even counts 0 to 198 each grow the scale, adding 1.0 per axis before count 200 resets.
		if (count % 2 == 1)
		{
			count +=1;
		}
		else if (count != 200)
		{
			count +=1;
			Vector2 backgroundScale = GameObject.Find("background").gameObject.transform.localScale;
			backgroundScale.x += 0.01f;
			backgroundScale.y += 0.01f;
			GameObject.Find("background").gameObject.transform.localScale = backgroundScale;
		}
		else
		{
			count = 0;
			GameObject.Find("background").gameObject.transform.localScale = start;
		}
	}
}
