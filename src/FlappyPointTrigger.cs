/*
 * Scoring zone in a pipe gap; it disables its own collider before reporting, so each gap scores at
 * most once.
 */
using UnityEngine;


public class FlappyPointTrigger : MonoBehaviour 
{
	public System.Action gotHitTrigger;

	#region Unity events

	private void OnTriggerEnter2D(Collider2D other) 
	{
		gameObject.collider2D.enabled = false;

		if(gotHitTrigger != null)
		{
			gotHitTrigger();
		}
	}

	#endregion
}
