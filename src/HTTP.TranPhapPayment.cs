/*
 * Sends account actions to the lobby server and handles each reply in a matching coroutine. Most
 * senders stamp a request object with UserInfo.AID and UserInfo.AccessToken, serialize it with
 * LitJson, append a route to LobbyURL and hand the JSON plus the caller's waitFunc coroutine to
 * SendRequest. Most WaitFor coroutines yield until the WWW finishes, decrypt the body with aes and
 * parse it. On OK they merge the reply into UserInfo and refresh the affected form before
 * OnRequestSuccess. A server error code, an unparsable body and a network error each go to their
 * own failure callback, tagged with the handler's request code.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using LitJson;
using System.Runtime.InteropServices;
using UnityEngine;

public partial class HTTP : MonoBehaviour
{
    #region UserInfo

    /// <summary>
    /// The reply pipeline in its plainest form: on OK it only merges the reply into UserInfo and
    /// reports success, touching no form. The other handlers use the same four-way branch and add
    /// form work to the OK path.
    /// </summary>
    public IEnumerator WaitForGetUserInfoOnlyUpdateData(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.GET_USER_INFO;
        yield return www;
        if (www.error == null)
        {
            // Reply bodies arrive encrypted, so they go through the shared aes instance before
            // LitJson can parse them; every handler here does the same.
            string json = aes.Decrypt(www.text);
            HTTPGetUserInfoResponse response = JsonMapper.ToObject<HTTPGetUserInfoResponse>(json);
            // A null parse result counts as an unreadable reply and is reported with the raw www,
            // separately from a server-side error code.
            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    // UpdateData runs before OnRequestSuccess, so any success handling that reads
                    // UserInfo sees the new data.
                    UserInfo.UpdateData(response);
                    OnRequestSuccess(request_code);
                }
                else
                {
                    // Non-OK codes leave UserInfo untouched; the server's code and message are
                    // passed on as received.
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

    #region dot pha

    /// <summary>
    /// Sends the two ids with the account credentials. When WaitForDungTanHonDotPha is the
    /// waitFunc, the reply is parsed as a full user info payload.
    /// </summary>
    public void DungTanHonDotPha(OnRequest waitFunc, int tanHonID, int nhanVatID)
    {
        HTTPDungTanHonDotPhaRequest request = new HTTPDungTanHonDotPhaRequest();
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;
        request.TanHonID = tanHonID;
        request.NhanVatID = nhanVatID;
        string jsonSend = JsonMapper.ToJson(request);
        string url = LobbyURL + "/DungTanHonDotPha";
        // Lobby calls in this file all pass true as the last argument; UserAppendServer is the
        // only one passing false.
        SendRequest(url, jsonSend, waitFunc, true);
    }

    public IEnumerator WaitForDungTanHonDotPha(WWW www)
    {
        // Follows the shared parse path but also notifies DotPhaForm on success.
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.DUNG_TAN_HON_DOT_PHA;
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
                    // The DotPhaForm entry is cast without checking which form is active.
                    // FormDictionary must hold a DotPhaForm under this key, or the indexer or the
                    // cast throws.
                    DotPhaForm form = (DotPhaForm)GameMg.FormDictionary[FormName.DotPhaForm];
                    form.OnDotPhaSuccess();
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

    #region ban trang bi

    /// <summary>
    /// listTrangBi goes into the request's trangBiList exactly as given; order and duplicates are
    /// whatever the caller passes.
    /// </summary>
    public void SellTrangBi(OnRequest waitFunc, List<int> listTrangBi)
    {
        HTTPSellTrangBiRequest request = new HTTPSellTrangBiRequest();
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;
        request.trangBiList = listTrangBi;
        string jsonSend = JsonMapper.ToJson(request);
        string url = LobbyURL + "/SellTrangBi";
        SendRequest(url, jsonSend, waitFunc, true);
    }

    public IEnumerator WaitForSellTrangBi(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.SELL_TRANG_BI;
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
                    // The sell form is reactivated only after UpdateData, so it comes back over
                    // the post-sale data.
                    GameMg.ForceActiveForm(FormName.BanTrangBiForm);
                    OnRequestSuccess(request_code);
                    // On success ErrorMsg carries the amount received instead of an error text.
                    // For example, ErrorMsg "1500" is inserted at {0}. The value is shown as text
                    // and never parsed.
                    MessagePopup.Create(string.Format("Chưởng môn đã nhận được {0} bạc", response.ErrorMsg));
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

    //tan tinh tran

    #region that tinh tran
    public void SetThatTinhTran(OnRequest waitFunc, int nhanVatIdx, int thatTinhSlot)
    {
        // Places a character index into a slot. SetAmTran, SetHauCung and SetNhanVatLongTran reuse
        // this request type and these fields and differ only in route.
        HTTPSetThatTinhTranRequest request = new HTTPSetThatTinhTranRequest();
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;
        request.NhanVatIdx = nhanVatIdx;
        request.ThatTinhSlot = thatTinhSlot;
        string jsonSend = JsonMapper.ToJson(request);
        string url = LobbyURL + "/SetThatTinhTran";
        SendRequest(url, jsonSend, waitFunc, true);
    }

    public IEnumerator WaitForSetThatTinhTran(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.SET_THAT_TINH_TRAN;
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
                    // Switches the active form straight to DanTranForm instead of calling a form
                    // callback. The slot-assignment handlers for AmTran, HauCung and LongTran do
                    // the same.
                    GameMg.ActiveForm = FormName.DanTranForm;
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

    #region set am tran

    //am tran
    public void SetAmTran(OnRequest waitFunc, int nhanVatIdx, int thatTinhSlot)
    {
        // Reuses the SetThatTinhTran request type, so the slot number travels in ThatTinhSlot and
        // only the route tells the server which arrangement to change.
        HTTPSetThatTinhTranRequest request = new HTTPSetThatTinhTranRequest();
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;
        request.NhanVatIdx = nhanVatIdx;
        request.ThatTinhSlot = thatTinhSlot;
        string jsonSend = JsonMapper.ToJson(request);
        string url = LobbyURL + "/SetAmTran";
        SendRequest(url, jsonSend, waitFunc, true);
    }

    public IEnumerator WaitForSetAmTran(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.SET_THAT_TINH_TRAN;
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
                    GameMg.ActiveForm = FormName.DanTranForm;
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
    /// Sends the item id as Vp_Id. The same HTTPOpenThatTinhTranSlot request, carrying only Vp_Id
    /// and credentials, is reused for the ThatTinh, HauCung and LongTran slot openings.
    /// </summary>
    public void OpenAmTranSlot(OnRequest waitFunc, int vat_pham_id)
    {
        HTTPOpenThatTinhTranSlot request = new HTTPOpenThatTinhTranSlot();
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;
        request.Vp_Id = vat_pham_id;
        string jsonSend = JsonMapper.ToJson(request);
        string url = LobbyURL + "/OpenAmTranSlot";
        SendRequest(url, jsonSend, waitFunc, true);
    }

    public IEnumerator WaitForOpenAmTranSlot(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.OPEN_THAT_TINH_TRAN_SLOT;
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
                    // Only the currently active form is notified: DanTranForm gets its slot
                    // callback and VatPhamTieuThuForm resyncs. If neither is active, UserInfo is
                    // still updated and the popup still shows.
                    if (GameManager.Instance.ActiveForm == FormName.DanTranForm)
                    {
                        DanTranForm form = (DanTranForm)GameMg.FormDictionary[FormName.DanTranForm];
                        form.OnSetAmTranSuccess();
                    }
                    if (GameManager.Instance.ActiveForm == FormName.VatPhamTieuThuForm)
                    {
                        VatPhamTieuThuForm form = (VatPhamTieuThuForm)GameMg.FormDictionary[FormName.VatPhamTieuThuForm];
                        form.MiniSync();
                    }
                    // The popup appears on every successful reply, whichever form was notified.
                    MessagePopup.Create("Mở vị trí trong thiên âm trận thành công!");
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


    #region thien mon

    /// <summary>
    /// Same request shape as OpenAmTranSlot; only the route and the DanTranForm callback in the
    /// reply handler differ.
    /// </summary>
    public void OpenThatTinhTranSlot(OnRequest waitFunc, int vat_pham_id)
    {
        HTTPOpenThatTinhTranSlot request = new HTTPOpenThatTinhTranSlot();
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;
        request.Vp_Id = vat_pham_id;
        string jsonSend = JsonMapper.ToJson(request);
        string url = LobbyURL + "/OpenThatTinhTranSlot";
        SendRequest(url, jsonSend, waitFunc, true);
    }

    public IEnumerator WaitForOpenThatTinhTranSlot(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.OPEN_THAT_TINH_TRAN_SLOT;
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
                    if (GameManager.Instance.ActiveForm == FormName.DanTranForm)
                    {
                        DanTranForm form = (DanTranForm)GameMg.FormDictionary[FormName.DanTranForm];
                        // This handler calls the ThatTinh callback, where the AmTran handler calls
                        // OnSetAmTranSuccess. Both report under the OPEN_THAT_TINH_TRAN_SLOT code.
                        form.OnSetThatTinhSuccess();
                    }
                    if (GameManager.Instance.ActiveForm == FormName.VatPhamTieuThuForm)
                    {
                        VatPhamTieuThuForm form = (VatPhamTieuThuForm)GameMg.FormDictionary[FormName.VatPhamTieuThuForm];
                        form.MiniSync();
                    }
                    MessagePopup.Create("Mở vị trí trong thiên môn trận thành công!");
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


    #region hau cung
    /// <summary>
    /// Third user of HTTPOpenThatTinhTranSlot; the route /OpenHauCungSlot is what selects the slot
    /// group.
    /// </summary>
    public void OpenHauCungSlot(OnRequest waitFunc, int vat_pham_id)
    {
        HTTPOpenThatTinhTranSlot request = new HTTPOpenThatTinhTranSlot();
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;
        request.Vp_Id = vat_pham_id;
        string jsonSend = JsonMapper.ToJson(request);
        string url = LobbyURL + "/OpenHauCungSlot";
        SendRequest(url, jsonSend, waitFunc, true);
    }

    public IEnumerator WaitForOpenHauCungSlot(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.OPEN_HAU_CUNG_SLOT;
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
                    if (GameManager.Instance.ActiveForm == FormName.DanTranForm)
                    {
                        DanTranForm form = (DanTranForm)GameMg.FormDictionary[FormName.DanTranForm];
                        form.OnSetHauCungSuccess();
                    }
                    if (GameManager.Instance.ActiveForm == FormName.VatPhamTieuThuForm)
                    {
                        VatPhamTieuThuForm form = (VatPhamTieuThuForm)GameMg.FormDictionary[FormName.VatPhamTieuThuForm];
                        form.MiniSync();
                    }
                    MessagePopup.Create("Mở vị trí trong hậu cung thành công!");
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
    /// hauCungSlot is stored in the request's ThatTinhSlot field because the request type is
    /// shared, and the route is /SetHauCungTran.
    /// </summary>
    public void SetHauCung(OnRequest waitFunc, int nhanVatIdx, int hauCungSlot)
    {
        HTTPSetThatTinhTranRequest request = new HTTPSetThatTinhTranRequest();
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;
        request.NhanVatIdx = nhanVatIdx;
        request.ThatTinhSlot = hauCungSlot;
        string jsonSend = JsonMapper.ToJson(request);
        string url = LobbyURL + "/SetHauCungTran";
        SendRequest(url, jsonSend, waitFunc, true);
    }

    public IEnumerator WaitForSetHauCung(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.SET_HAU_CUNG_SLOT;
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
                    GameMg.ActiveForm = FormName.DanTranForm;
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

    //long tran//////////////////
    #region long tran
    public void SetNhanVatLongTran(OnRequest waitFunc, int nhanVatIdx, int longTranSlot)
    {
        // longTranSlot likewise travels in the shared ThatTinhSlot field.
        HTTPSetThatTinhTranRequest request = new HTTPSetThatTinhTranRequest();
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;
        request.NhanVatIdx = nhanVatIdx;
        request.ThatTinhSlot = longTranSlot;
        string jsonSend = JsonMapper.ToJson(request);
        string url = LobbyURL + "/SetNhanVatLongTran";
        SendRequest(url, jsonSend, waitFunc, true);
    }

    public IEnumerator WaitForSetNhanVatLongTran(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.SET_NV_LONG_TRAN;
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
                    GameMg.ActiveForm = FormName.DanTranForm;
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
    /// Item-based opening for the LongTran slot group. Its reply handler calls OnSetLongTranSuccess
    /// when DanTranForm is active.
    /// </summary>
    public void OpenNhanVatLongTranSlot(OnRequest waitFunc, int vat_pham_id)
    {
        HTTPOpenThatTinhTranSlot request = new HTTPOpenThatTinhTranSlot();
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;
        request.Vp_Id = vat_pham_id;
        string jsonSend = JsonMapper.ToJson(request);
        string url = LobbyURL + "/OpenNhanVatLongTranSlot";
        SendRequest(url, jsonSend, waitFunc, true);
    }

    public IEnumerator WaitForOpenNhanVatLongTranSlot(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.OPEN_NV_LONG_TRAN;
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
                    if (GameManager.Instance.ActiveForm == FormName.DanTranForm)
                    {
                        DanTranForm form = (DanTranForm)GameMg.FormDictionary[FormName.DanTranForm];
                        form.OnSetLongTranSuccess();
                    }
                    if (GameManager.Instance.ActiveForm == FormName.VatPhamTieuThuForm)
                    {
                        VatPhamTieuThuForm form = (VatPhamTieuThuForm)GameMg.FormDictionary[FormName.VatPhamTieuThuForm];
                        form.MiniSync();
                    }
                    MessagePopup.Create("Mở vị trí trong Thiên long trận thành công!");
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

    #region UpgradeThatTinhTranSlot

    //upgrdae tan tinh tran
    public void UpgradeThatTinhTranSlot(HTTPUpgradeThatTinhTranSlot request , OnRequest waitFunc)
    {
        // Only the credentials are filled in here, so the caller must build the rest of the
        // request. The object passed in is changed in place and keeps the stamped Aid and Token if
        // reused.
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;
        string jsonSend = JsonMapper.ToJson(request);
        string url = LobbyURL + "/UpgradeThatTinhTranSlot";
        SendRequest(url, jsonSend, waitFunc, true);
    }

    public IEnumerator WaitForUpgradeThatTinhTranSlot(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.UPGRADE_THAT_TINH_TRAN;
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
                    //send synch to form ofr updating gia tri on screen
                    if (GameManager.Instance.ActiveForm == FormName.DanTranForm)
                    {
                        DanTranForm form = (DanTranForm)GameMg.FormDictionary[FormName.DanTranForm];
                        // The callback receives UserInfo.Data read after UpdateData, so it gets
                        // the upgraded values.
                        form.OnUpgradeThatTinhSuccess(UserInfo.Data);
                    }
                    if (GameManager.Instance.ActiveForm == FormName.VatPhamTieuThuForm)
                    {
                        VatPhamTieuThuForm form = (VatPhamTieuThuForm)GameMg.FormDictionary[FormName.VatPhamTieuThuForm];
                        form.MiniSync();
                    }
                    MessagePopup.Create("Nâng cấp vị trí trong thiên môn trận thành công!");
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

    #region UserAppendServer

    /// <summary>
    /// Goes to LoginURL instead of LobbyURL and identifies the account by username instead of Aid
    /// and token, with false as the last SendRequest argument.
    /// </summary>
    public void UserAppendServer(OnRequest waitFunc, int server_id)
    {
        HTTPUserAppedServerRequest request = new HTTPUserAppedServerRequest();
        request.Username = UserInfo.User;
        request.ServerID = server_id;
        string jsonSend = JsonMapper.ToJson(request);
        string url = LoginURL + "/UserAppendServer";
        SendRequest(url, jsonSend, waitFunc, false);
    }

    /// <summary>
    /// Only waits for the request to finish. The error state and body are never inspected, and no
    /// success or failure callback runs.
    /// </summary>
    public IEnumerator WaitForUserAppendServer(WWW www)
    {
        yield return www;
    }

    #endregion

    #region cao nhan
    /// <summary>
    /// Sends the index and the chosen item id. The reply handler uses ActiveCaoNhanAllPage for page
    /// updates and skips that step if it is null.
    /// </summary>
    public void FinishCaoNhanChiDiemAll(OnRequest waitFunc, int cao_nhan_idx, int ruouId)
    {
        HTTPCaoNhanTypeAllFinishRequest request = new HTTPCaoNhanTypeAllFinishRequest();
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;
        request.CaoNhanIdx = cao_nhan_idx;
        request.RuouId = ruouId;
        string jsonSend = JsonMapper.ToJson(request);
        string url = LobbyURL + "/FinishCaoNhanChiDiemAll";
        SendRequest(url, jsonSend, waitFunc, true);
    }

    public IEnumerator WaitForFinishCaoNhanChiDiemAll(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.FINISH_CAO_NHAN_ALL;
        yield return www;
        if (www.error == null)
        {
            string json = aes.Decrypt(www.text);
            HTTPGetUserInfoResponse response = JsonMapper.ToObject<HTTPGetUserInfoResponse>(json);
            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    if (ActiveCaoNhanAllPage != null)
                    {
                        // On success ErrorMsg carries the experience gained as a decimal string;
                        // for example, "250" gives exp 250. int.Parse throws if it is not a plain
                        // integer. It is parsed only when a page is active.
                        int exp = int.Parse(response.ErrorMsg);
                        // The page finishes before UserInfo.UpdateData, so any UserInfo it reads
                        // still holds the pre-reward state; it also receives the full response.
                        ActiveCaoNhanAllPage.Finish(exp, response);
                        KyNgoForm form = (KyNgoForm)GameMg.FormDictionary[FormName.KyNgoForm];
                        // KyNgoForm resyncs using the page's CaoNhanIdx, read after Finish has
                        // run.
                        form.ReSyncIdxForCaoNhanAllPage(ActiveCaoNhanAllPage.CaoNhanIdx);
                    }
                    UserInfo.UpdateData(response);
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
    /// Sends a caller-built list of entry data plus detu_id; the list is placed in the request as
    /// given.
    /// </summary>
    public void FinishCaoNhanChiDiemSingle(OnRequest waitFunc, List<HTTPCaoNhanTypeSingleFinishRequest.CaoNhanDataRequest> listCaoNhanData, int detu_id)
    {
        HTTPCaoNhanTypeSingleFinishRequest request = new HTTPCaoNhanTypeSingleFinishRequest();
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;
        request.ListCaoNhanData = listCaoNhanData;
        request.DeTuID = detu_id;
        string jsonSend = JsonMapper.ToJson(request);
        string url = LobbyURL + "/FinishCaoNhanChiDiemSingle";
        SendRequest(url, jsonSend, waitFunc, true);
    }

    public IEnumerator WaitForFinishCaoNhanChiDiemSingle(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.FINISH_CAO_NHAN_SINGLE;
        yield return www;
        if (www.error == null)
        {
            string json = aes.Decrypt(www.text);
            HTTPGetUserInfoResponse response = JsonMapper.ToObject<HTTPGetUserInfoResponse>(json);
            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    //thong bao co thuong mon phai..
                    string[] token = response.ErrorMsg.Split('_');
                    // ErrorMsg is expected as "<id>_<exp>"; for example, "12_300" gives nv_id 12
                    // and thuong_exp 300. Without an underscore, token[1] throws
                    // IndexOutOfRangeException, and non-numeric parts make int.Parse throw.
                    int nv_id = int.Parse(token[0]);
                    int thuong_exp = int.Parse(token[1]);

                    KyNgoForm form = (KyNgoForm)GameMg.FormDictionary[FormName.KyNgoForm];
                    // new_nv comes from the reply and old_nv from UserInfo.Data, which still holds
                    // the data from before this reply. Both lists must contain nv_id, because Find
                    // returns the default value when nothing matches.
                    HTTPGetUserInfoResponse.nhanvat new_nv = response.NhanVat.Find((e) => { return e.Id == nv_id; });
                    HTTPGetUserInfoResponse.nhanvat old_nv = UserInfo.Data.NhanVat.Find((e) => { return e.Id == nv_id; });
                    // The popup shows the new stats from new_nv, and old_nv.Level is the only
                    // previous value passed, so the old and new level can be shown side by side.
                    CaoNhanChiDiemSinglePopup.CreateByName(new_nv.Name, new_nv.Level, new_nv.VoCong1Level, -1,
                        new_nv.Mau, new_nv.Cong, new_nv.Thu, new_nv.Noicong,
                        (int)new_nv.Exp, (int)new_nv.ExpMax, thuong_exp,
                        old_nv.Level, new_nv.DanDuocTiemLuc, new_nv.CapHoangKimVoCong, new_nv.CapHoangKimNhanVat);


                    // UserInfo is updated only after old_nv has been read, so the previous level
                    // is looked up in the data from before this reply.
                    UserInfo.UpdateData(response);

                    // The single page is refreshed only if it exists. It resyncs after UserInfo
                    // has been updated, so it reads the new data.
                    if (form.CaoNhanSinglePage != null)
                    {
                        form.CaoNhanSinglePage.SyncWithNetworkData();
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

    #region 5 lan phieu luu

    public void EventPhieuLuuCungDoanDu(OnRequest waitFunc, int soLan)
    {
        HTTPPhieuLuuCungDoanDuRequest request = new HTTPPhieuLuuCungDoanDuRequest();
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;
        // soLan is sent unchanged as SoLanLap.
        request.SoLanLap = soLan;
        string jsonSend = JsonMapper.ToJson(request);
        string url = LobbyURL + "/EventPhieuLuuCungDoanDu";
        SendRequest(url, jsonSend, waitFunc, true);
    }

    public IEnumerator WaitForEventPhieuLuuCungDoanDu(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.EVENT_DOAN_DU;
        yield return www;
        if (www.error == null)
        {
            string json = aes.Decrypt(www.text);
            // This reply has its own type, with the account data nested under UserInfo.
            HTTPPhieuLuuCungDoanDuResponse response = JsonMapper.ToObject<HTTPPhieuLuuCungDoanDuResponse>(json);
            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    KyNgoForm form = (KyNgoForm)GameMg.FormDictionary[FormName.KyNgoForm];
                    // The nested data is merged before the KyNgoForm callback receives the whole
                    // response, so the form's reads of UserInfo see the new values.
                    UserInfo.UpdateData(response.UserInfo);
                    form.OnDaiLyHoangCungTamBaoSuccess(response);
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

    #region payment

    public void PaymentConfirm(OnRequest waitFunc, string orderId)
    {
        HTTPPaymentConfirmRequest request = new HTTPPaymentConfirmRequest();
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;
        request.OrderID = orderId;
        // orderId is kept in m_LastOrderID before sending, so ReSendPayment can repeat the same
        // confirmation after a network failure. Each later call overwrites it.
        m_LastOrderID = orderId;
        string jsonSend = JsonMapper.ToJson(request);
        string url = LobbyURL + "/GetPaymentLog";
        SendRequest(url, jsonSend, waitFunc, true);
    }

    public IEnumerator WaitForPaymentConfirm(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.PAYMENT_CONFIRM;
        yield return www;
        if (www.error == null)
        {
            string json = aes.Decrypt(www.text);
            HTTPPaymentConfirmResponse response = JsonMapper.ToObject<HTTPPaymentConfirmResponse>(json);
            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    // The account changes arrive nested under UpdateInfo and are merged before any
                    // popup is created.
                    userInfo.UpdateData(response.UpdateInfo);
                    // Passes the current ActiveForm to ForceActiveForm, reactivating whichever
                    // form is open once the balance has changed.
                    GameMg.ForceActiveForm(GameMg.ActiveForm);
                    // NapScoinPopup.Create is called again only when an instance already exists.
                    if (NapScoinPopup.instance != null)
                    {
                        NapScoinPopup.Create();
                    }
                    // The counts shown come straight from the reply's ScoinCount and VangCount.
                    GetXuSuccessPopup.Create(response.ScoinCount, response.VangCount);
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
            // A network failure also offers a retry. Both buttons are wired to ReSendPayment, so
            // either choice resends the last order id. Server errors and unreadable replies get no
            // retry prompt.
            MessageYNPopup.Create("Lỗi mạng - giao dịch không thành công, vui lòng xem lại kết nối mạng", "Thử lại", "Đóng"
                , ReSendPayment, ReSendPayment);
        }
    }

    public void ReSendPayment()
    {
        // Resends m_LastOrderID through the singleton with WaitForPaymentConfirm as the handler,
        // so a retry that also fails on the network prompts again.
        HTTP.Instance.PaymentConfirm(HTTP.Instance.WaitForPaymentConfirm, m_LastOrderID);
    }

    #endregion

    #region get top 10 doan du

    public void GetTop10DoanDu(OnRequest waitFunc)
    {
        // No request object is built, so neither Aid nor token is sent for this call.
        string jsonSend = string.Empty;
        string url = LobbyURL + "/GetTop10DoanDu";
        SendRequest(url, jsonSend, waitFunc, true);
    }

    public IEnumerator WaitForGetTop10DoanDu(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.EVENT_DOAN_DU;
        yield return www;

        if (www.error == null)
        {
            string json = aes.Decrypt(www.text);
            HTTPGetTop10DoanDuRespone response = JsonMapper.ToObject<HTTPGetTop10DoanDuRespone>(json);
            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    KyNgoForm form = (KyNgoForm)GameMg.FormDictionary[FormName.KyNgoForm];
                    // The popup reads ServerDoanDuConfig from KyNgoForm's DaiLyHoangCungPage, so
                    // that page must exist when the reply arrives or the access throws.
                    TopHoangCungPopup.Create(response, form.DaiLyHoangCungPage.ServerDoanDuConfig);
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

    public void NhanThuongNapTienLanDau(OnRequest waitFunc)
    {
        // Sends only Aid and Token, reusing HTTPLatTheBaiRequest as the request shape.
        HTTPLatTheBaiRequest request = new HTTPLatTheBaiRequest();
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;
        string jsonSend = JsonMapper.ToJson(request);
        string url = LobbyURL + "/NhanThuongNapTienLanDau";
        SendRequest(url, jsonSend, waitFunc, true);
    }

}
