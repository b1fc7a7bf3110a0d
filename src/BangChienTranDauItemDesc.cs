/*
 * Shows the detail of one match as up to four bouts between the same two sides, set from a single
 * HTTPTranDauBangChien record. Set writes both side names into every bout row, marks each of the
 * first three bouts by its status and counts wins per side. It then shows either a win tally or
 * the fourth bout row. The lineup handlers and the Xem bout handlers act only after Set has stored
 * the record, and they send HTTP requests keyed by the record's ID and a bout number from 1 to 4.
 */
using UnityEngine;

public class BangChienTranDauItemDesc : MonoBehaviour {

	
	public UILabel Tran1Player1Name;
	public UILabel Tran1Player2Name;
	
	public UISprite Tran1Player1Gach;
	public UISprite Tran1Player2Gach;
	
	public UILabel Tran2Player1Name;
	public UILabel Tran2Player2Name;
	
	public UISprite Tran2Player1Gach;
	public UISprite Tran2Player2Gach;
	
	public UILabel Tran3Player1Name;
	public UILabel Tran3Player2Name;
	
	public UISprite Tran3Player1Gach;
	public UISprite Tran3Player2Gach;
	
	public UILabel Tran4Player1Name;
	public UILabel Tran4Player2Name;
	
	public UISprite Tran4Player1Gach;
	public UISprite Tran4Player2Gach;

	public GameObject Tran4Obj;
	public GameObject TongKetObj;
	public UILabel NumPlayer1WinLabel;
	public UILabel NumPlayer2WinLabel;

	public UIButton XemTran1Btn;
	public UIButton XemTran2Btn;
	public UIButton XemTran3Btn;
	public UIButton XemTran4Btn;

	/// <summary>
	/// This stays null until Set runs, and every request handler checks it first.
	/// </summary>
	private HTTPTranDauBangChien m_tranDauInfo;

	void Start () {
	
	}
	
	void Update () {
	
	}

