/*
 * Shows a short fade-in, hold and fade-out text effect on two NGUI labels: VoCongName shows the
 * string passed in, and BuffProp shows a localized line chosen by the stat. Each public method
 * only starts a coroutine. That coroutine activates the labels it uses and hides the one it does
 * not. It picks text and fill/outline colours from the ChiSoCoBan value, runs TweenAlpha fades,
 * and deactivates its labels about one second later. Three variants show the stat line and pass
 * (stat, text) to an optional callback as fading out begins; two variants show only the name and
 * take no callback. Every coroutine shares the same two labels and colour fields.
 */
using UnityEngine;
using System.Collections;

public class BuffVoCong : MonoBehaviour {
	public UILabel VoCongName;
	public UILabel BuffProp;
	/// <summary>
	/// Fill and outline colours come in pairs per stat. Cong, Thu, Mau and NoiLuc each have their
	/// own pair, while BaoKich, PhongBao, ChinhXac, TranhNe, PhanKich and PhaPhan all share
	/// OtherColor and OtherOutlineColor.
	/// </summary>
	public Color ThuColor;
	public Color ThuOutlineColor;
	public Color CongColor;
	public Color CongOutlineColor;
	public Color MauColor;
	public Color MauOutlineColor;
	public Color NoiLucColor;
	public Color NoiLucOutlineColor;
	public Color OtherColor;
	public Color OtherOutlineColor;
	/// <summary>
	/// Offset of the outline effect, applied to whichever label a routine styles, so every outlined
	/// label gets the same 1.5 by 1.5 thickness.
	/// </summary>
	private Vector2 outlineSize = new Vector2(1.5f, 1.5f);

	/// <summary>
	/// Starts the coroutine on this component, so its GameObject must be active when called. Calls
	/// that overlap run side by side on the same labels, and each later call overwrites the text,
	/// colours and alpha tweens of an earlier one.
	/// </summary>
	public void PlayBuff(string vc, ChiSoCoBan chiSo, System.Func<ChiSoCoBan, string, int> playBuffParticle) {
		StartCoroutine(playBuffRoutine(vc, chiSo, playBuffParticle));
	}

