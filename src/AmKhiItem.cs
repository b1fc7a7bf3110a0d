/*
 * Displays one amkhi record: a background sprite chosen by Hang, an effect prefab looked up in
 * config by name, an icon, and name, warning and special-stat labels. Set(record) fills all of
 * these. Set(name, hang) builds a record and defers to Set(record) for configured names, shows
 * only the Hang background for other names with a positive hang, or clears for "lock". ItemClick
 * goes to OnClick subscribers if there are any, otherwise to AmKhiPopup. SetActive dims or
 * restores every child sprite.
 */
using UnityEngine;
using System;
using System.IO;

public class AmKhiItem : MonoBehaviour
{
    public UISprite BGHangSprite;
    public UISprite IconHangSprite;
    public UILabel NameLabel;
    public UILabel WarningLabel;
    public UILabel ChiSoDacBietLabel;

    /// <summary>
    /// Effect instance parented under this item and destroyed by Clear and by both Set overloads.
    /// </summary>
    GameObject m_amKhiVisual;
    bool m_isActive = true;
    /// <summary>
    /// Every assignment in this class uses a non-null record, so AmKhiData never returns null.
    /// </summary>
    private HTTPGetUserInfoResponse.amkhi mAmKhiData = new HTTPGetUserInfoResponse.amkhi();
    public HTTPGetUserInfoResponse.amkhi AmKhiData
    {
        get
        {
            return mAmKhiData;
        }
    }

    void Start()
    {

    }

    void Update()
    {

    }

    /// <summary>
    /// Disabling the TweenColor components first keeps them from animating over the dark 0.2 grey
    /// tint. Enabling restores white. Inactive children are included.
    /// </summary>
    public void SetActive(bool isActive)
    {
        m_isActive = isActive;
        if (!isActive)
        {
            var com = GetComponentsInChildren<TweenColor>(true);
            for (int i = 0; i < com.Length; i++)
            {
                com[i].enabled = false;
            }

            var sprites1 = GetComponentsInChildren<UISprite>(true);
            for (int i = 0; i < sprites1.Length; i++)
            {
                sprites1[i].color = new Color(0.2f, 0.2f, 0.2f);
            }          
        }
        else
        {
            var com = GetComponentsInChildren<TweenColor>(true);
            for (int i = 0; i < com.Length; i++)
            {
                com[i].enabled = true;
            }

			var sprites1 = GetComponentsInChildren<UISprite>(true);
            for(int i = 0; i < sprites1.Length; i++)
            {
                sprites1[i].color = new Color(1,1,1);
            }
        }
    }
    
    public event Action<AmKhiItem> OnClick;

    /// <summary>
    /// A subscriber replaces the default popup entirely. On DanTranForm the popup gets only the ID
    /// with false; elsewhere it gets the full record with true.
    /// </summary>
    public void ItemClick()
    {
        if (OnClick != null)
        {
            OnClick(this);
        }
        else if (ConfigManager.instance.otherCfg.AmKhiCfg.DAmKhi.ContainsKey(mAmKhiData.Name))
        {
            if (GameManager.Instance.ActiveForm == FormName.DanTranForm)
            {
                AmKhiPopup.Create(mAmKhiData.ID, false);
            }
            else
            {
                AmKhiPopup.Create(mAmKhiData, true);
            }

        }
    }

    /// <summary>
    /// Resets only the background sprite and the data; the icon and labels keep their last text.
    /// </summary>
    public void Clear()
    {
        if (m_amKhiVisual != null)
        {
            Destroy(m_amKhiVisual);
            m_amKhiVisual = null;
        }

        BGHangSprite.spriteName = "LongChau_Empty";
        mAmKhiData = new HTTPGetUserInfoResponse.amkhi();
    }

