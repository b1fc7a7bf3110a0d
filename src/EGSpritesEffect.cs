/*
 * Animates two facing team sprites by swapping sprite names from two parallel six-entry tables. A
 * start coroutine plays a short opening sequence, then sets spriteIndex to 2 and turns on
 * animating. From then on, Update steps both sprites through entries 2 to 4 every 0.2 seconds.
 * PlayExplosion can launch the losing side's sprite on a spinning arc, and that sprite is left out
 * of the frame cycling. OnEnable puts both sprites back at the origin, unrotated, and clears any
 * explosion.
 */
using UnityEngine;
using System.Collections;

public class EGSpritesEffect : MonoBehaviour {
	
	static public readonly string[] spriteNames2 = { "chien_dau_11", "chien_dau_18", 
		"chien_dau_85", "chien_dau_87", 
		"chien_dau_89", "chien_dau_87" };
	
	static public readonly string[] spriteNames1 = { "chien_dau_13", "chien_dau_15", 
		"chien_dau_86", "chien_dau_88", 
		"chien_dau_84", "chien_dau_88" };
	
	public UISprite team1;
	public UISprite team2;
	
	public float thoiGianTuCongLuc = 1f;
	public float thoiGianTungChuong = 3f;
	
	public System.Action onMoiTayRoi;
	
	void Start() {
		team1.spriteName = spriteNames1[1];
		team2.spriteName = spriteNames2[1];
	}
	
	/// <summary>
	/// This changes only the frames and stops the cycling; it does not end an explosion or restore
	/// positions, which only OnEnable does.
	/// </summary>
	public void ResetAnimation()
	{
		team1.spriteName = spriteNames1[1];
		team2.spriteName = spriteNames2[1];
		this.StopAnimation();
	}
	
	bool exploding;
	UISprite explodeSprite;
	float vY = 50;
	float vX;
	float aY = 50;
	float vAngle = 90;
	
	/// <summary>
	/// The sprite of the side that did not win is the one launched. It moves sideways at 190 per
	/// second toward the winner's far side, and it spins at 45 degrees per second in the opposite
	/// sense. It rises at 200 per second, with a downward pull of 200 per second squared.
	/// </summary>
	public void PlayExplosion(bool team1Win) {
		if (team1Win) {
			explodeSprite = team2;
			explodeSprite.spriteName = spriteNames2[0];
			
			vX = 190;
			vAngle = -45;
		} else {
			explodeSprite = team1;
			explodeSprite.spriteName = spriteNames1[0];
			
			vX = -190;
			vAngle = 45;
		}
		vY = 200;
		aY = 200;
		this.exploding = true;
	}
	
	private void OnEnable() {
		this.exploding = false;
		this.explodeSprite = null;
		this.team1.transform.localPosition = Vector3.zero;
		this.team2.transform.localPosition = Vector3.zero;
		this.team1.transform.localRotation = Quaternion.identity;
		this.team2.transform.localRotation = Quaternion.identity;
	}
	
	/// <summary>
	/// Like StartDauNoiCong, this coroutine only runs when passed to StartCoroutine. It is the
	/// shorter opening: one 0.1 second frame of entry 0, then cycling from entry 2.
	/// </summary>
	public IEnumerator RestartDauNoiCong() {
		this.StopAnimation();
		team2.spriteName = spriteNames2[0];
		team1.spriteName = spriteNames1[0];
		yield return new WaitForSeconds(0.1f);
		team2.spriteName = spriteNames2[2];
		team1.spriteName = spriteNames1[2];
		spriteIndex = 2;
		animating = true;
	}

	public IEnumerator StartDauNoiCong()
	{
		this.StopAnimation();
		team2.spriteName = spriteNames2[1];
		team1.spriteName = spriteNames1[1];
		yield return new WaitForSeconds(0.075f);
		team2.spriteName = spriteNames2[2];
		team1.spriteName = spriteNames1[2];
		yield return new WaitForSeconds(0.075f);
		team2.spriteName = spriteNames2[0];
		team1.spriteName = spriteNames1[0];
		yield return new WaitForSeconds(0.1f);
		team2.spriteName = spriteNames2[2];
		team1.spriteName = spriteNames1[2];
		spriteIndex = 2;
		animating = true;

	}

	
	int spriteIndex;
	
	float timeInterval;
	bool animating;
	
	public void StopAnimation() {
		animating = false;
	}
	
	/// <summary>
	/// Starting from y 0, the launched sprite peaks near y 100 after about one second. It stops
	/// once it is falling at or below y 60, about 1.6 seconds in, roughly 310 units sideways. The
	/// spin stops at the same moment.
	/// </summary>
	void Update() {
		if (this.exploding) {
			vY -= Time.deltaTime * aY;
			Vector3 pos = this.explodeSprite.transform.localPosition;
			pos.x += vX * Time.deltaTime;
			pos.y += vY * Time.deltaTime;
			this.explodeSprite.transform.localPosition = pos;
		    
			if (pos.y <= 60 && vY < 0) {
				this.exploding = false;
			}
			
			Vector3 rot = this.explodeSprite.transform.localRotation.eulerAngles;
			rot += Vector3.forward * vAngle * Time.deltaTime;
			this.explodeSprite.transform.localRotation = Quaternion.Euler(rot);
		}
		
		// When animating is off, timeInterval is held at zero, so the first frame step after
		// animating is switched on comes only after a full 0.2 seconds.
		if (!animating) {
			timeInterval = 0;
		} else {
			if (timeInterval > 0.2f) {
				spriteIndex++;
				// The offset c is folded into a ping-pong over entries 2 to 4. For c = 1, 2, 3, 4
				// and 5 it picks entries 3, 4, 3, 2 and 2, then repeats, so entry 2 holds for two
				// steps.
				int c = spriteIndex - 2;
				int j = c % 5;
				if (c % 5 > 2) {
					j = 4 - c % 5;
				}
				if (team2 != explodeSprite) {
					team2.spriteName = spriteNames2[2 + j];
				}
				if (team1 != explodeSprite) {
					team1.spriteName = spriteNames1[2 + j];
				}
				timeInterval = 0;
			}
		}
		
		timeInterval += Time.deltaTime;
	}
}
