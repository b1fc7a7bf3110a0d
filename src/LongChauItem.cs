/*
 * Draws one longchau slot: a rank sprite, an optional rank icon, name, warning and special-stat
 * labels, and an effect prefab loaded from Resources by the config CodeName. Set(longchau, bool)
 * fills all of these from config and user data, and dims the item through SetActive once the
 * period worked out from LongKhiAn and ThoiGianAn has ended. Set(string, int) is a lighter path
 * for names that may be missing from config, and Clear empties the slot. A click raises OnClick
 * when something is subscribed, as LuyenChauForm does; otherwise it opens a LongChauPopup.
 */
using UnityEngine;

public class LongChauItem : MonoBehaviour
{
    /// <summary>
    /// A subscriber takes over the click completely; with no subscriber, LongChauItemClick opens a
    /// popup.
    /// </summary>
    public event System.Action<LongChauItem> OnClick;
    public UISprite m_longChauHangSprite;
    public UISprite m_hangIconSprite;
    public UILabel m_nameLabel;
    public UILabel m_warningLabel;
    public UILabel m_chiSoDacBietLabel;
    /// <summary>
    /// The instantiated effect object; it is destroyed before a new one is created.
    /// </summary>
    private GameObject m_longChauVisual;

    private bool m_isActive = true;
    /// <summary>
    /// Starts as an empty record, and every Set and Clear path stores a non-null record, so
    /// LongChauData can be read without a null check, as LuyenChauForm does with .ID.
    /// </summary>
    private HTTPGetUserInfoResponse.longchau m_longChauData = new HTTPGetUserInfoResponse.longchau();
    public HTTPGetUserInfoResponse.longchau LongChauData { get { return m_longChauData; } }

    // this function use for call from unity script.
    void Start()
    {
    
    }

    void Update()
    {
    
    }

    /// <summary>
    /// Leaves the GameObject's own active state alone. Inactive disables every child TweenColor,
    /// including children on inactive objects, so they stop changing colours, and tints every child
    /// UISprite dark grey (0.2). Active re-enables the tweens and resets the sprites to white.
    /// </summary>
    public void SetActive(bool isActive)
    {
        m_isActive = isActive;
        if (!isActive)
        {
            TweenColor[] tweenColorArr = this.GetComponentsInChildren<TweenColor>(true);
            for (int i = 0; i < tweenColorArr.Length; ++i)
            {
                tweenColorArr[i].enabled = false;
            }

            UISprite[] spriteArr = this.GetComponentsInChildren<UISprite>(true);
            for (int i = 0; i < spriteArr.Length; ++i)
            {
                spriteArr[i].color = new Color(0.2f, 0.2f, 0.2f);
            }
        }
        else
        {
            TweenColor[] tweenColorArr = this.GetComponentsInChildren<TweenColor>(true);
            for (int i = 0; i < tweenColorArr.Length; ++i)
            {
                tweenColorArr[i].enabled = true;
            }

            UISprite[] spriteArr = this.GetComponentsInChildren<UISprite>(true);
            for (int i = 0; i < spriteArr.Length; ++i)
            {
                spriteArr[i].color = new Color(1f, 1f, 1f);
            }
        }
    }