    /// <summary>
    /// An unconfigured name with a positive hang sets only the data and the AmKhi_{hang}
    /// background, leaving the labels as they were. "lock" is checked only when hang is 0 or less;
    /// any other unconfigured name with such a hang changes nothing.
    /// </summary>
    public void Set(string name, int hang)
    {
        if (ConfigManager.instance.otherCfg.AmKhiCfg.DAmKhi.ContainsKey(name))
        {
            HTTPGetUserInfoResponse.amkhi akdata = new HTTPGetUserInfoResponse.amkhi();
            akdata.Name = name;
            akdata.Hang = hang;
            Set(akdata);
        }
        else if (hang > 0)
        {
            HTTPGetUserInfoResponse.amkhi akdata = new HTTPGetUserInfoResponse.amkhi();
            akdata.Name = name;
            akdata.Hang = hang;
            mAmKhiData = akdata;

            if (m_amKhiVisual != null)
            {
                Destroy(m_amKhiVisual);
                m_amKhiVisual = null;
            }

            if (mAmKhiData.Hang > 0)
            {
                BGHangSprite.spriteName = "AmKhi_" + mAmKhiData.Hang;
            }
            else
            {
                BGHangSprite.spriteName = "AmKhi_1";
            }
        }
        else if (name == "lock")
        {
            Clear();
        }
    }

    public void Set(HTTPGetUserInfoResponse.amkhi akData)
    {
        if (m_amKhiVisual != null)
        {
            Destroy(m_amKhiVisual);
        }

        if (akData == null)
        {
            akData = new HTTPGetUserInfoResponse.amkhi();
        }

        mAmKhiData = akData;
        OtherCfg.AmKhiConfig.AmKhiConfigData akCfg = null;
        if (ConfigManager.instance.otherCfg.AmKhiCfg.DAmKhi.ContainsKey(mAmKhiData.Name))
        {
            akCfg = ConfigManager.instance.otherCfg.AmKhiCfg.DAmKhi[mAmKhiData.Name];
            GameObject obj = Resources.Load(string.Format("FX/Prefabs/AK/{0}", akCfg.CodeName)) as GameObject;
            if (obj == null)
            {
                Debug.LogWarning("Khong co' prefab am khi :" + akCfg.CodeName);
            }
            else
            {
                m_amKhiVisual = Instantiate(obj) as GameObject;
                m_amKhiVisual.transform.parent = transform;
                m_amKhiVisual.transform.localPosition = new Vector3(0, 0, -10);
                m_amKhiVisual.transform.localScale = Vector3.one;
            }
        }

        // A Hang below 1 is raised to 1 in the passed record itself; for example, Hang 0 becomes 1
        // and selects sprite AmKhi_1.
        mAmKhiData.Hang = mAmKhiData.Hang < 1 ? 1 : mAmKhiData.Hang;
        if (mAmKhiData.Hang > 0)
        {
            BGHangSprite.spriteName = "AmKhi_" + mAmKhiData.Hang;
        }
        else
        {
            BGHangSprite.spriteName = "AmKhi_" + 1;//mặc định lên 1
        }

        BGHangSprite.MakePixelPerfect();

        if (IconHangSprite != null)
        {
            // The icon number counts down: Hang 1 gives icon_hang4 and Hang 4 gives icon_hang1.
            string str = string.Format("icon_hang{0}", 5 - mAmKhiData.Hang);
            IconHangSprite.spriteName = str;
        }

        if (NameLabel != null && akCfg != null)
        {
            NameLabel.text = akCfg.TenHienThi;
        }

        // The warning is filled only when the item is equipped and the character is found in both
        // the user info and the config; otherwise it is set to empty.
        if (WarningLabel != null)
        {
            string warnningStr = string.Empty;
            if (mAmKhiData.EquipNhanVatID > 0)
            {
                HTTPGetUserInfoResponse.nhanvat nvData = HTTP.Instance.UserInfo.GetNhanVatByID(mAmKhiData.EquipNhanVatID);
                if (nvData != null && ConfigManager.instance.nhanVatCfgs.ContainsKey(nvData.Name))
                {
                    warnningStr = ConfigManager.instance.nhanVatCfgs[nvData.Name].TenHienThi + " đang sử dụng";
                }
            }
            WarningLabel.text = warnningStr;
        }

        if (ChiSoDacBietLabel != null && akCfg != null)
        {
            // ChiSoDacBiet is indexed by Hang-1, so Hang 1 reads element 0, which fills the
            // MoTaDacBiet format string.
            ChiSoDacBietLabel.text = string.Format(akCfg.MoTaDacBiet, akCfg.ChiSoDacBiet[mAmKhiData.Hang - 1]);
        }
    }
}