	/// <summary>
	/// Shows both labels: vc on VoCongName and the "Tang"-prefixed localized line on BuffProp, both
	/// styled with the stat's colour pair. The callback runs after the hold and before the final
	/// hide.
	/// </summary>
	private IEnumerator playBuffRoutine(string vc, ChiSoCoBan chiSo, System.Func<ChiSoCoBan, string, int> playBuffParticle) {
		// activeInHierarchy is also false when a parent is inactive. SetActive(true) only switches
		// the label's own flag, so the label can still stay hidden under an inactive parent.
		if (!VoCongName.gameObject.activeInHierarchy) {
			VoCongName.gameObject.SetActive(true);
		}
		if (!BuffProp.gameObject.activeInHierarchy) {
			BuffProp.gameObject.SetActive(true);
		}
		VoCongName.text = vc;
		// Every case sets text, fill, outline colour, outline style and distance together, so no
		// styling is carried over from a previous call. A value that matches no case leaves both
		// labels with whatever text and colours they last had.
		switch (chiSo) {
		case ChiSoCoBan.Cong:
			BuffProp.text = Localization.instance.Get("TangCong");
			BuffProp.color = CongColor;
			BuffProp.effectStyle = UILabel.Effect.Outline;
			BuffProp.effectColor = CongOutlineColor;
			BuffProp.effectDistance = outlineSize;
			VoCongName.effectStyle = UILabel.Effect.Outline;
			VoCongName.color = CongColor;
			VoCongName.effectColor = CongOutlineColor;
			VoCongName.effectDistance = outlineSize;
			break;
		case ChiSoCoBan.Thu:
			BuffProp.text = Localization.instance.Get("TangThu");
			BuffProp.color = ThuColor;
			BuffProp.effectColor = ThuOutlineColor;
			BuffProp.effectStyle = UILabel.Effect.Outline;
			BuffProp.effectDistance = outlineSize;
			VoCongName.color = ThuColor;
			VoCongName.effectColor = ThuOutlineColor;
			VoCongName.effectStyle = UILabel.Effect.Outline;
			VoCongName.effectDistance = outlineSize;
			break;
		case ChiSoCoBan.Mau:
			BuffProp.text = Localization.instance.Get("TangMau");
			BuffProp.color = MauColor;
			BuffProp.effectColor = MauOutlineColor;
			BuffProp.effectStyle = UILabel.Effect.Outline;
			BuffProp.effectDistance = outlineSize;
			VoCongName.color = MauColor;
			VoCongName.effectColor = MauOutlineColor;
			VoCongName.effectStyle = UILabel.Effect.Outline;
			VoCongName.effectDistance = outlineSize;
			break;
		case ChiSoCoBan.NoiLuc:
			BuffProp.text = Localization.instance.Get("TangNoiLuc");
			BuffProp.color = NoiLucColor;
			BuffProp.effectColor = NoiLucOutlineColor;
			BuffProp.effectStyle = UILabel.Effect.Outline;
			BuffProp.effectDistance = outlineSize;
			VoCongName.color = NoiLucColor;
			VoCongName.effectColor = NoiLucOutlineColor;
			VoCongName.effectStyle = UILabel.Effect.Outline;
			VoCongName.effectDistance = outlineSize;
			break;
		case ChiSoCoBan.BaoKich:
			BuffProp.text = Localization.instance.Get("TangBaoKich");
			BuffProp.color = OtherColor;
			BuffProp.effectColor = OtherOutlineColor;
			BuffProp.effectStyle = UILabel.Effect.Outline;
			BuffProp.effectDistance = outlineSize;
			VoCongName.color = OtherColor;
			VoCongName.effectColor = OtherOutlineColor;
			VoCongName.effectStyle = UILabel.Effect.Outline;
			VoCongName.effectDistance = outlineSize;
			break;
		case ChiSoCoBan.PhongBao:
			BuffProp.text = Localization.instance.Get("TangPhongBao");
			BuffProp.color = OtherColor;
			BuffProp.effectColor = OtherOutlineColor;
			BuffProp.effectStyle = UILabel.Effect.Outline;
			BuffProp.effectDistance = outlineSize;
			VoCongName.color = OtherColor;
			VoCongName.effectColor = OtherOutlineColor;
			VoCongName.effectStyle = UILabel.Effect.Outline;
			VoCongName.effectDistance = outlineSize;
			break;
		case ChiSoCoBan.ChinhXac:
			BuffProp.text = Localization.instance.Get("TangChuanXac");
			BuffProp.color = OtherColor;
			BuffProp.effectColor = OtherOutlineColor;
			BuffProp.effectStyle = UILabel.Effect.Outline;
			BuffProp.effectDistance = outlineSize;
			VoCongName.color = OtherColor;
			VoCongName.effectColor = OtherOutlineColor;
			VoCongName.effectStyle = UILabel.Effect.Outline;
			VoCongName.effectDistance = outlineSize;
			break;
		case ChiSoCoBan.TranhNe:
			BuffProp.text = Localization.instance.Get("TangTranhNe");
			BuffProp.color = OtherColor;
			BuffProp.effectColor = OtherOutlineColor;
			BuffProp.effectStyle = UILabel.Effect.Outline;
			BuffProp.effectDistance = outlineSize;
			VoCongName.color = OtherColor;
			VoCongName.effectColor = OtherOutlineColor;
			VoCongName.effectStyle = UILabel.Effect.Outline;
			VoCongName.effectDistance = outlineSize;
			break;
		case ChiSoCoBan.PhanKich:
			BuffProp.text = Localization.instance.Get("TangPhanKich");
			BuffProp.color = OtherColor;
			BuffProp.effectColor = OtherOutlineColor;
			BuffProp.effectStyle = UILabel.Effect.Outline;
			BuffProp.effectDistance = outlineSize;
			VoCongName.color = OtherColor;
			VoCongName.effectColor = OtherOutlineColor;
			VoCongName.effectStyle = UILabel.Effect.Outline;
			VoCongName.effectDistance = outlineSize;
			break;
		case ChiSoCoBan.PhaPhan:
			BuffProp.text = Localization.instance.Get("TangPhaPhan");
			BuffProp.color = OtherColor;
			BuffProp.effectColor = OtherOutlineColor;
			BuffProp.effectStyle = UILabel.Effect.Outline;
			BuffProp.effectDistance = outlineSize;
			VoCongName.color = OtherColor;
			VoCongName.effectColor = OtherOutlineColor;
			VoCongName.effectStyle = UILabel.Effect.Outline;
			VoCongName.effectDistance = outlineSize;
			break;
		}
		// These alphas are the starting points of the fades below. VoCongName fades 0.4 to 1 while
		// BuffProp fades 0 to 1, so the name is faintly visible from the first frame.
		VoCongName.alpha = 0.4f;
		BuffProp.alpha = 0;
		// Timeline from start: the name reaches full alpha at 0.2 s and the stat line at 0.3 s.
		// Both hold until 0.6 s. The stat line is gone by 0.8 s and the name by 0.9 s, and both
		// are deactivated at 1.0 s.
		TweenAlpha tp1 = TweenAlpha.Begin(VoCongName.gameObject, 0.2f, 1);
		TweenAlpha tp2 = TweenAlpha.Begin(BuffProp.gameObject, 0.3f, 1);
		yield return new WaitForSeconds(0.6f);
		// Fading out starts on each label from its current alpha. The stat line fades out faster
		// (0.2 s) than the name (0.3 s).
		tp2 = TweenAlpha.Begin(BuffProp.gameObject, 0.2f, 0f);
		tp1 = TweenAlpha.Begin(VoCongName.gameObject, 0.3f, 0f);

		// The callback is optional and its int result is ignored. It fires 0.6 s in, at the same
		// moment the fade-out begins, not after the labels are hidden.
		if (playBuffParticle != null) {
			playBuffParticle(chiSo, vc);
		}
		// 0.4 s covers the longer 0.3 s fade-out, so deactivation happens once both labels are
		// already transparent.
		yield return new WaitForSeconds(0.4f);
		VoCongName.gameObject.SetActive(false);
		BuffProp.gameObject.SetActive(false);
	}

