/*
 * Runs a three-dice betting round over the list of squares. A click on a square reaches
 * SelectItem, and the two amount buttons add 10 or MAX_TIEN_CUOC units to the selected square
 * through AddTienCuoc. PlayClick sends up to three bets, and the response arrives through
 * PlayEffect, which sets the dice sprites and starts a two-second shake. EndEffect then shows the
 * result. Half a second later, EndDelay slides it aside and UpdateChoiBauCua settles the squares,
 * records the win in a history list, and resets the bet. m_tienDatCuoc is the total in units
 * across all squares; it is multiplied by 10000 wherever it is shown, checked against the Bac
 * balance, or sent.
 */
using UnityEngine;
using System.Collections.Generic;

public class TomCuaCaPage : MonoBehaviour 
{
	private const int MAX_TIEN_CUOC			= 100;
	private const float DELAY_DURATION		= 0.5f;
	
	public List<TomCuaCaItem> m_listItem = new List<TomCuaCaItem>();
	
	public UISprite m_sucSac1;
	public UISprite m_sucSac2;
	public UISprite m_sucSac3;
	public UILabel m_hienCoLabel;
	public UILabel m_tienDatLabel;
	public UILabel m_luotMienPhiLabel;
	
	public GameObject m_traPhiGroupObj;
	public GameObject m_playButton;
	public GameObject m_tuongTrinhButton;
	public GameObject m_muoiVanBt;
	public GameObject m_tramVanBt;
	public GameObject m_batObj;
	public GameObject m_kqObj;
	
	private int m_tienDatCuoc;
	private float m_animLacDuration = 0.0f;
	private float m_delayDuaration = 0.0f;
	private Vector3 POS1					= new Vector3(-134f, 183f, -9f);
	private Vector3 POS2					= new Vector3(0f, 0f, -9f);
	private Vector3 BAT_START_POS			= new Vector3(5f, 54f, -2f);
	private EBauCua m_currentSelectItem;
	
	private List<EBauCua> m_listKq = new List<EBauCua>();
	private HTTPDanhSachPhanThuongResponse m_lichSuChoi = new HTTPDanhSachPhanThuongResponse();
	private HTTPGetInfoBauCuaResponse m_infoBauCua = new HTTPGetInfoBauCuaResponse();
	private HTTPChoiBauCuaResponse m_kqBauCua = new HTTPChoiBauCuaResponse();
	
	void Start () 
	{
		for(int i = 0; i < m_listItem.Count; i++)
		{
			// Gives every square the play button's position for losing chips and the history
			// button's position for winning chips, matching how MoveTienDat(bool) picks its
			// target.
			m_listItem[i].SetPos(m_playButton.transform.localPosition, m_tuongTrinhButton.transform.localPosition);
		}
	}
	
	void Update () 
	{
		// The two timers run in sequence. The shake timer set in PlayEffect ends in EndEffect,
		// which starts this delay, and this delay ends in EndDelay.
		if(m_delayDuaration > 0.0f)
		{
			m_delayDuaration -= Time.deltaTime;
			if(m_delayDuaration <= 0.0f)
			{
				EndDelay();
			}
		}
		
		if(m_animLacDuration > 0.0f)
		{
			m_animLacDuration -= Time.deltaTime;
			if(m_animLacDuration <= 0.0f)
			{
				EndEffect();
			}
		}
	}
	
	public void SyncWithNetworkData()
	{
		m_tienDatLabel.text = (m_tienDatCuoc * 10000).ToString();
		m_hienCoLabel.text = HTTP.Instance.UserInfo.Data.Account.Bac.ToString();
		
		if(m_currentSelectItem == EBauCua.EBC_NONE)
		{		
			SetVisibleDatCuocBt(false);
		}
		
		HTTP.Instance.RequestBauCuaInfo(new HTTP.OnRequest(HTTP.Instance.WaitForRequestBauCuaInfo));
	}
	