    /// <summary>
    /// Names found in config go through the full Set. Unknown names with hang &gt; 0 only store the
    /// data and set the rank sprite, removing any effect; every hang of 5 or more uses the HoangKim
    /// sprite here. Unknown names with hang &lt;= 0 clear the slot only when the name is "lock" and
    /// otherwise leave it unchanged.
    /// </summary>
    public void Set(string name, int hang)
    {
        if (ConfigManager.instance.longChauCfgs.DLongChau.ContainsKey(name))
        {
            HTTPGetUserInfoResponse.longchau lcData = new HTTPGetUserInfoResponse.longchau();
            lcData.Name = name;
            lcData.Hang = hang;
            Set(lcData, false);
        }
        else
        {
            if (hang > 0)
            {
                HTTPGetUserInfoResponse.longchau lcData = new HTTPGetUserInfoResponse.longchau();
                lcData.Name = name;
                lcData.Hang = hang;

                // This path leaves the labels and the dim state as they were.
                m_longChauData = lcData;

                if (m_longChauVisual != null)
                {
                    Object.Destroy(m_longChauVisual);
                    m_longChauVisual = null;
                }

                if (m_longChauData.Hang == 1)
                {
                    m_longChauHangSprite.spriteName = "LongChau_Dinh";
                }
                else if (m_longChauData.Hang == 2)
                {
                    m_longChauHangSprite.spriteName = "LongChau_Binh";
                }
                else if (m_longChauData.Hang == 3)
                {
                    m_longChauHangSprite.spriteName = "LongChau_At";
                }
                else if (m_longChauData.Hang == 4)
                {
                    m_longChauHangSprite.spriteName = "LongChau_Giap";
                }
                else if (m_longChauData.Hang >= 5)
                {
                    m_longChauHangSprite.spriteName = "LongChau_HoangKim";
                }

                m_longChauHangSprite.MakePixelPerfect();
            }
            else
            {
                if (name == "lock")
                {
                    Clear();
                }
            }
        }
    }

