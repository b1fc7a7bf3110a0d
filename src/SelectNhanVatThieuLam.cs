using UnityEngine;

/// <summary>
/// One hero of the Thiếu lâm line-up with the stats it fights with; an empty code is the preview
/// of the next slot still to be won, shown without a hero or stats; pressing it opens the draw
/// for that slot (SelectDoiHinhThieuLamPopup).
/// </summary>
public class SelectNhanVatThieuLam : MonoBehaviour
{
    public NhanVatAvatar avatar;
    public UILabel nameLabel;
    public UILabel mauLabel;
    public UILabel congLabel;
    public UILabel thuLabel;
    public UILabel noiLucLabel;
    public GameObject chiSoGroup;

    public void Set(string code, int mau, int cong, int thu, int noiLuc)
    {
        bool empty = string.IsNullOrEmpty(code);
        avatar.Set(empty ? "empty" : code, false);
        avatar.OnClick = empty ? (a => HTTP.Instance.GetXongPhaRandomList(HTTP.Instance.WaitForGetXongPhaRandomList)) : null;
        NhanVatCfg cfg;
        nameLabel.text = !empty && ConfigManager.instance.nhanVatCfgs.TryGetValue(code, out cfg) ? cfg.TenHienThi : string.Empty;
        mauLabel.text = mau.ToString();
        congLabel.text = cong.ToString();
        thuLabel.text = thu.ToString();
        noiLucLabel.text = noiLuc.ToString();
        chiSoGroup.SetActive(!empty);
    }
}
