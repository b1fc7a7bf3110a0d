/*
 * Slides two labels in from x −200 and x 200 to x −60 and x 60 over the given duration. The
 * coroutine waits that long, so a caller that yields on it resumes when the slide ends.
 */
using UnityEngine;
using System.Collections;

public class HiepDauFlyIn : MonoBehaviour {

	public UILabel Label1;
	public UILabel Label2;
	
	public static readonly Vector3 left = new Vector3(-200, 0, -10);
	public static readonly Vector3 right = new Vector3(200, 0, -10);
	
	public static readonly Vector3 stopLeft = new Vector3(-60, 0, -10);
	public static readonly Vector3 stopRight = new Vector3(60, 0, -10);
	
	public IEnumerator FlyIn(float duration)
	{
		if (Label1 != null)
		{
			Label1.transform.localPosition = left;
			TweenPosition.Begin(Label1.gameObject, duration, stopLeft);
		}

		if (Label2 != null)
		{
			Label2.transform.localPosition = right;
			TweenPosition.Begin(Label2.gameObject, duration, stopRight);
		}
		
		yield return new WaitForSeconds(duration);
	}
}
