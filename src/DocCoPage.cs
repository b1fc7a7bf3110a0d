using LitJson;
using UnityEngine;

/// <summary>
/// The Độc Cô Cầu Bại challenge (Kỳ ngộ lv110): shows the current boss of the event
/// (ServerInfo.EventKhieuChienInfo), the challenges fought and the points gathered. A challenge
/// (free or paid) plays a battle; the rewards it won are shown when the battle ends. Trấn áp
/// weakens the boss.
/// </summary>
public class DocCoPage : MonoBehaviour
{
    public UILabel m_bossLabel;
    public UILabel m_soLanLabel;
    public UILabel m_tichLuyLabel;

    private HTTPDanhDocCoCauBaiResponse m_khieuChienResponse;

    public void SyncWithNetworkData(HTTPKyNgo110Response response)
    {
        string json = HTTP.Instance.UserInfo.Data.ServerInfo.EventKhieuChienInfo;
        HTTPEventKhieuChienInfo info = json.Length > 5 ? JsonMapper.ToObject<HTTPEventKhieuChienInfo>(json) : null;
        NhanVatCfg cfg;
        if (info != null && ConfigManager.instance.nhanVatCfgs.TryGetValue(info.CodeName, out cfg))
            m_bossLabel.text = cfg.TenHienThi;
        else
            m_bossLabel.text = string.Empty;

        m_soLanLabel.text = response.DanhDocCoCauBai.ToString();
        m_tichLuyLabel.text = response.TichLuyDocCo.ToString();
    }

    public void UpdateKhieuChien(HTTPDanhDocCoCauBaiResponse response)
    {
        m_khieuChienResponse = response;
        SyncWithNetworkData(response.UpdateKyNgo110Info);
    }

    public void ShowPhanThuongKhieuChien()
    {
        if (m_khieuChienResponse != null && m_khieuChienResponse.DanhSachPhanThuong.PhanThuongList.Count > 0)
        {
            DanhSachPhanThuongPopup.Create("Khiêu chiến Độc Cô Cầu Bại", "Chưởng môn nhận được:", m_khieuChienResponse.DanhSachPhanThuong);
        }
    }

    void KhieuChien(bool isFree)
    {
        HTTPDanhDocCoCauBaiRequest request = new HTTPDanhDocCoCauBaiRequest();
        request.IsFree = isFree;
        HTTP.Instance.RequestKhieuChienDocCo(request, HTTP.Instance.WaitForRequestKhieuChienDocCo);
    }

    void TranAp(int tranApKNB)
    {
        HTTPTranApDocCoCauBaiRequest request = new HTTPTranApDocCoCauBaiRequest();
        request.TranApKNB = tranApKNB;
        HTTP.Instance.RequestTranApDocCo(request, HTTP.Instance.WaitForRequestTranApDocCo);
    }

    public void OnKhieuChienClick() { KhieuChien(true); }
    public void OnKhieuChienKNBClick() { KhieuChien(false); }
    public void OnTranApClick() { TranAp(0); }
    public void OnTranApKNBClick() { TranAp(1); }
}