    /// <summary>
    /// A null record becomes an empty one. The passed object itself is stored, not a copy.
    /// </summary>
    public void Set(HTTPGetUserInfoResponse.longchau longChauData, bool isActive = false)
    {
        if (m_longChauVisual != null)
        {
            Object.Destroy(m_longChauVisual);
        }

        if (longChauData == null)
        {
            longChauData = new HTTPGetUserInfoResponse.longchau();
        }

        m_longChauData = longChauData;
        LongChauCfg.LongChauConfig longChauCfg = null;
        //Create long chau visual
        if (ConfigManager.instance.longChauCfgs.DLongChau.ContainsKey(m_longChauData.Name))
        {
            longChauCfg = ConfigManager.instance.longChauCfgs.DLongChau[m_longChauData.Name];
            string fxPath = string.Format("FX/Prefabs/LC/{0}", longChauCfg.CodeName);
            GameObject lcPrefab = Resources.Load(fxPath) as GameObject;
            if (lcPrefab == null)
            {
                Debug.LogWarning("Khong co' prefab long chau :" + longChauCfg.CodeName);
            }
            else
            {
                m_longChauVisual = (GameObject)GameObject.Instantiate(lcPrefab);
                m_longChauVisual.transform.parent = this.transform;
                m_longChauVisual.transform.localPosition = new Vector3(0f, 0f, -10f);
                m_longChauVisual.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
            }
        }

        // Clamps the rank on the stored object, which is the caller's record, so a rank of 0
        // becomes 1 in the caller's data too. Ranks 1 to 5 map to sprites, and anything above 5
        // shows LongChau_Empty.
        m_longChauData.Hang = m_longChauData.Hang < 1 ? 1 : m_longChauData.Hang;
        if (m_longChauData.Hang == 1)
        {
            m_longChauHangSprite.spriteName = "LongChau_Dinh";
        }
        else if (m_longChauData.Hang == 2)
        {
            m_longChauHangSprite.spriteName = "LongChau_Binh";
        }
        else if (m_longChauData.Hang == 3)
        {
            m_longChauHangSprite.spriteName = "LongChau_At";
        }
        else if (m_longChauData.Hang == 4)
        {
            m_longChauHangSprite.spriteName = "LongChau_Giap";
        }
        else if (m_longChauData.Hang == 5)
        {
            m_longChauHangSprite.spriteName = "LongChau_HoangKim";
        }
        else
        {
            m_longChauHangSprite.spriteName = "LongChau_Empty";
        }
        m_longChauHangSprite.MakePixelPerfect();

        // Set hang icon
        if (m_hangIconSprite != null)
        {
            // The icon number runs opposite to the rank: hang 1 gives icon_hang4 and hang 4 gives
            // icon_hang1.
            string spriteName = string.Format("icon_hang{0}", 5 - m_longChauData.Hang);
            m_hangIconSprite.spriteName = spriteName;
        }

        if (m_nameLabel != null && longChauCfg != null)
        {
            m_nameLabel.text = longChauCfg.TenHienThi;
        }

        // Warning: 
        if (m_warningLabel != null)
        {
            string warningMsg = string.Empty;
            // Being equipped takes precedence over slot placement. If the character is not found
            // or its name is not in config, the warning stays empty.
            if (m_longChauData.EquipNhanVatID > 0)
            {
                HTTPGetUserInfoResponse.nhanvat nhanVat = HTTP.Instance.UserInfo.GetNhanVatByID(m_longChauData.EquipNhanVatID);
                if (nhanVat != null && ConfigManager.instance.nhanVatCfgs.ContainsKey(nhanVat.Name))
                {
                    warningMsg = ConfigManager.instance.nhanVatCfgs[nhanVat.Name].TenHienThi + " đang sử dụng";
                }
            }
            else if (HTTP.Instance.UserInfo.IsLCInThienLongTran(m_longChauData.ID) >= 0)
            {
                warningMsg = "Đang trong Thiên long trận";
            }

            m_warningLabel.text = warningMsg;
        }

        // Chi so dac biet
        if (m_chiSoDacBietLabel != null && longChauCfg != null)
        {
            // MoTaDacBiet is a format string, and ChiSoDacBiet is indexed by rank - 1, so hang 2
            // uses element 1.
            m_chiSoDacBietLabel.text = string.Format(
                longChauCfg.MoTaDacBiet, longChauCfg.ChiSoDacBiet[m_longChauData.Hang - 1]);
        }

        // With isActive the item is always full colour. Otherwise real entries (ID > 0) stay full
        // colour only until ThoiGianAn + LongKhiAn * 1800 seconds; for example, LongKhiAn 2 gives
        // 3600 seconds. The int cast drops fractional seconds, and placeholders with ID 0 stay
        // full colour.
        if( isActive )
        {
            SetActive(true);
        }
        else if (m_longChauData.ID > 0)
        {
            System.TimeSpan ts = new System.TimeSpan(0, 0, (int)(m_longChauData.LongKhiAn * 30f * 60f));
            System.DateTime endTime = m_longChauData.ThoiGianAn + ts;
            if ((endTime - HTTP.Instance.UserInfo.GetServerTimeNow()).TotalSeconds > 0)
            {
                SetActive(true);
            }
            else
            {
                SetActive(false);
            }
        }
        else
        {
            SetActive(true);
        }
    }

    /// <summary>
    /// Removes the effect, shows the empty sprite and stores a fresh record with ID 0; the labels
    /// keep their text.
    /// </summary>
    public void Clear()
    {
        if(m_longChauVisual != null)
        {
            Object.Destroy(m_longChauVisual);
            m_longChauVisual = null;
        }
        m_longChauHangSprite.spriteName = "LongChau_Empty";
        m_longChauData = new HTTPGetUserInfoResponse.longchau();
    }

    /// <summary>
    /// The popup is built from the ID when DanTranForm is active and from the record otherwise,
    /// with a different second argument in each case.
    /// </summary>
    public void LongChauItemClick()
    {
        if (this.OnClick != null)
        {
            this.OnClick(this);
        }
        else
        {
            if (ConfigManager.instance.longChauCfgs.DLongChau.ContainsKey(m_longChauData.Name))
            {
                if (GameManager.Instance.ActiveForm == FormName.DanTranForm)
                {
                    LongChauPopup.Create(m_longChauData.ID, false);
                }
                else
                {
                    LongChauPopup.Create(m_longChauData, true);
                }
            }
        }
    }
}
