/*
 * The ground: a real 2D collision with it, not a trigger contact, raises birdDied.
 */
using UnityEngine;

public class FalppyGround : MonoBehaviour {

	public System.Action birdDied;

	#region Unity events

	private void OnCollisionEnter2D(Collision2D other) 
	{
		if(birdDied != null)
		{
			birdDied();
		}
	}
	
	#endregion Unity events
}
