/*
 * One moving pipe pair. It slides left while the page is not paused and sets the gap between its
 * two pipes. It forwards pipe hits and passes through the gap to the page's handlers, playing a
 * sound for each.
 */
using UnityEngine;

public class CotCollider : MonoBehaviour 
{
	public CotFlappy cotTren;
	public CotFlappy cotDuoi;
	public Transform trigger;
	public FlappyPage form;
	public UISprite leBaoSprite;

	public float speed = 2;
	public float range = 500;

	public System.Action gotHitTrigger;

	public event System.Action hitCot;

	public AudioClip sfxHit;
	public AudioClip sfxPoint;
	public float volumeScale = 1.0F;

	#region Unity events

	// Use this for initialization
	void Start () 
	{
		cotDuoi.gotHit += gotHit;
		cotTren.gotHit += gotHit;
		trigger.GetComponent<FlappyPointTrigger>().gotHitTrigger = gotHitPoint;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(transform.localPosition.x < -range)
		{
			Object.DestroyObject(gameObject, 1);
		}

		if(!form.Paused)
		{
			transform.localPosition = new Vector3(transform.localPosition.x - speed * Time.deltaTime, transform.localPosition.y);
		}
	}

	#endregion


	#region Public funcs

	public void SetSpace(float distance)
	{
		// The gap is centred on the pair's origin: a distance of 240 puts the pipes at +120 and
		// -120 and makes the scoring trigger 40 wide and 240 tall.
		cotTren.transform.localPosition = new Vector3(0, distance/2);
		cotDuoi.transform.localPosition = new Vector3(0, -distance/2);
		trigger.localScale = new Vector3(40, distance, 1);
	}



	#endregion Public

	#region Private events

	private void gotHit()
	{
		// Hits that arrive while the page is paused are ignored, so after the first hit pauses it,
		// later contacts make no sound.
		if(!form.Paused && hitCot != null)
		{
			this.audio.PlayOneShot(sfxHit, volumeScale);
			hitCot();
		}
	}

	private void gotHitPoint()
	{
		if(gotHitTrigger != null)
		{
			this.audio.PlayOneShot(sfxPoint, volumeScale);
			leBaoSprite.gameObject.SetActive(false);
			gotHitTrigger();
		}
	}

	#endregion Private
}