	/// <summary>
	/// Starts a coroutine that shows only the "Tang" stat line on BuffProp. vc is never displayed
	/// here; it is only passed on to the callback.
	/// </summary>
	public void PlayBiBiThuat(string vc, ChiSoCoBan chiSo, System.Func<ChiSoCoBan, string, int> playBiThuatParticle) {
		StartCoroutine(playBiBiThuatRoutine(vc, chiSo, playBiThuatParticle));
	}

	private IEnumerator playBiBiThuatRoutine(string vc, ChiSoCoBan chiSo, System.Func<ChiSoCoBan, string, int> playBiThuatParticle) {
		// Hidden unconditionally, so a name still showing from another routine disappears at once.
		VoCongName.gameObject.SetActive(false);
		if (!BuffProp.gameObject.activeInHierarchy) {
			BuffProp.gameObject.SetActive(true);
		}
		// Same keys and colours as PlayBuff's stat line, applied to BuffProp alone.
		switch (chiSo) {
		case ChiSoCoBan.Cong:
			BuffProp.text = Localization.instance.Get("TangCong");
			BuffProp.color = CongColor;
			BuffProp.effectStyle = UILabel.Effect.Outline;
			BuffProp.effectColor = CongOutlineColor;
			BuffProp.effectDistance = outlineSize;
			break;
		case ChiSoCoBan.Thu:
			BuffProp.text = Localization.instance.Get("TangThu");
			BuffProp.color = ThuColor;
			BuffProp.effectColor = ThuOutlineColor;
			BuffProp.effectStyle = UILabel.Effect.Outline;
			BuffProp.effectDistance = outlineSize;
			break;
		case ChiSoCoBan.Mau:
			BuffProp.text = Localization.instance.Get("TangMau");
			BuffProp.color = MauColor;
			BuffProp.effectColor = MauOutlineColor;
			BuffProp.effectStyle = UILabel.Effect.Outline;
			BuffProp.effectDistance = outlineSize;
			break;
		case ChiSoCoBan.NoiLuc:
			BuffProp.text = Localization.instance.Get("TangNoiLuc");
			BuffProp.color = NoiLucColor;
			BuffProp.effectColor = NoiLucOutlineColor;
			BuffProp.effectStyle = UILabel.Effect.Outline;
			BuffProp.effectDistance = outlineSize;
			break;
		case ChiSoCoBan.BaoKich:
			BuffProp.text = Localization.instance.Get("TangBaoKich");
			BuffProp.color = OtherColor;
			BuffProp.effectColor = OtherOutlineColor;
			BuffProp.effectStyle = UILabel.Effect.Outline;
			BuffProp.effectDistance = outlineSize;
			break;
		case ChiSoCoBan.PhongBao:
			BuffProp.text = Localization.instance.Get("TangPhongBao");
			BuffProp.color = OtherColor;
			BuffProp.effectColor = OtherOutlineColor;
			BuffProp.effectStyle = UILabel.Effect.Outline;
			BuffProp.effectDistance = outlineSize;
			break;
		case ChiSoCoBan.ChinhXac:
			BuffProp.text = Localization.instance.Get("TangChuanXac");
			BuffProp.color = OtherColor;
			BuffProp.effectColor = OtherOutlineColor;
			BuffProp.effectStyle = UILabel.Effect.Outline;
			BuffProp.effectDistance = outlineSize;
			break;
		case ChiSoCoBan.TranhNe:
			BuffProp.text = Localization.instance.Get("TangTranhNe");
			BuffProp.color = OtherColor;
			BuffProp.effectColor = OtherOutlineColor;
			BuffProp.effectStyle = UILabel.Effect.Outline;
			BuffProp.effectDistance = outlineSize;
			break;
		case ChiSoCoBan.PhanKich:
			BuffProp.text = Localization.instance.Get("TangPhanKich");
			BuffProp.color = OtherColor;
			BuffProp.effectColor = OtherOutlineColor;
			BuffProp.effectStyle = UILabel.Effect.Outline;
			BuffProp.effectDistance = outlineSize;
			break;
		case ChiSoCoBan.PhaPhan:
			BuffProp.text = Localization.instance.Get("TangPhaPhan");
			BuffProp.color = OtherColor;
			BuffProp.effectColor = OtherOutlineColor;
			BuffProp.effectStyle = UILabel.Effect.Outline;
			BuffProp.effectDistance = outlineSize;
			break;
		}
		// BuffProp fades 0 to 1 over 0.3 s, holds until 0.6 s, fades out over 0.2 s and is
		// deactivated at 1.0 s.
		BuffProp.alpha = 0;
		TweenAlpha tp2 = TweenAlpha.Begin(BuffProp.gameObject, 0.3f, 1);
		yield return new WaitForSeconds(.6f);
		tp2 = TweenAlpha.Begin(BuffProp.gameObject, 0.2f, 0f);
		// Optional callback; it fires when the fade-out starts and its return value is discarded.
		if (playBiThuatParticle != null) {
			playBiThuatParticle(chiSo, vc);
		}
		yield return new WaitForSeconds(.4f);
		BuffProp.gameObject.SetActive(false);
	}

