/*
 * The hero detail: portrait, name, grade, level, base stats and fighting strength. For one of
 * the player's own heroes it is also the way into training, breakthrough, bond forging, power
 * transfer and the golden upgrade; each button hands the hero to that form, opens it and closes
 * the popup. Read-only views (another sect's line-up) and the new-hero notice show no buttons.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class NhanVatPopup : MonoBehaviour
{
	public static NhanVatPopup instance = null;

	public UITexture avatar;
	public UISprite hangIcon;
	public UILabel nameLabel;
	public UILabel levelLabel;
	public UILabel mauLabel;
	public UILabel congLabel;
	public UILabel thuLabel;
	public UILabel noiLucLabel;
	public UILabel chienLucLabel;
	public UILabel descLabel;
	public GameObject buttonGroup;

	private HTTPGetUserInfoResponse.nhanvat m_NhanVat;

	public static void Release()
	{
		if (instance != null)
		{
			Destroy(instance.gameObject);
			instance = null;
		}
	}

	private void OnCloseClick()
	{
		Release();
	}

	private static void Create()
	{
		Release();
		instance = ((GameObject)Instantiate(Resources.Load("Prefab/GUI/NhanVatPopup"))).GetComponent<NhanVatPopup>();
		instance.transform.parent = GameManager.Instance.popupRoot.transform;
		instance.transform.localScale = new Vector3(1f, 1f, 1f);
		instance.transform.localPosition = new Vector3(0f, 0f, -100f);
	}

	public static void CreateByNhanVat(HTTPGetUserInfoResponse.nhanvat nv)
	{
		Create();
		instance.Set(HTTP.Instance.UserInfo.Data, nv, true);
	}

	public static void CreateByDoiHinhIdx(HTTPGetUserInfoResponse data, int idx, bool isEquipMode, HTTPLienMinh lm)
	{
		HTTPGetUserInfoResponse.nhanvat nv = HTTP.HTTPUserInfo.GetNhanVatByDoiHinhIdxFromUserInfo(data, idx);
		if (nv == null)
		{
			return;
		}
		Create();
		instance.Set(data, nv, true);
	}

	public static void CreateReadOnlyByDoiHinhIdx(HTTPGetUserInfoResponse data, int idx, HTTPLienMinh lm)
	{
		HTTPGetUserInfoResponse.nhanvat nv = HTTP.HTTPUserInfo.GetNhanVatByDoiHinhIdxFromUserInfo(data, idx);
		if (nv == null)
		{
			return;
		}
		Create();
		instance.Set(data, nv, false);
	}

	/// <summary>
	/// A slot of -1001 marks another sect's formation, shown read-only.
	/// </summary>
	public static void CreateByThatTinh(HTTPGetUserInfoResponse data, int nhanVatId, int slot)
	{
		HTTPGetUserInfoResponse.nhanvat nv = data.NhanVat.Find(e => e.Id == nhanVatId);
		if (nv == null)
		{
			return;
		}
		Create();
		instance.Set(data, nv, slot != -1001);
	}

	/// <summary>
	/// A positive count means soul shards of the hero rather than the hero itself. The event items
	/// that came with the draw are listed under the description.
	/// </summary>
	public static void CreateOnGetNewNhanVat(string code, int tanHonCount, List<HTTPLayNhanVatRespone.EventHonItem> items, int getIdx)
	{
		Create();
		instance.m_NhanVat = null;
		NGUITools.SetActive(instance.buttonGroup, false);
		instance.SetAvatar(code);
		instance.levelLabel.text = string.Empty;
		instance.mauLabel.text = string.Empty;
		instance.congLabel.text = string.Empty;
		instance.thuLabel.text = string.Empty;
		instance.noiLucLabel.text = string.Empty;
		instance.chienLucLabel.text = string.Empty;

		string tenHienThi = code;
		NhanVatCfg cfg;
		if (ConfigManager.instance.nhanVatCfgs.TryGetValue(code, out cfg))
		{
			tenHienThi = cfg.TenHienThi;
			instance.hangIcon.spriteName = string.Format("icon_hang{0}", cfg.Hang);
		}

		StringBuilder sb = new StringBuilder();
		if (tanHonCount > 0)
		{
			instance.nameLabel.text = string.Format("{0} tàn hồn x{1}", tenHienThi, tanHonCount);
			sb.AppendFormat("Chúc mừng chưởng môn nhận được {0} mảnh tàn hồn {1}", tanHonCount, tenHienThi);
		}
		else
		{
			instance.nameLabel.text = tenHienThi;
			sb.AppendFormat("Chúc mừng chưởng môn thu nhận đệ tử {0}", tenHienThi);
		}
		foreach (HTTPLayNhanVatRespone.EventHonItem item in items)
		{
			string itemName = item.Name;
			VatPhamTieuThuCfg vpCfg;
			if (ConfigManager.instance.vatPhamTieuThuCfgs.TryGetValue(item.Name, out vpCfg))
			{
				itemName = vpCfg.TenHienThi;
			}
			sb.AppendFormat("\n+ {0} {1}", item.Count, itemName);
		}
		instance.descLabel.text = sb.ToString();
	}

	private void SetAvatar(string code)
	{
		avatar.mainTexture = Resources.Load("Textures/NhanVatAvatarTo/" + code + "_ava_to") as Texture;
		avatar.MakePixelPerfect();
	}

	private void Set(HTTPGetUserInfoResponse data, HTTPGetUserInfoResponse.nhanvat nv, bool isOwner)
	{
		m_NhanVat = nv;
		NhanVatCfg cfg = ConfigManager.instance.nhanVatCfgs[nv.Name];

		SetAvatar(nv.Name);
		hangIcon.spriteName = string.Format("icon_hang{0}", cfg.Hang);
		nameLabel.text = cfg.TenHienThi;
		levelLabel.text = nv.Level.ToString();
		mauLabel.text = nv.Mau.ToString();
		congLabel.text = nv.Cong.ToString();
		thuLabel.text = nv.Thu.ToString();
		noiLucLabel.text = nv.Noicong.ToString();
		chienLucLabel.text = HTTP.HTTPUserInfo.GetChienLucForNhanVat(data, nv).ToString();
		descLabel.text = cfg.MoTa;

		NGUITools.SetActive(buttonGroup, isOwner);
	}

	private void OnBoiDuongClick()
	{
		BoiDuongForm form = (BoiDuongForm)GameManager.Instance.FormDictionary[FormName.BoiDuongForm];
		form.Set(m_NhanVat.Id);
		GameManager.Instance.ActiveForm = FormName.BoiDuongForm;
		Release();
	}

	private void OnDotPhaClick()
	{
		DotPhaForm form = (DotPhaForm)GameManager.Instance.FormDictionary[FormName.DotPhaForm];
		form.Set(m_NhanVat.Id);
		GameManager.Instance.ActiveForm = FormName.DotPhaForm;
		Release();
	}

	/// <summary>
	/// Bond forging opens at sect level 32, as for the bond item; the form opens on the server's
	/// reply.
	/// </summary>
	private void OnEpDuyenClick()
	{
		if (HTTP.Instance.UserInfo.Data.Account.Level < 32)
		{
			MessagePopup.Create("Môn phái cấp 32 trở lên mới có thể sử dụng tính năng ép duyên");
			return;
		}
		EpDuyenForm form = (EpDuyenForm)GameManager.Instance.FormDictionary[FormName.EpDuyenForm];
		form.SetNhanVatID(m_NhanVat.Id);
		HTTP.Instance.RequestEpDuyenInfo(HTTP.Instance.WaitForRequestEpDuyenInfo);
		Release();
	}

	/// <summary>
	/// The target is set before the form opens, since its OnActive reads it.
	/// </summary>
	private void OnTruyenCongClick()
	{
		TruyenCongLucForm form = (TruyenCongLucForm)GameManager.Instance.FormDictionary[FormName.TruyenCongLucForm];
		form.TargetNhanVat = m_NhanVat;
		GameManager.Instance.ActiveForm = FormName.TruyenCongLucForm;
		Release();
	}

	private void OnHoangKimClick()
	{
		HoangKimNhanVatForm form = (HoangKimNhanVatForm)GameManager.Instance.FormDictionary[FormName.HoangKimNhanVatForm];
		form.SetNhanVatID(m_NhanVat.Id);
		GameManager.Instance.ForceActiveForm(FormName.HoangKimNhanVatForm);
		Release();
	}
}
