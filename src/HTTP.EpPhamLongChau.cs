/*
 * Sends the game's account-scoped requests for several features: raid replay and results, mini
 * boss fights and info, Ep Pham, Ep Duyen, Luyen Chau, Boi Duong and Long Chau. It also handles
 * the replies. Each sender fills Aid and Token from UserInfo, serializes the request with LitJson,
 * appends an endpoint to BattleURL or LobbyURL and hands the URL, JSON and a callback to
 * SendRequest. Each WaitFor coroutine yields on the WWW until it finishes, decrypts the body with
 * the shared aes object and deserializes a typed response. On OK it updates UserInfo, the cached
 * response fields and the matching form before calling OnRequestSuccess. A non-OK code, an
 * unreadable body and a network error each go to their own failure reporter with the coroutine's
 * request code.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using System.Security.Cryptography;


public partial class HTTP : MonoBehaviour 
{
    /// <summary>
    /// Handles the Diet Khau Tac reply. OK and INVALID_INFO both store the response and refresh
    /// user data, and both count as success. Any other error code is reported as a server failure.
    /// </summary>
    public IEnumerator WaitForDietKhauTac(WWW www)
    {
        // Set before the yield so that every branch below, success or failure, reports the same
        // request code.
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.DIET_KHAU_TAC;
        yield return www;
        if (www.error == null)
        {
            // The body arrives encrypted; it must be decrypted with the shared aes object before
            // LitJson can parse it.
            string json = aes.Decrypt(www.text);

            HTTPDietKhauTacResponse response = JsonMapper.ToObject<HTTPDietKhauTacResponse>(json);
            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    // Both the full reply and its nested KhauTacResponse are cached, so later code
                    // can read either without re-requesting.
                    DietKhauTacResponse = response;
                    KhauTacResponse = response.KhauTacResponse;
                    // ServerTime is read through KhauTacResponse, so an OK reply is expected to
                    // carry that nested object.
                    UserInfo.SetServerTime(response.KhauTacResponse.ServerTime);

                    // cap nhat thong tin dien rpg cua user
                    if (response.UpdateUserInfo != null)
                    {
                        // UpdateUserInfo is optional in the reply; when it is null the current
                        // user data is kept unchanged.
                        UserInfo.UpdateData(response.UpdateUserInfo);
                    }
                    // neu danh thang thi play battle, tinh sau xem ket qua sau
                    if (response.BattleReplay != null)
                    {
						// A replay takes precedence over IsKetThuc: when both are present, only
						// the battle is played and no result request is sent. The environment is
						// set before PlayGame is called so the battle form knows which mode it
						// runs in.
						BattleForm battleForm = GameMg.FormDictionary[FormName.BattleForm] as BattleForm;
						battleForm.environment = BattleForm.EnvironmentBattle.KhauTac;
						GameMg.ActiveForm = FormName.BattleForm;
						battleForm.PlayGame(response.BattleReplay, false);
                    }
                    // neu het khau tac roi tao popup ket qua, roi` vao form xem ket qua
                    else if (response.IsKetThuc == true)
                    { 
						// Any open auto popup is released only when its static instance exists, so
						// the raid-finished path also works when no auto popup was shown.
						if(AutoKhauTacPopup.instance != null)
						{
							AutoKhauTacPopup.Release();
						}
						// The results request goes out here, and its reply is handled by
						// WaitForGetKetQuaKhauTacPopup, which opens the rewards popup. The form
						// switch on the next line happens without waiting for that reply.
						Instance.GetKetQuaKhauTac(Instance.WaitForGetKetQuaKhauTacPopup);
						GameMg.ActiveForm = FormName.KhauTacForm;                        
                    }
                   
                    // Called only after the cached fields, user data and form changes are done, so
                    // success listeners see the updated state.
                    OnRequestSuccess(request_code); 
                }
                else if (response.ErrorCode == HTTP_ERROR_CODE.INVALID_INFO)
                {
                    // INVALID_INFO is handled like a partial success: the same caching and
                    // user-data update as the OK branch, then the opponent form is refreshed or
                    // opened and a message popup is shown.
                    DietKhauTacResponse = response;
                    KhauTacResponse = response.KhauTacResponse;
                    UserInfo.SetServerTime(response.KhauTacResponse.ServerTime);

                    // cap nhat thong tin dien rpg cua user
                    if (response.UpdateUserInfo != null)
                    {
                        UserInfo.UpdateData(response.UpdateUserInfo);
                    }

					// If the opponent form is already active, it is re-synced from the cached
					// network data; otherwise activating it is enough to show it.
					if (GameMg.ActiveForm == FormName.DoiThuKhauTacForm)
					{
						// if already in DoiThuKhauTacForm, update it, else activate it
						DoiThuKhauTacForm form = GameMg.FormDictionary[FormName.DoiThuKhauTacForm] as DoiThuKhauTacForm;
						if (form != null)
							form.SyncWithNetworkData();
					}
					else
					{
						GameMg.ActiveForm = FormName.DoiThuKhauTacForm;
					}

					// The message popup is created after the form change so it appears over the
					// opponent form.
					MessagePopup.Create("Hết Khấu Tặc");

                    // Reported as success, not as a server failure, even though the error code is
                    // INVALID_INFO.
                    OnRequestSuccess(request_code);
                }
                else
                {
                    // Any other error code passes the server's code and message to the shared
                    // failure handler; no cached field is touched.
                    OnRequestFailByServerResult(request_code, response.ErrorCode, response.ErrorMsg);
                }
            }
            else
            {
                // Reached when LitJson returns null for the decrypted text.
                OnRequestFailByCantReadResult(request_code, www);
            }
        }
        else
        {
            // Reached when the WWW reports a transport error; the body is not decrypted at all.
            OnRequestFailByNetwork(request_code, www);
        }
    }

    /// <summary>
    /// Requests the raid results from the battle server. The caller picks the reply handler:
    /// WaitForGetKetQuaKhauTacPopup opens the rewards popup, and WaitForGetKetQuaKhauTac feeds the
    /// ranking form.
    /// </summary>
    public void GetKetQuaKhauTac(OnRequest waitFunc)
    {
        HTTPKhauTacRequest request = new HTTPKhauTacRequest();
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;

        string json = JsonMapper.ToJson(request);

		// Battle-related endpoints use BattleURL, while the Ep Pham, Ep Duyen and Long Chau
		// endpoints further down use LobbyURL.
		string url = BattleURL + "/GetKetQuaKhauTac";

        SendRequest(url, json, waitFunc, true);
    }

    /// <summary>
    /// Results handler used at the end of the raid: on OK it only opens a rewards popup from the
    /// reply and stores nothing.
    /// </summary>
    public IEnumerator WaitForGetKetQuaKhauTacPopup(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.GET_KHAU_TAC_KET_QUA;
        yield return www;
        if (www.error == null)
        {
            string json = aes.Decrypt(www.text);

            HTTPKetQuaKhauTacResponse response = JsonMapper.ToObject<HTTPKetQuaKhauTacResponse>(json);

            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
					KetQuaKhauTacPopup.Create(response);// popup chứa rewards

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
    /// Shares the request code and response type with the popup variant but shows no popup. It only
    /// pushes the results into the ranking form, and only when that form is the active one.
    /// </summary>
    public IEnumerator WaitForGetKetQuaKhauTac(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.GET_KHAU_TAC_KET_QUA;
        yield return www;
        if (www.error == null)
        {
            string json = aes.Decrypt(www.text);

            HTTPKetQuaKhauTacResponse response = JsonMapper.ToObject<HTTPKetQuaKhauTacResponse>(json);
            
            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
					// If another form is active, the reply is dropped apart from the success
					// notification.
					if (gameMg.ActiveForm == FormName.XepHangKhauTacForm)
					{
						XepHangKhauTacForm form = GameMg.FormDictionary[FormName.XepHangKhauTacForm] as XepHangKhauTacForm;
						if (form != null) 
							form.SynsWithNetworkData(response);
					}

                    // Success is reported whether or not a form was updated.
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
	/// Sends a mini boss attack; gotId is sent as GotHitId, and the server decides the outcome.
	/// </summary>
	public void DanhMiniBoss(OnRequest waitFunc, int gotId)
	{
		HTTPDanhMiniBossRequest request = new HTTPDanhMiniBossRequest();
		request.Aid = UserInfo.AID;
		request.Token = UserInfo.AccessToken;
		request.GotHitId = gotId;
		
		string json = JsonMapper.ToJson(request);
		
		string url = BattleURL + "/DanhMiniBoss";
		
		SendRequest(url, json, waitFunc, true);
	}

	/// <summary>
	/// Handles the mini boss attack reply. On OK it caches the reply, updates server time and sets
	/// the getMiniBossInfo flag. It then plays the replay when one is returned, or shows the mini
	/// boss page when none is.
	/// </summary>
	public IEnumerator WaitForDanhMiniBoss(WWW www)
	{
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.DANH_DONG_NHAN;
		yield return www;
		if (www.error == null)
		{
			
			string json = aes.Decrypt(www.text);
			
			HTTPDanhMiniBossResponse response = JsonMapper.ToObject<HTTPDanhMiniBossResponse>(json);
            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    // The outer reply and its nested MiniBossResponse are cached separately, and
                    // the nested one also supplies ServerTime.
                    danhMiniBossResponse = response;
					miniBossResponse = response.MiniBossResponse;
					UserInfo.SetServerTime(miniBossResponse.ServerTime);
					// Set on both this path and WaitForGetMiniBossInfo after a successful reply.
					getMiniBossInfo = true;

					// đánh thắng
					if(response.BattleReplay != null)
					{
						// Here the form is activated before the environment is set, the reverse of
						// the Khau Tac path. In both paths the environment is set before PlayGame.
						GameMg.ActiveForm = FormName.BattleForm;
						BattleForm battleForm = GameMg.FormDictionary[FormName.BattleForm] as BattleForm;
						battleForm.environment = BattleForm.EnvironmentBattle.MiniBoss;
						battleForm.PlayGame(response.BattleReplay, false);
					}
					else // load form 
					{
						// Without a replay, the training form is brought up if needed and its mini
						// boss page is filled from the nested response, not from the outer reply.
						if(GameMg.ActiveForm != FormName.LuyenCongForm)
							GameMg.ActiveForm = FormName.LuyenCongForm;

						LuyenCongForm luyenCongForm = GameMg.FormDictionary[FormName.LuyenCongForm] as LuyenCongForm;
						if (luyenCongForm != null) 
						{
							luyenCongForm.UpdateMiniBossPage(miniBossResponse);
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
	/// Fetches the mini boss state from the battle server with only account id and token.
	/// </summary>
	public void GetMiniBossInfo(OnRequest waitFunc)
	{
		HTTPMiniBossRequest request = new HTTPMiniBossRequest();
		request.Aid = UserInfo.AID;
		request.Token = UserInfo.AccessToken;
		
		string json = JsonMapper.ToJson(request);
		
		string url = BattleURL + "/GetMiniBossInfo";
		
		SendRequest(url, json, waitFunc, true);
	}
	
	/// <summary>
	/// Mini boss info handler: unlike the attack handler it never switches forms, and it updates
	/// the page only when the training form is already active.
	/// </summary>
	public IEnumerator WaitForGetMiniBossInfo(WWW www)
	{
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.GET_MINI_BOSS_INFO;
		yield return www;
		if (www.error == null)
		{			
			string json = aes.Decrypt(www.text);
			
			HTTPMiniBossResponse response = JsonMapper.ToObject<HTTPMiniBossResponse>(json);
            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    // Cached in the capitalised MiniBossResponse member, while the attack handler
                    // writes the lowercase miniBossResponse field.
                    MiniBossResponse = response;
					getMiniBossInfo = true;
					UserInfo.SetServerTime(response.ServerTime);
					
					if(GameMg.ActiveForm == FormName.LuyenCongForm)
					{
						LuyenCongForm luyenCongForm = GameMg.FormDictionary[FormName.LuyenCongForm] as LuyenCongForm;
						if (luyenCongForm != null)
						{
							luyenCongForm.UpdateMiniBossPage(response);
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
//-----------------------------------------EP PHAM------------------------------------------------------------
    public void RequestEpPhamInfo(HTTPEpPhamGetInfoRequest request, OnRequest waitFunc)
    {
        // The caller builds the request; Aid and Token are overwritten here from UserInfo, so any
        // values the caller set for them are replaced. The same rule holds for every sender below
        // that takes a request argument.
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;

        string json = JsonMapper.ToJson(request);

        string url = LobbyURL + "/GetEpPhamInfo";

        SendRequest(url, json, waitFunc, true);
    }

    /// <summary>
    /// Ep Pham info handler: on OK it makes EpPhamForm active if it is not already and passes the
    /// whole reply to its Set method.
    /// </summary>
    public IEnumerator WaitForEpPhamInfo(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.GET_EP_PHAM_INFO;
        yield return www;

        if (www.error == null)
        {
            string json = aes.Decrypt(www.text);

            HTTPEpPhamGetInfoResponse response = JsonMapper.ToObject<HTTPEpPhamGetInfoResponse>(json);

            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    // Assigned only when another form is active, so an already open EpPhamForm is
                    // not re-activated.
                    if (GameMg.ActiveForm != FormName.EpPhamForm)
                    {
                        GameMg.ActiveForm = FormName.EpPhamForm;

                    }
                    // The form is looked up after activation; the `as` cast yields null for a
                    // missing or mismatched entry, and the update is then skipped.
                    EpPhamForm edForm = GameMg.FormDictionary[FormName.EpPhamForm] as EpPhamForm;
                    if (edForm != null)
                    {
                        edForm.Set(response);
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
    /// Starts an Ep Pham operation with a caller-built request sent to the lobby server.
    /// </summary>
    public void RequestStartEpPham(HTTPEpPhamRequest request, OnRequest waitFunc)
    {
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;

        string json = JsonMapper.ToJson(request);

        string url = LobbyURL + "/StartEpPham";

        SendRequest(url, json, waitFunc, true);
    }

    /// <summary>
    /// Start handler: user data is refreshed first, then EpPhamForm is made active and receives the
    /// reply through HandleEpPham.
    /// </summary>
    public IEnumerator WaitForStartEpPham(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.START_EP_PHAM;
        yield return www;

        if (www.error == null)
        {
            string json = aes.Decrypt(www.text);

            HTTPEpPhamResponse response = JsonMapper.ToObject<HTTPEpPhamResponse>(json);

            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    // Unlike the optional check in the Khau Tac handler, UpdateUserInfo is passed
                    // straight to UserInfo.UpdateData here.
                    UserInfo.UpdateData(response.UpdateUserInfo);
                    if (GameMg.ActiveForm != FormName.EpPhamForm)
                    {
                        GameMg.ActiveForm = FormName.EpPhamForm;
                    }
                    EpPhamForm edForm = GameMg.FormDictionary[FormName.EpPhamForm] as EpPhamForm;
                    if (edForm != null)
                    {
                        edForm.HandleEpPham(response);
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
    /// Finishes an Ep Pham operation with a caller-built request sent to /EndEpPham.
    /// </summary>
    public void RequestEndEpPham(HTTPChapNhanEpPhamRequest request, OnRequest waitFunc)
    {
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;

        string json = JsonMapper.ToJson(request);

        string url = LobbyURL + "/EndEpPham";

        SendRequest(url, json, waitFunc, true);
    }

    /// <summary>
    /// End handler, the same sequence as the start handler: user data first, then activate
    /// EpPhamForm, then HandleEndEpPham.
    /// </summary>
    public IEnumerator WaitForEndEpPham(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.END_EP_PHAM;
        yield return www;

        if (www.error == null)
        {
            string json = aes.Decrypt(www.text);

            HTTPChapNhanEpPhamResponse response = JsonMapper.ToObject<HTTPChapNhanEpPhamResponse>(json);

            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    // Updated before the form gets the reply, so UserInfo already holds the new
                    // values when HandleEndEpPham runs.
                    UserInfo.UpdateData(response.UpdateUserInfo);
                    if (GameMg.ActiveForm != FormName.EpPhamForm)
                    {
                        GameMg.ActiveForm = FormName.EpPhamForm;
                    }
                    EpPhamForm edForm = GameMg.FormDictionary[FormName.EpPhamForm] as EpPhamForm;
                    if (edForm != null)
                    {
                        edForm.HandleEndEpPham(response);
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

    //--------------------- ---------- EP DUYEN NHAN VAT---------------------------------------------------
    public void RequestDoiDuyenEp(HTTPDoiDuyenRequest request, OnRequest waitFunc)
    {
        // Sends the Doi Duyen Ep request; the caller's Aid and Token are replaced with the current
        // session's.
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;

        string json = JsonMapper.ToJson(request);

        string url = LobbyURL + "/DoiDuyenEp";

        SendRequest(url, json, waitFunc, true);
    }

    /// <summary>
    /// Doi Duyen handler: updates user data and asks EpDuyenForm to refresh. It does not switch
    /// forms, and it does not pass the reply to the form.
    /// </summary>
    public IEnumerator WaitForDoiDuyenEp(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.EP_DUYEN_DOI_DUYEN;
        yield return www;

        if (www.error == null)
        {
            string json = aes.Decrypt(www.text);

            HTTPDoiDuyenResponse response = JsonMapper.ToObject<HTTPDoiDuyenResponse>(json);

            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    UserInfo.UpdateData(response.UpdateUserInfo);

                    EpDuyenForm edForm = GameMg.FormDictionary[FormName.EpDuyenForm] as EpDuyenForm;
                    if (edForm != null)
                    {
                        // Called without arguments, so the form refreshes from state it already
                        // holds, such as the UserInfo updated just above.
                        edForm.UpdateDoiDuyenEp();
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
    /// Ends an Ep Duyen Nhan Vat operation via the lobby endpoint /EndEpDuyenNhanVat.
    /// </summary>
    public void RequestEndEpDuyenNhanVat(HTTPChanNhanEpDuyenRequest request, OnRequest waitFunc)
    {
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;

        string json = JsonMapper.ToJson(request);

        string url = LobbyURL + "/EndEpDuyenNhanVat";

        SendRequest(url, json, waitFunc, true);
    }

    /// <summary>
    /// End handler: refreshes user data, then hands the whole reply to EpDuyenForm if it exists;
    /// the active form is left unchanged.
    /// </summary>
    public IEnumerator WaitForEndEpDuyenNhanVat(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.EP_DUYEN_END_EP;
        yield return www;

        if (www.error == null)
        {
            string json = aes.Decrypt(www.text);

            HTTPChanNhanEpDuyenResponse response = JsonMapper.ToObject<HTTPChanNhanEpDuyenResponse>(json);

            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    UserInfo.UpdateData(response.UpdateUserInfo);

                    EpDuyenForm edForm = GameMg.FormDictionary[FormName.EpDuyenForm] as EpDuyenForm;
                    if (edForm != null)
                    {
                        // Only this handler and the start handler pass their reply to EpDuyenForm
                        // directly.
                        edForm.UpdateEpDuyenEnd(response);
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
    /// Starts an Ep Duyen Nhan Vat operation via /StartEpDuyenNhanVat.
    /// </summary>
    public void RequestStartEpDuyenNhanVat(HTTPEpDuyenRequest request, OnRequest waitFunc)
    {
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;

        string json = JsonMapper.ToJson(request);

        string url = LobbyURL + "/StartEpDuyenNhanVat";

        SendRequest(url, json, waitFunc, true);
    }

    /// <summary>
    /// Start handler, structured like the end handler: user data first, then UpdateEpDuyenStart
    /// with the reply, with no form switch.
    /// </summary>
    public IEnumerator WaitForStartEpDuyenNhanVat(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.EP_DUYEN_START_EP;
        yield return www;

        if (www.error == null)
        {
            string json = aes.Decrypt(www.text);

            HTTPEpDuyenResponse response = JsonMapper.ToObject<HTTPEpDuyenResponse>(json);

            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    UserInfo.UpdateData(response.UpdateUserInfo);

                    EpDuyenForm edForm = GameMg.FormDictionary[FormName.EpDuyenForm] as EpDuyenForm;
                    if (edForm != null)
                    {
                        edForm.UpdateEpDuyenStart(response);                   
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
    /// Builds its own empty info request, so callers pass only the reply callback.
    /// </summary>
    public void RequestEpDuyenInfo(OnRequest waitFunc)
    {
        HTTPEpDuyenGetInfoRequest request = new HTTPEpDuyenGetInfoRequest();
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;

        string json = JsonMapper.ToJson(request);

        string url = LobbyURL + "/EpDuyenGetInfo";

        SendRequest(url, json, waitFunc, true);
    }

    /// <summary>
    /// Ep Duyen info handler: unlike the other Ep Duyen handlers, this one activates EpDuyenForm
    /// when another form is showing, then fills it through SetEpDuyenInfo.
    /// </summary>
    public IEnumerator WaitForRequestEpDuyenInfo(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.EP_DUYEN_GET_INFO;
        yield return www;

        if (www.error == null)
        {
            string json = aes.Decrypt(www.text);

            HTTPEpDuyenGetInfoResponse response = JsonMapper.ToObject<HTTPEpDuyenGetInfoResponse>(json);

            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    // Activation happens before the lookup so the form is showing when it receives
                    // the info.
                    if (GameMg.ActiveForm != FormName.EpDuyenForm)
                    {
                        GameMg.ActiveForm = FormName.EpDuyenForm;
                    }
                    EpDuyenForm edForm = GameMg.FormDictionary[FormName.EpDuyenForm] as EpDuyenForm;
                    if (edForm != null)
                    {
                        edForm.SetEpDuyenInfo(response);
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

    //------------------------------- -----------LUYEN CHAU------------------------------
    public void RequestLuyenChau(HTTPLuyenChauRequest request, OnRequest waitFunc)
    {
        // Sends the Luyen Chau request with a caller-built request to the lobby server.
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;

        string json = JsonMapper.ToJson(request);

        string url = LobbyURL + "/LuyenChau";

        SendRequest(url, json, waitFunc, true);
    }

    /// <summary>
    /// Luyen Chau handler. On OK it applies the reply to user data, refreshes the form, shows a
    /// congratulation popup and forces the form active again.
    /// </summary>
    public IEnumerator WaitForLuyenChau(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.LUYEN_CHAU;
        yield return www;

        if (www.error == null)
        {
            string json = aes.Decrypt(www.text);

            // The reply is a plain user-info response, so the whole object goes to
            // UserInfo.UpdateData and not a nested field.
            HTTPGetUserInfoResponse response = JsonMapper.ToObject<HTTPGetUserInfoResponse>(json);

			if (response != null)
			{
				if (response.ErrorCode == HTTP_ERROR_CODE.OK)
				{
					UserInfo.UpdateData(response);
                    // The form is refreshed with UpdateGUI(true) after the user data update, so
                    // the GUI reads the new values.
                    LuyenChauForm form = GameMg.FormDictionary[FormName.LuyenChauForm] as LuyenChauForm;
                    form.UpdateGUI(true);

                    MessagePopup.Create("Chúc mừng chưởng môn luyện châu thành công");
                    // ForceActiveForm runs after the popup is created; the form is re-activated
                    // even if it is already the active one.
                    GameManager.Instance.ForceActiveForm(FormName.LuyenChauForm);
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

	#region Boi Duong Thuc An Nhan Vat
	/// <summary>
	/// Ends a Boi Duong session for a Long Chau through /EndBoiDuongLongChau.
	/// </summary>
	public void RequestEndBoiDuongLC(HTTPEndBoiDuongLCRequest request, OnRequest waitFunc)
	{
		request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;
		
		string json = JsonMapper.ToJson(request);
		
        string url = LobbyURL + "/EndBoiDuongLongChau";
		
		SendRequest(url, json, waitFunc, true);
	}
	
	/// <summary>
	/// End Boi Duong handler: applies the user-info reply and forces LongChauBoiDuongForm active.
	/// It reads no other fields from the reply.
	/// </summary>
	public IEnumerator WaitForEndBoiDuongLC(WWW www)
	{
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.END_BOI_DUONG_LC;
		yield return www;
		if(www.error == null)
		{
			string json = aes.Decrypt(www.text);
			
			HTTPGetUserInfoResponse response = JsonMapper.ToObject<HTTPGetUserInfoResponse>(json);
            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    UserInfo.UpdateData(response);
					// Called through GameManager.Instance here, while most handlers in this class
					// use GameMg.
					GameManager.Instance.ForceActiveForm(FormName.LongChauBoiDuongForm);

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
	/// Sends the Doi Boi Duong request to /DoiBoiDuongLongChau with the session's Aid and Token.
	/// </summary>
	public void RequestDoiBoiDuongLC(HTTPDoiBoiDuongLCRequest request, OnRequest waitFunc)
	{
		request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;
		
		string json = JsonMapper.ToJson(request);
		
        string url = LobbyURL + "/DoiBoiDuongLongChau";
		
		SendRequest(url, json, waitFunc, true);
	}
	
	/// <summary>
	/// Doi Boi Duong handler. It parses the same response type as the start handler and updates the
	/// form in the same way.
	/// </summary>
	public IEnumerator WaitForDoiBoiDuongLC(WWW www)
	{
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.DOI_BOI_DUONG_LC;
		yield return www;
		if(www.error == null)
		{
			string json = aes.Decrypt(www.text);
			
			// User data comes from the UpdateInfo member of this response type, not from
			// UpdateUserInfo as in the Ep handlers.
			HTTPStartBoiDuongLCResponse response = JsonMapper.ToObject<HTTPStartBoiDuongLCResponse>(json);
            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
					UserInfo.UpdateData(response.UpdateInfo);

					LongChauBoiDuongForm longChauBoiDuongForm = (LongChauBoiDuongForm)GameMg.FormDictionary[FormName.LongChauBoiDuongForm];
					
					// ChiSo picks which half of the form is filled: EChiSoCoBan goes to the basic
					// result GUI and EChiSoNangCao to the advanced one. Any other value leaves the
					// form as it was, but success is still reported.
					if(response.ChiSo == EChiSoBoiDuong.EChiSoCoBan)
					{
						longChauBoiDuongForm.SetEndGUICoBan(response);
					}
					else if(response.ChiSo == EChiSoBoiDuong.EChiSoNangCao)
					{
						longChauBoiDuongForm.SetEndGUINangCao(response);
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
	/// Starts a Boi Duong session; the request object is the same type the start reply is parsed
	/// into.
	/// </summary>
	public void RequestStartBoiDuongLC(HTTPStartBoiDuongLCRequest request, OnRequest waitFunc)
	{
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;
		
		string json = JsonMapper.ToJson(request);
		
        string url = LobbyURL + "/StartBoiDuongLongChau";
		
		SendRequest(url, json, waitFunc, true);
	}
	
	/// <summary>
	/// Start Boi Duong handler, identical in effect to the Doi handler: update from UpdateInfo,
	/// then fill the basic or advanced result GUI according to ChiSo.
	/// </summary>
	public IEnumerator WaitForStartBoiDuongLC(WWW www)
	{
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.START_BOI_DUONG_LC;
		yield return www;
		if (www.error == null)
		{
			string json = aes.Decrypt(www.text);
			
			HTTPStartBoiDuongLCResponse response = JsonMapper.ToObject<HTTPStartBoiDuongLCResponse>(json);
            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
					UserInfo.UpdateData(response.UpdateInfo);
	
					LongChauBoiDuongForm longChauBoiDuongForm = (LongChauBoiDuongForm)GameMg.FormDictionary[FormName.LongChauBoiDuongForm];
					
					if(response.ChiSo == EChiSoBoiDuong.EChiSoCoBan)
					{
						longChauBoiDuongForm.SetEndGUICoBan(response);
					}
					else if(response.ChiSo == EChiSoBoiDuong.EChiSoNangCao)
					{
						longChauBoiDuongForm.SetEndGUINangCao(response);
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
	
	/// <summary>
	/// Sends the Nap Khi request for a Long Chau to the lobby server.
	/// </summary>
	public void RequestNapKhiLongChau(HTTPNapKhiLongChauRequest request, OnRequest waitFunc)
	{
		request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;
		
		string json = JsonMapper.ToJson(request);
		
        string url = LobbyURL + "/NapKhiLongChau";
		
		SendRequest(url, json, waitFunc, true);
	}
	
	/// <summary>
	/// Nap Khi handler. It applies the nested UserInfo, refreshes the Long Chau popup for the
	/// returned LongChauID, and re-forces the current form when it is one of two Long Chau-related
	/// forms.
	/// </summary>
	public IEnumerator WaitForNapKhiLongChau(WWW www)
	{
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.NAP_KHI_LONG_CHAU;
		yield return www;
		if(www.error == null)
		{
			string json = aes.Decrypt(www.text);
			
			HTTPNapKhiLongChauResponse response = JsonMapper.ToObject<HTTPNapKhiLongChauResponse>(json);
            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
					// This response type carries user data in its UserInfo member, so that member
					// is passed instead of the whole reply.
					UserInfo.UpdateData(response.UserInfo);
					// Goes through the popup's static instance, so the popup is expected to be
					// open when this reply arrives.
					LongChauPopup.instance.UpdateUI(response.LongChauID);

					// ForceActiveForm is called with the form that is already active, and only
					// when it is DanTranForm or LongChauForm; with any other form showing, only
					// the popup is refreshed.
					if(GameMg.ActiveForm == FormName.DanTranForm || GameMg.ActiveForm == FormName.LongChauForm)
					{
						GameMg.ForceActiveForm(GameMg.ActiveForm);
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
	/// Equips a Long Chau via /EquipLongChau; the caller sets which one in the request.
	/// </summary>
	public void RequestEquipLongChau(HTTPEquipLongChauRequest request, OnRequest waitFunc)
	{
		request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;
		
		string json = JsonMapper.ToJson(request);
		
        string url = LobbyURL + "/EquipLongChau";
		
		SendRequest(url, json, waitFunc, true);
	}
	
	/// <summary>
	/// Equip handler: applies the user-info reply, then forces DanTranForm active regardless of
	/// which form was showing.
	/// </summary>
	public IEnumerator WaitForEquipLongChau(WWW www)
	{
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.EQUIP_LONG_CHAU;
		yield return www;
		if(www.error == null)
		{
			string json = aes.Decrypt(www.text);
			
			HTTPGetUserInfoResponse response = JsonMapper.ToObject<HTTPGetUserInfoResponse>(json);
            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
					UserInfo.UpdateData(response);
					GameMg.ForceActiveForm(FormName.DanTranForm);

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
	/// Equip variant sent to /EquipLongChauTLT; the request type differs, but the reply is handled
	/// the same way.
	/// </summary>
	public void RequestEquipLongChauTLT(HTTPEquipLongChauTLTRequest request, OnRequest waitFunc)
	{
		request.Aid = UserInfo.AID;
		request.Token = UserInfo.AccessToken;
		
		string json = JsonMapper.ToJson(request);
		
		string url = LobbyURL + "/EquipLongChauTLT";
		
		SendRequest(url, json, waitFunc, true);
	}
	
	/// <summary>
	/// Mirrors WaitForEquipLongChau with its own request code: update user data, then force
	/// DanTranForm.
	/// </summary>
	public IEnumerator WaitForEquipLongChauTLT(WWW www)
	{
		HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.EQUIP_LONG_CHAU_TLT;
		yield return www;
		if(www.error == null)
		{
			string json = aes.Decrypt(www.text);
			
			HTTPGetUserInfoResponse response = JsonMapper.ToObject<HTTPGetUserInfoResponse>(json);
			if (response != null)
			{
				if (response.ErrorCode == HTTP_ERROR_CODE.OK)
				{
					UserInfo.UpdateData(response);
					GameMg.ForceActiveForm(FormName.DanTranForm);
					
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
	
	#region Luyen Khi
	/// <summary>
	/// Sends the Luyen Khi request to the lobby server, filling Aid and Token like the other
	/// senders; the reply handler is whatever callback the caller passes in.
	/// </summary>
	public void RequestLuyenKhi(HTTPLuyenKhiRequest request, OnRequest waitFunc)
	{
		request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;
		
		string json = JsonMapper.ToJson(request);
		
        string url = LobbyURL + "/LuyenKhi";
		
		SendRequest(url, json, waitFunc, true);
	}
	#endregion
}