	/// <summary>
	/// Same flow as PlayBiBiThuat. The difference is the "Tru"-prefixed localization keys in place
	/// of "Tang"; the stat colours are the same.
	/// </summary>
	public void PlayBiBuaChu(string vc, ChiSoCoBan chiSo, System.Func<ChiSoCoBan, string, int> playBuaChuParticle) {
		StartCoroutine(playBiBuaChuRoutine(vc, chiSo, playBuaChuParticle));
	}

	private IEnumerator playBiBuaChuRoutine(string vc, ChiSoCoBan chiSo, System.Func<ChiSoCoBan, string, int> playBuaChuParticle) {
		VoCongName.gameObject.SetActive(false);
		if (!BuffProp.gameObject.activeInHierarchy) {
			BuffProp.gameObject.SetActive(true);
		}
		// Colour choice per stat matches the "Tang" routines. Only the text key changes, so a
		// decrease and an increase of the same stat share a colour.
		switch (chiSo) {
		case ChiSoCoBan.Cong:
			BuffProp.text = Localization.instance.Get("TruCong");
			BuffProp.color = CongColor;
			BuffProp.effectStyle = UILabel.Effect.Outline;
			BuffProp.effectColor = CongOutlineColor;
			BuffProp.effectDistance = outlineSize;
			break;
		case ChiSoCoBan.Thu:
			BuffProp.text = Localization.instance.Get("TruThu");
			BuffProp.color = ThuColor;
			BuffProp.effectColor = ThuOutlineColor;
			BuffProp.effectStyle = UILabel.Effect.Outline;
			BuffProp.effectDistance = outlineSize;
			break;
		case ChiSoCoBan.Mau:
			BuffProp.text = Localization.instance.Get("TruMau");
			BuffProp.color = MauColor;
			BuffProp.effectColor = MauOutlineColor;
			BuffProp.effectStyle = UILabel.Effect.Outline;
			BuffProp.effectDistance = outlineSize;
			break;
		case ChiSoCoBan.NoiLuc:
			BuffProp.text = Localization.instance.Get("TruNoiLuc");
			BuffProp.color = NoiLucColor;
			BuffProp.effectColor = NoiLucOutlineColor;
			BuffProp.effectStyle = UILabel.Effect.Outline;
			BuffProp.effectDistance = outlineSize;
			break;
		case ChiSoCoBan.BaoKich:
			BuffProp.text = Localization.instance.Get("TruBaoKich");
			BuffProp.color = OtherColor;
			BuffProp.effectColor = OtherOutlineColor;
			BuffProp.effectStyle = UILabel.Effect.Outline;
			BuffProp.effectDistance = outlineSize;
			break;
		case ChiSoCoBan.PhongBao:
			BuffProp.text = Localization.instance.Get("TruPhongBao");
			BuffProp.color = OtherColor;
			BuffProp.effectColor = OtherOutlineColor;
			BuffProp.effectStyle = UILabel.Effect.Outline;
			BuffProp.effectDistance = outlineSize;
			break;
		case ChiSoCoBan.ChinhXac:
			BuffProp.text = Localization.instance.Get("TruChuanXac");
			BuffProp.color = OtherColor;
			BuffProp.effectColor = OtherOutlineColor;
			BuffProp.effectStyle = UILabel.Effect.Outline;
			BuffProp.effectDistance = outlineSize;
			break;
		case ChiSoCoBan.TranhNe:
			BuffProp.text = Localization.instance.Get("TruTranhNe");
			BuffProp.color = OtherColor;
			BuffProp.effectColor = OtherOutlineColor;
			BuffProp.effectStyle = UILabel.Effect.Outline;
			BuffProp.effectDistance = outlineSize;
			break;
		case ChiSoCoBan.PhanKich:
			BuffProp.text = Localization.instance.Get("TruPhanKich");
			BuffProp.color = OtherColor;
			BuffProp.effectColor = OtherOutlineColor;
			BuffProp.effectStyle = UILabel.Effect.Outline;
			BuffProp.effectDistance = outlineSize;
			break;
		case ChiSoCoBan.PhaPhan:
			BuffProp.text = Localization.instance.Get("TruPhaPhan");
			BuffProp.color = OtherColor;
			BuffProp.effectColor = OtherOutlineColor;
			BuffProp.effectStyle = UILabel.Effect.Outline;
			BuffProp.effectDistance = outlineSize;
			break;
		}
		// Timing is identical to playBiBiThuatRoutine: fade in 0.3 s, hold to 0.6 s, fade out 0.2
		// s, hide at 1.0 s.
		BuffProp.alpha = 0;
		TweenAlpha tp2 = TweenAlpha.Begin(BuffProp.gameObject, 0.3f, 1);
		yield return new WaitForSeconds(.6f);
		tp2 = TweenAlpha.Begin(BuffProp.gameObject, 0.2f, 0f);
		if (playBuaChuParticle != null) {
			playBuaChuParticle(chiSo, vc);
		}
		yield return new WaitForSeconds(.4f);
		BuffProp.gameObject.SetActive(false);
	}

