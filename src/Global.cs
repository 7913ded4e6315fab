/*
 * Caps the frame rate at 30 in Awake, then counts frames over windows of FpsSampleRefreshTime
 * seconds and logs their average rate.
 */
using UnityEngine;

public class Global : MonoBehaviour {
	private int frameCounter = 0;
	private float timeCounter = 0.0f;
	private float lastFramerate = 0.0f;
	public float FpsSampleRefreshTime = 1f;

	void Awake () {
		Application.targetFrameRate = 30;
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(timeCounter < FpsSampleRefreshTime) {
			timeCounter += Time.deltaTime;
			frameCounter++;
		} else
		{
			// For example, 31 frames counted over 1.02 seconds logs about 30.4 FPS.
			lastFramerate = frameCounter/timeCounter;
			frameCounter = 0;
			timeCounter = 0.0f;
			Debug.Log ("FPS: " + lastFramerate);
		}	
	}
}
