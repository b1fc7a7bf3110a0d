/*
 * Client side of a set of lobby-server calls, each made of a sender and a waiting coroutine. Each
 * sender fills a request object with UserInfo.AID and UserInfo.AccessToken, turns it into JSON
 * with LitJson, appends an endpoint path to LobbyURL and passes the text to SendRequest with the
 * caller's waitFunc. Each WaitFor coroutine yields on the WWW, decrypts the body with the shared
 * aes instance and parses it into a typed response. It then takes one of four paths: network
 * failure, unreadable result, server error code, or OK. On OK, most handlers merge the returned
 * data into UserInfo before they refresh a form or open a popup, so the UI reads state that is
 * already updated. UpgradeTrangBi and WaitForUpgradeTrangBi also share the upgradeTrangBiRequest
 * field, so the handler reads whichever upgrade request was sent last.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using LitJson;

public partial class HTTP : MonoBehaviour
{

    #region Form
    #region Touch Quest

    #region Ngu Nhac Vuot Ai

    /// <summary>
    /// Waits for the NGU_NHAC_VUOT_AI reply and follows the shared four-way outcome pattern. On OK
    /// it merges DSPT.UpdateUserInfo into UserInfo before handing the full response to
    /// LuyenCongForm.NguNhacVuotAi, so the form sees currencies and items that are already updated.
    /// </summary>
    public IEnumerator WaitForNguNhacVuotAi(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.NGU_NHAC_VUOT_AI;

        yield return www;

        // A null error means the transfer itself succeeded. Any other value skips decryption and
        // parsing entirely and ends in OnRequestFailByNetwork at the bottom.
        if (www.error == null)
        {
            string result_str = www.text;

            // The response body arrives encrypted and must be decrypted with the same aes instance
            // before LitJson can read it.
            string json = aes.Decrypt(result_str);

            // The reply is mapped onto a fixed response type. A null result is routed to
            // OnRequestFailByCantReadResult instead of being treated as a server error.
            HTTPVuotNguNhacResponse response = JsonMapper.ToObject<HTTPVuotNguNhacResponse>(json);

            if (response != null)
            {
                /* Response ok */
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    // Both DSPT and its nested UpdateUserInfo are checked, because a reply may
                    // carry neither. UserInfo is left untouched when either is missing, but the
                    // form is still updated.
                    if (response.DSPT != null && response.DSPT.UpdateUserInfo != null)
                    {
                        UserInfo.UpdateData(response.DSPT.UpdateUserInfo);
                    }

                    // The as cast together with the null check below skips the form update when
                    // the stored entry is null or is not a LuyenCongForm, while success is still
                    // reported.
                    LuyenCongForm lcForm = GameMg.FormDictionary[FormName.LuyenCongForm] as LuyenCongForm;

                    if (lcForm != null)
                    {
                        lcForm.NguNhacVuotAi(response);
                    }

                    // Success is reported only after UserInfo and the form have both been updated.
                    OnRequestSuccess(request_code);
                }
                else /* Response error - Failed */
                {
                    // The server's own code and message are passed on unchanged for the failure
                    // handler to present.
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

    #region Ngu Nhac Info

    /// <summary>
    /// Sends only the account id and token, since the body needs no other data, to the
    /// NguNhacGetInfo endpoint.
    /// </summary>
    public void RequestNguNhacInfo(OnRequest waitFunc)
    {
        HTTPGetNguNhacInfoRequest request = new HTTPGetNguNhacInfoRequest();
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;

        // The request is serialized before the URL is built; the JSON string is what SendRequest
        // sends.
        string request_str = JsonMapper.ToJson(request);

        string url = LobbyURL + "/NguNhacGetInfo";

        SendRequest(url, request_str, waitFunc, true);
    }

    /// <summary>
    /// Unlike most handlers here, this one does not write to UserInfo. It only passes the parsed
    /// reply to LuyenCongForm.NguNhacUpdateInfo, and reports under NGU_NHAC_GET_INFO.
    /// </summary>
    public IEnumerator WaitForNguNhacInfo(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.NGU_NHAC_GET_INFO;

        yield return www;

        if (www.error == null)
        {
            string result_str = www.text;

            string json = aes.Decrypt(result_str);

            HTTPGetNguNhacInfoResponse response = JsonMapper.ToObject<HTTPGetNguNhacInfoResponse>(json);

            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    // Same guarded lookup as in WaitForNguNhacVuotAi: when no LuyenCongForm is
                    // stored, the info is dropped but the request still counts as successful.
                    LuyenCongForm lcForm = GameMg.FormDictionary[FormName.LuyenCongForm] as LuyenCongForm;

                    if (lcForm != null)
                    {
                        lcForm.NguNhacUpdateInfo(response);
                    }

                    OnRequestSuccess(request_code);
                }
                else /* Response error - Failed */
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

    #region Mua Luot Ngu Nhac

    /// <summary>
    /// Reuses HTTPGetNguNhacInfoRequest because this call also carries only Aid and Token. The sole
    /// difference from RequestNguNhacInfo is the NguNhacMuaLuot path.
    /// </summary>
    public void RequestNguNhacMuaLuot(OnRequest waitFunc)
    {
        HTTPGetNguNhacInfoRequest request = new HTTPGetNguNhacInfoRequest();
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;

        string request_str = JsonMapper.ToJson(request);

        string url = LobbyURL + "/NguNhacMuaLuot";

        SendRequest(url, request_str, waitFunc, true);
    }

    /// <summary>
    /// On OK it merges the top-level UpdateUserInfo (not a nested DSPT, unlike
    /// WaitForNguNhacVuotAi), then passes the HTTPNguNhacMuaLuotResponse to the same
    /// NguNhacUpdateInfo method that the info reply uses.
    /// </summary>
    public IEnumerator WaitForNguNhacMuaLuot(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.NGU_NHAC_MUA_LUOT;

        yield return www;

        if (www.error == null)
        {
            string result_str = www.text;

            string json = aes.Decrypt(result_str);

            HTTPNguNhacMuaLuotResponse response = JsonMapper.ToObject<HTTPNguNhacMuaLuotResponse>(json);

            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    // Skipped when the reply carries no user update. The form is refreshed either
                    // way.
                    if (response.UpdateUserInfo != null)
                    {
                        UserInfo.UpdateData(response.UpdateUserInfo);
                    }

                    LuyenCongForm lcForm = GameMg.FormDictionary[FormName.LuyenCongForm] as LuyenCongForm;

                    if (lcForm != null)
                    {
                        lcForm.NguNhacUpdateInfo(response);
                    }

                    OnRequestSuccess(request_code);
                }
                else /* Response error - Failed */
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

    #region Upgrade Equipment

    /// <summary>
    /// Builds the upgrade request for one equipment ID and also keeps it in upgradeTrangBiRequest.
    /// WaitForUpgradeTrangBi reads TrangBiId from that field, so a second call made before the
    /// first reply arrives replaces the ID the handler will use.
    /// </summary>
    public void UpgradeTrangBi(OnRequest waitFunc, int trangBiID)
    {
        HTTPUpGradeTrangBiRequest request = new HTTPUpGradeTrangBiRequest();
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;
        request.TrangBiId = trangBiID;

        // Must be stored before SendRequest so the field is in place by the time the reply is
        // handled.
        this.upgradeTrangBiRequest = request;

        string request_str = JsonMapper.ToJson(request);

        string url = LobbyURL + "/UpgradeTrangBi";

        SendRequest(url, request_str, waitFunc, true);
    }

    /// <summary>
    /// Compares the target item before and after the merge so it can show the enhancement panel. It
    /// then resyncs whichever equipment form is active.
    /// </summary>
    public IEnumerator WaitForUpgradeTrangBi(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.UPGRADE_TRANG_BI;

        yield return www;

        if (www.error == null)
        {
            string result_str = www.text;

            string json = aes.Decrypt(result_str);

            HTTPGetUserInfoResponse response = JsonMapper.ToObject<HTTPGetUserInfoResponse>(json);

            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    /* Response ok */

                    /* Show cuong hoa panel */
                    this.equipTrangBiResponse = response;

                    // Defaults of 0 and an empty name stay in place when the item cannot be found,
                    // which later keeps the panel from showing.
                    int target_id          = this.upgradeTrangBiRequest.TrangBiId;
                    int old_level          = 0;
                    int new_level          = 0;
                    string code_name       = string.Empty;
                    int enhance_level      = 0;
                    int hoang_kim          = 0;
                    int chiSoThoiTrang = 0;

                    // IDs of 0 or below skip both lookups. Level, Name, EnhanceLevel, CapHoangKim
                    // and ChiSoThoiTrang are all taken from the pre-merge entry.
                    if (target_id > 0)
                    {
                        // The snapshot has to be read before UpdateData, because the merge is
                        // where the new level comes from.
                        HTTPGetUserInfoResponse.trangbi tb = UserInfo.Data.TrangBi.Find(e => e.ID == target_id);

                        if (tb != null)
                        {
                            old_level     = tb.Level;
                            code_name     = tb.Name;
                            enhance_level = tb.EnhanceLevel;
                            hoang_kim     = tb.CapHoangKim;
                            chiSoThoiTrang = tb.ChiSoThoiTrang;
                        }
                    }

                    // From here on, UserInfo.Data.TrangBi reflects the server's post-upgrade
                    // state.
                    UserInfo.UpdateData(response);

                    if (target_id > 0)
                    {
                        // The same item is looked up again by ID, and only its new Level is read.
                        // The other shown values stay as they were before the upgrade.
                        HTTPGetUserInfoResponse.trangbi tb = UserInfo.Data.TrangBi.Find(e => e.ID == target_id);

                        if (tb != null)
                        {
                            new_level = tb.Level;
                        }
                    }

                    // Example: name "X", old_level 5, new_level 6 opens the panel. If the item was
                    // missing before or after the merge, old_level or new_level stays 0 and no
                    // panel appears.
                    if (code_name.Length > 0 && old_level > 0 && new_level > 0)
                    {
                        // OnCuongHoaSuccess is called before SetCuongHoaUI fills the panel with
                        // the name, the two levels, the enhance level, the hoang kim tier and the
                        // fashion stat.
                        TrangBiPopup.instance.OnCuongHoaSuccess();

                        TrangBiPopup.instance.SetCuongHoaUI(true, code_name, old_level, new_level, enhance_level, hoang_kim, chiSoThoiTrang);
                    }

                    // Only the form that is currently active, DanTranForm or TrangBiForm, is told
                    // to resync. Any other active form is left as it was.
                    if (GameMg.ActiveForm == FormName.DanTranForm)
                    {
                        DanTranForm form = (DanTranForm)GameMg.FormDictionary[FormName.DanTranForm];

                        form.SyncWithNetworkData();
                    }
                    else if (GameMg.ActiveForm == FormName.TrangBiForm)
                    {
                        TrangBiForm form = (TrangBiForm)GameMg.FormDictionary[FormName.TrangBiForm];

                        form.SyncWithNetworkData();
                    }

                    OnRequestSuccess(request_code);
                }
                else /* Response error - Failed */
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

    #region Nang Cap Hoang Kim

    /// <summary>
    /// The caller builds the request. Only Aid and Token are overwritten here, and every other
    /// field is sent as the caller set it.
    /// </summary>
    public void HoangKimTrangBi(HTTPHoangKimTrangBiRequest request, OnRequest waitFunc)
    {
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;

        string request_str = JsonMapper.ToJson(request);

        string url = LobbyURL + "/HoangKimTrangBi";

        SendRequest(url, request_str, waitFunc, true);
    }

    /// <summary>
    /// Reports its outcome under UPGRADE_TRANG_BI, the same code that WaitForUpgradeTrangBi uses.
    /// On OK it merges the user data, shows a fixed message and sets the active form to HomeForm.
    /// </summary>
    public IEnumerator WaitForHoangKimTrangBi(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.UPGRADE_TRANG_BI;

        yield return www;

        if (www.error == null)
        {
            string result_str = www.text;

            string json = aes.Decrypt(result_str);

            HTTPGetUserInfoResponse response = JsonMapper.ToObject<HTTPGetUserInfoResponse>(json);

            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    /* Response ok */
                    UserInfo.UpdateData(response);

                    /* Show text */
                    MessagePopup.Create("Nâng cấp hoàng kim thành công");

                    // The form switch comes after the message popup is created and before success
                    // is reported.
                    GameMg.ActiveForm = FormName.HomeForm;

                    OnRequestSuccess(request_code);
                }
                else /* Response error - Failed */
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

    #region Nang Cap Hoang Kim Nhan Vat

    /// <summary>
    /// Same as HoangKimTrangBi but for characters: the caller fills the request, and only Aid and
    /// Token are stamped here.
    /// </summary>
    public void RequestHoangKimNhanVat(HTTPHoangKimNhanVatRequest request, OnRequest waitFunc)
    {
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;

        string request_str = JsonMapper.ToJson(request);

        string url = LobbyURL + "/HoangKimNhanVat";

        SendRequest(url, request_str, waitFunc, true);
    }

    /// <summary>
    /// On OK it merges user data, shows a fixed message and resyncs HoangKimNhanVatForm with
    /// SyncWithNetworkData(true). Unlike the equipment variant, it does not change the active form.
    /// </summary>
    public IEnumerator WaitForHoangKimNhanVat(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.HOANG_KIM_NHAN_VAT;

        yield return www;

        if (www.error == null)
        {
            string result_str = www.text;

            string json = aes.Decrypt(result_str);

            HTTPGetUserInfoResponse response = JsonMapper.ToObject<HTTPGetUserInfoResponse>(json);

            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    /* Response ok */
                    UserInfo.UpdateData(response);

                    /* Show text */
                    MessagePopup.Create("Nâng cấp hoàng kim đệ tử thành công");

                    // The form is read from FormDictionary whichever form is active, so the
                    // dictionary entry is expected to exist.
                    HoangKimNhanVatForm form = (HoangKimNhanVatForm)GameMg.FormDictionary[FormName.HoangKimNhanVatForm];

                    form.SyncWithNetworkData(true);

                    OnRequestSuccess(request_code);
                }
                else /* Response error - Failed */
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

    #region Select Start Nhan Vat

    /// <summary>
    /// Sends the chosen character's code string as NhanVatCode.
    /// </summary>
    public void SelectStartNhanVat(OnRequest waitFunc, string codeName)
    {
        HTTPSelectStartNVRequest request = new HTTPSelectStartNVRequest();
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;
        request.NhanVatCode = codeName;

        string request_str = JsonMapper.ToJson(request);

        string url = LobbyURL + "/SelectStartNhanVat";

        SendRequest(url, request_str, waitFunc, true);
    }

    /// <summary>
    /// The user data is merged before BeginCutsceneForm.OnSelectCharacterComplete runs, so the
    /// cutscene continues with the newly selected character already in UserInfo.
    /// </summary>
    public IEnumerator WaitForSelectStartNhanVat(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.SELECT_START_NHAN_VAT;

        yield return www;

        if (www.error == null)
        {
            string result_str = www.text;

            string json = aes.Decrypt(result_str);

            HTTPGetUserInfoResponse response = JsonMapper.ToObject<HTTPGetUserInfoResponse>(json);

            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    /* Response ok */
                    UserInfo.UpdateData(response);

                    /* Play Intro Animation */
                    BeginCutsceneForm form = (BeginCutsceneForm)GameMg.FormDictionary[FormName.BeginCutsceneForm];
                    form.OnSelectCharacterComplete();

                    OnRequestSuccess(request_code);
                }
                else /* Response error - Failed */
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

    #region Lay Nhan Vat

    /// <summary>
    /// Forwards the free-draw flag and the Loai value unchanged. The server decides what is drawn.
    /// </summary>
    public void LayNhanVat(OnRequest waitFunc, bool isFree, int loai)
    {
        HTTPLayNhanVatRequest request = new HTTPLayNhanVatRequest();
        request.Aid   = UserInfo.AID;
        request.Token = UserInfo.AccessToken;
        request.Free  = isFree;
        request.Loai  = loai;

        string request_str = JsonMapper.ToJson(request);

        string url = LobbyURL + "/LayNhanVat";

        SendRequest(url, request_str, waitFunc, true);
    }

    /// <summary>
    /// On OK, ErrorMsg carries the name of what was obtained rather than an error text. The handler
    /// works out how many hon units arrived by comparing quantities across the merge.
    /// </summary>
    public IEnumerator WaitForLayNhanVat(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.LAY_NHAN_VAT;

        yield return www;

        if (www.error == null)
        {
            string result_str = www.text;

            string json = aes.Decrypt(result_str);

            HTTPLayNhanVatRespone response = JsonMapper.ToObject<HTTPLayNhanVatRespone>(json);

            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    // A copy of the name is kept so the "H_" marker can be stripped before lookups
                    // and display.
                    string nhanvat_str = response.ErrorMsg;

                    int tan_hon_count = 0;

                    bool isHon  = false;
                    int  old_hon = 0;

                    // Remove(0, 2) drops the first two characters, for example "H_X" becomes "X",
                    // which is then the name matched against HonNhanVat entries.
                    if (nhanvat_str.Contains("H_"))
                    {
                        nhanvat_str = nhanvat_str.Remove(0, 2);

                        isHon = true;

                        // Records the hon quantity before the merge. A name not yet in the list
                        // leaves old_hon at 0.
                        HTTPGetUserInfoResponse.honNV honNV = UserInfo.Data.HonNhanVat.Find(e => e.Name == nhanvat_str);

                        if (honNV != null)
                        {
                            old_hon = honNV.Quantity;
                        }
                    }

                    /* Response ok */
                    UserInfo.UpdateData(response.UpdateUserInfo);

                    /* hon stuff */
                    if (isHon)
                    {
                        // Reads the quantity again after UpdateData. Example: old_hon 3, new
                        // quantity 8 gives tan_hon_count 5.
                        HTTPGetUserInfoResponse.honNV newHon = UserInfo.Data.HonNhanVat.Find(e => e.Name == nhanvat_str);

                        if (newHon != null)
                        {
                            tan_hon_count = newHon.Quantity - old_hon;
                        }

                        // A missing entry or a difference of zero or less is raised to 1, so a hon
                        // draw always reports at least one unit. Non-hon draws keep 0.
                        if (tan_hon_count <= 0)
                        {
                            tan_hon_count = 1;
                        }
                    }

                    // CuaHangForm is forced active before the popup is created, so the popup
                    // appears over the shop.
                    GameMg.ForceActiveForm(FormName.CuaHangForm);
                    // Passes the stripped name, the computed count, and the event list and index
                    // taken straight from the response.
                    NhanVatPopup.CreateOnGetNewNhanVat(nhanvat_str, tan_hon_count, response.ListEventHon, response.GetIdx);

                    OnRequestSuccess(request_code);
                }
                else /* Response error - Failed */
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

    #region Buy Vat Pham Tieu Thu

    /// <summary>
    /// Sends the item name and requested count. The server decides the price and whether the
    /// purchase succeeds.
    /// </summary>
    public void BuyVatPhamTieuThu(OnRequest waitFunc, string itemName, int count)
    {
        HTTPBuyVatPhamTieuThuRequest request = new HTTPBuyVatPhamTieuThuRequest();
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;
        request.ItemName = itemName;
        request.ItemCount = count;
        
        string request_str = JsonMapper.ToJson(request);

        string url = LobbyURL + "/BuyVatPhamTieuThu";

        SendRequest(url, request_str, waitFunc, true);
    }

    /// <summary>
    /// On OK it merges user data, forces CuaHangForm active and switches it to its purchased-items
    /// tab.
    /// </summary>
    public IEnumerator WaitForBuyVatPhamTieuThu(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.BUY_VAT_PHAM_TIEU_THU;

        yield return www;

        if (www.error == null)
        {

            string result_str = www.text;

            string json = aes.Decrypt(result_str);

            HTTPGetUserInfoResponse response = JsonMapper.ToObject<HTTPGetUserInfoResponse>(json);

            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    /* Response ok */
                    UserInfo.UpdateData(response);

                    // The form is activated before it is read from FormDictionary and told to show
                    // the tab, so the tab change lands on an active form.
                    GameMg.ForceActiveForm(FormName.CuaHangForm);

                    /* Show purchased tab */
                    CuaHangForm form = (CuaHangForm)GameMg.FormDictionary[FormName.CuaHangForm];

                    form.OnShowVatPhamTab(true);

                    OnRequestSuccess(request_code);
                }
                else /* Response error - Failed */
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

    #region Use Vat Pham

    /// <summary>
    /// Sends the item name, the target character ID and the ten-times flag as given. The nhanVatID
    /// value is forwarded without any check here.
    /// </summary>
    public void RequestUseVatPham(string vpName, int nhanVatID, bool dung10Lan, OnRequest waitFunc)
    {
        HTTPUseVatPhamRequest request = new HTTPUseVatPhamRequest();
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;
        request.VatPhamName = vpName;
        request.NhanVatID = nhanVatID;
        request.Dung10Lan = dung10Lan;

        string request_str = JsonMapper.ToJson(request);

        string url = LobbyURL + "/UseVatPham";

        SendRequest(url, request_str, waitFunc, true);
    }

    /// <summary>
    /// On OK it merges any DSPT user update, picks a popup from the reward list and MoTa, and then
    /// keeps VatPhamTieuThuForm active and resynced.
    /// </summary>
    public IEnumerator WaitForUseVatPham(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.USE_VAT_PHAM;

        yield return www;

        if (www.error == null)
        {
            string result_str = www.text;

            string json = aes.Decrypt(result_str);

            HTTPUseVatPhamResponse response = JsonMapper.ToObject<HTTPUseVatPhamResponse>(json);

            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    // When DSPT is null, neither the update nor any popup happens, but the form
                    // below is still activated and resynced.
                    if (response.DSPT != null)
                    {
                        if (response.DSPT.UpdateUserInfo != null)
                        {
                            UserInfo.UpdateData(response.DSPT.UpdateUserInfo);
                        }

                        // A non-empty reward list opens the reward popup with MoTa as its
                        // description. Otherwise a non-empty MoTa alone opens a plain message. If
                        // both are empty, nothing is shown.
                        if (response.DSPT.PhanThuongList != null && response.DSPT.PhanThuongList.Count > 0)
                        {
                            DanhSachPhanThuongPopup.Create("Sử dụng thành công", response.MoTa, response.DSPT);
                        }
                        else if (!string.IsNullOrEmpty(response.MoTa))
                        {
                            MessagePopup.Create(response.MoTa);
                        }
                    }

                    // The form is assigned only when it differs from the current one, so an
                    // already active form is not set again.
                    if (GameMg.ActiveForm != FormName.VatPhamTieuThuForm)
                    {
                        GameMg.ActiveForm = FormName.VatPhamTieuThuForm;
                    }

                    VatPhamTieuThuForm form = (VatPhamTieuThuForm)GameMg.FormDictionary[FormName.VatPhamTieuThuForm];

                    // MiniSync runs after the possible switch so the form redraws from the merged
                    // UserInfo.
                    form.MiniSync();

                    OnRequestSuccess(request_code);
                }
                else /* Response error - Failed */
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

    #region Open Hop

    /// <summary>
    /// The ten-times flag defaults to false, so callers opening a single box can omit it. The box
    /// and key IDs are sent as given to OpenHopDo.
    /// </summary>
    public void OpenHop(OnRequest waitFunc, int hop_id, int key_id, bool dung10Lan = false) {
        HTTPOpenHopDoRequest request = new HTTPOpenHopDoRequest();
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;
        request.HopID = hop_id;
        request.KeyID = key_id;
        request.Dung10Lan = dung10Lan;

        string request_str = JsonMapper.ToJson(request);

        
        string url = LobbyURL + "/OpenHopDo";

        SendRequest(url, request_str, waitFunc, true);
    }

    /// <summary>
    /// The whole response doubles as the reward list for DanhSachPhanThuongPopup, after its
    /// UpdateUserInfo has been merged.
    /// </summary>
    public IEnumerator WaitForOpenHop(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.OPEN_HOP;

        yield return www;

        if (www.error == null)
        {
            string result_str = www.text;
            
            string json = aes.Decrypt(result_str);

            HTTPDanhSachPhanThuongResponse response = JsonMapper.ToObject<HTTPDanhSachPhanThuongResponse>(json);

            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    /* Response ok */
                    UserInfo.UpdateData(response.UpdateUserInfo);

                    /* 3. Update view */
                    VatPhamTieuThuForm form = (VatPhamTieuThuForm)GameMg.FormDictionary[FormName.VatPhamTieuThuForm];

                    // MiniSync is called on VatPhamTieuThuForm without checking whether it is
                    // active. The title and description then come from the Localization keys
                    // OpenHopPopupLabel and OpenHopPopupDesc.
                    form.MiniSync();

                    DanhSachPhanThuongPopup.Create(Localization.instance.Get("OpenHopPopupLabel"), Localization.instance.Get("OpenHopPopupDesc"), response);

                    OnRequestSuccess(request_code);
                }
                else /* Response error - Failed */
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

    #region Tinh Luyen Trang Bi

    /// <summary>
    /// Sends one equipment ID together with the caller's list of refining items. The list object is
    /// placed in the request and serialized at once.
    /// </summary>
    public void TinhLuyenTrangBi(
        OnRequest waitFunc, 
        int trangbi_id, List<HTTPTinhLuyenTrangBiRequest.TinhLuyenItem> tinhLuyenItem)
    {
        HTTPTinhLuyenTrangBiRequest request = new HTTPTinhLuyenTrangBiRequest();
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;
        request.TrangBiId = trangbi_id;
        request.listTinhLuyenItem = tinhLuyenItem;

        string request_str = JsonMapper.ToJson(request);

        string url = LobbyURL + "/TinhLuyenTrangBi";

        SendRequest(url, request_str, waitFunc, true);
    }

    /// <summary>
    /// On OK it merges user data, then compares the item shown in TinhLuyenTrangBiForm with the
    /// freshly merged entry to decide whether to show the result popup.
    /// </summary>
    public IEnumerator WaitForTinhLuyenTrangBi(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.TINH_LUYEN_TRANG_BI;

        yield return www;

        if (www.error == null)
        {
            string result_str = www.text;

            string json = aes.Decrypt(result_str);

            HTTPGetUserInfoResponse response = JsonMapper.ToObject<HTTPGetUserInfoResponse>(json);

            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    /* Response ok */
                    UserInfo.UpdateData(response);

                    // The comparison below relies on form.Data still holding the item as the form
                    // last showed it, while tb is looked up again from UserInfo after the merge.
                    TinhLuyenTrangBiForm form = (TinhLuyenTrangBiForm)GameMg.FormDictionary[FormName.TinhLuyenTrangBiForm];

                    /* CHECK UPGRADE STAT */
                    int trangbi_id = form.Data.ID;

                    HTTPGetUserInfoResponse.trangbi tb = UserInfo.Data.TrangBi.Find(e => e.ID == trangbi_id);

                    // Example: same Name, with EnhanceLevel 2 in form.Data and 3 in tb, opens
                    // TinhLuyenPopup with both versions. An unchanged or lower level opens no
                    // popup.
                    if (form.Data.Name == tb.Name && form.Data.EnhanceLevel < tb.EnhanceLevel)
                    {
                        TinhLuyenPopup.Create(form.Data, tb);
                    }

                    // The form is switched to the merged entry, so the next refine compares
                    // against the current state.
                    form.Set(tb);

                    OnRequestSuccess(request_code);
                }
                else /* Response error - Failed */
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

    #region Tham Ngo Vo Cong

    /// <summary>
    /// Forwards the character, the target vo cong and five tham ngo IDs in fixed slots 1 to 5. The
    /// endpoint path is UpgradeVoCong.
    /// </summary>
    public void ThamNgoVoCong(OnRequest waitFunc, 
        int nhanvat_id, int vo_cong_id, 
        int thamNgoVC1ID, int thamNgoVC2ID,
        int thamNgoVC3ID, int thamNgoVC4ID,
        int thamNgoVC5ID)
    {
        HTTPUpgradeVoCongRequest request = new HTTPUpgradeVoCongRequest();
        request.Aid       = UserInfo.AID;
        request.Token     = UserInfo.AccessToken;

        request.NhanVatID = nhanvat_id;
        request.VoCongID  = vo_cong_id;

        request.ThamNgoVoCongID1 = thamNgoVC1ID;
        request.ThamNgoVoCongID2 = thamNgoVC2ID;
        request.ThamNgoVoCongID3 = thamNgoVC3ID;
        request.ThamNgoVoCongID4 = thamNgoVC4ID;
        request.ThamNgoVoCongID5 = thamNgoVC5ID;

        string request_str = JsonMapper.ToJson(request);

        string url = LobbyURL + "/UpgradeVoCong";

        SendRequest(url, request_str, waitFunc, true);
    }

    /// <summary>
    /// After the merge, ThamNgoForm.OnThamNgoSuccess is called. The form is taken from
    /// FormDictionary whichever form is active.
    /// </summary>
    public IEnumerator WaitForThamNgoVoCong(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.THAM_NGO_VO_CONG;

        yield return www;

        if(www.error == null)
        {
            string result_str = www.text;

            string json = aes.Decrypt(result_str);

            HTTPGetUserInfoResponse response = JsonMapper.ToObject<HTTPGetUserInfoResponse>(json);

            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    /* Response ok */
                    UserInfo.UpdateData(response);

                    /* Post-upgrade */
                    ThamNgoForm form = (ThamNgoForm)GameMg.FormDictionary[FormName.ThamNgoForm];

                    form.OnThamNgoSuccess();

                    OnRequestSuccess(request_code);
                }
                else /* Response error - Failed */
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

    #region Lat The Bai

    /// <summary>
    /// Carries only Aid and Token. Which card is drawn is decided by the server.
    /// </summary>
    public void LatTheBai(OnRequest waitFunc)
    {
        HTTPLatTheBaiRequest request = new HTTPLatTheBaiRequest();
        request.Aid   = UserInfo.AID;
        request.Token = UserInfo.AccessToken;
        
        string request_str = JsonMapper.ToJson(request);

        string url = LobbyURL + "/LatTheBai";

        SendRequest(url, request_str, waitFunc, true);
    }

    /// <summary>
    /// Only PhanThuongList is passed to LatTheBaiPopup. The update part of the response is merged
    /// into UserInfo first.
    /// </summary>
    public IEnumerator WaitForLatTheBai(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.LAT_THE_BAI;

        yield return www;

        if (www.error == null)
        {
            string result_str = www.text;

            string json = aes.Decrypt(result_str);

            HTTPDanhSachPhanThuongResponse response = JsonMapper.ToObject<HTTPDanhSachPhanThuongResponse>(json);

            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    /* Response ok */
                    UserInfo.UpdateData(response.UpdateUserInfo);

                    LatTheBaiPopup.Create(Localization.instance.Get("LatTheBaiPopupLabel"), response.PhanThuongList);

                    OnRequestSuccess(request_code);
                }
                else /* Response error - Failed */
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

    #region Ghep Tan Hon

    /// <summary>
    /// Sends the ID of the tan hon to combine into a character.
    /// </summary>
    public void GhepTanHon(OnRequest waitFunc, int tan_honId)
    {
        HTTPGhepTanHonNhanVatRequest request = new HTTPGhepTanHonNhanVatRequest();
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;
        request.TanHonID = tan_honId;

        string request_str = JsonMapper.ToJson(request);

        string url = LobbyURL + "/GhepTanHon";

        SendRequest(url, request_str, waitFunc, true);
    }

    /// <summary>
    /// On OK the coroutine plays a timed sequence: spawn the effect, wait 1.5 s, show the character
    /// popup, wait 0.5 s, remove the effect and force NhanVatForm. Success is reported about 2 s
    /// after the reply.
    /// </summary>
    public IEnumerator WaitForGhepTanHon(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.GHEP_TAN_HON;

        yield return www;

        if (www.error == null)
        {
            string result_str = www.text;

            string json = aes.Decrypt(result_str);

            HTTPGetUserInfoResponse response = JsonMapper.ToObject<HTTPGetUserInfoResponse>(json);

            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    /* Response ok */
                    UserInfo.UpdateData(response);

                    // Loads the effect prefab from Resources and instantiates it. The cast assumes
                    // the asset at that path is a GameObject.
                    GameObject visual_panel = (GameObject)GameObject.Instantiate(Resources.Load("FX/Prefabs/GUI/GhepNhanVat"));
                    // Parenting to popupRoot happens first. Scale is then reset to 1 and z is set
                    // to -400, which places the effect in front of the popup layer's local space.
                    visual_panel.transform.parent   = GameManager.Instance.popupRoot.transform;
                    visual_panel.transform.localScale    = new Vector3(1, 1, 1);
                    visual_panel.transform.localPosition = new Vector3(0, 0, -400f);

                    // WaitForSeconds uses scaled game time, so a changed timeScale stretches or
                    // shortens this pause.
                    yield return new WaitForSeconds(1.5f);

                    // The character name again comes from ErrorMsg. The zero count, empty event
                    // list and index 0 mark this as a combine result rather than a draw.
                    NhanVatPopup.CreateOnGetNewNhanVat(response.ErrorMsg, 0, new List<HTTPLayNhanVatRespone.EventHonItem>(), 0);

                    yield return new WaitForSeconds(0.5f);

                    // The effect is destroyed only after the popup has been up for 0.5 s, so the
                    // two overlap briefly.
                    GameObject.Destroy(visual_panel);

                    GameManager.Instance.ForceActiveForm(FormName.NhanVatForm);

                    OnRequestSuccess(request_code);
                }
                else /* Response error - Failed */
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

    #region Khau Quyet

    /// <summary>
    /// Sends the stat kind, the character IDs to consume and a map of string keys to counts.
    /// LitJson writes the dictionary as a JSON object with those keys.
    /// </summary>
    public void UpgradeKhauQuyet(
        OnRequest waitFunc, 
        ChiSoCoBan loai,
        List<int> listNhanVat, 
        Dictionary<string, int> listTanHon)
    {
        HTTPUpgradeKhauQuyetRequest request = new HTTPUpgradeKhauQuyetRequest();
        request.Aid   = UserInfo.AID;
        request.Token = UserInfo.AccessToken;
        request.Loai  = loai;

        request.ListNhanVat   = listNhanVat;
        request.ListHonNhanVat = listTanHon;

        string request_str = JsonMapper.ToJson(request);

        string url = LobbyURL + "/UpgradeKhauQuyet";

        SendRequest(url, request_str, waitFunc, true);
    }

    /// <summary>
    /// Reports under GHEP_TAN_HON, the same code as WaitForGhepTanHon. On OK it only merges user
    /// data and forces KhauQuyetForm active.
    /// </summary>
    public IEnumerator WaitForUpgradeKhauQuyet(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.GHEP_TAN_HON;

        yield return www;

        if (www.error == null)
        {
            string result_str = www.text;

            string json = aes.Decrypt(result_str);

            HTTPGetUserInfoResponse response = JsonMapper.ToObject<HTTPGetUserInfoResponse>(json);

            if (response != null)
            {

                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    /* Response ok */
                    UserInfo.UpdateData(response);

                    GameManager.Instance.ForceActiveForm(FormName.KhauQuyetForm);

                    OnRequestSuccess(request_code);
                }
                else /* Response error - Failed */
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

    #region Ren Luyen Nhan Vat

    /// <summary>
    /// Sends the character ID as NhanVat, the boi duong dan ID, the ten-times flag as IsX10 and the
    /// Loai enum value to the StartBoiDuongNhanVat endpoint.
    /// </summary>
    public void StartBoiDuongNhanVat(OnRequest waitFunc, int nhan_vatId, int boi_duong_danId, bool is10X, HTTPStartBoiDuongNVRequest.LoaiBoiDuong loai)
    {
        HTTPStartBoiDuongNVRequest request = new HTTPStartBoiDuongNVRequest();
        request.Aid   = UserInfo.AID;
        request.Token = UserInfo.AccessToken;
        request.NhanVat = nhan_vatId;
        request.BoiDuongDanID = boi_duong_danId;
        request.IsX10 = is10X;
        request.Loai  = loai;

        string request_str = JsonMapper.ToJson(request);

        string url = LobbyURL + "/StartBoiDuongNhanVat";

        SendRequest(url, request_str, waitFunc, true);
    }

    #endregion

    #endregion
}
