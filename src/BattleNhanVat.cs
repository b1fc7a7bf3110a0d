/*
 * Drives what one battle combatant shows on screen. It stores the displayed health, sets the name,
 * health and death marker, and runs the tweens and particles for lunges, hits, buffs and special
 * reactions. Health is first set by SetData and afterwards changed only through ThuongTonVisual,
 * which BiTanCong, playPhanChan and playHapHuyet use. Most reactions are coroutines that start an
 * effect on HeroAvatar and wait for the duration it returns, so a caller that yields on one
 * resumes only when the effect ends. Buff-style calls pass through BuffEffect together with a
 * callback that spawns the matching particle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BattleNhanVat : MonoBehaviour
{
	public string CodeName = "NC_Xanh";
	/// <summary>
	/// Distance in local units by which the attack lunge and the advance flag are offset toward the
	/// opponent.
	/// </summary>
	private const float AttackRange = 90f;
	
	/// <summary>
	/// Unit x-axis vectors. A Trai combatant attacks toward HuongTanCongPhai (+x) and flies in from
	/// HuongTanCongTrai (-x). Phai is the mirror of this.
	/// </summary>
	private static readonly Vector3 HuongTanCongTrai = new Vector3(-1f, 0f, 0f);
	private static readonly Vector3 HuongTanCongPhai = new Vector3(1f, 0f, 0f);

	public HeroBattleAvatar HeroAvatar;
	public UILabel NameLabel;
	public UILabel MauLabel;
	public UISprite MauSprite;
	public UILabel VoCongLabel;
	public UISprite DeathSprite;
	public BuffVoCong BuffEffect;

	public Direction direction;
	public long Mau { get { return _mau; } }

	/// <summary>
	/// Holds the value of the last hit that BiTanCong finished handling.
	/// </summary>
	private long _tonThuong = 0;
	private long _mau = 0;
	/// <summary>
	/// A health of exactly long.MaxValue counts as hidden. SetData shows question marks for it, and
	/// ThuongTonVisual only waits without changing it.
	/// </summary>
	private const long maxMauVisible = long.MaxValue;

	private void Awake()
	{
		if (DeathSprite != null)
		{
			DeathSprite.gameObject.SetActive(false);
		}
		if (BuffEffect != null)
		{
			BuffEffect.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Đặt dữ liệu nhân vật
	/// </summary>
	public void SetData(string name, long mau, string nv_codeName)
	{
		if (NameLabel != null)
			NameLabel.text = name;
		if (MauLabel != null)
		{
			if (mau >= maxMauVisible)
			{
				MauLabel.text = "??????";
			}
			else
			{
				MauLabel.text = mau.ToString();
			}
		}

		// This stored health is what later hits subtract from. A combatant that starts at zero or
		// less is shown as already dead.
		_mau = mau;
		DeathSprite.gameObject.SetActive(mau <= 0);
		CodeName = nv_codeName;
		if (HeroAvatar != null)
			HeroAvatar.SetAvatar(nv_codeName);
	}

	public void PlayVoCongVisual(VoCongCfg cfg)
	{
		// Tạm thời chưa có ảnh võ công, hiển thị text tên võ công
		StartCoroutine(VoCongVisual(cfg.TenHienThi));
	}

	/// <summary>
	/// Shows the skill name for 1 s. It then jitters the label 2 units to the right in ping-pong
	/// for 1.8 s, resets the tween and hides the label, about 2.8 s in all.
	/// </summary>
	IEnumerator VoCongVisual(string vocong)
	{
		VoCongLabel.gameObject.SetActive(true);
		VoCongLabel.text = vocong;
		yield return new WaitForSeconds(1f);
		var tp = TweenPosition.Begin(VoCongLabel.gameObject, 0.1f, VoCongLabel.transform.localPosition + new Vector3(2, 0, 0));
		tp.style = UITweener.Style.PingPong;
		yield return new WaitForSeconds(1.8f);
		tp.Reset();
		tp.enabled = false;
		VoCongLabel.gameObject.SetActive(false);
	}

	public void FlyIn(float outRange, float duration)
	{
		// Starts the combatant outRange units out on its own side and tweens it back. For example,
		// Trai at x=0 with outRange 500 starts at x=-500 and moves to 0 over duration.
		var posOut = direction == Direction.Trai ?
			HuongTanCongTrai * outRange + transform.localPosition :
			HuongTanCongPhai * outRange + transform.localPosition;

		var origin = transform.localPosition;
		transform.localPosition = posOut;
		TweenPosition.Begin(gameObject, duration, origin);
	}

	/// <summary>
	/// Xử lý hiệu ứng tiến thủ
	/// </summary>
	public IEnumerator TienThuDropBySide()
	{
		// The flag goes on the opponent's side, so Trai places it at (90,0,0).
		var dir = direction == Direction.Trai ? HuongTanCongPhai : HuongTanCongTrai;
		var go = Instantiate(Resources.Load("Prefab/GUI/TienThuFlag")) as GameObject;
		go.transform.parent = transform;
		go.transform.localScale = Vector3.one;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localPosition = AttackRange * dir;
		TienThuDropEffect effect = go.GetComponent<TienThuDropEffect>();

		// Waits for the prefab's own effect duration, then fades the flag for 0.2 s and destroys
		// it as the fade ends.
		yield return new WaitForSeconds(effect.duration);
		TweenAlpha.Begin(go, 0.2f, 0);
		Destroy(go, 0.2f);
	}

	/// <summary>
	/// Gây hiệu ứng tấn công
	/// </summary>
	public void AttackVisual(float duration)
	{
		PlayAvatarAttack(HeroAvatar.gameObject, duration);
	}

	/// <summary>
	/// Gây hiệu ứng tấn công
	/// </summary>
	public void PlayAvatarAttack(GameObject avatar, float duration)
	{
		// Removes a child named HU_Choang from the avatar's particle group, if one is there,
		// before the lunge starts.
		var hoChoang = HeroAvatar.particleGrp.FindChild("HU_Choang");
		if (hoChoang != null) Destroy(hoChoang.gameObject);

		// Moves the given avatar 90 units toward the opponent in half the duration. The finish
		// callback then plays the same tween back, so a duration of 1 gives 0.5 s out and 0.5 s
		// back.
		var dir = direction == Direction.Trai ? HuongTanCongPhai * AttackRange : HuongTanCongTrai * AttackRange;
		Vector3 pos = avatar.transform.localPosition + dir;
		var tp = TweenPosition.Begin(avatar, duration / 2f, pos);
		tp.onFinished = PlayReverseTween;
	}

	private void PlayReverseTween(UITweener tweener)
	{
		// The callback must be cleared before reversing. Otherwise the reverse tween's finish
		// would call it again and the avatar would bounce back and forth without end.
		tweener.onFinished = null;
		tweener.Play(false);
	}

	/// <summary>
	/// Shows or hides the name, health label and health bar together, skipping any that are
	/// unassigned.
	/// </summary>
	private void SetDisplayInfo(bool isActive)
	{
		if (NameLabel != null) NameLabel.gameObject.SetActive(isActive);
		if (MauLabel != null) MauLabel.gameObject.SetActive(isActive);
		if (MauSprite != null) MauSprite.gameObject.SetActive(isActive);
	}

	public IEnumerator playHoThe()
	{
		EGDebug.Log(string.Format("{0} HoThe", NameLabel.text));
		var duration = HeroAvatar.playHoThe();
		yield return new WaitForSeconds(duration);
	}

	public IEnumerator playPhanChan(long thuongTon)
	{
		var duration = HeroAvatar.playPhanChan();
		// If the avatar effect reports no positive duration, health is left unchanged. Otherwise
		// the damage reaction starts, and the coroutine waits for the health countdown.
		if (duration > 0)
		{
			StartCoroutine(HeroAvatar.nhanDamage(thuongTon, duration));
			yield return StartCoroutine(ThuongTonVisual(thuongTon, duration));
		}
		yield return null;
	}

	public IEnumerator playHapHuyet(long mau)
	{
		var duration = HeroAvatar.playHapHuyet();
		if (duration > 0)
		{
			StartCoroutine(HeroAvatar.nhanMau(mau, duration));
			// Passing -mau makes ThuongTonVisual add health. For example, 500 health with mau 200
			// becomes 700.
			yield return StartCoroutine(ThuongTonVisual(-mau, duration));
		}
		yield return null;
	}

	public IEnumerator playNeLongChau()
	{
		var duration = HeroAvatar.playNeLongChau();
		yield return new WaitForSeconds(duration);
	}

	public IEnumerator playGiamDamLongChau()
	{
		var duration = HeroAvatar.playGiamDamLongChau();
		yield return new WaitForSeconds(duration);
	}

	public IEnumerator playDongQuyAmKhi()
	{
		var duration = HeroAvatar.playDongQuyAmKhi();
		yield return new WaitForSeconds(duration);
	}

	public IEnumerator playNeTangXacSuatAmKhi()
	{
		var duration = HeroAvatar.playNeTangXacSuatAmKhi();
		yield return new WaitForSeconds(duration);
	}

	public IEnumerator playChoang()
	{
		var duration = HeroAvatar.playChoang();
		yield return new WaitForSeconds(duration);
	}

	/// <summary>
	/// Xử lý visual khi bị tấn công
	/// </summary>
	public IEnumerator BiTanCong(KetQuaTranDau.ThuongTon thuongton, string voCong)
	{
		// A combatant at zero health ignores further hits.
		if (_mau <= 0) yield break;
		var tranhNe = false;
		var baoKich = false;
		var phanKich = false;

		if (thuongton.TrangThaiThuongTon.Contains(KetQuaTranDau.ThuongTon.TrangThai.PhanKich))
			phanKich = true;

		if (thuongton.TrangThaiThuongTon.Contains(KetQuaTranDau.ThuongTon.TrangThai.NeDon))
			tranhNe = true;

		if (thuongton.TrangThaiThuongTon.Contains(KetQuaTranDau.ThuongTon.TrangThai.BaoKich))
			baoKich = true;

		// Bật visual võ công ở đây
		StartCoroutine(HeroAvatar.PlayImpact(voCong, 0.7f, thuongton));

		// Delay cho hiển thị hiệu ứng võ công
		yield return new WaitForSeconds(0.5f);

		var willDead = _mau - thuongton.Value <= 0L;

		// On a dodge there is no damage effect and no health change, only the impact effect and
		// its 0.5 s delay.
		if (tranhNe)
		{
		}
		else
		{
			// A critical hit plays its own damage effect and waits 0.5 s, while a normal hit waits
			// 0.2 s before the health update.
			if (baoKich)
			{
				StartCoroutine(HeroAvatar.nhanBaoKichDamage(thuongton.Value, 0.5f));
				// Delay để particle của võ công biến mất
				yield return new WaitForSeconds(0.5f);
			}
			else
			{
				StartCoroutine(HeroAvatar.nhanDamage(thuongton.Value, 0.4f));
				// Delay để particle thụ thương biến mất
				yield return new WaitForSeconds(0.2f);
			}

			// With HoThe the health countdown runs alongside the protection effect, and the
			// coroutine waits for that effect. ThuongTonVisual keeps health at least 1 in this
			// case, so 100 health hit for 300 ends at 1.
			if (thuongton.TrangThaiThuongTon.Contains(KetQuaTranDau.ThuongTon.TrangThai.HoThe))
			{
				StartCoroutine(ThuongTonVisual(thuongton.Value, 0.2f, hoThe: true));
				yield return StartCoroutine(playHoThe());
			}
			else
			{
				yield return StartCoroutine(ThuongTonVisual(thuongton.Value, 0.2f, hoThe: false));
			}
		}

		// cập nhật thương tổn hiện tại
		_tonThuong = thuongton.Value;
	}

	/// <summary>
	/// Activates BuffEffect if it is inactive, then hands it the skill name, the stat and the
	/// particle callback. The four methods below follow the same pattern, and two of them pass no
	/// callback.
	/// </summary>
	public void PlayBuff(ChiSoCoBan buff, string vc)
	{
		if(BuffEffect != null)
		{
			if(!BuffEffect.gameObject.activeInHierarchy)
			{
				BuffEffect.gameObject.SetActive(true);
			}
			BuffEffect.PlayBuff(vc,buff, playBuffParticle);
		}
	}

	public void PlayBiThuat( string vc, ChiSoCoBan chiSo)
	{
		if(BuffEffect != null)
		{
			if(!BuffEffect.gameObject.activeInHierarchy)
			{
				BuffEffect.gameObject.SetActive(true);
			}
			BuffEffect.PlayBiThuat(vc,chiSo);
		}
	}

	public void PlayBiBiThuat(ChiSoCoBan buff, string vc)
	{
		if(BuffEffect != null)
		{
			if(!BuffEffect.gameObject.activeInHierarchy)
			{
				BuffEffect.gameObject.SetActive(true);
			}
			BuffEffect.PlayBiBiThuat(vc,buff,playBiThuatParticle);
		}
	}

	public void PlayBuaChu( string vc, ChiSoCoBan chiSo)
	{
		if(BuffEffect != null)
		{
			if(!BuffEffect.gameObject.activeInHierarchy)
			{
				BuffEffect.gameObject.SetActive(true);
			}
			BuffEffect.PlayBuaChu(vc,chiSo);
		}
	}

	public void PlayBiBuaChu(ChiSoCoBan buff, string vc)
	{
		if(BuffEffect != null)
		{
			if(!BuffEffect.gameObject.activeInHierarchy)
			{
				BuffEffect.gameObject.SetActive(true);
			}
			BuffEffect.PlayBiBuaChu(vc,buff,playBiBuaChuParticle);
		}
	}

	/// <summary>
	/// Picks a prefab by stat, and any stat other than Cong or Thu uses the NoiLuc prefab. It
	/// spawns the prefab under BuffEffect at its origin and returns 1, or returns 0 if the resource
	/// is missing.
	/// </summary>
	int playBuffParticle(ChiSoCoBan buff, string voCongName)
	{
		var resName = string.Empty;
		switch(buff)
		{
			case ChiSoCoBan.Cong:
				resName = "FX/Prefabs/Buff/buff_attack";
				break;
			case ChiSoCoBan.Thu:
				resName = "FX/Prefabs/Buff/buff_def";
				break;
			case ChiSoCoBan.NoiLuc:
				resName = "FX/Prefabs/Buff/buff_internal";
				break;
			default:
				resName = "FX/Prefabs/Buff/buff_internal";
				break;
		}
		var resObj = Resources.Load(resName);
		if(resObj != null)
		{
			var newGo = Instantiate(resObj) as GameObject;
			newGo.transform.parent = BuffEffect.transform;
			newGo.transform.localPosition = Vector3.zero;
			newGo.transform.localScale = Vector3.one;
			newGo.particleSystem.Play();
			return 1;
		}
		return 0;
	}

	int playBiThuatParticle(ChiSoCoBan chiso, string voCongName)
	{
		// The path comes only from the skill name with an "_impact" suffix, and the stat argument
		// is not used.
		var resName = "FX/Prefabs/Skill/" + voCongName +"_impact";
		var resObj = Resources.Load(resName);
		if(resObj != null)
		{
			var newGo = Instantiate(resObj) as GameObject;
			newGo.transform.parent = BuffEffect.transform;
			newGo.transform.localPosition = Vector3.zero;
			newGo.transform.localScale = Vector3.one;
			newGo.particleSystem.Play();
			return 1;
		}
		return 0;
	}

	/// <summary>
	/// Builds the same impact path as playBiThuatParticle and spawns it under BuffEffect, returning
	/// 1 if spawned and 0 if the resource is missing.
	/// </summary>
	int playBiBuaChuParticle(ChiSoCoBan chiso, string voCongName)
	{
		var resName = "FX/Prefabs/Skill/" + voCongName +"_impact";
		var resObj = Resources.Load(resName);
		if(resObj != null)
		{
			var newGo = Instantiate(resObj) as GameObject;
			newGo.transform.parent = BuffEffect.transform;
			newGo.transform.localPosition = Vector3.zero;
			newGo.transform.localScale = Vector3.one;
			newGo.particleSystem.Play();
			return 1;
		}
		return 0;
	}

	/// <summary>
	/// Hiển thị hiệu ứng sát thương
	/// </summary>
	public IEnumerator ThuongTonVisual(long thuongton, float duration, bool hoThe = false, bool neLongChau = false)
	{
		// With hidden health it only waits for the duration, so callers keep the same timing.
		if(_mau >= maxMauVisible)
		{
			yield return new WaitForSeconds(duration);
		}
		else
		{
			var mauOrig = _mau;

			// Health is clamped at zero, so 50 health hit for 80 becomes 0. A negative thuongton
			// raises health instead.
			_mau = Math.Max(0, mauOrig - thuongton);
			if (hoThe && _mau <= 0)
				_mau = 1;

			if (_mau <= 0)
			{
				// The death sound plays at the start of the countdown, chosen by the configured
				// Sex for CodeName, where 0 selects chet_m.
				var sex = ConfigManager.instance.nhanVatCfgs[CodeName].Sex;
				NGUITools.PlaySound(GameManager.Instance.GetAudioClip(sex == 0 ? "chet_m" : "chet_f"));
			}

			// Counts the health label down from the old value to the new one over the duration.
			var tweenNumber = TweenNumber.Begin(MauLabel.gameObject, duration, _mau);
			tweenNumber.from = mauOrig;

			yield return new WaitForSeconds(duration);
			// After the countdown, a death fades the marker in over 0.15 s. The label is then set
			// to the exact final value, whatever the tween left.
			if (_mau <= 0)
			{
				if (DeathSprite != null)
				{
					DeathSprite.gameObject.SetActive(true);
					DeathSprite.alpha = 0f;
					TweenAlpha.Begin(DeathSprite.gameObject, 0.15f, 1f);
				}
				_mau = 0;
			}
			MauLabel.text = _mau.ToString();
		}
	}

	/// <summary>
	/// Only compared by name in this code; the -1 and 1 values are not read here.
	/// </summary>
	public enum Direction
	{
		Trai = -1,
		Phai = 1,
	}
}
