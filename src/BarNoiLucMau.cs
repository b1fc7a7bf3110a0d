/*
 * Draws two horizontal bars, each scaled along x to a fraction of the width its sprite had at
 * Awake.
 */
using UnityEngine;

public class BarNoiLucMau : MonoBehaviour {

	private const float fps = 20;
	public UISprite bkgSprite;
	public UISprite mauSprite;
	public UISprite noiLucSprite;
	private float _mauOrigScale;
	private float _noiLucOrigScale;
	
	private float _mau = 1f;
	private float _noiLuc = 1f;
	
	// Use this for initialization
	void Awake () {
		// Captured in Awake as the full-bar width that SetData multiplies by, so both sprites must
		// be assigned before Awake.
		_mauOrigScale = mauSprite.transform.localScale.x;
		_noiLucOrigScale = noiLucSprite.transform.localScale.x;
	}
	
	public void SetData(float mau, float noiLuc)
	{
		_mau = mau;
		_noiLuc = noiLuc;
		
		if (mauSprite != null)
		{
			mauSprite.transform.localPosition = Vector3.zero;
			// For example, mau 0.5 with an original scale of 200 gives 100. A result at or below
			// 0.01 is clamped to 0.01, so zero or negative input still leaves a sliver instead of
			// a zero scale.
			float newScale = (_mau * _mauOrigScale);
			mauSprite.transform.localScale = new Vector3((newScale > 0.01f) ? newScale : 0.01f, mauSprite.transform.localScale.y, mauSprite.transform.localScale.z);
		}
		if (noiLucSprite != null)
		{
			noiLucSprite.transform.localPosition = Vector3.zero;
			float newScale = (_noiLuc * _noiLucOrigScale);
			noiLucSprite.transform.localScale = new Vector3((newScale > 0.01f) ? newScale : 0.01f, noiLucSprite.transform.localScale.y, noiLucSprite.transform.localScale.z);
		}
	}
}