	/// <summary>
	/// Shows only the name label in the stat's colours, with no stat line and no callback.
	/// </summary>
	public void PlayBiThuat(string vc, ChiSoCoBan chiSo) {
		StartCoroutine(playBiThuatRoutine(vc, chiSo));
	}

	private IEnumerator playBiThuatRoutine(string vc, ChiSoCoBan chiSo) {
		if (!VoCongName.gameObject.activeInHierarchy) {
			VoCongName.gameObject.SetActive(true);
		}
		// BuffProp is turned off so only vc is visible for this effect.
		BuffProp.gameObject.SetActive(false);
		VoCongName.text = vc;
		switch (chiSo) {
		case ChiSoCoBan.Cong:
			VoCongName.effectStyle = UILabel.Effect.Outline;
			VoCongName.color = CongColor;
			VoCongName.effectColor = CongOutlineColor;
			VoCongName.effectDistance = outlineSize;
			break;
		case ChiSoCoBan.Thu:
			VoCongName.color = ThuColor;
			VoCongName.effectColor = ThuOutlineColor;
			VoCongName.effectStyle = UILabel.Effect.Outline;
			VoCongName.effectDistance = outlineSize;
			break;
		case ChiSoCoBan.Mau:
			VoCongName.color = MauColor;
			VoCongName.effectColor = MauOutlineColor;
			VoCongName.effectStyle = UILabel.Effect.Outline;
			VoCongName.effectDistance = outlineSize;
			break;
		case ChiSoCoBan.NoiLuc:
			VoCongName.color = NoiLucColor;
			VoCongName.effectColor = NoiLucOutlineColor;
			VoCongName.effectStyle = UILabel.Effect.Outline;
			VoCongName.effectDistance = outlineSize;
			break;
		// These six stats fall through to a single branch because they share one colour pair.
		case ChiSoCoBan.BaoKich:
		case ChiSoCoBan.PhongBao:
		case ChiSoCoBan.ChinhXac:
		case ChiSoCoBan.TranhNe:
		case ChiSoCoBan.PhanKich:
		case ChiSoCoBan.PhaPhan:
			VoCongName.color = OtherColor;
			VoCongName.effectColor = OtherOutlineColor;
			VoCongName.effectStyle = UILabel.Effect.Outline;
			VoCongName.effectDistance = outlineSize;
			break;
		}
		// The name fades 0.4 to 1 over 0.2 s, holds until 0.6 s, fades to 0 over 0.3 s (ending at
		// 0.9 s) and is deactivated at 1.0 s.
		VoCongName.alpha = 0.4f;
		TweenAlpha tp1 = TweenAlpha.Begin(VoCongName.gameObject, 0.2f, 1);
		yield return new WaitForSeconds(.6f);
		tp1 = TweenAlpha.Begin(VoCongName.gameObject, 0.3f, 0f);
		yield return new WaitForSeconds(.4f);
		VoCongName.gameObject.SetActive(false);
	}

