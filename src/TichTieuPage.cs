/*
 * Uses the same countdown and end-of-event flow as the accumulation page. Here, though, the
 * threshold list is laid out vertically with numbered rows and is only built under extra
 * conditions. SyncWithNetworkData stores the event data and sends a request. SetupGUI checks the
 * server info string and the event window, builds one row per threshold, and enables the countdown
 * in Update. When time runs out, Update shows a popup and rebuilds the enclosing form four seconds
 * later.
 */
using UnityEngine;
using System;

public class TichTieuPage : MonoBehaviour 
{
	private const float DELAY_END_EVENT				= 4.0f;
	
	public GameObject 	m_itemRoot					= null;
	public GameObject	m_tichTieuItemPrefab		= null;
	public UILabel		m_tichLuyLabel				= null;
	public UILabel		m_timeLabel					= null;
	public UILabel		m_secondLabel				= null;
	
	private float       m_timeUpdateRefresh			= 0.0f;
	private float		m_delayEndEvent				= 0.0f;
	private bool		m_setupGUI					= false;
	
	private HTTPEventTieuVang						m_eventInfo			= new HTTPEventTieuVang();
	
	private void Start () 
	{
		UIPanel panel = m_itemRoot.GetComponent<UIPanel>();
		if( panel && panel.clipping == UIDrawCall.Clipping.AlphaClip )
		{
			Vector4 clipRange = panel.clipRange;
			UIWidget gameFrame = GameObject.Find("GameFrame").GetComponent<UIWidget>();
			clipRange.z = clipRange.z * gameFrame.transform.localScale.x / 757.0f;
			panel.clipRange = clipRange;
		}
	}
	
	// Update is called once per frame
	private void Update () 
	{
		if( m_setupGUI && m_delayEndEvent <= 0.0f )
		{
			m_timeUpdateRefresh += Time.deltaTime;
			if( m_timeUpdateRefresh >= 1.0f )
			{
				// Keeps the fractional remainder so the once-a-second update does not drift.
				m_timeUpdateRefresh-= 1.0f;
				TimeSpan timeSpan = m_eventInfo.ThoiGianKetThuc - HTTP.Instance.UserInfo.GetServerTimeNow();
				if( timeSpan.TotalSeconds <= 0.0f )
				{
					// Stops the countdown for DELAY_END_EVENT seconds. The block below uses that
					// time to trigger the form rebuild.
					m_delayEndEvent = DELAY_END_EVENT;
					MessagePopup.Create("Sự kiện tích lũy kết thúc");
				}
				m_timeLabel.text = string.Format("{0} ngày {1} giờ {2} phút", timeSpan.Days, timeSpan.Hours, timeSpan.Minutes);
				m_secondLabel.text = timeSpan.Seconds.ToString();
			}
		}
		
		if( m_delayEndEvent > 0.0f )
		{
			m_delayEndEvent -= Time.deltaTime;
			if( m_delayEndEvent <= 0.0f )
			{
				KyNgoForm kyNgoForm = GameManager.Instance.FormDictionary[FormName.KyNgoForm] as KyNgoForm;
				if( kyNgoForm )
				{
					kyNgoForm.ReCreateForm();
				}
			}
		}
	}
	
	
	public void SyncWithNetworkData(HTTPEventTieuVang eventInfo)
	{
		m_eventInfo = eventInfo;
		HTTP.Instance.RequestTichLuyInfo(new HTTP.OnRequest(HTTP.Instance.WaitForRequesTichLuyInfo));
	}
	
	public void SetupGUI()
	{
		string eventTichLuyTieu = HTTP.Instance.UserInfo.Data.ServerInfo.TichLuyTieu;
		// A string shorter than 20 characters stops setup here. m_setupGUI stays false, so Update
		// never starts the countdown.
		if(eventTichLuyTieu.Length < 20)
		{
			return;
		}
		// Builds rows only while server time is strictly between the start and end times. Outside
		// that window nothing is rebuilt and the old rows stay.
		if( m_eventInfo.ThoiGianBatDau < HTTP.Instance.UserInfo.GetServerTimeNow() && 
			m_eventInfo.ThoiGianKetThuc  > HTTP.Instance.UserInfo.GetServerTimeNow() )
		{
			int tichLuy = HTTP.Instance.UserInfo.Data.MoiRuou.TichLuyNapKNB;
			m_tichLuyLabel.text = tichLuy.ToString();
			
			foreach (Transform child in m_itemRoot.transform) 
			{
				GameObject.Destroy(child.gameObject);
			}
			
			TichTieuItem itemScript		= null;
			float margin				= 190.0f;
			for(int i = 0; i < m_eventInfo.MocTieuVang.Count; i++)
			{
				itemScript = (GameObject.Instantiate(m_tichTieuItemPrefab) as GameObject).GetComponent<TichTieuItem>();
				itemScript.gameObject.transform.parent        = m_itemRoot.transform;
				itemScript.gameObject.transform.localScale    = Vector3.one;
				itemScript.gameObject.transform.localRotation = Quaternion.identity;
				// Rows stack downward 190 units apart and are numbered from 1. Each row compares
				// the current total against its threshold.
				itemScript.gameObject.transform.localPosition = new Vector3(0, -i * margin, -1);
				itemScript.Set(m_eventInfo.MocTieuVang[i], i + 1, (HTTP.Instance.UserInfo.Data.MoiRuou.TichLuyNapKNB >= m_eventInfo.MocTieuVang[i].GiaTri));
			}
			
			UIDraggablePanel panel = m_itemRoot.GetComponent<UIDraggablePanel>();
			panel.ResetPosition();
			m_setupGUI = true;
		}
	}
}
