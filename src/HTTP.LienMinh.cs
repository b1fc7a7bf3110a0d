/*
 * Client-side calls to lobby endpoints for alliances (LienMinh), gift codes, a first top-up
 * reward, chat and a custom item, all written as members of the HTTP MonoBehaviour. Each request
 * method copies the account id and access token from UserInfo into a request object, serializes it
 * with LitJson, appends an endpoint name to LobbyURL and passes the result to SendRequest with the
 * caller's OnRequest callback. Each WaitFor coroutine waits on a WWW, AES-decrypts the body, maps
 * the JSON to a response type and checks its ErrorCode. On OK it writes into shared state (user
 * info, lienMinhInfo, the two chat lists) and then notifies forms taken from
 * gameMg.FormDictionary. A network error, an unreadable reply and a server error each go to their
 * own failure callback, and success goes to OnRequestSuccess, all keyed by an HTTP_REQUEST_CODE.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;

public partial class HTTP : MonoBehaviour
{
	/// <summary>
	/// Handles a reply that carries a reward list. On OK it applies the server's user update, opens
	/// the reward-list popup with a fixed Vietnamese title and message, then opens the NapScoin
	/// popup, and finally reports success.
	/// </summary>
	public IEnumerator WaitForNhanThuongNapTienLanDau(WWW www)
	{
		// This code is what every success or failure callback in this coroutine receives to
		// identify the call.
		HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.NHAN_THUONG_NAP_TIEN_LAN_DAU;

		// Suspends the coroutine until the WWW has finished, so error and text are only read after
		// the transfer is complete.
		yield return www;
		if (www.error == null)
		{
			// The body is decrypted with the shared aes helper before parsing. Every WaitFor
			// coroutine in this class expects its reply in this encrypted form.
			string json = aes.Decrypt(www.text);
			HTTPDanhSachPhanThuongResponse response = JsonMapper.ToObject<HTTPDanhSachPhanThuongResponse>(json);
			if (response != null)
			{
				// A non-OK ErrorCode is passed with the server's ErrorMsg to
				// OnRequestFailByServerResult, and no local state is changed on that path.
				if (response.ErrorCode == HTTP_ERROR_CODE.OK)
				{
					//Update
					UserInfo.UpdateData(response.UpdateUserInfo);
					//Show on popup
					DanhSachPhanThuongPopup.Create("Phần thưởng nạp tiền lần đầu", "Chúc mừng chưởng môn đã nhận được", response);
					// Created after the reward-list popup, so on success both popups open in this
					// order.
					NapScoinPopup.Create();
					
					// Reported only after the user data and popups are updated, so a success
					// callback already sees the new state.
					OnRequestSuccess(request_code);
				}
				else
				{
					OnRequestFailByServerResult(request_code, response.ErrorCode, response.ErrorMsg);
				}
			}
			else
			{
				OnRequestFailByCantReadResult(request_code, www);
			}
		}
		else
		{
			OnRequestFailByNetwork(request_code, www);
		}
	}

	/// <summary>
	/// Sends the entered gift code with Aid and Token. The fourth SendRequest argument is a fixed
	/// true here, as in every builder except ChatGetLienMinh, which takes it from its caller.
	/// </summary>
	public void KichHoatGiftCode(OnRequest waitFunc, string giftcode)
	{
		HTTPKichhoatGiftCode request = new HTTPKichhoatGiftCode();
		request.Aid = UserInfo.AID;
		request.Token = UserInfo.AccessToken;
		request.GiftCode = giftcode;
		string request_json = JsonMapper.ToJson(request);
		string req_url = LobbyURL + "/KichHoatGiftCode";
		SendRequest(req_url, request_json, waitFunc, true);
	}

	/// <summary>
	/// Follows the same flow as the first top-up handler and uses the same reward-list response
	/// type. It shows only the reward-list popup, with a gift-code title, and opens no second
	/// popup.
	/// </summary>
	public IEnumerator WaitForKichHoatGiftCode(WWW www)
	{
		HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.KICK_HOAT_GIFTCODE;

		yield return www;
		if (www.error == null)
		{
			string json = aes.Decrypt(www.text);
			HTTPDanhSachPhanThuongResponse response = JsonMapper.ToObject<HTTPDanhSachPhanThuongResponse>(json);
			if (response != null)
			{
				if (response.ErrorCode == HTTP_ERROR_CODE.OK)
				{
					//Update
					UserInfo.UpdateData(response.UpdateUserInfo);
					//Show on popup
					DanhSachPhanThuongPopup.Create("Kích hoạt giftcode thành công", "Chúc mừng chưởng môn đã nhận được", response);

					OnRequestSuccess(request_code);
				}
				else
				{
					OnRequestFailByServerResult(request_code, response.ErrorCode, response.ErrorMsg);
				}
			}
			else
			{
				OnRequestFailByCantReadResult(request_code, www);
			}
		}
		else
		{
			OnRequestFailByNetwork(request_code, www);
		}
	}

	/// <summary>
	/// Reuses HTTPGetInfoLienMinhRequest because this call needs only Aid, Token and an alliance
	/// Id. GetInfoLienMinh, GetThanhVienLienMinh, GetDanhSachXinGiaNhapLienMinh and QuitLienMinh
	/// send the same shape to other endpoints.
	/// </summary>
	public void XinGiaNhapLienMinh(OnRequest waitFunc, int lienMinhId)
	{
		HTTPGetInfoLienMinhRequest request = new HTTPGetInfoLienMinhRequest();
		request.Aid = UserInfo.AID;
		request.Token = UserInfo.AccessToken;
		request.Id = lienMinhId;
		string request_json = JsonMapper.ToJson(request);
		string req_url = LobbyURL + "/XinGiaNhapLienMinh";
		SendRequest(req_url, request_json, waitFunc, true);
	}

	public IEnumerator WaitForXinGiaNhapLienMinh(WWW www)
	{
		HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.XIN_GIA_NHAP_LIENMINH;

		yield return www;
		if (www.error == null)
		{
			string json = aes.Decrypt(www.text);
			// The reply is a user-info payload rather than alliance data. It is applied to
			// HTTP.Instance.userInfo before any form is told.
			HTTPGetUserInfoResponse response = JsonMapper.ToObject<HTTPGetUserInfoResponse>(json);
			if (response != null)
			{
				if (response.ErrorCode == HTTP_ERROR_CODE.OK)
				{
					HTTP.Instance.userInfo.UpdateData(response);

					// LienMinhForm is notified only while it is the active form. The user data is
					// still updated and success is still reported when another form is showing.
					if (gameMg.ActiveForm == FormName.LienMinhForm)
					{
						// The cast assumes the dictionary entry under FormName.LienMinhForm is a
						// LienMinhForm. Any other type would make it throw InvalidCastException.
						LienMinhForm lienminhForm = (LienMinhForm)gameMg.FormDictionary[FormName.LienMinhForm];
						lienminhForm.OnXinGiaNhapLienMinhSuccess();
					}

					OnRequestSuccess(request_code);
				}
				else
				{
					OnRequestFailByServerResult(request_code, response.ErrorCode, response.ErrorMsg);
				}
			}
			else
			{
				OnRequestFailByCantReadResult(request_code, www);
			}
		}
		else
		{
			OnRequestFailByNetwork(request_code, www);
		}
	}

	/// <summary>
	/// Asks for the details of the alliance with the given id. The reply is handled as an
	/// HTTPGetInfoLienMinhResponse.
	/// </summary>
	public void GetInfoLienMinh(OnRequest waitFunc, int lienMinhId)
	{
		HTTPGetInfoLienMinhRequest request = new HTTPGetInfoLienMinhRequest();
		request.Aid = UserInfo.AID;
		request.Token = UserInfo.AccessToken;
		request.Id = lienMinhId;
		string request_json = JsonMapper.ToJson(request);
		string req_url = LobbyURL + "/GetInfoLienMinh";
		SendRequest(req_url, request_json, waitFunc, true);
	}

	public IEnumerator WaitForGetInfoLienMinh(WWW www)
	{
		HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.GET_INFO_LIENMINH;

		yield return www;
		if (www.error == null)
		{
			string json = aes.Decrypt(www.text);
			HTTPGetInfoLienMinhResponse response = JsonMapper.ToObject<HTTPGetInfoLienMinhResponse>(json);
			if (response != null)
			{
				if (response.ErrorCode == HTTP_ERROR_CODE.OK)
				{
					// Caches the alliance info on the shared instance before the form is notified.
					// Code that later reads lienMinhInfo then gets the same object the form was
					// given.
					instance.lienMinhInfo = response.LienMinhInfo;


					if (gameMg.ActiveForm == FormName.LienMinhForm)
					{
						LienMinhForm lienminhForm = (LienMinhForm)gameMg.FormDictionary[FormName.LienMinhForm];
						lienminhForm.OnGetInfoLienMinhSuccess(response.LienMinhInfo);
					}

					OnRequestSuccess(request_code);
				}
				else
				{
					OnRequestFailByServerResult(request_code, response.ErrorCode, response.ErrorMsg);
				}
			}
			else
			{
				OnRequestFailByCantReadResult(request_code, www);
			}
		}
		else
		{
			OnRequestFailByNetwork(request_code, www);
		}
	}

	/// <summary>
	/// Applies a user-info reply, then tells LienMinhForm. Results are reported under the
	/// GET_USER_INFO request code.
	/// </summary>
	public IEnumerator WaitForGetLienMinhUserInfo(WWW www)
	{
		HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.GET_USER_INFO;

		yield return www;
		if (www.error == null)
		{
			string json = aes.Decrypt(www.text);
			HTTPGetUserInfoResponse response = JsonMapper.ToObject<HTTPGetUserInfoResponse>(json);
			if (response != null)
			{
				if (response.ErrorCode == HTTP_ERROR_CODE.OK)
				{
					HTTP.Instance.userInfo.UpdateData(response);

					// Unlike most handlers here, it fetches the form without checking ActiveForm.
					// FormDictionary must therefore already hold a LienMinhForm entry when this
					// reply arrives.
					LienMinhForm lienminhForm = (LienMinhForm)gameMg.FormDictionary[FormName.LienMinhForm];
					lienminhForm.OnGetLienMinhUserInfoSuccess();

					OnRequestSuccess(request_code);
				}
				else
				{
					OnRequestFailByServerResult(request_code, response.ErrorCode, response.ErrorMsg);
				}
			}
			else
			{
				OnRequestFailByCantReadResult(request_code, www);
			}
		}
		else
		{
			OnRequestFailByNetwork(request_code, www);
		}
	}

	/// <summary>
	/// Searches alliances by display name. The name is sent exactly as given, with no trimming or
	/// empty check here.
	/// </summary>
	public void FindLienMinh(OnRequest waitFunc, string lienMinhName)
	{
		HTTPFindLienMinhRequest request = new HTTPFindLienMinhRequest();
		request.Aid = UserInfo.AID;
		request.Token = UserInfo.AccessToken;
		request.DisplayName = lienMinhName;
		string request_json = JsonMapper.ToJson(request);
		string req_url = LobbyURL + "/FindLienMinh";
		SendRequest(req_url, request_json, waitFunc, true);
	}

	/// <summary>
	/// On success the matched list DanhSachLM goes straight to the form and is not cached on this
	/// object. If LienMinhForm is not active, the result is only reported through OnRequestSuccess.
	/// </summary>
	public IEnumerator WaitForFindLienMinh(WWW www)
	{
		HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.FIND_LIENMINH;

		yield return www;
		if (www.error == null)
		{
			string json = aes.Decrypt(www.text);
			HTTPFindLienMinhResponse response = JsonMapper.ToObject<HTTPFindLienMinhResponse>(json);
			if (response != null)
			{
				if (response.ErrorCode == HTTP_ERROR_CODE.OK)
				{
					if (gameMg.ActiveForm == FormName.LienMinhForm)
					{
						LienMinhForm lienminhForm = (LienMinhForm)gameMg.FormDictionary[FormName.LienMinhForm];
						lienminhForm.OnFindLienMinhSuccess(response.DanhSachLM);
					}

					OnRequestSuccess(request_code);
				}
				else
				{
					OnRequestFailByServerResult(request_code, response.ErrorCode, response.ErrorMsg);
				}
			}
			else
			{
				OnRequestFailByCantReadResult(request_code, www);
			}
		}
		else
		{
			OnRequestFailByNetwork(request_code, www);
		}
	}

	/// <summary>
	/// Parses the same HTTPFindLienMinhResponse as a search and passes its DanhSachLM to the form's
	/// ranking handler. It reports under FIND_LIENMINH, the same code the search handler uses.
	/// </summary>
	public IEnumerator WaitForGetBangXepHangLienMinh(WWW www)
	{
		HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.FIND_LIENMINH;

		yield return www;
		if (www.error == null)
		{
			string json = aes.Decrypt(www.text);
			HTTPFindLienMinhResponse response = JsonMapper.ToObject<HTTPFindLienMinhResponse>(json);
			if (response != null)
			{
				if (response.ErrorCode == HTTP_ERROR_CODE.OK)
				{
					if (gameMg.ActiveForm == FormName.LienMinhForm)
					{
						LienMinhForm lienminhForm = (LienMinhForm)gameMg.FormDictionary[FormName.LienMinhForm];
						lienminhForm.OnGetBangXepHangLienMinhSuccess(response.DanhSachLM);
					}

					OnRequestSuccess(request_code);
				}
				else
				{
					OnRequestFailByServerResult(request_code, response.ErrorCode, response.ErrorMsg);
				}
			}
			else
			{
				OnRequestFailByCantReadResult(request_code, www);
			}
		}
		else
		{
			OnRequestFailByNetwork(request_code, www);
		}
	}

	/// <summary>
	/// Asks the server to create an alliance with the given display name for the current account.
	/// </summary>
	public void CreateLienMinh(OnRequest waitFunc, string lienminhName)
	{
		HTTPCreateLienMinhRequest request = new HTTPCreateLienMinhRequest();
		request.Aid = UserInfo.AID;
		request.Token = UserInfo.AccessToken;
		request.DisplayName = lienminhName;
		string request_json = JsonMapper.ToJson(request);
		string req_url = LobbyURL + "/CreateLienMinh";
		SendRequest(req_url, request_json, waitFunc, true);
	}

	public IEnumerator WaitForCreateLienMinh(WWW www)
	{
		HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.CREATE_LIENMINH;

		yield return www;
		if (www.error == null)
		{
			string json = aes.Decrypt(www.text);
			HTTPCreateLienMinhRespone response = JsonMapper.ToObject<HTTPCreateLienMinhRespone>(json);
			if (response != null)
			{
				if (response.ErrorCode == HTTP_ERROR_CODE.OK)
				{
					// The creation popup is released first, before any state update or form call.
					TaoLienMinhPopup.Release();

					// The reply holds the account's updated alliance data as LienMinhAccount and
					// the new alliance as LienMinh. Both are stored before the form is touched.
					HTTP.Instance.userInfo.UpdateData(response.LienMinhAccount);
					lienMinhInfo = response.LienMinh;

					if (gameMg.ActiveForm == FormName.LienMinhForm)
					{
						LienMinhForm lienminhForm = (LienMinhForm)gameMg.FormDictionary[FormName.LienMinhForm];
						// AccountInfoGUI on the form's object is re-synced before
						// OnCreateLienMinhSuccess, so the account display reads the user data
						// updated just above.
						lienminhForm.GetComponent<AccountInfoGUI>().SyncWithNetworkData();
						lienminhForm.OnCreateLienMinhSuccess(response.LienMinh);
					}

					OnRequestSuccess(request_code);
				}
				else
				{
					OnRequestFailByServerResult(request_code, response.ErrorCode, response.ErrorMsg);
				}
			}
			else
			{
				OnRequestFailByCantReadResult(request_code, www);
			}
		}
		else
		{
			OnRequestFailByNetwork(request_code, www);
		}
	}

	/// <summary>
	/// Requests the member list of the alliance with the given id.
	/// </summary>
	public void GetThanhVienLienMinh(OnRequest waitFunc, int id)
	{
		HTTPGetInfoLienMinhRequest request = new HTTPGetInfoLienMinhRequest();
		request.Aid = UserInfo.AID;
		request.Token = UserInfo.AccessToken;
		request.Id = id;
		string request_json = JsonMapper.ToJson(request);
		string req_url = LobbyURL + "/GetThanhVienLienMinh";
		SendRequest(req_url, request_json, waitFunc, true);
	}

	public IEnumerator WaitForGetThanhVienLienMinh(WWW www)
	{
		HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.GET_THANH_VIEN_LIENMINH;

		yield return www;
		if (www.error == null)
		{
			string json = aes.Decrypt(www.text);
			// Member lists and join-request lists share HTTPGetThanhVienLienMinhResponse. This
			// handler reads its DanhSachThanhVien field.
			HTTPGetThanhVienLienMinhResponse response = JsonMapper.ToObject<HTTPGetThanhVienLienMinhResponse>(json);
			if (response != null)
			{
				if (response.ErrorCode == HTTP_ERROR_CODE.OK)
				{
					if (gameMg.ActiveForm == FormName.LienMinhForm)
					{
						LienMinhForm lienminhForm = (LienMinhForm)gameMg.FormDictionary[FormName.LienMinhForm];
						lienminhForm.OnGetThanhVienLienMinhSuccess(response.DanhSachThanhVien);
					}

					OnRequestSuccess(request_code);
				}
				else
				{
					OnRequestFailByServerResult(request_code, response.ErrorCode, response.ErrorMsg);
				}
			}
			else
			{
				OnRequestFailByCantReadResult(request_code, www);
			}
		}
		else
		{
			OnRequestFailByNetwork(request_code, www);
		}
	}

	/// <summary>
	/// Requests the pending join requests of the alliance with the given id.
	/// </summary>
	public void GetDanhSachXinGiaNhapLienMinh(OnRequest waitFunc, int id)
	{
		HTTPGetInfoLienMinhRequest request = new HTTPGetInfoLienMinhRequest();
		request.Aid = UserInfo.AID;
		request.Token = UserInfo.AccessToken;
		request.Id = id;
		string request_json = JsonMapper.ToJson(request);
		string req_url = LobbyURL + "/GetDanhSachXinGiaNhapLienMinh";
		SendRequest(req_url, request_json, waitFunc, true);
	}

	public IEnumerator WaitForGetDanhSachXinGiaNhapLienMinh(WWW www)
	{
		HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.GET_DANH_SACH_GIA_NHAP_LIENMINH;

		yield return www;
		if (www.error == null)
		{
			string json = aes.Decrypt(www.text);
			// Reads the DanhSachXinGiaNhap field of the shared member-list response type.
			HTTPGetThanhVienLienMinhResponse response = JsonMapper.ToObject<HTTPGetThanhVienLienMinhResponse>(json);
			if (response != null)
			{
				if (response.ErrorCode == HTTP_ERROR_CODE.OK)
				{
					if (gameMg.ActiveForm == FormName.LienMinhForm)
					{
						LienMinhForm lienminhForm = (LienMinhForm)gameMg.FormDictionary[FormName.LienMinhForm];
						lienminhForm.OnGetDanhSachGiaNhapLienMinhSuccess(response.DanhSachXinGiaNhap);
					}

					OnRequestSuccess(request_code);
				}
				else
				{
					OnRequestFailByServerResult(request_code, response.ErrorCode, response.ErrorMsg);
				}
			}
			else
			{
				OnRequestFailByCantReadResult(request_code, www);
			}
		}
		else
		{
			OnRequestFailByNetwork(request_code, www);
		}
	}

	/// <summary>
	/// status, memberId and the all flag are forwarded unchanged. No value is checked or limited on
	/// the client.
	/// </summary>
	public void XacNhanGiaNhapLienMinh(OnRequest waitFunc, int lienMinhId, int memberId, int status, bool all)
	{
		HTTPXacNhanGiaNhapLienMinhRequest request = new HTTPXacNhanGiaNhapLienMinhRequest();
		request.Aid = UserInfo.AID;
		request.Token = UserInfo.AccessToken;
		request.LienminhID = lienMinhId;
		request.MemberId = memberId;
		request.Status = status;
		request.All = all;
		string request_json = JsonMapper.ToJson(request);
		string req_url = LobbyURL + "/XacNhanGiaNhapLienMinh";
		SendRequest(req_url, request_json, waitFunc, true);
	}

	/// <summary>
	/// The reply's DanhSachXinGiaNhap is passed to the same form handler that
	/// GetDanhSachXinGiaNhapLienMinh uses, so the displayed list is replaced with the server's
	/// version after this call.
	/// </summary>
	public IEnumerator WaitForXacNhanGiaNhapLienMinh(WWW www)
	{
		HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.XAC_NHAN_GIA_NHAP_LIENMINH;

		yield return www;
		if (www.error == null)
		{
			string json = aes.Decrypt(www.text);
			HTTPGetThanhVienLienMinhResponse response = JsonMapper.ToObject<HTTPGetThanhVienLienMinhResponse>(json);
			if (response != null)
			{
				if (response.ErrorCode == HTTP_ERROR_CODE.OK)
				{
					if (gameMg.ActiveForm == FormName.LienMinhForm)
					{
						LienMinhForm lienminhForm = (LienMinhForm)gameMg.FormDictionary[FormName.LienMinhForm];
						lienminhForm.OnGetDanhSachGiaNhapLienMinhSuccess(response.DanhSachXinGiaNhap);
					}

					OnRequestSuccess(request_code);
				}
				else
				{
					OnRequestFailByServerResult(request_code, response.ErrorCode, response.ErrorMsg);
				}
			}
			else
			{
				OnRequestFailByCantReadResult(request_code, www);
			}
		}
		else
		{
			OnRequestFailByNetwork(request_code, www);
		}
	}

	/// <summary>
	/// Sends the alliance id as Id and the chosen member as MemberId.
	/// </summary>
	public void DuoiRaKhoiLienMinh(OnRequest waitFunc, int lienMinhId, int memberId)
	{
		HTTPDuoiRaKhoiLienMinhRequest request = new HTTPDuoiRaKhoiLienMinhRequest();
		request.Aid = UserInfo.AID;
		request.Token = UserInfo.AccessToken;
		request.Id = lienMinhId;
		request.MemberId = memberId;
		string request_json = JsonMapper.ToJson(request);
		string req_url = LobbyURL + "/DuoiRaKhoiLienMinh";
		SendRequest(req_url, request_json, waitFunc, true);
	}

	/// <summary>
	/// The reply's DanhSachThanhVien, the member list returned by the server after the call, goes
	/// to the form's removal handler.
	/// </summary>
	public IEnumerator WaitForDuoiRaKhoiLienMinh(WWW www)
	{
		HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.DUOI_RA_KHOI_LIENMINH;

		yield return www;
		if (www.error == null)
		{
			string json = aes.Decrypt(www.text);
			HTTPGetThanhVienLienMinhResponse response = JsonMapper.ToObject<HTTPGetThanhVienLienMinhResponse>(json);
			if (response != null)
			{
				if (response.ErrorCode == HTTP_ERROR_CODE.OK)
				{
					if (gameMg.ActiveForm == FormName.LienMinhForm)
					{
						LienMinhForm lienminhForm = (LienMinhForm)gameMg.FormDictionary[FormName.LienMinhForm];
						lienminhForm.OnDuoiRaKhoiLienMinhLienMinhSuccess(response.DanhSachThanhVien);
					}

					OnRequestSuccess(request_code);
				}
				else
				{
					OnRequestFailByServerResult(request_code, response.ErrorCode, response.ErrorMsg);
				}
			}
			else
			{
				OnRequestFailByCantReadResult(request_code, www);
			}
		}
		else
		{
			OnRequestFailByNetwork(request_code, www);
		}
	}

	/// <summary>
	/// Sends only Aid, Token and the alliance id to the QuitLienMinh endpoint.
	/// </summary>
	public void QuitLienMinh(OnRequest waitFunc, int id)
	{
		HTTPGetInfoLienMinhRequest request = new HTTPGetInfoLienMinhRequest();
		request.Aid = UserInfo.AID;
		request.Token = UserInfo.AccessToken;
		request.Id = id;
		string request_json = JsonMapper.ToJson(request);
		string req_url = LobbyURL + "/QuitLienMinh";
		SendRequest(req_url, request_json, waitFunc, true);
	}

	public IEnumerator WaitForQuitLienMinh(WWW www)
	{
		HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.THOAT_LIENMINH;

		yield return www;
		if (www.error == null)
		{
			string json = aes.Decrypt(www.text);
			HTTPGetUserInfoResponse response = JsonMapper.ToObject<HTTPGetUserInfoResponse>(json);
			if (response != null)
			{
				if (response.ErrorCode == HTTP_ERROR_CODE.OK)
				{
					// Clears the cached alliance before applying the returned user info. The form
					// therefore never sees the old alliance paired with the new user data.
					instance.lienMinhInfo = null;
					instance.UserInfo.UpdateData(response);

					if (gameMg.ActiveForm == FormName.LienMinhForm)
					{
						LienMinhForm lienminhForm = (LienMinhForm)gameMg.FormDictionary[FormName.LienMinhForm];
						lienminhForm.OnThoatLienMinhSuccess();
					}

					OnRequestSuccess(request_code);
				}
				else
				{
					OnRequestFailByServerResult(request_code, response.ErrorCode, response.ErrorMsg);
				}
			}
			else
			{
				OnRequestFailByCantReadResult(request_code, www);
			}
		}
		else
		{
			OnRequestFailByNetwork(request_code, www);
		}
	}

	/// <summary>
	/// Sends Aid, Token and the free flag. No alliance id is included in this request.
	/// </summary>
	public void CongHienLienMinh(OnRequest waitFunc, bool free)
	{
		HTTPCongHienLienMinhRequest request = new HTTPCongHienLienMinhRequest();
		request.Aid = UserInfo.AID;
		request.Token = UserInfo.AccessToken;
		request.Free = free;
		string request_json = JsonMapper.ToJson(request);
		string req_url = LobbyURL + "/CongHienLienMinh";
		SendRequest(req_url, request_json, waitFunc, true);
	}

	public IEnumerator WaitForCongHienLienMinh(WWW www)
	{
		HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.CONG_HIEN_LIENMINH;

		yield return www;
		if (www.error == null)
		{
			string json = aes.Decrypt(www.text);
			HTTPCongHienLienMinhResponse response = JsonMapper.ToObject<HTTPCongHienLienMinhResponse>(json);
			if (response != null)
			{
				if (response.ErrorCode == HTTP_ERROR_CODE.OK)
				{
					instance.UserInfo.UpdateData(response.LienMinhAccount);
					// The alliance info sits one level deeper in this reply
					// (LienMinh.LienMinhInfo). If LienMinh is null, this line throws before the
					// form is notified.
					HTTP.Instance.lienMinhInfo = response.LienMinh.LienMinhInfo;

					if (gameMg.ActiveForm == FormName.LienMinhForm)
					{
						LienMinhForm lienminhForm = (LienMinhForm)gameMg.FormDictionary[FormName.LienMinhForm];
						lienminhForm.GetComponent<AccountInfoGUI>().SyncWithNetworkData();
						lienminhForm.OnCongHienLienMinhSuccess();
					}

					OnRequestSuccess(request_code);
				}
				else
				{
					OnRequestFailByServerResult(request_code, response.ErrorCode, response.ErrorMsg);
				}
			}
			else
			{
				OnRequestFailByCantReadResult(request_code, www);
			}
		}
		else
		{
			OnRequestFailByNetwork(request_code, www);
		}
	}

	/// <summary>
	/// The only builder whose fourth SendRequest argument comes from the caller, through
	/// showLoading. Nothing is sent beyond Aid and Token.
	/// </summary>
	public void ChatGetLienMinh(OnRequest waitFunc, bool showLoading)
	{
		HTTPChatGetLienMinhRequest request = new HTTPChatGetLienMinhRequest();
		request.Aid = UserInfo.AID;
		request.Token = UserInfo.AccessToken;
		string request_json = JsonMapper.ToJson(request);
		string req_url = LobbyURL + "/ChatGetLienMinh";
		SendRequest(req_url, request_json, waitFunc, showLoading);
	}

	/// <summary>
	/// One reply refreshes two caches: the general chat list from ChatQuery and the alliance chat
	/// list from ChatLienMinhQuery.
	/// </summary>
	public IEnumerator WaitForChatGetLienMinh(WWW www)
	{
		HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.LIEN_MINH_CHAT_GET;

		yield return www;
		if (www.error == null)
		{
			string json = aes.Decrypt(www.text);
			HTTPChatGetLienMinhResponse response = JsonMapper.ToObject<HTTPChatGetLienMinhResponse>(json);
			if (response != null)
			{
				if (response.ErrorCode == HTTP_ERROR_CODE.OK)
				{
					//for Tro chuyen
					int new_last_idx = -1;
					// new_last_idx becomes the Index of the last element of the reply, or stays -1
					// when the reply list is empty. The reply list must be non-null, because Count
					// is read here without a check.
					if (response.ChatQuery.Count > 0)
					{
						new_last_idx = response.ChatQuery[response.ChatQuery.Count - 1].Index;
					}
					int old_last_idx = -1;
					// ChatList must be non-null, because its Count is read without a check. An
					// empty cache gives -1.
					if (ChatList.Count > 0)
					{
						old_last_idx = ChatList[ChatList.Count - 1].Index;
					}
					// The cache is swapped only for a strictly newer last Index. With a cached
					// last of 41, a reply ending at 43 replaces it and a reply ending at 41 keeps
					// it. An empty reply (-1) never clears a non-empty cache, and when both are
					// empty -1 > -1 is false, so nothing changes.
					if (new_last_idx > old_last_idx)
					{
						ChatList = response.ChatQuery;
					}

					//for lien minh
					new_last_idx = -1;
					// Repeats the same comparison for the alliance chat. Both indexes are reset to
					// -1 first, so values from the general chat cannot carry over.
					if (response.ChatLienMinhQuery.Count > 0)
					{
						new_last_idx = response.ChatLienMinhQuery[response.ChatLienMinhQuery.Count - 1].Index;
					}
					old_last_idx = -1;
					if (LienMinhChatList.Count > 0)
					{
						old_last_idx = LienMinhChatList[LienMinhChatList.Count - 1].Index;
					}
					if (new_last_idx > old_last_idx)
					{
						LienMinhChatList = response.ChatLienMinhQuery;
					}

					// TroChuyenForm is fetched and synced whichever form is active, so
					// FormDictionary must hold its entry. The alliance chat view is synced before
					// the general one.
					TroChuyenForm form = (TroChuyenForm)gameMg.FormDictionary[FormName.TroChuyenForm];
					form.SyncLienMinhWithNetworkData();
					form.SyncWithNetworkData();
					OnRequestSuccess(request_code);
				}
				else
				{
					OnRequestFailByServerResult(request_code, response.ErrorCode, response.ErrorMsg);
				}
			}
			else
			{
				OnRequestFailByCantReadResult(request_code, www);
			}
		}
		else
		{
			OnRequestFailByNetwork(request_code, www);
		}
	}

	/// <summary>
	/// Posts a chat message with the given content to the alliance chat endpoint.
	/// </summary>
	public void ChatSendLienMinh(OnRequest waitFunc, string content)
	{
		HTTPChatSendRequest request = new HTTPChatSendRequest();
		request.Aid = UserInfo.AID;
		request.Token = UserInfo.AccessToken;
		request.Content = content;
		string request_json = JsonMapper.ToJson(request);
		string req_url = LobbyURL + "/ChatSendLienMinh";
		SendRequest(req_url, request_json, waitFunc, true);
	}

	/// <summary>
	/// Parses the send reply as HTTPChatGetResponse and treats its ChatQuery as alliance chat. It
	/// is compared with LienMinhChatList by the same newest-Index rule, and only the alliance chat
	/// view is resynced.
	/// </summary>
	public IEnumerator WaitForLienMinhChatSend(WWW www)
	{
		HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.LIEN_MINH_CHAT_SEND;

		yield return www;
		if (www.error == null)
		{
			string json = aes.Decrypt(www.text);
			HTTPChatGetResponse response = JsonMapper.ToObject<HTTPChatGetResponse>(json);
			if (response != null)
			{
				if (response.ErrorCode == HTTP_ERROR_CODE.OK)
				{
					int new_last_idx = -1;
					if (response.ChatQuery.Count > 0)
					{
						new_last_idx = response.ChatQuery[response.ChatQuery.Count - 1].Index;
					}
					int old_last_idx = -1;
					if (LienMinhChatList.Count > 0)
					{
						old_last_idx = LienMinhChatList[LienMinhChatList.Count - 1].Index;
					}
					if (new_last_idx > old_last_idx)
					{
						LienMinhChatList = response.ChatQuery;
					}

					TroChuyenForm form = (TroChuyenForm)gameMg.FormDictionary[FormName.TroChuyenForm];
					form.SyncLienMinhWithNetworkData();
					OnRequestSuccess(request_code);
				}
				else
				{
					OnRequestFailByServerResult(request_code, response.ErrorCode, response.ErrorMsg);
				}
			}
			else
			{
				OnRequestFailByCantReadResult(request_code, www);
			}
		}
		else
		{
			OnRequestFailByNetwork(request_code, www);
		}
	}

	/// <summary>
	/// Sends the alliance id as Id together with chanNguyenID as ChanNguyenID.
	/// </summary>
	public void QuayXoSoLienMinh(OnRequest waitFunc, int lienMinhID, int chanNguyenID)
	{
		HTTPQuayXoSoLienMinhRequest request = new HTTPQuayXoSoLienMinhRequest();
		request.Aid = UserInfo.AID;
		request.Token = UserInfo.AccessToken;
		request.Id = lienMinhID;
		request.ChanNguyenID = chanNguyenID;
		string request_json = JsonMapper.ToJson(request);
		string req_url = LobbyURL + "/QuayXoSoLienMinh";
		SendRequest(req_url, request_json, waitFunc, true);
	}

	public IEnumerator WaitForQuayXoSoLienMinh(WWW www)
	{
		HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.QUAY_XO_SO_LIEN_MINH;

		yield return www;
		if (www.error == null)
		{
			string json = aes.Decrypt(www.text);
			HTTPQuayXoSoLienMinhResponse response = JsonMapper.ToObject<HTTPQuayXoSoLienMinhResponse>(json);
			if (response != null)
			{
				if (response.ErrorCode == HTTP_ERROR_CODE.OK)
				{
					// The user update is nested inside the reward, PhanThuong.UpdateUserInfo, and
					// is applied before the account display is resynced.
					UserInfo.UpdateData(response.PhanThuong.UpdateUserInfo);

					// The form is fetched without checking ActiveForm, so a LienMinhForm entry
					// must exist. It receives KetQua, FriendName and the reward after its
					// AccountInfoGUI is synced.
					LienMinhForm lienminhForm = (LienMinhForm)gameMg.FormDictionary[FormName.LienMinhForm];
					lienminhForm.GetComponent<AccountInfoGUI>().SyncWithNetworkData();

					lienminhForm.OnQuayXoSoSuccess(response.KetQua, response.FriendName, response.PhanThuong);
					OnRequestSuccess(request_code);
				}
				else
				{
					OnRequestFailByServerResult(request_code, response.ErrorCode, response.ErrorMsg);
				}
			}
			else
			{
				OnRequestFailByCantReadResult(request_code, www);
			}
		}
		else
		{
			OnRequestFailByNetwork(request_code, www);
		}
	}

	/// <summary>
	/// Sends the text thongbao as Thongbao for the alliance with the given id.
	/// </summary>
	public void SetThongBaoLienMinh(OnRequest waitFunc, int id, string thongbao)
	{
		HTTPSetThongBaoLienMinh request = new HTTPSetThongBaoLienMinh();
		request.Aid = UserInfo.AID;
		request.Token = UserInfo.AccessToken;
		request.Id = id;
		request.Thongbao = thongbao;
		string request_json = JsonMapper.ToJson(request);
		string req_url = LobbyURL + "/SetThongBaoLienMinh";
		SendRequest(req_url, request_json, waitFunc, true);
	}

	public IEnumerator WaitForSetThongBaoLienMinh(WWW www)
	{
		HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.SET_THONG_BAO_LIEN_MINH;

		yield return www;

		if (www.error == null)
		{
			string json = aes.Decrypt(www.text);
			// The reply is the full alliance info. It is cached like in GetInfoLienMinh, but the
			// form is notified without checking ActiveForm.
			HTTPGetInfoLienMinhResponse response = JsonMapper.ToObject<HTTPGetInfoLienMinhResponse>(json);
			if (response != null)
			{
				if (response.ErrorCode == HTTP_ERROR_CODE.OK)
				{
					instance.lienMinhInfo = response.LienMinhInfo;

					LienMinhForm lienminhForm = (LienMinhForm)gameMg.FormDictionary[FormName.LienMinhForm];
					lienminhForm.OnGetInfoLienMinhSuccess(response.LienMinhInfo);

					OnRequestSuccess(request_code);
				}
				else
				{
					OnRequestFailByServerResult(request_code, response.ErrorCode, response.ErrorMsg);
				}
			}
			else
			{
				OnRequestFailByCantReadResult(request_code, www);
			}
		}
		else
		{
			OnRequestFailByNetwork(request_code, www);
		}
	}

	/// <summary>
	/// Sends hop_id as HopID, with Aid and Token, to the UseCustomItem endpoint.
	/// </summary>
	public void UseCustomItem(OnRequest waitFunc, int hop_id)
	{
		HTTPUseCustomItem request = new HTTPUseCustomItem();
		request.Aid = UserInfo.AID;
		request.Token = UserInfo.AccessToken;
		request.HopID = hop_id;
		string request_json = JsonMapper.ToJson(request);
		string req_url = LobbyURL + "/UseCustomItem";
		SendRequest(req_url, request_json, waitFunc, true);
	}
}
