/*
 * Lists accounts the player can invite to drink, one MoiRuouItem row per account, inside a
 * draggable panel. It also shows how many invitations are left out of 8. Create builds a single
 * instance and the rows. SetMoiRuouAid records which account was last invited. UpdateUI then
 * refreshes the counter and only the rows with that account ID.
 */
using System.Collections.Generic;

using UnityEngine;

public class MoiRuouPopup : MonoBehaviour {
	
	public static MoiRuouPopup instance = null;
	
	public GameObject m_itemRoot;
	
	public UILabel m_luotMoiRuou;
	
	/// <summary>
	/// Account ID used by UpdateUI to choose rows; at its default of 0 it matches only a row whose
	/// ID is 0.
	/// </summary>
	private int m_moiRuouAid;

	/// <summary>
	/// Remaining invitations are 8 minus the server count: with MoiRuouCount 3 the label shows 5.
	/// The result is not clamped, so a count above 8 shows a negative number.
	/// </summary>
	private int MAX_LUOT_MOI_RUOU = 8;
	
	List<MoiRuouItem> m_listMoiRuouItem = new List<MoiRuouItem>();
	
	public static void Release()
	{
		if (instance != null)
		{
			UnityEngine.GameObject.Destroy(instance.gameObject);
			instance = null;
		}
	}
	
	private void OnCloseClick()
	{
		Release();
	}
	
	
	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public static void Create(List<AccountUongRuou> listAccount)
	{
		Release();
		
		instance = ((GameObject)GameObject.Instantiate( Resources.Load( "Prefab/GUI/Popup/MoiRuouPopup"))).GetComponent<MoiRuouPopup>();
		instance.transform.parent = GameManager.Instance.popupRoot.transform;
		instance.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		instance.transform.localPosition = new Vector3(0, 0, 160);
		
		instance.CreateUI(listAccount);
	}
	
	public void SetMoiRuouAid(int aid)
	{
		m_moiRuouAid = aid;
	}
	
	public void UpdateUI()
	{
		m_luotMoiRuou.text = "Số lượt mời rượu còn lại: " + (MAX_LUOT_MOI_RUOU - HTTP.Instance.UserInfo.Data.MoiRuou.MoiRuouCount).ToString();
		for (int i = 0; i < m_listMoiRuouItem.Count; i++)
		{
			if (m_listMoiRuouItem[i].GetAid() == m_moiRuouAid)
			{
				m_listMoiRuouItem[i].UpdateLuotUongRuou();
			}
		}
	}
	
	public void CreateUI(List<AccountUongRuou> listAccount)
	{
		MoiRuouItem item;
		float totalHeightDelta = 150;
		m_listMoiRuouItem.Clear();
		
		for (int i = 0; i < listAccount.Count; i++)
		{
			item = ((GameObject)GameObject.Instantiate(Resources.Load("Prefab/GUI/MoiRuouItem"))).GetComponent<MoiRuouItem>();
			item.gameObject.transform.parent = m_itemRoot.transform;
			item.gameObject.transform.localScale = Vector3.one;
			item.gameObject.transform.localRotation = Quaternion.identity;
			// Rows are spaced 150 units apart on local y by list position: row 0 at 0, row 2 at
			// 300.
			item.gameObject.transform.localPosition = new Vector3(0, i * totalHeightDelta, -1);
			
			item.Set(listAccount[i].Aid, listAccount[i].DisplayName, listAccount[i].Level, listAccount[i].NhanRuouCount);
			m_listMoiRuouItem.Add(item);
		}
		
		m_luotMoiRuou.text = "Số lượt mời rượu còn lại: " + (MAX_LUOT_MOI_RUOU - HTTP.Instance.UserInfo.Data.MoiRuou.MoiRuouCount).ToString();
		
		UIDraggablePanel draggPanel = m_itemRoot.GetComponent<UIDraggablePanel>();
		// m_itemRoot must carry a UIDraggablePanel. Resetting after all rows are added returns the
		// scroll view to its start for the new content.
		draggPanel.ResetPosition();
	}
	
}
