/*
 * Sends game actions to the server and applies the replies to player data and the game's forms, as
 * one part of the partial HTTP MonoBehaviour. Each Request method fills in the player's Aid plus
 * either the access token or the server ID, turns the request into JSON with LitJson and passes it
 * to SendRequest with a caller-supplied waitFunc. Each WaitFor coroutine waits for the WWW,
 * decrypts the body with aes and maps it to a typed response. It then goes to one of four
 * outcomes: network failure, unreadable result, server error code, or success. On success it
 * updates UserInfo, cached Tong Kim state or forms reached through GameMg.FormDictionary, and
 * calls OnRequestSuccess last. The cached Tong Kim fields are shared across handlers: the start
 * reply fills _tongKimStartInfo, and later fight replies overwrite parts of it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using LitJson;
using System.Security.Cryptography;

public partial class HTTP : MonoBehaviour
{
    #region USE_BO_HUYET_DAN

    public IEnumerator WaitForUseBoHuyetDan(WWW www)
    {
        // The request code is set before the yield, so every outcome path reports the same code to
        // the success or failure handler.
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.USE_BO_HUYET_DAN;
        yield return www;
        if (www.error == null)
        {
            // The response body arrives encrypted. aes.Decrypt turns it into the JSON text that
            // JsonMapper parses on the next line.
            string json = aes.Decrypt(www.text);
            HTTPUseBoHuyetDanResponse response = JsonMapper.ToObject<HTTPUseBoHuyetDanResponse>(json);
            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    // Player data is merged before the form and the popup are refreshed, so
                    // MiniSync and UpdateUseBoHuyet run against the updated UserInfo.
                    UserInfo.UpdateData(response.UpdateUserInfo);

                    // This line uses a direct cast, so the entry under this key must be a
                    // VatPhamTieuThuForm. Most handlers below use an as-cast with a null check
                    // instead.
                    VatPhamTieuThuForm form = (VatPhamTieuThuForm)GameMg.FormDictionary[FormName.VatPhamTieuThuForm];
                    form.MiniSync();

                    // TiemLucAdd from the reply goes to the popup singleton's UpdateUseBoHuyet.
                    // This happens after the user data has already been merged.
                    UseBoHuyetDanPopup.instance.UpdateUseBoHuyet(response.TiemLucAdd);

                    // In each handler, OnRequestSuccess comes after all UI updates on the OK path.
                    OnRequestSuccess(request_code);
                }
                else
                {
                    OnRequestFailByServerResult(request_code, response.ErrorCode, response.ErrorMsg);
                }
            }
            else
            {
                // JsonMapper returned null, so no response object was built from the decrypted
                // text. The raw www is passed on together with the request code.
                OnRequestFailByCantReadResult(request_code, www);
            }
        }
        else
        {
            OnRequestFailByNetwork(request_code, www);
        }
    }
    #endregion USE_BO_HUYET_DAN

    #region THUY_CHIEN_XEP_HANG

    /// <summary>
    /// The caller fills in the query fields of the request. This method only overwrites Aid and
    /// Token from UserInfo, so any values the caller put in those two fields are replaced.
    /// </summary>
    public void RequestBXHThuyChien(HTTPGetBXHBanTauRequest request, OnRequest waitFunc)
    {
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;

        // LitJson turns the request object into the JSON body. The endpoint name is appended to
        // LobbyURL to form the target address.
        string jsonData = JsonMapper.ToJson(request);
        string url = LobbyURL + "/GetBXHBanTau";
        // SendRequest receives the URL, the body and waitFunc. The waitFunc the caller supplies
        // decides which WaitFor coroutine handles the reply.
        SendRequest(url, jsonData, waitFunc);
    }

    public IEnumerator WaitForBXHThuyChien(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.THUY_CHIEN_BXH;
        yield return www;
        if (www.error == null)
        {
            string json = aes.Decrypt(www.text);
            HTTPGetBXHBanTauResponse response = JsonMapper.ToObject<HTTPGetBXHBanTauResponse>(json);
            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    // The whole parsed response goes to XepHangDHThuyChienPopup.Create. UserInfo
                    // is not updated on this path.
                    XepHangDHThuyChienPopup.Create(response);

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

    #endregion THUY_CHIEN_XEP_HANG






    #region THUY_CHIEN_AUTOFIRE
    /// <summary>
    /// Unlike RequestBanTau, this method builds its own request object, so only Aid and Token are
    /// sent. The endpoint is appended to BattleURL rather than LobbyURL.
    /// </summary>
    public void RequestAutoBanTau(OnRequest waitFunc)
    {
        HTTPAutoBanTauRequest request = new HTTPAutoBanTauRequest();
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;

        string jsonData = JsonMapper.ToJson(request);
        string url = BattleURL + "/AutoBanTau";
        SendRequest(url, jsonData, waitFunc);
    }

    public IEnumerator WaitForAutoBanTau(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.THUY_CHIEN_AUTOFIRE;
        yield return www;
        if (www.error == null)
        {
            string json = aes.Decrypt(www.text);
            HTTPAutoBanTauResponse response = JsonMapper.ToObject<HTTPAutoBanTauResponse>(json);
            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    // DSPT can be missing from this reply. When it is null, the user data merge is
                    // skipped, but the page update below still runs.
                    if (response.DSPT != null)
                    {
                        this.UserInfo.UpdateData(response.DSPT.UpdateUserInfo);
                    }

                    // The as-cast gives null when the entry is of another type. In that case the
                    // page update is skipped, but success is still reported.
                    KyNgoForm knForm = GameMg.FormDictionary[FormName.KyNgoForm] as KyNgoForm;
                    if (knForm != null)
                    {
                        // GetObjPage returns a GameObject. Unity's bool conversion is false both
                        // for null and for a destroyed object, so a page that no longer exists is
                        // skipped.
                        GameObject page = knForm.GetObjPage(KyNgoButton.EKyNgoBtnType.EKN_THUY_CHIEN);
                        if (page)
                        {
                            ThuyChienPage thuyChienPage = page.GetComponent<ThuyChienPage>();
                            // HandleAutoBanTau is a coroutine on the page, but it is started on
                            // this HTTP component. It therefore stops if this component is
                            // disabled or destroyed. OnRequestSuccess below runs once the
                            // coroutine reaches its first yield, not when it ends.
                            StartCoroutine(thuyChienPage.HandleAutoBanTau(response));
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
    #endregion THUY_CHIEN_AUTOFIRE

    #region THUY_CHIEN_FIRE
    /// <summary>
    /// Same shape as RequestBXHThuyChien, except the body goes to the BanTau endpoint under
    /// BattleURL. The caller's request fields are sent unchanged, apart from Aid and Token.
    /// </summary>
    public void RequestBanTau(HTTPBanTauFireRequest request, OnRequest waitFunc)
    {
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;

        string jsonData = JsonMapper.ToJson(request);
        string url = BattleURL + "/BanTau";
        SendRequest(url, jsonData, waitFunc);
    }

    public IEnumerator WaitForBanTau(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.THUY_CHIEN_FIRE;
        yield return www;
        if (www.error == null)
        {
            string json = aes.Decrypt(www.text);
            HTTPBanTauFireResponse response = JsonMapper.ToObject<HTTPBanTauFireResponse>(json);
            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    if (response.DSPT != null)
                    {
                        this.UserInfo.UpdateData(response.DSPT.UpdateUserInfo);
                    }

                    KyNgoForm knForm = GameMg.FormDictionary[FormName.KyNgoForm] as KyNgoForm;
                    if (knForm != null)
                    {
                        // After the optional DSPT merge above, the fire result is handled entirely
                        // by KyNgoForm.ThuyChienBanTau. Success is reported even when the form
                        // cast gives null.
                        knForm.ThuyChienBanTau(response);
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
    #endregion THUY_CHIEN_FIRE

    #region THUY_CHIEN_START
    /// <summary>
    /// The caller's start request keeps its own fields. Only the credentials are stamped in before
    /// it is sent to BanTauStart on BattleURL.
    /// </summary>
    public void RequestStartThuyChien(HTTPBanTauStartRequest request, OnRequest waitFunc)
    {
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;

        string jsonData = JsonMapper.ToJson(request);
        string url = BattleURL + "/BanTauStart";
        SendRequest(url, jsonData, waitFunc);
    }

    public IEnumerator WaitForStartThuyChien(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.THUY_CHIEN_START;
        yield return www;
        if (www.error == null)
        {
            string json = aes.Decrypt(www.text);
            HTTPBanTauInfoResponse response = JsonMapper.ToObject<HTTPBanTauInfoResponse>(json);
            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    // This reply carries player data in User_info, not in a DSPT block. It is
                    // merged without a null check, before StartThuyChien receives the response.
                    this.UserInfo.UpdateData(response.User_info);
                    
                    KyNgoForm knForm = GameMg.FormDictionary[FormName.KyNgoForm] as KyNgoForm;
                    if (knForm != null)
                    {
                        knForm.StartThuyChien(response);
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
    #endregion THUY_CHIEN_START

    #region THUY_CHIEN_XEP_DOI_HINH
    /// <summary>
    /// Sends an HTTPBanTauRequest that carries only credentials. RequestThuyChienInfo below sends
    /// the same type and differs only in the endpoint.
    /// </summary>
    public void RequestStartBuildDoiHinhTC(OnRequest waitFunc)
    {
        HTTPBanTauRequest request = new HTTPBanTauRequest();
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;

        string jsonData = JsonMapper.ToJson(request);
        string url = LobbyURL + "/BuildDHBanTau";
        SendRequest(url, jsonData, waitFunc);
    }

    public IEnumerator WaitForStartBuildDoiHinhTC(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.THUY_CHIEN_XEP_DOI_HINH;
        yield return www;
        if (www.error == null)
        {
            string json = aes.Decrypt(www.text);
            // The start, formation and get-info replies all use HTTPBanTauInfoResponse. On this
            // path no player data is merged; only KyNgoForm.ThuyChienXepDH receives the response.
            HTTPBanTauInfoResponse response = JsonMapper.ToObject<HTTPBanTauInfoResponse>(json);
            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    KyNgoForm knForm = GameMg.FormDictionary[FormName.KyNgoForm] as KyNgoForm;
                    if (knForm != null)
                    {
                        knForm.ThuyChienXepDH(response);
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
    #endregion THUY_CHIEN_XEP_DOI_HINH

    #region THUY_CHIEN_GET_INFO
    /// <summary>
    /// Same request and response types as the formation request. The only differences are the
    /// GetBanTau endpoint and the form method SetThuyChienInfo.
    /// </summary>
    public void RequestThuyChienInfo(OnRequest waitFunc)
    {
        HTTPBanTauRequest request = new HTTPBanTauRequest();
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;

        string jsonData = JsonMapper.ToJson(request);
        string url = LobbyURL + "/GetBanTau";
        SendRequest(url, jsonData, waitFunc);
    }

    public IEnumerator WaitForThuyChienInfo(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.THUY_CHIEN_GET_INFO;
        yield return www;
        if (www.error == null)
        {
            string json = aes.Decrypt(www.text);
            HTTPBanTauInfoResponse response = JsonMapper.ToObject<HTTPBanTauInfoResponse>(json);
            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    KyNgoForm knForm = GameMg.FormDictionary[FormName.KyNgoForm] as KyNgoForm;
                    if (knForm != null)
                    {
                        // SetThuyChienInfo receives the full info reply. Like the formation path,
                        // it leaves UserInfo untouched.
                        knForm.SetThuyChienInfo(response);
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
    #endregion THUY_CHIEN_GET_INFO
    
    #region MUA_DO_THUONG_NHAN

    /// <summary>
    /// MuaDoThuongNhan and ThamQuanThuongNhan send the same HTTPThuongNhanRequest with only
    /// credentials. They differ in the endpoint and in the message of the reward popup.
    /// </summary>
    public void RequestMuaDoThuongNhan(OnRequest waitFunc)
    {
        HTTPThuongNhanRequest request = new HTTPThuongNhanRequest();
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;

        string jsonData = JsonMapper.ToJson(request);
        string url = LobbyURL + "/MuaDoThuongNhan";
        SendRequest(url, jsonData, waitFunc);
    }

    public IEnumerator WaitForMuaDoThuongNhan(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.MUA_DO_THUONG_NHAN;
        yield return www;
        if (www.error == null)
        {
            string json = aes.Decrypt(www.text);
            
            HTTPThuongNhanResponse response = JsonMapper.ToObject<HTTPThuongNhanResponse>(json);
            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    // The DSPT block's user info is merged first. The reward popup on the next
                    // line is then built from the same DSPT object.
                    UserInfo.UpdateData(response.DSPT.UpdateUserInfo);

                    // The title and message are fixed Vietnamese UI strings. They are shown
                    // together with the reward list from DSPT.
                    DanhSachPhanThuongPopup.Create("Thương nhân thần bí", "Đa tạ đã mua, hẹn gặp lại lần sau!", response.DSPT);

                    KyNgoForm knForm = GameMg.FormDictionary[FormName.KyNgoForm] as KyNgoForm;
                    if (knForm != null)
                    {
                        // ReCreateForm runs after the reward popup has been created and the user
                        // data merged, so the rebuilt form is created from the updated UserInfo.
                        knForm.ReCreateForm();                        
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

    #endregion MUA_DO_THUONG_NHAN

    #region THAM_QUAN_THUONG_NHAN

    public void RequestThamQuanThuongNhan(OnRequest waitFunc)
    {
        HTTPThuongNhanRequest request = new HTTPThuongNhanRequest();
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;

        string jsonData = JsonMapper.ToJson(request);
        string url = LobbyURL + "/ThamQuanThuongNhan";
        SendRequest(url, jsonData, waitFunc);
    }

    public IEnumerator WaitForThamQuanThuongNhan(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.THAM_QUAN_THUONG_NHAN;
        yield return www;
        if (www.error == null)
        {
            string json = aes.Decrypt(www.text);
            
            HTTPThuongNhanResponse response = JsonMapper.ToObject<HTTPThuongNhanResponse>(json);
            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    // The same merge-popup-rebuild order as the purchase handler above; only the
                    // popup message text differs.
                    UserInfo.UpdateData(response.DSPT.UpdateUserInfo);

                    DanhSachPhanThuongPopup.Create("Thương nhân thần bí", "Tham quan vui vẻ, hẹn gặp lại lần sau.", response.DSPT);

                    KyNgoForm knForm = GameMg.FormDictionary[FormName.KyNgoForm] as KyNgoForm;
                    if (knForm != null)
                    {
                        knForm.ReCreateForm();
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
    #endregion THAM_QUAN_THUONG_NHAN

    #region HOAN_THANH_NHIEM_VU

    /// <summary>
    /// The caller's HTTPNhiemVuHangNgayRequest carries the task fields. This method adds only Aid
    /// and Token before sending to HoanThanhNhiemVu.
    /// </summary>
    public void RequestHoanThanhNhiemVu(HTTPNhiemVuHangNgayRequest request, OnRequest waitFunc)
    {
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;

        string jsonData = JsonMapper.ToJson(request);
        string url = LobbyURL + "/HoanThanhNhiemVu";
        SendRequest(url, jsonData, waitFunc);
    }

    public IEnumerator WaitForHoanThanhNhiemVu(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.HOAN_THANH_NHIEM_VU;
        yield return www;
        if (www.error == null)
        {
            string json = aes.Decrypt(www.text);
            
            HTTPNhiemVuHangNgayResponse response = JsonMapper.ToObject<HTTPNhiemVuHangNgayResponse>(json);
            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    UserInfo.UpdateData(response.DSPT.UpdateUserInfo);

                    // The reward popup is created only when PhanThuongList has at least one entry.
                    // With zero entries, the user data is still merged and LuyenCongForm is still
                    // synced.
                    if (response.DSPT.PhanThuongList.Count>0)
                    {
                        DanhSachPhanThuongPopup.Create("Nhiệm vụ hàng ngày", "Chúc mừng chưởng môn hoàn thành nhiệm vụ", response.DSPT);
                    }

                    // ActiveForm is assigned only when it differs, so an ActiveForm that already
                    // equals LuyenCongForm is not reassigned.
                    if (this.GameMg.ActiveForm!= FormName.LuyenCongForm)
                    {
                        this.GameMg.ActiveForm = FormName.LuyenCongForm;
                    }

                    LuyenCongForm lcForm = GameMg.FormDictionary[FormName.LuyenCongForm] as LuyenCongForm;
                    if (lcForm != null)
                    {
                        // SyncWithNetworkData runs after UserInfo.UpdateData, so it works with the
                        // merged values from this reply.
                        lcForm.SyncWithNetworkData();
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
    #endregion HOAN_THANH_NHIEM_VU
    #region TONG_KIM_XEP_HANG       //Xếp hạng tứ đại ác nhân

    /// <summary>
    /// Tong Kim requests send Server from CheckUserResponse.ServerID instead of a token. The URL is
    /// built from LoginURL by replacing "User.asmx" with "Battle.asmx". For example, a LoginURL
    /// ending in "/User.asmx" becomes ".../Battle.asmx/GetTopTongKim". If LoginURL does not contain
    /// "User.asmx", Replace leaves it unchanged and the path is appended to it as is.
    /// </summary>
    public void RequestXepHangTongKim(OnRequest waitFunc)
    {
        HTTPGetTopTongKimRequest request = new HTTPGetTopTongKimRequest();
        request.Aid = UserInfo.AID;
        request.Server = CheckUserResponse.ServerID;

        string jsonData = JsonMapper.ToJson(request);
        string url = this.LoginURL.Replace("User.asmx", "Battle.asmx") + "/GetTopTongKim"; 
        SendRequest(url, jsonData, waitFunc);
    }

    public IEnumerator WaitForXepHangTongKim(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.TONG_KIM_XEP_HANG;
        yield return www;
        if (www.error == null)
        {
            string json = aes.Decrypt(www.text);
            HTTPGetTopTongKimResponse response = JsonMapper.ToObject<HTTPGetTopTongKimResponse>(json);
            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    // The ranking popup receives the whole response. As with the Thuy Chien
                    // ranking, UserInfo is not updated.
                    XepHangTongKimPopup.Create(response);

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
    #endregion TONG_KIM_XEP_HANG

    #region TONG_KIM_CHIEN_DAU          //Tiến hành 1 trận chiến mỗi lần click vào cùm buộc giết gồm boss và đệ tử

    /// <summary>
    /// The caller chooses the fight through the fields of the request. Only Aid and Server are
    /// stamped in, and the same LoginURL-to-Battle.asmx rewrite is used.
    /// </summary>
    public void RequestChienDauTongKim(HTTPChienDauTongKimRequest request, OnRequest waitFunc)
    {
        request.Aid = UserInfo.AID;
        request.Server = CheckUserResponse.ServerID;

        string jsonData = JsonMapper.ToJson(request);
        string url = this.LoginURL.Replace("User.asmx", "Battle.asmx") + "/ChienDauTongKim";
        SendRequest(url, jsonData, waitFunc);
    }

    public IEnumerator WaitForChienDauTongKim(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.TONG_KIM_CHIEN_DAU;
        yield return www;
        if (www.error == null)
        {
            
            string json = aes.Decrypt(www.text);

            HTTPChienDauTongKimResponse response = JsonMapper.ToObject<HTTPChienDauTongKimResponse>(json);
            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    // While the boss is Live, the fight is played and the cached state is patched.
                    // Any other state releases the auto popup and returns to LuyenCongForm without
                    // playing a battle. Success is reported either way.
                    if (response.Boss.State == BossTongKim_.BossTongKimState.Live)
                    {
                        // Only four fields of the cached start info are replaced.
                        // _tongKimStartInfo must therefore already hold the object cached by
                        // WaitForStartTongKim, and its other fields keep the values from the start
                        // reply.
                        _tongKimStartInfo.Boss = response.Boss;
                        _tongKimStartInfo.ListCuu = response.ListCuu;
                        _tongKimStartInfo.ListNV = response.ListNV;
                        _tongKimStartInfo.ChienTichNguoiChoi = response.ChienTichNguoiChoi;

                        // NextTimeBattle is a number of seconds added to the current server time.
                        // For example, if server time is 12:00:00 and NextTimeBattle is 30,
                        // TongKimNextBattleTime becomes 12:00:30.
                        TongKimNextBattleTime = UserInfo.GetServerTimeNow().AddSeconds(response.NextTimeBattle);

                        TongKimForm tkForm = GameMg.FormDictionary[FormName.TongKimForm] as TongKimForm;
                        BattleForm bform = GameMg.FormDictionary[FormName.BattleForm] as BattleForm;
                        // BattleBoss on the Tong Kim form chooses the battle environment: true
                        // gives TongKimBoss, false gives TongKimNguoiChoi. The environment is set
                        // before PlayGame runs the result.
                        if (tkForm.BattleBoss)
                        {
                            bform.environment = BattleForm.EnvironmentBattle.TongKimBoss;
                        }
                        else
                        {
                            bform.environment = BattleForm.EnvironmentBattle.TongKimNguoiChoi;
                        }

                        // The battle form becomes active before PlayGame replays KetQuaTranDau.
                        // The Tong Kim form's GUI is then updated from the same response.
                        GameMg.ActiveForm = FormName.BattleForm;
                        bform.PlayGame(response.KetQuaTranDau, false);

                        tkForm.UpdateGUI(response);

                        // The response goes to the auto popup only when its instance exists.
                        // Without a popup, this step is skipped and the rest of the flow is
                        // unchanged.
                        if (AutoTongKimPopup.instance != null)
                        {
                            AutoTongKimPopup.instance.HasResponse(response);
                        }
                    }
                    else
                    {
                        AutoTongKimPopup.Release(true);
                        GameMg.ActiveForm = FormName.LuyenCongForm;
                    }

                    OnRequestSuccess(request_code);
                }
                else
                {
                    // On a server error, a player still on TongKimForm is moved to LuyenCongForm
                    // before the failure handler runs. Any other active form is left as it is.
                    if (GameMg.ActiveForm == FormName.TongKimForm)
                    {
                        GameMg.ActiveForm = FormName.LuyenCongForm;
                    }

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
    #endregion TONG_KIM_CHIEN_DAU

    #region TONG_KIM_START

    /// <summary>
    /// The Server field replaces the token here as well. The reply is what fills the cached start
    /// info that later fight replies patch.
    /// </summary>
    public void RequestStartTongKim(OnRequest waitFunc)
    {
        HTTPStartTongKimRequest request = new HTTPStartTongKimRequest();
        request.Aid = UserInfo.AID;
        request.Server = CheckUserResponse.ServerID;

        string jsonData = JsonMapper.ToJson(request);
        string url = this.LoginURL.Replace("User.asmx", "Battle.asmx") + "/StartTongKim";
        SendRequest(url, jsonData, waitFunc);
    }

    public IEnumerator WaitForStartTongKim(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.TONG_KIM_START;
        yield return www;
        if (www.error == null)
        {
            string json = aes.Decrypt(www.text);
            HTTPStartTongKimResponse response = JsonMapper.ToObject<HTTPStartTongKimResponse>(json);
            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    // The whole start response is cached as _tongKimStartInfo.
                    // TongKimNextBattleTime is set to the current server time, so the next fight
                    // time is already reached at start.
                    _tongKimStartInfo = response;
                    TongKimNextBattleTime = UserInfo.GetServerTimeNow();

                    // TongKimForm is made active before SetGUI fills it with the start response.
                    GameMg.ActiveForm = FormName.TongKimForm;
                    
                    TongKimForm tkForm = GameMg.FormDictionary[FormName.TongKimForm] as TongKimForm;
                    if (tkForm != null)
                    {
                        tkForm.SetGUI(response, false);
                    }

                    // StartAutoTongKim is called only after _tongKimStartInfo and the form GUI
                    // have been set from this reply, and only if the popup instance exists.
                    if (AutoTongKimPopup.instance != null)
                    {
                        AutoTongKimPopup.instance.StartAutoTongKim();
                    }
                    OnRequestSuccess(request_code);
                }
                else
                {
                    // When the server rejects the start, an existing auto popup is released before
                    // the failure handler runs.
                    if (AutoTongKimPopup.instance != null)
                    {
                        AutoTongKimPopup.Release(false);
                    }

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


    #endregion TONG_KIM_START

    #region TONG_KIM_GET_INFO
    /// <summary>
    /// RequestTongKimAutoInfo and RequestTongKimInfo send identical requests to GetTongKimInfo. The
    /// reply handling differs, and it is chosen by the waitFunc passed in.
    /// </summary>
    public void RequestTongKimAutoInfo(OnRequest waitFunc)
    {
        HTTPGetTongKimRequest request = new HTTPGetTongKimRequest();
        request.Aid = UserInfo.AID;
        request.Server = CheckUserResponse.ServerID;

        string jsonData = JsonMapper.ToJson(request);
        string url = this.LoginURL.Replace("User.asmx", "Battle.asmx") + "/GetTongKimInfo";
        SendRequest(url, jsonData, waitFunc);
    }

    public IEnumerator WaitForTongKimAutoInfo(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.TONG_KIM_GET_INFO;
        yield return www;
        if (www.error == null)
        {
            string json = aes.Decrypt(www.text);
            HTTPGetTongKimResponse response = JsonMapper.ToObject<HTTPGetTongKimResponse>(json);
            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    // The info is cached in _tongKimInfo before AutoTongKimPopup.StartAuto is
                    // called, so the popup starts with the new info already stored.
                    _tongKimInfo = response;

                    AutoTongKimPopup.StartAuto();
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
    public void RequestTongKimInfo(OnRequest waitFunc)
    {
        HTTPGetTongKimRequest request = new HTTPGetTongKimRequest();
        request.Aid = UserInfo.AID;
        request.Server = CheckUserResponse.ServerID;

        string jsonData = JsonMapper.ToJson(request);
        string url = this.LoginURL.Replace("User.asmx", "Battle.asmx") + "/GetTongKimInfo";
        SendRequest(url, jsonData, waitFunc);
    }

    public IEnumerator WaitForTongKimInfo(WWW www)
    {
        // Both info handlers report TONG_KIM_GET_INFO, so the success and failure callbacks get
        // the same code for the auto path and the plain path.
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.TONG_KIM_GET_INFO;
        yield return www;
        if (www.error == null)
        {
            string json = aes.Decrypt(www.text);
            HTTPGetTongKimResponse response = JsonMapper.ToObject<HTTPGetTongKimResponse>(json);
            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    // The plain path caches _tongKimInfo the same way. It then switches to
                    // LuyenCongForm and passes the response to UpdateTongKimInfo instead of
                    // starting the auto popup.
                    _tongKimInfo = response;

                    if (GameMg.ActiveForm!= FormName.LuyenCongForm)
                    {
                        GameMg.ActiveForm = FormName.LuyenCongForm;
                    }

                    LuyenCongForm lcForm = GameMg.FormDictionary[FormName.LuyenCongForm] as LuyenCongForm;

                    if (lcForm != null)
                    {
                        lcForm.UpdateTongKimInfo(response);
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

    #endregion TONG_KIM_GET_INFO

    #region BAT_MON_TAM_MA          //Request mỗi lần đánh quái
    /// <summary>
    /// The body carries only credentials and goes to the BatMonTamMa endpoint on LobbyURL.
    /// </summary>
    public void RequestBatMonTamMa(OnRequest waitFunc)
    {
        HTTPBatMonTamMaRequest request = new HTTPBatMonTamMaRequest();
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;

        string jsonData = JsonMapper.ToJson(request);
        string url = LobbyURL + "/BatMonTamMa";
        SendRequest(url, jsonData, waitFunc);
    }

    public IEnumerator WaitForBatMonTamMa(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.BAT_MON_TAM_MA;
        yield return www;
        if (www.error == null)
        {
            string json = aes.Decrypt(www.text);

            HTTPBatMonTamMaResponse response = JsonMapper.ToObject<HTTPBatMonTamMaResponse>(json);
            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    // Unlike the Tong Kim fight, this path merges UserInfo first and plays the
                    // battle directly, with no boss-state check and no cached state.
                    UserInfo.UpdateData(response.UpdateUserInfo);

                    BattleForm bform = GameMg.FormDictionary[FormName.BattleForm] as BattleForm;
                    // The environment is set to BatMon before the form is activated and PlayGame
                    // replays KetQuaTranDau.
                    bform.environment = BattleForm.EnvironmentBattle.BatMon;

                    GameMg.ActiveForm = FormName.BattleForm;
                    bform.PlayGame(response.KetQuaTranDau, false);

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

    #endregion BAT_MON_TAM_MA

    #region BAT_MON_MO_KHOA          //Request mỗi lần click mở khóa tiếp theo
    /// <summary>
    /// The caller's request carries the unlock details. Only Aid and Token are stamped in before
    /// sending to BatMonMoKhoa.
    /// </summary>
    public void RequestBatMonMoKhoa(HTTPBatMonMoKhoaRequest request, OnRequest waitFunc)
    {
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;

        string jsonData = JsonMapper.ToJson(request);

        string url = LobbyURL + "/BatMonMoKhoa";
        SendRequest(url, jsonData, waitFunc);
    }

    public IEnumerator WaitForBatMonMoKhoa(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.BAT_MON_MO_KHOA;
        yield return www;
        if (www.error == null)
        {
            string json = aes.Decrypt(www.text);

            HTTPBatMonMoKhoaResponse response = JsonMapper.ToObject<HTTPBatMonMoKhoaResponse>(json);
            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    // The success message is created before the user data merge and the switch to
                    // LuyenCongForm. The form sync then runs on the merged data.
                    MessagePopup.Create("Mở khóa thành công");

                    UserInfo.UpdateData(response.UpdateUserInfo);

                    if (GameMg.ActiveForm != FormName.LuyenCongForm)
                    {
                        GameMg.ActiveForm = FormName.LuyenCongForm;
                    }

                    LuyenCongForm lcForm = GameMg.FormDictionary[FormName.LuyenCongForm] as LuyenCongForm;

                    if (lcForm != null)
                    {
                        lcForm.SyncWithNetworkData();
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
    #endregion BAT_MON_MO_KHOA

    #region NGU_NHAC_BI_BAO
    /// <summary>
    /// biBaoIndex and vpLenhBaiID are copied into the request exactly as given; no range check is
    /// done here.
    /// </summary>
    public void RequestNguNhacMuaBiBao(int biBaoIndex, int vpLenhBaiID, OnRequest waitFunc)
    {
        HTTPMuaBiBaoRequest request = new HTTPMuaBiBaoRequest();
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;
        request.BiBaoIndex = biBaoIndex;
        request.VPLenhBaiID = vpLenhBaiID;

        string jsonData = JsonMapper.ToJson(request);

        string url = LobbyURL + "/NguNhacMuaBiBao";
        SendRequest(url, jsonData, waitFunc);
    }

    public IEnumerator WaitForNguNhacMuaBiBao(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.NGU_NHAC_BI_BAO;
        yield return www;
        if (www.error == null)
        {
            string json = aes.Decrypt(www.text);

            HTTPMuaBiBaoResponse response = JsonMapper.ToObject<HTTPMuaBiBaoResponse>(json);
            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    // Both DSPT and its UpdateUserInfo are checked for null, so a reply without
                    // reward data still reaches lcForm.NguNhacMuaBiBao.
                    if (response.DSPT != null && response.DSPT.UpdateUserInfo != null)
                    {
                        UserInfo.UpdateData(response.DSPT.UpdateUserInfo);
                    }

                    LuyenCongForm lcForm = GameMg.FormDictionary[FormName.LuyenCongForm] as LuyenCongForm;

                    if (lcForm != null)
                    {
                        lcForm.NguNhacMuaBiBao(response);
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
    /// Builds an HTTPVuotNguNhacRequest from the three caller arguments plus credentials, with
    /// vuotNhanh placed in IsVuotNhanh. The body is sent to the NguNhacVuotAi endpoint under
    /// BattleURL, and the reply is handled by the supplied waitFunc.
    /// </summary>
    public void RequestNguNhacVuotAi(int nguNhacIndex, int friendID, bool vuotNhanh, OnRequest waitFunc)
    {
        HTTPVuotNguNhacRequest request = new HTTPVuotNguNhacRequest();
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;
        request.NguNhacIndex = nguNhacIndex;
        request.FriendID = friendID;
        request.IsVuotNhanh = vuotNhanh;

        string jsonData = JsonMapper.ToJson(request);

        string url = BattleURL + "/NguNhacVuotAi";
        SendRequest(url, jsonData, waitFunc);
    }
    #endregion NGU_NHAC_BI_BAO
}
