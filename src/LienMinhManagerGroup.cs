/*
 * Shows the main alliance screen. SetLienMinhInfo fills the level, name, experience, member count,
 * notice, buff stats and log lists from one HTTPLienMinh object, and UpdateBuffPoints handles the
 * buff part. The button handlers either send HTTP.Instance requests for the alliance ID in the
 * user's data, with each reply handled by the matching WaitFor callback, or reassign
 * lienMinhForm.activeGroup. Setting reset makes the next OnEnable request fresh alliance info,
 * once.
 */
using UnityEngine;

public class LienMinhManagerGroup : MonoBehaviour {
	/// <summary>
	/// Owning form; the click handlers below reassign its activeGroup to the congHien or quayXoSo
	/// group.
	/// </summary>
	public LienMinhForm lienMinhForm;
	public UILabel levelText;
	public UILabel levelTextCH;

	public UILabel nameText;
	public UILabel countText;
	public UILabel expText;
	public UILabel expTextCH;
	public UILabel thongbaoText;
	public UIInput thongBaoInput;

	/// <summary>
	/// Both lists are filled from the same history: lienMinhLogList gets every entry, and
	/// congHienLogList gets only the matching subset.
	/// </summary>
	public LienMinhLogList lienMinhLogList;
	public LienMinhLogList congHienLogList;

	public UILabel currentCongText;
	public UILabel currentMauText;
	public UILabel currentThuText;
	public UILabel currentNoiText;

	public UILabel nextCongText;
	public UILabel nextMauText;
	public UILabel nextThuText;
	public UILabel nextNoiText;

	public UILabel currentBuffCongText;
	public UILabel currentBuffMauText;
	public UILabel currentBuffThuText;
	public UILabel currentBuffNoiText;

	public UILabel nextBuffCongText;
	public UILabel nextBuffMauText;
	public UILabel nextBuffThuText;
	public UILabel nextBuffNoiText;

	public UILabel maxBuffCongText;
	public UILabel maxBuffMauText;
	public UILabel maxBuffThuText;
	public UILabel maxBuffNoiText;

	public UILabel LevelTroLuc;
	public UILabel ExpTroLuc;

	public GameObject GroupBuffThuong;
	public GameObject GroupBuffMax;

	/// <summary>
	/// Consumed by OnEnable: when true, the next enable re-requests alliance info and clears the
	/// flag, so one set gives one request.
	/// </summary>
	public bool reset = false;

	string test = "[{\"content\":\"aaaaaaaaaaaaa\", \"time\" : 310},{\"content\":\"aaaaaaaaaaaaa\", \"time\" : 30},{\"content\":\"aaaaaaaaaaaaa\", \"time\" : 10},{\"content\":\"aaaaaaaaaaaaa\", \"time\" : 10},{\"content\":\"aaaaaaaaaaaaa\", \"time\" : 10},{\"content\":\"aaaaaaaaaaaaa\", \"time\" : 10},{\"content\":\"aaaaaaaaaaaaa\", \"time\" : 10},{\"content\":\"aaaaaaaaaaaaa\", \"time\" : 10},{\"content\":\"aaaaaaaaaaaaa\", \"time\" : 10},{\"content\":\"aaaaaaaaaaaaa\", \"time\" : 10},{\"content\":\"aaaaaaaaaaaaa\", \"time\" : 10}]";

	void Start () {}
	void OnEnable()
	{
		if (reset) {
			RequestLienMinhInfo ();
			reset = false;
		}
	}

	/// <summary>
	/// Asks the server for the alliance whose ID is stored in the user's data; the reply is handled
	/// by HTTP.Instance.WaitForGetInfoLienMinh, not here.
	/// </summary>
	private void RequestLienMinhInfo()
	{
		HTTP.Instance.GetInfoLienMinh (HTTP.Instance.WaitForGetInfoLienMinh, HTTP.Instance.UserInfo.GetLienMinhData().LienMinhID);
	}

