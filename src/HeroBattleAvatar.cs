/*
 * Drives the visual reactions of one battle portrait. PlayImpact is the entry point for a hit: it
 * reads the statuses in the ThuongTon result, starts the matching overlay coroutines, and plays a
 * hit animation only if no overlay started. It then spawns an impact particle prefab under
 * particleGrp and removes it after the given duration. The numeric coroutines show healing or
 * damage on labels, and the float-returning play methods spawn one-off particle prefabs. Those
 * methods return 0.7 as the time to wait, or 0 when nothing was spawned.
 */
using UnityEngine;
using System.Collections;

public class HeroBattleAvatar : MonoBehaviour {

	public UISprite AvatarSprite;
	public UISprite BaoKichSprite;
	public UISprite TranhNeSprite;
	public UISprite PhanKichSprite;
	
	public UISpriteAnimation KhienSpriteAnim;
	
	public AnimationClip biTanCongNormal;
	public AnimationClip[] biTanCongSkill;
	
	public Transform particleGrp;
	public BattleNhanVat.Direction direction;
	
	public UILabel ThuongTon;
	public UILabel SkillThuongTon;	
	public UILabel BaoKichThuongTon;
	
	/// <summary>
	/// An empty or null code falls back to a fixed default, and the sprite name is the code plus
	/// "_ava_nho", resized to its native pixel size.
	/// </summary>
	public void SetAvatar(string codeName) {
		if (string.IsNullOrEmpty(codeName)) {
			codeName = "NV_DongPhuongBatBai";
		}
		if (this.AvatarSprite != null) {
			this.AvatarSprite.spriteName = string.Format("{0}_ava_nho", codeName);
			this.AvatarSprite.MakePixelPerfect();
		}
	}

