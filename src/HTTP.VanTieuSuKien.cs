/*
 * Sends the game's HTTP calls for events, chat and escort runs, and applies each server reply to
 * the player data and the open screens. Each request builder fills the request with the player's
 * Aid and Token from UserInfo, turns it into JSON with LitJson, and appends an endpoint path to
 * LobbyURL, BattleURL or LoginURL. It then hands the URL, body and caller-supplied waitFunc to
 * SendRequest. Each WaitFor coroutine waits for the WWW, decrypts the body with aes and parses it
 * into that call's response type. On an OK ErrorCode it updates UserInfo, GameMg forms and fields
 * such as ChatLienSvList and CuopTieuResponse, then calls OnRequestSuccess; otherwise it calls one
 * of three failure handlers.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public partial class HTTP : MonoBehaviour
{
	/// <summary>
	/// Reloads the full player profile and then moves the UI off any battle screen, so the game
	/// resumes on a screen that matches the fresh data.
	/// </summary>
	public IEnumerator WaitForGetUserInfoOnPause(WWW www)
	{
		// The request code tags every outcome, so the shared success and failure handlers can tell
		// which call finished.
		var request_code = HTTP_REQUEST_CODE.GET_USER_INFO;
		// Yielding the WWW suspends the coroutine until the download ends; error and text are read
		// only after this point.
		yield return www;
		if (www.error == null)
		{
			// The body arrives AES-encrypted. A reply that decrypts but does not parse to an
			// object takes the cannot-read branch, not the server-error branch.
			string json = aes.Decrypt(www.text);
			HTTPGetUserInfoResponse response = JsonMapper.ToObject<HTTPGetUserInfoResponse>(json);
			if (response != null) {
				if (response.ErrorCode == HTTP_ERROR_CODE.OK) {
					// Replaces UserInfo.Data outright with the whole reply. Most other handlers
					// here pass only a partial block to UpdateData.
					getUserInfoResponse = response;
					UserInfo.Data = response;
					UserInfo.SetServerTime(response.GiaTriThoiGian.TimeServer);

					// Battle screens map back to their parent: BattleForm goes to HomeForm,
					// HacMocNhaiBattleForm to HacMocNhaiForm, and TapTheBattleForm to
					// LienServerForm. Any other screen except HomeForm is handed to
					// ForceActiveForm with itself, and HomeForm is left as it is.
					if (GameManager.Instance.ActiveForm == FormName.BattleForm) 
					{
						GameManager.Instance.ActiveForm = FormName.HomeForm;
					}
					else if (GameManager.Instance.ActiveForm == FormName.HacMocNhaiBattleForm) 
					{
						GameManager.Instance.ActiveForm = FormName.HacMocNhaiForm;
					}
					else if (GameManager.Instance.ActiveForm == FormName.TapTheBattleForm) 
					{
						GameMg.ActiveForm = FormName.LienServerForm;
					}
					else if (GameManager.Instance.ActiveForm != FormName.HomeForm)
					{
						GameManager.Instance.ForceActiveForm(GameManager.Instance.ActiveForm);
					}

					// Follow-up prompts run only when the player has at least one NhanVat entry.
					// The card flip also needs account level 2 or higher and a positive LatTheBai
					// counter: level 1 with a counter of 3 skips it, and level 2 with 0 skips it
					// too.
					if(UserInfo.Data.NhanVat!=null && UserInfo.Data.NhanVat.Count>0)
					{
						if(UserInfo.Data.Account.Level >= 2 && UserInfo.Data.GiaTriThoiGian.LatTheBai>0)
							Instance.LatTheBai(Instance.WaitForLatTheBai);
						if(ThuongTetPopup.CheckNhanThuongTet()){
							ThuongTetPopup.Create();
						}
					}
					
					// Success is reported only after the profile, screen changes and popups above
					// are done.
					OnRequestSuccess(request_code);						
				} else {
						OnRequestFailByServerResult(request_code, response.ErrorCode, response.ErrorMsg);
				}
			} else {
					OnRequestFailByCantReadResult(request_code, www);
			}
		} else {
			OnRequestFailByNetwork(request_code, www);
		}
	}

	// MOI UONG RUOU
	public void RequestMoiUongRuou(HTTPMoiUongRuouRequest request, OnRequest waitFunc)
	{
		request.Aid = UserInfo.AID;
		request.Token = UserInfo.AccessToken;
		string json = JsonMapper.ToJson(request);
		string url = LobbyURL + "/MoiUongRuou";
		SendRequest(url, json, waitFunc, true);
	}
	
	/// <summary>
	/// Applies a drinking-invite reply. User data is updated first, so the consumables form and the
	/// invite popup redraw from the new counts.
	/// </summary>
	public IEnumerator WaitForRequestMoiUongRuou(WWW www)
	{
		var request_code = HTTP_REQUEST_CODE.MOI_UONG_RUOU;
		yield return www;
		if (www.error == null)
		{
			string json = aes.Decrypt(www.text);
			HTTPDanhSachPhanThuongResponse response = JsonMapper.ToObject<HTTPDanhSachPhanThuongResponse>(json);
			if (response != null) {
				if (response.ErrorCode == HTTP_ERROR_CODE.OK) {
					
					UserInfo.UpdateData(response.UpdateUserInfo);

					// Direct cast from the form dictionary: the VatPhamTieuThuForm entry must
					// exist and be of that type, or this throws.
					VatPhamTieuThuForm form = (VatPhamTieuThuForm)GameMg.FormDictionary[FormName.VatPhamTieuThuForm];
					form.MiniSync();
					
					// The title and description come from localization keys, and the reply object
					// itself supplies the reward list.
					DanhSachPhanThuongPopup.Create(Localization.instance.Get("DSPTRuouTrangNguyenLabel"), 
					                               Localization.instance.Get("DSPTRuouTrangNguyenDesc"),
					                               response);
					
					// Refreshes the invite popup through its static instance; that popup is the
					// one WaitForRequestDanhSachUongRuou creates.
					MoiRuouPopup.instance.UpdateUI();

					OnRequestSuccess(request_code);
				} else {
					OnRequestFailByServerResult(request_code, response.ErrorCode, response.ErrorMsg);
				}
			} else {
				OnRequestFailByCantReadResult(request_code, www);
			}
		} else {
			OnRequestFailByNetwork(request_code, www);
		}
	}

	// DANH SACH UONG RUOU
	public void RequestDanhSachUongRuou(OnRequest waitFunc)
	{
		// Builds the invite-list request from scratch, so callers pass only the callback.
		HTTPLayDanhSachUongRuouRequest request = new HTTPLayDanhSachUongRuouRequest();
		request.Aid = UserInfo.AID;
		request.Token = UserInfo.AccessToken;
		
		// Sends the player's LienMinhID when GetLienMinhData returns data, and 0 otherwise; a
		// player outside any group therefore sends LienMinhID 0.
		if (UserInfo.GetLienMinhData() != null) {
			request.LienMinhID = UserInfo.GetLienMinhData().LienMinhID;
		} else {
			request.LienMinhID = 0;
		}
		string json = JsonMapper.ToJson(request);
		string url = LobbyURL + "/LayDanhSachUongRuou";
		SendRequest(url, json, waitFunc, true);
	}

	/// <summary>
	/// Applies the invite-list reply. It updates user data, then opens MoiRuouPopup with the
	/// returned ListAccount.
	/// </summary>
	public IEnumerator WaitForRequestDanhSachUongRuou(WWW www)
	{
		var request_code = HTTP_REQUEST_CODE.DANH_SACH_UONG_RUOU;
		yield return www;
		if (www.error == null)
		{
			string json = aes.Decrypt(www.text);
			HTTPLayDanhSachUongRuouResponse response = JsonMapper.ToObject<HTTPLayDanhSachUongRuouResponse>(json);
			if (response != null) {
				if (response.ErrorCode == HTTP_ERROR_CODE.OK) {
					
					UserInfo.UpdateData(response.UpdateUserInfo);
					MoiRuouPopup.Create(response.ListAccount);

					OnRequestSuccess(request_code);
				} else {
					OnRequestFailByServerResult(request_code, response.ErrorCode, response.ErrorMsg);
				}
			} else {
				OnRequestFailByCantReadResult(request_code, www);
			}
		} else {
			OnRequestFailByNetwork(request_code, www);
		}
	}

	/// <summary>
	/// Sends a cross-server chat line, and each message costs one item named "VP_Loa" from the
	/// player's consumables.
	/// </summary>
	public void ChatSendLienSv(string content, OnRequest waitFunc)
	{
		HTTPGetUserInfoResponse.vatphamtieuthu vat_pham = UserInfo.Data.VatPhamTieuThu.Find(e => e.Name == "VP_Loa");
		// A missing item or a quantity of 0 or less shows a message built from the configured
		// display name and returns at once. No request is sent, and waitFunc is never reached.
		if(vat_pham == null || vat_pham.Quantity <= 0)
		{
			MessagePopup.Create(string.Format("Không có {0}", ConfigManager.instance.vatPhamTieuThuCfgs["VP_Loa"].TenHienThi));
			return;
		}
		// The local count drops by one before the request goes out, so the displayed quantity
		// changes at once. For example, 3 becomes 2 as soon as the message is sent.
		vat_pham.Quantity -=1;
		HTTPChatSendRequest request = new HTTPChatSendRequest();
		request.Aid = UserInfo.AID;
		request.Token = UserInfo.AccessToken;
		request.Vp_id = vat_pham.ID;
		request.ServerId = CheckUserResponse.ServerID;
		// DisplayName goes out empty. The item's ID, the server ID and the content are the fields
		// this call fills.
		request.DisplayName = string.Empty;
		request.Content = content;
		
		string json = JsonMapper.ToJson(request);
		string url = LoginURL + "/ChatSendLienSv";
		SendRequest(url, json, waitFunc, true);
	}

	/// <summary>
	/// Fetches chat with an empty body and no Aid or Token. The caller chooses whether the loading
	/// indicator shows, which allows quiet polling.
	/// </summary>
	public void ChatGetLienSv(OnRequest waitFunc, bool showLoading)
	{
		string url = LoginURL + "/ChatGet";
		SendRequest(url, string.Empty, waitFunc, showLoading);
	}
	
	/// <summary>
	/// Handles a chat reply. ChatLienSvList is always replaced, and the visible screen decides what
	/// else is refreshed.
	/// </summary>
	public IEnumerator WaitForChatLienSv(WWW www)
	{
		var request_code = HTTP_REQUEST_CODE.CHAT_LIEN_SERVER;
		yield return www;
		if (www.error == null)
		{
			string json = aes.Decrypt(www.text);
			HTTPChatGetResponse response = JsonMapper.ToObject<HTTPChatGetResponse>(json);
			if (response != null) {
				if (response.ErrorCode == HTTP_ERROR_CODE.OK) {

					ChatLienSvList = response.ChatQuery;
					
					// On LuyenCongForm, the form reads the stored list through
					// UpdateChatLienServer. The `as` cast plus null check skips the refresh when
					// the entry is not a LuyenCongForm.
					if(GameMg.ActiveForm == FormName.LuyenCongForm){
						LuyenCongForm lcform = GameMg.FormDictionary[FormName.LuyenCongForm] as LuyenCongForm;
						if(lcform != null){
							lcform.UpdateChatLienServer();
						}				
					}else if(GameMg.ActiveForm == FormName.TroChuyenForm)
					{
						
						// Compares the Index of the last entry in the new list with the last entry
						// of LienSVChatList, using -1 for an empty list. Stored last 41 and new
						// last 42 replace the list. An empty reply gives -1, which is never
						// greater, so the old list stays.
						int new_last_idx = -1;
						if(response.ChatQuery.Count > 0)
							new_last_idx = response.ChatQuery[response.ChatQuery.Count-1].Index;
						
						int old_last_idx = -1;
						if(LienSVChatList.Count > 0)
							old_last_idx = LienSVChatList[LienSVChatList.Count-1].Index; 
						
						if(new_last_idx > old_last_idx)
							LienSVChatList = response.ChatQuery;
						
						// The form is told to sync even when the list was not replaced.
						TroChuyenForm form = (TroChuyenForm)gameMg.FormDictionary[FormName.TroChuyenForm];
						form.SyncLienSVWithNetworkData();
					}

					OnRequestSuccess(request_code);
				} else {
					OnRequestFailByServerResult(request_code, response.ErrorCode, response.ErrorMsg);
				}
			} else {
				OnRequestFailByCantReadResult(request_code, www);
			}
		} else {
			OnRequestFailByNetwork(request_code, www);
		}
	}

	// CUOP TIEU
	public void RequestCuopTieu(HTTPCuopTieuRequest request, OnRequest waitFunc)
	{
		// Besides Aid and Token, this attack call adds the player's ServerId and goes to
		// BattleURL, not LobbyURL.
		request.Aid = UserInfo.AID;
		request.Token = UserInfo.AccessToken;
		request.ServerId = CheckUserResponse.ServerID;
		string json = JsonMapper.ToJson(request);
		string url = BattleURL + "/CuopTieu";
		SendRequest(url, json, waitFunc, true);
	}
	
	/// <summary>
	/// Starts the attack battle from the server's result. The reply is kept in CuopTieuResponse for
	/// later reads.
	/// </summary>
	public IEnumerator WaitForRequestCuopTieu(WWW www)
	{
		var request_code = HTTP_REQUEST_CODE.CUOP_TIEU;
		yield return www;
		if (www.error == null)
		{
			string json = aes.Decrypt(www.text);
			HTTPCuopTieuResponse response = JsonMapper.ToObject<HTTPCuopTieuResponse>(json);
			if (response != null) {
				if (response.ErrorCode == HTTP_ERROR_CODE.OK) {
					
					CuopTieuResponse = response;
					
					BattleForm bform = GameMg.FormDictionary[FormName.BattleForm] as BattleForm;
					// The environment is set before the form becomes active and before PlayGame
					// runs, so the battle starts in CuopTieu mode.
					bform.environment = BattleForm.EnvironmentBattle.CuopTieu;
					GameMg.ActiveForm = FormName.BattleForm;

					bform.PlayGame(response.KetQuaTranDau, false);

					// User data from the reply is applied after the battle playback has been
					// started.
					UserInfo.UpdateData(response.UserInfo);

					OnRequestSuccess(request_code);
				} else {
					OnRequestFailByServerResult(request_code, response.ErrorCode, response.ErrorMsg);
				}
			} else {
				OnRequestFailByCantReadResult(request_code, www);
			}
		} else {
			OnRequestFailByNetwork(request_code, www);
		}
	}

	// VAN TIEU
	public void GetVanTieuInfo(OnRequest waitFunc)
	{
		// Requests the escort status with only Aid and Token.
		HTTPGetVanTieuInfoRequest request = new HTTPGetVanTieuInfoRequest();
		request.Aid = UserInfo.AID;
		request.Token = UserInfo.AccessToken;
		string json = JsonMapper.ToJson(request);
		string url = LobbyURL + "/GetVanTieuInfo";
		SendRequest(url, json, waitFunc, true);
	}
	
	/// <summary>
	/// Passes the status to LuyenCongForm only. It changes neither the active screen nor user data.
	/// </summary>
	public IEnumerator WaitForGetVanTieuInfo(WWW www)
	{
		var request_code = HTTP_REQUEST_CODE.GET_VAN_TIEU_INFO;
		yield return www;
		if (www.error == null)
		{
			string json = aes.Decrypt(www.text);
			HTTPGetVanTieuInfoResponse response = JsonMapper.ToObject<HTTPGetVanTieuInfoResponse>(json);
			if (response != null) {
				if (response.ErrorCode == HTTP_ERROR_CODE.OK) {
					LuyenCongForm lcform = GameMg.FormDictionary[FormName.LuyenCongForm] as LuyenCongForm;
					if(lcform != null){
						lcform.UpdateVanTieuInfo(response);
					}

					OnRequestSuccess(request_code);
				} else {
					OnRequestFailByServerResult(request_code, response.ErrorCode, response.ErrorMsg);
				}
			} else {
				OnRequestFailByCantReadResult(request_code, www);
			}
		} else {
			OnRequestFailByNetwork(request_code, www);
		}
	}
	
	/// <summary>
	/// Starts an escort run; the request carries only Aid and Token.
	/// </summary>
	public void StartVanTieu(OnRequest waitFunc)
	{
		HTTPStartVanTieuRequest request = new HTTPStartVanTieuRequest();
		request.Aid = UserInfo.AID;
		request.Token = UserInfo.AccessToken;
		string json = JsonMapper.ToJson(request);
		string url = LobbyURL + "/StartVanTieu";
		SendRequest(url, json, waitFunc, true);
	}
	
	/// <summary>
	/// Switches to LuyenCongForm if needed, then updates user data before calling the form's
	/// StartVanTieu, so the form reads the new values.
	/// </summary>
	public IEnumerator WaitForStartVanTieu(WWW www)
	{
		var request_code = HTTP_REQUEST_CODE.START_VAN_TIEU;
		yield return www;
		if (www.error == null)
		{
			string json = aes.Decrypt(www.text);
			HTTPStartVanTieuResponse response = JsonMapper.ToObject<HTTPStartVanTieuResponse>(json);
			if (response != null) {
				if (response.ErrorCode == HTTP_ERROR_CODE.OK) {
					if(GameMg.ActiveForm != FormName.LuyenCongForm){
						GameMg.ActiveForm = FormName.LuyenCongForm;
					}
					
					UserInfo.UpdateData(response.UserInfo);
					LuyenCongForm lcform = GameMg.FormDictionary[FormName.LuyenCongForm] as LuyenCongForm;
					if(lcform != null){
						lcform.StartVanTieu(response);
					}					

					OnRequestSuccess(request_code);
				} else {
					OnRequestFailByServerResult(request_code, response.ErrorCode, response.ErrorMsg);
				}
			} else {
				OnRequestFailByCantReadResult(request_code, www);
			}
		} else {
			OnRequestFailByNetwork(request_code, www);
		}
	}

	/// <summary>
	/// Finishes an escort run using the caller's request fields plus Aid and Token.
	/// </summary>
	public void FinishVanTieu(HTTPFinishVanTieuRequest request, OnRequest waitFunc)
	{
		request.Aid = UserInfo.AID;
		request.Token = UserInfo.AccessToken;
		string json = JsonMapper.ToJson(request);
		string url = LobbyURL + "/FinishVanTieu";
		SendRequest(url, json, waitFunc, true);
	}
	
	public IEnumerator WaitForFinishVanTieu(WWW www)
	{
		var request_code = HTTP_REQUEST_CODE.FINISH_VAN_TIEU;
		yield return www;
		if (www.error == null)
		{
			string json = aes.Decrypt(www.text);
			HTTPFinishVanTieuResponse response = JsonMapper.ToObject<HTTPFinishVanTieuResponse>(json);
			if (response != null) {
				if (response.ErrorCode == HTTP_ERROR_CODE.OK) {
					
					// Rewards are applied and shown only when NguyenLieu is present and
					// PhanThuongList has at least one entry. With an empty list, user data is not
					// touched here and no popup appears.
					if(response.NguyenLieu != null && 
					   response.NguyenLieu.PhanThuongList.Count > 0)
					{
						UserInfo.UpdateData(response.NguyenLieu.UpdateUserInfo);
						DanhSachPhanThuongPopup.Create("Phần thưởng vận tiêu", string.Empty, response.NguyenLieu);
					}
					
					// The reward popup opens before the screen switch, and the form then receives
					// the whole reply through FinishVanTieu.
					if(GameMg.ActiveForm != FormName.LuyenCongForm){
						GameMg.ActiveForm = FormName.LuyenCongForm;
					}
					
					LuyenCongForm lcform = GameMg.FormDictionary[FormName.LuyenCongForm] as LuyenCongForm;
					if(lcform != null){
						lcform.FinishVanTieu(response);
					}
					
					OnRequestSuccess(request_code);
				} else {
					OnRequestFailByServerResult(request_code, response.ErrorCode, response.ErrorMsg);
				}
			} else {
				OnRequestFailByCantReadResult(request_code, www);
			}
		} else {
			OnRequestFailByNetwork(request_code, www);
		}
	}

	/// <summary>
	/// Lists escorts that can be attacked; the endpoint path is /GetListTieuCuop.
	/// </summary>
	public void GetListTieuDeCuop(OnRequest waitFunc)
	{
		HTTPGetListTieuDeCuopRequest request = new HTTPGetListTieuDeCuopRequest();
		request.Aid = UserInfo.AID;
		request.Token = UserInfo.AccessToken;
		string json = JsonMapper.ToJson(request);
		string url = LobbyURL + "/GetListTieuCuop";
		SendRequest(url, json, waitFunc, true);
	}
	
	/// <summary>
	/// Switches to LuyenCongForm if needed and hands it the list through UpdateListCuopTieu.
	/// </summary>
	public IEnumerator WaitForGetListTieuDeCuop(WWW www)
	{
		var request_code = HTTP_REQUEST_CODE.GET_LIST_TIEU_CUOP;
		yield return www;
		if (www.error == null)
		{
			string json = aes.Decrypt(www.text);
			HTTPGetListTieuDeCuopResponse response = JsonMapper.ToObject<HTTPGetListTieuDeCuopResponse>(json);
			if (response != null) {
				if (response.ErrorCode == HTTP_ERROR_CODE.OK) {
					if(GameMg.ActiveForm != FormName.LuyenCongForm){
						GameMg.ActiveForm = FormName.LuyenCongForm;
					}
					
					LuyenCongForm lcform = GameMg.FormDictionary[FormName.LuyenCongForm] as LuyenCongForm;
					if(lcform != null){
						lcform.UpdateListCuopTieu(response);
					}

					OnRequestSuccess(request_code);
				} else {
					OnRequestFailByServerResult(request_code, response.ErrorCode, response.ErrorMsg);
				}
			} else {
				OnRequestFailByCantReadResult(request_code, www);
			}
		} else {
			OnRequestFailByNetwork(request_code, www);
		}
	}

	#region NHAN_THUONG_TET
	/// <summary>
	/// Claims the holiday reward with the caller's request fields plus Aid and Token.
	/// </summary>
	public void RequestNhanThuongTet(HTTPNhanThuongTetRequest request, OnRequest waitFunc)
	{
		request.Aid = UserInfo.AID;
		request.Token = UserInfo.AccessToken;
		string json = JsonMapper.ToJson(request);
		string url = LobbyURL + "/NhanThuongTet";
		SendRequest(url, json, waitFunc, true);
	}
	
	/// <summary>
	/// Applies the claim. User data comes from DSPT.UpdateUserInfo, the reward popup uses DSPT, and
	/// the event page is redrawn from NhanThuongTet.
	/// </summary>
	public IEnumerator WaitForNhanThuongTet(WWW www)
	{
		var request_code = HTTP_REQUEST_CODE.NHAN_THUONG_TET;
		yield return www;
		if (www.error == null)
		{
			string json = aes.Decrypt(www.text);
			HTTPNhanThuongTetResponse response = JsonMapper.ToObject<HTTPNhanThuongTetResponse>(json);
			if (response != null) {
				if (response.ErrorCode == HTTP_ERROR_CODE.OK) {
					
					UserInfo.UpdateData(response.DSPT.UpdateUserInfo);
					
					DanhSachPhanThuongPopup.Create("Chăm hoa đào, nhận lộc xuân", "Chúc mừng chưởn môn chăm hoa đào nhận được:", response.DSPT);
					
					// The page refresh runs only when the dictionary entry is a KyNgoForm and
					// GetObjPage returns an object. The object test uses Unity's bool conversion,
					// so a destroyed page also counts as absent.
					KyNgoForm knForm = GameMg.FormDictionary[FormName.KyNgoForm] as KyNgoForm;
					if(knForm != null)
					{
						GameObject objThuongTetPage = knForm.GetObjPage(KyNgoButton.EKyNgoBtnType.EKN_THUONG_TET);
						if(objThuongTetPage)
						{
							// GetComponent is used without a check, so the page object is expected
							// to carry ThuongTetPage.
							ThuongTetPage thuongTetPage = objThuongTetPage.GetComponent<ThuongTetPage>();
							thuongTetPage.SetGUI(response.NhanThuongTet);
						}
					}
					
					OnRequestSuccess(request_code);
				} else {
					OnRequestFailByServerResult(request_code, response.ErrorCode, response.ErrorMsg);
				}
			} else {
				OnRequestFailByCantReadResult(request_code, www);
			}
		} else {
			OnRequestFailByNetwork(request_code, www);
		}
	}
	
	/// <summary>
	/// Fetches the holiday reward state without claiming anything.
	/// </summary>
	public void RequestNhanThuongTetInfo(OnRequest waitFunc)
	{
		HTTPGetNhanThuongTetInfoRequest request = new HTTPGetNhanThuongTetInfoRequest();
		request.Aid = UserInfo.AID;
		request.Token = UserInfo.AccessToken;
		string json = JsonMapper.ToJson(request);
		string url = LobbyURL + "/GetNhanThuongTetInfo";
		SendRequest(url, json, waitFunc, true);
	}
	
	/// <summary>
	/// Only redraws the event page through the same lookup as WaitForNhanThuongTet; no user data
	/// changes and no popup opens.
	/// </summary>
	public IEnumerator WaitForNhanThuongTetInfo(WWW www)
	{
		var request_code = HTTP_REQUEST_CODE.NHAN_THUONG_TET_GET_INFO;
		yield return www;
		if (www.error == null)
		{
			string json = aes.Decrypt(www.text);
			HTTPGetNhanThuongTetInfoResponse response = JsonMapper.ToObject<HTTPGetNhanThuongTetInfoResponse>(json);
			if (response != null) {
				if (response.ErrorCode == HTTP_ERROR_CODE.OK) {
					
					KyNgoForm knForm = GameMg.FormDictionary[FormName.KyNgoForm] as KyNgoForm;
					if(knForm != null)
					{
						GameObject objThuongTetPage = knForm.GetObjPage(KyNgoButton.EKyNgoBtnType.EKN_THUONG_TET);
						if(objThuongTetPage)
						{
							ThuongTetPage thuongTetPage = objThuongTetPage.GetComponent<ThuongTetPage>();
							thuongTetPage.SetGUI(response.NhanThuongTet);
						}
					}
					
					OnRequestSuccess(request_code);
				} else {
					OnRequestFailByServerResult(request_code, response.ErrorCode, response.ErrorMsg);
				}
			} else {
				OnRequestFailByCantReadResult(request_code, www);
			}
		} else {
			OnRequestFailByNetwork(request_code, www);
		}
	}
	#endregion

	#region TRUNG_THU
	/// <summary>
	/// Reuses HTTPTrungThuGetInfoRequest for the ranking endpoint, filling only Aid and Token.
	/// </summary>
	public void RequestTopTrungThu(OnRequest waitFunc)
	{
		HTTPTrungThuGetInfoRequest request = new HTTPTrungThuGetInfoRequest();
		request.Aid = UserInfo.AID;
		request.Token = UserInfo.AccessToken;
		string json = JsonMapper.ToJson(request);
		string url = LobbyURL + "/GetTopTrungThu";
		SendRequest(url, json, waitFunc, true);
	}
	
	/// <summary>
	/// Opens the ranking popup straight from the reply; neither user data nor any form changes.
	/// </summary>
	public IEnumerator WaitForTopTrungThu(WWW www)
	{
		var request_code = HTTP_REQUEST_CODE.TRUNG_THU_TOP;
		yield return www;
		if (www.error == null)
		{
			string json = aes.Decrypt(www.text);
			HTTPGetTopTrungThuResponse response = JsonMapper.ToObject<HTTPGetTopTrungThuResponse>(json);
			if (response != null) {
				if (response.ErrorCode == HTTP_ERROR_CODE.OK) {
					XepHangTrungThuPopup.Create(response);
					OnRequestSuccess(request_code);
				} else {
					OnRequestFailByServerResult(request_code, response.ErrorCode, response.ErrorMsg);
				}
			} else {
				OnRequestFailByCantReadResult(request_code, www);
			}
		} else {
			OnRequestFailByNetwork(request_code, www);
		}
	}
	
	/// <summary>
	/// Fetches the festival counters with only Aid and Token.
	/// </summary>
	public void RequestTrungThuInfo(OnRequest waitFunc)
	{
		HTTPTrungThuGetInfoRequest request = new HTTPTrungThuGetInfoRequest();
		request.Aid = UserInfo.AID;
		request.Token = UserInfo.AccessToken;
		string json = JsonMapper.ToJson(request);
		string url = LobbyURL + "/TrungThuGetInfo";
		SendRequest(url, json, waitFunc, true);
	}
	
	/// <summary>
	/// Passes the personal and cross-server counts to the festival page, when the KyNgoForm and its
	/// page object are both present.
	/// </summary>
	public IEnumerator WaitForTrungThuInfo(WWW www)
	{
		var request_code = HTTP_REQUEST_CODE.TRUNG_THU_INFO;
		yield return www;
		if (www.error == null)
		{
			string json = aes.Decrypt(www.text);
			HTTPTrungThuGetInfoResponse response = JsonMapper.ToObject<HTTPTrungThuGetInfoResponse>(json);
			if (response != null) {
				if (response.ErrorCode == HTTP_ERROR_CODE.OK) {
					
					KyNgoForm knForm = GameMg.FormDictionary[FormName.KyNgoForm] as KyNgoForm;
					if(knForm != null)
					{
						GameObject objTrungThuPage = knForm.GetObjPage(KyNgoButton.EKyNgoBtnType.EKN_TRUNG_THU);			
						if(objTrungThuPage)
						{
							TrungThuPage trungThuPage = objTrungThuPage.GetComponent<TrungThuPage>();
							trungThuPage.SetupGUI(response.CaNhanPhaoCount, response.LienSVPhaoCount);
						}				
					}			
					
					OnRequestSuccess(request_code);
				} else {
					OnRequestFailByServerResult(request_code, response.ErrorCode, response.ErrorMsg);
				}
			} else {
				OnRequestFailByCantReadResult(request_code, www);
			}
		} else {
			OnRequestFailByNetwork(request_code, www);
		}
	}
	
	/// <summary>
	/// Sends the firework action with the caller's request fields plus Aid and Token.
	/// </summary>
	public void RequestTrungThuDotPhao(HTTPTrungThuDotPhaoRequest request, OnRequest waitFunc)
	{
		request.Aid = UserInfo.AID;
		request.Token = UserInfo.AccessToken;
		string json = JsonMapper.ToJson(request);
		string url = LobbyURL + "/TrungThuDotPhao";
		SendRequest(url, json, waitFunc, true);
	}
	
	/// <summary>
	/// Updates user data from DSPT before the page handles the reply, so HandleDotPhao reads the
	/// new values.
	/// </summary>
	public IEnumerator WaitForTrungThuDotPhao(WWW www)
	{
		var request_code = HTTP_REQUEST_CODE.TRUNG_THU_DOT_PHAO;
		yield return www;
		if (www.error == null)
		{
			string json = aes.Decrypt(www.text);
			HTTPTrungThuDotPhaoResponse response = JsonMapper.ToObject<HTTPTrungThuDotPhaoResponse>(json);
			if (response != null) {
				if (response.ErrorCode == HTTP_ERROR_CODE.OK) {
					
					UserInfo.UpdateData(response.DSPT.UpdateUserInfo);
					
					KyNgoForm knForm = GameMg.FormDictionary[FormName.KyNgoForm] as KyNgoForm;
					if(knForm != null)
					{
						GameObject objTrungThuPage = knForm.GetObjPage(KyNgoButton.EKyNgoBtnType.EKN_TRUNG_THU);
						if(objTrungThuPage)
						{
							TrungThuPage trungThuPage = objTrungThuPage.GetComponent<TrungThuPage>();
							trungThuPage.HandleDotPhao(response);
						}
					}
					
					OnRequestSuccess(request_code);
				} else {
					OnRequestFailByServerResult(request_code, response.ErrorCode, response.ErrorMsg);
				}
			} else {
				OnRequestFailByCantReadResult(request_code, www);
			}
		} else {
			OnRequestFailByNetwork(request_code, www);
		}
	}
	#endregion

	#region TICH_LUY_NAP_KNB
	/// <summary>
	/// Sends an HTTPGetUserInfoRequest to the TichLuyGetInfo endpoint; only Aid and Token are
	/// filled.
	/// </summary>
	public void RequestTichLuyInfo(OnRequest waitFunc)
	{
		HTTPGetUserInfoRequest request = new HTTPGetUserInfoRequest();
		request.Aid = UserInfo.AID;
		request.Token = UserInfo.AccessToken;
		string json = JsonMapper.ToJson(request);
		string url = LobbyURL + "/TichLuyGetInfo";
		SendRequest(url, json, waitFunc, true);
	}
	
	/// <summary>
	/// Parses the reply as a full HTTPGetUserInfoResponse but passes it to UpdateData instead of
	/// replacing UserInfo.Data. The KyNgoForm then redraws the top-up tracker.
	/// </summary>
	public IEnumerator WaitForRequesTichLuyInfo(WWW www)
	{
		var request_code = HTTP_REQUEST_CODE.GET_TICH_LUY_INFO;
		yield return www;
		if (www.error == null)
		{
			string json = aes.Decrypt(www.text);
			HTTPGetUserInfoResponse response = JsonMapper.ToObject<HTTPGetUserInfoResponse>(json);
			if (response != null) {
				if (response.ErrorCode == HTTP_ERROR_CODE.OK) {
					
					UserInfo.UpdateData(response);
					
					KyNgoForm knform = GameMg.FormDictionary[FormName.KyNgoForm] as KyNgoForm;
					if(knform != null)
					{
						knform.UpdateTichLuyNapKNB();
					}
					
					OnRequestSuccess(request_code);
				} else {
					OnRequestFailByServerResult(request_code, response.ErrorCode, response.ErrorMsg);
				}
			} else {
				OnRequestFailByCantReadResult(request_code, www);
			}
		} else {
			OnRequestFailByNetwork(request_code, www);
		}
	}
	#endregion
	
	#region TU_LUYEN_GIUONG_HAN_NGOC
	/// <summary>
	/// Sends the event action with the caller's request fields plus Aid and Token.
	/// </summary>
	public void RequestTuLuyenGiuongHanNgoc(HTTPEventGiuongHanNgocRequest request, OnRequest waitFunc)
	{
		request.Aid = UserInfo.AID;
		request.Token = UserInfo.AccessToken;
		string json = JsonMapper.ToJson(request);
		string url = LobbyURL + "/EventGiuongHanNgoc";
		SendRequest(url, json, waitFunc, true);
	}
	
	/// <summary>
	/// Updates user data from the reply's UserInfo, then passes the whole reply to the KyNgoForm
	/// when that entry is a KyNgoForm.
	/// </summary>
	public IEnumerator WaitForRequestTuLuyenGiuongHanNgoc(WWW www)
	{
		var request_code = HTTP_REQUEST_CODE.TU_LUYEN_GIUONG_HAN_NGOC;
		yield return www;
		if (www.error == null)
		{
			string json = aes.Decrypt(www.text);
			HTTPEventGiuongHanNgocResponse response = JsonMapper.ToObject<HTTPEventGiuongHanNgocResponse>(json);
			if (response != null) {
				if (response.ErrorCode == HTTP_ERROR_CODE.OK) {
					
					UserInfo.UpdateData(response.UserInfo);
					
					KyNgoForm knform = GameMg.FormDictionary[FormName.KyNgoForm] as KyNgoForm;
					if(knform != null)
					{
						knform.UpdateTuLuyenGiuongHanNgoc(response);
					}
					
					OnRequestSuccess(request_code);
				} else {
					OnRequestFailByServerResult(request_code, response.ErrorCode, response.ErrorMsg);
				}
			} else {
				OnRequestFailByCantReadResult(request_code, www);
			}
		} else {
			OnRequestFailByNetwork(request_code, www);
		}
	}

	/// <summary>
	/// Fetches this event's state with only Aid and Token.
	/// </summary>
	public void RequestGiuongHanNgocInfo(OnRequest waitFunc)
	{
		HTTPHanNgocGetInfoRequest request = new HTTPHanNgocGetInfoRequest();
		request.Aid = UserInfo.AID;
		request.Token = UserInfo.AccessToken;
		string json = JsonMapper.ToJson(request);
		string url = LobbyURL + "/HanNgocGetInfo";
		SendRequest(url, json, waitFunc, true);
	}
	
	/// <summary>
	/// Only redraws the KyNgoForm from the reply; user data is left unchanged.
	/// </summary>
	public IEnumerator WaitForRequestGiuongHanNgocInfo(WWW www)
	{
		var request_code = HTTP_REQUEST_CODE.GET_GIUONG_HAN_NGOC_INFO;
		yield return www;
		if (www.error == null)
		{
			string json = aes.Decrypt(www.text);
			HTTPHanNgocGetInfoRespone response = JsonMapper.ToObject<HTTPHanNgocGetInfoRespone>(json);
			if (response != null) {
				if (response.ErrorCode == HTTP_ERROR_CODE.OK) {
					
					KyNgoForm knform = GameMg.FormDictionary[FormName.KyNgoForm] as KyNgoForm;
					if(knform != null)
					{
						knform.UpdateGiuongHanNgocInfo(response);
					}
					
					OnRequestSuccess(request_code);
				} else {
					OnRequestFailByServerResult(request_code, response.ErrorCode, response.ErrorMsg);
				}
			} else {
				OnRequestFailByCantReadResult(request_code, www);
			}
		} else {
			OnRequestFailByNetwork(request_code, www);
		}			
	}
	
	#endregion

	#region TY_VO_LOI_DAI
	/// <summary>
	/// Builds a fresh request with only Aid and Token and sends it to BattleURL. Unlike
	/// RequestCuopTieu, it sends no ServerId.
	/// </summary>
	public void RequestTyVoLoiDai(OnRequest waitFunc)
	{
		HTTPTyVoRequest request = new HTTPTyVoRequest();
		request.Aid = UserInfo.AID;
		request.Token = UserInfo.AccessToken;
		
		string json = JsonMapper.ToJson(request);
		string url = BattleURL + "/TyVoLoiDai";
		SendRequest(url, json, waitFunc, true);
	}
	#endregion
}