	public void SetLienMinhInfo(HTTPLienMinh lienMinhInfo)
	{
		// Null input leaves every label as it was.
		if (lienMinhInfo == null) {
			return;
		}
		// Leadership is checked against the shared HTTP.Instance.lienMinhInfo, not the argument;
		// only the leader gets the notice input's collider enabled.
		bool isChuongMon = HTTP.Instance.UserInfo.AID == HTTP.Instance.lienMinhInfo.MinhChuId;
		thongBaoInput.GetComponent<BoxCollider>().enabled = isChuongMon;

		levelText.text = string.Empty + lienMinhInfo.Level;
		levelTextCH.text = string.Empty + lienMinhInfo.Level;
		nameText.text = string.Empty + lienMinhInfo.DisplayName;
		expText.text = string.Empty + lienMinhInfo.Exp + "/" + lienMinhInfo.ExpMax;
		expTextCH.text = string.Empty + lienMinhInfo.Exp + "/" + lienMinhInfo.ExpMax;
        // Below the configured maximum buff level, progress shows as ExpBuff/ExpBuffMax. At or
        // above it, both labels carry a green MAX tag in NGUI color markup, e.g. LevelBuff 5 with
        // max 5 shows "5 MAX".
        if (lienMinhInfo.LevelBuff < ConfigManager.instance.otherCfg.MaxLevelBuffLienMinh)
        {
            LevelTroLuc.text = lienMinhInfo.LevelBuff.ToString();
            ExpTroLuc.text = lienMinhInfo.ExpBuff + "/" + lienMinhInfo.ExpBuffMax;
        }
        else
        {
            LevelTroLuc.text = lienMinhInfo.LevelBuff.ToString() + " [11ff11]MAX[-]";
            ExpTroLuc.text = "[11ff11]MAX[-]";
        }
		countText.text = string.Empty + lienMinhInfo.MemberNum + "/" + lienMinhInfo.MaxNum;
		string thongbaoStr = lienMinhInfo.ThongBao;
		// A null or empty notice falls back to a fixed placeholder message.
		if (string.IsNullOrEmpty (thongbaoStr)) {
			thongbaoStr = "Không có thông báo nào";
		}
		thongbaoText.text = string.Empty + thongbaoStr;
		UpdateBuffPoints (lienMinhInfo);

		// LichSu holds a bare JSON array; wrapping it lets JSONObject read it by key, e.g.
		// [{...},{...}] becomes {"data":[{...},{...}]}.
		if (!string.IsNullOrEmpty (lienMinhInfo.LichSu)) {
			string lichsustr = lienMinhInfo.LichSu;
			lichsustr = "{\"data\":" + lichsustr + "}";
			JSONObject lichsu = new JSONObject(lichsustr);
			JSONObject[] lichsulist =lichsu.GetJSONArray("data"); 
			System.Collections.Generic.List<JSONObject> loglist = new System.Collections.Generic.List<JSONObject>();
			System.Collections.Generic.List<JSONObject> conghienlist = new System.Collections.Generic.List<JSONObject>();
			// Every entry goes to loglist; entries whose M text contains the phrase also go to
			// conghienlist, so the second list is an ordered subset of the first.
			foreach(JSONObject log in lichsulist){
				if(log.GetString("M").Contains("cống hiến")){
					conghienlist.Add(log);
				}
				loglist.Add(log);
			}
			lienMinhLogList.SetLogData(loglist);
			congHienLogList.SetLogData(conghienlist);
		}else{
			// With no history, both lists are passed null rather than empty lists.
			lienMinhLogList.SetLogData(null);
			congHienLogList.SetLogData(null);
		}

		
	}

	/// <summary>
	/// The plain stat bonuses for current and next level are always written. The buff percentages
	/// use the same LevelBuff limit as SetLienMinhInfo to show either the current/next group or the
	/// max group, never both.
	/// </summary>
	private void UpdateBuffPoints(HTTPLienMinh lienMinhInfo)
	{
        currentCongText.text = string.Empty + lienMinhInfo.CongPlus;
        currentThuText.text = string.Empty + lienMinhInfo.ThuPlus;
        currentMauText.text = string.Empty + lienMinhInfo.MauPlus;
        currentNoiText.text = string.Empty + lienMinhInfo.NoiLucPlus;

        nextCongText.text = string.Empty + lienMinhInfo.CongPlusNextLvl;
        nextThuText.text = string.Empty + lienMinhInfo.ThuPlusNextLvl;
        nextMauText.text = string.Empty + lienMinhInfo.MauPlusNextLvl;
        nextNoiText.text = string.Empty + lienMinhInfo.NoiLucPlusNextLvl;

        if (lienMinhInfo.LevelBuff < ConfigManager.instance.otherCfg.MaxLevelBuffLienMinh)
        {
            GroupBuffThuong.SetActive(true);
            GroupBuffMax.SetActive(false);

            currentBuffCongText.text = lienMinhInfo.CongBuffPlus + "%";
            currentBuffThuText.text = lienMinhInfo.ThuBuffPlus + "%";
            currentBuffMauText.text = lienMinhInfo.MauBuffPlus + "%";
            currentBuffNoiText.text = lienMinhInfo.NoiLucBuffPlus + "%";

            nextBuffCongText.text = lienMinhInfo.CongBuffPlusNextLvl + "%";
            nextBuffThuText.text = lienMinhInfo.ThuBuffPlusNextLvl + "%";
            nextBuffMauText.text = lienMinhInfo.MauBuffPlusNextLvl + "%";
            nextBuffNoiText.text = lienMinhInfo.NoiLucBuffPlusNextLvl + "%";
        }
        else
        {
            // At max there is no next level, so only the current percentages are written, into the
            // max group.
            GroupBuffThuong.SetActive(false);
            GroupBuffMax.SetActive(true);

            maxBuffCongText.text = lienMinhInfo.CongBuffPlus + "%";
            maxBuffThuText.text = lienMinhInfo.ThuBuffPlus + "%";
            maxBuffMauText.text = lienMinhInfo.MauBuffPlus + "%";
            maxBuffNoiText.text = lienMinhInfo.NoiLucBuffPlus + "%";
        }
		
	}

