/*
 * The main screen: the account header, the line-up row (pressing a hero opens DanTranForm at
 * it), the daily lantern and the unread-mail count. Its buttons are the way to the bag,
 * equipment, heroes, friends, mail, chat, settings, the encyclopedia, qi orbs, needles, mantras
 * and the top-up popups. The first time it shows after login it also shows the login
 * announcements, asks for the news ticker, and starts the guide for a new (level 1) sect that has not done it.
 */
using UnityEngine;

public class HomeForm : BaseForm
{
	public AccountInfoGUI accountInfo;
	public NhanVatSlider nhanVatSlider;
	public UILabel denLongLabel;
	public UILabel mailLabel;

	public override void OnActive()
	{
		base.OnActive();
		SyncWithNetworkData();

		if (LoginMessagePopup.showInHomeForm && LoginMessagePopup.loginMessage != null && LoginMessagePopup.loginMessage.Count > 0)
		{
			LoginMessagePopup.showInHomeForm = false;
			LoginMessagePopup.Create();
		}

		HTTP.Instance.SystemHighLight(HTTP.Instance.WaitForSystemHighLight);

		if (TutorialPopup.instance == null && HTTP.Instance.UserInfo.Data.Account.Level <= 1 && !TutorialPopup.IsDone())
		{
			TutorialPopup.Create();
		}
	}

	public override void OnDeactive()
	{
		base.OnDeactive();
	}

	public void SyncWithNetworkData()
	{
		if (HTTP.Instance.UserInfo.Data == null)
		{
			return;
		}
		accountInfo.SyncWithNetworkData();
		nhanVatSlider.SyncWithNetworkData(HTTP.Instance.UserInfo.Data);

		denLongLabel.text = HTTP.Instance.UserInfo.Data.GiaTriThoiGian.DenLongCount.ToString();

		int unread = HTTP.Instance.UserInfo.Data.Mails.FindAll(e => e.Status == HTTPMail.MAIL_STATUS.None || e.Status == HTTPMail.MAIL_STATUS.Unread).Count;
		mailLabel.text = unread > 0 ? unread.ToString() : string.Empty;
	}

	public void OnChemDenLongSuccess()
	{
		SyncWithNetworkData();
	}

	private void OnChemDenLongClick()
	{
		HTTP.Instance.ChemDenLong(HTTP.Instance.WaitForChemDenLong);
	}

	private void OnVatPhamClick()
	{
		Gm.ActiveForm = FormName.VatPhamTieuThuForm;
	}

	private void OnTrangBiClick()
	{
		Gm.ActiveForm = FormName.TrangBiForm;
	}

	private void OnNhanVatClick()
	{
		Gm.ActiveForm = FormName.NhanVatForm;
	}

	private void OnBanBeClick()
	{
		Gm.ActiveForm = FormName.BanBeForm;
	}

	private void OnMailClick()
	{
		Gm.ActiveForm = FormName.MailForm;
	}

	private void OnTroChuyenClick()
	{
		Gm.ActiveForm = FormName.TroChuyenForm;
	}

	private void OnSettingsClick()
	{
		Gm.ActiveForm = FormName.SettingsForm;
	}

	private void OnVoLamPhoClick()
	{
		Gm.ActiveForm = FormName.VoLamPhoForm;
	}

	private void OnChanKhiClick()
	{
		Gm.ActiveForm = FormName.ChanKhiForm;
	}

	private void OnKimChamClick()
	{
		Gm.ActiveForm = FormName.KimChamForm;
	}

	private void OnKhauQuyetClick()
	{
		Gm.ActiveForm = FormName.KhauQuyetForm;
	}

	private void OnNapScoinClick()
	{
		NapScoinPopup.Create();
	}

	private void OnNapTheClick()
	{
		NapThePopup.Create();
	}
}
