/*
 * Shows one mail entry as a list row. Set takes an HTTPMail, hides every action button and writes
 * a relative age into date. It then parses mail.Content as JSON into the content class that
 * matches mail.Type, fills content with localized text and turns on at most one button. The parsed
 * content is kept in fields so the click handlers can send requests later. OnSuDungClick and the
 * two friend handlers therefore rely on Set having run first with a mail of the matching type, and
 * every request goes through HTTP.Instance with its WaitFor callback.
 */
using System;
using System.Text;
using LitJson;

using UnityEngine;
using System.IO;

public class MailItem : MonoBehaviour
{
	public UILabel content;
	public UILabel date;
	public GameObject luantKiemBtn;
	public GameObject tanChuongBtn;
	public GameObject phanThuongBtn;
	public GameObject friendBtn;
	public GameObject nhanTinBtn;
	
	/// <summary>
	/// The mail last passed to Set; the click handlers branch on its Type and send its Id.
	/// </summary>
	private HTTPMail mailData;
	/// <summary>
	/// Parsed content of the current mail. Set refreshes only the field for the current type, so
	/// the others may still hold data from an earlier mail.
	/// </summary>
	private HTTPMailTinNhanContent tinNhanData;
	private HTTPMailAnHanhLuanKiemContent luanKiemData;
	private HTTPMailBiDoatTanChuongContent tanchuongData;
	private HTTPMailQuaTangContent quaTangData;
	private HTTPMailInviteFriendContent inviteFriendData;

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	public void Set(HTTPMail mail)
	{
		// All buttons are hidden first so that a reused row keeps none left over from the previous
		// mail; each type branch below then turns on its own.
		mailData = mail;

        // luan kiem btn
        NGUITools.SetActive(luantKiemBtn, false);
        // tan chuong btn
        NGUITools.SetActive(tanChuongBtn, false);
        // phan thuong btn
        NGUITools.SetActive(phanThuongBtn, false);
        // friend btn
        NGUITools.SetActive(friendBtn, false);
        //nhan tin
        NGUITools.SetActive(nhanTinBtn, false);
		
		// GetTimeRemoveMail is subtracted from the removal time, so removedTime is RemoveTime
		// moved back by that span. The age is measured from it to the server's clock, not the
		// device's.
		DateTime removedTime = mail.RemoveTime - ConfigManager.GetTimeRemoveMail();
		DateTime now = HTTP.Instance.UserInfo.GetServerTimeNow();
		TimeSpan timeSpan = now - removedTime;
		
		// day is TotalDays truncated and hour is only the hour part of the span (0-23). So 1 day 5
		// h 30 min gives day 1, hour 5 and the first format, while 40 minutes gives 0 and 0 and
		// the fixed text. A negative span also falls to the fixed text, since day is then 0 or
		// less and hour not above 0.
		int day = (int)timeSpan.TotalDays;
		int hour = timeSpan.Hours;
		
		string origin_Mail_Time = string.Empty;
		
		if (day > 0)
			origin_Mail_Time = string.Format("{0} ngày {1} giờ trước",day,hour);
		else if (hour > 0)
			origin_Mail_Time = string.Format("{0} giờ trước",hour);
		else
			origin_Mail_Time = "Vài phút trước";
		
		date.text = origin_Mail_Time;

		if (mail.Type == HTTPMail.MAIL_TYPE.TinNhan)
		{
			// Chat mail keeps its parsed content because OnSuDungClick opens NhanTinPopup with its
			// Id and Ten.
			tinNhanData = JsonMapper.ToObject<HTTPMailTinNhanContent>(mail.Content);
            NGUITools.SetActive(nhanTinBtn, true);
			content.text = string.Format(Localization.instance.Get("TinNhanMail"), tinNhanData.Ten, tinNhanData.Nd);
		}
        else if (mail.Type == HTTPMail.MAIL_TYPE.TinNhanHeThong)
        {
            // System message uses the same content class, but only Nd is shown and no button is
            // enabled.
            tinNhanData = JsonMapper.ToObject<HTTPMailTinNhanContent>(mail.Content);
            content.text = string.Format(Localization.instance.Get("HeThongMail"), tinNhanData.Nd);
        }
		else if (mail.Type == HTTPMail.MAIL_TYPE.AnHanhLuanKiem || mail.Type == HTTPMail.MAIL_TYPE.AnHanhLuanKiemLienCum)
		{
			// Both variants show the same text and button; OnSuDungClick is where they split into
			// separate requests.
			luanKiemData = JsonMapper.ToObject<HTTPMailAnHanhLuanKiemContent>(mail.Content);

			content.text = string.Format(Localization.instance.Get("AnHanhLuanKiemMail"), luanKiemData.Name, luanKiemData.Vitri);
			NGUITools.SetActive(luantKiemBtn, true);
		}
		else if (mail.Type == HTTPMail.MAIL_TYPE.BiDoatTanChuong)
		{
			tanchuongData = JsonMapper.ToObject<HTTPMailBiDoatTanChuongContent>(mail.Content);
			// Code is shown as it is unless voCongCfgs has an entry for it, in which case that
			// entry's display name replaces it.
			string tenHienThi = tanchuongData.Code;
			if (ConfigManager.instance.voCongCfgs.ContainsKey(tenHienThi))
				tenHienThi = ConfigManager.instance.voCongCfgs[tenHienThi].TenHienThi;
			content.text = string.Format(Localization.instance.Get("BiDoatTanChuongMail"), tanchuongData.Name, tenHienThi);
			
			// A mail with Empty status keeps its button hidden; invite and gift mail follow the
			// same rule.
			if (mail.Status != HTTPMail.MAIL_STATUS.Empty)
				NGUITools.SetActive(tanChuongBtn, true);
			else
				NGUITools.SetActive(tanChuongBtn, false);
		}
        else if (mail.Type == HTTPMail.MAIL_TYPE.InviteFriend)
		{
			inviteFriendData = JsonMapper.ToObject<HTTPMailInviteFriendContent>(mail.Content);
			content.text = string.Format(Localization.instance.Get("InviteFriendMail"), inviteFriendData.Ten);
			if (mail.Status != HTTPMail.MAIL_STATUS.Empty)
				NGUITools.SetActive(friendBtn, true);
			else
				NGUITools.SetActive(friendBtn, false);
		}
        else if (mail.Type == HTTPMail.MAIL_TYPE.ConfirmedFriend)
        {
            // Only text is shown, so this content is kept in a local and not in a field; no
            // handler reads it.
            HTTPMailConfirmedFriendContent data = JsonMapper.ToObject<HTTPMailConfirmedFriendContent>(mail.Content);

            content.text = string.Format(Localization.instance.Get("ConfirmedFriendMail"), data.Ten);
        }
		else if (mail.Type == HTTPMail.MAIL_TYPE.QuaTang)
		{
			quaTangData = JsonMapper.ToObject<HTTPMailQuaTangContent>(mail.Content);

			// Text is Msg, then " : ", then one part per reward joined with ", ". For example, Msg
			// "X" with a BAC reward and a VO_CONG reward gives "X : <PhanThuongBacDesc with
			// Count>, <voCong TenHienThi>".
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.Append(quaTangData.Msg);
			
			stringBuilder.Append(" : ");
			
			bool first = true;
			foreach (HTTPDanhSachPhanThuongResponse.PhanThuong pt in quaTangData.ListPT)
			{
				if (first)
					first = false;
				else
					stringBuilder.Append(", ");
				
				// Reward names come from ConfigManager dictionaries indexed directly, so pt.Name
				// must be a key in the dictionary for its type. BAC, VANG and
				// CAO_NHAN_CHI_DIEM_SINGLE use only pt.Count.
				switch (pt.Loai)
				{
				case HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.BAC:
					stringBuilder.AppendFormat(Localization.instance.Get("PhanThuongBacDesc"), pt.Count);
					break;
				case HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.VANG:
					stringBuilder.AppendFormat(Localization.instance.Get("PhanThuongVangDesc"), pt.Count);
					break;
				case HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.TRANG_BI:
					stringBuilder.Append(ConfigManager.instance.trangBiCfgs[pt.Name].TenHienThi);
					break;
				case HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.VO_CONG:
					stringBuilder.Append(ConfigManager.instance.voCongCfgs[pt.Name].TenHienThi);
					break;
				case HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.VAT_PHAM_TIEU_THU:
					stringBuilder.AppendFormat("{0} x {1}", ConfigManager.instance.vatPhamTieuThuCfgs[pt.Name].TenHienThi, pt.Count);
					break;
				case HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.ORB:
					stringBuilder.AppendFormat(Localization.instance.Get("PhanThuongChanKhiDesc"),
						ConfigManager.instance.chanKhiCfgs[pt.Name].TenHienThi);
					break;
				case HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.HON_NHAN_VAT:
					stringBuilder.AppendFormat(Localization.instance.Get("PhanThuongTanHonDesc"),
						ConfigManager.instance.nhanVatCfgs[pt.Name].TenHienThi, pt.Count);
					break;
				case HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.CAO_NHAN_CHI_DIEM_SINGLE:
					stringBuilder.AppendFormat("Đệ nhất kiếm chỉ điểm x {0}", pt.Count);
					break;
				case HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.KIM_CHAM:
					stringBuilder.Append(ConfigManager.instance.kimChamCfgs[pt.Name].TenHienThi);
					break;
				case HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.LONG_CHAU:
					stringBuilder.Append(ConfigManager.instance.longChauCfgs.DLongChau[pt.Name].TenHienThi);
					break;
				case HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.AM_KHI:
					stringBuilder.Append(ConfigManager.instance.otherCfg.AmKhiCfg.DAmKhi[pt.Name].TenHienThi);
					break;
				}
			}
			
			if (mail.Status != HTTPMail.MAIL_STATUS.Empty)
				NGUITools.SetActive(phanThuongBtn, true);
			else
				NGUITools.SetActive(phanThuongBtn, false);
			content.text = stringBuilder.ToString();
		}
	}

