using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using UnityEngine;
using System.Collections;
using LitJson;

public partial class HTTP : MonoBehaviour {

    #region Ty Vo
    /// <summary>
    /// Coroutine for the TY_VO_LOI_DAI reply. On OK it applies any reward user data first, then
    /// makes KyNgoForm active and passes the whole battle response to KyNgoForm.UpdateBattleTyVo,
    /// so UserInfo is already updated when the form is refreshed.
    /// </summary>
    public IEnumerator WaitForRequestTyVoLoiDai(WWW www)
    {
        // The request code is stored once so that every outcome branch below reports under the
        // same code.
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.TY_VO_LOI_DAI;
        yield return www;
        // A non-null error means the transfer itself failed, so no decryption is tried and the
        // network-failure call at the bottom runs instead.
        if (www.error == null)
        {
            // The body arrives encrypted. aes.Decrypt turns it back into the JSON text that
            // LitJson parses on the next line.
            string json = aes.Decrypt(www.text);
            HTTPTyVoResponse response = JsonMapper.ToObject<HTTPTyVoResponse>(json);
            // A null result from the mapper is reported as an unreadable result, kept apart from a
            // server-side error code.
            if (response != null)
            {
                // Only HTTP_ERROR_CODE.OK counts as success. Any other code goes to
                // OnRequestFailByServerResult together with the server's ErrorMsg.
                if(response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    // trao phan thuong spin
                    if (response.DanhSachPhanThuong.PhanThuongList != null && response.DanhSachPhanThuong.PhanThuongList.Count > 0)
                    {
                        // Runs only when PhanThuongList is non-null and has a Count above zero.
                        // For example, a list of 2 rewards applies UpdateUserInfo, while an empty
                        // list leaves UserInfo as it was.
                        UserInfo.UpdateData(response.DanhSachPhanThuong.UpdateUserInfo);
                    }

                    // Assigns ActiveForm only when another form is showing. A reply that arrives
                    // while KyNgoForm is already active does not assign it again.
                    if (GameMg.ActiveForm != FormName.KyNgoForm)
                    {
                        GameMg.ActiveForm = FormName.KyNgoForm;
                    }
                    // The form is looked up by key and cast with as. A stored value of another
                    // type gives null, and then the form update below is skipped without an error.
                    KyNgoForm knform = GameMg.FormDictionary[FormName.KyNgoForm] as KyNgoForm;
                    if (knform != null)
                    {
                        knform.UpdateBattleTyVo(response);
                    }
                    // Success is reported only after user data and the form have both been
                    // updated, so anything reacting to it sees the new state.
                    OnRequestSuccess(request_code);
                }
                else
                {
                    // ErrorMsg is passed on as it came from the server, so the failure handler can
                    // show or log the server's own text.
                    OnRequestFailByServerResult(request_code, response.ErrorCode, response.ErrorMsg);
                }
            }
            else
            {
                // Reached when the decrypted text does not map to a response object. The WWW is
                // passed along so the handler can inspect the raw reply.
                OnRequestFailByCantReadResult(request_code, www);
            }
        }
        else
        {
            OnRequestFailByNetwork(request_code, www);
        }
    }

    /// <summary>
    /// Builds a new request that carries only the session fields and posts it to the GetTyVoInfo
    /// path.
    /// </summary>
    public void RequestTyVoInfo(OnRequest waitFunc)
    {
        HTTPTyVoGetInfoRequest request = new HTTPTyVoGetInfoRequest();
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;

        // LitJson serializes the request object into the JSON string that becomes the request
        // payload.
        string a = JsonMapper.ToJson(request);
        // Every endpoint in this class is LobbyURL plus a fixed path, so a change to LobbyURL
        // moves all of these requests together.
        string url = LobbyURL + "/GetTyVoInfo";
        // Every request here passes true as the fourth argument. What that flag does is decided
        // inside SendRequest.
        SendRequest(url, a, waitFunc, true);
    }

