using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using LitJson;
using System.Security.Cryptography.X509Certificates;

public partial class HTTP : MonoBehaviour 
{
    /******************************* social *****************************/
    public IEnumerator WaitForNhanTin(WWW www)
    {
        // The request code tags every success or failure report that this coroutine makes.
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.NHAN_TIN;
        yield return www;

        if (www.error == null)
        {
            // The body arrives as AES-encrypted text and has to be decrypted before it can be
            // parsed as JSON.
            string json = aes.Decrypt(www.text);
            // Parsed as the general account response, but only ErrorCode and ErrorMsg are read
            // from it here; no account data is merged.
            HTTPGetUserInfoResponse response = JsonMapper.ToObject<HTTPGetUserInfoResponse>(json);

            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    MessagePopup.Create(string.Format(Localization.instance.Get("NhanTinSuccess")));
                    OnRequestSuccess(request_code);
                }
                else
                {
                    // A refusal from the server hands its own code and message to the shared
                    // failure handler.
                    OnRequestFailByServerResult(request_code, response.ErrorCode, response.ErrorMsg);
                }
            }
            else
            {
                // A null result from the mapper means the decrypted body did not form a response
                // object.
                OnRequestFailByCantReadResult(request_code, www);
            }
        }
        else
        {
            // A network error skips decryption and parsing altogether.
            OnRequestFailByNetwork(request_code, www);
        }
    }

    /// <summary>
    /// Asks the battle service to remove the friend with this id; the same HTTPBanBeRequest shape,
    /// with lower-case aid, token and friendId, is reused by ThemBanBe and XoaLoiMoiKetGiaoBanBe.
    /// </summary>
    public void XoaBanBe(OnRequest waitFunc, int friendId)
    {
        HTTPBanBeRequest request = new HTTPBanBeRequest();
        request.aid = UserInfo.AID;
        request.token = UserInfo.AccessToken;
        request.friendId = friendId;

        string data = JsonMapper.ToJson(request);
        string action = BattleURL + string.Format("/XoaBanBe");
        SendRequest(action, data, waitFunc, true);
    }

    /// <summary>
    /// Handles the removal reply: it merges the returned account data, confirms with a popup and
    /// redraws the friend list.
    /// </summary>
    public IEnumerator WaitForXoaBanBe(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.NHAN_TIN;
        yield return www;

        if (www.error == null)
        {
            string json = aes.Decrypt(www.text);
            HTTPGetUserInfoResponse response = JsonMapper.ToObject<HTTPGetUserInfoResponse>(json);

            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    // The returned account data is merged first; the popup and the list refresh
                    // come after it.
                    UserInfo.UpdateData(response);

                    MessagePopup.Create(string.Format(Localization.instance.Get("XoaBanBeSuccess")));

                    BanBeForm form = GameMg.FormDictionary[FormName.BanBeForm] as BanBeForm;
                    // This refresh runs whenever BanBeForm exists, whether or not it is the active
                    // form; the invite and confirm handlers below also require it to be on screen.
                    if(form != null)
                    {
                        form.RefreshList();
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
    /// Searches by keyword; this request type spells its fields Aid, Token and KeyWord, and LitJson
    /// writes them with exactly those names.
    /// </summary>
    public void TimBanBe(OnRequest waitFunc, string keyWord)
    {
        HTTPTimBanBeRequest request = new HTTPTimBanBeRequest();
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;
        request.KeyWord = keyWord;

        string data = JsonMapper.ToJson(request);
        string action = BattleURL + string.Format("/TimBanBe");
        SendRequest(action, data, waitFunc, true);
    }

    /// <summary>
    /// Handles the search reply, which carries its own response type rather than the account
    /// response.
    /// </summary>
    public IEnumerator WaitForTimBanBe(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.TIM_KIEM_BAN_BE;
        yield return www;

        if (www.error == null)
        {
            string json = aes.Decrypt(www.text);
            HTTPTimBanBeResponse response = JsonMapper.ToObject<HTTPTimBanBeResponse>(json);

            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    // The result is stored in timBanResponse first, and ThemBanForm is told to
                    // sync after that, whichever form is on screen.
                    timBanResponse = response;
                    ThemBanForm form = GameMg.FormDictionary[FormName.ThemBanForm] as ThemBanForm;
                    if (form != null)
                    {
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
    /// Sends a friend invitation to friendId to the ThemBanBe endpoint.
    /// </summary>
    public void ThemBanBe(OnRequest waitFunc, int friendId)
    {
        HTTPBanBeRequest request = new HTTPBanBeRequest();
        request.aid = UserInfo.AID;
        request.token = UserInfo.AccessToken;
        request.friendId = friendId;

        string data = JsonMapper.ToJson(request);
        string action = BattleURL + string.Format("/ThemBanBe");
        SendRequest(action, data, waitFunc, true);
    }

    public IEnumerator WaitForThemBanBe(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.MOI_KET_BAN;
        yield return www;

        if (www.error == null)
        {
            string json = aes.Decrypt(www.text);
            HTTPGetUserInfoResponse response = JsonMapper.ToObject<HTTPGetUserInfoResponse>(json);

            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    // The invitation reply updates the account data before the confirmation popup
                    // appears.
                    UserInfo.UpdateData(response);

                    MessagePopup.Create(Localization.instance.Get("MoiBanBeSuccess"));

                    BanBeForm form = GameMg.FormDictionary[FormName.BanBeForm] as BanBeForm;
                    // The friend list is redrawn only while BanBeForm is the active form.
                    if(form != null && GameMg.ActiveForm == FormName.BanBeForm)
                    {
                        form.RefreshList();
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
    /// Answers an invitation: friendId, MailId and the Accepted flag go to XacNhanBanBe in a
    /// request type with capitalised field names.
    /// </summary>
    public void XacNhanBanBe(OnRequest waitFunc, int friendId, int mailId, bool accepted)
    {
        HTTPConfirmFriendRequest request = new HTTPConfirmFriendRequest();
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;
        request.FriendId = friendId;
        request.Accepted = accepted;
        request.MailId = mailId; 

        string data = JsonMapper.ToJson(request);
        string action = BattleURL + string.Format("/XacNhanBanBe");
        SendRequest(action, data, waitFunc, true);
    }

    public IEnumerator WaitForXacNhanBanBe(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.XAC_NHAN_KET_BAN;
        yield return www;

        if (www.error == null)
        {
            string json = aes.Decrypt(www.text);
            HTTPGetUserInfoResponse response = JsonMapper.ToObject<HTTPGetUserInfoResponse>(json);

            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    // Either answer merges the returned account data, which both BanBeForm and
                    // MailForm may then show.
                    UserInfo.UpdateData(response);

                    MessagePopup.Create(Localization.instance.Get("XacNhanKetBanSuccess"));
                    BanBeForm form = GameMg.FormDictionary[FormName.BanBeForm] as BanBeForm;
                    if (form != null && GameMg.ActiveForm == FormName.BanBeForm)
                    {
                        form.RefreshList();
                    }

                    // MailForm is also refreshed, but only when it is the active form; the two
                    // checks are separate, so at most one of the two refreshes runs.
                    MailForm mailForm = GameMg.FormDictionary[FormName.MailForm] as MailForm;
                    if (mailForm != null && GameMg.ActiveForm == FormName.MailForm)
                    {
                        mailForm.SyncWithNetworkData(true);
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
    /// Posts friendId to XoaLoiMoiKetBan, which has a different name from this method.
    /// </summary>
    public void XoaLoiMoiKetGiaoBanBe(OnRequest waitFunc, int friendId)
    {
        HTTPBanBeRequest request = new HTTPBanBeRequest();
        request.aid = UserInfo.AID;
        request.token = UserInfo.AccessToken;
        request.friendId = friendId;

        string data = JsonMapper.ToJson(request);
        string action = BattleURL + string.Format("/XoaLoiMoiKetBan");
        SendRequest(action, data, waitFunc, true);
    }

    public IEnumerator WaitForXoaLoiMoiKetGiaoBanBe(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.XOA_LOI_MOI_KET_BAN;
        yield return www;

        if (www.error == null)
        {
            string json = aes.Decrypt(www.text);
            HTTPGetUserInfoResponse response = JsonMapper.ToObject<HTTPGetUserInfoResponse>(json);

            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    // As in the other friend handlers, the data is merged before the popup appears
                    // and before the on-screen friend list is redrawn.
                    UserInfo.UpdateData(response);

                    MessagePopup.Create(Localization.instance.Get("XoaMoiKetGiaoSuccess"));
                    BanBeForm form = GameMg.FormDictionary[FormName.BanBeForm] as BanBeForm;
                    if (form != null && GameMg.ActiveForm == FormName.BanBeForm)
                    {
                        form.RefreshList();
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
    /// Fetches the Huyết Chiến state; the same id-and-token request, with its AId field, also
    /// serves the start, reward and ranking calls.
    /// </summary>
    public void GetHuyetChienInfo(OnRequest waitFunc)
    {
        HTTPHuyetChienRequest request = new HTTPHuyetChienRequest();
        request.AId = UserInfo.AID;
        request.Token = UserInfo.AccessToken;
        string data = JsonMapper.ToJson(request);
        string action = BattleURL + "/GetHuyetChienInfo";
        SendRequest(action, data, waitFunc, true);
    }

    public IEnumerator WaitForGetHuyetChienInfo(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.GET_HUYET_CHIEN_INFO;
        yield return www;

        if (www.error == null)
        {
            string json = aes.Decrypt(www.text);
            HTTPGetHuyetChienInfoResponse response = JsonMapper.ToObject<HTTPGetHuyetChienInfoResponse>(json);

            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    // getHuyetChienInfoResponse is the Huyết Chiến state shared by this file;
                    // every later handler overwrites it. Only this handler sets getHuyetChienInfo
                    // to true.
                    getHuyetChienInfoResponse = response;
                    getHuyetChienInfo = true;
                    // A plain fetch never switches forms: LuyenCongForm is redrawn only if it is
                    // already on screen.
                    if (GameMg.ActiveForm == FormName.LuyenCongForm)
                    {
                        LuyenCongForm form = GameMg.FormDictionary[FormName.LuyenCongForm] as LuyenCongForm;
                        if (form != null)
                        {
                            form.UpdateHuyetChienPage(response);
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

    public void StartHuyetChien(OnRequest waitFunc)
    {
        HTTPHuyetChienRequest request = new HTTPHuyetChienRequest();
        request.AId = UserInfo.AID;
        request.Token = UserInfo.AccessToken;
        string data = JsonMapper.ToJson(request);
        string action = BattleURL + "/StartHuyetChien";
        SendRequest(action, data, waitFunc, true);
    }

    /// <summary>
    /// Handles the start reply. The returned state replaces the stored one, and success always ends
    /// on the Huyết Chiến page.
    /// </summary>
    public IEnumerator WaitForStartHuyetChien(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.START_HUYET_CHIEN;
        yield return www;

        if (www.error == null)
        {
            string json = aes.Decrypt(www.text);
            HTTPGetHuyetChienInfoResponse response = JsonMapper.ToObject<HTTPGetHuyetChienInfoResponse>(json);

            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    getHuyetChienInfoResponse = response;
                    // The form switch runs first, then the page is chosen, then the new state is
                    // drawn; ForceActiveForm calls OnActive during the switch, before the page
                    // change.
                    if (GameMg.ActiveForm != FormName.LuyenCongForm)
                    {
                        GameMg.ActiveForm = FormName.LuyenCongForm;
                    }
                    
                    LuyenCongForm form = GameMg.FormDictionary[FormName.LuyenCongForm] as LuyenCongForm;
                    if (form != null)
                    {
                        form.GoToHuyetChienPage();
                        form.UpdateHuyetChienPage(response);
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
    /// m_danhNhanhHuyetChien is sent as DanhNhanh and is read again in WaitForDauHuyetChien to
    /// choose how the reply is shown, so both must see the same value.
    /// </summary>
    public void DauHuyetChien(OnRequest waitFunc, int opponentClass)
    {
        HTTPDauHuyetChienRequest request = new HTTPDauHuyetChienRequest();
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;
        request.DanhNhanh = m_danhNhanhHuyetChien;
        request.OpponentClass = opponentClass;
        string data = JsonMapper.ToJson(request);
        string action = BattleURL + "/DauHuyetChien";
        SendRequest(action, data, waitFunc, true);
    }

    /// <summary>
    /// Handles a fight reply, which carries the new Huyết Chiến state plus one or more battle
    /// replays.
    /// </summary>
    public IEnumerator WaitForDauHuyetChien(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.DAU_HUYET_CHIEN;
        yield return www;

        if (www.error == null)
        {
            string json = aes.Decrypt(www.text);
            HTTPDauHuyetChienResponse response = JsonMapper.ToObject<HTTPDauHuyetChienResponse>(json);

            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    // The nested state goes into the shared field, and the full fight reply is
                    // kept as well.
                    getHuyetChienInfoResponse = response.HuyetChienInfo;
                    dauHuyetChienResponse = response;
                    // On the quick path no replay is played here: the account update is merged,
                    // and the winner of the last battle chooses the screen.
                    if (m_danhNhanhHuyetChien > 0)
                    {
                        if (response.UpdateUserInfo != null)
                        {
                            Instance.UserInfo.UpdateData(response.UpdateUserInfo);
                        }

                        // Count − 1 picks the final battle: with 3 replays this is index 2.
                        int lastBattleIndex = response.BattleReplay.Count - 1;
                        // A DoiThang of 0 returns to the Huyết Chiến page with the state just
                        // stored; any other value opens BattleForm through DanhNhanhHuyetChien.
                        if (response.BattleReplay[lastBattleIndex].DoiThang == 0)
                        {
                            GameMg.ActiveForm = FormName.LuyenCongForm;
                            LuyenCongForm form = GameMg.FormDictionary[FormName.LuyenCongForm] as LuyenCongForm;
                            if (form != null)
                            {
                                form.GoToHuyetChienPage();
                                form.UpdateHuyetChienPage(Instance.GetHuyetChienInfoResponse);
                            }
                        }
                        else
                        {
                            GameMg.ActiveForm = FormName.BattleForm;
                            BattleForm form = GameMg.FormDictionary[FormName.BattleForm] as BattleForm;
                            form.DanhNhanhHuyetChien();
                        }
                    }
                    else
                    {
                        // On the normal path the environment is set before the switch, and only
                        // the first replay, BattleReplay[0], is played.
                        BattleForm form = GameMg.FormDictionary[FormName.BattleForm] as BattleForm;
                        form.environment = BattleForm.EnvironmentBattle.HuyetChien;
                        GameMg.ActiveForm = FormName.BattleForm;
                        form.PlayGame(response.BattleReplay[0], false);
                    }

                    OnRequestSuccess(request_code);
                }
                else if (response.ErrorCode == HTTP_ERROR_CODE.INVALID_INFO)
                {
                    // INVALID_INFO is handled as a partial success: the server's message is shown,
                    // the state that came with it is stored and drawn, and success is reported.
                    MessagePopup.Create(response.ErrorMsg);
                    getHuyetChienInfoResponse = response.HuyetChienInfo;
                    if (GameMg.ActiveForm != FormName.LuyenCongForm)
                    {
                        GameMg.ActiveForm = FormName.LuyenCongForm;
                    }

                    LuyenCongForm form = GameMg.FormDictionary[FormName.LuyenCongForm] as LuyenCongForm;
                    if (form != null)
                    {
                        form.GoToHuyetChienPage();
                        form.UpdateHuyetChienPage(getHuyetChienInfoResponse);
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
    /// Sends the chosen ChiSoCoBan value to the HuyetChienTangThuocTinh endpoint.
    /// </summary>
    public void TangThuocTinhHuyetChien(OnRequest waitFunc, ChiSoCoBan chiSo)
    {
        HTTPHuyetChienTangThuocTinhRequest request = new HTTPHuyetChienTangThuocTinhRequest();
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;
        request.ChiSo = chiSo;
        string data = JsonMapper.ToJson(request);
        string action = BattleURL + "/HuyetChienTangThuocTinh";
        SendRequest(action, data, waitFunc, true);
    }

    /// <summary>
    /// Handles the reply; OK and INVALID_INFO both end on the Huyết Chiến page with the returned
    /// state drawn.
    /// </summary>
    public IEnumerator WaitForTangThuocTinhHuyetChien(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.HUYET_CHIEN_TANG_THUOC_TINH;
        yield return www;

        if (www.error == null)
        {
            string json = aes.Decrypt(www.text);
            HTTPGetHuyetChienInfoResponse response = JsonMapper.ToObject<HTTPGetHuyetChienInfoResponse>(json);

            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    getHuyetChienInfoResponse = response;
                    if (GameMg.ActiveForm != FormName.LuyenCongForm)
                    {
                        GameMg.ActiveForm = FormName.LuyenCongForm;
                    }
                    
                    LuyenCongForm form = GameMg.FormDictionary[FormName.LuyenCongForm] as LuyenCongForm;
                    if (form != null)
                    {
                        form.GoToHuyetChienPage();
                        form.UpdateHuyetChienPage(response);
                    }

                    OnRequestSuccess(request_code);
                }
                else if (response.ErrorCode == HTTP_ERROR_CODE.INVALID_INFO)
                {
                    MessagePopup.Create(response.ErrorMsg);
                    // The code is set to OK before the object is stored, so the shared state
                    // carries OK here, as it does after a normal reply.
                    response.ErrorCode = HTTP_ERROR_CODE.OK;
                    getHuyetChienInfoResponse = response;

                    if (GameMg.ActiveForm != FormName.LuyenCongForm)
                    {
                        GameMg.ActiveForm = FormName.LuyenCongForm;
                    }

                    LuyenCongForm form = GameMg.FormDictionary[FormName.LuyenCongForm] as LuyenCongForm;
                    if (form != null)
                    {
                        form.GoToHuyetChienPage();
                        form.UpdateHuyetChienPage(getHuyetChienInfoResponse);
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

    public void NhanThuongHuyetChien(OnRequest waitFunc)
    {
        HTTPHuyetChienRequest request = new HTTPHuyetChienRequest();
        request.AId = UserInfo.AID;
        request.Token = UserInfo.AccessToken;
        string data = JsonMapper.ToJson(request);
        string action = BattleURL + "/NhanThuongHuyetChien";
        SendRequest(action, data, waitFunc, true);
    }

    /// <summary>
    /// Handles the reward claim: the returned state is stored, the account update is merged when
    /// present, and the rewards are shown.
    /// </summary>
    public IEnumerator WaitForNhanThuongHuyetChien(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.NHAN_THUONG_HUYET_CHIEN;
        yield return www;

        if (www.error == null)
        {
            string json = aes.Decrypt(www.text);
            HTTPNhanThuongHuyetChienResponse response = JsonMapper.ToObject<HTTPNhanThuongHuyetChienResponse>(json);

            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    // The nested HuyetChienInfo becomes the stored state; it also holds the
                    // PhanThuong list shown below.
                    getHuyetChienInfoResponse = response.HuyetChienInfo;
                    if (response.UpdateUserInfo != null)
                    {
                        UserInfo.UpdateData(response.UpdateUserInfo);
                    }
                    // The reward popup appears only when the list has at least one entry; the page
                    // is redrawn either way.
                    if (response.HuyetChienInfo.PhanThuong != null && response.HuyetChienInfo.PhanThuong.PhanThuongList.Count > 0)
                    {
                        DanhSachPhanThuongPopup.Create(
                            Localization.instance.Get("HuyetChienNhanThuongPopup"),
                            Localization.instance.Get("HuyetChienNhanThuongPopupDesc"),
                            response.HuyetChienInfo.PhanThuong);
                    }


                    if (GameMg.ActiveForm != FormName.LuyenCongForm)
                    {
                        GameMg.ActiveForm = FormName.LuyenCongForm;
                    }
                    
                    LuyenCongForm form = GameMg.FormDictionary[FormName.LuyenCongForm] as LuyenCongForm;
                    if (form != null)
                    {
                        form.GoToHuyetChienPage();
                        form.UpdateHuyetChienPage(getHuyetChienInfoResponse);
                    }

                    OnRequestSuccess(request_code);
                }
                else if (response.ErrorCode == HTTP_ERROR_CODE.INVALID_INFO)
                {
                    // On INVALID_INFO the rewards are neither merged nor shown; only the message
                    // and the returned state are.
                    MessagePopup.Create(response.ErrorMsg);
                    getHuyetChienInfoResponse = response.HuyetChienInfo;

                    if (GameMg.ActiveForm != FormName.LuyenCongForm)
                    {
                        GameMg.ActiveForm = FormName.LuyenCongForm;
                    }
                    
                    LuyenCongForm form = GameMg.FormDictionary[FormName.LuyenCongForm] as LuyenCongForm;
                    if (form != null)
                    {
                        form.GoToHuyetChienPage();
                        form.UpdateHuyetChienPage(getHuyetChienInfoResponse);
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

    public void GetTopHuyetChien(OnRequest waitFunc)
    {
        HTTPHuyetChienRequest request = new HTTPHuyetChienRequest();
        request.AId = UserInfo.AID;
        request.Token = UserInfo.AccessToken;
        string data = JsonMapper.ToJson(request);
        string action = BattleURL + "/GetTopHuyetChien";
        SendRequest(action, data, waitFunc, true);
    }

    /// <summary>
    /// Handles the ranking reply, which is kept in topHuyetChienResponse and shown as a popup.
    /// </summary>
    public IEnumerator WaitForGetTopHuyetChien(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.TOP_HUYET_CHIEN;
        yield return www;

        if (www.error == null)
        {
            string json = aes.Decrypt(www.text);
            HTTPTopHuyetChienResponse response = JsonMapper.ToObject<HTTPTopHuyetChienResponse>(json);

            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    topHuyetChienResponse = response;

                    // The popup also takes NumWarrior from the stored state's profile, so that
                    // state has to have been loaded by an earlier Huyết Chiến reply.
                    TopHuyetChienPopup.Create(response, GetHuyetChienInfoResponse.Profile.NumWarrior);

                    // The page is redrawn from the stored state, because this reply carries only
                    // the ranking.
                    if (GameMg.ActiveForm != FormName.LuyenCongForm)
                    {
                        GameMg.ActiveForm = FormName.LuyenCongForm;
                    }

                    LuyenCongForm form = GameMg.FormDictionary[FormName.LuyenCongForm] as LuyenCongForm;
                    if (form != null)
                    {
                        form.GoToHuyetChienPage();
                        form.UpdateHuyetChienPage(getHuyetChienInfoResponse);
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
    /// Uses the same GetDongNhanInfo endpoint as GetDongNhanInfo, but sends an HTTPNienThuRequest
    /// body; its handler starts auto mode instead of drawing the page.
    /// </summary>
    public void GetDongNhanInfoAuto(OnRequest waitFunc)
    {
        HTTPNienThuRequest request = new HTTPNienThuRequest();
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;

        string data = JsonMapper.ToJson(request);
        string action = BattleURL + "/GetDongNhanInfo";
        SendRequest(action, data, waitFunc, true);
    }

    public IEnumerator WaitForGetDongNhanInfoAuto(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.GET_DONG_NHAN_INFO;
        yield return www;

        if (www.error == null)
        {
            string json = aes.Decrypt(www.text);
            HTTPDongNhanResponse response = JsonMapper.ToObject<HTTPDongNhanResponse>(json);

            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    // The state and the server time are stored before auto mode starts.
                    dongNhanResponse = response;
                    getDongNhanInfo = true;
                    UserInfo.SetServerTime(dongNhanResponse.ServerTime);
                    AutoDongNhanPopup.StartAuto();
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
    /// respawnInfo and gotId are sent unchanged as RespawnInfo and GotHitId.
    /// </summary>
    public void DanhDongNhan(OnRequest waitFunc, HTTPDanhDongNhanRequest.RespawnEnum respawnInfo, int gotId)
    {
        HTTPDanhDongNhanRequest request = new HTTPDanhDongNhanRequest();
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;
        request.RespawnInfo = respawnInfo;
        request.GotHitId = gotId;

        string data = JsonMapper.ToJson(request);
        string action = BattleURL + "/DanhDongNhan";
        SendRequest(action, data, waitFunc, true);
    }
    
    /// <summary>
    /// Handles a Đồng Nhân attack. If a replay came back it is played; otherwise auto mode is
    /// closed and the page shows the new state.
    /// </summary>
    public IEnumerator WaitForDanhDongNhan(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.DANH_DONG_NHAN;
        yield return www;

        if (www.error == null)
        {
            string json = aes.Decrypt(www.text);
            HTTPDanhDongNhanResponse response = JsonMapper.ToObject<HTTPDanhDongNhanResponse>(json);

            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    danhDongNhanResponse = response;

                    // The nested state replaces the stored one even when it is null; the server
                    // time is updated only when that state is present.
                    dongNhanResponse = response.DongNhanResponse;

                    if (dongNhanResponse != null)
                    {
                        UserInfo.SetServerTime(dongNhanResponse.ServerTime);
                    }

                    // Rewards carry their own account update, which is merged only when a reward
                    // object came back.
                    if(response.PhanThuong != null)
                    {
                        UserInfo.UpdateData(response.PhanThuong.UpdateUserInfo);
                    }

                    getDongNhanInfo = true;
                    // A replay means a fight to play, under the DongNhan environment; here the
                    // form switch comes before the environment is set.
                    if (response.BattleReplay != null)
                    {
                        GameMg.ActiveForm = FormName.BattleForm;
                        BattleForm form = GameMg.FormDictionary[FormName.BattleForm] as BattleForm;
                        form.environment = BattleForm.EnvironmentBattle.DongNhan;
                        form.PlayGame(response.BattleReplay, false);
                    }
                    else
                    {
                        // Without a replay, an open auto popup is released first, and the page
                        // then shows the stored state.
                        if (AutoDongNhanPopup.instance != null)
                        {
                            AutoDongNhanPopup.Release();
                        }

                        if (GameMg.ActiveForm != FormName.LuyenCongForm)
                        {
                            GameMg.ActiveForm = FormName.LuyenCongForm;
                        }

                        LuyenCongForm form = GameMg.FormDictionary[FormName.LuyenCongForm] as LuyenCongForm;
                        if (form != null)
                        {
                            form.UpdateDongNhanPage(dongNhanResponse);
                        }

                        // The previous top-10 popup opens only when that list exists and has
                        // entries.
                        if (response.DongNhanResponse != null &&
                            response.DongNhanResponse.lastTop10 != null &&
                            response.DongNhanResponse.lastTop10.Count > 0)
                        {
                            DongNhanTopPopup.Create(response.DongNhanResponse.lastTop10);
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

    public void GetDongNhanInfo(OnRequest waitFunc)
    {
        HTTPDongNhanRequest request = new HTTPDongNhanRequest();
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;

        string data = JsonMapper.ToJson(request);
        string action = BattleURL + "/GetDongNhanInfo";
        SendRequest(action, data, waitFunc, true);
    }

    /// <summary>
    /// Handles the info reply for the page, in contrast to the auto variant above.
    /// </summary>
    public IEnumerator WaitForGetDongNhanInfo(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.GET_DONG_NHAN_INFO;
        yield return www;

        if (www.error == null)
        {
            string json = aes.Decrypt(www.text);
            HTTPDongNhanResponse response = JsonMapper.ToObject<HTTPDongNhanResponse>(json);

            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    dongNhanResponse = response;
                    getDongNhanInfo = true;
                    UserInfo.SetServerTime(dongNhanResponse.ServerTime);
                    // The page is drawn only when LuyenCongForm is already active; here the state
                    // is updated before the page is switched to, the reverse of the Huyết Chiến
                    // order.
                    if (GameMg.ActiveForm == FormName.LuyenCongForm)
                    {
                        LuyenCongForm form = GameMg.FormDictionary[FormName.LuyenCongForm] as LuyenCongForm;
                        if (form != null)
                        {
                            form.UpdateDongNhanPage(response);
                            form.GoToDongNhanPage();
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
    /// Builds the same request as DanhDongNhan, adds the ENienThuType to attack, and posts it to
    /// DanhNienThu.
    /// </summary>
    public void DanhNienThu(OnRequest waitFunc, HTTPDanhNienThuRequest.RespawnEnum respawnInfo, int gotId, ENienThuType nienThuType)
    {
        HTTPDanhNienThuRequest request = new HTTPDanhNienThuRequest();
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;
        request.RespawnInfo = respawnInfo;
        request.GotHitId = gotId;
        request.NienThuType = nienThuType;

        string data = JsonMapper.ToJson(request);
        string action = BattleURL + "/DanhNienThu";
        SendRequest(action, data, waitFunc, true);
    }
}
