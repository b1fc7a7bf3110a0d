/*
 * Drives the main menu bar: each button handler either switches GameManager's active form or sends
 * an HTTP request, and SetActiveForm highlights the matching tab by showing a single mask sprite.
 * Handlers that use gm rely on Start having run first, since that is the only place gm is filled.
 * Around form switches, any open tutorial popup is hidden before the switch and asked for its next
 * step after it. Some entries are gated first, by account level or by a key in the server's
 * LockTinhNang list, and show a MessagePopup instead of proceeding.
 */
using UnityEngine;

public class MenuGroup : MonoBehaviour {

 	GameManager gm;

	public UIDraggablePanel dragPanel;

	public UISprite[] maskList;

	bool isShowDranetec = false;

	string m_urlFanPagePC = "https://www.facebook.com/examplefanpage";
	string m_urlFanPageMobile = "https://m.facebook.com/examplefanpage";

	// Use this for initialization
	void Start () {
		if (gm == null)
		{
			// Finds the manager by scene object name; if no object named GameManager exists this
			// throws and the menu cannot switch forms.
			gm = GameObject.Find("GameManager").GetComponent<GameManager>();
		}
		dragPanel.ResetPosition();	
	}

	// Update is called once per frame
	void Update () {

	}

	/// <summary>
	/// Called with the newly active form; maskList must hold at least eight entries, in the order
	/// of the switch below.
	/// </summary>
	public void SetActiveForm(FormName form)
	{
		//当前
		for (int i = 0; i < maskList.Length; i++)
		{
			NGUITools.SetActive(maskList[i].gameObject, false);
		}

		// Forms not listed in the switch, such as AmKhiForm or LongChauForm, keep index -1, so
		// every mask stays hidden. For example, LuanKiemForm gives index 6 and shows only
		// maskList[6].
		int index = -1;
		switch (form)
		{
			case FormName.HomeForm: index = 0; break;
			case FormName.DanTranForm: index = 1; break;
			case FormName.GiangHoForm: index = 2; break;
			case FormName.LuyenCongForm: index = 3; break;
			case FormName.KyNgoForm: index = 4; break;
			case FormName.CuaHangForm: index = 5; break;
			case FormName.LuanKiemForm: index = 6; break;
			case FormName.LienMinhForm: index = 7; break;
		}

		if (index == -1)
		{
			return;
		}

		NGUITools.SetActive(maskList[index].gameObject, true);
	}

	void OnGiangHoBtnClick()
	{
		if (TutorialPopup.instance != null)
		{
			//关闭指引
			TutorialPopup.instance.Hide();
		}

		// Hide runs before the switch and ShowNextTutorial after it, so the next tutorial step is
		// shown over the new form.
		gm.ActiveForm = FormName.GiangHoForm;

		if (TutorialPopup.instance != null)
		{
			//指引关闭后弹出下一个指引
			TutorialPopup.instance.ShowNextTutorial();
		}
	}

	void OnDanTranBtnClick()
	{
		if (TutorialPopup.instance != null)
		{
			//关闭指引
			TutorialPopup.instance.Hide();
		}
		
		//点击丹田，进入打怪页面
		gm.ActiveForm = FormName.DanTranForm;

		if (TutorialPopup.instance != null)
		{
			//指引关闭后弹出下一个指引
			TutorialPopup.instance.ShowNextTutorial();
		}

		//进来默认是第一个Tab页
		DanTranForm form = (DanTranForm)GameManager.Instance.FormDictionary[FormName.DanTranForm];
		// Runs after the form has been activated, so the tab move applies to the form now on
		// screen; the direct cast throws if the dictionary entry is not a DanTranForm.
		form.DelayMoveToPage(0);
	}

	void OnHomeBtnClick()
	{
		gm.ActiveForm = FormName.HomeForm;

		if (TutorialPopup.instance != null)
		{
			//指引关闭后弹出下一个指引
			TutorialPopup.instance.ShowNextTutorial();
		}
	}