	public void OnSubmit()
	{
		// Empty input shows a popup and sends nothing; otherwise the notice is posted for the
		// user's alliance, and the reply goes to WaitForSetThongBaoLienMinh.
		if (thongBaoInput.text.Length == 0) {
			MessagePopup.Create("Cần nhập nội dung thông báo");
			return;
		}
		int lienminhID = HTTP.Instance.UserInfo.GetLienMinhData ().LienMinhID;
		HTTP.Instance.SetThongBaoLienMinh(new HTTP.OnRequest(HTTP.Instance.WaitForSetThongBaoLienMinh), lienminhID, thongBaoInput.text);
	}

	public void OnThanhVienClick()
	{
		int lienminhID = HTTP.Instance.UserInfo.GetLienMinhData ().LienMinhID;
		HTTP.Instance.GetThanhVienLienMinh(new HTTP.OnRequest(HTTP.Instance.WaitForGetThanhVienLienMinh), lienminhID);
	}

	public void OnQuanLyClick()
	{
		int lienminhID = HTTP.Instance.UserInfo.GetLienMinhData ().LienMinhID;
		HTTP.Instance.GetDanhSachXinGiaNhapLienMinh(new HTTP.OnRequest(HTTP.Instance.WaitForGetDanhSachXinGiaNhapLienMinh), lienminhID);
	}

	public void OnChatClick()
	{
		TroChuyenForm chatForm = (TroChuyenForm) GameManager.Instance.FormDictionary [FormName.TroChuyenForm];
		// chatType is set before the form is activated, so the form already has the alliance chat
		// type when it becomes active.
		chatForm.chatType = ChatType.LienMinh;
		GameManager.Instance.ActiveForm = FormName.TroChuyenForm;

	}

	public void OnXepHangClick()
	{
		// FindLienMinh is called with an empty search string and the ranking callback.
		HTTP.Instance.FindLienMinh(new HTTP.OnRequest(HTTP.Instance.WaitForGetBangXepHangLienMinh), string.Empty);
	}

	public void OnCongHienClick()
	{
		lienMinhForm.activeGroup = lienMinhForm.congHienGroup;
	}

	public void OnQuayXoSoClick()
	{
		lienMinhForm.activeGroup = lienMinhForm.quayXoSoGroup;
		// SendMessage calls a method named SetupGUI on every component of that group's GameObject,
		// such as QuayXoSoGroup.SetupGUI, which refreshes its cost and item labels.
		lienMinhForm.quayXoSoGroup.SendMessage("SetupGUI");
	}

	public void OnHoangBangClick()
	{
		// There are two gates: the user's alliance data must hold an Aid equal to the user's AID,
		// then the alliance level must be at least 3. Level 2 shows a popup, while level 3 opens
		// KhauTacForm.
		if(HTTP.Instance.UserInfo.Data.LienMinh.Aid ==  HTTP.Instance.UserInfo.AID)
		{
			if(HTTP.Instance.lienMinhInfo.Level < 3)
			{
				MessagePopup.Create(string.Format("Liên minh phải đạt cấp độ {0} mới được tham gia Hoàng Bảng", 3));
			}else{

				GameManager.Instance.ActiveForm = FormName.KhauTacForm;
			}
		
		}else{
			MessagePopup.Create("Cần gia nhập liên minh để tham gia Hoàng Bảng");
		}
	}
}