	public void UpdateBauCuaInfo(HTTPGetInfoBauCuaResponse response)
	{
		m_infoBauCua = response;
		
		// Free plays left are the allowance minus plays used, so 3 minus 1 leaves 2. While any
		// remain, the paid group is hidden.
		int luotChoiMienPhi = m_infoBauCua.LuotMienPhi - m_infoBauCua.SoLuotBauCua;
		if(luotChoiMienPhi > 0)
		{
			m_luotMienPhiLabel.text = "Còn " + luotChoiMienPhi + " lượt chơi miễn phí";
			m_luotMienPhiLabel.gameObject.SetActive(true);
			m_traPhiGroupObj.SetActive(false);
		}
		else
		{
			m_luotMienPhiLabel.gameObject.SetActive(false);
			m_traPhiGroupObj.SetActive(true);
		}
	}

	public void PlayEffect(HTTPChoiBauCuaResponse response)
	{
		m_kqBauCua = response;
		
		SetSucSac(ref m_sucSac1, m_kqBauCua.Cua1);
		SetSucSac(ref m_sucSac2, m_kqBauCua.Cua2);
		SetSucSac(ref m_sucSac3, m_kqBauCua.Cua3);

		LacBauCuaPopup.Create();
		Handheld.Vibrate();
		m_animLacDuration = 2.0f;
		// The result panel is reset to POS2 and stays hidden until the shake ends.
		m_kqObj.transform.localPosition = POS2;
		m_kqObj.SetActive(false);
	}
	
	private void EndEffect()
	{
		LacBauCuaPopup.Release();
		m_kqObj.SetActive(true);
		m_delayDuaration = DELAY_DURATION;
	}
	
	private void EndDelay()
	{
		
		TweenPosition tween = m_kqObj.GetComponent<TweenPosition>();
		tween.from = POS2;
		tween.to = POS1;
		// Slides the result panel from POS2 to POS1 over DELAY_DURATION seconds, then settles the
		// round.
		TweenPosition.Begin(m_kqObj, DELAY_DURATION, POS1);
		
		UpdateChoiBauCua();
	}
	
	public void UpdateChoiBauCua()
	{
		bool win;
		EBauCua kq1 = m_kqBauCua.Cua1;
		EBauCua kq2 = m_kqBauCua.Cua2;
		EBauCua kq3 = m_kqBauCua.Cua3;
		for(int i = 0; i < m_listItem.Count; i++)
		{	
			// A square wins if its type matches any of the three dice. Only squares that hold a
			// bet send their chip moving.
			win = false;
			if(m_listItem[i].GetItemType() == kq1)
			{
				win = true;
			}
			
			if(m_listItem[i].GetItemType() == kq2)
			{
				win = true;
			}
			
			if(m_listItem[i].GetItemType() == kq3)
			{
				win = true;
			}
			
			if(m_listItem[i].GetTienDat() > 0)
			{	
				m_listItem[i].MoveTienDat(win);
			}
		}
		
		HTTPDanhSachPhanThuongResponse.PhanThuong phanThuong = new HTTPDanhSachPhanThuongResponse.PhanThuong();
		phanThuong.Loai = HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.BAC;
		phanThuong.Count = m_kqBauCua.BacThang;
		// The history keeps at most 20 entries, newest first. When it is full, the oldest entry at
		// the end is dropped before the new one is inserted.
		if(m_lichSuChoi.PhanThuongList.Count == 20)
		{
			m_lichSuChoi.PhanThuongList.RemoveAt(20 - 1);
		}
		m_lichSuChoi.PhanThuongList.Insert(0, phanThuong);
		// Copies the updated counters from the result and reruns UpdateBauCuaInfo, so the
		// free-play label reflects this round.
		m_infoBauCua.BacThangBauCua = m_kqBauCua.BacThangBauCua;
		m_infoBauCua.SoLuotBauCua = m_kqBauCua.LuotChoiBauCua;
		UpdateBauCuaInfo(m_infoBauCua);
		
		// Clears the selection and the total. Each square's own amount is cleared when its chip
		// finishes moving.
		m_currentSelectItem = EBauCua.EBC_NONE;
		m_tienDatCuoc = 0;
		m_tienDatLabel.text = "0";
		m_hienCoLabel.text = HTTP.Instance.UserInfo.Data.Account.Bac.ToString();
	}
	