	void OnLuyenCongBtnClick()
	{
		gm.ActiveForm = FormName.LuyenCongForm;
	}

	void OnCuaHangClick()
	{
		if (TutorialPopup.instance != null)
		{
			//关闭指引
			TutorialPopup.instance.Hide();
		}

		gm.ActiveForm = FormName.CuaHangForm;

		if (TutorialPopup.instance != null)
		{
			//指引关闭后弹出下一个指引
			TutorialPopup.instance.ShowNextTutorial();
		}
	}

	void OnLuanKiemClick()
	{
		// The level 5 threshold is written both here and in the message text; change both
		// together.
		if (HTTP.Instance.UserInfo.Data.Account.Level < 5)
		{
			MessagePopup.Create("Môn phái cần đạt cấp " + 5 + " để tham gia Luận kiếm");
			return;
		}

		HTTP.Instance.LuanKiemBang(HTTP.Instance.WaitForLuanKiemBang); 
	}

	void OnLuanKiemLienCumClick()
	{
		// Uses the same pattern as OnLuanKiemClick, with a threshold of 30 that also appears in
		// the message.
		if (HTTP.Instance.UserInfo.Data.Account.Level < 30)
		{
			MessagePopup.Create("Môn phái cần đạt cấp " + 30 + " để tham gia Luận kiếm liên cụm");
			return;
		}

		HTTP.Instance.LuanKiemBangLienCum(HTTP.Instance.WaitForLuanKiemBangLienCum); 
	}

	void OnKyNgoBtnClick()
	{
		gm.ActiveForm = FormName.KyNgoForm;
	}

	void OnLienMinhClick()
	{
		// Features are locked by the server through plain string keys, so the key must match what
		// the server sends.
		if (HTTP.Instance.UserInfo.Data.ServerInfo.LockTinhNang.Contains("lienminh"))
		{
			MessagePopup.Create("Tính năng Liên Minh sẽ được mở trong phiên bản sắp tới");
			return;
		}

		gm.ActiveForm = FormName.LienMinhForm;	
	}
	
	void OnPublisherClick()
	{
	}

    void OnFanPageBtnClick()
    {
		// Opens the mobile fan page address on every platform.
		Application.OpenURL(m_urlFanPageMobile);
    }

    void OnAmKhiBtnClick()
    {
        AmKhiForm AKForm = GameManager.Instance.FormDictionary[FormName.AmKhiForm] as AmKhiForm;
        // Unity's bool conversion skips the switch when the dictionary entry is missing, of
        // another type, or destroyed.
        if (AKForm)
        {
            // Clears any previous selection before activation, so the form always opens with
            // nothing selected.
            AKForm.SelectStyle = AmKhiForm.ESelectStyle.ES_NONE;
            AKForm.IsSelect = false;
            GameManager.Instance.ActiveForm = FormName.AmKhiForm;
        }
    }

	void OnLongChauBtnClick()
	{
		LongChauForm LCForm = GameManager.Instance.FormDictionary[FormName.LongChauForm] as LongChauForm;
		if (LCForm)
		{
			// Follows the same reset-then-activate order as OnAmKhiBtnClick.
			LCForm.SelectStyle = LongChauForm.ESelectStyle.ES_NONE;
			LCForm.IsSelect = false;
			GameManager.Instance.ActiveForm = FormName.LongChauForm;
		}
	}

	void OnLienServerClick()
	{
		if (HTTP.Instance.UserInfo.Data.ServerInfo.LockTinhNang.Contains("lienserver"))
		{
			MessagePopup.Create("Tính năng này tạm thời đang bị khóa");
			return;
		}
		// Not gated by level, only by the lienserver lock key.
		HTTP.Instance.GetGiaiDauInfo(HTTP.Instance.WaitForGetGiaiDauInfo);
	}
}
