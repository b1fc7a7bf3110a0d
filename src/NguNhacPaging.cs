/*
 * Drives a two-tab panel: one tab lists the stages (kiếm trận), the other is the bí bảo shop. The
 * last info response is kept in mNguNhacInfo. Each later server reply (vượt, mua lượt, mua bí bảo)
 * copies its fields into it and calls SetGUI to redraw. Click handlers read mNguNhacInfo, so
 * SetGUI must have received a non-null response first. Rewards from a vượt reply are stored and
 * shown by OnEndBattle, either at once or after the battle form finishes.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class NguNhacPaging : MonoBehaviour
{
	public GameObject GroupKiemTran;
	public GameObject GroupBiBao;
	public GameObject ItemRootBB;

	public List<NguNhacKiemTranItem> ListKiemTranItem;
	public UILabel SoLuotLabel;
	public UILabel LBVinhDu1Label;
	public UILabel LBVinhDu2Label;
	public UILabel KNBLabel;
	
	/// <summary>
	/// Key for the honour token: matched against inventory item names and used to look up its
	/// display config.
	/// </summary>
	static public string LenhBaiVDName = "VP_LenhBaiVinhDu";
	/// <summary>
	/// Selected tab, 0 for kiếm trận and 1 for bí bảo; SetGUI uses it to restore which group is
	/// visible after a redraw.
	/// </summary>
	int mTab;
	HTTPGetNguNhacInfoResponse mNguNhacInfo;
	/// <summary>
	/// Rewards of the last vượt reply, held until OnEndBattle shows them; null or empty means the
	/// attempt is reported as failed.
	/// </summary>
	private List<HTTPDanhSachPhanThuongResponse.PhanThuong> mPTVuotAi = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
	
	public void UpdateMuaBiBao(HTTPMuaBiBaoResponse response)
	{
		// update phần thường
		
		if(response.DSPT.PhanThuongList != null && response.DSPT.PhanThuongList.Count > 0)
		{
			DanhSachPhanThuongPopup.Create("Bí Bảo Các", "Chúc mừng chưởng môn thu được bí bảo:", response.DSPT.PhanThuongList);
		}

		// Only the shop data changes after a purchase; the rest of the stored info is kept and
		// redrawn.
		mNguNhacInfo.BiBaoShopInfo = response.BiBaoShopInfo;
		
		SetGUI(mNguNhacInfo);
	}

	/// <summary>
	/// Used directly when there is no battle to play and as the battle form's skip callback
	/// otherwise.
	/// </summary>
	public void OnEndBattle()
	{
		if (mPTVuotAi != null && mPTVuotAi.Count > 0)
		{
			DanhSachPhanThuongPopup.Create("Phần thưởng vượt ải", "Chúc mừng chưởng môn vượt ải thành công thu được:", mPTVuotAi);	
		}
		else
		{
			MessagePopup.Create("Vượt ải thất bại");
		}
	}

	public void UpdateVuotNguNhac(HTTPVuotNguNhacResponse response)
	{
		// phần thưởng
		if (response.DSPT != null && response.DSPT.PhanThuongList.Count > 0)
		{
			mPTVuotAi = response.DSPT.PhanThuongList;
		}
		else
		{
			mPTVuotAi = null;
		}
		
		// With no battle results the outcome is shown at once; otherwise the battle form plays the
		// first result's teams and calls OnEndBattle at the end.
		if (response.ListKetQua == null || response.ListKetQua.Count == 0)
		{
			OnEndBattle();
		}
		else
		{
			GameManager.Instance.ActiveForm = FormName.TapTheBattleForm;
			TapTheBattleForm battleForm = GameManager.Instance.FormDictionary[FormName.TapTheBattleForm] as TapTheBattleForm;
			if(battleForm != null)
			{
				battleForm.onSkipVisual = OnEndBattle;
				battleForm.PlayGame(response.ListKetQua,0,
				                    response.ListKetQua[0].Team1.DanhVong,
				                    response.ListKetQua[0].Team2.DanhVong,
				                    FormName.LuyenCongForm);
			}
		}
		
		// The stored info is updated and redrawn whether or not a battle is played.
		mNguNhacInfo.KNBVuotNhanh		= response.KNBVuotNhanh;
		mNguNhacInfo.KiemTranInfo		= response.KiemTranInfo;
		mNguNhacInfo.BiBaoShopInfo		= response.BiBaoShopInfo;
		
		SetGUI(mNguNhacInfo);
		
	}
	
	/// <summary>
	/// index is the shop slot given to BiBaoItem.Set in SetGUI.
	/// </summary>
	public void DoiBiBaoClick(int index)
	{
		if(index >= 0 && index < mNguNhacInfo.BiBaoShopInfo.BiBaoShop.Count)
		{
			NNBiBaoShop.NNBiBaoInfo bibaoInfo = mNguNhacInfo.BiBaoShopInfo.BiBaoShop[index];
			
			// If the token is not in the inventory, qty and id stay 0, so the purchase is refused
			// unless DiemVD is 0 or less.
			int qty = 0;
			int id = 0;

			HTTPGetUserInfoResponse.vatphamtieuthu lenhBai =  HTTP.Instance.UserInfo.Data.VatPhamTieuThu.Find(delegate(HTTPGetUserInfoResponse.vatphamtieuthu x)
             {
                 return (x.Name == LenhBaiVDName);
             });
            	     	
			if (lenhBai != null)
			{
				qty = lenhBai.Quantity;
				id = lenhBai.ID;
			}
			
			// Example: DiemVD 5 with 3 tokens shows the "not enough" popup; with 5 tokens the gold
			// check decides whether the purchase request is sent.
			if(qty < bibaoInfo.DiemVD)
			{
					VatPhamTieuThuCfg vpCfg = ConfigManager.instance.vatPhamTieuThuCfgs[LenhBaiVDName];
				    MessagePopup.Create("Chưởng môn không đủ " + vpCfg.TenHienThi);
			}
			else if(HTTP.Instance.UserInfo.CheckVang(bibaoInfo.KNB))
			{
				HTTP.Instance.RequestNguNhacMuaBiBao(index, id, HTTP.Instance.WaitForNguNhacMuaBiBao);
			}
		}
		
	}
	
	public void VuotTranClick(int kiemTranIndex)
	{
		
		// Only the current stage can be attempted; earlier and later stage clicks are ignored.
		if(kiemTranIndex == mNguNhacInfo.KiemTranInfo.NguNhacIndex) // vượt ải phải là ải hiện tại
		{
			// Opens friend selection with the player's friend list and AidF from the stage info.
			NguNhacSelectBanBePopup.Create(kiemTranIndex, HTTP.Instance.UserInfo.Data.BanBe, mNguNhacInfo.KiemTranInfo.AidF);
		}
	}
	
	public void XongNgayClick(int kiemTranIndex)
	{
		if(kiemTranIndex == mNguNhacInfo.KiemTranInfo.NguNhacIndex) // Xong ngày phải là ải hiện tại
		{
			HTTP.Instance.RequestNguNhacMuaLuot(HTTP.Instance.WaitForNguNhacMuaLuot);
		}
	}
	
	public void OnTabKiemTranClick(bool isChecked)
	{
		if(isChecked)
		{
			mTab = 0;
			
			GroupKiemTran.SetActive(true);
			GroupBiBao.SetActive(false);
		}
	}
	
	public void OnTabBiBaoClick(bool isChecked)
	{
		if(isChecked)
		{
			mTab = 1;
			
			GroupKiemTran.SetActive(false);
			GroupBiBao.SetActive(true);			
		}
	}
	
	public void OnHuongDanBtnClick()
	{
		LongMessageOKPopup.Create("Hướng dẫn Ngũ nhạc",mNguNhacInfo.HuongDan);
	}
	
	/// <summary>
	/// Maps stage index 0 to 4 onto PTNguNhac1 to PTNguNhac5; any other index, or missing info,
	/// gives null.
	/// </summary>
	private List<HTTPDanhSachPhanThuongResponse.PhanThuong> GetPTKiemTran(int kiemTranIndex)
	{
		if(mNguNhacInfo != null)
		{

			switch(kiemTranIndex)
			{
				case 0:
					return mNguNhacInfo.BiBaoShopInfo.PTNguNhac1;
				case 1:
					return mNguNhacInfo.BiBaoShopInfo.PTNguNhac2;
				case 2:
					return mNguNhacInfo.BiBaoShopInfo.PTNguNhac3;
				case 3:
					return mNguNhacInfo.BiBaoShopInfo.PTNguNhac4;
				case 4:
					return mNguNhacInfo.BiBaoShopInfo.PTNguNhac5;
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Applies a mua lượt reply: its three fields replace those in the stored info, then the full
	/// redraw runs.
	/// </summary>
	public void SetGUI(HTTPNguNhacMuaLuotResponse response)
	{
		mNguNhacInfo.BiBaoShopInfo		= response.BiBaoShopInfo;
		mNguNhacInfo.KiemTranInfo		= response.KiemTranInfo;
		mNguNhacInfo.KNBVuotNhanh		= response.KNBVuotNhanh;
		
		SetGUI(mNguNhacInfo);
	}
	
	public void SetGUI(HTTPGetNguNhacInfoResponse response)
	{
		
		if(mTab == 0)
		{
			GroupKiemTran.SetActive(true);
			GroupBiBao.SetActive(false);
		}
		else
		{
			GroupKiemTran.SetActive(false);
			GroupBiBao.SetActive(true);
		}
		
		// Replaces the stored info, so later clicks and merges work on this response.
		mNguNhacInfo = response;
		
		if(mNguNhacInfo != null)
		{
			// Token count is searched fresh in the user inventory on each redraw; it shows 0 when
			// the token is absent.
			SoLuotLabel.text = mNguNhacInfo.KiemTranInfo.SoLuot.ToString();
			
			int lenhbaiVinhDu = 0;
			HTTPGetUserInfoResponse.vatphamtieuthu lenhBai =  HTTP.Instance.UserInfo.Data.VatPhamTieuThu.Find(delegate(HTTPGetUserInfoResponse.vatphamtieuthu x)
             {
                 return (x.Name == LenhBaiVDName);
             });
            	     	
			if (lenhBai != null)
			{
				lenhbaiVinhDu = lenhBai.Quantity;
			}
			
			LBVinhDu1Label.text = lenhbaiVinhDu.ToString();
			LBVinhDu2Label.text = lenhbaiVinhDu.ToString();
			KNBLabel.text = HTTP.Instance.UserInfo.Data.Account.Vang.ToString();
			
			for(int i=0; i < ListKiemTranItem.Count; i++)
			{
				int state;
				// Stage state: -1 before the current index, 0 at it, 1 after. Example:
				// NguNhacIndex 2 with five items gives -1, -1, 0, 1, 1.
				if(i < mNguNhacInfo.KiemTranInfo.NguNhacIndex)
				{
					state = -1;
				}
				else if (i == mNguNhacInfo.KiemTranInfo.NguNhacIndex)
				{
					state = 0;
				}
				else
				{
					state = 1;
				}
				
				// The fourth argument is true once SoLuot reaches 0 or below.
				ListKiemTranItem[i].Set(i, mNguNhacInfo.KNBVuotNhanh ,state,mNguNhacInfo.KiemTranInfo.SoLuot <= 0, VuotTranClick, XongNgayClick, GetPTKiemTran(i));
			}
			
			// Bi Bảo
			foreach (Transform child in ItemRootBB.transform) 
			{
				// Old shop rows are destroyed before new ones are built, so repeated redraws do
				// not stack rows.
				GameObject.Destroy(child.gameObject);
			}
			Vector3 BBPosition = new Vector3(0, 150, -2);
			Vector3 BBSpace = new Vector3(0,-190, 0);
			// Rows are placed 190 apart downward from y 150: 150, -40, -230, and so on.
			for(int j = 0; j < mNguNhacInfo.BiBaoShopInfo.BiBaoShop.Count; j++)
			{
				BiBaoItem item = ((GameObject)GameObject.Instantiate(Resources.Load("Prefab/GUI/BiBaoItem"))).GetComponent<BiBaoItem>();
				item.transform.parent = ItemRootBB.transform;
				item.transform.localScale = new Vector3(1, 1, 1);
				item.transform.localPosition = BBPosition;	
				BBPosition += BBSpace;
				item.Set(j, mNguNhacInfo.BiBaoShopInfo.BiBaoShop[j], DoiBiBaoClick);
			}
		}
	}
	
	public void SyncWithNetworkData()
	{
		HTTP.Instance.RequestNguNhacInfo(HTTP.Instance.WaitForNguNhacInfo);
	}
	
	
	void Start () 
	{
		
	}
	
	void Update () 
	{

	}
}
