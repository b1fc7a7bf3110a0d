/*
 * A single pipe that raises gotHit when any 2D collider enters its trigger.
 */
using UnityEngine;

public class CotFlappy : MonoBehaviour 
{
	public event System.Action gotHit;

	#region Unity events

	private void OnTriggerEnter2D(Collider2D other) 
	{
		if(gotHit != null)
		{
			gotHit();
		}
	}
	
	#endregion
}
