/*
 * Ranking form with two tabs that requests ranking results when activated; SynsWithNetworkData
 * stores the response and redraws whichever tab is checked. Each tab handler sets its tab
 * background and, once data exists, rebuilds the rows in the scrolling panel. Both tabs first list
 * the TopMonPhai entries flagged IsLastHit, then the first tab adds every TopLienMinh entry and
 * the second adds the unflagged TopMonPhai entries. Rows stack downward 115 units apart from y
 * 280, so the fourth row sits at y -65.
 */
using UnityEngine;

public class XepHangKhauTacForm : BaseForm 
{
	public UIWidget GameFrame;

	public UIPanel panel;
	public UICheckbox lienMinhTab;
	public UICheckbox chuongMonTab;

	public UISprite lienMinhTabBkg;
	public UISprite chuongMonTabBkg;
	
	private const string isActiveTab = "tab_20";
	private const string deActiveTab = "tab_18";
	
	public Object KhauTacLienMinhInfoPrefab;
	public Object KhauTacMonPhaiInfoPrefab;
	
	private HTTPKetQuaKhauTacResponse _ketQua;
	
	void Awake()
	{
		if (GameFrame == null)
		{
			UIWidget gameFrame = GameObject.Find ("GameFrame").GetComponent<UIWidget>();
			SetGameFrame(gameFrame);
		}
		else
		{
			SetGameFrame (GameFrame);
		}
		
		lienMinhTab.onStateChange = OnLienMinhTabActive;
		chuongMonTab.onStateChange = OnChuongMonTabActive;
	}
	
	public void SetGameFrame(UIWidget gameFrame)
	{
		GameFrame = gameFrame;
		// Passing true also includes inactive children, so anchors under hidden parts of the form
		// get the same container.
		UIAnchor[] anchors = this.GetComponentsInChildren<UIAnchor>(true);
        foreach (UIAnchor anc in anchors)
        {
            anc.widgetContainer = gameFrame;
        }
	}
	
	public override void OnActive()
    {
        base.OnActive();
		
		// Rows are built only after SynsWithNetworkData supplies the response; until then the tab
		// handlers only change sprites.
		HTTP.Instance.GetKetQuaKhauTac(HTTP.Instance.WaitForGetKetQuaKhauTac);
    }
	
    public override void OnDeactive()
    {
        base.OnDeactive();
    }
	
	public void SynsWithNetworkData(HTTPKetQuaKhauTacResponse response)
	{
		_ketQua = response;
		
		// Both handlers are called, so the checked tab rebuilds the rows and the other tab's
		// background is set to the inactive sprite.
		if (lienMinhTab.isChecked)
		{
			OnLienMinhTabActive(true);
			OnChuongMonTabActive(false);
		}
		else
		{
			OnLienMinhTabActive(false);
			OnChuongMonTabActive(true);
		}
	}
	
	void OnLienMinhTabActive (bool isActive)
	{
		if (_ketQua != null)
		{
			if (isActive)
			{
				CreateTopLienMinh();
			}
		}
		
		lienMinhTabBkg.spriteName = (isActive) ? isActiveTab : deActiveTab;	
	}
	
	void OnChuongMonTabActive (bool isActive)
	{
		if (_ketQua != null)
		{
			if (isActive)
			{
				CreateTopChuongMon();
			}
		}
		
		chuongMonTabBkg.spriteName = (isActive) ? isActiveTab : deActiveTab;
	}

	void Clear()
	{
		foreach (Transform obj in panel.transform)
		{
			// Deactivating first hides the old rows at once, because Destroy only removes them at
			// the end of the frame, after the new rows are built.
			obj.gameObject.SetActive(false);
			Destroy(obj.gameObject);
		}
	}
	
