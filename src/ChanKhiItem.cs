using UnityEngine;

/// <summary>
/// One orb (chân khí). Set fills it from the player's orb, or from a code and level alone (reward
/// and shop views, no owned orb behind it); a null orb leaves it empty, so ChanKhiData is null. A
/// click adds the orb as material on NangCapChanKhiForm, else (when the item was set to show it)
/// opens its ChanKhiPopup.
/// </summary>
public class ChanKhiItem : MonoBehaviour
{
    public UISprite border, avatar;
    public UISprite chiSoIcon;
    public UILabel nameLabel;
    public UILabel levelLabel;

    private HTTPGetUserInfoResponse.orb chanKhiData;
    public HTTPGetUserInfoResponse.orb ChanKhiData
    {
        get { return chanKhiData; }
    }

    private bool m_isActive = true;
    private bool m_showPopup = true;

    public void Set(HTTPGetUserInfoResponse.orb o, bool showPopup = true)
    {
        m_showPopup = showPopup;
        chanKhiData = o;
        if (o == null)
        {
            border.spriteName = "frame_nau_111";
            avatar.spriteName = "OtherAvatar_Empty";
            nameLabel.text = string.Empty;
            levelLabel.text = string.Empty;
            return;
        }

        int hang = 0;
        ChanKhiCfg cfg;
        if (ConfigManager.instance.chanKhiCfgs.TryGetValue(o.Name, out cfg))
        {
            hang = cfg.Hang;
            nameLabel.text = cfg.TenHienThi;
            chiSoIcon.spriteName = "icon_" + cfg.LoaiPhuTro + "_plus";
        }
        border.spriteName = (hang >= 1 && hang <= 4) ? "frame_cap" + hang + "_111" : "frame_nau_111";
        avatar.spriteName = o.Name;
        levelLabel.text = o.Level.ToString();
    }

    public void Set(string code, int level)
    {
        HTTPGetUserInfoResponse.orb o = new HTTPGetUserInfoResponse.orb();
        o.Name = code;
        o.Level = level;
        Set(o);
    }

    public void SetActive(bool isActive)
    {
        m_isActive = isActive;
        Color color = isActive ? new Color(1f, 1f, 1f) : new Color(0.3f, 0.3f, 0.3f);
        border.color = color;
        avatar.color = color;
    }

    public void OnBtnClick()
    {
        if (chanKhiData == null || m_isActive == false)
        {
            return;
        }

        if (GameManager.Instance.ActiveForm == FormName.NangCapChanKhiForm)
        {
            NangCapChanKhiForm form = (NangCapChanKhiForm)GameManager.Instance.FormDictionary[FormName.NangCapChanKhiForm];
            if (form.targetChanKhi != this)
            {
                form.OnSelectChanKhi(chanKhiData);
                SetActive(false);
            }
        }
        else if (m_showPopup)
        {
            ChanKhiPopup.Create("Thông tin Chân khí", chanKhiData, -1, true);
        }
    }

    // The exchange button of a row on ChanKhiForm's true-essence tab: essence buys this orb.
    public void OnDoiChanNguyenClick()
    {
        HTTPGetUserInfoResponse.vatphamtieuthu nguyen = HTTP.Instance.UserInfo.Data.VatPhamTieuThu.Find(e => e.Name == "VP_ChanNguyen");
        HTTP.Instance.DoiChanNguyen(HTTP.Instance.WaitForDoiChanNguyen, chanKhiData.Name, nguyen != null ? nguyen.ID : 0);
    }

    // The upgrade and re-roll buttons of an owned orb.
    public void OnNangCapClick()
    {
        NangCapChanKhiForm form = (NangCapChanKhiForm)GameManager.Instance.FormDictionary[FormName.NangCapChanKhiForm];
        form.TargetChanKhiID = chanKhiData.ID;
        GameManager.Instance.ActiveForm = FormName.NangCapChanKhiForm;
    }

    public void OnEpPhamClick()
    {
        OrbEpPhamForm form = (OrbEpPhamForm)GameManager.Instance.FormDictionary[FormName.OrbEpPhamForm];
        form.Set(chanKhiData.ID);
        GameManager.Instance.ActiveForm = FormName.OrbEpPhamForm;
    }
}