	public void Set(HTTPTranDauBangChien info)
	{
		m_tranDauInfo = info;
		// Names use the s{server}.{name} form; here a Server of 0 gets no special text.
		Tran1Player1Name.text = string.Format("s{0}.{1}",m_tranDauInfo.Server1,m_tranDauInfo.LienMinh1Name);
		Tran2Player1Name.text = string.Format("s{0}.{1}",m_tranDauInfo.Server1,m_tranDauInfo.LienMinh1Name);
		Tran3Player1Name.text = string.Format("s{0}.{1}",m_tranDauInfo.Server1,m_tranDauInfo.LienMinh1Name);
		Tran4Player1Name.text = string.Format("s{0}.{1}",m_tranDauInfo.Server1,m_tranDauInfo.LienMinh1Name);

		Tran1Player2Name.text = string.Format("s{0}.{1}",m_tranDauInfo.Server2,m_tranDauInfo.LienMinh2Name);
		Tran2Player2Name.text = string.Format("s{0}.{1}",m_tranDauInfo.Server2,m_tranDauInfo.LienMinh2Name);
		Tran3Player2Name.text = string.Format("s{0}.{1}",m_tranDauInfo.Server2,m_tranDauInfo.LienMinh2Name);
		Tran4Player2Name.text = string.Format("s{0}.{1}",m_tranDauInfo.Server2,m_tranDauInfo.LienMinh2Name);

		// These count wins in bouts 1 to 3 only, and they decide whether the fourth row or the
		// tally is shown.
		int numTranPlayer1 = 0;
		int numTranPlayer2 = 0;

		// In each of bouts 1 to 3, a win marks the loser's side with its Gach sprite, shows that
		// bout's Xem button and adds one to the winner's count. Any other status hides both
		// sprites and the button.
		if(m_tranDauInfo.StatusTran1 == KetQuaHiepDauBangChien.PLAYER1_WIN)
		{

			NGUITools.SetActive(Tran1Player1Gach.gameObject,false);
			NGUITools.SetActive(Tran1Player2Gach.gameObject,true);
			XemTran1Btn.gameObject.SetActive(true);
			numTranPlayer1 ++;
		}
		else if(m_tranDauInfo.StatusTran1 == KetQuaHiepDauBangChien.PLAYER2_WIN)
		{

			NGUITools.SetActive(Tran1Player1Gach.gameObject,true);
			NGUITools.SetActive(Tran1Player2Gach.gameObject,false);
			XemTran1Btn.gameObject.SetActive(true);
			numTranPlayer2 ++;
		}
		else
		{ 
			NGUITools.SetActive(Tran1Player1Gach.gameObject,false);
			NGUITools.SetActive(Tran1Player2Gach.gameObject,false);
			XemTran1Btn.gameObject.SetActive(false);
		}
		
		
		if(m_tranDauInfo.StatusTran2 == KetQuaHiepDauBangChien.PLAYER1_WIN)
		{
			
			NGUITools.SetActive(Tran2Player1Gach.gameObject,false);
			NGUITools.SetActive(Tran2Player2Gach.gameObject,true);
			XemTran2Btn.gameObject.SetActive(true);
			numTranPlayer1 ++;
		}
		else if(m_tranDauInfo.StatusTran2 == KetQuaHiepDauBangChien.PLAYER2_WIN)
		{
			
			NGUITools.SetActive(Tran2Player1Gach.gameObject,true);
			NGUITools.SetActive(Tran2Player2Gach.gameObject,false);
			XemTran2Btn.gameObject.SetActive(true);
			numTranPlayer2 ++;
		}
		else
		{
			
			NGUITools.SetActive(Tran2Player1Gach.gameObject,false);
			NGUITools.SetActive(Tran2Player2Gach.gameObject,false);
			XemTran2Btn.gameObject.SetActive(false);
		}
		
		
		
		if(m_tranDauInfo.StatusTran3 == KetQuaHiepDauBangChien.PLAYER1_WIN)
		{
			
			NGUITools.SetActive(Tran3Player1Gach.gameObject,false);
			NGUITools.SetActive(Tran3Player2Gach.gameObject,true);
			XemTran3Btn.gameObject.SetActive(true);
			numTranPlayer1 ++;
		}
		else if(m_tranDauInfo.StatusTran3 == KetQuaHiepDauBangChien.PLAYER2_WIN)
		{
			
			NGUITools.SetActive(Tran3Player1Gach.gameObject,true);
			NGUITools.SetActive(Tran3Player2Gach.gameObject,false);
			XemTran3Btn.gameObject.SetActive(true);
			numTranPlayer2 ++;
		}
		else
		{
			
			NGUITools.SetActive(Tran3Player1Gach.gameObject,false);
			NGUITools.SetActive(Tran3Player2Gach.gameObject,false);
			XemTran3Btn.gameObject.SetActive(false);
		}


		
		// Unequal counts mean the first three bouts decided the match, so the fourth row is hidden
		// and the tally shows. For example, wins in bouts 1 and 3 with a loss in bout 2 give "2
		// Win" against "1 Win". Equal counts, such as 1 to 1 with bout 3 undecided, or 0 to 0,
		// show the fourth row instead.
		if(numTranPlayer1!= numTranPlayer2)
		{
			Tran4Obj.SetActive(false);
			TongKetObj.SetActive(true);
			NumPlayer1WinLabel.text = numTranPlayer1 + " Win";
			NumPlayer2WinLabel.text = numTranPlayer2 + " Win";
		}
		else 
		{
			Tran4Obj.SetActive(true);
			TongKetObj.SetActive(false);
			// The fourth row is marked from StatusChinh, not from a fourth bout status. If
			// StatusChinh is neither win value, the row's sprites and button keep their previous
			// state.
			if(m_tranDauInfo.StatusChinh == KetQuaTranDauLienServer.PLAYER1_WIN)
			{
				
				NGUITools.SetActive(Tran4Player1Gach.gameObject,false);
				NGUITools.SetActive(Tran4Player2Gach.gameObject,true);
				XemTran4Btn.gameObject.SetActive(true);
			}
			else if(m_tranDauInfo.StatusChinh == KetQuaTranDauLienServer.PLAYER2_WIN)
			{
				
				NGUITools.SetActive(Tran4Player1Gach.gameObject,true);
				NGUITools.SetActive(Tran4Player2Gach.gameObject,false);
				XemTran4Btn.gameObject.SetActive(true);
			}

		}
	}

