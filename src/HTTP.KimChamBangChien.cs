/*
 * Sends the KIM CHAM, BANG CHIEN and LIEN SERVER requests, plus one custom-item reply handler, as
 * pairs of a request method and a reply coroutine. Each request method stamps UserInfo.AID and
 * UserInfo.AccessToken onto a request object, serializes it with LitJson, and passes the URL, the
 * JSON and the caller's waitFunc to SendRequest. Each WaitFor coroutine yields until the WWW
 * finishes, decrypts the text with aes and deserializes the expected response type. Only on
 * HTTP_ERROR_CODE.OK does it update UserInfo, forms or popups and then call OnRequestSuccess.
 * Replies are cached in TranDauTapTheResponse, TranDauCaNhanResponse and GiaiDauInfoResponse, and
 * the betting handler later reads GiaiDauInfoResponse.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using LitJson;
using UnityEngine;

public partial class HTTP : MonoBehaviour {

    #region APIs

    #region ITEMS
    /// <summary>
    /// Reply handler for using a custom item. It reports under HTTP_REQUEST_CODE.OPEN_HOP and
    /// decodes the body as a reward-list response, so the response it passes to the popup already
    /// holds the granted rewards.
    /// </summary>
    public IEnumerator WaitForUseCustomItem(WWW www)
    {
        // The request code is fixed before the yield, so every exit path (success or any of the
        // three failures) reports the same code.
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.OPEN_HOP;
        //YIELD AND RESPONSE USERINFO
        yield return www;

        if (www.error == null)
        {
            // The body arrives encrypted, so it must pass through aes.Decrypt before LitJson can
            // map it. A null mapping result is routed to OnRequestFailByCantReadResult further
            // down.
            string json_result = aes.Decrypt(www.text);
            HTTPDanhSachPhanThuongResponse response = JsonMapper.ToObject<HTTPDanhSachPhanThuongResponse>(json_result);
            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    // User data is refreshed on every successful use, whatever the item, so the
                    // branch below only adds UI on top of an already updated UserInfo.
                    UserInfo.UpdateData(response.UpdateUserInfo);

                    // On success ErrorMsg holds the used item's key rather than an error text.
                    // Only the four listed keys and any key starting with "VP_Item_" (e.g.
                    // "VP_Item_5") open the reward popup. Any other item just updates user data
                    // and reports success.
                    if (response.ErrorMsg == "VP_HacMocRuong" || response.ErrorMsg == "VP_TruTacBaoRuong" || response.ErrorMsg == "VP_HopBaoThieuLam" || response.ErrorMsg.StartsWith("VP_Item_") || response.ErrorMsg == "VP_ThiepNgayCuaCha")
                    {
                        // The consumables form is fetched from GameMg.FormDictionary and MiniSync
                        // runs after UpdateData, so the form resyncs against the new user data
                        // before the popup covers it.
                        VatPhamTieuThuForm form = GameMg.FormDictionary[FormName.VatPhamTieuThuForm] as VatPhamTieuThuForm;
                        form.MiniSync();

                        // Title and description are looked up through Localization keys, and the
                        // whole response is handed to the popup.
                        DanhSachPhanThuongPopup.Create(Localization.instance.Get("OpenHopPopupLabel"), Localization.instance.Get("OpenHopPopupDesc"), response);
                    }

                    OnRequestSuccess(request_code);
                }
                else
                {
                    // Server-side rejection: the error code and message are forwarded unchanged,
                    // and no user data is touched.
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

    #region KIM CHAM

    /// <summary>
    /// Sends KhaiThongHuyetDao for one character. huyet_dao is cast straight to HuyetDaoEnum, and
    /// C# accepts any int in that cast, so out-of-range values reach the server as they are.
    /// </summary>
    public void KhaiThongHuyetDao(HTTP.OnRequest waitFunc, int nhan_vatID, int huyet_dao)
    {
        HTTPKhaiThongHuyetDaoRequest request = new HTTPKhaiThongHuyetDaoRequest();
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;
        request.NhanVatId = nhan_vatID;
        request.HuyetDao = (HuyetDaoEnum)huyet_dao;

        string json = JsonMapper.ToJson(request);
        string api_url = LobbyURL + "/KhaiThongHuyetDao";

        SendRequest(api_url, json, waitFunc, true);
    }

    /// <summary>
    /// Reply handler that turns a successful KhaiThongHuyetDao into a battle. It refreshes user
    /// data from response.UserInfo, then switches to BattleForm and plays response.KetQuaTranDau.
    /// </summary>
    public IEnumerator WaitForKhaiThongHuyetDao(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.KHAI_THONG_HUYET_DAO;
        //YIELD AND RESPONSE USERINFO
        yield return www;

        if (www.error == null)
        {
            string json_result = aes.Decrypt(www.text);
            HTTPKhaiThongHuyetDaoRespone response = JsonMapper.ToObject<HTTPKhaiThongHuyetDaoRespone>(json_result);

            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    //UpdateUserInfo
                    UserInfo.UpdateData(response.UserInfo);

                    //Start battle
                    BattleForm bform = GameMg.FormDictionary[FormName.BattleForm] as BattleForm;
                    // environment is set before the form becomes active and before PlayGame, so
                    // the battle starts already tagged as KhaiThongKinhMach.
                    bform.environment = BattleForm.EnvironmentBattle.KhaiThongKinhMach;
                    GameMg.ActiveForm = FormName.BattleForm;
                    bform.PlayGame(response.KetQuaTranDau, false);

                    // OnRequestSuccess fires only after PlayGame returns, so the caller's success
                    // callback runs with the battle already started.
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
    /// Sends LapKimCham with the character, the HuyetDao slot (cast unchecked from int) and the
    /// KimChamID to use.
    /// </summary>
    public void LapKimCham(HTTP.OnRequest waitFunc, int nhan_vatID, int huyet_dao, int kim_chamID)
    {
        HTTPLapKimChamRequest request = new HTTPLapKimChamRequest();
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;
        request.NhanVatId = nhan_vatID;
        request.KimChamID = kim_chamID;
        request.HuyetDao = (HuyetDaoEnum)huyet_dao;

        string json = JsonMapper.ToJson(request);
        string api_url = LobbyURL + "/LapKimCham";

        SendRequest(api_url, json, waitFunc, true);
    }

    public IEnumerator WaitForLapKimCham(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.LAP_KIM_CHAM;
        //YIELD AND RESPONSE USERINFO
        yield return www;

        if (www.error == null)
        {
            string json_result = aes.Decrypt(www.text);
            // LapKimCham replies carry a full HTTPGetUserInfoResponse, which is applied to
            // UserInfo as a whole rather than through a nested field.
            HTTPGetUserInfoResponse response = JsonMapper.ToObject<HTTPGetUserInfoResponse>(json_result);

            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    UserInfo.UpdateData(response);
                    // After the update, DanTranForm is forced active, so the player lands on that
                    // form on fresh data, whichever form sent the request.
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
    /// Sends GhepKimCham with the two IDs to combine. GhepAllKimCham reuses the same request type
    /// without IDs.
    /// </summary>
    public void GhepKimCham(HTTP.OnRequest waitFunc, int kim_cham1ID, int kim_cham2ID)
    {
        HTTPGhepKimChamRequest request = new HTTPGhepKimChamRequest();
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;
        request.KimCham1ID = kim_cham1ID;
        request.KimCham2ID = kim_cham2ID;

        string json = JsonMapper.ToJson(request);
        string api_url = LobbyURL + "/GhepKimCham";
        SendRequest(api_url, json, waitFunc, true);
    }
    
    /// <summary>
    /// On success the order is: apply user info, resync KimChamForm, show a fixed confirmation
    /// message, then call the success callback.
    /// </summary>
    public IEnumerator WaitForGhepKimCham(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.GHEP_KIM_CHAM;
        //YIELD AND RESPONSE USERINFO
        yield return www;

        if (www.error == null)
        {
            string json_result = aes.Decrypt(www.text);
            HTTPGetUserInfoResponse response = JsonMapper.ToObject<HTTPGetUserInfoResponse>(json_result);

            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    UserInfo.UpdateData(response);

                    // The form is resynced only after UserInfo.UpdateData, so SyncWithNetworkData
                    // runs on the updated data.
                    KimChamForm form = GameMg.FormDictionary[FormName.KimChamForm] as KimChamForm;
                    form.SyncWithNetworkData();

                    MessagePopup.Create("Luyện kim châm thành công!");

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
    /// Reuses HTTPGhepKimChamRequest for the GhepAllKimCham endpoint. KimCham1ID and KimCham2ID are
    /// never set here, so they serialize with that type's defaults.
    /// </summary>
    public void GhepAllKimCham(HTTP.OnRequest waitFunc)
    {
        HTTPGhepKimChamRequest request = new HTTPGhepKimChamRequest();
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;
        string json = JsonMapper.ToJson(request);
        string api_url = LobbyURL + "/GhepAllKimCham";
        SendRequest(api_url, json, waitFunc, true);
    }

    /// <summary>
    /// Reply handler for GhepAllKimCham. It reports under the same GHEP_KIM_CHAM code as
    /// WaitForGhepKimCham and follows the same steps, differing only in the message text.
    /// </summary>
    public IEnumerator WaitForGhepAllKimCham(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.GHEP_KIM_CHAM;
        //YIELD AND RESPONSE USERINFO
        yield return www;

        if (www.error == null)
        {
            string json_result = aes.Decrypt(www.text);
            HTTPGetUserInfoResponse response = JsonMapper.ToObject<HTTPGetUserInfoResponse>(json_result);

            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    UserInfo.UpdateData(response);

                    KimChamForm form = GameMg.FormDictionary[FormName.KimChamForm] as KimChamForm;
                    form.SyncWithNetworkData();

                    MessagePopup.Create("Luyện tất cả kim châm thành công!");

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
    /// Sends ThaoKimCham for one character's HuyetDao slot. Its reply is handled by
    /// WaitForThaoKimCham, which sits further down in the LIEN SERVER region.
    /// </summary>
    public void ThaoKimCham(HTTP.OnRequest waitFunc, int nhan_vatID, int huyet_dao)
    {
        HTTPThaoKimChamRequest request = new HTTPThaoKimChamRequest();
        request.Aid         = UserInfo.AID;
        request.Token       = UserInfo.AccessToken;
        request.NhanVatId   = nhan_vatID;
        request.HuyetDao    = (HuyetDaoEnum)huyet_dao;

        string json = JsonMapper.ToJson(request);
        string api_url = LobbyURL + "/ThaoKimCham";

        SendRequest(api_url, json, waitFunc, true);
    }

	#endregion

    #region BANG CHIEN
    /// <summary>
    /// Fetches one BANG CHIEN match by trandauID and hang. ServerID is read from checkUserResponse,
    /// so that object has to be set when this is called.
    /// </summary>
    public void GetTranDauBangChien(HTTP.OnRequest waitFunc, int trandauID, int hang)
    {
        HTTPTranDauBangChienRequest request = new HTTPTranDauBangChienRequest();
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;
        request.ServerID = checkUserResponse.ServerID;
        request.TranDauID = trandauID;
        request.Hang = hang;

        string json = JsonMapper.ToJson(request);
        // The battle-service URL is derived from LoginURL by replacing User.asmx with Battle.asmx.
        // A base ending in /User.asmx therefore becomes .../Battle.asmx/GetTranDauBangChien. If
        // LoginURL has no User.asmx, Replace leaves it unchanged.
        string api_url_base = LoginURL.Replace("User.asmx", "Battle.asmx");
        string api_url = api_url_base + "/GetTranDauBangChien";

        SendRequest(api_url, json, waitFunc, true);
    }

    /// <summary>
    /// Decodes the match as HTTPTranDauTapTheResponse, the same type GetTranDauTapThe uses.
    /// </summary>
    public IEnumerator WaitForGetTranDauBangChien(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.BC_GET_TRAN_DAU;
        yield return www;

        if (www.error == null)
        {
            string json_result = aes.Decrypt(www.text);
            HTTPTranDauTapTheResponse response = JsonMapper.ToObject<HTTPTranDauTapTheResponse>(json_result);

            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    // The reply is cached in TranDauTapTheResponse before the popup is created, so
                    // anything reading that field while the popup is open sees this match.
                    TranDauTapTheResponse = response;

                    // BangChienForm is passed to the popup here, whereas WaitForGetTranDauTapThe
                    // passes LienServerForm to the same popup.
                    LienServerTapTheTranDauPopup.Create(response, FormName.BangChienForm);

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
    /// Requests the lineups for one BANG CHIEN match on a given alliance and hang. Unlike
    /// GetTranDauBangChien, ServerID is the caller's server argument, not
    /// checkUserResponse.ServerID.
    /// </summary>
    public void DoiHinhTranBangChienLienServer(HTTP.OnRequest waitFunc, int server, int trandauID, int lienMinhID, int hang)
    {
        HTTPDoiHinhTranBangChienRequest request = new HTTPDoiHinhTranBangChienRequest();
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;
        request.ServerID = server;
        request.TranDauID = trandauID;
        request.LienMinhID = lienMinhID;
        request.Hang = hang;

        string json = JsonMapper.ToJson(request);
        string api_url_base = LoginURL.Replace("User.asmx", "Battle.asmx");
        string api_url = api_url_base + "/DoiHinhTranBangChienLienServer";

        SendRequest(api_url, json, waitFunc, true);
    }

    public IEnumerator WaitForDoiHinhTranBangChienLienServer(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.BC_DOIHINH_TRAN_LIENSERVER;
        yield return www;

        if (www.error == null)
        {
            string json_result = aes.Decrypt(www.text);
            HTTPDoiHinhTranBangChienResponse response = JsonMapper.ToObject<HTTPDoiHinhTranBangChienResponse>(json_result);
            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    // On success ErrorMsg carries the server id as decimal text, e.g. "7" becomes
                    // 7 for the popup. A null or non-numeric ErrorMsg makes int.Parse throw, so
                    // neither the popup nor OnRequestSuccess runs.
                    int server_id = int.Parse(response.ErrorMsg);

                    DoiHinhTapTheLienServerPopup.Create(response.DanhSachDoiHinh, server_id);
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
    /// Builds the same request type as DoiHinhTranBangChienLienServer but leaves Hang unset and
    /// posts to DoiHinhBangChienLienServer.
    /// </summary>
    public void DoiHinhBangChienLienServer(HTTP.OnRequest waitFunc, int server, int trandauID, int lienMinhID)
    {
        HTTPDoiHinhTranBangChienRequest request = new HTTPDoiHinhTranBangChienRequest();
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;
        request.ServerID = server;
        request.TranDauID = trandauID;
        request.LienMinhID = lienMinhID;

        string json = JsonMapper.ToJson(request);
        string api_url_base = LoginURL.Replace("User.asmx", "Battle.asmx");
        string api_url = api_url_base + "/DoiHinhBangChienLienServer";

        SendRequest(api_url, json, waitFunc, true);
    }

    /// <summary>
    /// Decodes its reply as HTTPDoiHinhTapTheLienServerResponse and, like the per-match variant,
    /// parses ErrorMsg as the server id before opening DoiHinhTapTheLienServerPopup.
    /// </summary>
    public IEnumerator WaitForDoiHinhBangChienLienServer(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.BC_DOIHINH_LIENSERVER;
        yield return www;

        if (www.error == null)
        {
            string json_result = aes.Decrypt(www.text);
            HTTPDoiHinhTapTheLienServerResponse response = JsonMapper.ToObject<HTTPDoiHinhTapTheLienServerResponse>(json_result);
            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    int server_id = int.Parse(response.ErrorMsg);

                    DoiHinhTapTheLienServerPopup.Create(response.DanhSachDoiHinh, server_id);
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
    /// Takes a request built by the caller and only stamps Aid and Token onto it, so the caller's
    /// object is modified in place before serialization.
    /// </summary>
    public void RequestBoTranBangChien(HTTPBoTranBangChienRequest request, HTTP.OnRequest waitFunc)
    {
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;

        string json = JsonMapper.ToJson(request);
        // This BANG CHIEN call goes to LobbyURL, not to the Battle.asmx base used by the match and
        // lineup requests above.
        string api_url = LobbyURL + "/BangChienBoTran";
        SendRequest(api_url, json, waitFunc, true);
    }

    public IEnumerator WaitForBoTranBangChien(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.BC_BO_TRAN;
        yield return www;

        if (www.error == null)
        {
            string json_result = aes.Decrypt(www.text);
            HTTPBoTranBangChienResponse response = JsonMapper.ToObject<HTTPBoTranBangChienResponse>(json_result);
            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    BangChienForm form = (GameMg.FormDictionary[FormName.BangChienForm] as BangChienForm);
                    // On success only BangChienForm is updated through UpdateBoTran. UserInfo is
                    // left as it is, unlike the NopQuanLenh reply below.
                    form.UpdateBoTran(response.BoTranBangChien);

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
    /// Same shape as RequestBoTranBangChien: the caller supplies the request, and this method
    /// stamps credentials and posts to BangChienNopQuanLenh on the lobby.
    /// </summary>
    public void RequestNopQuanLenhBangChien(HTTPNopQuanLenhBangChienRequest request, HTTP.OnRequest waitFunc)
    {
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;

        string json = JsonMapper.ToJson(request);
        string api_url = LobbyURL + "/BangChienNopQuanLenh";
        SendRequest(api_url, json, waitFunc, true);
    }

    public IEnumerator WaitForNopQuanLenhBangChien(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.BC_NOP_QUAN_LENH;
        yield return www;

        if (www.error == null)
        {
            string json_result = aes.Decrypt(www.text);
            HTTPNopQuanLenhBangChienResponse response = JsonMapper.ToObject<HTTPNopQuanLenhBangChienResponse>(json_result);
            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    // User data is updated first, then the form receives response.BoTranBangChien,
                    // so the form refresh runs after UserInfo changes.
                    UserInfo.UpdateData(response.UpdateUserInfo);

                    BangChienForm form = (GameMg.FormDictionary[FormName.BangChienForm] as BangChienForm);
                    form.UpdateBoTran(response.BoTranBangChien);
                    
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

    #region LIEN SERVER

    /// <summary>
    /// Requests the BANG CHIEN overview for the player's alliance. UserInfo.Data.LienMinh is
    /// dereferenced, so it must be non-null when this is called.
    /// </summary>
    public void GetInfoBangChien(HTTP.OnRequest waitFunc)
    {
        HTTPGetInfoBangChienRequest request = new HTTPGetInfoBangChienRequest();
        request.Aid         = UserInfo.AID;
        request.Token       = UserInfo.AccessToken;
        request.ServerID    = checkUserResponse.ServerID;
        request.LienMinhID = UserInfo.Data.LienMinh.LienMinhID;

        string json = JsonMapper.ToJson(request);
        string api_url_base = LoginURL.Replace("User.asmx", "Battle.asmx");
        string api_url = api_url_base + "/GetInfoBangChien";

        SendRequest(api_url, json, waitFunc, true);
    }

    public IEnumerator WaitForGetInfoBangChien(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.BC_GET_INFO;
        yield return www;

        if (www.error == null)
        {
            string json_result = aes.Decrypt(www.text);
            HTTPGetInfoBangChienResponse response = JsonMapper.ToObject<HTTPGetInfoBangChienResponse>(json_result);

            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    //Hien thi UI bang chien

                    BangChienForm form = (GameMg.FormDictionary[FormName.BangChienForm] as BangChienForm);
                    // SetupGUI receives the whole response. This reply does not touch UserInfo.
                    form.SetupGUI(response);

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
    /// Reply handler for ThaoKimCham. ForceActiveForm is called with the currently active form,
    /// which re-activates that same form on the new user data instead of navigating away.
    /// </summary>
    public IEnumerator WaitForThaoKimCham(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.THAO_KIM_CHAM;
        yield return www;

        if (www.error == null)
        {
            string json_result = aes.Decrypt(www.text);
            HTTPGetUserInfoResponse response = JsonMapper.ToObject<HTTPGetUserInfoResponse>(json_result);

            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    UserInfo.UpdateData(response);
                    GameMg.ForceActiveForm(GameMg.ActiveForm);
                    OnRequestSuccess(request_code);

                    // KimChamPopup.Release runs after OnRequestSuccess, so the popup still exists
                    // while the success callback executes.
                    KimChamPopup.Release();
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
    /// Fetches one individual match by trandauID on the player's own server through the Battle.asmx
    /// base.
    /// </summary>
    public void GetTranDauCaNhan(HTTP.OnRequest waitFunc, int trandauID)
    {
        HTTPTranDauRequest request = new HTTPTranDauRequest();
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;
        request.ServerID = checkUserResponse.ServerID;
        request.TranDauID = trandauID;

        string json = JsonMapper.ToJson(request);
        string api_url_base = LoginURL.Replace("User.asmx", "Battle.asmx");
        string api_url = api_url_base + "/GetTranDauCaNhan";

        SendRequest(api_url, json, waitFunc, true);
    }

    public IEnumerator WaitForGetTranDauCaNhan(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.GET_TRAN_DAU_CA_NHAN;
        yield return www;

        if (www.error == null)
        {
            string json_result = aes.Decrypt(www.text);
            HTTPTranDauCaNhanResponse response = JsonMapper.ToObject<HTTPTranDauCaNhanResponse>(json_result);

            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    // Cached in TranDauCaNhanResponse before the popup is created from the same
                    // object.
                    TranDauCaNhanResponse = response;

                    //Hien thi trandau
                    LienServerCaNhanTranDauPopup.Create(response);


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
    /// Team counterpart of GetTranDauCaNhan. It shares HTTPTranDauRequest and differs only in the
    /// endpoint name.
    /// </summary>
    public void GetTranDauTapThe(HTTP.OnRequest waitFunc, int trandauID)
    {
        HTTPTranDauRequest request = new HTTPTranDauRequest();
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;
        request.ServerID = checkUserResponse.ServerID;
        request.TranDauID = trandauID;

        string json = JsonMapper.ToJson(request);
        string api_url_base = LoginURL.Replace("User.asmx", "Battle.asmx");
        string api_url = api_url_base + "/GetTranDauTapThe";
        SendRequest(api_url, json, waitFunc, true);
    }

    public IEnumerator WaitForGetTranDauTapThe(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.GET_TRAN_DAU_TAP_THE;
        yield return www;

        if (www.error == null)
        {
            string json_result = aes.Decrypt(www.text);
            HTTPTranDauTapTheResponse response = JsonMapper.ToObject<HTTPTranDauTapTheResponse>(json_result);

            if(response != null)
            {
                if(response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    // Overwrites the same TranDauTapTheResponse field that
                    // WaitForGetTranDauBangChien writes, so the field always holds whichever team
                    // match reply arrived last.
                    TranDauTapTheResponse = response;

                    //Hien thi trandau
                    LienServerTapTheTranDauPopup.Create(response, FormName.LienServerForm);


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
    /// Requests the cross-server tournament info for the player's server, taken from
    /// checkUserResponse.
    /// </summary>
    public void GetGiaiDauInfo(HTTP.OnRequest waitFunc)
    {
        HTTPGetInfoGiaiDauRequest request = new HTTPGetInfoGiaiDauRequest();
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;
        request.ServerID = checkUserResponse.ServerID;

        string json = JsonMapper.ToJson(request);
        string api_url_base = LoginURL.Replace("User.asmx", "Battle.asmx");
        string api_url = api_url_base + "/GetGiaiDauInfo";
        SendRequest(api_url, json, waitFunc, true);
    }

    public IEnumerator WaitForGetGiaiDauInfo(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.GET_INFO_DAU_LIEN_SERVER;
        yield return www;

        if (www.error == null)
        {
            string json_result = aes.Decrypt(www.text);
            HTTPGetInfoGiaiDauResponse response = JsonMapper.ToObject<HTTPGetInfoGiaiDauResponse>(json_result);

            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    // The response is stored in GiaiDauInfoResponse before ActiveForm switches to
                    // LienServerForm. WaitForGetInfoDatCuocTranDauCaNhan later reads its
                    // GiaiCaNhan rounds. On any failure the form is not switched and the previous
                    // cached value stays.
                    GiaiDauInfoResponse = response;


                    GameMg.ActiveForm = FormName.LienServerForm;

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
    /// Requests another account's lineup. aid is sent as TargetAID, while Aid stays the caller's
    /// own account, and server chooses which server to query.
    /// </summary>
    public void DoiHinhAccountLienServer(HTTP.OnRequest waitFunc, int aid, int server)
    {
        HTTPDoiHinhAccountLienServerRequest request = new HTTPDoiHinhAccountLienServerRequest();
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;
        request.ServerID = server;
        request.TargetAID = aid;

        string json = JsonMapper.ToJson(request);
        string api_url_base = LoginURL.Replace("User.asmx", "Battle.asmx");
        string api_url = api_url_base + "/DoiHinhAccountLienServer";
        SendRequest(api_url, json, waitFunc, true);
    }

    public IEnumerator WaitForDoiHinhAccountLienServer(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.DOIHINH_ACCOUNT_LIENSERVER;
        yield return www;

        if (www.error == null)
        {
            string json_result = aes.Decrypt(www.text);
            HTTPDoiHinhDoiThuResponse response = JsonMapper.ToObject<HTTPDoiHinhDoiThuResponse>(json_result);

            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    // The popup depends on which form is active when the reply arrives. In
                    // BattleForm the enemy's name, level and lineup are shown. In any other form,
                    // DoiHinhMonPhaiPopup gets empty name strings plus the lineup and alliance
                    // info.
                    if (GameMg.ActiveForm == FormName.BattleForm)
                    {
                        // Doi hinh voi PVP
                        DoiHinhTranDauPopUp.CreateByEnemyInfo(response.DoiThuName, response.DoiThuLevel, response.DoiHinhInfo, response.LienMinhInfo);
                    }
                    else
                    {
                        DoiHinhMonPhaiPopup.Create(string.Empty, string.Empty, response.DoiHinhInfo, response.LienMinhInfo);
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
    /// Requests all lineups of one team match on the given server.
    /// </summary>
    public void DoiHinhTapTheLienServer(HTTP.OnRequest waitFunc, int server, int trandauID)
    {
        HTTPDoiHinhTapTheLienServerRequest request = new HTTPDoiHinhTapTheLienServerRequest();
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;
        request.ServerID = server;
        request.TranDauID = trandauID;

        string json = JsonMapper.ToJson(request);
        string api_url_base = LoginURL.Replace("User.asmx", "Battle.asmx");
        string api_url = api_url_base + "/DoiHinhTapTheLienServer";
        SendRequest(api_url, json, waitFunc, true);
    }


    public IEnumerator WaitForDoiHinhTapTheLienServer(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.DOIHINH_ACCOUNT_LIENSERVER;
        yield return www;

        if (www.error == null)
        {
            string json_result = aes.Decrypt(www.text);
            HTTPDoiHinhTapTheLienServerResponse response = JsonMapper.ToObject<HTTPDoiHinhTapTheLienServerResponse>(json_result);
            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    // As in the other team-lineup handlers, ErrorMsg carries the server id as
                    // decimal text, and a non-numeric value makes int.Parse throw before the popup
                    // opens.
                    int server_id           = int.Parse(response.ErrorMsg);

                    DoiHinhTapTheLienServerPopup.Create(response.DanhSachDoiHinh, server_id);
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
    /// DayInYear comes from UserInfo.GetServerTimeNow().DayOfYear, a value from 1 to 366 (e.g. 32
    /// on 1 February).
    /// </summary>
    public void ThamBaiDeNhat(HTTP.OnRequest waitFunc)
    {
        HTTPThamBaiDeNhatRequest request = new HTTPThamBaiDeNhatRequest();
        request.Aid         = UserInfo.AID;
        request.Token       = UserInfo.AccessToken;
        request.DayInYear   = (UserInfo.GetServerTimeNow()).DayOfYear;

        string json = JsonMapper.ToJson(request);
        string api_url      = LobbyURL + "/ThamBaiDeNhat";
        SendRequest(api_url, json, waitFunc, true);
    }

    public IEnumerator WaitForThamBaiDeNhat(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.THAM_BAI_DE_NHAT;
        yield return www;

        if (www.error == null)
        {
            string json_result = aes.Decrypt(www.text);
            HTTPDanhSachPhanThuongResponse response = JsonMapper.ToObject<HTTPDanhSachPhanThuongResponse>(json_result);

            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    // Here the reward popup is created before UserInfo.UpdateData, the reverse of
                    // WaitForUseCustomItem. LienServerForm is resynced afterwards on the updated
                    // data.
                    DanhSachPhanThuongPopup.Create("Phần thưởng tham bái", "Chưởng môn đã nhận được", response);
                    UserInfo.UpdateData(response.UpdateUserInfo);

                    LienServerForm form = GameMg.FormDictionary[FormName.LienServerForm] as LienServerForm;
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
    /// Asks for the player's bet on one individual match in round vong_dau. It posts to BattleURL,
    /// not to the LoginURL-derived Battle.asmx base used by the other tournament calls.
    /// </summary>
    public void GetInfoDatCuocTranDauCaNhan(HTTP.OnRequest waitFunc, int tran_dau_id, int vong_dau)
    {
        HTTPGetInfoDatCuocRequest request = new HTTPGetInfoDatCuocRequest();
        request.Aid         = UserInfo.AID;
        request.Token       = UserInfo.AccessToken;
        request.TranDauID   = tran_dau_id;
        request.ServerID    = checkUserResponse.ServerID;
        request.VongDauID   = vong_dau;

        string json = JsonMapper.ToJson(request);
        string api_url = BattleURL + "/GetInfoDatCuocTranDauCaNhan";

        SendRequest(api_url, json, waitFunc, true);
    }

    public IEnumerator WaitForGetInfoDatCuocTranDauCaNhan(WWW www)
	{
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.GETINFO_DAT_CUOC_CA_NHAN;
        //YIELD AND RESPONSE USERINFO
        yield return www;

        if (www.error == null)
        {
            string json_result = aes.Decrypt(www.text);
            HTTPGetInfoDatCuocResponse response = JsonMapper.ToObject<HTTPGetInfoDatCuocResponse>(json_result);

            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    // Looks the match up in the cached GiaiDauInfoResponse. ListVongDau is indexed
                    // directly by response.VongDauID, so that id acts as a position in the list.
                    // Find returns null when no match has response.TranDauID. A null cache or an
                    // out-of-range round throws here.
                    HTTPTranDauCaNhan trandau = HTTP.Instance.GiaiDauInfoResponse.GiaiCaNhan.ListVongDau[response.VongDauID].ListTranDau.Find(e => e.ID == response.TranDauID);
                    // When the match is not found, no popup is shown, yet the request still
                    // reports success.
                    if (trandau != null)
                    {
                        // Cua 0 opens the popup with false and both player labels. Cua 1 or 2
                        // passes true with just that player's label. Any other value passes true
                        // with an empty name.
                        if (response.Cua == 0)
                        {
                            // Labels are "s" + server + "." + name, so server 12 and player name
                            // "abc" give "s12.abc".
                            DatCuocPopup.Create(false, "s" + trandau.player1Server + "." + trandau.player1Name, "s" + trandau.player2Server + "." + trandau.player2Name, response.TranDauID, false);
                        }
                        else
                        {
                            string name = string.Empty;
                            if (response.Cua == 1)
                            {
                                name = ("s" + trandau.player1Server + "." + trandau.player1Name);
                            }
                            else if (response.Cua == 2)
                            {
                                name = ("s" + trandau.player2Server + "." + trandau.player2Name);
                            }

                            DatCuocPopup.Create(true, name, string.Empty, response.TranDauID, false);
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
    #endregion
}
