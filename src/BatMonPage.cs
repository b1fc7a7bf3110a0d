using LitJson;
using UnityEngine;

/// <summary>
/// The Eight Gates (Bát môn): shows the title earned and the gate being opened
/// (Account.DanhHieuBatMon) with the keys held; the player fights the gate's guardian (tầm ma) or
/// unlocks the next gate with a VP_ChiaKhoaBatMon key.
/// </summary>
public class BatMonPage : MonoBehaviour
{
    private const string CHIA_KHOA_NAME = "VP_ChiaKhoaBatMon";

    public UILabel m_danhHieuLabel;
    public UILabel m_monKhaiLabel;
    public UILabel m_chiaKhoaLabel;

    public void SetupGUI()
    {
        BatMonInfo info = new BatMonInfo();
        string json = HTTP.Instance.UserInfo.Data.Account.DanhHieuBatMon;
        if (json.Length > 5)
        {
            info = JsonMapper.ToObject<BatMonInfo>(json);
        }

        m_danhHieuLabel.text = ConfigManager.instance.GetDanhHieuBatMonFormat(info.DanhHieuHienTai);
        m_monKhaiLabel.text = ConfigManager.BatMonGetName(info.MonKhai);

        HTTPGetUserInfoResponse.vatphamtieuthu vp = HTTP.Instance.UserInfo.Data.VatPhamTieuThu.Find(e => e.Name == CHIA_KHOA_NAME);
        m_chiaKhoaLabel.text = vp != null ? vp.Quantity.ToString() : "0";
    }

    public void OnTamMaClick()
    {
        HTTP.Instance.RequestBatMonTamMa(HTTP.Instance.WaitForBatMonTamMa);
    }

    public void OnMoKhoaClick()
    {
        HTTPGetUserInfoResponse.vatphamtieuthu vp = HTTP.Instance.UserInfo.Data.VatPhamTieuThu.Find(e => e.Name == CHIA_KHOA_NAME);
        if (vp == null || vp.Quantity <= 0)
        {
            MessagePopup.Create("Không đủ chìa khóa bát môn");
            return;
        }

        HTTPBatMonMoKhoaRequest request = new HTTPBatMonMoKhoaRequest();
        request.VatPhamID = vp.ID;
        HTTP.Instance.RequestBatMonMoKhoa(request, HTTP.Instance.WaitForBatMonMoKhoa);
    }
}
