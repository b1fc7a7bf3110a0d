/*
 * Shows one equipment item in a single shared popup and offers to upgrade it or swap it on a
 * character. CreateByName loads the prefab, fills it through SetByName, hides the upgrade-result
 * card with SetCuongHoaUI(false, ...), stores the owner and item IDs and then chooses which
 * buttons appear. SetByName builds a TrangBi from the code name, level and HoangKim value and
 * reads the item config for rank, background, stat rows, refinement rows and upgrade cost state.
 * SetCuongHoaUI(true, ...) shows old and new level and stats, then re-runs SetByName at the new
 * level. OnDoiTrangBi and OnCuongHoa rely on the IDs stored by CreateByName.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class TrangBiPopup : MonoBehaviour
{
	public UILabel popupLabel;
	public UISprite bkgSprite;
	public UITexture avatar;
	public UISprite hangSprite;
	public UISprite congIcon;
	public UILabel congLabel;
	public UILabel levelLabel;
	public UILabel nameLabel;
	public UILabel descLabel;
	public GameObject FbShareBtn;

	public UISprite tinhLuyenIcon;
	public UILabel cuongHoaCostLabel;
	public DongThoiTrangItem m_infoChiSoThoiTrangDong1;
	public DongThoiTrangItem m_infoChiSoThoiTrangDong2;

	public GameObject m_chiSoThuongGroupInfo;
	public GameObject m_chiSoThoiTrangGroupInfo;

	// DungLuyen 1
	public UISprite DungLuyen1Icon;
	public UILabel DungLuyen1Name;
	public UILabel DungLuyen1ChiSo;
	public UILabel DungLuyen1Level;

	// DungLuyen 2
	public UISprite DungLuyen2Icon;
	public UILabel DungLuyen2Name;
	public UILabel DungLuyen2ChiSo;
	public UILabel DungLuyen2Level;

	// Updated Card
	public GameObject updatedGroup;
	public UILabel updatedOldLevel;
	public UILabel updatedNewLevel;
	public UILabel updatedOldChiSoLevel;
	public UILabel updatedNewChiSoLevel;
	public UISprite updatedChiSoIcon;

	// Buttons
	public UIButton cuongHoaBtn;
	public UIButton dongBtn;
	public UIButton doiTrangBiBtn;

	/// <summary>
	/// The one open popup; CreateByName replaces it and Release destroys and clears it.
	/// </summary>
	public static TrangBiPopup instance = null;
	private LoaiTrangBi loaiTrangBi;
	/// <summary>
	/// Stays -1 unless CreateByName stores a character ID; only a positive value lets OnDoiTrangBi
	/// open the equip form.
	/// </summary>
	private int ownerNhanVatID = -1;
	/// <summary>
	/// Only a positive value lets OnCuongHoa send an upgrade request.
	/// </summary>
	private int m_trangBiID = -1;
	public UILabel cuongHoaWarningLabel;
	
	public GameObject m_chiSoThuongGroupUpgrade;
	public GameObject m_chiSoThoiTrangGroupUpgrade;
	public DongThoiTrangItem m_chiSoThoiTrangDong1Upgrade;
	public DongThoiTrangItem m_chiSoThoiTrangDong2Upgrade;
	public UILabel m_updatedNewChiSoThoiTrang1;
	public UILabel m_updatedNewChiSoThoiTrang2;
	
	public UISprite m_tinhLuyenThanKhiIcon;
	private int m_level = 0;
	private int m_enhanceLevel = 0;
	private string m_codeName = string.Empty;

	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
	}

	/// <summary>
	/// Does nothing when no popup is open, and clears instance so later checks see no popup.
	/// </summary>
	public static void Release()
	{
		if (instance != null)
		{
			Destroy(instance.gameObject);
			instance = null;
		}
	}

	/// <summary>
	/// Closing also advances an open tutorial to its next step.
	/// </summary>
	void OnCloseClick()
	{
		Release();

		if (TutorialPopup.instance != null)
		{
			TutorialPopup.instance.ShowNextTutorial();
		}
	}

	/// <summary>
	/// Returns before touching anything when the code name has no config, so an already open popup
	/// stays as it was and SetByName never hits a missing key.
	/// </summary>
	public static void CreateByName(
	                              string popupName, string codeName, int level, int enhanceLevel,
	                              int owner_nhanVatID, int trangBiID,
	                              int Dungluyen1Lvl, int DungLuyen2Lvl, int HoangKim, int chiSoThoiTrangData)
	{
		if (!ConfigManager.instance.trangBiCfgs.ContainsKey(codeName))
			return ;

		// Release runs first, so at most one popup exists.
		Release();

		instance = ((GameObject) Instantiate(Resources.Load("Prefab/GUI/TrangBiPopup"))).GetComponent<TrangBiPopup>();
		instance.transform.parent = GameManager.Instance.popupRoot.transform;
		instance.transform.localScale = new Vector3(1f, 1f, 1f);
		instance.transform.localPosition = new Vector3(0, 0, -60);	

		instance.popupLabel.text = popupName;
		instance.SetByName(codeName, level, enhanceLevel, Dungluyen1Lvl, DungLuyen2Lvl, HoangKim, chiSoThoiTrangData);
		// With isShow false the other arguments are ignored; only the upgrade-result card is
		// hidden.
		instance.SetCuongHoaUI(false, codeName, 0, 0, 0, HoangKim, chiSoThoiTrangData);
		instance.ownerNhanVatID = owner_nhanVatID;
		instance.m_trangBiID = trangBiID;

		NGUITools.SetActive(instance.FbShareBtn, true);

		// Owned by a character: upgrade and swap, no close button. Not equipped but with an item
		// ID: upgrade and close. Neither: only close, and the warning SetByName may have written
		// is cleared because no upgrade button is shown. An active upgrade button can still be
		// disabled by SetByName.
		if (owner_nhanVatID > 0)
		{
			NGUITools.SetActive(instance.cuongHoaBtn.gameObject, true);
			NGUITools.SetActive(instance.doiTrangBiBtn.gameObject, true);
			NGUITools.SetActive(instance.dongBtn.gameObject, false);
		}
		else
		{
			if (trangBiID > 0)
			{
				NGUITools.SetActive(instance.cuongHoaBtn.gameObject, true);
				NGUITools.SetActive(instance.doiTrangBiBtn.gameObject, false);
				NGUITools.SetActive(instance.dongBtn.gameObject, true);
			}
			else
			{
				NGUITools.SetActive(instance.cuongHoaBtn.gameObject, false);
				NGUITools.SetActive(instance.doiTrangBiBtn.gameObject, false);
				NGUITools.SetActive(instance.dongBtn.gameObject, true);
				
				instance.cuongHoaWarningLabel.text = string.Empty;
			}
		}
	}

	/// <summary>
	/// Indexes trangBiCfgs directly, so the code name must exist; CreateByName checks this, while
	/// SetCuongHoaUI passes the same name back in. It also sets loaiTrangBi, which OnDoiTrangBi
	/// later reads.
	/// </summary>
	public void SetByName(string codeName, int level, int enhanceLevel,
	                      int dungluyen1Lvl, int dungluyen2Lvl, int HoangKim, int chiSoThoiTrangData)
	{
		VoLamPhoForm.SetVoLamPhoStatus (codeName, 1);
		this.m_codeName = codeName;
		this.m_level = level;
		this.m_enhanceLevel = enhanceLevel;
		
		TrangBi trangBi = new TrangBi(codeName, level, HoangKim);
		trangBi.CapTinhLuyen = enhanceLevel;
		trangBi.SetChiSoThoiTrang(chiSoThoiTrangData);

		TrangBiCfg trangbiCfg = ConfigManager.instance.trangBiCfgs[codeName];

		loaiTrangBi = trangbiCfg.Loai;

		string path = "Textures/TrangBiAvatarTo/" + trangbiCfg.CodeName + "_trang_bi_to";
		avatar.mainTexture = Resources.Load(path) as Texture;
		avatar.MakePixelPerfect();

		// Rank icon: config rank by default, 0 when HoangKim is positive, and for fashion items 5
		// minus GetHangThoiTrang(). For example, a fashion rank value of 2 gives icon_hang3.
		int hang = trangbiCfg.Hang;
		if (HoangKim > 0)
		{
			hang = 0;
		}
		if (trangbiCfg.Loai == LoaiTrangBi.ThoiTrang)
		{
			hang = 5 - (int)trangBi.GetHangThoiTrang();
		}

		string hangName = string.Format("icon_hang{0}", hang);
		hangSprite.spriteName = hangName;

		// Weapons and non-fashion armour use the config rank for the background even when the icon
		// was forced to 0; a fashion rank of 0 falls back to the hang1 background.
		if (trangbiCfg.Loai == LoaiTrangBi.VuKhi)
		{
			bkgSprite.spriteName = string.Format("vukhi_hang{0}_bkgto", trangbiCfg.Hang);
		}
		else if (trangbiCfg.Loai == LoaiTrangBi.ThoiTrang && hang == 0)
		{
			bkgSprite.spriteName = string.Format("aogiap_hang{0}_bkgto", 1);
		}
		else if (trangbiCfg.Loai == LoaiTrangBi.ThoiTrang)   
		{
			bkgSprite.spriteName = string.Format("aogiap_hang{0}_bkgto", hang);
		}
		else
		{
			bkgSprite.spriteName = string.Format("aogiap_hang{0}_bkgto", trangbiCfg.Hang);
		}
		
		// Fashion items show two fashion stat rows and their own enhance icon; all other types
		// show one stat value with an icon chosen by type.
		if (trangbiCfg.Loai == LoaiTrangBi.ThoiTrang)
		{
			m_chiSoThuongGroupInfo.SetActive(false);
			m_chiSoThuongGroupUpgrade.SetActive(false);
			
			m_chiSoThoiTrangGroupInfo.SetActive(true);
			m_chiSoThoiTrangGroupUpgrade.SetActive(true);
			
			m_infoChiSoThoiTrangDong1.Set(trangBi.ChiSoThoiTrang1, (int) trangBi.GetChiSoThoiTrangDong1());
			m_infoChiSoThoiTrangDong2.Set(trangBi.ChiSoThoiTrang2, (int) trangBi.GetChiSoThoiTrangDong2());
			
			if (enhanceLevel == 0)
			{
				NGUITools.SetActive(m_tinhLuyenThanKhiIcon.gameObject, false);
			}
			else
			{
				NGUITools.SetActive(m_tinhLuyenThanKhiIcon.gameObject, true);
				
				string enhanceName = string.Format("icon_enhance{0}", enhanceLevel);
				m_tinhLuyenThanKhiIcon.spriteName = enhanceName;
			}
		}
		else
		{
			m_chiSoThuongGroupInfo.SetActive(true);
			m_chiSoThuongGroupUpgrade.SetActive(true);
			
			m_chiSoThoiTrangGroupInfo.SetActive(false);
			m_chiSoThoiTrangGroupUpgrade.SetActive(false);
			
			int congTrangBi = (int)trangBi.ChiSoTrangBi();
			congLabel.text = congTrangBi.ToString();
			
			// The switch has no default, so a type other than these three keeps whatever icons the
			// prefab or an earlier call left.
			switch (trangbiCfg.Loai)
			{
				case LoaiTrangBi.VuKhi:
				{
					congIcon.spriteName = "icon_Cong_plus";
					updatedChiSoIcon.spriteName = "icon_Cong_plus";

					break;
				}
				case LoaiTrangBi.AoGiap:
				{
					congIcon.spriteName = "icon_Thu_plus";
					updatedChiSoIcon.spriteName = "icon_Thu_plus";

					break;
				}
				case LoaiTrangBi.TrangSuc:
				{
					congIcon.spriteName = "icon_Mau_plus";
					updatedChiSoIcon.spriteName = "icon_Mau_plus";

					break;
				}
			}
		}

		levelLabel.text = level.ToString();

		string name = trangbiCfg.TenHienThi;
		// Every space becomes a line break, so a three-word name shows on three lines.
		name = name.Replace(" ", "\n");
		nameLabel.text = name;

		descLabel.text = trangbiCfg.MoTa;

		if (enhanceLevel == 0)
		{
			NGUITools.SetActive(tinhLuyenIcon.gameObject, false);
		}
		else
		{
			NGUITools.SetActive(tinhLuyenIcon.gameObject, true);

			string enhanceName = string.Format("icon_enhance{0}", enhanceLevel);
			tinhLuyenIcon.spriteName = enhanceName;
		}

		// A cost of -1 marks the maximum level. Otherwise upgrading is disabled when the cost
		// exceeds the player's Bac or the item level is at least three times the account level.
		// With account level 10, an item at level 30 is blocked. The level message wins when both
		// fail.
		int nextLvlCost = ConfigManager.instance.otherCfg.GetUpgradeTrangBiCost(codeName, level);
		cuongHoaCostLabel.text = nextLvlCost.ToString();

		if (nextLvlCost == -1)
		{
			cuongHoaBtn.isEnabled = false;
			cuongHoaWarningLabel.text = "MAX Cấp độ";
		}
		else if (nextLvlCost > HTTP.Instance.UserInfo.Data.Account.Bac || level >= HTTP.Instance.UserInfo.Data.Account.Level * 3)
		{
			cuongHoaBtn.isEnabled = false;

			if (level >= HTTP.Instance.UserInfo.Data.Account.Level * 3)
			{
				cuongHoaWarningLabel.text = "Cấp độ môn phái không đủ";
			}
			else
			{
				cuongHoaWarningLabel.text = "Không đủ bạc";
			}
		}
		else
		{
			cuongHoaWarningLabel.text = string.Empty;
		}

		// A refinement level of 0 or less hides its icon and empties its labels; SetCuongHoaUI
		// reads these labels back, so empty must mean 0.
		if (dungluyen1Lvl > 0)
		{
			NGUITools.SetActive(DungLuyen1Icon.gameObject, true);

			DungLuyen1Level.text = dungluyen1Lvl.ToString();

			// kim is true only for config rank 1 and is passed to each coefficient lookup.
			bool kim = false;
			if (trangbiCfg.Hang == 1)
			{
				kim = true;
			}

			switch (trangbiCfg.Loai)
			{
				case LoaiTrangBi.VuKhi:
				{
					DungLuyen1Name.text = "Hấp Huyết";
					DungLuyen1ChiSo.text = string.Format("{0}%", ConfigManager.instance.GetHapHuyetHeSoByLevel(dungluyen1Lvl, kim));
					DungLuyen1Icon.spriteName = "dungluyen_haphuyet_to";
					break;
				}
				case LoaiTrangBi.AoGiap:
				{
					DungLuyen1Name.text = "Cang Khí";
					DungLuyen1ChiSo.text = string.Format("{0}%", ConfigManager.instance.GetCangKhiHeSoByLevel(dungluyen1Lvl, kim));
					DungLuyen1Icon.spriteName = "dungluyen_cangkhi_to";
					break;
				}
				case LoaiTrangBi.TrangSuc:
				{
					DungLuyen1Name.text = "Khí Huyết";
					DungLuyen1ChiSo.text = string.Format("{0}%", ConfigManager.instance.GetKhiHuyetHeSoByLevel(dungluyen1Lvl, kim));
					DungLuyen1Icon.spriteName = "dungluyen_khihuyet_to";
					break;
				}
			}
		}
		else
		{
			NGUITools.SetActive(DungLuyen1Icon.gameObject, false);
			DungLuyen1Name.text = string.Empty;
			DungLuyen1ChiSo.text = string.Empty;
			DungLuyen1Level.text = string.Empty;
		}

		if (dungluyen2Lvl > 0)
		{
			NGUITools.SetActive(DungLuyen2Icon.gameObject, true);

			DungLuyen2Level.text = dungluyen2Lvl.ToString();

			bool kim = false;
			if (trangbiCfg.Hang == 1)
			{
				kim = true;
			}

			switch (trangbiCfg.Loai)
			{
				case LoaiTrangBi.VuKhi:
				{
					DungLuyen2Name.text = "Phá Chấn";
					DungLuyen2ChiSo.text = string.Format("{0}%", ConfigManager.instance.GetPhaChanHeSoByLevel(dungluyen2Lvl, kim));
					DungLuyen2Icon.spriteName = "dungluyen_phachan_to";
					break;
				}
				case LoaiTrangBi.AoGiap:
				{
					DungLuyen2Name.text = "Phản Chấn";
					DungLuyen2ChiSo.text = string.Format("{0}%", ConfigManager.instance.GetPhanChanHeSoByLevel(dungluyen2Lvl, kim));
					DungLuyen2Icon.spriteName = "dungluyen_phanchan_to";
					break;
				}
				case LoaiTrangBi.TrangSuc:
				{
					DungLuyen2Name.text = "Hộ Thể";
					DungLuyen2ChiSo.text = string.Format("{0}%", ConfigManager.instance.GetHoTheHeSoByLevel(dungluyen2Lvl, kim));
					DungLuyen2Icon.spriteName = "dungluyen_hothe_to";
					break;
				}
			}
		}
		else
		{
			NGUITools.SetActive(DungLuyen2Icon.gameObject, false);
			DungLuyen2Name.text = string.Empty;
			DungLuyen2ChiSo.text = string.Empty;
			DungLuyen2Level.text = string.Empty;
		}
	}

	/// <summary>
	/// With isShow true, one TrangBi is evaluated at old_level, then its Level is set to new_level
	/// and evaluated again, giving the before and after stats on the card.
	/// </summary>
	public void SetCuongHoaUI(bool isShow, string code_name,
	                          int old_level, int new_level, int enhance_level, int HoangKim, int chiSoThoiTrangData)
	{
		if (!isShow)
		{
			NGUITools.SetActive(updatedGroup.gameObject, false);
		}
		else
		{
			NGUITools.SetActive(updatedGroup.gameObject, true);

			updatedOldLevel.text = old_level.ToString();
			updatedNewLevel.text = new_level.ToString();

			TrangBi trangBi = new TrangBi(code_name, old_level, HoangKim);
			trangBi.CapTinhLuyen = enhance_level;
			trangBi.SetChiSoThoiTrang(chiSoThoiTrangData);

			TrangBiCfg trangbiCfg = ConfigManager.instance.trangBiCfgs[code_name];
			if (trangbiCfg.Loai == LoaiTrangBi.ThoiTrang)
			{
				m_chiSoThoiTrangDong1Upgrade.Set(trangBi.ChiSoThoiTrang1, (int) trangBi.GetChiSoThoiTrangDong1());
				m_chiSoThoiTrangDong2Upgrade.Set(trangBi.ChiSoThoiTrang2, (int) trangBi.GetChiSoThoiTrangDong2());
			}
			else
			{
				updatedOldChiSoLevel.text = ((int)trangBi.ChiSoTrangBi()).ToString();
			}

			trangBi.Level = new_level;

			if (trangbiCfg.Loai == LoaiTrangBi.ThoiTrang)
			{
				m_updatedNewChiSoThoiTrang1.text = ((int)trangBi.GetChiSoThoiTrangDong1()).ToString();
				m_updatedNewChiSoThoiTrang2.text = ((int)trangBi.GetChiSoThoiTrangDong2()).ToString();
			}
			else
			{
				updatedNewChiSoLevel.text = ((int)trangBi.ChiSoTrangBi()).ToString();
			}

			// The refinement levels are not passed in, so they are read back from the labels
			// SetByName filled; those hold only int.ToString() output or empty text.
			int dungLuyen1Lvl = 0;
			int dungLuyen2Lvl = 0;

			if (this.DungLuyen1Level.text.Length > 0)
			{
				dungLuyen1Lvl = int.Parse(DungLuyen1Level.text);
			}

			if (this.DungLuyen2Level.text.Length > 0)
			{
				dungLuyen2Lvl = int.Parse(DungLuyen2Level.text);
			}

			// Redraws the main panel at the new level so cost, warnings and stats match the
			// upgraded item.
			SetByName(code_name, new_level, enhance_level, dungLuyen1Lvl, dungLuyen2Lvl, HoangKim, chiSoThoiTrangData);
		}
	}

	/// <summary>
	/// Only an item equipped on a character can be swapped; the equip form is told the slot type
	/// and target character before it is activated, then the popup closes.
	/// </summary>
	public void OnDoiTrangBi()
	{
		if (ownerNhanVatID <= 0)
		{
			return ;
		}

		EquipTrangBiForm form = (EquipTrangBiForm) GameManager.Instance.FormDictionary[FormName.EquipTrangBiForm];
		form.LoaiSlot = loaiTrangBi;
		form.TargetNhanVatId = ownerNhanVatID;

		GameManager.Instance.ActiveForm = FormName.EquipTrangBiForm;

		Release();
	}
	
	/// <summary>
	/// Only sends the upgrade request with its callback; nothing on screen changes here.
	/// </summary>
	public void OnCuongHoa()
	{
		if (m_trangBiID <= 0)
		{
			return ;
		}

		HTTP.Instance.UpgradeTrangBi(HTTP.Instance.WaitForUpgradeTrangBi, m_trangBiID);
	}

	/// <summary>
	/// The share button is hidden before the upgrade effect starts.
	/// </summary>
	public void OnCuongHoaSuccess()
	{
		NGUITools.SetActive(FbShareBtn, false);
		
		StartCoroutine(CuongHoaVisual());
	}

	/// <summary>
	/// The effect panel shows the popup's current avatar texture and is parented to popupRoot
	/// rather than the popup. It plays one sound, waits 1.6 seconds, plays a second sound and then
	/// destroys itself.
	/// </summary>
	public IEnumerator CuongHoaVisual()
	{
		GameObject visual_panel = (GameObject) Instantiate(Resources.Load("FX/Prefabs/GUI/NangCapVuKhi"));
		Destroy(visual_panel, 1.6f);
		
		// Set the icons
		UITexture texture = visual_panel.transform.FindChild("Texture").GetComponent<UITexture>();
		texture.mainTexture = this.avatar.mainTexture;
		
		visual_panel.transform.parent = GameManager.Instance.popupRoot.transform;
		visual_panel.transform.localScale = new Vector3(1f, 1f, 1f);
		visual_panel.transform.localPosition = new Vector3(0, 0, -400);	
		
		NGUITools.PlaySound(GameManager.Instance.GetAudioClip("ren"));
		
		yield return new WaitForSeconds(1.6f);

        NGUITools.PlaySound(GameManager.Instance.GetAudioClip("renxong"));
		Destroy(visual_panel);
	}
}