	/// <summary>
	/// The eight lineup handlers differ only in the side they use (Server1 with LienMinh1ID, or
	/// Server2 with LienMinh2ID) and in the bout number passed as the last argument.
	/// </summary>
	public void OnXemDoiHinh1Tran1()
	{
		if(m_tranDauInfo != null)
		{
			HTTP.Instance.DoiHinhTranBangChienLienServer(
				new HTTP.OnRequest(HTTP.Instance.WaitForDoiHinhTranBangChienLienServer),
				m_tranDauInfo.Server1,m_tranDauInfo.ID,m_tranDauInfo.LienMinh1ID,1);
		}
	}
	public void OnXemDoiHinh1Tran2()
	{
		if(m_tranDauInfo != null)
		{
			HTTP.Instance.DoiHinhTranBangChienLienServer(
				new HTTP.OnRequest(HTTP.Instance.WaitForDoiHinhTranBangChienLienServer),
				m_tranDauInfo.Server1,m_tranDauInfo.ID,m_tranDauInfo.LienMinh1ID,2);
		}
	}
	public void OnXemDoiHinh1Tran3()
	{
		if(m_tranDauInfo != null)
		{
			HTTP.Instance.DoiHinhTranBangChienLienServer(
				new HTTP.OnRequest(HTTP.Instance.WaitForDoiHinhTranBangChienLienServer),
				m_tranDauInfo.Server1,m_tranDauInfo.ID,m_tranDauInfo.LienMinh1ID,3);
		}
	}
	public void OnXemDoiHinh1Tran4()
	{
		if(m_tranDauInfo != null)
		{
			HTTP.Instance.DoiHinhTranBangChienLienServer(
				new HTTP.OnRequest(HTTP.Instance.WaitForDoiHinhTranBangChienLienServer),
				m_tranDauInfo.Server1,m_tranDauInfo.ID,m_tranDauInfo.LienMinh1ID,4);
		}
	}


	public void OnXemDoiHinh2Tran1()
	{
		if(m_tranDauInfo != null)
		{
			HTTP.Instance.DoiHinhTranBangChienLienServer(
				new HTTP.OnRequest(HTTP.Instance.WaitForDoiHinhTranBangChienLienServer),
				m_tranDauInfo.Server2,m_tranDauInfo.ID,m_tranDauInfo.LienMinh2ID,1);
		}
	}
	public void OnXemDoiHinh2Tran2()
	{
		if(m_tranDauInfo != null)
		{
			HTTP.Instance.DoiHinhTranBangChienLienServer(
				new HTTP.OnRequest(HTTP.Instance.WaitForDoiHinhTranBangChienLienServer),
				m_tranDauInfo.Server2,m_tranDauInfo.ID,m_tranDauInfo.LienMinh2ID,2);
		}
	}
	public void OnXemDoiHinh2Tran3()
	{
		if(m_tranDauInfo != null)
		{
			HTTP.Instance.DoiHinhTranBangChienLienServer(
				new HTTP.OnRequest(HTTP.Instance.WaitForDoiHinhTranBangChienLienServer),
				m_tranDauInfo.Server2,m_tranDauInfo.ID,m_tranDauInfo.LienMinh2ID,3);
		}
	}
	public void OnXemDoiHinh2Tran4()
	{
		if(m_tranDauInfo != null)
		{
			HTTP.Instance.DoiHinhTranBangChienLienServer(
				new HTTP.OnRequest(HTTP.Instance.WaitForDoiHinhTranBangChienLienServer),
				m_tranDauInfo.Server2,m_tranDauInfo.ID,m_tranDauInfo.LienMinh2ID,4);
		}
	}
	/// <summary>
	/// These four click handlers map their buttons to bout numbers 1 to 4 for XemTranTranBangChien.
	/// </summary>
	void XemTran1Click()
	{
		XemTranTranBangChien(1);
	}
	
	void XemTran2Click()
	{
		XemTranTranBangChien(2);
	}
	
	void XemTran3Click()
	{
		XemTranTranBangChien(3);
	}
	
	void XemTran4Click()
	{
		XemTranTranBangChien(4);
	}
	
	/// <summary>
	/// Requests bout hang of the stored match by its ID; nothing is sent before Set has run.
	/// </summary>
	void XemTranTranBangChien(int hang)
	{
		if(m_tranDauInfo != null)
		{
			HTTP.Instance.GetTranDauBangChien(
				new HTTP.OnRequest(HTTP.Instance.WaitForGetTranDauBangChien),m_tranDauInfo.ID,hang);
		}
	}
	
}
