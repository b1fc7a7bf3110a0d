/*
 * Wraps a set of game server calls in pairs: a sender that builds a request and a coroutine that
 * handles the reply. Each sender fills a request object with userInfo.AID and userInfo.AccessToken
 * (plus any indices or names), serializes it with LitJson, appends an endpoint path to LobbyURL or
 * BattleURL, and hands the URL, body and caller's waitFunc to SendRequest. Each WaitFor coroutine
 * yields until the WWW finishes, decrypts the body with the shared aes instance, maps it onto a
 * response type, and ends in exactly one of OnRequestSuccess, OnRequestFailByServerResult,
 * OnRequestFailByCantReadResult or OnRequestFailByNetwork, tagged with its request code. On
 * success the coroutines update forms found in GameMg.FormDictionary and the local user data. A
 * static helper rebuilds one NhanVat from a user-info formation slot.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using LitJson;

public partial class HTTP : MonoBehaviour
{
    // Lay thong tin su kien Oan Tu Ti danh cuop
    public IEnumerator WaitForGetEventOanTuTiDanhCuop(WWW www)
    {
        // save current request information
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.GET_EVENT_OAN_TU_TI_DANH_CUOP;

        // wait for server response
        yield return www;

        // check the firsr connect code
        if (www.error == null)
        {
            string json = aes.Decrypt(www.text);
            // JsonMapper builds a typed response; a null result is sent to the can't-read path
            // below instead of being dereferenced.
            HTTPEventOanTuTiDanhCuopResponse response = JsonMapper.ToObject<HTTPEventOanTuTiDanhCuopResponse>(json);

            // Each handler in this file routes a reply along three tiers: a null parse result is a
            // read failure, a non-OK ErrorCode is a server failure, and only OK leads to UI and
            // data updates.
            if (response != null)
            {
                // normal case
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    // KyNgoForm is made active first so its event view is current before the
                    // battle replay takes over the screen further down.
                    if (GameMg.ActiveForm != FormName.KyNgoForm)
                    {
                        GameMg.ActiveForm = FormName.KyNgoForm;
                    }

                    // The `as` cast gives null when the entry is not a KyNgoForm, and the null
                    // check then skips the update; the dictionary indexer itself needs the
                    // FormName.KyNgoForm key to be registered.
                    KyNgoForm knform = GameMg.FormDictionary[FormName.KyNgoForm] as KyNgoForm;

                    if (knform != null)
                    {
                        // The whole response is passed to UpdateDanhCuop before the battle form is
                        // touched.
                        knform.UpdateDanhCuop(response);
                    }

                    BattleForm bform = GameMg.FormDictionary[FormName.BattleForm] as BattleForm;
                    // The environment is set before PlayGame so the replay starts under ViTieuBao;
                    // the order of these three lines is environment, activation, then play.
                    bform.environment = BattleForm.EnvironmentBattle.ViTieuBao;
                    GameMg.ActiveForm = FormName.BattleForm;
                    // Plays the server's KetQuaTranDau result on the battle form; the second
                    // argument is passed as false.
                    bform.PlayGame(response.KetQuaTranDau, false);

                    // User data is updated from the reward's UpdateUserInfo only after the replay
                    // has been started, and success is reported last.
                    userInfo.UpdateData(response.PhanThuong.UpdateUserInfo);
                    OnRequestSuccess(request_code);
                }
                // server return error
                else
                {                        
                    // The server's own ErrorCode and ErrorMsg are forwarded unchanged with this
                    // handler's request code.
                    OnRequestFailByServerResult(request_code, response.ErrorCode, response.ErrorMsg);
                }
            }
            // she sick!?
            else
            {
                // Reached when the decrypted text maps to null; the WWW is passed on so the
                // failure handler can inspect it.
                OnRequestFailByCantReadResult(request_code, www);
            }
        }
        // network issue
        else
        {
            OnRequestFailByNetwork(request_code, www);
        }
    }

    // Lay thong tin su kien Oan Tu Ti
    public void GetEventOanTuTi(OnRequest waitFunc)
    {
        // The same two-field HTTPEventDapDauRequest (Aid and Token only) is reused by the four
        // lobby calls in this file; only the endpoint path differs between them.
        HTTPEventDapDauRequest call = new HTTPEventDapDauRequest();
        call.Aid = userInfo.AID;
        call.Token = userInfo.AccessToken;

        string json = JsonMapper.ToJson(call);

        string apiUrl = LobbyURL + "/GetEventOanTuTi";
        // The caller chooses which coroutine handles the reply through waitFunc; the request code
        // used for reporting is fixed inside each coroutine, not here.
        SendRequest(apiUrl, json, waitFunc);        
    }

    /// <summary>
    /// Handles the event info reply: the whole response goes to UpdateOanTuTiGUI, and unlike the
    /// battle replies no user data is updated.
    /// </summary>
    public IEnumerator WaitForGetEventOanTuTi(WWW www)
    {
        // save current request information
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.GET_EVENT_OAN_TU_TI;

        // wait for server response
        yield return www;

        // check the firsr connect code
        if (www.error == null)
        {
            // Same decrypt-then-map step as every handler in this file.
            string json = aes.Decrypt(www.text);
            HTTPGetEventOanTuTiResponse response = JsonMapper.ToObject<HTTPGetEventOanTuTiResponse>(json);

            if (response != null)
            {
                // normal case
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    // KyNgoForm is activated only when it is not already the active form, so an
                    // open form is not re-activated.
                    if (GameMg.ActiveForm != FormName.KyNgoForm)
                    {
                        GameMg.ActiveForm = FormName.KyNgoForm;
                    }

                    // A null cast result skips the GUI update but still reports success below.
                    KyNgoForm form = GameMg.FormDictionary[FormName.KyNgoForm] as KyNgoForm;

                    if (form != null)
                    {
                        // The full response object is handed to the form, which reads whatever
                        // fields it needs.
                        form.UpdateOanTuTiGUI(response);
                    }


                    // Success is reported whether or not the form update ran.
                    OnRequestSuccess(request_code);
                }
                // server return error
                else
                {
                    // Server-side rejection keeps the current form unchanged.
                    OnRequestFailByServerResult(request_code, response.ErrorCode, response.ErrorMsg);
                }
            }
            // she sick!?
            else
            {
                // A reply that maps to null counts as unreadable.
                OnRequestFailByCantReadResult(request_code, www);
            }
        }
        // network issue
        else
        {
            // Transport failures are reported with the same request code as the other branches.
            OnRequestFailByNetwork(request_code, www);
        }
    }

    // Yêu cầu Ấn Gã
    public void RequestAnGa(OnRequest waitFunc)
    {
        // Same Aid/Token body as the other lobby event calls.
        HTTPEventDapDauRequest call = new HTTPEventDapDauRequest();
        call.Aid = userInfo.AID;
        call.Token = userInfo.AccessToken;

        string json = JsonMapper.ToJson(call);

        // Only the endpoint path distinguishes this request from the others sharing
        // HTTPEventDapDauRequest.
        string apiUrl = LobbyURL + "/EventAnGa";
        // The reply is handled by the coroutine the caller passes in waitFunc.
        SendRequest(apiUrl, json, waitFunc);
    }

    /// <summary>
    /// Handles the EventAnGa reply: the form is refreshed and the GiaTriThoiGian values are applied
    /// to the user data.
    /// </summary>
    public IEnumerator WaitForRequestAnGa(WWW www)
    {
        // save current request information
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.REQUEST_AN_GA;

        // wait for server response
        yield return www;

        // check the firsr connect code
        if (www.error == null)
        {
            // Decrypted body is mapped onto HTTPEventAnGaRespone.
            string json = aes.Decrypt(www.text);
            HTTPEventAnGaRespone response = JsonMapper.ToObject<HTTPEventAnGaRespone>(json);

            if (response != null)
            {
                // normal case
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    // Makes KyNgoForm active if another form is showing.
                    if (GameMg.ActiveForm != FormName.KyNgoForm)
                    {
                        GameMg.ActiveForm = FormName.KyNgoForm;
                    }

                    // Lookup requires the key to exist; the `as` cast may still yield null.
                    KyNgoForm form = GameMg.FormDictionary[FormName.KyNgoForm] as KyNgoForm;

                    if (form != null)
                    {
                        // UpdateAnGaGUI takes no arguments, so it gets no data from this response
                        // directly.
                        form.UpdateAnGaGUI();
                    }

                    // Only the GiaTriThoiGian part of the reply is applied, and it runs after the
                    // form refresh above.
                    userInfo.UpdateData(response.GiaTriThoiGian);

                    // Success is signalled after both the form refresh and the data update.
                    OnRequestSuccess(request_code);
                }
                // server return error
                else
                {                        
                    // Non-OK replies leave user data untouched.
                    OnRequestFailByServerResult(request_code, response.ErrorCode, response.ErrorMsg);
                }
            }
            // she sick!?
            else
            {
                // Unreadable reply path.
                OnRequestFailByCantReadResult(request_code, www);
            }
        }
        // network issue
        else
        {
            // Network failure path.
            OnRequestFailByNetwork(request_code, www);
        }
    }

    // Lay thong tin su kien dap dau
    public void GetDapDauInfo(OnRequest waitFunc)
    {
        // Same Aid/Token body; only the path differs.
        HTTPEventDapDauRequest call = new HTTPEventDapDauRequest();
        call.Aid = userInfo.AID;
        call.Token = userInfo.AccessToken;

        string json = JsonMapper.ToJson(call);

        // Lobby endpoint, unlike the battle calls further down, which use BattleURL.
        string apiUrl = LobbyURL + "/GetEventDapDau";
        // Reply handling is left to waitFunc.
        SendRequest(apiUrl, json, waitFunc);
    }

    /// <summary>
    /// Handles the event info reply by passing three counters to the form, with no user-data
    /// change.
    /// </summary>
    public IEnumerator WaitForGetDapDauInfo(WWW www)
    {
        // save current request information
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.GET_EVENT_DAP_DAU;

        // wait for server response
        yield return www;

        // check the firsr connect code
        if (www.error == null)
        {
            // Decrypted body is mapped onto HTTPGetEventDapDauRespone.
            string json = aes.Decrypt(www.text);
            HTTPGetEventDapDauRespone response = JsonMapper.ToObject<HTTPGetEventDapDauRespone>(json);

            if (response != null)
            {
                // normal case
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    // Ensures KyNgoForm is the active form before it is updated.
                    if (GameMg.ActiveForm != FormName.KyNgoForm)
                    {
                        GameMg.ActiveForm = FormName.KyNgoForm;
                    }

                    // Null cast result means the GUI update is skipped.
                    KyNgoForm form = GameMg.FormDictionary[FormName.KyNgoForm] as KyNgoForm;

                    if (form != null)
                    {
                        // Counters are read from the top level of this response, whereas the
                        // EventDapDau reply nests the same three values under DapDau.
                        form.UpdateDapDauGUI(response.TodayCount, response.Count, response.Max);
                    }


                    // Success is reported regardless of whether the form was found.
                    OnRequestSuccess(request_code);
                }
                // server return error
                else
                {
                    // Server error branch.
                    OnRequestFailByServerResult(request_code, response.ErrorCode, response.ErrorMsg);
                }
            }
            // she sick!?
            else
            {
                // Unreadable reply branch.
                OnRequestFailByCantReadResult(request_code, www);
            }
        }
        // network issue
        else
        {
            // Network error branch.
            OnRequestFailByNetwork(request_code, www);
        }
    }

    // Yêu cầu đấu
    public void RequestDapDau(OnRequest waitFunc)
    {
        // Same Aid/Token body as the info request; the server tells them apart by path.
        HTTPEventDapDauRequest call = new HTTPEventDapDauRequest();
        call.Aid = userInfo.AID;
        call.Token = userInfo.AccessToken;

        string json = JsonMapper.ToJson(call);

        // Posting to EventDapDau performs the action; GetEventDapDau above only reads state.
        string apiUrl = LobbyURL + "/EventDapDau";
        // Reply goes to the caller's waitFunc.
        SendRequest(apiUrl, json, waitFunc);
    }

    /// <summary>
    /// Handles the EventDapDau action reply: it refreshes the counters and, when Count reaches 0,
    /// shows the reward list and applies it to the user data.
    /// </summary>
    public IEnumerator WaitForRequestDapDau(WWW www)
    {
        // save current request information
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.REQUEST_DAP_DAU;

        // wait for server response
        yield return www;

        // check the firsr connect code
        if (www.error == null)
        {
            // Decrypted body is mapped onto HTTPEventDapDauRespone.
            string json = aes.Decrypt(www.text);
            HTTPEventDapDauRespone response = JsonMapper.ToObject<HTTPEventDapDauRespone>(json);

            if (response != null)
            {
                // normal case
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    // Ensures KyNgoForm is active.
                    if (GameMg.ActiveForm != FormName.KyNgoForm)
                    {
                        GameMg.ActiveForm = FormName.KyNgoForm;
                    }

                    // `as` cast; null skips everything inside the following block.
                    KyNgoForm form = GameMg.FormDictionary[FormName.KyNgoForm] as KyNgoForm;

                    if (form != null)
                    {
                        // Counters come from the nested DapDau object. For example TodayCount 3,
                        // Count 0, Max 3 updates the GUI and then triggers the reward popup below.
                        form.UpdateDapDauGUI(response.DapDau.TodayCount, response.DapDau.Count, response.DapDau.Max);

                        // Neu het luot dap dau, Show Popup tra thuong
                        if (response.DapDau.Count == 0)
                        {
                            // Both the reward popup and the user-data update sit inside the form
                            // null check, so they run only when the KyNgoForm entry casts
                            // successfully and Count is exactly 0.
                            DanhSachPhanThuongPopup.Create(Localization.instance.Get("KNDapDauPopupLabel"), Localization.instance.Get("KNDapDauPopupDesc"), response.DanhSachPhanThuong);
                            // Applies DanhSachPhanThuong.UpdateUserInfo after the popup has been
                            // created.
                            userInfo.UpdateData(response.DanhSachPhanThuong.UpdateUserInfo);
                        }
                    }


                    // Success is reported whether or not the reward branch ran.
                    OnRequestSuccess(request_code);
                }
                // server return error
                else
                {                        
                    // Server error branch.
                    OnRequestFailByServerResult(request_code, response.ErrorCode, response.ErrorMsg);
                }
            }
            // she sick!?
            else
            {
                // Unreadable reply branch.
                OnRequestFailByCantReadResult(request_code, www);
            }
        }
        // network issue
        else
        {
            // Network error branch.
            OnRequestFailByNetwork(request_code, www);
        }
    }

    // GIANG HỘ - đánh giang hộ                                
    public void DanhGiangHo(OnRequest waitFunc, byte giangHoIdx, byte nhiemVuIdx)
    {
        // This request type uses lowercase field names, so its JSON keys are lowercase, unlike the
        // PascalCase requests elsewhere in this file.
        HTTPBattleGiangHoRequest call = new HTTPBattleGiangHoRequest();
        call.aid = userInfo.AID;
        call.token = userInfo.AccessToken;
        // Both indices are bytes, so only values 0 to 255 can be sent.
        call.giangHoIdx = giangHoIdx;
        call.nhiemVuIdx = nhiemVuIdx;

        string json = JsonMapper.ToJson(call);

        // Battle calls go to BattleURL instead of LobbyURL.
        string apiUrl = BattleURL + "/GiangHo";
        // Reply goes to waitFunc.
        SendRequest(apiUrl, json, waitFunc);
    }

    /// <summary>
    /// Handles a battle reply: the full response is stored on this instance and the replay is
    /// passed to GiangHoForm.
    /// </summary>
    public IEnumerator WaitForDanhGiangHo(WWW www)
    {
        // save current request information
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.DANH_GIANG_HO;

        // wait for server response
        yield return www;

        // check the firsr connect code
        if (www.error == null)
        {
            // Decrypted body is mapped onto HTTPBattleGiangHoResponse.
            string json = aes.Decrypt(www.text);
            HTTPBattleGiangHoResponse response = JsonMapper.ToObject<HTTPBattleGiangHoResponse>(json);

            if (response != null)
            {
                // normal case
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    // Stored before the form call, so the form and any later reader can get the
                    // full response from battleGiangHoResponse, not just the replay.
                    this.battleGiangHoResponse = response;

                    // A direct cast, unlike the `as` casts above: a non-GiangHoForm entry throws
                    // InvalidCastException instead of giving null.
                    GiangHoForm form = (GiangHoForm)GameMg.FormDictionary[FormName.GiangHoForm];
                    // Only BattleReplay is passed; the rest of the response is reachable through
                    // the stored field.
                    form.OnReceiveBattleResult(response.BattleReplay);

                    // Re-serializes the replay to JSON and writes it to the Unity log.
                    Debug.Log(JsonMapper.ToJson(response.BattleReplay));

                    // Success is reported after the form has received the replay.
                    OnRequestSuccess(request_code);
                }
                // server return error
                else
                {
                    // Server error branch.
                    OnRequestFailByServerResult(request_code, response.ErrorCode, response.ErrorMsg);
                }
            }
            // she sick!?
            else
            {
                // Unreadable reply branch.
                OnRequestFailByCantReadResult(request_code, www);
            }
        }
        // network issue
        else
        {
            // Network error branch.
            OnRequestFailByNetwork(request_code, www);
        }
    }

    // GIANG HỘ - ấn giang hộ                    
    public void AnGaGiangHo(OnRequest waitFunc, byte giangHoIdx)
    {
        // Reads identity through the UserInfo property, whereas most senders here use the userInfo
        // field.
        HTTPAnGaGiangHoRequest call = new HTTPAnGaGiangHoRequest();
        call.AId = this.UserInfo.AID;
        call.Token = this.UserInfo.AccessToken;
        // A single byte index selects the entry on the server.
        call.GiangHoIdx = giangHoIdx;

        string json = JsonMapper.ToJson(call);

        // BattleURL endpoint.
        string apiUrl = BattleURL + "/AnGaGiangHo";
        // Reply goes to waitFunc.
        SendRequest(apiUrl, json, waitFunc);
    }

    /// <summary>
    /// Handles the reply, which is a full user-info snapshot: it reports the gain in LuotNV, stores
    /// the snapshot and re-activates GiangHoForm.
    /// </summary>
    public IEnumerator WaitAnGaGiangHo(WWW www)
    {
        // save current request information
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.AN_GA_GIANG_HO;

        // wait for server response
        yield return www;

        // check the firsr connect code
        if (www.error == null)
        {
            // The reply is mapped onto the full HTTPGetUserInfoResponse type.
            string json = aes.Decrypt(www.text);
            HTTPGetUserInfoResponse response = JsonMapper.ToObject<HTTPGetUserInfoResponse>(json);

            if (response != null)
            {
                // normal case
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    // The gain is the server's LuotNV minus the current local value, read before
                    // UpdateData on the next line; for example server 5 and local 2 shows 3.
                    // Moving this after the update would compute it against whatever UpdateData
                    // leaves in Data.
                    MessagePopup.Create(string.Format(GameMg.LocalController.Get("AnGaMessage"), response.GiaTriThoiGian.LuotNV - this.UserInfo.Data.GiaTriThoiGian.LuotNV));

                    // The whole snapshot is applied only after the message has used the old value.
                    this.UserInfo.UpdateData(response);
                    // GiangHoForm is force-activated after the update, so the new data is already
                    // in place when it activates.
                    GameManager.Instance.ForceActiveForm(FormName.GiangHoForm);

                    // Success is reported last.
                    OnRequestSuccess(request_code);
                }
                // server return error
                else
                {
                    // Server error branch.
                    OnRequestFailByServerResult(request_code, response.ErrorCode, response.ErrorMsg);
                }
            }
            // she sick!?
            else
            {
                // Unreadable reply branch.
                OnRequestFailByCantReadResult(request_code, www);
            }
        }
        // network issue
        else
        {
            // Network error branch.
            OnRequestFailByNetwork(request_code, www);
        }
    }

    // GIANG HỘ - Danh nhanh giang hộ                    
    public void DanhNhanhGiangHo(OnRequest waitFunc, byte giangHoIdx, byte nhiemVuIdx)
    {
        // DanhNhanh and ResetTurn share HTTPNhiemVuGiangHoRequest with PascalCase fields; only the
        // endpoint path differs.
        HTTPNhiemVuGiangHoRequest call = new HTTPNhiemVuGiangHoRequest();
        call.Aid = userInfo.AID;
        call.Token = userInfo.AccessToken;
        // Both indices are bytes (0 to 255).
        call.GiangHoIdx = giangHoIdx;
        call.NhiemVuIdx = nhiemVuIdx;

        string json = JsonMapper.ToJson(call);

        // BattleURL endpoint.
        string apiUrl = BattleURL + "/DanhNhanhGiangHo";
        // Reply goes to waitFunc.
        SendRequest(apiUrl, json, waitFunc);
    }
    /// <summary>
    /// Handles the reply by showing a result popup, applying its UpdateUserInfo and re-activating
    /// GiangHoForm.
    /// </summary>
    public IEnumerator WaitForDanhNhanhGiangHo(WWW www)
    {
        // save current request information
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.DANH_NHANH_GIANG_HO;

        // wait for server response
        yield return www;

        // check the firsr connect code
        if (www.error == null)
        {
            // Decrypted body is mapped onto HTTPDanhNhanhGiangHoResponse.
            string json = aes.Decrypt(www.text);
            HTTPDanhNhanhGiangHoResponse response = JsonMapper.ToObject<HTTPDanhNhanhGiangHoResponse>(json);

            if (response != null)
            {
                // normal case
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    // The popup receives the whole response before any local data changes.
                    KetQuaDanhNhanhGiangHoPopup.Create(response);

                    // Only the nested UpdateUserInfo part is applied to local user data.
                    userInfo.UpdateData(response.UpdateUserInfo);
                    // Force-activated after the data update, as in the other handlers of this
                    // group.
                    GameManager.Instance.ForceActiveForm(FormName.GiangHoForm);

                    // Success is reported last.
                    OnRequestSuccess(request_code);
                }
                // server return error
                else
                {
                    // Server error branch.
                    OnRequestFailByServerResult(request_code, response.ErrorCode, response.ErrorMsg);
                }
            }
            // she sick!?
            else
            {
                // Unreadable reply branch.
                OnRequestFailByCantReadResult(request_code, www);
            }
        }
        // network issue
        else
        {
            // Network error branch.
            OnRequestFailByNetwork(request_code, www);
        }
    }

    // GIANG HỘ - Reset turn nhiệm vụ                    
    public void ResetTurnNhiemVuGiangHo(OnRequest waitFunc, byte giangHoIdx, byte nhiemVuIdx)
    {
        // Same request shape as DanhNhanhGiangHo.
        HTTPNhiemVuGiangHoRequest call = new HTTPNhiemVuGiangHoRequest();
        call.Aid = userInfo.AID;
        call.Token = userInfo.AccessToken;
        call.GiangHoIdx = giangHoIdx;
        call.NhiemVuIdx = nhiemVuIdx;

        string json = JsonMapper.ToJson(call);

        // Only this path separates a reset from a quick battle.
        string apiUrl = BattleURL + "/ResetTurnNhiemVuGH";
        // Reply goes to waitFunc.
        SendRequest(apiUrl, json, waitFunc);
    }

    /// <summary>
    /// Handles the reset reply, a full user-info snapshot: shows a fixed message, stores the
    /// snapshot and re-activates GiangHoForm.
    /// </summary>
    public IEnumerator WaitForResetTurnNhiemVuGiangHo(WWW www)
    {
        // save current request information
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.RESET_TURN_NHIEM_VU_GH;

        // wait for server response
        yield return www;

        // check the firsr connect code
        if (www.error == null)
        {
            // Mapped onto the full user-info response type, as in the other snapshot reply above.
            string json = aes.Decrypt(www.text);
            HTTPGetUserInfoResponse response = JsonMapper.ToObject<HTTPGetUserInfoResponse>(json);

            if (response != null)
            {
                // normal case
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    // The message text is a literal here, with no localization lookup.
                    MessagePopup.Create("Reset lượt nhiệm vụ thành công");

                    // The snapshot is applied before the form is force-activated.
                    userInfo.UpdateData(response);
                    // Activation comes after the data update.
                    GameManager.Instance.ForceActiveForm(FormName.GiangHoForm);

                    // Success is reported last.
                    OnRequestSuccess(request_code);
                }
                // server return error
                else
                {                        
                    // Server error branch.
                    OnRequestFailByServerResult(request_code, response.ErrorCode, response.ErrorMsg);
                }
            }
            // she sick!?
            else
            {
                // Unreadable reply branch.
                OnRequestFailByCantReadResult(request_code, www);
            }
        }
        // network issue
        else
        {
            // Network error branch.
            OnRequestFailByNetwork(request_code, www);
        }
    }

    /// <summary>
    /// Builds a NhanVat for formation position viTri from a user-info snapshot, filling its skill,
    /// equipment and orb slots from the snapshot's lists. Returns null for an empty or out-of-range
    /// slot, an unknown character id, or a skill id missing from the VoCong list.
    /// </summary>
    public static NhanVat GetNhanVatFromUserInfoDoiHinh(HTTPGetUserInfoResponse userInfo, int viTri)
    {
        // 0 doubles as the no-character value for every path below.
        int id = 0;
        // Only positions 1 to 8 map to Slot1 to Slot8; any other value, such as 0 or 9, leaves id
        // at 0.
        switch (viTri)
        {
            case 1:
                id = userInfo.DoiHinh.Slot1;
                break;
            case 2:
                id = userInfo.DoiHinh.Slot2;
                break;
            case 3:
                id = userInfo.DoiHinh.Slot3;
                break;
            case 4:
                id = userInfo.DoiHinh.Slot4;
                break;
            case 5:
                id = userInfo.DoiHinh.Slot5;
                break;
            case 6:
                id = userInfo.DoiHinh.Slot6;
                break;
            case 7:
                id = userInfo.DoiHinh.Slot7;
                break;
            case 8:
                id = userInfo.DoiHinh.Slot8;
                break;
            default:
                id = 0;
                break;
        }

        // Catches both an empty slot and an out-of-range position before any list lookup.
        if(id <= 0){
            return null;
        }        

        NhanVat team1 = null;
        
        // List.Find returns the first match or null; with no match, team1 stays null and is
        // returned at the end.
        HTTPGetUserInfoResponse.nhanvat nv =  userInfo.NhanVat.Find(e => e.Id == id);

        if (nv != null)
        {                    
            // Name, Level and KyNgoCocLevel are fixed at construction; the bonus stats are
            // assigned afterwards.
            team1 = new NhanVat(nv.Name, nv.Level, nv.KyNgoCocLevel);
            team1.BoTroCong = nv.Cong;
            team1.BoTroThu = nv.Thu;
            // Health bonus is the sum of two fields; for example Mau 100 plus DanDuocTiemLuc 20
            // gives 120.
            team1.BoTroMau = nv.Mau + nv.DanDuocTiemLuc;
            team1.BoTroNoiLuc = nv.Noicong;


            // KHI co vo cong 1
            VoCong voCong1 = new VoCong(ConfigManager.instance.nhanVatCfgs[team1.CodeName].VoCongMacDinh, nv.VoCong1Level, nv.CapHoangKimVoCong);
            // The first skill comes from the config entry keyed by team1.CodeName, so that key
            // must exist in nhanVatCfgs. It uses the character's VoCong1Level and
            // CapHoangKimVoCong, not an entry from the VoCong list.
            team1.DanhSachVoCong[0] = voCong1;

            // Get vo cong 2
            if (nv.VoCong2ID > 0)
            {
                // Skill ids are looked up by ID in the snapshot's VoCong list; 0 or below leaves
                // slot 1 unset.
                HTTPGetUserInfoResponse.vocong vocongInfo = userInfo.VoCong.Find(e => e.ID == nv.VoCong2ID);

                if (vocongInfo == null)
                {
                    // A skill id with no matching entry discards the whole character, returning
                    // null even though team1 is partly built.
                    return null;
                }

                VoCong voCong2 = new VoCong(vocongInfo.Name, vocongInfo.Level, vocongInfo.CapHoangKim);
                // Slot indices 1 to 3 hold skills two to four.
                team1.DanhSachVoCong[1] = voCong2;
            }

            // Get vo cong 3
            if (nv.VoCong3ID > 0)
            {
                // Same lookup rule for the third skill.
                HTTPGetUserInfoResponse.vocong vocongInfo = userInfo.VoCong.Find(e => e.ID == nv.VoCong3ID);

                if (vocongInfo == null)
                {
                    // Missing entry returns null for the whole character.
                    return null;
                }

                VoCong voCong3 = new VoCong(vocongInfo.Name, vocongInfo.Level, vocongInfo.CapHoangKim);
                // Third skill goes to index 2.
                team1.DanhSachVoCong[2] = voCong3;
            }

            // Get vo cong 4
            if (nv.VoCong4ID > 0)
            {
                // Same lookup rule for the fourth skill.
                HTTPGetUserInfoResponse.vocong vocongInfo = userInfo.VoCong.Find(e => e.ID == nv.VoCong4ID);

                if (vocongInfo == null)
                {
                    // Missing entry returns null for the whole character.
                    return null;
                }

                VoCong voCong4 = new VoCong(vocongInfo.Name, vocongInfo.Level, vocongInfo.CapHoangKim);
                // Fourth skill goes to index 3.
                team1.DanhSachVoCong[3] = voCong4;
            }

            // KHI TRANG BI
            if (nv.VuKhiID > 0)
            {
                // Equipment ids are looked up in the TrangBi list; an id of 0 or below leaves the
                // slot empty.
                HTTPGetUserInfoResponse.trangbi trangbiInfo = userInfo.TrangBi.Find(e => e.ID == nv.VuKhiID);
                TrangBi vuKhi = new TrangBi(trangbiInfo.Name, trangbiInfo.Level, trangbiInfo.CapHoangKim);                                                
                // Refinement level is copied from EnhanceLevel after construction.
                vuKhi.CapTinhLuyen = trangbiInfo.EnhanceLevel;
                // Index 0 is the VuKhiID item, 1 the AoGiapID item and 2 the TrangSucID item.
                team1.DanhSachTrangBi[0] = vuKhi;
            }

            if (nv.AoGiapID > 0)
            {
                // Same lookup for the AoGiapID item.
                HTTPGetUserInfoResponse.trangbi trangbiInfo = userInfo.TrangBi.Find(e => e.ID == nv.AoGiapID);
                TrangBi aoGiap = new TrangBi(trangbiInfo.Name, trangbiInfo.Level, trangbiInfo.CapHoangKim);                                                
                aoGiap.CapTinhLuyen = trangbiInfo.EnhanceLevel;
                // Stored at index 1.
                team1.DanhSachTrangBi[1] = aoGiap;
            }

            if (nv.TrangSucID > 0)
            {
                // Same lookup for the TrangSucID item.
                HTTPGetUserInfoResponse.trangbi trangbiInfo = userInfo.TrangBi.Find(e => e.ID == nv.TrangSucID);
                TrangBi trangSuc = new TrangBi(trangbiInfo.Name, trangbiInfo.Level, trangbiInfo.CapHoangKim);                                                
                trangSuc.CapTinhLuyen = trangbiInfo.EnhanceLevel;
                // Stored at index 2.
                team1.DanhSachTrangBi[2] = trangSuc;
            }

            // KHI ORB
            if (nv.Orb1ID > 1)
            {
                // Orb slots test for an id greater than 1, not 0, so an id of exactly 1 leaves
                // that slot unfilled. Orbs carry only Name and Level.
                HTTPGetUserInfoResponse.orb orbInfo = userInfo.Orb.Find(e => e.ID == nv.Orb1ID);
                ChanKhi orb1 = new ChanKhi(orbInfo.Name, orbInfo.Level);
                // Orb N goes to index N minus 1, from 0 to 7.
                team1.DanhSachChanKhi[0] = orb1;
            }

            if (nv.Orb2ID > 1)
            {
                // Same rule for the second orb.
                HTTPGetUserInfoResponse.orb orbInfo = userInfo.Orb.Find(e => e.ID == nv.Orb2ID);
                ChanKhi orb2 = new ChanKhi(orbInfo.Name, orbInfo.Level);
                team1.DanhSachChanKhi[1] = orb2;
            }

            if (nv.Orb3ID > 1)
            {
                // Same rule for the third orb.
                HTTPGetUserInfoResponse.orb orbInfo = userInfo.Orb.Find(e => e.ID == nv.Orb3ID);
                ChanKhi orb3 = new ChanKhi(orbInfo.Name, orbInfo.Level);
                team1.DanhSachChanKhi[2] = orb3;
            }

            if (nv.Orb4ID > 1)
            {
                // Same rule for the fourth orb.
                HTTPGetUserInfoResponse.orb orbInfo = userInfo.Orb.Find(e => e.ID == nv.Orb4ID);
                ChanKhi orb4 = new ChanKhi(orbInfo.Name, orbInfo.Level);
                team1.DanhSachChanKhi[3] = orb4;
            }

            if (nv.Orb5ID > 1)
            {
                // Same rule for the fifth orb.
                HTTPGetUserInfoResponse.orb orbInfo = userInfo.Orb.Find(e => e.ID == nv.Orb5ID);
                ChanKhi orb5 = new ChanKhi(orbInfo.Name, orbInfo.Level);
                team1.DanhSachChanKhi[4] = orb5;
            }

            if (nv.Orb6ID > 1)
            {
                // Same rule for the sixth orb.
                HTTPGetUserInfoResponse.orb orbInfo = userInfo.Orb.Find(e => e.ID == nv.Orb6ID);
                ChanKhi orb6 = new ChanKhi(orbInfo.Name, orbInfo.Level);
                team1.DanhSachChanKhi[5] = orb6;
            }

            if (nv.Orb7ID > 1)
            {
                // Same rule for the seventh orb.
                HTTPGetUserInfoResponse.orb orbInfo = userInfo.Orb.Find(e => e.ID == nv.Orb7ID);
                ChanKhi orb7 = new ChanKhi(orbInfo.Name, orbInfo.Level);
                team1.DanhSachChanKhi[6] = orb7;
            }

            if (nv.Orb8ID > 1)
            {
                // Same rule for the eighth orb.
                HTTPGetUserInfoResponse.orb orbInfo = userInfo.Orb.Find(e => e.ID == nv.Orb8ID);
                ChanKhi orb8 = new ChanKhi(orbInfo.Name, orbInfo.Level);
                team1.DanhSachChanKhi[7] = orb8;
            }
        }

        // Null when the character id was not found; otherwise the filled character.
        return team1;
    }

    public void GhepTanChuong(OnRequest waitFunc, string tenBiKip)
    {
        // The requested skill name is sent as VoCongName.
        HTTPGhepTanChuongRequest call = new HTTPGhepTanChuongRequest();
        call.AId = this.UserInfo.AID;
        call.Token = userInfo.AccessToken;
        call.VoCongName = tenBiKip;
        string json = JsonMapper.ToJson(call);

        // BattleURL endpoint.
        string apiUrl = BattleURL + "/GhepTanChuong";
        // Reply goes to waitFunc.
        SendRequest(apiUrl, json, waitFunc);
    }

    /// <summary>
    /// Handles the reply: announces the resulting skill, applies the user update, then resyncs and
    /// notifies LuyenCongForm.
    /// </summary>
    public IEnumerator WaitForGhepTanChuong(WWW www)
    {
        // save current request information
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.GHEP_TAN_CHUONG;

        // wait for server response
        yield return www;

        // check the firsr connect code
        if (www.error == null)
        {
            // Decrypted body is mapped onto HTTPGhepTanChuongResponse.
            string json = aes.Decrypt(www.text);
            HTTPGhepTanChuongResponse response = JsonMapper.ToObject<HTTPGhepTanChuongResponse>(json);

            if (response != null)
            {
                // normal case
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {                    
                    // The popup is created by skill name from the response, with the remaining
                    // arguments passed as fixed values.
                    VoCongPopup.CreateByName(GameMg.LocalController.Get("NhanDuocVoCongPopUpLabel"), response.VoCongName, 1, -1, -1, -1, 0);
                    // The update is applied before the form is synced, so SyncWithNetworkData runs
                    // after the new values are in place.
                    this.UserInfo.UpdateData(response.updateUserInfo);

                    // `as` cast; the result is used directly on the next line.
                    LuyenCongForm form = GameMg.FormDictionary[FormName.LuyenCongForm] as LuyenCongForm;
                    form.SyncWithNetworkData();
                    // The success hook runs after the sync.
                    form.OnGhepTanChuongSuccess();
                    OnRequestSuccess(request_code);
                }
                else
                {
                    // Server error branch.
                    OnRequestFailByServerResult(request_code, response.ErrorCode, response.ErrorMsg);
                }
            }
            else
            {
                // Unreadable reply branch.
                OnRequestFailByCantReadResult(request_code, www);
            }
        }
        else
        {
            // Network error branch.
            OnRequestFailByNetwork(request_code, www);
        }
    }

    // Lay thong tin doi thu tan chuong
    public void GetDoiThuTanChuong(OnRequest waitFunc, string tenBiKip)
    {
        // Lowercase-field request carrying the skill name as tenBiKip.
        HTTPTanChuongEnemyRequest call = new HTTPTanChuongEnemyRequest();
        call.aid = userInfo.AID;
        call.token = userInfo.AccessToken;
        call.tenBiKip = tenBiKip;

        string json = JsonMapper.ToJson(call);

        // BattleURL endpoint.
        string apiUrl = BattleURL + "/DoiThuTanChuong";
        // Reply goes to waitFunc.
        SendRequest(apiUrl, json, waitFunc);        
    }

    // tranh co
    public void TranhDoatTanChuong(OnRequest waitFunc, string tenBiKip, int enemyId, int botId)
    {
        // Both enemyId and botId are sent along with the skill name.
        HTTPBattleTranhCuopTanChuongRequest call = new HTTPBattleTranhCuopTanChuongRequest();
        call.aid = userInfo.AID;
        call.token = userInfo.AccessToken; 
        call.tenBiKip = tenBiKip;
        call.enemyId = enemyId;
        call.botId = botId;

        string json = JsonMapper.ToJson(call);

        // BattleURL endpoint.
        string apiUrl = BattleURL + "/TranhDoatTanChuong";
        // Reply goes to waitFunc.
        SendRequest(apiUrl, json, waitFunc);
    }

    /// <summary>
    /// Handles the opponent list reply: it stores the list and either refreshes the open form or
    /// activates it.
    /// </summary>
    public IEnumerator WaitForDoiThuTanChuong(WWW www)
    {
        // save current request information
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.GET_DOI_THU_TAN_CHUONG;

        // wait for server response
        yield return www;

        // check the firsr connect code
        if (www.error == null)
        {
            // Decrypted body is mapped onto HTTPTanChuongEnemyResponse.
            string json = aes.Decrypt(www.text);
            HTTPTanChuongEnemyResponse response = JsonMapper.ToObject<HTTPTanChuongEnemyResponse>(json);

            if (response != null)
            {
                // normal case
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    // Stored before the branch, because in the else branch the response is not
                    // passed to the form and this field is the only place that holds it.
                    tanChuongEnemyResponse = response;

                    // Refreshes in place only when the form is already active.
                    if (GameMg.ActiveForm == FormName.DoiThuTanChuongForm)
                    {
                        // Direct cast; a wrong entry type throws.
                        DoiThuTanChuongForm form = (DoiThuTanChuongForm)GameMg.FormDictionary[FormName.DoiThuTanChuongForm];
                        form.SetupGUI(response);
                    }
                    else
                    {
                        // Activation alone; no data is handed over here.
                        GameMg.ActiveForm = FormName.DoiThuTanChuongForm;
                    }
                    
                    // Success is reported in both branches.
                    OnRequestSuccess(request_code);
                }
                // server return error
                else
                {
                    // Server error branch.
                    OnRequestFailByServerResult(request_code, response.ErrorCode, response.ErrorMsg);
                }
            }
            // she sick!?
            else
            {
                // Unreadable reply branch.
                OnRequestFailByCantReadResult(request_code, www);
            }
        }
        // network issue
        else
        {
            // Network error branch.
            OnRequestFailByNetwork(request_code, www);
        }
    }

    /// <summary>
    /// Handles the battle reply: it stores the response and passes it whole to DoiThuTanChuongForm.
    /// </summary>
    public IEnumerator WaitForTranhDoatTanChuong(WWW www)
    {
        // save current request information
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.TRANH_DOAT_TAN_CHUONG;

        // wait for server response
        yield return www;

        // check the firsr connect code
        if (www.error == null)
        {
            // Decrypted body is mapped onto HTTPBattleTranhCuopTanChuongResponse.
            string json = aes.Decrypt(www.text);
            HTTPBattleTranhCuopTanChuongResponse response = JsonMapper.ToObject<HTTPBattleTranhCuopTanChuongResponse>(json);

            if (response != null)
            {
                // normal case
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    // Kept on the instance before the form handles it.
                    tranhDoatTanChuongResponse = response;

					// Direct cast with no active-form check, so the result is delivered even if
					// another form is showing.
					DoiThuTanChuongForm form = (DoiThuTanChuongForm)GameMg.FormDictionary[FormName.DoiThuTanChuongForm];
					// The full response is passed, not just a replay.
					form.OnReceiveBattleResult(response);

                    // Success is reported after the form call.
                    OnRequestSuccess(request_code);
                }
                // server return error
                else
                {
                    // Server error branch.
                    OnRequestFailByServerResult(request_code, response.ErrorCode, response.ErrorMsg);
                }
            }
            // she sick!?
            else
            {
                // Unreadable reply branch.
                OnRequestFailByCantReadResult(request_code, www);
            }
        }
        // network issue
        else
        {
            // Network error branch.
            OnRequestFailByNetwork(request_code, www);
        }
    }
    /// <summary>
    /// Requests an opponent's lineup by DoiThuId and BotId.
    /// </summary>
    public void DoiHinhDoiThu(OnRequest waitFunc, int doiThuId, int botId)
    {
        HTTPDoiHinhDoiThuRequest call = new HTTPDoiHinhDoiThuRequest();
        call.AId = userInfo.AID;
        call.Token = userInfo.AccessToken;
        call.DoiThuId = doiThuId;
        call.BotId = botId;

        string json = JsonMapper.ToJson(call);

        // BattleURL endpoint.
        string apiUrl = BattleURL + "/DoiHinhDoiThu";
        // Reply goes to waitFunc.
        SendRequest(apiUrl, json, waitFunc);
    }

    /// <summary>
    /// Handles the lineup reply by choosing a popup from the active form.
    /// </summary>
    public IEnumerator WaitForDoiHinhDoiThu(WWW www)
    {
        // save current request information
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.DOI_HINH_DOI_THU;

        // wait for server response
        yield return www;

        // check the firsr connect code
        if(www.error == null)
        {
            // Decrypted body is mapped onto HTTPDoiHinhDoiThuResponse.
            string json = aes.Decrypt(www.text);
            HTTPDoiHinhDoiThuResponse response = JsonMapper.ToObject<HTTPDoiHinhDoiThuResponse>(json);

            if(response != null)
            {
                // normal case
                if(response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    // The popup choice depends on the active form at the moment the reply arrives.
                    if(GameMg.ActiveForm == FormName.BattleForm)
                    {
                        // In battle, the popup also shows the opponent's name and level.
                        DoiHinhTranDauPopUp.CreateByEnemyInfo(response.DoiThuName, response.DoiThuLevel, response.DoiHinhInfo, response.LienMinhInfo);
                    }
                    else
                    {
                        // Elsewhere, both label strings are empty and only the lineup and
                        // LienMinhInfo are shown.
                        DoiHinhMonPhaiPopup.Create(string.Empty, string.Empty, response.DoiHinhInfo, response.LienMinhInfo);
                    }
                    
                    // Success is reported in both branches.
                    OnRequestSuccess(request_code);
                }
                // server return error
                else
                {
                    // Server error branch.
                    OnRequestFailByServerResult(request_code, response.ErrorCode, response.ErrorMsg);
                }
            }
            // she sick!?
            else
            {
                // Unreadable reply branch.
                OnRequestFailByCantReadResult(request_code, www);
            }
        }
        // network issue
        else
        {
            // Network error branch.
            OnRequestFailByNetwork(request_code, www);
        }
    }

    /// <summary>
    /// Sends only AID and token; the reward reply is handled by whatever waitFunc is passed.
    /// </summary>
    public void LinhThuongLuanKiemTop1000(OnRequest waitFunc)
    {
        HTTPLinhThuongLuanKiemRequest call = new HTTPLinhThuongLuanKiemRequest();
        call.AId = userInfo.AID;
        call.Token = userInfo.AccessToken;

        string json = JsonMapper.ToJson(call);
        // string.Format with no arguments returns the literal unchanged, so the path is exactly
        // /LinhThuongLuanKiemTop1000.
        string apiUrl = BattleURL + string.Format("/LinhThuongLuanKiemTop1000");
        // Reply goes to waitFunc.
        SendRequest(apiUrl, json, waitFunc);
    }


}
