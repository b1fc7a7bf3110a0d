/*
 * Client-side senders and response handlers for a group of event features shown on the KyNgo form.
 * Each sender stamps the account id and access token from UserInfo onto a request object,
 * serializes it to JSON with LitJson, appends an endpoint path to LobbyURL and passes both to
 * SendRequest along with the caller's OnRequest callback. Each WaitFor coroutine waits for the WWW
 * download, decrypts the body with the shared aes instance, maps it to a response type and takes
 * one of four outcomes: success, server error code, unreadable body or network error. On success
 * most handlers merge returned user data into UserInfo, and some show a reward list popup with
 * localized text. Every handler then makes KyNgoForm the active form and pushes the result into it
 * before reporting success, so UserInfo, GameMg.ActiveForm and GameMg.FormDictionary are the state
 * they all share.
 */
using UnityEngine;
using System.Collections;
using System;
using LitJson;
using System.Security.Cryptography;

public partial class HTTP : MonoBehaviour
{
    #region NHAN_THUONG_NHAT_TAM_NHI_DUNG

    /// <summary>
    /// Coroutine for the Nhat Tam Nhi Dung reward claim. Every WaitFor method below repeats this
    /// same four-way branching; they differ mainly in request code, response type, whether user
    /// data and a popup are applied, and which KyNgoForm method receives the result.
    /// </summary>
    public IEnumerator WaitForRequestNhanThuongNTND(WWW www)
    {
        // The request code is fixed before the yield so that every branch, success or failure,
        // reports the same code to the OnRequest callbacks, which use it to tell which request
        // finished.
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.EVENT_NTND;

        // Yielding the WWW suspends the coroutine until Unity finishes the download; reading error
        // or text before this point would see a request that has not completed.
        yield return www;
		
		// A non-null error means the transfer itself failed, and the body is never decrypted or
		// parsed in that case; only the network failure callback runs.
		if (www.error == null) 
		{
            // The body arrives encrypted and must be decrypted before LitJson can map it. If
            // decryption or mapping throws on a malformed body, the coroutine stops here and none
            // of the three failure callbacks is called.
            String json = aes.Decrypt(www.text);
            HTTPNhanThuongNhatTamNhiDungResponse response = JsonMapper.ToObject<HTTPNhanThuongNhatTamNhiDungResponse>(json);
            // A null result from the mapper is reported as an unreadable body, kept apart from an
            // error code the server sends back in a well-formed response.
            if (response != null)
            {
                // Only HTTP_ERROR_CODE.OK takes the success path; any other code is passed on with
                // ErrorMsg so the failure callback can show the server's message.
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    // User data nested in the reward list is merged before the popup and the form
                    // refresh, so anything they read from UserInfo already reflects the claim.
                    UserInfo.UpdateData(response.DanhSachPhanThuong.UpdateUserInfo);
                    var title = Localization.instance.Get("KNNTNDDSPTLabel");
					var content = Localization.instance.Get("KNNTNDDSPTDesc");
                    // The popup gets localized title and description keys specific to this event
                    // plus the same reward object whose user update was merged above.
                    DanhSachPhanThuongPopup.Create(title, content, response.DanhSachPhanThuong);

                    // If another form became active while the request was pending, the KyNgo form
                    // is made active again before it is updated, so the result lands on the
                    // visible form.
                    if (GameMg.ActiveForm != FormName.KyNgoForm)
                    {
                        GameMg.ActiveForm = FormName.KyNgoForm;
                    }

                    // The as cast yields null instead of throwing when the stored entry is not a
                    // KyNgoForm, which is why the null check follows; with a null form the success
                    // callback still runs.
                    KyNgoForm knform = (GameMg.FormDictionary[FormName.KyNgoForm] as KyNgoForm);
                    if(knform != null)
                    {
                        // The whole response is handed over so the form can refresh its NTND panel
                        // from it.
                        knform.UpdateNTNDInfo(response);
                    }

                    // Success is reported last, after UserInfo and the form have both been
                    // updated, so code reacting to the callback sees the new state.
                    OnRequestSuccess(request_code);
                }
                else
                {
                    // The response was readable but the server refused the action; its code and
                    // message are forwarded unchanged and no local state is touched.
                    OnRequestFailByServerResult(request_code, response.ErrorCode, response.ErrorMsg);
                }
            }
            else
            {
                // Reached when the decrypted text mapped to null; the raw WWW is passed so the
                // callback can inspect what came back.
                OnRequestFailByCantReadResult(request_code, www);
            }
		}
		else
		{
            // Network failure branch: nothing was decrypted or applied, so UserInfo and the form
            // keep their previous state.
            OnRequestFailByNetwork(request_code, www);
		}
    }

    /// <summary>
    /// Builds a fresh request for the Thach Sanh chest reward, fills only Aid and Token, and posts
    /// it to the NhanThuongRuongThachSanh endpoint; its response type is the one read by
    /// WaitForRequestNhanThuongThachSanh.
    /// </summary>
    public void RequestNhanThuongThachSanh(OnRequest waitFunc)
    {
        HTTPNhanThuongRuongThachSanhRequest request = new HTTPNhanThuongRuongThachSanhRequest();
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;

        String strData = JsonMapper.ToJson(request);
        string url = LobbyURL + "/NhanThuongRuongThachSanh";
        // The fourth argument is the slot GetKyNgo110Info fills with its showLoading parameter;
        // here it is fixed to true.
        SendRequest(url, strData, waitFunc, true);
    }

    #endregion

    #region NHAN_THUONG_THACH_SANH

	/// <summary>
	/// Same flow as the NTND handler, with Thach Sanh response type and localization keys, ending
	/// in UpdateThachSanhInfo on the form.
	/// </summary>
	public IEnumerator WaitForRequestNhanThuongThachSanh(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.EVENT_THACH_SANH;

        yield return www;
		
		if (www.error == null) 
		{
            String json = aes.Decrypt(www.text);
            HTTPNhanThuongRuongThachSanhResponse response = JsonMapper.ToObject<HTTPNhanThuongRuongThachSanhResponse>(json);
            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    // As in the NTND handler, the user update sits inside DanhSachPhanThuong and
                    // is merged before the popup is created.
                    UserInfo.UpdateData(response.DanhSachPhanThuong.UpdateUserInfo);
                    var title = Localization.instance.Get("KNThachSanhDSPTLabel");
                    var content = Localization.instance.Get("KNThachSanhDSPTDesc");
					DanhSachPhanThuongPopup.Create(title, content, response.DanhSachPhanThuong);

                    if (GameMg.ActiveForm != FormName.KyNgoForm)
                    {
                        GameMg.ActiveForm = FormName.KyNgoForm;
                    }

                    KyNgoForm knform = (GameMg.FormDictionary[FormName.KyNgoForm] as KyNgoForm);
                    if (knform != null)
                    {
                        knform.UpdateThachSanhInfo(response);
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
    /// Same shape as RequestNhanThuongThachSanh: a new request carrying only the account id and
    /// token, posted to NhanThuongBatQuai with the loading flag fixed to true.
    /// </summary>
    public void RequestNhanThuongBatQuai(OnRequest waitFunc)
    {
        HTTPNhanThuongBatQuaiRequest request = new HTTPNhanThuongBatQuaiRequest();
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;

        String strData = JsonMapper.ToJson(request);
        string url = LobbyURL + "/NhanThuongBatQuai";
        SendRequest(url, strData, waitFunc, true);
    }

    #endregion

    #region NHAN_THUONG_BAT_QUAI

    /// <summary>
    /// Bat Quai reward handler: merges the nested user update, shows the Bat Quai reward popup,
    /// then refreshes the form through UpdateBatQuaiInfo.
    /// </summary>
    public IEnumerator WaitForRequestNhanThuongBatQuai(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.EVENT_BAT_QUAI;

        yield return www;
		
		if (www.error == null) 
		{
            String json = aes.Decrypt(www.text);
            HTTPNhanThuongBatQuaiResponse response = JsonMapper.ToObject<HTTPNhanThuongBatQuaiResponse>(json);
            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    UserInfo.UpdateData(response.DanhSachPhanThuong.UpdateUserInfo);
                    var title = Localization.instance.Get("KNBatQuaiDSPTLabel");
					var content = Localization.instance.Get("KNBatQuaiDSPTDesc");
                    DanhSachPhanThuongPopup.Create(title, content, response.DanhSachPhanThuong);

                    if (GameMg.ActiveForm != FormName.KyNgoForm)
                    {
                        GameMg.ActiveForm = FormName.KyNgoForm;
                    }

                    KyNgoForm knform = (GameMg.FormDictionary[FormName.KyNgoForm] as KyNgoForm);
                    if (knform != null)
                    {
                        knform.UpdateBatQuaiInfo(response);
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

    #endregion


    #region KY_NGO_110

    /// <summary>
    /// The only sender here that lets the caller choose the loading flag; showLoading defaults to
    /// true and is forwarded to SendRequest as given, so a caller can issue this info request with
    /// false.
    /// </summary>
    public void GetKyNgo110Info(OnRequest waitFunc, bool showLoading=true)
    {
        HTTPKyNgo110Request request = new HTTPKyNgo110Request();
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;

        String strData = JsonMapper.ToJson(request);
        String url = LobbyURL + "/GetKyNgo110Info";
        SendRequest(url, strData, waitFunc, showLoading);
    }

    /// <summary>
    /// Info-only handler: the response carries no user update and shows no popup, so on success the
    /// only change is the form refresh through UpdateKyNgo110Info.
    /// </summary>
    public IEnumerator WaitForGetKyNgo110Info(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.KY_NGO_110;

        yield return www;

        if (www.error == null)
        {
            string json = aes.Decrypt(www.text);
            HTTPKyNgo110Response response = JsonMapper.ToObject<HTTPKyNgo110Response>(json);
            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {

                    if (GameMg.ActiveForm != FormName.KyNgoForm)
                    {
                        GameMg.ActiveForm = FormName.KyNgoForm;
                    }

                    KyNgoForm knform = (GameMg.FormDictionary[FormName.KyNgoForm] as KyNgoForm);
                    if (knform != null)
                    {
                        knform.UpdateKyNgo110Info(response);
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

    #endregion

    #region LONG_MACH_GO

    /// <summary>
    /// Unlike the fixed-request senders, the caller builds this request and fills its
    /// action-specific fields; Aid and Token are then overwritten on that same object, so any
    /// values the caller put there are replaced by the current session's.
    /// </summary>
    public void LongMachGo(HTTPLongMachGoRequest request, OnRequest waitFunc)
    {
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;

        String strData = JsonMapper.ToJson(request);
        String url = LobbyURL + "/LongMachGo";
        SendRequest(url, strData, waitFunc, true);
    }

    /// <summary>
    /// Handler for the Long Mach action; no popup is shown, and the user update is read from the
    /// response itself rather than from a nested reward list.
    /// </summary>
    public IEnumerator WaitForLongMachGo(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.LONG_MACH_GO;

        yield return www;

        if (www.error == null)
        {
            string json = aes.Decrypt(www.text);
            HTTPLongMachGoResponse response = JsonMapper.ToObject<HTTPLongMachGoResponse>(json);
            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    // Merged before the form refresh so UpdateLongMachGo runs after UserInfo holds
                    // the server's new values.
                    UserInfo.UpdateData(response.UpdateUserInfo);

                    if (GameMg.ActiveForm != FormName.KyNgoForm)
                    {
                        GameMg.ActiveForm = FormName.KyNgoForm;
                    }

                    KyNgoForm knform = (GameMg.FormDictionary[FormName.KyNgoForm] as KyNgoForm);
                    if (knform != null)
                    {
                        knform.UpdateLongMachGo(response);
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

    #endregion

    #region LONG_MACH_INFO

    /// <summary>
    /// Builds a new info request each call with only Aid and Token, posting to LongMachGetInfo with
    /// the loading flag fixed to true.
    /// </summary>
    public void GetLongMachInfo(OnRequest waitFunc)
    {
        HTTPLongMachGetInfoRequest request = new HTTPLongMachGetInfoRequest();
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;

        String strData = JsonMapper.ToJson(request);
        String url = LobbyURL + "/LongMachGetInfo";
        SendRequest(url, strData, waitFunc, true);
    }

    /// <summary>
    /// Like the KyNgo110 handler this leaves UserInfo untouched and only passes the response to
    /// UpdateLongMachInfo.
    /// </summary>
    public IEnumerator WaitForGetLongMachInfo(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.GET_LONG_MACH_INFO;

        yield return www;

        if (www.error == null)
        {
            string json = aes.Decrypt(www.text);
            HTTPLongMachGetInfoResponse response = JsonMapper.ToObject<HTTPLongMachGetInfoResponse>(json);
            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {

                    if (GameMg.ActiveForm != FormName.KyNgoForm)
                    {
                        GameMg.ActiveForm = FormName.KyNgoForm;
                    }

                    KyNgoForm knform = (GameMg.FormDictionary[FormName.KyNgoForm] as KyNgoForm);
                    if (knform != null)
                    {
                        knform.UpdateLongMachInfo(response);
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

    #endregion 

    #region HUA_NGUYEN

    /// <summary>
    /// Caller-built request, stamped with the current Aid and Token the same way as LongMachGo
    /// before posting to EventHuaNguyen.
    /// </summary>
    public void HuaNguyen(HTTPEventHuaNguyenRequest request, OnRequest waitFunc)
    {
		request.Aid = UserInfo.AID;
		request.Token = UserInfo.AccessToken;
		String strData = JsonMapper.ToJson(request);
		String url = LobbyURL + "/EventHuaNguyen";
		SendRequest(url, strData, waitFunc, true);
    }

    /// <summary>
    /// Hua Nguyen handler; it reads the generic reward-list response type and, besides the usual
    /// user merge, adjusts one item count taken from the response.
    /// </summary>
    public IEnumerator WaitForHuaNguyen(WWW www)
	{
		HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.HUA_NGUYEN;
		yield return www;

		if (www.error == null) {
			string json = aes.Decrypt(www.text);
			HTTPDanhSachPhanThuongResponse response = JsonMapper.ToObject<HTTPDanhSachPhanThuongResponse>(json);
			if (response != null) {
				if (response.ErrorCode == HTTP_ERROR_CODE.OK) {
                    UserInfo.UpdateData(response.UpdateUserInfo);

                    // Sửa số lượng bào điệp
                    var numBaoDiep = Int32.Parse(response.ErrorMsg);
                    // On success the ErrorMsg field is parsed above as the remaining count of the
                    // VP_HuaNguyenBaoDiep item. Int32.Parse throws on a null or non-numeric value,
                    // which would end the coroutine before the form update and the success
                    // callback. Only zero or more is applied: "3" sets the quantity to 3, while
                    // "-1" leaves the stored count as it was.
                    if(numBaoDiep >= 0)
                    {
                        // Find returns the first consumable whose Name matches exactly, or null; a
                        // player holding none of the item gets no new entry created.
                        var baoDiep = Instance.UserInfo.Data.VatPhamTieuThu.Find(e => e.Name == "VP_HuaNguyenBaoDiep");
                        if(baoDiep != null)
                        {
                            // This runs after UpdateData, so the parsed count overrides whatever
                            // quantity that merge set for the item.
                            baoDiep.Quantity = numBaoDiep;
                        }
                    }

					if (GameMg.ActiveForm != FormName.KyNgoForm) {
						GameMg.ActiveForm = FormName.KyNgoForm;
					}

					KyNgoForm knform = (GameMg.FormDictionary [FormName.KyNgoForm] as KyNgoForm);
					if (knform != null) {
						// No popup here; the form receives the full response and presents the
						// result itself.
						knform.UpdateHuaNguyen(response);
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

    #region DOI_TRA

    /// <summary>
    /// Caller-built request stamped with Aid and Token and posted to DoiGoiTraLayBoiDuongDan.
    /// </summary>
    public void DoiTra(HTTPDoiGoiTraLayBoiDuongDanRequest request, OnRequest waitFunc)
    {
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;
        String strData = JsonMapper.ToJson(request);
        String url = LobbyURL + "/DoiGoiTraLayBoiDuongDan";
        SendRequest(url, strData, waitFunc, true);
    }

    public IEnumerator WaitForDoiTra(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.DOI_TRA;
        yield return www;

        if (www.error == null)
        {
            string json = aes.Decrypt(www.text);
            // This response carries the user data and the reward list as two separate members, so
            // each is used on its own below.
            HTTPDoiGoiTraLayBoiDuongDanResponse response = JsonMapper.ToObject<HTTPDoiGoiTraLayBoiDuongDanResponse>(json);
            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    // The merge uses the response's UserInfo member, not a user update nested in
                    // the reward list as in the reward handlers above.
                    UserInfo.UpdateData(response.UserInfo);
                    var title = Localization.instance.Get("KNUongTraDoiTraLabel");
                    var content = Localization.instance.Get("KNUongTraDoiTraDesc");
                    DanhSachPhanThuongPopup.Create(title, content, response.DanhSachPhanThuong);

                    if (GameMg.ActiveForm != FormName.KyNgoForm)
                    {
                        GameMg.ActiveForm = FormName.KyNgoForm;
                    }

                    KyNgoForm knform = (GameMg.FormDictionary[FormName.KyNgoForm] as KyNgoForm);
                    if (knform != null)
                    {
                        // UpdateDoiTra takes no argument, so anything it shows has to come from
                        // state it can reach itself, such as the UserInfo merged above.
                        knform.UpdateDoiTra();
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
    #endregion
    #region UONG_TRA

    /// <summary>
    /// Caller-built request stamped with Aid and Token and posted to the DoiDiemTiemLucTra
    /// endpoint.
    /// </summary>
    public void UongTra(HTTPDoiDiemTiemLucUongTraRequest request, OnRequest waitFunc)
    {
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;
        String strData = JsonMapper.ToJson(request);
        String url = LobbyURL + "/DoiDiemTiemLucTra";
        SendRequest(url, strData, waitFunc, true);
    }

    public IEnumerator WaitForUongTra(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.UONG_TRA;
        yield return www;

        if (www.error == null)
        {
            string json = aes.Decrypt(www.text);
            // The plain user-info response is used here, and the whole response object is what
            // gets merged into UserInfo.
            HTTPGetUserInfoResponse response = JsonMapper.ToObject<HTTPGetUserInfoResponse>(json);
            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    UserInfo.UpdateData(response);

                    if (GameMg.ActiveForm != FormName.KyNgoForm)
                    {
                        GameMg.ActiveForm = FormName.KyNgoForm;
                    }

                    KyNgoForm knform = (GameMg.FormDictionary[FormName.KyNgoForm] as KyNgoForm);
                    if (knform != null)
                    {
                        // Parameterless refresh, called after the merge so the form can read the
                        // updated UserInfo.
                        knform.UpdateUongTra();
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
    #endregion

    #region CHON_TRA

    /// <summary>
    /// Caller-built request stamped with Aid and Token and posted to ChonTra.
    /// </summary>
    public void ChonTra(HTTPChonTraRequest request, OnRequest waitFunc)
    {
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;
        String strData = JsonMapper.ToJson(request);
        String url = LobbyURL + "/ChonTra";
        SendRequest(url, strData, waitFunc, true);
    }

    public IEnumerator WaitForChonTra(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.CHON_TRA;
        yield return www;

        if (www.error == null)
        {
            string json = aes.Decrypt(www.text);
            // Same handling as the UongTra response: full merge of a user-info response, then a
            // parameterless form refresh.
            HTTPGetUserInfoResponse response = JsonMapper.ToObject<HTTPGetUserInfoResponse>(json);
            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    UserInfo.UpdateData(response);

                    if (GameMg.ActiveForm != FormName.KyNgoForm)
                    {
                        GameMg.ActiveForm = FormName.KyNgoForm;
                    }

                    KyNgoForm knform = (GameMg.FormDictionary[FormName.KyNgoForm] as KyNgoForm);
                    if (knform != null)
                    {
                        knform.UpdateChonTra();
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

    #endregion

    #region EVENT_HIEP_KHACH_HANH

		/// <summary>
		/// Caller-built request stamped with Aid and Token and posted to EventHiepKhachHanh, always
		/// with the loading flag on.
		/// </summary>
		public void EventHiepKhachHanh(HTTPEventHiepKhachHanhRequest request, OnRequest waitFunc)
	{
		request.Aid = UserInfo.AID;
		request.Token = UserInfo.AccessToken;
		String strData = JsonMapper.ToJson(request);
		String url = LobbyURL + "/EventHiepKhachHanh";
		SendRequest(url, strData, waitFunc, true);
	}

	public IEnumerator WaitForEventHiepKhachHanh(WWW www)
	{
		HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.EVENT_HIEP_KHACH_HANH;
		yield return www;

		if (www.error == null) {
			string json = aes.Decrypt(www.text);
			// The generic reward-list response is read directly, with the user update as one of
			// its members.
			HTTPDanhSachPhanThuongResponse response = JsonMapper.ToObject<HTTPDanhSachPhanThuongResponse>(json);
			if (response != null) {
				if (response.ErrorCode == HTTP_ERROR_CODE.OK) {
					UserInfo.UpdateData (response.UpdateUserInfo);
                    var title = Localization.instance.Get("KNHiepKhachDSPTLabel");
                    var content = Localization.instance.Get("KNHiepKhachDSPTDesc");
                    // The response object itself is passed as the reward list, where the NTND,
                    // Thach Sanh and Bat Quai handlers pass a nested DanhSachPhanThuong member.
                    DanhSachPhanThuongPopup.Create(title, content, response);

					if (GameMg.ActiveForm != FormName.KyNgoForm) {
						GameMg.ActiveForm = FormName.KyNgoForm;
					}

					KyNgoForm knform = (GameMg.FormDictionary [FormName.KyNgoForm] as KyNgoForm);
					if (knform != null) {
						// Parameterless refresh; the rewards were already shown in the popup
						// above.
						knform.UpdateHiepKhachHanh();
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

    #region EVENT_BE_QUAN

    /// <summary>
    /// Ends a Be Quan session. It shares its request type with RequestBeQuan below; the two differ
    /// in endpoint, FinishEventBeQuan versus EventBeQuan, and in which handler and form method
    /// follow.
    /// </summary>
    public void FinishBeQuan(HTTPEventBeQuanRequest request, OnRequest waitFunc)
    {
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;
        String strData = JsonMapper.ToJson(request);
        String url = LobbyURL + "/FinishEventBeQuan";
        SendRequest(url, strData, waitFunc, true);
    }

    /// <summary>
    /// Finishing handler: merges the user-info response, then calls UpdateBeQuanFinish, reported
    /// under the FINISH_BE_QUAN code.
    /// </summary>
    public IEnumerator WaitForFinishBeQuan(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.FINISH_BE_QUAN;
        yield return www;

        if (www.error == null)
        {
            string json = aes.Decrypt(www.text);
            HTTPGetUserInfoResponse response = JsonMapper.ToObject<HTTPGetUserInfoResponse>(json);
            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    UserInfo.UpdateData(response);

                    if (GameMg.ActiveForm != FormName.KyNgoForm)
                    {
                        GameMg.ActiveForm = FormName.KyNgoForm;
                    }

                    KyNgoForm knform = (GameMg.FormDictionary[FormName.KyNgoForm] as KyNgoForm);
                    if (knform != null)
                    {
                        knform.UpdateBeQuanFinish();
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
    /// Starts a Be Quan session with the same request type as FinishBeQuan, posted to EventBeQuan.
    /// </summary>
    public void RequestBeQuan(HTTPEventBeQuanRequest request, OnRequest waitFunc)
    {
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;
        String strData = JsonMapper.ToJson(request);
        String url = LobbyURL + "/EventBeQuan";
        SendRequest(url, strData, waitFunc, true);
    }

    /// <summary>
    /// Start handler: same merge as the finishing handler but calls UpdateBeQuan and reports under
    /// EVENT_BE_QUAN.
    /// </summary>
    public IEnumerator WaitForRequestBeQuan(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.EVENT_BE_QUAN;
        yield return www;

        if (www.error == null)
        {
            string json = aes.Decrypt(www.text);
            HTTPGetUserInfoResponse response = JsonMapper.ToObject<HTTPGetUserInfoResponse>(json);
            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    UserInfo.UpdateData(response);

                    if (GameMg.ActiveForm != FormName.KyNgoForm)
                    {
                        GameMg.ActiveForm = FormName.KyNgoForm;
                    }

                    KyNgoForm knform = (GameMg.FormDictionary[FormName.KyNgoForm] as KyNgoForm);
                    if (knform != null)
                    {
                        knform.UpdateBeQuan();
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

    #endregion

    #region EVENT_THÁN_TÀI
    /// <summary>
    /// Builds a new request with only Aid and Token to fetch Than Tai event data from
    /// GetEventThanTai.
    /// </summary>
    public void GetEventThanTai(OnRequest waitFunc)
    {
        HTTPGetEventThanTaiRequest request = new HTTPGetEventThanTaiRequest();
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;

        String strData = JsonMapper.ToJson(request);
        String url = LobbyURL + "/GetEventThanTai";
        SendRequest(url, strData, waitFunc, true);
    }

    /// <summary>
    /// No user merge in this handler; the response goes only to UpdateThanTaiChat on the form.
    /// </summary>
    public IEnumerator WaitForGetEventThanTai(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.GET_EVENT_THAN_TAI;

        yield return www;

        if (www.error == null)
        {
            string json = aes.Decrypt(www.text);
            HTTPGetEventThanTaiResponse response = JsonMapper.ToObject<HTTPGetEventThanTaiResponse>(json);
            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    if (GameMg.ActiveForm != FormName.KyNgoForm)
                    {
                        GameMg.ActiveForm = FormName.KyNgoForm;
                    }

                    KyNgoForm knform = (GameMg.FormDictionary[FormName.KyNgoForm] as KyNgoForm);
                    if (knform != null)
                    {
                        knform.UpdateThanTaiChat(response);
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
    /// Reuses the Tan Thu Len Cap request type; the endpoint, EventThanTai, is what separates this
    /// call from EventTanThuLenCap.
    /// </summary>
    public void EventThanTai(HTTPEventTanThuLenCapRequest request, OnRequest waitFunc)
    {
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;
        String strData = JsonMapper.ToJson(request);
        String url = LobbyURL + "/EventThanTai";
        SendRequest(url, strData, waitFunc, true); 
    }

    /// <summary>
    /// Reads the Tan Thu Len Cap response type as well, but routes it to the Than Tai page of the
    /// form.
    /// </summary>
    public IEnumerator WaitForEventThanTai(WWW www)
    {

        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.EVENT_THAN_TAI;
        yield return www;

        if (www.error == null)
        {
            string json = aes.Decrypt(www.text);
            HTTPEventTanThuLenCapRespone response = JsonMapper.ToObject<HTTPEventTanThuLenCapRespone>(json);

            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    if (GameMg.ActiveForm != FormName.KyNgoForm)
                    {
                        GameMg.ActiveForm = FormName.KyNgoForm;
                    }

                    KyNgoForm knform = (GameMg.FormDictionary[FormName.KyNgoForm] as KyNgoForm);
                    if (knform != null)
                    {
                        // The form is refreshed before UserInfo is merged here, the reverse of
                        // most handlers above, so anything the form reads from UserInfo during
                        // this call still holds the values from before the response.
                        knform.UpdateThanTaiPage(response);
                    }

                    // The merge still happens before the success callback, so listeners of that
                    // callback see the updated user data.
                    UserInfo.UpdateData(response.UserInfo);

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
    #endregion

    #region EVENT_TÁN_THỦ_LÊN_CẤP

    /// <summary>
    /// Caller-built request stamped with Aid and Token and posted to EventTanThuLenCap.
    /// </summary>
    public void EventTanThuLenCap(HTTPEventTanThuLenCapRequest request, OnRequest waitFunc)
    {
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;
        String strData = JsonMapper.ToJson(request);
        String url = LobbyURL + "/EventTanThuLenCap";
        SendRequest(url, strData, waitFunc, true); 
    }

    public IEnumerator WaitForEventTanThuLenCap(WWW www)
    {

        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.EVENT_TAN_THU_LEN_CAP;
        yield return www;

        if (www.error == null)
        {
            string json = aes.Decrypt(www.text);
            HTTPEventTanThuLenCapRespone response = JsonMapper.ToObject<HTTPEventTanThuLenCapRespone>(json);
            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    if (GameMg.ActiveForm != FormName.KyNgoForm)
                    {
                        GameMg.ActiveForm = FormName.KyNgoForm;
                    }

                    KyNgoForm knform = (GameMg.FormDictionary[FormName.KyNgoForm] as KyNgoForm);
                    if (knform != null)
                    {
                        // Only the LoaiQua member is handed to the form, not the whole response.
                        knform.UpdateTanThuPage(response.LoaiQua);
                    }

                    // As in the Than Tai handler, the user merge follows the form refresh rather
                    // than preceding it.
                    UserInfo.UpdateData(response.UserInfo);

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

    #endregion

    #region EVENT_OAN_TU_TI
    /// <summary>
    /// Caller-built request stamped with Aid and Token and posted to EventOanTuTi.
    /// </summary>
    public void RequestEventOanTuTi(HTTPEventOanTuTiRequest request, OnRequest waitFunc)
	{
		request.Aid = UserInfo.AID;
		request.Token = UserInfo.AccessToken;
		String strData = JsonMapper.ToJson(request);
		String url = LobbyURL + "/EventOanTuTi";
		SendRequest(url, strData, waitFunc, true); 
	}

	/// <summary>
	/// Oan Tu Ti handler: shows the round on the form through ShowOanTuTi, then merges the returned
	/// user data.
	/// </summary>
	public IEnumerator WaitForRequestEventOanTuTi(WWW www)
	{
		HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.EVENT_OAN_TU_TI;
		yield return www;

		if (www.error == null) {
			string json = aes.Decrypt(www.text);
			HTTPGetEventOanTuTiResponse response = JsonMapper.ToObject<HTTPGetEventOanTuTiResponse>(json);
			
			if (response != null) {
				if (response.ErrorCode == HTTP_ERROR_CODE.OK) {
					if (GameMg.ActiveForm != FormName.KyNgoForm) {
						GameMg.ActiveForm = FormName.KyNgoForm;
					}

					KyNgoForm knform = (GameMg.FormDictionary [FormName.KyNgoForm] as KyNgoForm);
					if (knform != null) {
						// The full response is passed so the form can display the result of this
						// round.
						knform.ShowOanTuTi(response);
					}

					// Merged after ShowOanTuTi, so the form's display call runs before UserInfo
					// changes.
					UserInfo.UpdateData (response.UserInfo);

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
	/// Builds a new request with only Aid and Token, using the HTTPEventDapDauRequest type, and
	/// posts it to EventOanTuTiDanhCuop with the loading flag fixed to true.
	/// </summary>
	public void GetEventOanTuTiDanhCuop(OnRequest waitFunc)
	{
		HTTPEventDapDauRequest request = new HTTPEventDapDauRequest();
		request.Aid = UserInfo.AID;
		request.Token = UserInfo.AccessToken;
		String strData = JsonMapper.ToJson(request);
		String url = LobbyURL + "/EventOanTuTiDanhCuop";
		SendRequest(url, strData, waitFunc, true); 
	}
    #endregion
}
