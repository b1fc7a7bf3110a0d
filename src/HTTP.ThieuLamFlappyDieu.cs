/*
 * Client-side request and response handling for the DatCuoc match calls, the ShareFB reward,
 * PhanRaTrangBi, DungLuyenTrangBi, DoiThanLongLenh, the FlappyDieu game and the ThieuLam and
 * XongPha calls. Each sender fills a request object with the player's AID and access token plus
 * its own fields, serializes it with LitJson, appends an endpoint path to BattleURL or LobbyURL
 * and passes it to SendRequest with the caller's OnRequest delegate. Each WaitFor coroutine yields
 * the WWW, decrypts the body with aes, parses the JSON and either updates UserInfo and the
 * relevant form or calls one of three failure handlers. The FlappyDieu calls share state:
 * StartFlappyDieu's handler stores the start response, and EndFlappyDieu reads its FlappyId, so a
 * start must succeed before an end is sent.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using LitJson;
using System.Security.Cryptography;

public partial class HTTP : MonoBehaviour
{
    //+ Code xử lý giải đấu tập thể
    public void GetInfoDatCuocTranDauTapThe(OnRequest waitFunc, int tran_dau_id, int vong_dau)
    {
        // Asks the server for the player's current state on one team match in one round; the
        // handler relies on the response echoing VongDauID and TranDauID to find that match
        // locally.
        var request_obj = new HTTPGetInfoDatCuocRequest();
        request_obj.Aid = UserInfo.AID;
        request_obj.Token = UserInfo.AccessToken;
        request_obj.TranDauID = tran_dau_id;
        // checkUserResponse is dereferenced here, so the user check must have finished before any
        // of the DatCuoc senders run.
        request_obj.ServerID = this.checkUserResponse.ServerID;
        request_obj.VongDauID = vong_dau;
        var json_send = JsonMapper.ToJson(request_obj);
        // The DatCuoc and FlappyDieu endpoints, along with DanhThieuLam, go to BattleURL; the
        // other calls in this class go to LobbyURL.
        string url = this.BattleURL + "/GetInfoDatCuocTranDauTapThe";
        SendRequest(url, json_send, waitFunc, true);
    }
    public IEnumerator WaitForGetInfoDatCuocTranDauTapThe(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.GETINFO_DAT_CUOC_TAP_THE;
        yield return www;
        if (www.error == null)
        {
            string json = aes.Decrypt(www.text);
            HTTPGetInfoDatCuocResponse response = JsonMapper.ToObject<HTTPGetInfoDatCuocResponse>(json);
            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    // VongDauID is used as a list index into ListVongDau, not looked up by ID, so
                    // the server's round number must equal the round's position in the locally
                    // cached GiaiDauInfoResponse; a value outside the list throws before any popup
                    // is shown.
                    var trandau = Instance.GiaiDauInfoResponse.GiaiTapThe.ListVongDau[response.VongDauID].ListTranDau
                        .Find(e => { return e.ID == response.TranDauID; });
                    if (trandau != null)
                    {
                        // Cua 0 opens the popup with both server labels and the flags false and
                        // true; any nonzero Cua opens it with one label and the flags true and
                        // false. For example, Server1 = 3 and Server1Name "Alpha" give the label
                        // "s3.Alpha".
                        if(response.Cua == 0)
                        {
                            DatCuocPopup.Create(false, string.Format("s{0}.{1}", trandau.Server1, trandau.Server1Name), string.Format("s{0}.{1}", trandau.Server2, trandau.Server2Name), response.TranDauID, true);
                        }
                        else 
                        {
                            // The name starts empty, so a Cua other than 0, 1 or 2 still opens the
                            // single-label popup, but with an empty label.
                            string name = string.Empty;
                            if (response.Cua == 1) name = string.Format("s{0}.{1}", trandau.Server1, trandau.Server1Name);
                            else if(response.Cua == 2) name = string.Format("s{0}.{1}", trandau.Server2, trandau.Server2Name);

                            DatCuocPopup.Create(true, name, string.Empty, response.TranDauID, false);
                        }
                    }
                    // Success is reported on any OK response, whether or not the match was found
                    // in the local list.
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
    /// Places a choice on a team match: Cua carries the chosen side in the same 1 or 2 sense read
    /// by the info handler, and no round number is sent.
    /// </summary>
    public void RequestDatCuocTranDauTapThe(OnRequest waitFunc, int tran_dau_id, int cua)
    {
        var request_obj = new HTTPDatCuocRequest();
        request_obj.Aid = UserInfo.AID;
        request_obj.Token = UserInfo.AccessToken;
        request_obj.TranDauID = tran_dau_id;
        request_obj.ServerID = this.checkUserResponse.ServerID;
        request_obj.Cua = cua;
        var json_send = JsonMapper.ToJson(request_obj);
        string url = this.BattleURL + "/RequestDatCuocTranDauTapThe";
        SendRequest(url, json_send, waitFunc, true);
    }
    public IEnumerator WaitForRequestDatCuocTranDauTapThe(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.DAT_CUOC_TAP_THE;
        yield return www;
        if (www.error == null)
        {
            string json = aes.Decrypt(www.text);
            // The reply is parsed as a full user-info response, so a successful call refreshes the
            // whole local account snapshot rather than a single balance.
            HTTPGetUserInfoResponse response = JsonMapper.ToObject<HTTPGetUserInfoResponse>(json);
            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    UserInfo.UpdateData(response);
                    // A direct cast is used, so the LienServerForm entry in FormDictionary must be
                    // of that type or the cast throws before the popup is closed.
                    var form = (LienServerForm)gameMg.FormDictionary[FormName.LienServerForm];
                    // The account panel on the form is resynced after UserInfo has been updated,
                    // so it shows the post-request values.
                    form.SyncAccountInfo();

                    // The DatCuoc popup is released before the confirmation message is created, so
                    // the message does not sit under a popup that is about to close.
                    DatCuocPopup.Release();
                    MessagePopup.Create("Đặt cược thành công!");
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
    /// Identical payload to the team version; only the endpoint path and the request code used by
    /// its handler differ.
    /// </summary>
    public void RequestDatCuocTranDauCaNhan(OnRequest waitFunc, int tran_dau_id, int cua)
    {
        var request_obj = new HTTPDatCuocRequest();
        request_obj.Aid = UserInfo.AID;
        request_obj.Token = UserInfo.AccessToken;
        request_obj.TranDauID = tran_dau_id;
        request_obj.ServerID = this.checkUserResponse.ServerID;
        request_obj.Cua = cua;
        var json_send = JsonMapper.ToJson(request_obj);
        string url = this.BattleURL + "/RequestDatCuocTranDauCaNhan";
        SendRequest(url, json_send, waitFunc, true);
    }
    /// <summary>
    /// Mirrors the team handler step for step; only the request code DAT_CUOC_CA_NHAN differs, so
    /// success and failure callbacks can tell the two calls apart.
    /// </summary>
    public IEnumerator WaitForRequestDatCuocTranDauCaNhan(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.DAT_CUOC_CA_NHAN;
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
                    var form = (LienServerForm)gameMg.FormDictionary[FormName.LienServerForm];
                    form.SyncAccountInfo();

                    DatCuocPopup.Release();
                    MessagePopup.Create("Đặt cược thành công!");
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
    //- Code xử lý giải đấu tập thể

    public void NhanThuongShareFB(OnRequest waitFunc)
    {
        // Reuses HTTPThamBaiDeNhatRequest as the payload type, filling only AID, token and
        // DayInYear.
        var request_obj = new HTTPThamBaiDeNhatRequest();
        request_obj.Aid = UserInfo.AID;
        request_obj.Token = UserInfo.AccessToken;
        // The day is taken from the server-synced clock rather than the device clock and ranges
        // from 1 to 366; for example, a server date of 1 February gives 32.
        request_obj.DayInYear = UserInfo.GetServerTimeNow().DayOfYear;
        var json_send = JsonMapper.ToJson(request_obj);
        string url = this.LobbyURL + "/NhanThuongShareFB";
        SendRequest(url, json_send, waitFunc, true);
    }
    public IEnumerator WaitForNhanThuongShareFB(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.NHAN_THUONG_SHAREFB;
        yield return www;
        if (www.error == null)
        {
            string json = aes.Decrypt(www.text);
            // The reply is a reward-list response: PhanThuongList feeds the popup and
            // UpdateUserInfo carries the refreshed account data.
            HTTPDanhSachPhanThuongResponse response = JsonMapper.ToObject<HTTPDanhSachPhanThuongResponse>(json);
            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    // The reward popup is created from the response itself, so it shows the
                    // server's list whatever the local state holds.
                    DanhSachPhanThuongPopup.Create("Phần thưởng ShareFB", "Chưởng môn đã nhận được", response);
                    UserInfo.UpdateData(response.UpdateUserInfo);

                    var RankMonPhaiForm = (LienServerForm)GameMg.FormDictionary[FormName.LienServerForm];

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
    /// Sends the list of item IDs to break down in one request under the trangBiList field of the
    /// sell request type; the reply is handled by WaitForPhanRaTrangBi below.
    /// </summary>
    public void PhanRaTrangBi(OnRequest waitFunc, List<int> listTrangBi)
    {
        var request_obj = new HTTPSellTrangBiRequest();
        request_obj.Aid = UserInfo.AID;
        request_obj.Token = UserInfo.AccessToken;
        request_obj.trangBiList = listTrangBi;
        var json_send = JsonMapper.ToJson(request_obj);
        string url = this.LobbyURL + "/PhanRaTrangBi";
        SendRequest(url, json_send, waitFunc, true);
    }

    /// <summary>
    /// Requests the player's current FlappyDieu score text; the reply is handled by
    /// WaitForGetScoreFlappyDieu further down.
    /// </summary>
    public void GetScoreFlappyDieu(OnRequest waitFunc)
    {
        var request_obj = new HTTPFlappyDieuRequest();
        request_obj.Aid = UserInfo.AID;
        request_obj.Token = UserInfo.AccessToken;
        var json_send = JsonMapper.ToJson(request_obj);
        string url = this.BattleURL + "/GetScoreFlappyDieu";
        SendRequest(url, json_send, waitFunc, true);
    }

    public IEnumerator WaitForPhanRaTrangBi(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.PHAN_RA_TRANG_BI;
        yield return www;
        if (www.error == null)
        {
            string json = aes.Decrypt(www.text);
            HTTPDanhSachPhanThuongResponse response = JsonMapper.ToObject<HTTPDanhSachPhanThuongResponse>(json);
            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    // The account is updated and the PhanRaTrangBi form is forced active before
                    // the result popup is created, so the popup opens over a form that shows the
                    // new inventory.
                    UserInfo.UpdateData(response.UpdateUserInfo);
                    GameMg.ForceActiveForm(FormName.PhanRaTrangBiForm);
                    OnRequestSuccess(request_code);
                    // PhanThuongList is read without a null check, so an OK reply must always
                    // include the list, possibly empty. An empty list shows a plain message
                    // instead of an empty reward popup.
                    if (response.PhanThuongList.Count == 0)
                    {
                        MessagePopup.Create(string.Format("Đã phân rã, đáng tiếc không thu được nguyên liệu dung luyện nào!", response.ErrorMsg));
                    }
                    else
                    {
                        DanhSachPhanThuongPopup.Create("Phân rã trang bị thành công", "Chưởng môn đã nhận được:", response);
                    }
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
    //HTTP dung luyện
    public void DungLuyenTrangBi(OnRequest waitFunc, int trangbi_id, int loai_thuoc_tinh, int nguyenlieu_id, int hoadiem_id, int hoadiem_count)
    {
        // Sends the item to refine, the attribute type to change, the material item, and the
        // HoaDiem item ID with how many of it to spend.
        var request_obj = new HTTPDungLuyenRequest();
        request_obj.Aid = UserInfo.AID;
        request_obj.Token = UserInfo.AccessToken;
        request_obj.TrangBiId = trangbi_id;
        request_obj.LoaiThuocTinh = loai_thuoc_tinh;
        request_obj.NguyenLieuId = nguyenlieu_id;
        request_obj.HoaDiemId = hoadiem_id;
        request_obj.HoaDiemCount = hoadiem_count;
        var json_send = JsonMapper.ToJson(request_obj);
        string url = this.LobbyURL + "/DungLuyenTrangBi";
        SendRequest(url, json_send, waitFunc, true);
    }
    public IEnumerator WaitForDungLuyenTrangBi(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.DUNG_LUYEN_TRANG_BI;
        yield return www;
        if (www.error == null)
        {
            string json = aes.Decrypt(www.text);
            // The reply is a full user-info response; on OK its ErrorMsg field also carries the
            // outcome of the refine attempt as text.
            HTTPGetUserInfoResponse response = JsonMapper.ToObject<HTTPGetUserInfoResponse>(json);
            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    UserInfo.UpdateData(response);

                    // The form is fetched by direct cast, so the DungLuyenTrangBiForm entry must
                    // be of that type.
                    var DungLuyenTrangBiForm = (DungLuyenTrangBiForm)GameMg.FormDictionary[FormName.DungLuyenTrangBiForm];
                    // The helper selections are reset and the form is forced active before the
                    // outcome callback, so the callback works on a cleared, visible form.
                    DungLuyenTrangBiForm.ResetDungluyenHoTro();
                    GameMg.ForceActiveForm(FormName.DungLuyenTrangBiForm);
                    // Only the exact, case-sensitive string "true" counts as a successful refine;
                    // "True", an empty string or any other text passes false.
                    if (response.ErrorMsg == "true")
                    {
                        DungLuyenTrangBiForm.OnDungLuyenRequestSuccess(true);
                    }
                    else
                    {
                        DungLuyenTrangBiForm.OnDungLuyenRequestSuccess(false);
                    }
                    // OnRequestSuccess is reported for both refine outcomes, because a failed
                    // refine is still a successful request.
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
    //HTTP cửa hàng vật phẩm
    public void DoiThanLongLenh(OnRequest waitFunc, string LeBaoCodeName, int thanLongLenhID)
    {
        // LeBaoCodeName names the package being exchanged and thanLongLenhID identifies the item
        // being spent on it.
        var request_obj = new HTTPDoiThanLongLenhRequest();
        request_obj.Aid = UserInfo.AID;
        request_obj.Token = UserInfo.AccessToken;
        request_obj.LeBaoCodeName = LeBaoCodeName;
        request_obj.ThanLongLenhID = thanLongLenhID;
        var json_send = JsonMapper.ToJson(request_obj);
        string url = this.LobbyURL + "/DoiThanLongLenh";
        SendRequest(url, json_send, waitFunc, true);
    }
    public IEnumerator WaitForDoiThanLongLenh(WWW www)
    {
        // This handler reports under the BUY_LE_BAO request code, so success and failure callbacks
        // treat it as that request.
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.BUY_LE_BAO;
        yield return www;
        if (www.error == null)
        {
            string json = aes.Decrypt(www.text);
            HTTPDanhSachPhanThuongResponse response = JsonMapper.ToObject<HTTPDanhSachPhanThuongResponse>(json);
            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    // UserInfo is updated before the reward popup is created and the CuaHang form
                    // is forced active, so the shop reopens on the new balances.
                    UserInfo.UpdateData(response.UpdateUserInfo);
                    DanhSachPhanThuongPopup.Create("Đổi vật phẩm thành công", "Chúc mừng chưởng môn đã nhận được :", response);
                    gameMg.ForceActiveForm(FormName.CuaHangForm);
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

    public IEnumerator WaitForGetScoreFlappyDieu(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.GET_SCORE_FLAPPY_DIEU;
        yield return www;
        if (www.error == null)
        {
            string json = aes.Decrypt(www.text);
            HTTPFlappyDieuResponse response = JsonMapper.ToObject<HTTPFlappyDieuResponse>(json);
            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    // The latest score response is kept in FlappyDieuResponse;
                    // WaitForEndFlappyDieu overwrites the same field after a run.
                    this.FlappyDieuResponse = response;
                    // The as-cast yields null if the entry is not a LuyenCongForm, and the form
                    // update is then skipped; the lookup itself must still find the key.
                    LuyenCongForm form = (GameMg.FormDictionary[FormName.LuyenCongForm] as LuyenCongForm);
                    // Message1 and Message2 are passed to the form unchanged as display text.
                    if (form != null) form.UpdateFlappyDieu(response.Message1, response.Message2);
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

    public void StartFlappyDieu(OnRequest waitFunc)
    {
        // Carries only AID and token; the run ID comes back in the response rather than being
        // chosen on the client.
        var request_obj = new HTTPFlappyDieuRequest();
        request_obj.Aid = UserInfo.AID;
        request_obj.Token = UserInfo.AccessToken;
        var json_send = JsonMapper.ToJson(request_obj);
        string url = this.BattleURL + "/StartFlappyDieu";
        SendRequest(url, json_send, waitFunc, true);
    }

    public IEnumerator WaitForStartFlappyDieu(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.START_FLAPPY_DIEU;
        yield return www;
        if (www.error == null)
        {
            string json = aes.Decrypt(www.text);
            HTTPFlappyDieuStartResponse response = JsonMapper.ToObject<HTTPFlappyDieuStartResponse>(json);
            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    // Storing the start response is what lets EndFlappyDieu send this run's
                    // FlappyId; a second start replaces it, so only the latest run can be ended
                    // with a matching ID.
                    this.FlappyDieuStartResponse = response;
                    // The start reply may or may not include updated account data, and the account
                    // is touched only when it is present.
                    if (response.updateUserInfo != null) UserInfo.UpdateData(response.updateUserInfo);

                    LuyenCongForm form = (GameMg.FormDictionary[FormName.LuyenCongForm] as LuyenCongForm);
                    // The form starts the game only after the start response has been stored, so
                    // the run never begins without its FlappyId in place.
                    if(form != null) form.StartFlappyDieu();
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
    /// Reports a finished run's score together with the run ID and a checksum built from both.
    /// </summary>
    public void EndFlappyDieu(OnRequest waitFunc, int score)
    {
        var request_obj = new HTTPFlappyDieuEndRequest();
        request_obj.Aid = UserInfo.AID;
        request_obj.Token = UserInfo.AccessToken;
        request_obj.Score = score;
        // Without a stored start response, FlappyId keeps the default value of the request
        // object's field.
        if (this.FlappyDieuStartResponse != null) request_obj.FlappyId = this.FlappyDieuStartResponse.FlappyId;
        // SyncKey is the MD5 of the FlappyId text, the score text and a fixed salt string, joined
        // in that order; the server must build the same string. For example, FlappyId 12 and score
        // 7 hash "127" followed by the salt.
        request_obj.SyncKey = Md5.Md5Sum(request_obj.FlappyId + score.ToString() + "SYNC_KEY_SALT_PLACEHOLDER");
        var json_send = JsonMapper.ToJson(request_obj);
        string url = this.BattleURL + "/EndFlappyDieu";
        SendRequest(url, json_send, waitFunc, true);
    }

    public IEnumerator WaitForEndFlappyDieu(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.END_FLAPPY_DIEU;
        yield return www;
        if (www.error == null)
        {
            string json = aes.Decrypt(www.text);
            HTTPFlappyDieuResponse response = JsonMapper.ToObject<HTTPFlappyDieuResponse>(json);
            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    // The end response replaces the score response stored by
                    // WaitForGetScoreFlappyDieu, so later reads see the post-run values.
                    this.FlappyDieuResponse = response;
                    LuyenCongForm form = (GameMg.FormDictionary[FormName.LuyenCongForm] as LuyenCongForm);
                    // The form is given the end messages before any reward popup is created, so
                    // the popup appears over the finished game screen.
                    if (form != null) form.EndFlappyDieu(response.Message1, response.Message2);
                    // A reward block is optional; inside it, the account update and the popup are
                    // each guarded separately, so a reward with an empty list updates the account
                    // without a popup.
                    if (response.PhanThuong != null)
                    {
                        if (response.PhanThuong.UpdateUserInfo != null) UserInfo.UpdateData(response.PhanThuong.UpdateUserInfo);
                        if (response.PhanThuong.PhanThuongList != null && response.PhanThuong.PhanThuongList.Count > 0)
                            DanhSachPhanThuongPopup.Create("Phần thưởng", "Chúc mừng chưởng môn đạt được phần thưởng:", response.PhanThuong);
                    }
                    OnRequestSuccess(request_code);
                }
                else
                {
                    // On a server error the form is still told the run ended, with empty messages,
                    // so the game screen leaves its running state; network and parse failures do
                    // not reach this call.
                    OnRequestFailByServerResult(request_code, response.ErrorCode, response.ErrorMsg);
                    LuyenCongForm form = (GameMg.FormDictionary[FormName.LuyenCongForm] as LuyenCongForm);
                    if (form != null) form.EndFlappyDieu(string.Empty, string.Empty);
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

    public void GetTopFlappyDieu(OnRequest waitFunc)
    {
        // Carries only AID and token; the whole ranking comes back in the reply.
        var request_obj = new HTTPFlappyDieuRequest();
        request_obj.Aid = UserInfo.AID;
        request_obj.Token = UserInfo.AccessToken;
        var json_send = JsonMapper.ToJson(request_obj);
        string url = this.BattleURL + "/GetTopFlappyDieu";
        SendRequest(url, json_send, waitFunc, true);
    }

    public IEnumerator WaitForGetTopFlappyDieu(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.GET_TOP_FLAPPY_DIEU;
        yield return www;
        if (www.error == null)
        {
            string json = aes.Decrypt(www.text);
            HTTPFlappyDieuTopResponse response = JsonMapper.ToObject<HTTPFlappyDieuTopResponse>(json);
            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    // The top list is not cached here; each call opens a new popup built from the
                    // reply.
                    FlappyDieuTopPopup.Create(response);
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
    /// Fetches the ThieuLam state; the reply has the same XongPha info shape as the start, select
    /// and guide replies below.
    /// </summary>
    public void GetThieuLamInfo(OnRequest waitFunc)
    {
        var request_obj = new HTTPGetInfoThieuLamRequest();
        request_obj.Aid = UserInfo.AID;
        request_obj.Token = UserInfo.AccessToken;
        var json_send = JsonMapper.ToJson(request_obj);
        string url = this.LobbyURL + "/GetThieuLamInfo";
        SendRequest(url, json_send, waitFunc, true);
    }

    public IEnumerator WaitForGetThieuLamInfo(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.GET_THIEU_LAM_INFO;
        yield return www;
        if (www.error == null)
        {
            string json = aes.Decrypt(www.text);
            HTTXongPhaInfoResponse response = JsonMapper.ToObject<HTTXongPhaInfoResponse>(json);
            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    // The as-cast result is used without a null check, so the ThieuLamForm entry
                    // must exist and be a ThieuLamForm, or the sync throws.
                    ThieuLamForm form = (GameMg.FormDictionary[FormName.ThieuLamForm] as ThieuLamForm);
                    form.SyncWithNetworkData(response);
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

    public void StartThieuLam(OnRequest waitFunc)
    {
        // Uses the same AID-and-token request type as the XongPha list, refresh, DanhThieuLam,
        // guide and top-list calls; those calls differ only in endpoint path.
        var request_obj = new HTTPStartThieuLamRequest();
        request_obj.Aid = UserInfo.AID;
        request_obj.Token = UserInfo.AccessToken;
        var json_send = JsonMapper.ToJson(request_obj);
        string url = this.LobbyURL + "/StartThieuLam";
        SendRequest(url, json_send, waitFunc, true);
    }

    public IEnumerator WaitForStartThieuLam(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.START_THIEU_LAM;
        yield return www;
        if (www.error == null)
        {
            string json = aes.Decrypt(www.text);
            HTTXongPhaInfoResponse response = JsonMapper.ToObject<HTTXongPhaInfoResponse>(json);
            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    // Starting reuses the info handler's form sync, so the form rebuilds from
                    // whatever state the server returns after the start.
                    ThieuLamForm form = (GameMg.FormDictionary[FormName.ThieuLamForm] as ThieuLamForm);
                    form.SyncWithNetworkData(response);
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

    public void GetXongPhaRandomList(OnRequest waitFunc)
    {
        // Requests the current candidate list for the XongPha team choice, which the handler shows
        // in a selection popup.
        var request_obj = new HTTPStartThieuLamRequest();
        request_obj.Aid = UserInfo.AID;
        request_obj.Token = UserInfo.AccessToken;
        var json_send = JsonMapper.ToJson(request_obj);
        string url = this.LobbyURL + "/GetXongPhaRandomList";
        SendRequest(url, json_send, waitFunc, true);
    }

    public IEnumerator WaitForGetXongPhaRandomList(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.GET_XONG_PHA_RANDOM_LIST;
        yield return www;
        if (www.error == null)
        {
            string json = aes.Decrypt(www.text);
            HTTXongPhaInfoResponse response = JsonMapper.ToObject<HTTXongPhaInfoResponse>(json);
            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    // The popup is built from the whole info response; choosing from it leads to
                    // SelectXongPhaDoiHinh.
                    SelectDoiHinhThieuLamPopup.Create(response);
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
    /// nv_code is sent as SelectNhanVat, the code of the chosen entry from the candidate popup.
    /// </summary>
    public void SelectXongPhaDoiHinh(OnRequest waitFunc, string nv_code)
    {
        var request_obj = new HTTPSelectDoiHinhXongPhaRequest();
        request_obj.Aid = UserInfo.AID;
        request_obj.Token = UserInfo.AccessToken;
        request_obj.SelectNhanVat = nv_code;
        var json_send = JsonMapper.ToJson(request_obj);
        string url = this.LobbyURL + "/SelectXongPhaDoiHinh";
        SendRequest(url, json_send, waitFunc, true);
    }

    public IEnumerator WaitForSelectXongPhaDoiHinh(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.SELECT_XONG_PHA_DOI_HINH;
        yield return www;
        if (www.error == null)
        {
            string json = aes.Decrypt(www.text);
            HTTXongPhaInfoResponse response = JsonMapper.ToObject<HTTXongPhaInfoResponse>(json);
            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    // The form is synced before the selection popup is released, so the form
                    // already shows the new lineup when the popup closes.
                    ThieuLamForm form = (GameMg.FormDictionary[FormName.ThieuLamForm] as ThieuLamForm);
                    form.SyncWithNetworkData(response);
                    SelectDoiHinhThieuLamPopup.Release();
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

    public void NewXongPhaRandomList(OnRequest waitFunc)
    {
        // Asks the server to replace the current candidate list; unlike GetXongPhaRandomList, the
        // reply also carries account changes.
        var request_obj = new HTTPStartThieuLamRequest();
        request_obj.Aid = UserInfo.AID;
        request_obj.Token = UserInfo.AccessToken;
        var json_send = JsonMapper.ToJson(request_obj);
        string url = this.LobbyURL + "/NewXongPhaRandomList";
        SendRequest(url, json_send, waitFunc, true);
    }

    public IEnumerator WaitForNewXongPhaRandomList(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.NEW_XONG_PHA_RANDOM_LIST;
        yield return www;
        if (www.error == null)
        {
            string json = aes.Decrypt(www.text);
            // The reply wraps an XongPha info response in UpdateXongPhaResponse and account data
            // in PhanThuong.
            HTTPDanhThieuLamResponse response = JsonMapper.ToObject<HTTPDanhThieuLamResponse>(json);
            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    // A new selection popup is created from the refreshed list.
                    SelectDoiHinhThieuLamPopup.Create(response.UpdateXongPhaResponse);
                    // PhanThuong is read without a null check, so an OK reply must include it for
                    // the account update to run.
                    UserInfo.UpdateData(response.PhanThuong.UpdateUserInfo);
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

    public void DanhThieuLam(OnRequest waitFunc)
    {
        // Starts a ThieuLam battle; unlike the other ThieuLam calls, it is sent to BattleURL.
        var request_obj = new HTTPStartThieuLamRequest();
        request_obj.Aid = UserInfo.AID;
        request_obj.Token = UserInfo.AccessToken;
        var json_send = JsonMapper.ToJson(request_obj);
        string url = this.BattleURL + "/DanhThieuLam";
        SendRequest(url, json_send, waitFunc, true);
    }

    public IEnumerator WaitForDanhThieuLam(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.DANH_THIEU_LAM;
        yield return www;
        if (www.error == null)
        {
            string json = aes.Decrypt(www.text);
            HTTPDanhThieuLamResponse response = JsonMapper.ToObject<HTTPDanhThieuLamResponse>(json);
            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    // The account is updated from the reward block before the battle is shown; as
                    // elsewhere, PhanThuong must be present on OK.
                    UserInfo.UpdateData(response.PhanThuong.UpdateUserInfo);
                    // The battle form is made active only when it is not already active, so a
                    // repeat battle does not reassign the active form.
                    if (GameMg.ActiveForm != FormName.HacMocNhaiBattleForm) GameMg.ActiveForm = FormName.HacMocNhaiBattleForm;
                    var hatocnhaiBattleForm = GameMg.FormDictionary[FormName.HacMocNhaiBattleForm] as HacMocNhaiBattleForm;
                    // The battle form replays BattleHistory and also receives the whole response,
                    // which holds the reward data; the as-cast skips playback if the entry is not
                    // a HacMocNhaiBattleForm.
                    if (hatocnhaiBattleForm != null) hatocnhaiBattleForm.PlayGame(response.BattleHistory, true, response);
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

    public void GetHuongDanThieuLam(OnRequest waitFunc)
    {
        // Requests guide text for the ThieuLam mode.
        var request_obj = new HTTPStartThieuLamRequest();
        request_obj.Aid = UserInfo.AID;
        request_obj.Token = UserInfo.AccessToken;
        var json_send = JsonMapper.ToJson(request_obj);
        string url = this.LobbyURL + "/GetHuongDanThieuLam";
        SendRequest(url, json_send, waitFunc, true);
    }

    public IEnumerator WaitForGetHuongDanThieuLam(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.GET_HUONG_DAN_THIEU_LAM;
        yield return www;
        if (www.error == null)
        {
            string json = aes.Decrypt(www.text);
            HTTXongPhaInfoResponse response = JsonMapper.ToObject<HTTXongPhaInfoResponse>(json);
            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    // On OK, the guide text arrives in ErrorMsg and is shown in a long message
                    // popup under a fixed title.
                    LongMessageOKPopup.Create("Xông phá thiếu lâm", response.ErrorMsg);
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

    public void GetTopXongPha(OnRequest waitFunc)
    {
        // Requests the XongPha ranking with the same AID-and-token request type as the other
        // ThieuLam calls, sent to LobbyURL.
        var request_obj = new HTTPStartThieuLamRequest();
        request_obj.Aid = UserInfo.AID;
        request_obj.Token = UserInfo.AccessToken;
        var json_send = JsonMapper.ToJson(request_obj);
        string url = this.LobbyURL + "/GetTopXongPha";
        SendRequest(url, json_send, waitFunc, true);
    }

}
