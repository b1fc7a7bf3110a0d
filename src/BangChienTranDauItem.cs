/*
 * Fills one match row from an HTTPTranDauBangChien record and handles its buttons. Set must run
 * first, because the handlers read the record and indices it stores. The lineup handlers request
 * side 1 or side 2, and OnXemClick passes the stored index and round to BangChienForm.
 */
using UnityEngine;

public class BangChienTranDauItem : MonoBehaviour {

	public UILabel Player1Buff;
	public UILabel Player1Debuff;
	public UILabel Player2Buff;
	public UILabel Player2Debuff;
	public UILabel Player1Name;
	public UILabel Player2Name;
	public UISprite Player1Gach;
	public UISprite Player2Gach;
	public UIButton XemBtn;

	private HTTPTranDauBangChien m_TranDauInfo;
	private int m_iVongDau;
	private int m_tranDauIndex;

	public void OnXemDoiHinh1()
	{
		if(m_TranDauInfo != null)
		{
			HTTP.Instance.DoiHinhBangChienLienServer(
				new HTTP.OnRequest(HTTP.Instance.WaitForDoiHinhBangChienLienServer),
				m_TranDauInfo.Server1,m_TranDauInfo.ID,m_TranDauInfo.LienMinh1ID);
		}
	}

	public void OnXemDoiHinh2()
	{
		if(m_TranDauInfo != null)
		{
			HTTP.Instance.DoiHinhBangChienLienServer(
				new HTTP.OnRequest(HTTP.Instance.WaitForDoiHinhBangChienLienServer),
				m_TranDauInfo.Server2,m_TranDauInfo.ID,m_TranDauInfo.LienMinh2ID);
		}
	}

	public void OnXemClick()
	{
		// Only finished matches open the detail view; for an ongoing match the click does nothing.
		if(m_TranDauInfo.StatusChinh != KetQuaTranDauLienServer.DANG_DIEN_RA)
		{
			BangChienForm form = (BangChienForm)GameManager.Instance.FormDictionary[FormName.BangChienForm];
			form.SetShowNhiemVuIdx(m_tranDauIndex,m_iVongDau);
		}
	}

	public void Set(HTTPTranDauBangChien trandau,int vong_dau,int tranDauIndex)
	{
		m_TranDauInfo = trandau;
		m_tranDauIndex = tranDauIndex;
		m_iVongDau = vong_dau;
		// Ongoing matches hide the button and both Gach sprites, and a win marks the losing side's
		// Gach. Any other status leaves the sprites as they were.
		if(trandau.StatusChinh == KetQuaTranDauLienServer.DANG_DIEN_RA)
		{
			NGUITools.SetActive(XemBtn.gameObject,false);
			NGUITools.SetActive(Player1Gach.gameObject,false);
			NGUITools.SetActive(Player2Gach.gameObject,false);

		}
		else
		{
			NGUITools.SetActive(XemBtn.gameObject,true);

			if(trandau.StatusChinh == KetQuaTranDauLienServer.PLAYER1_WIN)
			{
				NGUITools.SetActive(Player1Gach.gameObject,false);
				NGUITools.SetActive(Player2Gach.gameObject,true);
			}
			else if(trandau.StatusChinh == KetQuaTranDauLienServer.PLAYER2_WIN)
			{
				NGUITools.SetActive(Player1Gach.gameObject,true);
				NGUITools.SetActive(Player2Gach.gameObject,false);
			}
		}
		// A Server of 0 gets a fixed text; otherwise server 12 with name X shows "s12.X".
		if(trandau.Server1 == 0)
		{
			Player1Name.text = "Không có đối thủ.Freewin";
		}
		else
		{
			Player1Name.text = string.Format("s{0}.{1}",trandau.Server1,trandau.LienMinh1Name);
		}
		if(trandau.Server2 == 0)
		{
			Player2Name.text = "Không có đối thủ.Freewin";
		}
		else
		{
			Player2Name.text = string.Format("s{0}.{1}",trandau.Server2,trandau.LienMinh2Name);
		}
		
		
		Player1Buff.text = trandau.TyLePlayer1Buff.ToString() + "%";
		Player1Debuff.text = trandau.TyLePlayer1Debuff.ToString() + "%";
		Player2Buff.text = trandau.TyLePlayer2Buff.ToString() + "%";
		Player2Debuff.text = trandau.TyLePlayer2Debuff.ToString() + "%";
		// This runs after the status branch, so a side-2 Server of 0 hides the button even for a
		// finished match.
		if(trandau.Server2 == 0)
		{
			NGUITools.SetActive(XemBtn.gameObject,false);
		}
	}
}