    /// <summary>
    /// Coroutine for GET_TY_VO_INFO. On OK it changes no user data and only passes the response to
    /// KyNgoForm.UpdateTyVoGUI.
    /// </summary>
    public IEnumerator WaitForRequestTyVoInfo(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.GET_TY_VO_INFO;
        yield return www;
        if (www.error == null)
        {
            string json = aes.Decrypt(www.text);
            HTTPTyVoGetInfoResponse response = JsonMapper.ToObject<HTTPTyVoGetInfoResponse>(json);
            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    if (GameMg.ActiveForm != FormName.KyNgoForm)
                    {
                        GameMg.ActiveForm = FormName.KyNgoForm;
                    }
                    KyNgoForm knform = GameMg.FormDictionary[FormName.KyNgoForm] as KyNgoForm;
                    if (knform != null)
                    {
                        // Receives the whole info response. Nothing in UserInfo is touched on this
                        // path.
                        knform.UpdateTyVoGUI(response);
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

    #region Doi Vat Pham Thuong Hoi
    /// <summary>
    /// Unlike the info requests, the caller builds the HTTPDoiVatPhamRequest2 and fills its own
    /// fields. This method then overwrites Aid and Token with the current session values, so
    /// whatever the caller put in those two fields is replaced.
    /// </summary>
    public void RequestDoiVPThuongHoi(HTTPDoiVatPhamRequest2 request, OnRequest waitFunc)
    {
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;

        string a = JsonMapper.ToJson(request);
        // Posts to the KyNgoDoiVatPham2 path.
        string url = LobbyURL + "/KyNgoDoiVatPham2";
        SendRequest(url, a, waitFunc, true);
    }

    /// <summary>
    /// Coroutine for DOI_VP_THUONG_HOI. The reply is deserialized as a plain reward list,
    /// HTTPDanhSachPhanThuongResponse, not a game-specific response.
    /// </summary>
    public IEnumerator WaitForRequestDoiVPThuongHoi(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.DOI_VP_THUONG_HOI;
        yield return www;
        if (www.error == null)
        {
            string json = aes.Decrypt(www.text);
            HTTPDanhSachPhanThuongResponse response = JsonMapper.ToObject<HTTPDanhSachPhanThuongResponse>(json);
            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    // With at least one reward, user data is updated and then a reward popup is
                    // built from two localized strings plus the response. With zero rewards both
                    // steps are skipped, but the form is still refreshed below.
                    if (response.PhanThuongList.Count > 0)
                    {
                        UserInfo.UpdateData(response.UpdateUserInfo);

                        // show popup phan thuong
                        DanhSachPhanThuongPopup.Create(Localization.instance.Get("DSPTThuongHoiLabel"), Localization.instance.Get("DSPTThuongHoiDesc"), response);
                    }

                    if (GameMg.ActiveForm != FormName.KyNgoForm)
                    {
                        GameMg.ActiveForm = FormName.KyNgoForm;
                    }
                    KyNgoForm knform = GameMg.FormDictionary[FormName.KyNgoForm] as KyNgoForm;
                    if (knform != null)
                    {
                        // UpdateThuongHoiGUI takes no argument. It runs after any UserInfo update
                        // above, so it is called only once the new data has been applied.
                        knform.UpdateThuongHoiGUI();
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

    #region Cuoi Vuong Ngu Yen
    /// <summary>
    /// Sends the same HTTPGetCuoiVuongNguYenInfo body that RequestThachCuoiInfo sends. Only the
    /// path differs: GetTopCuoiVuongNguYen.
    /// </summary>
    public void RequestThachCuoiTop(OnRequest waitFunc)
    {
        HTTPGetCuoiVuongNguYenInfo request = new HTTPGetCuoiVuongNguYenInfo();
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;

        string a = JsonMapper.ToJson(request);
        string url = LobbyURL + "/GetTopCuoiVuongNguYen";
        SendRequest(url, a, waitFunc, true);
    }

    /// <summary>
    /// Coroutine for GET_TOP_THACH_CUOI. On OK it leaves user data alone and opens the ranking
    /// popup through KyNgoForm.ShowXepHangVNYPopup.
    /// </summary>
    public IEnumerator WaitForRequestThachCuoiTop(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.GET_TOP_THACH_CUOI;
        yield return www;
        if (www.error == null)
        {
            string json = aes.Decrypt(www.text);
            HTTPGetTopCuoiVuongNguYenResponse response = JsonMapper.ToObject<HTTPGetTopCuoiVuongNguYenResponse>(json);
            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    if (GameMg.ActiveForm != FormName.KyNgoForm)
                    {
                        GameMg.ActiveForm = FormName.KyNgoForm;
                    }
                    KyNgoForm knform = GameMg.FormDictionary[FormName.KyNgoForm] as KyNgoForm;
                    if (knform != null)
                    {
                        knform.ShowXepHangVNYPopup(response);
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
    /// Same request body as RequestThachCuoiTop, posted to the GetCuoiVuongNguYenInfo path instead.
    /// </summary>
    public void RequestThachCuoiInfo(OnRequest waitFunc)
    {
        HTTPGetCuoiVuongNguYenInfo request = new HTTPGetCuoiVuongNguYenInfo();
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;

        string a = JsonMapper.ToJson(request);
        string url = LobbyURL + "/GetCuoiVuongNguYenInfo";
        SendRequest(url, a, waitFunc, true);
    }

    /// <summary>
    /// Coroutine for GET_THACH_CUOI_INFO. On OK it changes no user data and passes the response to
    /// KyNgoForm.UpdateCuoiVNYPage.
    /// </summary>
    public IEnumerator WaitForRequestThachCuoiInfo(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.GET_THACH_CUOI_INFO;
        yield return www;
        if (www.error == null)
        {
            string json = aes.Decrypt(www.text);
            HTTPGetCuoiVuongNguYenResponse response = JsonMapper.ToObject<HTTPGetCuoiVuongNguYenResponse>(json);
            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    if (GameMg.ActiveForm != FormName.KyNgoForm)
                    {
                        GameMg.ActiveForm = FormName.KyNgoForm;
                    }
                    KyNgoForm knform = GameMg.FormDictionary[FormName.KyNgoForm] as KyNgoForm;
                    if (knform != null)
                    {
                        knform.UpdateCuoiVNYPage(response);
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

    #region Bau cua
    /// <summary>
    /// Reuses HTTPGetInfoBauCuaRequest, the same type RequestBauCuaInfo sends, but targets the
    /// GetTopBauCua path.
    /// </summary>
    public void RequestTopBauCua(OnRequest waitFunc)
    {
        HTTPGetInfoBauCuaRequest request = new HTTPGetInfoBauCuaRequest();
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;

        string a = JsonMapper.ToJson(request);
        string url = LobbyURL + "/GetTopBauCua";
        SendRequest(url, a, waitFunc, true);
    }

    /// <summary>
    /// Coroutine for GET_TOP_BAU_CUA. On OK it passes the ranking response to
    /// KyNgoForm.ShowTopBauCua and changes no user data.
    /// </summary>
    public IEnumerator WaitForRequestTopBauCua(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.GET_TOP_BAU_CUA;
        yield return www;
        if (www.error == null)
        {
            string json = aes.Decrypt(www.text);
            HTTPGetTopBauCuaResponse response = JsonMapper.ToObject<HTTPGetTopBauCuaResponse>(json);
            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    if (GameMg.ActiveForm != FormName.KyNgoForm)
                    {
                        GameMg.ActiveForm = FormName.KyNgoForm;
                    }
                    KyNgoForm knform = GameMg.FormDictionary[FormName.KyNgoForm] as KyNgoForm;
                    if (knform != null)
                    {
                        knform.ShowTopBauCua(response);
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
    /// The caller supplies the play request with its own fields set. Aid and Token are overwritten
    /// here before it is serialized and posted to ChoiBauCua.
    /// </summary>
    public void RequestChoiBauCua(HTTPChoiBauCuaRequest request, OnRequest waitFunc)
    {
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;

        string a = JsonMapper.ToJson(request);
        string url = LobbyURL + "/ChoiBauCua";
        SendRequest(url, a, waitFunc, true);
    }

    /// <summary>
    /// Coroutine for CHOI_BAU_CUA. On OK the response's UserInfo is applied every time, before
    /// KyNgoForm.UpdateChoiBauCua receives the result.
    /// </summary>
    public IEnumerator WaitForRequestChoiBauCua(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.CHOI_BAU_CUA;
        yield return www;
        if (www.error == null)
        {
            string json = aes.Decrypt(www.text);
            HTTPChoiBauCuaResponse response = JsonMapper.ToObject<HTTPChoiBauCuaResponse>(json);
            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    // The user-data update comes before the form switch and form update, so the
                    // form is refreshed only after the new values are in UserInfo.
                    UserInfo.UpdateData(response.UserInfo);
                    if (GameMg.ActiveForm != FormName.KyNgoForm)
                    {
                        GameMg.ActiveForm = FormName.KyNgoForm;
                    }
                    KyNgoForm knform = GameMg.FormDictionary[FormName.KyNgoForm] as KyNgoForm;
                    if (knform != null)
                    {
                        knform.UpdateChoiBauCua(response);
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
    /// Same request type as RequestTopBauCua, sent to the GetInfoBauCua path.
    /// </summary>
    public void RequestBauCuaInfo(OnRequest waitFunc)
    {
        HTTPGetInfoBauCuaRequest request = new HTTPGetInfoBauCuaRequest();
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;

        string a = JsonMapper.ToJson(request);
        string url = LobbyURL + "/GetInfoBauCua";
        SendRequest(url, a, waitFunc, true);
    }

    /// <summary>
    /// Coroutine for GET_INFO_BAU_CUA. On OK it only passes the response to
    /// KyNgoForm.UpdateBauCuaInfo.
    /// </summary>
    public IEnumerator WaitForRequestBauCuaInfo(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.GET_INFO_BAU_CUA;
        yield return www;
        if (www.error == null)
        {
            string json = aes.Decrypt(www.text);
            HTTPGetInfoBauCuaResponse response = JsonMapper.ToObject<HTTPGetInfoBauCuaResponse>(json);
            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    if (GameMg.ActiveForm != FormName.KyNgoForm)
                    {
                        GameMg.ActiveForm = FormName.KyNgoForm;
                    }
                    KyNgoForm knform = GameMg.FormDictionary[FormName.KyNgoForm] as KyNgoForm;
                    if (knform != null)
                    {
                        knform.UpdateBauCuaInfo(response);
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

    #region Me Cung
    /// <summary>
    /// Sends the shared HTTPGetMeCungRequest body. Five Me Cung requests in this class use this
    /// type, each with a different path, here NhanThuongMeCung.
    /// </summary>
    public void RequestNhanThuongMeCung(OnRequest waitFunc)
    {
        HTTPGetMeCungRequest request = new HTTPGetMeCungRequest();
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;

        string a = JsonMapper.ToJson(request);
        string url = LobbyURL + "/NhanThuongMeCung";
        SendRequest(url, a, waitFunc, true);
    }

    /// <summary>
    /// Coroutine for NHAN_THUONG_ME_CUNG. The reply is parsed as HTTPMoveMeCungResponse, the same
    /// type as the move reply, and the whole response goes to KyNgoForm.UpdateNhanThuongMeCung.
    /// </summary>
    public IEnumerator WaitForRequestNhanThuongMeCung(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.NHAN_THUONG_ME_CUNG;
        yield return www;
        if (www.error == null)
        {
            string json = aes.Decrypt(www.text);
            HTTPMoveMeCungResponse response = JsonMapper.ToObject<HTTPMoveMeCungResponse>(json);
            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    // DanhSachPhanThuong is checked for null first, so a reply without a reward
                    // block skips the user-data update. When the block is present, its list must
                    // also hold at least one entry.
                    if (response.DanhSachPhanThuong != null && response.DanhSachPhanThuong.PhanThuongList.Count > 0)
                    {
                        // trao vang
                        UserInfo.UpdateData(response.DanhSachPhanThuong.UpdateUserInfo);
                    }

                    if (GameMg.ActiveForm != FormName.KyNgoForm)
                    {
                        GameMg.ActiveForm = FormName.KyNgoForm;
                    }
                    KyNgoForm knform = GameMg.FormDictionary[FormName.KyNgoForm] as KyNgoForm;
                    if (knform != null)
                    {
                        knform.UpdateNhanThuongMeCung(response);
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
    /// Same shared Me Cung request body, posted to the FastEndMeCung path.
    /// </summary>
    public void RequestFastEndMeCung(OnRequest waitFunc)
    {
        HTTPGetMeCungRequest request = new HTTPGetMeCungRequest();
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;

        string a = JsonMapper.ToJson(request);
        string url = LobbyURL + "/FastEndMeCung";
        SendRequest(url, a, waitFunc, true);
    }

    /// <summary>
    /// Coroutine for FAST_END_ME_CUNG. On OK, a non-empty ErrorMsg is also read as a gold amount,
    /// UserInfo is applied when present, and then only the nested MeCungInfo goes to the form.
    /// </summary>
    public IEnumerator WaitForRequestFastEndMeCung(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.FAST_END_ME_CUNG;
        yield return www;
        if (www.error == null)
        {
            string json = aes.Decrypt(www.text);
            HTTPMeCungInfoResponse response = JsonMapper.ToObject<HTTPMeCungInfoResponse>(json);
            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    // On an OK reply, a non-empty ErrorMsg is parsed as an integer and stored in
                    // UserInfo.Data.Account.Vang; for example, "1500" sets Vang to 1500. An empty
                    // string leaves Vang unchanged.
                    if (response.ErrorMsg.Length > 0)
                    {
                        // int.Parse throws on non-numeric text or on a value outside the Int32
                        // range. The catch only logs the problem, so the form update and the
                        // success report still run.
                        try
                        {
                            UserInfo.Data.Account.Vang = int.Parse(response.ErrorMsg);
                        }
                        catch (Exception)
                        {
                            Debug.Log("WaitForRequestFastEndMeCung: error int.Parse(" + response.ErrorMsg + ")");
                        }
                    }

                    // Runs after the Vang assignment above. In this reply the UserInfo block is
                    // optional and is skipped when it is null.
                    if (response.UserInfo != null)
                    {
                        UserInfo.UpdateData(response.UserInfo);
                    }

                    if (GameMg.ActiveForm != FormName.KyNgoForm)
                    {
                        GameMg.ActiveForm = FormName.KyNgoForm;
                    }
                    KyNgoForm knform = GameMg.FormDictionary[FormName.KyNgoForm] as KyNgoForm;
                    if (knform != null)
                    {
                        // Only the nested MeCungInfo is passed, not the whole response. The other
                        // Me Cung info handlers below do the same.
                        knform.UpdateMeCungInfo(response.MeCungInfo);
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
    /// Same shared Me Cung request body, posted to the HoiMauMeCung path.
    /// </summary>
    public void RequestHoiMauMeCung(OnRequest waitFunc)
    {
        HTTPGetMeCungRequest request = new HTTPGetMeCungRequest();
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;

        string a = JsonMapper.ToJson(request);
        string url = LobbyURL + "/HoiMauMeCung";
        SendRequest(url, a, waitFunc, true);
    }

    /// <summary>
    /// Coroutine for HOI_MAU_ME_CUNG. It works like the fast-end handler but has no UserInfo block:
    /// only Vang, taken from ErrorMsg, can change before UpdateMeCungInfo.
    /// </summary>
    public IEnumerator WaitForRequestHoiMauMeCung(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.HOI_MAU_ME_CUNG;
        yield return www;
        if (www.error == null)
        {
            string json = aes.Decrypt(www.text);
            HTTPMeCungInfoResponse response = JsonMapper.ToObject<HTTPMeCungInfoResponse>(json);
            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    // The same numeric-ErrorMsg rule applies: an empty string skips the update,
                    // and text that fails to parse is logged and ignored.
                    if (response.ErrorMsg.Length > 0)
                    {
                        try
                        {
                            UserInfo.Data.Account.Vang = int.Parse(response.ErrorMsg);
                        }
                        catch (Exception)
                        {
                            Debug.Log("WaitForRequestHoiMauMeCung: error int.Parse(" + response.ErrorMsg + ")");
                        }
                    }

                    if (GameMg.ActiveForm != FormName.KyNgoForm)
                    {
                        GameMg.ActiveForm = FormName.KyNgoForm;
                    }
                    KyNgoForm knform = GameMg.FormDictionary[FormName.KyNgoForm] as KyNgoForm;
                    if (knform != null)
                    {
                        knform.UpdateMeCungInfo(response.MeCungInfo);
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
    /// Same shared Me Cung request body, posted to the MuaLuotMeCung path.
    /// </summary>
    public void RequestMuaLuotMeCung(OnRequest waitFunc)
    {
        HTTPGetMeCungRequest request = new HTTPGetMeCungRequest();
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;

        string a = JsonMapper.ToJson(request);
        string url = LobbyURL + "/MuaLuotMeCung";
        SendRequest(url, a, waitFunc, true);
    }

    /// <summary>
    /// Coroutine for MUA_LUOT_ME_CUNG. It follows the HoiMau handling: Vang may be set from
    /// ErrorMsg, then MeCungInfo goes to the form.
    /// </summary>
    public IEnumerator WaitForRequestMuaLuotMeCung(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.MUA_LUOT_ME_CUNG;
        yield return www;
        if (www.error == null)
        {
            string json = aes.Decrypt(www.text);
            HTTPMeCungInfoResponse response = JsonMapper.ToObject<HTTPMeCungInfoResponse>(json);
            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    if (response.ErrorMsg.Length > 0)
                    {
                        try
                        {
                            // A successful parse replaces Vang outright rather than adding to it.
                            // For example, an ErrorMsg of "200" leaves Vang at exactly 200.
                            UserInfo.Data.Account.Vang = int.Parse(response.ErrorMsg);
                        }
                        catch (Exception)
                        {
                            Debug.Log("WaitForRequestMuaLuotMeCung: error int.Parse(" + response.ErrorMsg + ")");
                        }
                    }

                    if (GameMg.ActiveForm != FormName.KyNgoForm)
                    {
                        GameMg.ActiveForm = FormName.KyNgoForm;
                    }
                    KyNgoForm knform = GameMg.FormDictionary[FormName.KyNgoForm] as KyNgoForm;
                    if (knform != null)
                    {
                        knform.UpdateMeCungInfo(response.MeCungInfo);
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
    /// The caller builds the move request with its own fields. Aid and Token are overwritten here
    /// before it is posted to MoveMeCung.
    /// </summary>
    public void RequestMoveMeCung(HTTPMoveMeCungRequest request, OnRequest waitFunc)
    {
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;

        string a = JsonMapper.ToJson(request);
        string url = LobbyURL + "/MoveMeCung";
        SendRequest(url, a, waitFunc, true);
    }

    /// <summary>
    /// Coroutine for MOVE_ME_CUNG. On OK it applies any reward block to UserInfo, then passes the
    /// full move response to KyNgoForm.UpdateMoveMeCung.
    /// </summary>
    public IEnumerator WaitForRequestMoveMeCung(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.MOVE_ME_CUNG;
        yield return www;
        if (www.error == null)
        {
            string json = aes.Decrypt(www.text);
            HTTPMoveMeCungResponse response = JsonMapper.ToObject<HTTPMoveMeCungResponse>(json);
            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    // Unlike the reward-claim handler above, this check requires only a non-null
                    // DanhSachPhanThuong. A block with an empty list still has its UpdateUserInfo
                    // passed to UserInfo.UpdateData.
                    if (response.DanhSachPhanThuong != null)
                    {
                        // trao phan thuong
                        UserInfo.UpdateData(response.DanhSachPhanThuong.UpdateUserInfo);
                    }

                    if (GameMg.ActiveForm != FormName.KyNgoForm)
                    {
                        GameMg.ActiveForm = FormName.KyNgoForm;
                    }
                    KyNgoForm knform = GameMg.FormDictionary[FormName.KyNgoForm] as KyNgoForm;
                    if (knform != null)
                    {
                        knform.UpdateMoveMeCung(response);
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
    /// The only Me Cung request here with its own type, HTTPStartMeCungRequest. It still carries
    /// only the session fields set below.
    /// </summary>
    public void RequestStartMeCung(OnRequest waitFunc)
    {
        HTTPStartMeCungRequest request = new HTTPStartMeCungRequest();
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;

        string a = JsonMapper.ToJson(request);
        string url = LobbyURL + "/StartMeCung";
        SendRequest(url, a, waitFunc, true);
    }

    /// <summary>
    /// Coroutine for START_ME_CUNG. It handles the reply like the HoiMau and MuaLuot replies: Vang
    /// may be set from ErrorMsg, then MeCungInfo goes to the form.
    /// </summary>
    public IEnumerator WaitForRequestStartMeCung(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.START_ME_CUNG;
        yield return www;
        if (www.error == null)
        {
            string json = aes.Decrypt(www.text);
            HTTPMeCungInfoResponse response = JsonMapper.ToObject<HTTPMeCungInfoResponse>(json);
            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    // The same rule applies: an empty ErrorMsg leaves gold untouched, and a
                    // non-numeric one is logged and skipped.
                    if (response.ErrorMsg.Length > 0)
                    {
                        try
                        {
                            UserInfo.Data.Account.Vang = int.Parse(response.ErrorMsg);
                        }
                        catch (Exception)
                        {
                            Debug.Log("WaitForRequestStartMeCung: error int.Parse(" + response.ErrorMsg + ")");
                        }
                    }

                    if (GameMg.ActiveForm != FormName.KyNgoForm)
                    {
                        GameMg.ActiveForm = FormName.KyNgoForm;
                    }
                    KyNgoForm knform = GameMg.FormDictionary[FormName.KyNgoForm] as KyNgoForm;
                    if (knform != null)
                    {
                        knform.UpdateMeCungInfo(response.MeCungInfo);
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
    /// Same shared Me Cung request body, posted to the GetMeCung path.
    /// </summary>
    public void RequestMeCungInfo(OnRequest waitFunc)
    {
        HTTPGetMeCungRequest request = new HTTPGetMeCungRequest();
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;

        string a = JsonMapper.ToJson(request);
        string url = LobbyURL + "/GetMeCung";
        SendRequest(url, a, waitFunc, true);
    }

    /// <summary>
    /// Coroutine for GET_ME_CUNG. It only reads: on OK the nested MeCungInfo reaches the form and
    /// no user data changes.
    /// </summary>
    public IEnumerator WaitForRequestMeCungInfo(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.GET_ME_CUNG;
        yield return www;
        if (www.error == null)
        {
            string json = aes.Decrypt(www.text);
            HTTPMeCungInfoResponse response = JsonMapper.ToObject<HTTPMeCungInfoResponse>(json);
            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    if (GameMg.ActiveForm != FormName.KyNgoForm)
                    {
                        GameMg.ActiveForm = FormName.KyNgoForm;
                    }
                    KyNgoForm knform = GameMg.FormDictionary[FormName.KyNgoForm] as KyNgoForm;
                    if (knform != null)
                    {
                        knform.UpdateMeCungInfo(response.MeCungInfo);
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

    #region Doc Co Cau Bai
    /// <summary>
    /// The caller builds the challenge request. Aid and Token are overwritten here before it is
    /// posted to DanhDocCoCauBai.
    /// </summary>
    public void RequestKhieuChienDocCo(HTTPDanhDocCoCauBaiRequest request, OnRequest waitFunc)
    {
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;

        string a = JsonMapper.ToJson(request);
        string url = LobbyURL + "/DanhDocCoCauBai";
        SendRequest(url, a, waitFunc, true);
    }

    /// <summary>
    /// Coroutine for KHIEU_CHIEN_DOC_CO. It is the only handler here that moves on from KyNgoForm
    /// to the battle screen. It updates KyNgoForm first, then starts the battle, then applies the
    /// rewards.
    /// </summary>
    public IEnumerator WaitForRequestKhieuChienDocCo(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.KHIEU_CHIEN_DOC_CO;
        yield return www;
        if (www.error == null)
        {
            string json = aes.Decrypt(www.text);
            HTTPDanhDocCoCauBaiResponse response = JsonMapper.ToObject<HTTPDanhDocCoCauBaiResponse>(json);
            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    if (GameMg.ActiveForm != FormName.KyNgoForm)
                    {
                        GameMg.ActiveForm = FormName.KyNgoForm;
                    }
                    KyNgoForm knform = GameMg.FormDictionary[FormName.KyNgoForm] as KyNgoForm;
                    if (knform != null)
                    {
                        knform.UpdateKhieuChienDocCo(response);
                    }

                    // The battle form's environment is set to DocCoCauBai before the form is made
                    // active and before PlayGame starts. Both steps therefore already see that
                    // environment.
                    BattleForm bform = GameMg.FormDictionary[FormName.BattleForm] as BattleForm;
                    bform.environment = BattleForm.EnvironmentBattle.DocCoCauBai;
                    // This makes BattleForm the active form right after KyNgoForm was made active
                    // above, so KyNgoForm has already received its update when BattleForm takes
                    // over.
                    GameMg.ActiveForm = FormName.BattleForm;
                    // PlayGame receives the fight result KetQuaTranDau from this reply, with false
                    // as its second argument.
                    bform.PlayGame(response.KetQuaTranDau, false);

                    // The reward block's user data is applied on every OK reply, after the battle
                    // has been started.
                    UserInfo.UpdateData(response.DanhSachPhanThuong.UpdateUserInfo);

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
    /// The caller builds the request. Aid and Token are overwritten here before it is posted to
    /// TranApDocCoCauBai.
    /// </summary>
    public void RequestTranApDocCo(HTTPTranApDocCoCauBaiRequest request, OnRequest waitFunc)
    {
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;

        string a = JsonMapper.ToJson(request);
        string url = LobbyURL + "/TranApDocCoCauBai";
        SendRequest(url, a, waitFunc, true);
    }

    /// <summary>
    /// Coroutine for TRAN_AP_DOC_CO. On OK it applies UpdateUserInfo first, then makes KyNgoForm
    /// active and passes the response to KyNgoForm.UpdateTranApDocCo.
    /// </summary>
    public IEnumerator WaitForRequestTranApDocCo(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.TRAN_AP_DOC_CO;
        yield return www;
        if (www.error == null)
        {
            string json = aes.Decrypt(www.text);
            HTTPTranApDocCoCauBaiResponse response = JsonMapper.ToObject<HTTPTranApDocCoCauBaiResponse>(json);
            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    // This runs on every OK reply, before the form switch, so the form is
                    // refreshed only after UserInfo is updated.
                    UserInfo.UpdateData(response.UpdateUserInfo);

                    if (GameMg.ActiveForm != FormName.KyNgoForm)
                    {
                        GameMg.ActiveForm = FormName.KyNgoForm;
                    }
                    KyNgoForm knform = GameMg.FormDictionary[FormName.KyNgoForm] as KyNgoForm;
                    if (knform != null)
                    {
                        knform.UpdateTranApDocCo(response);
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

    #region Nhat Tam Nhi Dung
    /// <summary>
    /// Sends an HTTPNhanThuongNhatTamNhiDungRequest that carries only the session fields, posted to
    /// the NhanThuongNhatTamNhiDung path.
    /// </summary>
    public void RequestNhanThuongNTND(OnRequest waitFunc)
    {
        HTTPNhanThuongNhatTamNhiDungRequest request = new HTTPNhanThuongNhatTamNhiDungRequest();
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;

        string a = JsonMapper.ToJson(request);
        string url = LobbyURL + "/NhanThuongNhatTamNhiDung";
        SendRequest(url, a, waitFunc, true);
    }

    #endregion
}