	private void SetSucSac(ref UISprite itemSprite, EBauCua itemType)
	{
		// A type that matches none of these branches, such as EBC_NONE, leaves the sprite
		// unchanged.
		if(itemType == EBauCua.EBC_BAU)
		{
			itemSprite.spriteName = "xucxac-3";
		}
		else if(itemType == EBauCua.EBC_CA)
		{
			itemSprite.spriteName = "xucxac-5";
		}
		else if(itemType == EBauCua.EBC_CUA)
		{
			itemSprite.spriteName = "xucxac-2";
		}
		else if(itemType == EBauCua.EBC_GA)
		{
			itemSprite.spriteName = "xucxac-6";
		}
		else if(itemType == EBauCua.EBC_HUOU)
		{
			itemSprite.spriteName = "xucxac-1";
		}
		else if(itemType == EBauCua.EBC_TOM)
		{
			itemSprite.spriteName = "xucxac-4";
		}
	}
	
	private void MuoiVanClick()
	{
		if(m_currentSelectItem != EBauCua.EBC_NONE)
		{
			AddTienCuoc(10);
		}
		else
		{
			MessagePopup.Create("Chưa chọn cửa đặt cược");
		}
	}
	
	private void TramVanClick()
	{
		if(m_currentSelectItem != EBauCua.EBC_NONE)
		{
			AddTienCuoc(MAX_TIEN_CUOC);
		}
		else
		{
			MessagePopup.Create("Chưa chọn cửa đặt cược");
		}
	}
	
	private void SetVisibleDatCuocBt(bool isVisible)
	{
		m_muoiVanBt.SetActive(isVisible);
		m_tramVanBt.SetActive(isVisible);
	}
	
	private void AddTienCuoc(int tienCuoc)
	{
		// The balance check uses the new total: 30 units already bet plus 10 more needs 400000.
		int so_bac = (m_tienDatCuoc + tienCuoc) * 10000;
		if( HTTP.Instance.UserInfo.Data.Account.Bac < so_bac)
		{
			MessagePopup.Create("Không đủ bạc đặt cược");
			return;
		}
		
		for(int i = 0; i < m_listItem.Count; i++)
		{
			if(m_currentSelectItem == m_listItem[i].GetItemType())
			{
				// Strict less-than also sends a bet that lands exactly on the cap to the else
				// branch. So 90 plus 10 adds 10 and ends the selection, while 95 plus 10 is
				// clipped to 5.
				if(m_listItem[i].GetTienDat() + tienCuoc < MAX_TIEN_CUOC)
				{
				   m_listItem[i].DatCuoc(tienCuoc);
				}
				else
				{
					tienCuoc = MAX_TIEN_CUOC - m_listItem[i].GetTienDat();
					m_listItem[i].DatCuoc(tienCuoc);
					
					m_currentSelectItem = EBauCua.EBC_NONE; 
					m_listItem[i].TurnLight(false);
					SetVisibleDatCuocBt(false);
				}
			}
		}
		// Adds the possibly clipped amount, so the total matches what the squares hold.
		m_tienDatCuoc += tienCuoc;
		m_tienDatLabel.text = (m_tienDatCuoc * 10000).ToString();
	}
	
