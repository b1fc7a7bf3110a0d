/*
 * One row of a cross-server bracket that holds either an individual match or a team match, chosen
 * by which Set overload filled it. Each handler checks the individual field first and then the
 * team field, and sends the matching HTTP request with its Wait callback. Set shows the bet button
 * before the fight, the view button after it, and loser marks, and it hides both buttons when
 * there is no second participant.
 */
using UnityEngine;
using System;

public class TranDauItem : MonoBehaviour {
	
	public UILabel 				player1Name;
	public UILabel 				player2Name;
	public UISprite 			player1Gach;
	public UISprite 			player2Gach;
	public UIButton				XemBtn;
	public UIButton				DatCuocBtn;
	HTTPTranDauCaNhan			m_TranDauCaNhanInfo;
	HTTPTranDauTapThe			m_TranDauTapTheInfo;
	
	/// <summary>
	/// Round number passed with betting requests.
	/// </summary>
	int 						m_iVongDau;
	void Start () {
	
	}
	
	public void OnXemDoiHinh1()
	{
		if (m_TranDauCaNhanInfo != null)
		{
			HTTP.Instance.DoiHinhAccountLienServer(new HTTP.OnRequest(HTTP.Instance.WaitForDoiHinhAccountLienServer), m_TranDauCaNhanInfo.player1AID,m_TranDauCaNhanInfo.player1Server);
		}
		else if (m_TranDauTapTheInfo != null)
		{
			HTTP.Instance.DoiHinhTapTheLienServer(new HTTP.OnRequest(HTTP.Instance.WaitForDoiHinhTapTheLienServer),m_TranDauTapTheInfo.Server1,m_TranDauTapTheInfo.ID);
		}	
	}
	
	/// <summary>
	/// Checks the server's LockTinhNang list first; when "DatCuocLienServer" is present it only
	/// shows a message and sends no request.
	/// </summary>
	public void OnDatCuocClick()
	{
		if (HTTP.Instance.UserInfo.Data.ServerInfo.LockTinhNang.Contains("DatCuocLienServer"))
		{
			MessagePopup.Create("Tính năng đặt cược đang tạm khóa");
			return;
		}
		if (m_TranDauCaNhanInfo != null)
		{
			HTTP.Instance.GetInfoDatCuocTranDauCaNhan(new HTTP.OnRequest(HTTP.Instance.WaitForGetInfoDatCuocTranDauCaNhan), m_TranDauCaNhanInfo.ID,m_iVongDau);
		}
		else if (m_TranDauTapTheInfo != null)
		{
			HTTP.Instance.GetInfoDatCuocTranDauTapThe(new HTTP.OnRequest(HTTP.Instance.WaitForGetInfoDatCuocTranDauTapThe), m_TranDauTapTheInfo.ID,m_iVongDau);
		}	
	}
	
	public void OnXemDoiHinh2()
	{
		if (m_TranDauCaNhanInfo != null)
		{
			HTTP.Instance.DoiHinhAccountLienServer(new HTTP.OnRequest(HTTP.Instance.WaitForDoiHinhAccountLienServer), m_TranDauCaNhanInfo.player2AID,m_TranDauCaNhanInfo.player2Server);
		}
		else if (m_TranDauTapTheInfo != null)
		{
			HTTP.Instance.DoiHinhTapTheLienServer(new HTTP.OnRequest(HTTP.Instance.WaitForDoiHinhTapTheLienServer),m_TranDauTapTheInfo.Server2,m_TranDauTapTheInfo.ID);
		}	
	}
	
	public void OnXemClick()
	{
		if (m_TranDauCaNhanInfo != null)
		{
			XemTranDauCaNhan();		
		}
		else if (m_TranDauTapTheInfo != null)
		{
			XemTranDauTapThe();
		}
	}
	
	void XemTranDauCaNhan()
	{
		if (m_TranDauCaNhanInfo == null)
			return;
		HTTP.Instance.GetTranDauCaNhan(new HTTP.OnRequest(HTTP.Instance.WaitForGetTranDauCaNhan), m_TranDauCaNhanInfo.ID);	
	}
	
	void XemTranDauTapThe()
	{
		if (m_TranDauTapTheInfo == null)
			return;
		HTTP.Instance.GetTranDauTapThe(new HTTP.OnRequest(HTTP.Instance.WaitForGetTranDauTapThe), m_TranDauTapTheInfo.ID);	
	}
	
