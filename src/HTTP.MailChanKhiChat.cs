/*
 * Sends lobby requests and applies their replies for character training, mail, chan khi and orb
 * upgrades, display names, chat, system highlights and event purchases. Most actions pair a sender
 * with a WaitFor coroutine. The sender stamps a request with UserInfo.AID and AccessToken,
 * serializes it with LitJson, appends an endpoint to LobbyURL and passes it to SendRequest with a
 * callback and a show-loading flag. The coroutine waits on the WWW, AES-decrypts the body, maps it
 * to a response type and takes one of four exits: success, server error code, unreadable result or
 * network error. Replies update the shared UserInfo data, ChatList and SystemHighLightList, and
 * refresh forms taken from the form dictionary.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using System;
using System.Collections.Generic;
using System.Linq;

public partial class HTTP : MonoBehaviour
{
	#region BoiDuongNhanVat
	/// <summary>
	/// On an OK reply, merges response.UpdateInfo into UserInfo and passes the whole response to
	/// BoiDuongForm.SetEndGUI before reporting success. The three failure exits are the same as in
	/// every handler here.
	/// </summary>
	public IEnumerator WaitForStartBoiDuongNhanVat(WWW www)
	{
		// The request code tells the shared OnRequestSuccess and OnRequestFail* callbacks which
		// action finished.
		HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.START_BOI_DUONG_NV;
		yield return www;

		// A null error means only that the transport worked; the body is still encrypted.
		if (www.error == null)
		{
			string json = aes.Decrypt(www.text);

			// A null mapping result is sent to OnRequestFailByCantReadResult rather than treated
			// as a server error.
			HTTPStartBoiDuongNVResponse response = JsonMapper.ToObject<HTTPStartBoiDuongNVResponse>(json);
			if (response != null) {
				if (response.ErrorCode == HTTP_ERROR_CODE.OK) {
					// UserInfo is updated before the form is told, so anything the form reads from
					// UserInfo is already current.
					UserInfo.UpdateData(response.UpdateInfo);

					// This is a direct cast, so an entry that is not a BoiDuongForm throws
					// InvalidCastException.
					BoiDuongForm form = (BoiDuongForm)GameManager.Instance.FormDictionary[FormName.BoiDuongForm];
					form.SetEndGUI(response);
					OnRequestSuccess(request_code);
				}
				else {
					OnRequestFailByServerResult(request_code, response.ErrorCode, response.ErrorMsg);
				}
			}
			else {
				OnRequestFailByCantReadResult(request_code, www);
			}
		}
		else {
			OnRequestFailByNetwork(request_code, www);
		}
	}
	/// <summary>
	/// Sends the id of the character whose training ends; the final true argument shows the loading
	/// indicator.
	/// </summary>
	public void EndBoiDuongNhanVat(OnRequest waitFunc, int nhanVatID) {
		HTTPEndBoiDuongNVRequest endBoiDuongNVRequest = new HTTPEndBoiDuongNVRequest();
		endBoiDuongNVRequest.Aid = UserInfo.AID;
		endBoiDuongNVRequest.Token = UserInfo.AccessToken;
		endBoiDuongNVRequest.NhanVat = nhanVatID;

		string requestJson = JsonMapper.ToJson(endBoiDuongNVRequest);
		string url = LobbyURL + "/EndBoiDuongNhanVat";
		SendRequest(url, requestJson, waitFunc, true);
	}

	/// <summary>
	/// The end-training reply is a full user-info response, so it is passed whole to
	/// UserInfo.UpdateData rather than through a sub-object.
	/// </summary>
	public IEnumerator WaitForEndBoiDuongNhanVat(WWW www)
	{
		HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.END_BOI_DUONG_NV;
		yield return www;

		if (www.error == null)
		{
			string json = aes.Decrypt(www.text);

			HTTPGetUserInfoResponse response = JsonMapper.ToObject<HTTPGetUserInfoResponse>(json);
			if (response != null) {
				if (response.ErrorCode == HTTP_ERROR_CODE.OK) {
					UserInfo.UpdateData(response);
					// Forces the training form active after the data merge, so it is shown against
					// the new state.
					GameManager.Instance.ForceActiveForm(FormName.BoiDuongForm);
					OnRequestSuccess(request_code);
				}
				else {
					OnRequestFailByServerResult(request_code, response.ErrorCode, response.ErrorMsg);
				}
			}
			else {
				OnRequestFailByCantReadResult(request_code, www);
			}
		}
		else {
			OnRequestFailByNetwork(request_code, www);
		}
	}
	#endregion
	#region Mail
	/// <summary>
	/// Passes false so no loading indicator is shown. Local mail statuses change only after the
	/// server answers OK.
	/// </summary>
	public void ReadAllMail(OnRequest waitFunc) {
		HTTPReadAllMailRequest request = new HTTPReadAllMailRequest();
		request.Aid = UserInfo.AID;
		request.Token = UserInfo.AccessToken;

		string requestJson = JsonMapper.ToJson(request);
		string url = LobbyURL + "/ReadAllMail";
		SendRequest(url, requestJson, waitFunc, false);
	}
	public IEnumerator WaitForReadAllMail(WWW www)
	{
		HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.READ_ALL_MAIL;
		yield return www;

		if (www.error == null)
		{
			string json = aes.Decrypt(www.text);

			HTTPGetUserInfoResponse response = JsonMapper.ToObject<HTTPGetUserInfoResponse>(json);
			if (response != null) {
				if (response.ErrorCode == HTTP_ERROR_CODE.OK) {
					// Success is reported before the local loop runs. The reply body is not merged
					// into UserInfo; only mails still in None become Read, and Empty or other
					// statuses stay as they are.
					OnRequestSuccess(request_code);
					foreach (HTTPMail mail in UserInfo.Data.Mails) {
						if (mail.Status == HTTPMail.MAIL_STATUS.None) {
							mail.Status = HTTPMail.MAIL_STATUS.Read;
						}
					}
				}
				else {
					OnRequestFailByServerResult(request_code, response.ErrorCode, response.ErrorMsg);
				}
			}
			else {
				OnRequestFailByCantReadResult(request_code, www);
			}
		}
		else {
			OnRequestFailByNetwork(request_code, www);
		}
	}

	/// <summary>
	/// Claims a BiDoatTanChuong mail by id. The reply handler may chain a second request.
	/// </summary>
	public void UseBiDoatTanChuongMail(OnRequest waitFunc, int _mailID) {
		HTTPUseMailRequest request = new HTTPUseMailRequest();
		request.Aid = UserInfo.AID;
		request.Token = UserInfo.AccessToken;
		request.MailID = _mailID;

		string requestJson = JsonMapper.ToJson(request);
		string url = LobbyURL + "/UseBiDoatTanChuongMail";
		SendRequest(url, requestJson, waitFunc, true);
	}

	public IEnumerator WaitForUseBiDoatTanChuongMail(WWW www)
	{
		HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.USE_BI_DOAT_TAN_CHUONG_MAIL;
		yield return www;

		if (www.error == null)
		{
			string json = aes.Decrypt(www.text);

			HTTPDoatLaiTanChuongMailResponse response = JsonMapper.ToObject<HTTPDoatLaiTanChuongMailResponse>(json);
			if (response != null) {
				if (response.ErrorCode == HTTP_ERROR_CODE.OK) {
					// The mail form is forced active before the local mail status is changed
					// below.
					GameManager.Instance.ForceActiveForm(FormName.MailForm);
					// The mail is looked up by the id the server echoes back, not by the id that
					// was sent. If no mail matches, nothing local changes and no follow-up is
					// sent.
					HTTPMail mail = UserInfo.Data.Mails.Find(e=>{return e.Id == response.MailID;});
					if (mail != null) {
						// Empty marks the mail as used in the local list.
						mail.Status = HTTPMail.MAIL_STATUS.Empty;
					}
					// Only BiDoatTanChuong mails carry content that parses as
					// HTTPMailBiDoatTanChuongContent. Its Code and Id start a TranhDoatTanChuong
					// request with 0 as the last argument, handled by WaitForTranhDoatTanChuong.
					if (mail != null && mail.Type == HTTPMail.MAIL_TYPE.BiDoatTanChuong) {
						HTTPMailBiDoatTanChuongContent tanchuongData = JsonMapper.ToObject<HTTPMailBiDoatTanChuongContent>(mail.Content);
						TranhDoatTanChuong(
							new OnRequest(HTTP.Instance.WaitForTranhDoatTanChuong), 
							tanchuongData.Code, 
							tanchuongData.Id, 
							0);
					}
					// Success for this code is reported after the follow-up request has been
					// dispatched.
					OnRequestSuccess(request_code);
				}
				else {
					OnRequestFailByServerResult(request_code, response.ErrorCode, response.ErrorMsg);
				}
			}
			else {
				OnRequestFailByCantReadResult(request_code, www);
			}
		}
		else {
			OnRequestFailByNetwork(request_code, www);
		}
	}

	/// <summary>
	/// Claims a gift mail by id; the reply carries the rewards given.
	/// </summary>
	public void UseQuaTangMail(OnRequest waitFunc, int _mailID) {
		HTTPUseMailRequest request = new HTTPUseMailRequest();
		request.Aid = UserInfo.AID;
		request.Token = UserInfo.AccessToken;
		request.MailID = _mailID;

		string requestJson = JsonMapper.ToJson(request);
		string url = LobbyURL + "/UseQuaTangMail";
		SendRequest(url, requestJson, waitFunc, true);
	}

	public IEnumerator WaitForUseQuaTangMail(WWW www)
	{
		HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.USE_QUA_TANG_MAIL;
		yield return www;

		if (www.error == null)
		{
			string json = aes.Decrypt(www.text);
			// Logs the decrypted JSON before it is parsed.
			Debug.Log("Start WaitForUseQuaTangMail : " + json);
			HTTPDanhSachPhanThuongResponse response = JsonMapper.ToObject<HTTPDanhSachPhanThuongResponse>(json);
			if (response != null) {
				if (response.ErrorCode == HTTP_ERROR_CODE.OK) {

					// The reward reply nests the user data in UpdateUserInfo, which is merged
					// first so the mail form sync and popup see the new inventory.
					UserInfo.UpdateData(response.UpdateUserInfo);

					MailForm form = (MailForm)GameMg.FormDictionary[FormName.MailForm];
					// Rebuilds the mail list from network data, passing false to
					// SyncWithNetworkData.
					form.SyncWithNetworkData(false);
					// Shows the reward list under localized title and description keys.
					DanhSachPhanThuongPopup.Create(
						Localization.instance.Get("NhanQuaTangMailSuccessLabel"), 
						Localization.instance.Get("NhanQuaTangMailSuccessDesc"),
						response);

					OnRequestSuccess(request_code);
					Debug.Log("End WaitForUseQuaTangMail");
				}
				else {
					OnRequestFailByServerResult(request_code, response.ErrorCode, response.ErrorMsg);
				}
			}
			else {
				OnRequestFailByCantReadResult(request_code, www);
			}
		}
		else {
			OnRequestFailByNetwork(request_code, www);
		}
	}
	#endregion
	#region Chan Khi
	/// <summary>
	/// The training type is the only payload beyond the credentials.
	/// </summary>
	public void LuyenChanKhi(OnRequest waitFunc, HTTPLuyenChanKhiRequest.LuyenChanKhiType type) {
		HTTPLuyenChanKhiRequest request = new HTTPLuyenChanKhiRequest();
		request.Aid = UserInfo.AID;
		request.Token = UserInfo.AccessToken;
		request.LuyenType = type;

		string requestJson = JsonMapper.ToJson(request);
		string url = LobbyURL + "/LuyenChanKhi";
		SendRequest(url, requestJson, waitFunc, true);
	}
	public IEnumerator WaitForLuyenChanKhi(WWW www)
	{
		HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.LUYEN_CHAN_KHI;
		yield return www;

		if (www.error == null)
		{
			string json = aes.Decrypt(www.text);

			HTTPLuyenChanKhiResponse response = JsonMapper.ToObject<HTTPLuyenChanKhiResponse>(json);
			if (response != null) {
				if (response.ErrorCode == HTTP_ERROR_CODE.OK) {

					// Merges UpdateInfo before OnLuyenKhiSuccess receives the full response.
					UserInfo.UpdateData(response.UpdateInfo);

					ChanKhiForm form = (ChanKhiForm)GameMg.FormDictionary[FormName.ChanKhiForm];
					form.OnLuyenKhiSuccess(response);
					OnRequestSuccess(request_code);
				}
				else {
					OnRequestFailByServerResult(request_code, response.ErrorCode, response.ErrorMsg);
				}
			}
			else {
				OnRequestFailByCantReadResult(request_code, www);
			}
		}
		else {
			OnRequestFailByNetwork(request_code, www);
		}
	}
	/// <summary>
	/// Sends the chan khi name together with the chan nguyen id to exchange.
	/// </summary>
	public void DoiChanNguyen(OnRequest waitFunc, string name, int chanNguyenID) {
		HTTPDoiChanNguyenRequest request = new HTTPDoiChanNguyenRequest();
		request.Aid = UserInfo.AID;
		request.Token = UserInfo.AccessToken;
		request.ChanKhiName = name;
		request.ChanNguyenID = chanNguyenID;

		string requestJson = JsonMapper.ToJson(request);
		string url = LobbyURL + "/DoiChanNguyen";
		SendRequest(url, requestJson, waitFunc, true);
	}
	public IEnumerator WaitForDoiChanNguyen(WWW www)
	{
		HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.DOI_CHAN_NGUYEN;
		yield return www;

		if (www.error == null)
		{
			string json = aes.Decrypt(www.text);

			HTTPGetUserInfoResponse response = JsonMapper.ToObject<HTTPGetUserInfoResponse>(json);
			if (response != null) {
				if (response.ErrorCode == HTTP_ERROR_CODE.OK) {

					// Merges the full user-info reply, notifies the chan khi form, then shows a
					// fixed success message.
					UserInfo.UpdateData(response);
					ChanKhiForm form = (ChanKhiForm)GameMg.FormDictionary[FormName.ChanKhiForm];
					form.OnDoiChanNguyenSuccess();
					MessagePopup.Create("Luyện thành công");
					OnRequestSuccess(request_code);
				}
				else {
					OnRequestFailByServerResult(request_code, response.ErrorCode, response.ErrorMsg);
				}
			}
			else {
				OnRequestFailByCantReadResult(request_code, www);
			}
		}
		else {
			OnRequestFailByNetwork(request_code, www);
		}
	}

	/// <summary>
	/// The list of items to consume is assigned as given, with no check for null or empty; the
	/// server decides whether it is valid.
	/// </summary>
	public void TangCapChanKhi(OnRequest waitFunc, int targetID, List<int> listSuDung) {
		HTTPTangCapChanKhiRequest request = new HTTPTangCapChanKhiRequest();
		request.Aid = UserInfo.AID;
		request.Token = UserInfo.AccessToken;
		request.TargetID = targetID;
		request.suDungList = listSuDung;

		string requestJson = JsonMapper.ToJson(request);
		string url = LobbyURL + "/TangCapChanKhi";
		SendRequest(url, requestJson, waitFunc, true);
	}
	/// <summary>
	/// On success the upgrade form is forced active, so it is shown from the merged data.
	/// </summary>
	public IEnumerator WaitForTangCapChanKhi(WWW www)
	{
		HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.TANG_CAP_CHAN_KHI;
		yield return www;

		if (www.error == null)
		{
			string json = aes.Decrypt(www.text);

			HTTPGetUserInfoResponse response = JsonMapper.ToObject<HTTPGetUserInfoResponse>(json);
			if (response != null) {
				if (response.ErrorCode == HTTP_ERROR_CODE.OK) {
					UserInfo.UpdateData(response);
					GameMg.ForceActiveForm(FormName.NangCapChanKhiForm);
					OnRequestSuccess(request_code);
				}
				else {
					OnRequestFailByServerResult(request_code, response.ErrorCode, response.ErrorMsg);
				}
			}
			else {
				OnRequestFailByCantReadResult(request_code, www);
			}
		}
		else {
			OnRequestFailByNetwork(request_code, www);
		}
	}

	/// <summary>
	/// Posts to the EquipOrb endpoint with target character, new orb id and slot.
	/// </summary>
	public void EquipChanKhi(OnRequest waitFunc, int nhanVatID, int newOrbID, int slot) {
		HTTPEquipOrbRequest request = new HTTPEquipOrbRequest();
		request.Aid = UserInfo.AID;
		request.Token = UserInfo.AccessToken;
		request.TargetNhanVatID = nhanVatID;
		request.NewOrbID = newOrbID;
		request.Slot = slot;

		string requestJson = JsonMapper.ToJson(request);
		string url = LobbyURL + "/EquipOrb";
		SendRequest(url, requestJson, waitFunc, true);
	}
	public IEnumerator WaitForEquipChanKhi(WWW www)
	{
		HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.EQUIP_CHAN_KHI;
		yield return www;

		if (www.error == null)
		{
			string json = aes.Decrypt(www.text);

			HTTPGetUserInfoResponse response = JsonMapper.ToObject<HTTPGetUserInfoResponse>(json);
			if (response != null) {
				if (response.ErrorCode == HTTP_ERROR_CODE.OK) {
					UserInfo.UpdateData(response);
					// After equipping, DanTranForm is the form forced active, not a chan khi form.
					GameMg.ForceActiveForm(FormName.DanTranForm);
					OnRequestSuccess(request_code);
				}
				else {
					OnRequestFailByServerResult(request_code, response.ErrorCode, response.ErrorMsg);
				}
			}
			else {
				OnRequestFailByCantReadResult(request_code, www);
			}
		}
		else {
			OnRequestFailByNetwork(request_code, www);
		}
	}

	/// <summary>
	/// The caller builds the request; this method only adds credentials, so the caller's object is
	/// changed in place.
	/// </summary>
	public void RequestOrbEpPham(HTTPOrbEpChiSoRequest request, OnRequest waitFunc) {
		request.Aid = UserInfo.AID;
		request.Token = UserInfo.AccessToken;

		string requestJson = JsonMapper.ToJson(request);

		string url = LobbyURL + "/OrbEpPham";
		SendRequest(url, requestJson, waitFunc, true);
	}
	public IEnumerator WaitForOrbEpPham(WWW www)
	{
		HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.ORB_EP_PHAM;
		yield return www;

		if (www.error == null)
		{
			string json = aes.Decrypt(www.text);

			HTTPOrbEpChiSoResponse response = JsonMapper.ToObject<HTTPOrbEpChiSoResponse>(json);
			if (response != null) {
				if (response.ErrorCode == HTTP_ERROR_CODE.OK) {
					// Merges UpdateUserInfo before the form handles the result.
					UserInfo.UpdateData(response.UpdateUserInfo);

					// Switches to the enchant form only when another form is active.
					if (GameMg.ActiveForm != FormName.OrbEpPhamForm) {
						GameMg.ActiveForm = FormName.OrbEpPhamForm;
					}

					// The as-cast yields null when the entry is not an OrbEpPhamForm; HandleEpPham
					// is then skipped, but success is still reported.
					OrbEpPhamForm epForm = (GameMg.FormDictionary[FormName.OrbEpPhamForm] as OrbEpPhamForm);
					if (epForm != null) {
						epForm.HandleEpPham(response);
					}
					OnRequestSuccess(request_code);
				}
				else {
					OnRequestFailByServerResult(request_code, response.ErrorCode, response.ErrorMsg);
				}
			}
			else {
				OnRequestFailByCantReadResult(request_code, www);
			}
		}
		else {
			OnRequestFailByNetwork(request_code, www);
		}
	}
	#endregion

	/// <summary>
	/// Validates on the client and returns after a popup without sending anything. Lengths 3 to 20
	/// inclusive pass, so "abc" is accepted and "ab" is rejected. new_name must not be null.
	/// </summary>
	public void SetDisplayName(OnRequest waitFunc, string new_name, int lenhBaiID) {
		if (new_name.Length < 3 || new_name.Length > 20) {
			MessagePopup.Create("Tên môn phái phải từ 4->20 ký tự");
			return;
		}
		// Names with quotes, square brackets or curly braces are refused; every other character is
		// left to the server.
		if (new_name.Contains("\'") || new_name.Contains("\"") ||
				new_name.Contains("[") || new_name.Contains("]") ||
				new_name.Contains("{") || new_name.Contains("}")) {
			MessagePopup.Create("Tên môn phái có chứa kí tự không hợp lệ");
			return;
		}

		HTTPSetDisplayNameRequest request = new HTTPSetDisplayNameRequest();
		request.Aid = UserInfo.AID;
		request.Token = UserInfo.AccessToken;
		request.TenHienThiMoi = new_name;
		request.LenhBaiID = lenhBaiID;

		string requestJson = JsonMapper.ToJson(request);
		string url = LobbyURL + "/SetDisplayName";
		SendRequest(url, requestJson, waitFunc, true);
	}
	public IEnumerator WaitForSetDisplayName(WWW www)
	{
		HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.SET_DISPLAY_NAME;
		yield return www;

		if (www.error == null)
		{
			string json = aes.Decrypt(www.text);

			HTTPGetUserInfoResponse response = JsonMapper.ToObject<HTTPGetUserInfoResponse>(json);
			if (response != null) {
				if (response.ErrorCode == HTTP_ERROR_CODE.OK) {
					UserInfo.UpdateData(response);
					// Closes the naming popup. The current form is then refreshed: MiniSync when
					// it is the consumables form, otherwise a forced re-activation.
					DatTenMonPhaiPopup.Release();
					if (GameMg.ActiveForm == FormName.VatPhamTieuThuForm) {
						VatPhamTieuThuForm form = (VatPhamTieuThuForm)GameMg.FormDictionary[FormName.VatPhamTieuThuForm];
						form.MiniSync();
					}
					else {
						GameMg.ForceActiveForm(GameMg.ActiveForm);
					}
					OnRequestSuccess(request_code);
				}
				else {
					OnRequestFailByServerResult(request_code, response.ErrorCode, response.ErrorMsg);
				}
			}
			else {
				OnRequestFailByCantReadResult(request_code, www);
			}
		}
		else {
			OnRequestFailByNetwork(request_code, www);
		}
	}
	#region Chat
	/// <summary>
	/// Sends an empty body with no credentials; the caller chooses whether loading is shown.
	/// </summary>
	public void ChatGet(OnRequest waitFunc, bool showLoading) {

		string url = LobbyURL + "/ChatGet";
		SendRequest(url, string.Empty, waitFunc, showLoading);
	}
	public IEnumerator WaitForChatGet(WWW www)
	{
		HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.CHAT_GET;
		yield return www;

		if (www.error == null)
		{
			string json = aes.Decrypt(www.text);

			HTTPChatGetResponse response = JsonMapper.ToObject<HTTPChatGetResponse>(json);
			if (response != null) {
				if (response.ErrorCode == HTTP_ERROR_CODE.OK) {

					// Replaces ChatList only when the reply's last Index is above the local last
					// Index. An empty list counts as -1. With a local last of 41, a reply ending
					// at 45 replaces the list and one ending at 41 does not. An empty reply never
					// replaces it. An empty local list is replaced by any reply whose last Index
					// is 0 or more.
					int new_last_idx = -1;
					if (response.ChatQuery.Count > 0) {
						new_last_idx = response.ChatQuery[response.ChatQuery.Count - 1].Index;
					}

					int old_last_idx = -1;
					if (ChatList.Count > 0) {
						old_last_idx = ChatList[ChatList.Count - 1].Index;
					}

					if (new_last_idx > old_last_idx) {
						// The list is swapped by reference, not merged; entries missing from the
						// reply are dropped.
						ChatList = response.ChatQuery;
					}

					// The chat form is synced even when the list was kept.
					TroChuyenForm form = (TroChuyenForm)gameMg.FormDictionary[FormName.TroChuyenForm];
					form.SyncWithNetworkData();
					OnRequestSuccess(request_code);
				}
				else {
					OnRequestFailByServerResult(request_code, response.ErrorCode, response.ErrorMsg);
				}
			}
			else {
				OnRequestFailByCantReadResult(request_code, www);
			}
		}
		else {
			OnRequestFailByNetwork(request_code, www);
		}
	}


	/// <summary>
	/// Requires a consumable named VP_Loa. Its local Quantity is decremented before the request is
	/// sent; quantity 1 becomes 0 and the send goes ahead. A missing item or zero quantity shows a
	/// popup with the configured display name and sends nothing.
	/// </summary>
	public void ChatSend(OnRequest waitFunc, string content) {
		HTTPGetUserInfoResponse.vatphamtieuthu vp = UserInfo.Data.VatPhamTieuThu.Find(
			e=>{return e.Name == "VP_Loa";});

		int VP_LoaID;
		if (vp != null) {
			VP_LoaID = vp.ID; 
			if (vp.Quantity > 0) {
				vp.Quantity--;
			}
			else {
				MessagePopup.Create(string.Format("Không có {0}", ConfigManager.instance.vatPhamTieuThuCfgs["VP_Loa"].TenHienThi));
				return;
			}
		}
		else {
			MessagePopup.Create(string.Format("Không có {0}", ConfigManager.instance.vatPhamTieuThuCfgs["VP_Loa"].TenHienThi));
			return;
		}

		HTTPChatSendRequest request = new HTTPChatSendRequest();
		request.Aid = UserInfo.AID;
		request.Token = UserInfo.AccessToken;
		request.Content = content;
		// The display name is sent empty.
		request.DisplayName = "";
		request.Vp_id = VP_LoaID;

		string requestJson = JsonMapper.ToJson(request);
		string url = LobbyURL + "/ChatSend";
		SendRequest(url, requestJson, waitFunc, true);
	}
	public IEnumerator WaitForChatSend(WWW www)
	{
		HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.CHAT_SEND;
		yield return www;

		if (www.error == null)
		{
			string json = aes.Decrypt(www.text);

			HTTPChatGetResponse response = JsonMapper.ToObject<HTTPChatGetResponse>(json);
			if (response != null) {
				if (response.ErrorCode == HTTP_ERROR_CODE.OK) {

					// Same newest-index rule as WaitForChatGet; the send reply carries the chat
					// list.
					int new_last_idx = -1;
					if (response.ChatQuery.Count > 0) {
						new_last_idx = response.ChatQuery[response.ChatQuery.Count - 1].Index;
					}

					int old_last_idx = -1;
					if (ChatList.Count > 0) {
						old_last_idx = ChatList[ChatList.Count - 1].Index;
					}

					if (new_last_idx > old_last_idx) {
						ChatList = response.ChatQuery;
					}

					TroChuyenForm form = (TroChuyenForm)gameMg.FormDictionary[FormName.TroChuyenForm];
					form.SyncWithNetworkData();
					OnRequestSuccess(request_code);
				}
				else {
					// Undoes ChatSend's decrement when the server rejects the message, so the
					// local count matches again.
					RestoreChatLoaQuantity();
					OnRequestFailByServerResult(request_code, response.ErrorCode, response.ErrorMsg);
				}
			}
			else {
				OnRequestFailByCantReadResult(request_code, www);
			}
		}
		else {
			// Undoes ChatSend's decrement when the request never reached the server.
			RestoreChatLoaQuantity();
			OnRequestFailByNetwork(request_code, www);
		}
	}

	/// <summary>
	/// Adds one back to the local VP_Loa quantity if the item still exists; there is no upper
	/// bound.
	/// </summary>
	private void RestoreChatLoaQuantity() {
		HTTPGetUserInfoResponse.vatphamtieuthu vp = UserInfo.Data.VatPhamTieuThu.Find(
			e=>{return e.Name == "VP_Loa";});
		if (vp != null) {
			vp.Quantity++;
		}
	}

	/// <summary>
	/// Sends the item id and a name for the item to buy.
	/// </summary>
	public void UseVatPhamTangLuot(OnRequest waitFunc, int vatPhamID, string BuyVatPhamName)
	{
		HTTPUseVatPhamTangLuotRequest request = new HTTPUseVatPhamTangLuotRequest();
		request.Aid = UserInfo.AID;
		request.Token = UserInfo.AccessToken;
		request.Vp_Id = vatPhamID;
		request.BuyVatPhamName = BuyVatPhamName;

		string requestJson = JsonMapper.ToJson(request);
		string url = LobbyURL + "/UseVatPhamTangLuot";
		SendRequest(url, requestJson, waitFunc, true);
	}
	public IEnumerator WaitForUseVatPhamTangLuot(WWW www)
	{
		HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.USE_VAT_PHAM_TANG_LUOT;
		yield return www;

		if (www.error == null)
		{
			string json = aes.Decrypt(www.text);

			HTTPGetUserInfoResponse response = JsonMapper.ToObject<HTTPGetUserInfoResponse>(json);
			if (response != null) {
				if (response.ErrorCode == HTTP_ERROR_CODE.OK) {
					UserInfo.UpdateData(response);
					// The consumables form gets a light MiniSync. Any other active form is forced
					// active again to refresh.
					if (GameMg.ActiveForm == FormName.VatPhamTieuThuForm) {
						VatPhamTieuThuForm form = (VatPhamTieuThuForm)GameMg.FormDictionary[FormName.VatPhamTieuThuForm];
						form.MiniSync();
					}
					else {
						// In the LuanKiem form, a positive remaining-turn count is copied into the
						// static LuanKiemBangResponse.LuotLuanKiem before the refresh. A count of
						// 0 is not copied, so the static keeps its previous value.
						if (GameMg.ActiveForm == FormName.LuanKiemForm && UserInfo.Data.LuanKiem != null && UserInfo.Data.LuanKiem.LuotLk > 0) {
							LuanKiemBangResponse.LuotLuanKiem = UserInfo.Data.LuanKiem.LuotLk;
						}
						GameMg.ForceActiveForm(GameMg.ActiveForm);
					}
					MessagePopup.Create("Sử dụng thành công");
					OnRequestSuccess(request_code);
				}
				else {
					OnRequestFailByServerResult(request_code, response.ErrorCode, response.ErrorMsg);
				}
			}
			else {
				OnRequestFailByCantReadResult(request_code, www);
			}
		}
		else {
			OnRequestFailByNetwork(request_code, www);
		}
	}

	#endregion

	/// <summary>
	/// Nv1 is the receiving character, Nv2 the one given up, and Vp the item used.
	/// </summary>
	public void TruyenNoiCongNhanVat(OnRequest waitFunc, int targetNV_ID, int hisinhNV_ID, int vatPhamID) {
		HTTPTRuyenExpNhanVatRequest request = new HTTPTRuyenExpNhanVatRequest();
		request.Aid = UserInfo.AID;
		request.Token = UserInfo.AccessToken;
		request.Nv1_Id = targetNV_ID;
		request.Nv2_Id = hisinhNV_ID;
		request.Vp_Id = vatPhamID;

		string requestJson = JsonMapper.ToJson(request);
		string url = LobbyURL + "/TruyenNoiCongNhanVat";
		SendRequest(url, requestJson, waitFunc, true);
	}
	public IEnumerator WaitForTruyenNoiCongNhanVat(WWW www)
	{
		HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.TRUYEN_CONG_LUC;
		yield return www;

		if (www.error == null)
		{
			string json = aes.Decrypt(www.text);

			HTTPGetUserInfoResponse response = JsonMapper.ToObject<HTTPGetUserInfoResponse>(json);
			if (response != null) {
				if (response.ErrorCode == HTTP_ERROR_CODE.OK) {
					UserInfo.UpdateData(response);
					TruyenCongLucForm form = (TruyenCongLucForm)GameMg.FormDictionary[FormName.TruyenCongLucForm];
					form.OnTruyenCongSuccess();
					OnRequestSuccess(request_code);
				}
				else {
					OnRequestFailByServerResult(request_code, response.ErrorCode, response.ErrorMsg);
				}
			}
			else {
				OnRequestFailByCantReadResult(request_code, www);
			}
		}
		else {
			OnRequestFailByNetwork(request_code, www);
		}
	}


	#region SystemMessage
	/// <summary>
	/// A background poll with no loading indicator.
	/// </summary>
	public void SystemHighLight(OnRequest waitFunc)
	{
		HTTPSystemHighLightRequest request = new HTTPSystemHighLightRequest();
		request.Aid = UserInfo.AID;
		request.Token = UserInfo.AccessToken;

		string requestJson = JsonMapper.ToJson(request);
		string url = LobbyURL + "/GetSystemHighLight";
		SendRequest(url, requestJson, waitFunc, false);
	}
	public IEnumerator WaitForSystemHighLight(WWW www)
	{
		HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.SYSTEM_HIGH_LIGHT;
		yield return www;

		if (www.error == null)
		{
			string json = aes.Decrypt(www.text);
			HTTPSystemHighLightRespone response = JsonMapper.ToObject<HTTPSystemHighLightRespone>(json);
			if (response != null) {
				if (response.ErrorCode == HTTP_ERROR_CODE.OK) {
					{
						// The local list is stored reversed, so its newest entry is at index 0,
						// while the reply's newest is last. For example, a reply of 10,11,12 is
						// stored as 12,11,10. A later reply ending at 12 changes nothing, and one
						// ending at 13 replaces the list.
						int new_last_idx = -1;
						if (response.HighLightQuery.Count > 0) {
							new_last_idx = response.HighLightQuery[response.HighLightQuery.Count - 1].Index;
						}

						int old_last_idx = -1;
						if (SystemHighLightList.Count > 0) {
							old_last_idx = SystemHighLightList[0].Index;
						}

						if (new_last_idx > old_last_idx) {
							// List.Reverse reorders the reply's list in place, and that list
							// becomes the stored one.
							SystemHighLightList = response.HighLightQuery;
							SystemHighLightList.Reverse();
							// The banner is found under menuGroup and synced only when the list
							// changed, unlike chat, which syncs on every reply.
							SystemMessage systemMessage = gameMg.menuGroup.GetComponentInChildren<SystemMessage>();
							systemMessage.SyncWithNetworkData();
						}
					}

					OnRequestSuccess(request_code);
				}
				else {
					OnRequestFailByServerResult(request_code, response.ErrorCode, response.ErrorMsg);
				}
			}
			else {
				OnRequestFailByCantReadResult(request_code, www);
			}
		}
		else {
			OnRequestFailByNetwork(request_code, www);
		}
	}
	#endregion
	#region Event
	#region ChemDenLong
	/// <summary>
	/// Uses HTTPLatTheBaiRequest, carrying only credentials.
	/// </summary>
	public void ChemDenLong(OnRequest waitFunc) {
		HTTPLatTheBaiRequest request = new HTTPLatTheBaiRequest();
		request.Aid = UserInfo.AID;
		request.Token = UserInfo.AccessToken;

		string requestJson = JsonMapper.ToJson(request);
		string url = LobbyURL + "/ChemDenLong";
		SendRequest(url, requestJson, waitFunc, true);
	}
	public IEnumerator WaitForChemDenLong(WWW www)
	{
		HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.CHEM_DEN_LONG;
		yield return www;

		if (www.error == null)
		{
			string json = aes.Decrypt(www.text);

			HTTPDanhSachPhanThuongResponse response = JsonMapper.ToObject<HTTPDanhSachPhanThuongResponse>(json);
			if (response != null) {
				if (response.ErrorCode == HTTP_ERROR_CODE.OK) {

					// Merges the nested user data before the reward popup and the home form
					// callback run.
					UserInfo.UpdateData(response.UpdateUserInfo);

					DanhSachPhanThuongPopup.Create(
						Localization.instance.Get("ChemDenLongPopupLabel"), 
						Localization.instance.Get("ChemDenLongPopupDesc"),
						response);

					HomeForm form = (HomeForm)GameMg.FormDictionary[FormName.HomeForm];
					form.OnChemDenLongSuccess();

					OnRequestSuccess(request_code);
				}
				else {
					OnRequestFailByServerResult(request_code, response.ErrorCode, response.ErrorMsg);
				}
			}
			else {
				OnRequestFailByCantReadResult(request_code, www);
			}
		}
		else {
			OnRequestFailByNetwork(request_code, www);
		}
	}
	#endregion
	#region BuyLeBao
	/// <summary>
	/// The pack is picked by code name; the reply lists what was granted.
	/// </summary>
	public void BuyLeBao(OnRequest waitFunc, string LeBaoCodeName) {
		HTTPBuyLeBaoRequest request = new HTTPBuyLeBaoRequest();
		request.Aid = UserInfo.AID;
		request.Token = UserInfo.AccessToken;
		request.LeBaoCodeName = LeBaoCodeName;

		string requestJson = JsonMapper.ToJson(request);
		string url = LobbyURL + "/BuyLeBao";
		SendRequest(url, requestJson, waitFunc, true);
	}
	public IEnumerator WaitForBuyLeBao(WWW www)
	{
		HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.BUY_LE_BAO;
		yield return www;

		if (www.error == null)
		{
			string json = aes.Decrypt(www.text);

			HTTPDanhSachPhanThuongResponse response = JsonMapper.ToObject<HTTPDanhSachPhanThuongResponse>(json);
			if (response != null) {
				if (response.ErrorCode == HTTP_ERROR_CODE.OK) {

					UserInfo.UpdateData(response.UpdateUserInfo);
					// Title and description are fixed strings here, not localization keys.
					DanhSachPhanThuongPopup.Create(
						"Mua lễ bao thành công",
						"Chúc mừng chưởng môn đã nhận được :",
						response);

					// Rebuilds the pack tab and account info from the merged data.
					CuaHangForm form = (CuaHangForm)gameMg.FormDictionary[FormName.CuaHangForm];
					form.CreateGoiVatPhamTabUI();
					form.SyncAccountInfo();

					OnRequestSuccess(request_code);
				}
				else {
					OnRequestFailByServerResult(request_code, response.ErrorCode, response.ErrorMsg);
				}
			}
			else {
				OnRequestFailByCantReadResult(request_code, www);
			}
		}
		else {
			OnRequestFailByNetwork(request_code, www);
		}
	}
	#endregion
	#endregion
}
