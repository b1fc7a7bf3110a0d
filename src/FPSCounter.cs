/*
 * Shows the average frame rate over three-second windows; for example, 95 frames in one window
 * shows 95/3 = 31 by integer division.
 */
using UnityEngine;

public class FPSCounter : MonoBehaviour {
	public UILabel guiText;
	private float time = 0;
	private int count = 0;
	// Use this for initialization
	void Start () {
		time = 3;
	}
	
	// Update is called once per frame
	void Update () {
		time -= Time.deltaTime;
		count ++;
		if(time <= 0)
		{
			guiText.text = "FPS: " + (int)(count/3);
			time = 3;
			count = 0;
		}
	}
}