	/// <summary>
	/// Behaves the same as PlayBiThuat, with the same label, colours and timing.
	/// </summary>
	public void PlayBuaChu(string vc, ChiSoCoBan chiSo) {
		StartCoroutine(playBuaChuRoutine(vc, chiSo));
	}

	private IEnumerator playBuaChuRoutine(string vc, ChiSoCoBan chiSo) {
		if (!VoCongName.gameObject.activeInHierarchy) {
			VoCongName.gameObject.SetActive(true);
		}
		BuffProp.gameObject.SetActive(false);
		VoCongName.text = vc;
		switch (chiSo) {
		case ChiSoCoBan.Cong:
			VoCongName.effectStyle = UILabel.Effect.Outline;
			VoCongName.color = CongColor;
			VoCongName.effectColor = CongOutlineColor;
			VoCongName.effectDistance = outlineSize;
			break;
		case ChiSoCoBan.Thu:
			VoCongName.color = ThuColor;
			VoCongName.effectColor = ThuOutlineColor;
			VoCongName.effectStyle = UILabel.Effect.Outline;
			VoCongName.effectDistance = outlineSize;
			break;
		case ChiSoCoBan.Mau:
			VoCongName.color = MauColor;
			VoCongName.effectColor = MauOutlineColor;
			VoCongName.effectStyle = UILabel.Effect.Outline;
			VoCongName.effectDistance = outlineSize;
			break;
		case ChiSoCoBan.NoiLuc:
			VoCongName.color = NoiLucColor;
			VoCongName.effectColor = NoiLucOutlineColor;
			VoCongName.effectStyle = UILabel.Effect.Outline;
			VoCongName.effectDistance = outlineSize;
			break;
		case ChiSoCoBan.BaoKich:
		case ChiSoCoBan.PhongBao:
		case ChiSoCoBan.ChinhXac:
		case ChiSoCoBan.TranhNe:
		case ChiSoCoBan.PhanKich:
		case ChiSoCoBan.PhaPhan:
			VoCongName.color = OtherColor;
			VoCongName.effectColor = OtherOutlineColor;
			VoCongName.effectStyle = UILabel.Effect.Outline;
			VoCongName.effectDistance = outlineSize;
			break;
		}
		VoCongName.alpha = 0.4f;
		TweenAlpha tp1 = TweenAlpha.Begin(VoCongName.gameObject, 0.2f, 1);
		yield return new WaitForSeconds(.6f);
		tp1 = TweenAlpha.Begin(VoCongName.gameObject, 0.3f, 0f);
		yield return new WaitForSeconds(.4f);
		VoCongName.gameObject.SetActive(false);
	}
}