    /// <summary>
    /// Acts on the current mail according to its type; types with no branch here, such as system or
    /// confirmed-friend mail, do nothing on click.
    /// </summary>
    public void OnSuDungClick()
    {
        if (mailData.Type == HTTPMail.MAIL_TYPE.AnHanhLuanKiem)
            HTTP.Instance.LuanKiemBang(HTTP.Instance.WaitForLuanKiemBang);
        else if (mailData.Type == HTTPMail.MAIL_TYPE.AnHanhLuanKiemLienCum)
            HTTP.Instance.LuanKiemBangLienCum(HTTP.Instance.WaitForLuanKiemBangLienCum);
        else if (mailData.Type == HTTPMail.MAIL_TYPE.BiDoatTanChuong)
        {
        	// This mail is only used when CheckLuotTD passes; otherwise the click has no effect.
        	if (HTTP.Instance.UserInfo.CheckLuotTD())
				HTTP.Instance.UseBiDoatTanChuongMail(HTTP.Instance.WaitForUseBiDoatTanChuongMail, mailData.Id);
        }
        else if (mailData.Type == HTTPMail.MAIL_TYPE.QuaTang)
        {
            // After the gift request is sent, the tutorial popup, if an instance exists, advances
            // one step.
            HTTP.Instance.UseQuaTangMail(HTTP.Instance.WaitForUseQuaTangMail, mailData.Id);
            
            if (TutorialPopup.instance != null)
		        TutorialPopup.instance.ShowNextTutorial();
        }
        else if (mailData.Type == HTTPMail.MAIL_TYPE.TinNhan)
        {
            // tinNhanData must come from a TinNhan mail set earlier; a system message also fills
            // it but never reaches this branch.
            NhanTinPopup.Create(tinNhanData.Id,tinNhanData.Ten);
        }
    }
    /// <summary>
    /// Both friend handlers send XacNhanBanBe with the inviter's Id from inviteFriendData and the
    /// mail Id. They differ only in the final accept flag, which is false here.
    /// </summary>
    private void OnNotAcceptFriend()
    {
        HTTP.Instance.XacNhanBanBe(HTTP.Instance.WaitForXacNhanBanBe,
            inviteFriendData.Id,mailData.Id,false);
    }

    private void OnAcceptFriend()
    {
        HTTP.Instance.XacNhanBanBe(HTTP.Instance.WaitForXacNhanBanBe,
            inviteFriendData.Id,mailData.Id,true);
    }
}
