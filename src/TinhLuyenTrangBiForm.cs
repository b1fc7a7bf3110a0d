/*
 * The form previews refining a piece of equipment with materials from the bag before anything is
 * sent. Set stores the piece and calls SyncWithNetworkData. That call loads the nine material
 * slots for the piece's kind and shows the stored enhance level and points. Each material click
 * lowers that slot's shown count, records the item in the pending request list and adds its
 * points. SetDiemTinhLuyen then rolls surplus points into higher levels. OnChonNLClick picks
 * materials automatically, OnResetClick discards picks by reloading, and OnSubmitClick sends the
 * list. The count labels double as the remaining stock.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class TinhLuyenTrangBiForm : BaseForm 
{
    public OtherAvatar trangBiAvatar;
    public OtherAvatar[] tinhLuyenItemAvatar;     
    public UISlider processSlider;
    public UILabel processLabel;
    public UILabel trangbiNameLabel;
    public UISprite trangbiEnhanceIcon;

    /// <summary>
    /// The piece being refined; null until Set gets a non-null piece.
    /// </summary>
    HTTPGetUserInfoResponse.trangbi m_Data;
    /// <summary>
    /// Set only when the piece's name has a config. SetDiemTinhLuyen and OnChonNLClick use it.
    /// </summary>
    TrangBiCfg m_Cfg;
    /// <summary>
    /// The previewed level and leftover points. They start from the piece's stored values and grow
    /// with every pick.
    /// </summary>
    int m_currentEnhanceLevel;
    int m_currentTinhLuyenChiSo;

    /// <summary>
    /// Pending picks, one entry per item id with the number used.
    /// </summary>
    List<HTTPTinhLuyenTrangBiRequest.TinhLuyenItem> m_TinhLuyenItemList = new List<HTTPTinhLuyenTrangBiRequest.TinhLuyenItem>();

    public HTTPGetUserInfoResponse.trangbi Data
    {
        get
        {
            return m_Data;
        }
    }

    // Use this for initialization
	void Start () 
    {
	
	}

    void Awake()
    {

    }
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    public override void OnActive()
    {
        base.OnActive();
    }

    public override void OnDeactive()
    {
        base.OnDeactive();
    }

    public void Set(HTTPGetUserInfoResponse.trangbi tb)
    {
        // A null piece is ignored, and the previous piece stays.
        if (tb == null)
        {
            return;
        }

        m_Data = tb;
        SyncWithNetworkData();
    }

    void OnResetClick()
    {
        // Reloading clears the picks and restores every count from the bag.
        SyncWithNetworkData();
    }

    void OnSubmitClick()
    {
        // Nothing is sent until at least one material is picked.
        if (m_TinhLuyenItemList.Count > 0)
        {
            HTTP.Instance.TinhLuyenTrangBi(HTTP.Instance.WaitForTinhLuyenTrangBi, m_Data.ID, m_TinhLuyenItemList);
        }        
    }

    void SetDiemTinhLuyen(int diem)
    {
        m_currentTinhLuyenChiSo = diem;
        
		// Points needed at the current level for this grade. A negative value means no further
		// level.
		int need = ConfigManager.GetTinhLuyenChiSoNeed(m_currentEnhanceLevel, m_Cfg.Hang);

        if (m_currentEnhanceLevel == 0)
        {
            NGUITools.SetActive(trangbiEnhanceIcon.gameObject, false);
        }
        else
        {
            NGUITools.SetActive(trangbiEnhanceIcon.gameObject, true);
            // The icon name is "icon_enhance" followed by the level; at level 0 the icon is
            // hidden.
            string iconName = string.Format("icon_enhance{0}", m_currentEnhanceLevel);
            trangbiEnhanceIcon.spriteName = iconName;

            trangBiAvatar.Set(m_Data.Name, false, m_Data.Level, m_currentEnhanceLevel, -1, -1, -1, -1, 0, 0, m_Data.CapHoangKim, m_Data.ChiSoThoiTrang);
        } 

        // Surplus points carry over level by level. Example: need 100 at level 2 and 150 at level
        // 3, with 260 points, gives 160 at level 3, then 10 at level 4, and finally 10 against
        // level 4's need.
        if (need >= 0 && m_currentTinhLuyenChiSo >= need)
        {
            m_currentTinhLuyenChiSo -= need;
            m_currentEnhanceLevel++;            
            SetDiemTinhLuyen(m_currentTinhLuyenChiSo);

        }
        else if (need < 0)
        {
            processLabel.text = "MAX";
            processSlider.sliderValue = 1;
        }
        else
        {
            
            // The slider is the fraction of the current level's need already reached.
            processSlider.sliderValue = (float)diem / (float)need;
            processLabel.text = string.Format("{0}/{1}", diem, need);
        }       
    }

    void OnTinhLuyenClick(int idx)
    {
        // idx is 1-based. The label holds the working count, already lowered by earlier picks.
        int count = Int32.Parse(tinhLuyenItemAvatar[idx - 1].countLabel.text);
        int newCount = count - 1;
        tinhLuyenItemAvatar[idx - 1].countLabel.text = newCount.ToString();

        HTTPTinhLuyenTrangBiRequest.TinhLuyenItem luyen = m_TinhLuyenItemList.Find((HTTPTinhLuyenTrangBiRequest.TinhLuyenItem e) => { return e.ItemID == tinhLuyenItemAvatar[idx - 1].ItemID; });
        if (luyen == null)
        {
            luyen = new HTTPTinhLuyenTrangBiRequest.TinhLuyenItem();
            luyen.ItemID = tinhLuyenItemAvatar[idx - 1].ItemID;
            luyen.ItemCount = 1;
            // An item whose id is 0 or less is not added to the request, but its points still
            // count below.
            if (luyen.ItemID > 0)
            {
                m_TinhLuyenItemList.Add(luyen);
            }            
        }
        else
        {
            luyen.ItemCount = luyen.ItemCount + 1;
        }
        m_currentTinhLuyenChiSo += ConfigManager.GetTinhLuyenChiSoFrom(tinhLuyenItemAvatar[idx - 1].ItemCode);
        SetDiemTinhLuyen(m_currentTinhLuyenChiSo);   
        
        if (newCount == 0)
        {
            // The slot hides once its last item is used.
            tinhLuyenItemAvatar[idx - 1].SetActive(false);
        }  
    }

    void OnTinhLuyen1Click()
    {
        OnTinhLuyenClick(1);
    }

    void OnTinhLuyen2Click()
    {
        OnTinhLuyenClick(2);
    }

    void OnTinhLuyen3Click()
    {
        OnTinhLuyenClick(3);
    }

    void OnTinhLuyen4Click()
    {
        OnTinhLuyenClick(4);
    }

    void OnTinhLuyen5Click()
    {
        OnTinhLuyenClick(5);
    }

    void OnTinhLuyen6Click()
    {
        OnTinhLuyenClick(6);
    }

    void OnTinhLuyen7Click()
    {
        OnTinhLuyenClick(7);
    }

    void OnTinhLuyen8Click()
    {
        OnTinhLuyenClick(8);
    }

    void OnTinhLuyen9Click()
    {
        OnTinhLuyenClick(9);
    }


    public void OnBackClick()
    {
        GameManager.Instance.BackToLastForm();
    }

    public void SyncWithNetworkData()
    {
        // The account bar refreshes even when no piece is set.
        AccountInfoGUI accountInfo = this.gameObject.GetComponent<AccountInfoGUI>();
        accountInfo.SyncWithNetworkData();

        if (m_Data == null)
        {
            return;
        }

        // Earlier picks are dropped and the preview restarts from the stored level.
        m_TinhLuyenItemList.Clear();

        m_currentEnhanceLevel = m_Data.EnhanceLevel;

        trangBiAvatar.Set(m_Data.Name, false, m_Data.Level, m_Data.EnhanceLevel, -1, -1, -1, -1, 0, 0, m_Data.CapHoangKim, m_Data.ChiSoThoiTrang);
        

        // Without a config, sync stops after the avatar, and the material slots keep their
        // previous contents.
        if (!ConfigManager.instance.trangBiCfgs.ContainsKey(m_Data.Name))
        {
            return;
        }

        TrangBiCfg cfg = ConfigManager.instance.trangBiCfgs[m_Data.Name];
        m_Cfg = cfg;

        trangbiNameLabel.text = cfg.TenHienThi;

        SetDiemTinhLuyen(m_Data.EnhanceChiSo);

		string[] itemTinhLuyen = new string[9]{ string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };
        // The name prefix picks the material set, and VK_ and TT_ pieces share one set. Any other
        // prefix returns, leaving the slots unchanged.
        if (m_Data.Name.StartsWith("VK_") || m_Data.Name.StartsWith("TT_"))
        {
            itemTinhLuyen[0] = "VP_TinhLuyen_VK_0";
            itemTinhLuyen[1] = "VP_TinhLuyen_VK_1";
            itemTinhLuyen[2] = "VP_TinhLuyen_VK_2";
            itemTinhLuyen[3] = "VP_TinhLuyen_VK_3";
            itemTinhLuyen[4] = "VP_TinhLuyen_VK_4";
            itemTinhLuyen[5] = "VP_TinhLuyen_VK_5";
            itemTinhLuyen[6] = "VP_TinhLuyen_VK_6";
            itemTinhLuyen[7] = "VP_TinhLuyen_VK_7";
            itemTinhLuyen[8] = "VP_TinhLuyen_VK_8";
			
        }
        else if (m_Data.Name.StartsWith("AG_"))
        {
            itemTinhLuyen[0] = "VP_TinhLuyen_AG_0";
            itemTinhLuyen[1] = "VP_TinhLuyen_AG_1";
            itemTinhLuyen[2] = "VP_TinhLuyen_AG_2";
            itemTinhLuyen[3] = "VP_TinhLuyen_AG_3";
            itemTinhLuyen[4] = "VP_TinhLuyen_AG_4";
            itemTinhLuyen[5] = "VP_TinhLuyen_AG_5";
            itemTinhLuyen[6] = "VP_TinhLuyen_AG_6";
            itemTinhLuyen[7] = "VP_TinhLuyen_AG_7";
            itemTinhLuyen[8] = "VP_TinhLuyen_AG_8";			
        }
        else if (m_Data.Name.StartsWith("TS_"))
        {
            itemTinhLuyen[0] = "VP_TinhLuyen_TS_0";
            itemTinhLuyen[1] = "VP_TinhLuyen_TS_1";
            itemTinhLuyen[2] = "VP_TinhLuyen_TS_2";
            itemTinhLuyen[3] = "VP_TinhLuyen_TS_3";
            itemTinhLuyen[4] = "VP_TinhLuyen_TS_4";
            itemTinhLuyen[5] = "VP_TinhLuyen_TS_5";
            itemTinhLuyen[6] = "VP_TinhLuyen_TS_6";
            itemTinhLuyen[7] = "VP_TinhLuyen_TS_7";
            itemTinhLuyen[8] = "VP_TinhLuyen_TS_8";
        }
        else
        {
            return;
        }

        for (int i = 0; i < 9; ++i)
        {
            int vpCount = 0;
            var vp = HTTP.Instance.UserInfo.Data.VatPhamTieuThu.Find((HTTPGetUserInfoResponse.vatphamtieuthu e) => { return e.Name == itemTinhLuyen[i]; });
            int vpid = -1;
            // A missing or empty item gets id -1 and count 0, and its slot is hidden.
            if (vp != null)
            {
                if (vp.Quantity > 0)
                {
                    vpCount = vp.Quantity;
                    vpid = vp.ID;
                }
            }
            
            tinhLuyenItemAvatar[i].Set(itemTinhLuyen[i], true, 0, 0, -1, -1, vpid, vpCount, 0, 0, 0, 0);            
            if (vpCount == 0)
            {
                tinhLuyenItemAvatar[i].SetActive(false);
            }
            else
            {
                tinhLuyenItemAvatar[i].SetActive(true);    
            }
        }       
    }

    void OnChonNLClick()
    {
        // The points still missing before the next level.
        int needDiem = ConfigManager.GetTinhLuyenChiSoNeed(m_currentEnhanceLevel, m_Cfg.Hang) - m_currentTinhLuyenChiSo;
        int currentDiem = 0;

        // First pass, from slot 9 down to slot 1. It adds items only while the total stays within
        // needDiem, moves to the next slot at the first item that would overshoot, and stops on an
        // exact hit.
        for (int i = 8; i >= 0; --i)
        {                                 
            if (tinhLuyenItemAvatar[i].IsActive)
            {
                int count = Int32.Parse(tinhLuyenItemAvatar[i].countLabel.text);                
                int ptlChiSo = ConfigManager.GetTinhLuyenChiSoFrom(tinhLuyenItemAvatar[i].ItemCode);
                for (int j = 0; j < count; ++j)
                {                    
                    if (ptlChiSo + currentDiem <= needDiem)
                    {
                        currentDiem += ptlChiSo;
                        OnTinhLuyenClick(i + 1);
                        if (currentDiem == needDiem)
                        {
                            return;
                        }
                    }
                    else
                    {
                        break;
                    }
                }
            }
        }

        // Second pass, from slot 1 up. It adds items regardless of size until the total reaches
        // needDiem. Example: need 100, slot 9 has two items of 80 and slot 1 has one of 30. Pass
        // one takes one 80, because 160 and 110 overshoot. Pass two takes the 30, reaching 110.
        for (int i = 0; i < 9; ++i)
        {  
            if (tinhLuyenItemAvatar[i].IsActive)
            {
                // The count is reread from the label, so items used in the first pass are not
                // counted again.
                int count = Int32.Parse(tinhLuyenItemAvatar[i].countLabel.text);                
                int ptlChiSo = ConfigManager.GetTinhLuyenChiSoFrom(tinhLuyenItemAvatar[i].ItemCode);
                for (int j = 0; j < count; ++j)
                {
                    currentDiem += ptlChiSo;
                    OnTinhLuyenClick(i + 1);
                    if (currentDiem >= needDiem)
                    {
                        return;
                    }                   
                }
            }
        }       
    }
}