	public void SelectItem(EBauCua selectItem)
	{
		if(m_currentSelectItem != selectItem)
		{
			int count = 0;
			// The limit check uses the running count. It triggers once the third square with a bet
			// has been seen and the chosen square has no bet; all lights then go off and the
			// selection is left unchanged.
			for(int i = 0; i < m_listItem.Count; i++)
			{
				if(m_listItem[i].GetTienDat() > 0)
				{
					count++;
				}
				
				if(count >= 3 && !m_listItem.Exists(x => x.GetItemType() == selectItem && x.GetTienDat() > 0))
				{
					for(int j = 0; j < m_listItem.Count; j++)
					{
						m_listItem[j].TurnLight(false);
					}
					
					MessagePopup.Create("Chỉ được đặt tối đa 3 cửa");
					return;
				}
				else if(m_currentSelectItem == m_listItem[i].GetItemType())
				{
					m_listItem[i].TurnLight(false);
				}
				else if(selectItem == m_listItem[i].GetItemType() && m_listItem[i].GetTienDat() >= MAX_TIEN_CUOC)
				{
					MessagePopup.Create("Cửa này đã đặt cược tối đa");
					return;
				}
			}
			
			m_currentSelectItem = selectItem;
			SetVisibleDatCuocBt(true);
		}
		else
		{
			// Clicking the selected square again deselects it. The item's OnClick has already
			// toggled its light.
			m_currentSelectItem = EBauCua.EBC_NONE;
			SetVisibleDatCuocBt(false);
		}
	}
	
	private void HuyDatCuoc(int tienDat)
	{
		// Runs when an item reports a withdrawn chip through SendMessage. The amount buttons
		// reappear only if the selected square is still under the cap.
		m_tienDatCuoc -= tienDat;
		m_tienDatLabel.text = (m_tienDatCuoc * 10000).ToString();
		for(int i = 0; i < m_listItem.Count; i++)
		{
			if(m_currentSelectItem == m_listItem[i].GetItemType() && m_listItem[i].GetTienDat() < MAX_TIEN_CUOC)
			{
				SetVisibleDatCuocBt(true);
			}
		}
	}
	
	private void PlayClick()
	{
		if(m_tienDatCuoc > 0)
		{
			// With no free plays left, play proceeds only when CheckVang(1) passes.
			if(m_infoBauCua.LuotMienPhi - m_infoBauCua.SoLuotBauCua <= 0)
			{
				if(HTTP.Instance.UserInfo.CheckVang(1) == false)
				{
					return;
				}
			}
			
			HTTPChoiBauCuaRequest request = new HTTPChoiBauCuaRequest();
			int index = 0;
			// Fills the three request slots in list order. Squares with a bet beyond the third are
			// not sent.
			for(int i = 0; i < m_listItem.Count; i++)
			{	
				if(m_listItem[i].GetTienDat() > 0)
				{
					if(index == 0)
					{
						request.Bac1 = m_listItem[i].GetTienDat() * 10000;
						request.Cua1 = m_listItem[i].GetItemType();
					}
					else if(index == 1)
					{
						request.Bac2 = m_listItem[i].GetTienDat() * 10000;
						request.Cua2 = m_listItem[i].GetItemType();
					}
					else if(index == 2)
					{
						request.Bac3 = m_listItem[i].GetTienDat() * 10000;
						request.Cua3 = m_listItem[i].GetItemType();
					}
					index++;
				}
			}
			
			HTTP.Instance.RequestChoiBauCua(request, new HTTP.OnRequest(HTTP.Instance.WaitForRequestChoiBauCua));
		}
	}
	
	private void XepHangClick()
	{
		HTTP.Instance.RequestTopBauCua(new HTTP.OnRequest(HTTP.Instance.WaitForRequestTopBauCua));
	}
	
	public void ShowBangXepHang(HTTPGetTopBauCuaResponse response)
	{
		XepHangBauCuaPopup.Create(response, m_infoBauCua);
	}
	
	private void TuongTrinhClick()
	{
		if(m_lichSuChoi.PhanThuongList.Count > 0)
		{
			// Opens the history only after UpdateChoiBauCua has recorded at least one round.
			DanhSachPhanThuongPopup.Create("Lịch sử chơi bầu cua", string.Empty, m_lichSuChoi);
		}
	}
}
