/*
 * Sends battle-server requests for several features and handles their replies in coroutines. Each
 * sender copies the account id and token from UserInfo (userInfo in the Hac moc Nhai section) into
 * a request object, serializes it with LitJson and posts it to BattleURL plus an endpoint path
 * through SendRequest, passing waitFunc and true. Each handler yields on the WWW, decrypts the
 * body with the shared aes instance and maps it to a typed response. On an OK code it updates
 * shared response fields, UserInfo or a form in GameMg.FormDictionary, then calls
 * OnRequestSuccess. Network errors, unparsed bodies and most non-OK codes go to one of three
 * failure handlers.
 */
using UnityEngine;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using LitJson;

public partial class HTTP : MonoBehaviour
{
#region Danh nien thu
    /// <summary>
    /// Handles a reply that carries both an optional battle replay and the refreshed nested state,
    /// and picks exactly one of three UI paths: play the replay, refresh NienThuForm in place, or
    /// return to LuyenCongForm. The shared fields danhNienThuResponse and nienThuResponse are
    /// assigned before any form is touched, so anything reading them during those UI calls sees
    /// this reply.
    /// </summary>
    public IEnumerator WaitForDanhNienThu(WWW www)
    {
        // Tag handed to whichever outcome handler runs at the end, identifying the request to the
        // shared success and failure code.
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.DANH_DONG_NHAN;
        yield return www;
        // A null error means the transport succeeded; connection or HTTP failures skip all parsing
        // and go straight to OnRequestFailByNetwork.
        if (www.error == null)
        {
            // decrypt
            string json = aes.Decrypt(www.text);
            // The decrypted text is JSON; a null result from the mapper is treated as an
            // unreadable reply rather than as a server error.
            HTTPDanhNienThuResponse response = JsonMapper.ToObject<HTTPDanhNienThuResponse>(json);
            if (response != null)
            {
                // Only OK takes the success path here; any other code is forwarded together with
                // the server's ErrorMsg.
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    danhNienThuResponse = response;
                    // nienThuResponse is the same shared field that the two GetNienThuInfo
                    // handlers fill, so this replaces their cached state; it becomes null when the
                    // reply has no nested state, which the guard below allows for.
                    nienThuResponse = response.NienThuResponse;
                    
                    // update server time
                    if (nienThuResponse != null)
                    {
                        // Server time comes only from the nested state, so a reply without it
                        // leaves the clock unchanged.
                        UserInfo.SetServerTime(nienThuResponse.ServerTime);
                    }

                    // update user info
                    if (response.PhanThuong != null)
                    {
                        // Applies the reward's user data delta; skipped entirely when the reply
                        // has no reward object.
                        UserInfo.UpdateData(response.PhanThuong.UpdateUserInfo);
                    }

                    // Marks the state as loaded, the same flag both info handlers set.
                    getNienThuInfo = true;

                    // The auto popup, when one exists, is told a reply arrived before the branch
                    // below may release it.
                    if (AutoTuLinhPopup.instance != null)
                    {
                        AutoTuLinhPopup.instance.HasResponse();
                    }

                    // Replay
                    if (response.BattleReplay != null)
                    {
                        
                        // A replay takes priority over the other two cases: NienThuForm becomes
                        // the active form first, then receives the replay.
                        if (GameMg.ActiveForm != FormName.NienThuForm)
                        {
                            GameMg.ActiveForm = FormName.NienThuForm;
                        }
                        
                        // The as-cast yields null for a form of another type, and Unity's boolean
                        // test on form also fails for a destroyed object, so PlayGame is skipped
                        // in both cases.
                        NienThuForm form = GameMg.FormDictionary[FormName.NienThuForm] as NienThuForm;

                        if (form)
                        {
                            form.PlayGame(response.BattleReplay);
                        }
                    }
                    else if (response.NienThuResponse != null && (response.NienThuResponse.MauLong > 0 || response.NienThuResponse.MauLan > 0 || response.NienThuResponse.MauQuy > 0 || response.NienThuResponse.MauPhung > 0))
                    {
                        // No replay, but at least one of the four Mau values is positive: the form
                        // is refreshed in place without changing the active form. Example: MauLong
                        // 0, MauLan 3, MauQuy 0, MauPhung 0 takes this branch.
                        NienThuForm form = GameMg.FormDictionary[FormName.NienThuForm] as NienThuForm;
                        if (form != null)
                        {
                            form.SetGUI(nienThuResponse);
                        }
                    }
                    else
                    {
                        // Auto Tu linh
                        if (AutoTuLinhPopup.instance != null)
                        {
                            // Remaining case (no replay, and either no nested state or all four
                            // Mau values zero or below): the auto popup is released, then the
                            // screen moves to LuyenCongForm.
                            AutoTuLinhPopup.Release();
                        }
                            

                        if (GameMg.ActiveForm != FormName.LuyenCongForm)
                        {
                            GameMg.ActiveForm = FormName.LuyenCongForm;
                        }
                        
                        LuyenCongForm form = GameMg.FormDictionary[FormName.LuyenCongForm] as LuyenCongForm;
                        if (form != null)
                        {
                            // nienThuResponse can be null here when the reply carried no nested
                            // state; the form receives it as is.
                            form.UpdateNienThuPage(nienThuResponse);
                        }

                        // The top-ten popup opens only for a non-empty lastTop10;
                        // response.NienThuResponse and nienThuResponse are the same object at this
                        // point, so both reads agree.
                        if (response.NienThuResponse != null && response.NienThuResponse.lastTop10 != null && response.NienThuResponse.lastTop10.Count > 0)
                        {
                            NienThuTopPopup.Create(nienThuResponse.lastTop10);
                        }
                    }

                    // Reached after every OK branch, including replay, so success is reported only
                    // once the UI has been updated.
                    OnRequestSuccess(request_code);
                }
                else
                {
                    // The server's code and message are passed on unchanged for the shared failure
                    // handling.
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

#region GetNienThuInfo
    /// <summary>
    /// Posts only the account credentials, with no other parameters, to /GetNienThuInfo.
    /// </summary>
    public void GetNienThuInfo(OnRequest waitFunc)
    {
        HTTPNienThuRequest requestData = new HTTPNienThuRequest();
        requestData.Aid = UserInfo.AID;
        requestData.Token = UserInfo.AccessToken;
        
        string req = JsonMapper.ToJson(requestData);
        string urlPostData = BattleURL + "/GetNienThuInfo";
        // The request string is the plain JSON of requestData; the replies, not the requests, are
        // what the handlers below decrypt.
        SendRequest(urlPostData, req, waitFunc, true);
    }

    /// <summary>
    /// Replaces the cached state, sets the loaded flag and syncs the clock; the page is refreshed
    /// and shown only when LuyenCongForm is already the active form, so a reply that arrives while
    /// another form is showing changes nothing visible.
    /// </summary>
    public IEnumerator WaitForGetNienThuInfo(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.GET_NIEN_THU_INFO;
        yield return www;
        if (www.error == null)
        {
            // decrypt
            string json = aes.Decrypt(www.text);

            HTTPNienThuResponse response = JsonMapper.ToObject<HTTPNienThuResponse>(json);
            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    // Unlike the combined fight handler, server time is read here without a null
                    // check, since the response object itself is the state.
                    nienThuResponse = response;
                    getNienThuInfo = true;

                    // update server time
                    UserInfo.SetServerTime(nienThuResponse.ServerTime);

                    // No form switch is made: other screens keep their place and only the cache
                    // and flag change.
                    if (GameMg.ActiveForm == FormName.LuyenCongForm)
                    {
                        LuyenCongForm form = GameMg.FormDictionary[FormName.LuyenCongForm] as LuyenCongForm;
                        if (form != null)
                        {
                            form.UpdateNienThuPage(response);
                            // The page is filled with this reply before the form switches to it,
                            // so it opens with current data.
                            form.GoToNienThuPage();
                        }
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

#region GetNienThuInfoAuto
    /// <summary>
    /// Builds the same body and posts to the same /GetNienThuInfo endpoint as GetNienThuInfo; the
    /// two paths differ only in how their replies are handled.
    /// </summary>
    public void GetNienThuInfoAuto(OnRequest waitFunc)
    {
        HTTPNienThuRequest requestData = new HTTPNienThuRequest();
        requestData.Aid = UserInfo.AID;
        requestData.Token = UserInfo.AccessToken;
        
        string req = JsonMapper.ToJson(requestData);
        string urlPostData = BattleURL + "/GetNienThuInfo";
        SendRequest(urlPostData, req, waitFunc, true);
    }

    /// <summary>
    /// Same parsing, caching, flag and clock update as WaitForGetNienThuInfo, but instead of
    /// touching LuyenCongForm it starts the auto popup.
    /// </summary>
    public IEnumerator WaitForGetNienThuInfoAuto(WWW www)
    {
        // Reports under the same request code as the non-auto handler, so shared success and
        // failure code sees both the same way.
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.GET_NIEN_THU_INFO;
        yield return www;
        if (www.error == null)
        {
            // decrypt
            string json = aes.Decrypt(www.text);
            
            HTTPNienThuResponse response = JsonMapper.ToObject<HTTPNienThuResponse>(json);
            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    nienThuResponse = response;
                    getNienThuInfo = true;

                    // update server time
                    UserInfo.SetServerTime(nienThuResponse.ServerTime);

                    // StartAuto runs only after nienThuResponse and getNienThuInfo are set, so it
                    // begins from this reply's state.
                    AutoTuLinhPopup.StartAuto();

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

#region Danh nhiem vu danh son
    /// <summary>
    /// Both indexes are sent as given, with no client-side range check; an out-of-range value
    /// surfaces only as a non-OK ErrorCode from the server.
    /// </summary>
    public void DanhNhiemVuDanhSon(OnRequest waitFunc, int danhSonIdx, int nvDanhSonIdx)
    {
        HTTPNhiemVuDanhSonRequest requestData = new HTTPNhiemVuDanhSonRequest();
        requestData.Aid = UserInfo.AID;
        requestData.Token = UserInfo.AccessToken;
        requestData.DanhSonIdx = danhSonIdx;
        requestData.NhiemVuIdx = nvDanhSonIdx;
        
        string req = JsonMapper.ToJson(requestData);
        string urlPostData = BattleURL + "/DanhNhiemVuDanhSon";
        SendRequest(urlPostData, req, waitFunc, true);
    }

    /// <summary>
    /// Caches the reply in nhiemVuDanhSonResponse on every OK result, whether or not a battle
    /// replay came with it.
    /// </summary>
    public IEnumerator WaitForDanhNVDanhSon(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.NHIEM_VU_DANH_SON;
        yield return www;
        if (www.error == null)
        {
            // decrypt
            string json = aes.Decrypt(www.text);
            
            HTTPDanhNhiemVuDanhSonResponse response = JsonMapper.ToObject<HTTPDanhNhiemVuDanhSonResponse>(json);
            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    nhiemVuDanhSonResponse = response;

                    // Without a replay nothing changes on screen; success is still reported.
                    if (response.BattleReplay != null)
                    {   
                        // The switch to BattleForm happens unconditionally, whatever form was
                        // showing.
                        GameMg.ActiveForm = FormName.BattleForm;
                        BattleForm form = GameMg.FormDictionary[FormName.BattleForm] as BattleForm;
                        // The environment is set before PlayGame so the battle starts already
                        // tagged with this mode.
                        form.environment = BattleForm.EnvironmentBattle.NhiemVuDanhSon;
                        form.PlayGame(response.BattleReplay, false);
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

#region Danh nhanh danh son
	/// <summary>
	/// Posts only credentials; the server decides what the quick fight covers.
	/// </summary>
	public void DanhNhanhDanhSonRequest(OnRequest waitFunc)
	{
		HTTPDanhNhanhDanhSonRequest requestData = new HTTPDanhNhanhDanhSonRequest();
		requestData.Aid = UserInfo.AID;
		requestData.Token = UserInfo.AccessToken;
		
		string req = JsonMapper.ToJson(requestData);
		string urlPostData = BattleURL + "/DanhNhanhDanhSon";
		SendRequest(urlPostData, req, waitFunc, true);
	}
	
	/// <summary>
	/// On OK, applies the reward list's user data first, then shows the reward popup, then resyncs
	/// DanhSonForm only if it is the active form.
	/// </summary>
	public IEnumerator WaitForDanhNhanhDanhSonResponse(WWW www)
	{
		HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.DANH_NHANH_DANH_SON;
		yield return www;
		if (www.error == null)
		{
			// decrypt
			string json = aes.Decrypt(www.text);
			
			HTTPDanhNhanhDanhSonResponse response = JsonMapper.ToObject<HTTPDanhNhanhDanhSonResponse>(json);
			if (response != null)
			{
				if (response.ErrorCode == HTTP_ERROR_CODE.OK)
				{
					// The user data delta is read through the nested DSPT reward list, and applied
					// before the popup and form refresh.
					UserInfo.UpdateData(response.DSPT.UpdateUserInfo);

					// DanhSachPhanThuongPopup
					DanhSachPhanThuongPopup.Create("Chúc mừng chưởng môn", "Thu được vật phẩm:", response.DSPT);

                    // A reply arriving while another form is active updates data and shows the
                    // popup but leaves the form for its next sync.
                    if (GameMg.ActiveForm == FormName.DanhSonForm)
                    {
                        DanhSonForm form = GameMg.FormDictionary[FormName.DanhSonForm] as DanhSonForm;
                        if (form != null)
                        {
                            form.SynsWithNetworkData();
                        }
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

#region Danh son
	/// <summary>
	/// Sends a single DanhSonIdx; the task index used by the other requests is not part of this
	/// body.
	/// </summary>
	public void DanhBossDanhSon(OnRequest waitFunc, int danhSonIdx)
	{
		HTTPDanhSonRequest requestData = new HTTPDanhSonRequest();
		requestData.Aid = UserInfo.AID;
		requestData.Token = UserInfo.AccessToken;
		requestData.DanhSonIdx = danhSonIdx;
		
		string req = JsonMapper.ToJson(requestData);
		string urlPostData = BattleURL + "/DanhBossDanhSon";
		SendRequest(urlPostData, req, waitFunc, true);
	}

	/// <summary>
	/// Mirrors WaitForDanhNVDanhSon with its own cache field, bossDanhSonResponse, and the
	/// BossDanhSon environment tag.
	/// </summary>
	public IEnumerator WaitForDanhBossDanhSon(WWW www)
	{
		HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.BOSS_DANH_SON;
		yield return www;
		if (www.error == null)
		{
			// decrypt
			string json = aes.Decrypt(www.text);
			
			HTTPDanhBossDanhSonResponse response = JsonMapper.ToObject<HTTPDanhBossDanhSonResponse>(json);
			if (response != null)
			{
				if (response.ErrorCode == HTTP_ERROR_CODE.OK)
				{
					// Cached on every OK reply, replay or not.
					bossDanhSonResponse = response;

					if (response.BattleReplay != null)
					{
						GameMg.ActiveForm = FormName.BattleForm;
						BattleForm form = GameMg.FormDictionary[FormName.BattleForm] as BattleForm;
						// Set before PlayGame, as in the task fight handler.
						form.environment = BattleForm.EnvironmentBattle.BossDanhSon;
						form.PlayGame(response.BattleReplay, false);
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

#region Mo ruong nho
	/// <summary>
	/// Reuses the task request type, so the body carries both DanhSonIdx and NhiemVuIdx, but posts
	/// to /MoRuongNhoDanhSon.
	/// </summary>
	public void MoRuongNhoDanhSon(OnRequest waitFunc, int danhSonIdx, int nvDanhSonIdx)
	{
		HTTPNhiemVuDanhSonRequest requestData = new HTTPNhiemVuDanhSonRequest();
		requestData.Aid = UserInfo.AID;
		requestData.Token = UserInfo.AccessToken;
		requestData.DanhSonIdx = danhSonIdx;
		requestData.NhiemVuIdx = nvDanhSonIdx;
		
		string req = JsonMapper.ToJson(requestData);
		string urlPostData = BattleURL + "/MoRuongNhoDanhSon";
		SendRequest(urlPostData, req, waitFunc, true);
	}

	/// <summary>
	/// Handles the small chest reply, which is itself a reward list.
	/// </summary>
	public IEnumerator WaitForMoRuongNhoDanhSon(WWW www)
	{
		HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.OPEN_RUONG_DANH_SON;
		yield return www;
		if (www.error == null)
		{
			// decrypt
			string json = aes.Decrypt(www.text);
			
			// The reply type is the reward list, so UpdateUserInfo is read from the top level
			// instead of through a nested field as in the quick fight handler.
			HTTPDanhSachPhanThuongResponse response = JsonMapper.ToObject<HTTPDanhSachPhanThuongResponse>(json);
			if (response != null)
			{
				if (response.ErrorCode == HTTP_ERROR_CODE.OK)
				{
					UserInfo.UpdateData(response.UpdateUserInfo);

                    // DanhSachPhanThuongPopup
                    DanhSachPhanThuongPopup.Create("Chúc mừng chưởng môn", "Thu được vật phẩm:", response);


                    // As in the quick fight handler, DanhSonForm is resynced only when it is the
                    // active form.
                    if (GameMg.ActiveForm == FormName.DanhSonForm)
                    {
                        DanhSonForm form = GameMg.FormDictionary[FormName.DanhSonForm] as DanhSonForm;
                        if (form != null)
                        {
                            form.SynsWithNetworkData();
                        }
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

#region Mo ruong to
	/// <summary>
	/// Reuses the boss request type: one DanhSonIdx, posted to /MoRuongToDanhSon.
	/// </summary>
	public void MoRuongToDanhSon(OnRequest waitFunc, int danhSonIdx)
	{
		HTTPDanhSonRequest requestData = new HTTPDanhSonRequest();
		requestData.Aid = UserInfo.AID;
		requestData.Token = UserInfo.AccessToken;
		requestData.DanhSonIdx = danhSonIdx;
		
		string req = JsonMapper.ToJson(requestData);
		string urlPostData = BattleURL + "/MoRuongToDanhSon";
		SendRequest(urlPostData, req, waitFunc, true);
	}

	/// <summary>
	/// Handles the big chest reply; unlike the small chest, no reward popup is created here and the
	/// reward list goes to the boss panel instead.
	/// </summary>
	public IEnumerator WaitForMoRuongToDanhSon(WWW www)
	{
		HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.OPEN_KHO_BAU_DANH_SON;
		yield return www;
		if (www.error == null)
		{
			// decrypt
			string json = aes.Decrypt(www.text);
			
			HTTPDanhSachPhanThuongResponse response = JsonMapper.ToObject<HTTPDanhSachPhanThuongResponse>(json);
			if (response != null)
			{
				if (response.ErrorCode == HTTP_ERROR_CODE.OK)
				{
					UserInfo.UpdateData(response.UpdateUserInfo);

					// DanhSonForm is fetched whatever form is active; only a missing or mistyped
					// entry skips the animation.
					DanhSonForm form = GameMg.FormDictionary[FormName.DanhSonForm] as DanhSonForm;
                    if (form != null)
                    {
                        // OpenRuong runs as a coroutine started on this component; StartCoroutine
                        // returns at its first yield, so OnRequestSuccess below is called while
                        // the opening may still be in progress.
                        StartCoroutine(form.panelBoss.OpenRuong(response));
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

#region Hac moc Nhai

    /// <summary>
    /// Reads credentials from userInfo rather than UserInfo; the method posts to
    /// /GetHacMocNhaiLichSu.
    /// </summary>
    public void GetHacMocNhaiKetQua(OnRequest waitFunc)
    {
        HTTPHacMocNhaiRequest requestdata = new HTTPHacMocNhaiRequest();
        requestdata.Aid = userInfo.AID;
        requestdata.Token = userInfo.AccessToken;
        
        string req = JsonMapper.ToJson(requestdata);
        string urlPostData = BattleURL + "/GetHacMocNhaiLichSu";
        SendRequest(urlPostData, req, waitFunc, true);
    }

    /// <summary>
    /// The result is shown in a popup only; nothing is cached and no form is switched.
    /// </summary>
    public IEnumerator WaitForGetHacMocNhaiKetQua(UnityEngine.WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.GET_HAC_MOC_NHAI_KET_QUA;
        yield return www;


        if (www.error == null)
        {
            // decrypt
            string json = aes.Decrypt(www.text);

            HTTPHacMocNhaiLichSuResponse response = JsonMapper.ToObject<HTTPHacMocNhaiLichSuResponse>(json);

            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    // show hac moc nhai ket qua
                    KetQuaHacMocNhaiPopup.Create(response);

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
    /// LitJson writes doiHinh as a JSON array in the list's order; the list is sent as given.
    /// </summary>
    public void UpdateDoiHinhHacMocNhai(OnRequest waitFunc, List<int> doiHinh)
    {
        HTTPHacMocNhaiDoiHinhRequest requestdata = new HTTPHacMocNhaiDoiHinhRequest();
        requestdata.Aid = userInfo.AID;
        requestdata.Token = userInfo.AccessToken;
        requestdata.DoiHinh = doiHinh;
        
        string req = JsonMapper.ToJson(requestdata);
        string urlPostData = BattleURL + "/UpdateDoiHinhHacMocNhai";
        SendRequest(urlPostData, req, waitFunc, true);
    }

    /// <summary>
    /// Two codes count as success here: OK, and INVALID_INFO, which still applies the returned
    /// state and then shows the server message.
    /// </summary>
    public IEnumerator WaitForUpdateDoiHinhHacMocNhai(UnityEngine.WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.UPDATE_HAC_MOC_NHAI_DOI_HINH;
        yield return www;
        
        
        if (www.error == null)
        {
            // decrypt
            string json = aes.Decrypt(www.text);

            HTTPHacMocNhaiInfoResponse response = JsonMapper.ToObject<HTTPHacMocNhaiInfoResponse>(json);

            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    // Cached before the form sync, so SyncWithNetworkData runs after
                    // HacMocNhaiInfoResponse holds this reply.
                    HacMocNhaiInfoResponse = response;

                    if (response.UpdateUserInfo != null)
                    {
                        UserInfo.UpdateData(response.UpdateUserInfo);
                    }

                    // Switches to HacMocNhaiForm if another form is active; after this assignment
                    // the check below matches in the normal case.
                    if (GameMg.ActiveForm != FormName.HacMocNhaiForm)
                    {
                        GameMg.ActiveForm = FormName.HacMocNhaiForm;
                    }

                    if (GameMg.ActiveForm == FormName.HacMocNhaiForm)
                    {
                        HacMocNhaiForm form = GameMg.FormDictionary[FormName.HacMocNhaiForm] as HacMocNhaiForm;
                        if (form != null)
                        {
                            form.SyncWithNetworkData();
                        }
                    }
                    
                    OnRequestSuccess(request_code);
                }
                else if (response.ErrorCode == HTTP_ERROR_CODE.INVALID_INFO)
                {
                    HacMocNhaiInfoResponse = response;

                    if (response.UpdateUserInfo != null)
                    {
                        UserInfo.UpdateData(response.UpdateUserInfo);
                    }
                    
                    if (GameMg.ActiveForm != FormName.HacMocNhaiForm)
                    {
                        GameMg.ActiveForm = FormName.HacMocNhaiForm;
                    }
                    
                    if (GameMg.ActiveForm == FormName.HacMocNhaiForm)
                    {
                        HacMocNhaiForm form = GameMg.FormDictionary[FormName.HacMocNhaiForm] as HacMocNhaiForm;
                        if (form != null)
                        {
                            form.SyncWithNetworkData();
                        }
                    }

                    // Shown after the form is resynced, so the message appears over the refreshed
                    // screen.
                    MessagePopup.Create(response.ErrorMsg);
                    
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
    /// Posts only credentials to /GetHacMocNhaiBattle; the server chooses which battle history to
    /// return.
    /// </summary>
    public void GetHacMocNhaiBattle(OnRequest waitFunc)
    {
        HTTPHacMocNhaiRequest requestdata = new HTTPHacMocNhaiRequest();
        requestdata.Aid = userInfo.AID;
        requestdata.Token = userInfo.AccessToken;
        
        string req = JsonMapper.ToJson(requestdata);
        string urlPostData = BattleURL + "/GetHacMocNhaiBattle";
        SendRequest(urlPostData, req, waitFunc, true);
    }

    /// <summary>
    /// Nothing is cached; the battle history goes straight to the battle form.
    /// </summary>
    public IEnumerator WaitForGetHacMocNhaiBattle(UnityEngine.WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.GET_HAC_MOC_NHAI_BATTLE;
        yield return www;
        
        if (www.error == null)
        {
            // decrypt
            string json = aes.Decrypt(www.text);

            HTTPHacMocNhaiBattleResponse response = JsonMapper.ToObject<HTTPHacMocNhaiBattleResponse>(json);

            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {

                    // The battle form is made active before PlayGame, the same order used by the
                    // Nien Thu replay path.
                    if (GameMg.ActiveForm != FormName.HacMocNhaiBattleForm)
                    {
                        GameMg.ActiveForm = FormName.HacMocNhaiBattleForm;
                    }

                    HacMocNhaiBattleForm form = GameMg.FormDictionary[FormName.HacMocNhaiBattleForm] as HacMocNhaiBattleForm;
                    if (form != null)
                    {
                        // Called with false and null for the last two arguments, the same values
                        // for every reply.
                        form.PlayGame(response.BattleHistory, false, null);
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
    /// count is sent as SoLuong without a client-side check; for example, count 3 produces SoLuong
    /// 3 in the JSON body.
    /// </summary>
    public void SuDungHacMocLenh(OnRequest waitFunc, int count)
    {
        HTTPDungHacMocLenhRequest requestdata = new HTTPDungHacMocLenhRequest();
        requestdata.Aid = userInfo.AID;
        requestdata.Token = userInfo.AccessToken;
        requestdata.SoLuong = count;
        
        string req = JsonMapper.ToJson(requestdata);
        string urlPostData = BattleURL + "/SuDungHacMocLenh";
        SendRequest(urlPostData, req, waitFunc, true);
    }

    /// <summary>
    /// Handles the same info response type as the other Hac moc Nhai handlers, with one extra step
    /// on the form.
    /// </summary>
    public IEnumerator WaitForSuDungHacMocLenh(UnityEngine.WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.SU_DUNG_HAC_MOC_LENH;
        yield return www;
        
        if (www.error == null)
        {
            // decrypt
            string json = aes.Decrypt(www.text);

            HTTPHacMocNhaiInfoResponse response = JsonMapper.ToObject<HTTPHacMocNhaiInfoResponse>(json);

            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    // Cached before the form is touched, as in the other info handlers.
                    HacMocNhaiInfoResponse = response;

                    if (response.UpdateUserInfo != null)
                    {
                        UserInfo.UpdateData(response.UpdateUserInfo);
                    }

                    if (GameMg.ActiveForm != FormName.HacMocNhaiForm)
                    {
                        GameMg.ActiveForm = FormName.HacMocNhaiForm;
                    }

                    // Fetched right after the switch, without checking the active form again.
                    HacMocNhaiForm form = GameMg.FormDictionary[FormName.HacMocNhaiForm] as HacMocNhaiForm;
                    if (form != null)
                    {
                        // The form's HacMocLenh is reset to 0 before SyncWithNetworkData; a form
                        // holding 5 ends the call with 0 before the resync runs.
                        form.HacMocLenh = 0;
                        form.SyncWithNetworkData();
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
    /// The endpoint is spelled /DangKiHacMocNhai; the path must stay as the server's route names
    /// it.
    /// </summary>
    public void DangKyHacMocNhai(OnRequest waitFunc)
    {
        HTTPHacMocNhaiRequest requestdata = new HTTPHacMocNhaiRequest();
        requestdata.Aid = userInfo.AID;
        requestdata.Token = userInfo.AccessToken;
        
        string req = JsonMapper.ToJson(requestdata);
        string urlPostData = BattleURL + "/DangKiHacMocNhai";
        SendRequest(urlPostData, req, waitFunc, true);
    }

    /// <summary>
    /// Same success steps as WaitForGetHacMocNhaiInfo: cache, user data, form switch, resync,
    /// success report.
    /// </summary>
    public IEnumerator WaitForDangKyHacMocNhai(UnityEngine.WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.DANG_KY_HAC_MOC_NHAI;
        yield return www;
        
        
        if (www.error == null)
        {
            // decrypt
            string json = aes.Decrypt(www.text);

            HTTPHacMocNhaiInfoResponse response = JsonMapper.ToObject<HTTPHacMocNhaiInfoResponse>(json);

            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    // Registration replaces the shared HacMocNhaiInfoResponse, just like an info
                    // fetch.
                    HacMocNhaiInfoResponse = response;

                    if (response.UpdateUserInfo != null)
                    {
                        UserInfo.UpdateData(response.UpdateUserInfo);
                    }

                    if (GameMg.ActiveForm != FormName.HacMocNhaiForm)
                    {
                        GameMg.ActiveForm = FormName.HacMocNhaiForm;
                    }

                    if (GameMg.ActiveForm == FormName.HacMocNhaiForm)
                    {
                        HacMocNhaiForm form = GameMg.FormDictionary[FormName.HacMocNhaiForm] as HacMocNhaiForm;
                        if (form != null)
                        {
                            form.SyncWithNetworkData();
                        }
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
    /// Posts only credentials; the reply fills the shared HacMocNhaiInfoResponse.
    /// </summary>
    public void GetHacMocNhaiInfo(OnRequest waitFunc)
    {
        HTTPHacMocNhaiRequest requestdata = new HTTPHacMocNhaiRequest();
        requestdata.Aid = userInfo.AID;
        requestdata.Token = userInfo.AccessToken;
        
        string req = JsonMapper.ToJson(requestdata);
        string urlPostData = BattleURL + "/GetHacMocNhaiInfo";
        SendRequest(urlPostData, req, waitFunc, true);
    }

    /// <summary>
    /// Unlike the Nien Thu info handler, this one switches to HacMocNhaiForm whatever form is
    /// showing.
    /// </summary>
    public IEnumerator WaitForGetHacMocNhaiInfo(UnityEngine.WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.GET_HAC_MOC_NHAI_INFO;
        yield return www;
        
        
        if (www.error == null)
        {
            // decrypt
            string json = aes.Decrypt(www.text);

            HTTPHacMocNhaiInfoResponse response = JsonMapper.ToObject<HTTPHacMocNhaiInfoResponse>(json);

            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    HacMocNhaiInfoResponse = response;

                    // UserInfo is updated only when the reply carries a delta; a null delta leaves
                    // it as it was.
                    if (response.UpdateUserInfo != null)
                    {
                        UserInfo.UpdateData(response.UpdateUserInfo);
                    }

                    if (GameMg.ActiveForm != FormName.HacMocNhaiForm)
                    {
                        GameMg.ActiveForm = FormName.HacMocNhaiForm;
                    }

                    if (GameMg.ActiveForm == FormName.HacMocNhaiForm)
                    {
                        HacMocNhaiForm form = GameMg.FormDictionary[FormName.HacMocNhaiForm] as HacMocNhaiForm;
                        if (form != null)
                        {
                            form.SyncWithNetworkData();
                        }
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

#region Khau tac

    /// <summary>
    /// Builds the same body and posts to the same /GetKhauTacInfo endpoint as GetKhauTacInfo; only
    /// the reply handling differs.
    /// </summary>
    public void GetKhauTacAutoInfo(OnRequest waitFunc)
    {
        HTTPKhauTacRequest requestdata = new HTTPKhauTacRequest();
        requestdata.Aid = UserInfo.AID;
        requestdata.Token = UserInfo.AccessToken;
        
        string req = JsonMapper.ToJson(requestdata);
        string urlPostData = BattleURL + "/GetKhauTacInfo";
        SendRequest(urlPostData, req, waitFunc, true);
    }

    /// <summary>
    /// Caches KhauTacResponse and syncs the clock, then starts the auto popup instead of refreshing
    /// a form.
    /// </summary>
    public IEnumerator WaitForGetKhauTacAutoInfo(UnityEngine.WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.GET_KHAU_TAC_INFO;
        yield return www; // Wait for Request...
        
        
        if (www.error == null)
        {
            // decrypt
            string json = aes.Decrypt(www.text);

            HTTPKhauTacResponse response = JsonMapper.ToObject<HTTPKhauTacResponse>(json);

            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    KhauTacResponse = response;

                    // update server time
                    UserInfo.SetServerTime(response.ServerTime);
						
                    // StartAuto runs after KhauTacResponse and server time are set, so it begins
                    // from this reply's state.
                    AutoKhauTacPopup.StartAuto();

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

    public void GetKhauTacInfo(OnRequest waitFunc)
    {
        HTTPKhauTacRequest requestdata = new HTTPKhauTacRequest();
        requestdata.Aid = UserInfo.AID;
        requestdata.Token = UserInfo.AccessToken;
        
        string req = JsonMapper.ToJson(requestdata);
        string urlPostData = BattleURL + "/GetKhauTacInfo";
        SendRequest(urlPostData, req, waitFunc, true);
    }

    /// <summary>
    /// Caches the reply and syncs the clock on every OK result; the form refresh depends on the
    /// active form.
    /// </summary>
    public IEnumerator WaitForGetKhauTacInfo(UnityEngine.WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.GET_KHAU_TAC_INFO;
        yield return www; // Wait for Request...
        
        
        if (www.error == null)
        {
            // decrypt
            string json = aes.Decrypt(www.text);

            HTTPKhauTacResponse response = JsonMapper.ToObject<HTTPKhauTacResponse>(json);

            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {

                    KhauTacResponse = response;

                    // update server time
                    UserInfo.SetServerTime(response.ServerTime);

                    // KhauTacForm is refreshed only when it is the active form; otherwise the
                    // cache waits for its next sync.
                    if (GameMg.ActiveForm == FormName.KhauTacForm)
                    {
                        KhauTacForm form = GameMg.FormDictionary[FormName.KhauTacForm] as KhauTacForm;
                        form.SyncWithNetworkData();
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
    /// Both values are sent as given: khauTacCode as KhauTacCode and dungVang as the int field
    /// DungVang, with no client-side checks.
    /// </summary>
    public void DietKhauTac(OnRequest waitFunc, int khauTacCode, int dungVang)
    {
        HTTPDietKhauTacRequest requestdata = new HTTPDietKhauTacRequest();
        requestdata.Aid = UserInfo.AID;
        requestdata.Token = UserInfo.AccessToken;
        requestdata.DungVang = dungVang;
        requestdata.KhauTacCode = khauTacCode;
        
        string req = JsonMapper.ToJson(requestdata);
        string urlPostData = BattleURL + "/DietKhauTac";
        SendRequest(urlPostData, req, waitFunc, true);
    }

#endregion



}