	/// <summary>
	/// The overlay fades in over 0.2 seconds and holds until duration minus 0.2, then fades out
	/// over 0.2 seconds and is deactivated. With duration 1, it is hidden at 1.0 seconds. With any
	/// duration of 0.2 or less, the fade-out is begun at once and it is hidden at 0.2 seconds.
	/// </summary>
	public IEnumerator playBaoKichEffect(float duration)
	{
		if (this.BaoKichSprite != null)
		{
			this.BaoKichSprite.gameObject.SetActive(true);
			this.BaoKichSprite.alpha = 0;
			TweenAlpha.Begin(this.BaoKichSprite.gameObject, 0.2f, 1f);
		}

		if (duration > 0.2f)
		{
			yield return new WaitForSeconds(duration - 0.2f);
		}
		
		if (this.BaoKichSprite != null)
		{
			TweenAlpha.Begin(this.BaoKichSprite.gameObject, 0.2f, 0f);
		}
		
		yield return new WaitForSeconds(0.2f);

		if (this.BaoKichSprite != null)
		{
			this.BaoKichSprite.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Same timing as playBaoKichEffect, and the avatar also shrinks to 0.8 of its scale and tweens
	/// back. The restore target is the scale read when this starts, so a call that overlaps a
	/// running one captures the already-shrunk scale.
	/// </summary>
	public IEnumerator playTranhNeEffect(float duration)
	{
		if (this.TranhNeSprite != null)
		{
			this.TranhNeSprite.gameObject.SetActive(true);
			this.TranhNeSprite.alpha = 0;
			TweenAlpha.Begin(this.TranhNeSprite.gameObject, 0.2f, 1f);
		}
		
		Vector3 ls = Vector3.one;
		if (this.AvatarSprite != null)
		{
			ls = this.AvatarSprite.transform.localScale;
			TweenScale ts = TweenScale.Begin(this.AvatarSprite.gameObject, 0.2f, ls * 0.8f);
		}
		
		if (duration > 0.2f)
		{
			yield return new WaitForSeconds(duration - 0.2f);
		}
		
		if (this.TranhNeSprite != null)
		{
			TweenAlpha.Begin(this.TranhNeSprite.gameObject, 0.2f, 0f);
		}
		
		if (this.AvatarSprite != null)
		{
			TweenScale ts = TweenScale.Begin(this.AvatarSprite.gameObject, 0.2f, ls);
		}
		
		yield return new WaitForSeconds(0.2f);
		
		if (this.TranhNeSprite != null)
		{
			this.TranhNeSprite.gameObject.SetActive(false);
		}
	}
	
	public IEnumerator playPhanKichEffect(float duration)
	{
		if (this.PhanKichSprite != null)
		{
			this.PhanKichSprite.gameObject.SetActive(true);
			this.PhanKichSprite.alpha = 0;
			TweenAlpha.Begin(this.PhanKichSprite.gameObject, 0.2f, 1f);
		}
		
		// Reset restarts the shield animation on each call, and the shield is hidden together with
		// the overlay at the end.
		if (this.KhienSpriteAnim != null)
		{
			this.KhienSpriteAnim.gameObject.SetActive(true);
			this.KhienSpriteAnim.Reset();
		}
		
		if (duration > 0.2f)
		{
			yield return new WaitForSeconds(duration - 0.2f);
		}
		
		if (this.PhanKichSprite != null)
		{
			TweenAlpha.Begin(this.PhanKichSprite.gameObject, 0.2f, 0f);
		}
		
		yield return new WaitForSeconds(0.2f);
		
		if (this.PhanKichSprite != null)
		{
			this.PhanKichSprite.gameObject.SetActive(false);
		}
		
		if (this.KhienSpriteAnim != null)
		{
			this.KhienSpriteAnim.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Loads the prefab from Resources, parents it under particleGrp at unit scale and origin, and
	/// plays it, then destroys it one second later. It returns 0 if the path does not load or the
	/// loaded object is not a GameObject. playPhanChan and playHapHuyet follow the same steps with
	/// other paths.
	/// </summary>
	public float playHoThe()
	{
		string poolPath = "FX/Prefabs/DungLuyen/DL_HoThe";
		UnityEngine.Object poolablePrefab = Resources.Load(poolPath);
		if(poolablePrefab == null)
		{
			return 0;
		}

		GameObject particleOb = GameObject.Instantiate (poolablePrefab) as GameObject;
		if(particleOb != null)
		{
			particleOb.transform.parent = particleGrp;
			particleOb.transform.localScale = Vector3.one;
			particleOb.transform.localPosition = Vector3.zero;
			particleOb.particleSystem.Play();
			
			GameObject.DestroyObject(particleOb, 1);
			
			return 0.7f;
		}

		return 0;
	}
	
	public float playPhanChan()
	{
		string poolPath = "FX/Prefabs/DungLuyen/DL_PhanChan";
		UnityEngine.Object poolablePrefab = Resources.Load(poolPath);
		if(poolablePrefab == null)
		{
			return 0;
		}
		
		GameObject particleOb = GameObject.Instantiate (poolablePrefab) as GameObject;
		if(particleOb != null)
		{
			particleOb.transform.parent = particleGrp;
			particleOb.transform.localScale = Vector3.one;
			particleOb.transform.localPosition = Vector3.zero;
			particleOb.particleSystem.Play();
			
			GameObject.DestroyObject(particleOb, 1);
			
			return 0.7f;
		}
		
		return 0;
	}
	
	/// <summary>
	/// Unlike playHoThe, the spawn starts at 0.1 scale and z -10. It grows to 2 over 0.5 seconds
	/// and fades to alpha 0 over 0.7 seconds, before the one-second destroy. playDongQuyAmKhi and
	/// playGiamDamLongChau match this, and playNeLongChau keeps z scale at 1.
	/// </summary>
	public float playNeTangXacSuatAmKhi()
	{
		string poolPath = "FX/Prefabs/AK/AK_Phong";
		UnityEngine.Object poolablePrefab = Resources.Load(poolPath);
		if(poolablePrefab == null)
		{
			return 0;
		}

		GameObject particleOb = GameObject.Instantiate (poolablePrefab) as GameObject;
		if(particleOb != null)
		{
			particleOb.transform.parent = particleGrp;
			particleOb.transform.localScale = new Vector3(0.1f, 0.1f, 1);
			particleOb.transform.localPosition = new Vector3(0, 0, -10);
			particleOb.particleSystem.Play();
			
			TweenScale.Begin(particleOb.gameObject, 0.5f, new Vector3(2, 2, 2));
			TweenAlpha.Begin(particleOb.gameObject, 0.7f, 0);
			
			GameObject.DestroyObject(particleOb, 1);
			
			return 0.7f;
		}
		
		return 0;
	}
	
	public float playDongQuyAmKhi()
	{
		string poolPath = "FX/Prefabs/AK/AK_Tho";
		UnityEngine.Object poolablePrefab = Resources.Load(poolPath);
		if(poolablePrefab == null)
		{
			return 0;
		}

		GameObject particleOb = GameObject.Instantiate (poolablePrefab) as GameObject;
		if(particleOb != null)
		{
			particleOb.transform.parent = particleGrp;
			particleOb.transform.localScale = new Vector3(0.1f, 0.1f, 1);
			particleOb.transform.localPosition = new Vector3(0, 0, -10);
			particleOb.particleSystem.Play();
			
			TweenScale.Begin(particleOb.gameObject, 0.5f, new Vector3(2, 2, 2));
			TweenAlpha.Begin(particleOb.gameObject, 0.7f, 0);
			
			GameObject.DestroyObject(particleOb, 1);
			
			return 0.7f;
		}
		
		return 0;
	}
	
	public float playGiamDamLongChau()
	{
		string poolPath = "FX/Prefabs/LC/LC_Moc";
		UnityEngine.Object poolablePrefab = Resources.Load(poolPath);
		if(poolablePrefab == null)
		{
			return 0;
		}

		GameObject particleOb = GameObject.Instantiate (poolablePrefab) as GameObject;
		if(particleOb != null)
		{
			particleOb.transform.parent = particleGrp;
			particleOb.transform.localScale = new Vector3(0.1f, 0.1f, 1);
			particleOb.transform.localPosition = new Vector3(0, 0, -10);
			particleOb.particleSystem.Play();
			
			TweenScale.Begin(particleOb.gameObject, 0.5f, new Vector3(2, 2, 2));
			TweenAlpha.Begin(particleOb.gameObject, 0.7f, 0);
			
			GameObject.DestroyObject(particleOb, 1);
			
			return 0.7f;
		}
		
		return 0;
	}
	
	public float playNeLongChau()
	{
		string poolPath = "FX/Prefabs/LC/LC_Thuy";
		UnityEngine.Object poolablePrefab = Resources.Load(poolPath);
		if(poolablePrefab == null)
		{
			return 0;
		}

		GameObject particleOb = GameObject.Instantiate (poolablePrefab) as GameObject;
		if(particleOb != null)
		{
			particleOb.transform.parent = particleGrp;
			particleOb.transform.localScale = new Vector3(0.1f, 0.1f, 1);
			particleOb.transform.localPosition = new Vector3(0, 0, -10);
			particleOb.particleSystem.Play();
			
			TweenScale.Begin(particleOb.gameObject, 0.5f, new Vector3(2, 2, 1));
			TweenAlpha.Begin(particleOb.gameObject, 0.7f, 0);
			
			GameObject.DestroyObject(particleOb, 1);
			
			return 0.7f;
		}
		
		return 0;
	}
	
	/// <summary>
	/// Unlike the other spawn methods, this one gets a fixed object name and no timed destroy. It
	/// stays under particleGrp after this returns.
	/// </summary>
	public float playChoang()
	{
		string poolPath = "FX/Prefabs/Skill/HU_Choang";
		UnityEngine.Object poolablePrefab = Resources.Load(poolPath);
		if(poolablePrefab == null)
		{
			return 0;
		}

		GameObject particleOb = GameObject.Instantiate (poolablePrefab) as GameObject;
		if(particleOb != null)
		{
			particleOb.transform.parent = particleGrp;
			particleOb.transform.localScale = Vector3.one;
			particleOb.transform.localPosition = Vector3.zero;
			particleOb.name = "HU_Choang";
			particleOb.particleSystem.Play();
			
			return 0.7f;
		}
		
		return 0;
	}

	public float playHapHuyet()
	{
		string poolPath = "FX/Prefabs/DungLuyen/DL_HapHuyet";
		UnityEngine.Object poolablePrefab = Resources.Load(poolPath);
		if(poolablePrefab == null)
		{
			return 0;
		}

		GameObject particleOb = GameObject.Instantiate (poolablePrefab) as GameObject;
		if(particleOb != null)
		{
			particleOb.transform.parent = particleGrp;
			particleOb.transform.localScale = Vector3.one;
			particleOb.transform.localPosition = Vector3.zero;
			particleOb.particleSystem.Play();
			
			GameObject.DestroyObject(particleOb, 1);
			
			return 0.7f;
		}
		
		return 0;
	}

	public IEnumerator PlayImpact(string skillCodeName, float duration, KetQuaTranDau.ThuongTon tt)
	{
		string fxPath = string.Empty;
		bool effected = false;
		// The status checks are independent, so one result can start several overlays at once,
		// each lasting about duration plus 0.2 seconds.
		if (tt.TrangThaiThuongTon.Contains(KetQuaTranDau.ThuongTon.TrangThai.PhanKich))
		{
			this.StartCoroutine(this.playPhanKichEffect(duration));
			effected = true;

		}
		if (tt.TrangThaiThuongTon.Contains(KetQuaTranDau.ThuongTon.TrangThai.NeDon) ||
		    tt.TrangThaiThuongTon.Contains(KetQuaTranDau.ThuongTon.TrangThai.NePhanChuong) ||
		    tt.TrangThaiThuongTon.Contains(KetQuaTranDau.ThuongTon.TrangThai.NeLongChau))
		{
			this.StartCoroutine(this.playTranhNeEffect(duration));
			effected = true;
		}
		if (tt.TrangThaiThuongTon.Contains(KetQuaTranDau.ThuongTon.TrangThai.BaoKich))
		{
			this.StartCoroutine(this.playBaoKichEffect(duration));
			effected = true;
		}

		if (string.IsNullOrEmpty(skillCodeName))
		{
			if (!effected)
			{
				this.animation.clip = this.biTanCongNormal;
				this.animation.Play();
			}

			// Random.Range with int bounds excludes the upper bound, so this picks
			// normal_attack_01, 02 or 03.
			fxPath = string.Format("FX/Prefabs/Attack/normal_attack_0{0}", UnityEngine.Random.Range(1, 4).ToString());
		}
		else
		{
			if (!effected)
			{
				// An index is drawn over all biTanCongSkill clips, so an empty array leaves no
				// valid index to read.
				int i = UnityEngine.Random.Range(0, this.biTanCongSkill.Length);
				this.animation.clip = this.biTanCongSkill[i];
				this.animation.Play();
			}
			fxPath = string.Format("FX/Prefabs/Skill/{0}_impact", skillCodeName);
		}
		
		UnityEngine.Object orig = Resources.Load(fxPath);
		// A missing impact prefab for the skill code falls back to one fixed impact prefab.
		if (orig == null)
		{
			orig = Resources.Load("FX/Prefabs/Skill/VC_VoDanhKiemPhap_impact");
		}
		GameObject particleOb = GameObject.Instantiate(orig) as GameObject;
		if(particleOb != null)
		{
			particleOb.transform.parent = particleGrp;
			particleOb.transform.localScale = Vector3.one;
			// For any direction other than Phai, the spawn is turned 180 degrees about Y to face
			// the other way.
			if(direction != BattleNhanVat.Direction.Phai)
			{
				Vector3 rot = particleOb.transform.localRotation.eulerAngles + new Vector3(0, 180,0);
				particleOb.transform.localRotation = Quaternion.Euler(rot);
			}
			particleOb.transform.localPosition = Vector3.zero;
			particleOb.particleSystem.Play();
		}
		
		yield return new WaitForSeconds(duration);
		
		if(particleOb != null)
		{
			GameObject.Destroy(particleOb);
		}
	}
	
	/// <summary>
	/// Counts the shown number up at 25 steps per second. With N = floor(duration × 25), steps 1 to
	/// N−1 show 1 + step × (thuongTon − 1) / N. For duration 0.4 and thuongTon 101, N is 10, so the
	/// label shows 11, 21, and so on to 91, 0.04 seconds apart, then 101. The exact value then
	/// stays for one second before the label is hidden. With duration under 0.08 there are no
	/// steps.
	/// </summary>
	public IEnumerator nhanSkillDamage(long thuongTon, float duration)
	{
		if(SkillThuongTon != null)
		{
			if(!SkillThuongTon.gameObject.activeInHierarchy) 
			{
				SkillThuongTon.gameObject.SetActive(true);
			}
			
			float FPS = 25;
			long NumOfFrame = (long)Mathf.Floor(duration*FPS);
			
			float d =  duration;
			float t = 1.0f/FPS;
			
			int frame = 1;
			while(frame < NumOfFrame)
			{
				float dam = 1 + (float)(frame*(thuongTon-1))/((float)NumOfFrame);
				SkillThuongTon.text = string.Format("- {0}", (long)dam);
				yield return new WaitForSeconds(t);
				
				frame++;
			}
			d = duration - (NumOfFrame-1)*t;
			SkillThuongTon.text = string.Format("- {0}", thuongTon);
			
			yield return new WaitForSeconds(1);
			SkillThuongTon.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Same count-up as nhanSkillDamage, with the label enlarged 1.5 times for the run. The scale
	/// saved at the start is what it restores, so it must be the label's normal scale.
	/// </summary>
	public IEnumerator nhanBaoKichDamage(long thuongTon, float duration)
	{
		if(BaoKichThuongTon != null)
		{
			if(!BaoKichThuongTon.gameObject.activeInHierarchy) 
			{
				BaoKichThuongTon.gameObject.SetActive(true);
			}

			Vector3 localScale = BaoKichThuongTon.transform.localScale;
			BaoKichThuongTon.transform.localScale = new Vector3(localScale.x*1.5f, localScale.y *1.5f, 1);
			
			float FPS = 25;
			long NumOfFrame = (long)Mathf.Floor(duration*FPS);
			
			float d =  duration;
			float t = 1.0f/FPS;
			
			int frame = 1;
			while(frame < NumOfFrame)
			{
				float dam = 1 + (float)(frame*(thuongTon-1))/((float)NumOfFrame);
				BaoKichThuongTon.text = string.Format("- {0}", (long)dam);
				yield return new WaitForSeconds(t);
				
				frame++;
			}
			d = duration - (NumOfFrame-1)*t;
			BaoKichThuongTon.text = string.Format("- {0}", thuongTon);
			
			yield return new WaitForSeconds(1);
			BaoKichThuongTon.transform.localScale = localScale;
			BaoKichThuongTon.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Needs a TweenPosition on the ThuongTon label. The label restarts from the tween's from
	/// position and moves over duration minus 0.1 seconds, so the motion ends before the label is
	/// snapped back and hidden at duration. nhanDamage follows the same path with a "-" sign.
	/// </summary>
	public IEnumerator nhanMau(long mau, float duration)
	{
		if(ThuongTon == null) yield break;

		if(!ThuongTon.gameObject.activeInHierarchy) 
		{
			ThuongTon.gameObject.SetActive(true);
		}
		TweenPosition tp = ThuongTon.GetComponent<TweenPosition>();
		ThuongTon.text =  string.Format("+ {0}", mau);
		ThuongTon.transform.localPosition = tp.from;
		tp.duration = duration - 0.1f;
		tp.Reset();
		tp.Play(true);
		
		yield return new WaitForSeconds(duration);
		ThuongTon.transform.localPosition = tp.from;
		ThuongTon.gameObject.SetActive(false);
	}
	
	public IEnumerator nhanDamage(long thuongton, float duration)
	{
		if(ThuongTon == null) yield break;
		
		if(!ThuongTon.gameObject.activeInHierarchy) 
		{
			ThuongTon.gameObject.SetActive(true);
		}
		TweenPosition tp = ThuongTon.GetComponent<TweenPosition>();
		ThuongTon.text = string.Format("- {0}", thuongton);
		ThuongTon.transform.localPosition = tp.from;
		tp.duration = duration - 0.1f;
		tp.Reset();
		tp.Play(true);
		
		yield return new WaitForSeconds(duration);
		ThuongTon.transform.localPosition = tp.from;
		ThuongTon.gameObject.SetActive(false);
	}
}