	void CreateTopLienMinh()
	{
		if (_ketQua == null) 
		{
			return;
		}
		
		Clear();
		
		Vector3 pos = new Vector3(0, 280, -1);
		Vector3 dis = new Vector3(0, -115, 0);
		
		for (int i = 0; i < _ketQua.TopMonPhai.Count; i++)
		{
			KhauTacMonPhaiTopInfo info = _ketQua.TopMonPhai[i];
			if (info.IsLastHit)
			{
				GameObject obj = Instantiate(KhauTacMonPhaiInfoPrefab) as GameObject;
				obj.transform.parent = panel.transform;
				obj.transform.localScale = Vector3.one;
				obj.transform.localPosition = pos;
				obj.transform.localRotation = Quaternion.identity;
				
				MonPhaiKhauTacTopInfo infoUI = obj.GetComponent<MonPhaiKhauTacTopInfo>();
				// These flagged rows get rank -1 instead of a list position and are always placed
				// above the ranked rows.
				infoUI.Set(info.Name, info.LienMinhName, info.Level, info.DiemHoangBang, -1);
				
				pos += dis;
			}
		}
		
		for (int i = 0; i < _ketQua.TopLienMinh.Count; i++)
		{
			KhauTacLienMinhTopInfo info = _ketQua.TopLienMinh[i];
			GameObject obj = Instantiate(KhauTacLienMinhInfoPrefab) as GameObject;
			obj.transform.parent = panel.transform;
			obj.transform.localScale = Vector3.one;
			obj.transform.localPosition = pos;
			obj.transform.localRotation = Quaternion.identity;
			
			LienMinhKhauTacTopInfo infoUI = obj.GetComponent<LienMinhKhauTacTopInfo>();
			// i + 1 makes the rank 1-based: the entry at index 2 shows rank 3, however many
			// flagged rows sit above it.
			infoUI.Set(info.Name, info.MinhChuName, info.Level, info.DiemHoangBang, i + 1);
			
			pos += dis;
		}
		
		// Returns the scroll view to its start so the top rows are visible.
		panel.GetComponent<UIDraggablePanel>().ResetPosition();
	}
	
	void CreateTopChuongMon()
	{
		if (_ketQua == null) 
		{
			return;
		}
		
		Clear();
		
		Vector3 pos = new Vector3(0, 280, -1);
		Vector3 dis = new Vector3(0, -115, 0);
		
		for (int i = 0; i < _ketQua.TopMonPhai.Count; i++)
		{
			KhauTacMonPhaiTopInfo info = _ketQua.TopMonPhai[i];
			if (info.IsLastHit)
			{
				GameObject obj = Instantiate(KhauTacMonPhaiInfoPrefab) as GameObject;
				obj.transform.parent = panel.transform;
				obj.transform.localScale = Vector3.one;
				obj.transform.localPosition = pos;
				obj.transform.localRotation = Quaternion.identity;
				
				MonPhaiKhauTacTopInfo infoUI = obj.GetComponent<MonPhaiKhauTacTopInfo>();
				infoUI.Set(info.Name, info.LienMinhName, info.Level, info.DiemHoangBang, -1);
				
				pos += dis;
			}
		}
		
		for (int i = 0; i < _ketQua.TopMonPhai.Count; i++)
		{
			KhauTacMonPhaiTopInfo info = _ketQua.TopMonPhai[i];
			if (!info.IsLastHit)
			{
				GameObject obj = Instantiate(KhauTacMonPhaiInfoPrefab) as GameObject;
				obj.transform.parent = panel.transform;
				obj.transform.localScale = Vector3.one;
				obj.transform.localPosition = pos;
				obj.transform.localRotation = Quaternion.identity;
				
				MonPhaiKhauTacTopInfo infoUI = obj.GetComponent<MonPhaiKhauTacTopInfo>();
				// The rank is the index in the full TopMonPhai list, so skipped flagged entries
				// leave gaps: with the flag on index 0, the next row shows rank 2.
				infoUI.Set(info.Name, info.LienMinhName, info.Level, info.DiemHoangBang, i + 1);
				
				pos += dis;
			}
		}
		
		panel.GetComponent<UIDraggablePanel>().ResetPosition();
	}
	
	void OnBackBtnClick()
	{
		Gm.ActiveForm = FormName.LienMinhForm;
	}
}