	/// <summary>
	/// Status decides the controls. WAIT_FOR_FIGHT shows only the bet button and no marks. A
	/// finished match shows the view button and marks the loser, so PLAYER1_WIN marks player 2. Any
	/// other status leaves both marks as they were.
	/// </summary>
	public void Set(HTTPTranDauCaNhan trandau,int vong_dau)
	{
		m_TranDauCaNhanInfo = trandau;
		m_iVongDau = vong_dau;
		if(trandau.Status == KetQuaTranDauLienServer.WAIT_FOR_FIGHT)
		{
			NGUITools.SetActive(XemBtn.gameObject,false);
			NGUITools.SetActive(DatCuocBtn.gameObject,true);
			NGUITools.SetActive(player1Gach.gameObject,false);
			NGUITools.SetActive(player2Gach.gameObject,false);
		}
		else
		{
			NGUITools.SetActive(XemBtn.gameObject,true);
			NGUITools.SetActive(DatCuocBtn.gameObject,false);
			if (trandau.Status == KetQuaTranDauLienServer.PLAYER1_WIN)
			{
				NGUITools.SetActive(player1Gach.gameObject,false);
				NGUITools.SetActive(player2Gach.gameObject,true);
			}
			else if (trandau.Status == KetQuaTranDauLienServer.PLAYER2_WIN)
			{
				NGUITools.SetActive(player1Gach.gameObject,true);
				NGUITools.SetActive(player2Gach.gameObject,false);	
			}
		}
		
		// An account ID of 0 means no opponent. A present player shows as "s<server>.<name>", e.g.
		// server 12 and name An give "s12.An".
		if(trandau.player1AID == 0)
		{
			player1Name.text = "Không có đối thủ.Freewin";
		}
		else
		{
			player1Name.text = string.Format("s{0}.{1}",trandau.player1Server,trandau.player1Name);	
		}
		
		if(trandau.player2AID == 0)
		{
			player2Name.text = "Không có đối thủ.Freewin";
		}
		else
		{
			player2Name.text = string.Format("s{0}.{1}",trandau.player2Server,trandau.player2Name);	
		}
		
		// This comes last so that a missing second player overrides the button choice above and
		// hides both buttons.
		if(trandau.player2AID == 0)
		{
			NGUITools.SetActive(XemBtn.gameObject,false);
			NGUITools.SetActive(DatCuocBtn.gameObject,false);
		}
	}
	
	/// <summary>
	/// Same layout as the individual overload, except that a server number of 0 marks the missing
	/// side and each side's label uses the server name.
	/// </summary>
	public void Set(HTTPTranDauTapThe trandau,int vong_dau)
	{
		m_TranDauTapTheInfo = trandau;
		m_iVongDau = vong_dau;
		if(trandau.Status == KetQuaTranDauLienServer.WAIT_FOR_FIGHT)
		{
			NGUITools.SetActive(XemBtn.gameObject,false);
			NGUITools.SetActive(DatCuocBtn.gameObject,true);
			NGUITools.SetActive(player1Gach.gameObject,false);
			NGUITools.SetActive(player2Gach.gameObject,false);
		}
		else
		{
			NGUITools.SetActive(XemBtn.gameObject,true);
			NGUITools.SetActive(DatCuocBtn.gameObject,false);
			if (trandau.Status == KetQuaTranDauLienServer.PLAYER1_WIN)
			{
				NGUITools.SetActive(player1Gach.gameObject,false);
				NGUITools.SetActive(player2Gach.gameObject,true);
			}
			else if (trandau.Status == KetQuaTranDauLienServer.PLAYER2_WIN)
			{
				NGUITools.SetActive(player1Gach.gameObject,true);
				NGUITools.SetActive(player2Gach.gameObject,false);	
			}
		}
		
		if(trandau.Server1 == 0)
		{
			player1Name.text = "Không có đối thủ.Freewin";
		}
		else
		{
			player1Name.text = string.Format("s{0}.{1}",trandau.Server1,trandau.Server1Name);	
		}
		
		if(trandau.Server2 == 0)
		{
			player2Name.text = "Không có đối thủ.Freewin";
		}
		else
		{
			player2Name.text = string.Format("s{0}.{1}",trandau.Server2,trandau.Server2Name);	
		}
		
		if(trandau.Server2 == 0)
		{
			NGUITools.SetActive(XemBtn.gameObject,false);
			NGUITools.SetActive(DatCuocBtn.gameObject,false);
		}
	}
	
	void Update () {
	
	}
}
