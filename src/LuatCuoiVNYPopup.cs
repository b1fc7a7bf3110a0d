/*
 * Shows an event's rules and reward table for one of three stages, chosen by tabs. Create replaces
 * any open popup and calls CreateUI, which picks the stage's rule text and row count, rebuilds the
 * rows under m_itemRoot and fills each row from GetInfoItem. The tab handlers store the new stage
 * and rebuild from the data kept from the last CreateUI call, so that data must be set before any
 * tab is clicked. Awake points all child anchors at the scene's GameFrame widget.
 */
using UnityEngine;

public class LuatCuoiVNYPopup : MonoBehaviour 
{
    public static LuatCuoiVNYPopup instance = null;

    public GameObject m_itemRoot;
    public UILabel m_descLabel;

    enum ETabMocTime
    {
        ET_MOC1,
        ET_MOC2,
        ET_MOC3,
    }
    /// <summary>
    /// Defaults to ET_MOC1, the enum's first value, so the first build shows stage one.
    /// </summary>
    ETabMocTime m_currentMoc;

    /// <summary>
    /// Overwritten by the arguments to CreateUI.
    /// </summary>
    HTTPCuoiVuongNguYen m_thachCuoiInfo = new HTTPCuoiVuongNguYen();
    HTTPGetTopCuoiVuongNguYenResponse m_topInfo = new HTTPGetTopCuoiVuongNguYenResponse();

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void Awake()
    {
        // Needs a GameFrame object in the scene; its anchors are redirected only when that object
        // carries a UIWidget.
        UIWidget gameFrame = GameObject.Find("GameFrame").GetComponent<UIWidget>();
        if (gameFrame != null)
        {
            SetGameFrame(gameFrame);
        }
    }

    public void SetGameFrame(UIWidget gameFrame)
    {
        // The true argument includes inactive children, so anchors on hidden parts are redirected
        // too.
        UIAnchor[] anchors = gameObject.GetComponentsInChildren<UIAnchor>(true);
        foreach (UIAnchor anchor in anchors)
        {
            anchor.widgetContainer = gameFrame;
        }
    }

    public static void Release() {
        if (instance != null)
        {
			Destroy(instance.gameObject);
			instance = null;
		}
	}
	
	void QuayLaiClick() {
		Release();
	}

    public static void Create(HTTPCuoiVuongNguYen thachCuoiInfo, HTTPGetTopCuoiVuongNguYenResponse topInfo)
    {	
		Release();
        instance = ((GameObject)(GameObject)Instantiate(Resources.Load("Prefab/GUI/Popup/LuatCuoiVNYPopup"))).GetComponent<LuatCuoiVNYPopup>();
        instance.transform.parent = GameManager.Instance.popupRoot.transform;
        instance.transform.localScale = new Vector3(1, 1, 1);
		instance.transform.localPosition = new Vector3(0, 0, 40);
        instance.CreateUI(thachCuoiInfo, topInfo);
	}

    /// <summary>
    /// Maps a row index to the ranked account and reward list for the current stage: stage one
    /// covers indices 0 to 9, stage two 0 to 4, and stage three 0 to 2. Indices 5 to 9 of stage one
    /// use the PtTop5Ngay1 reward list. An index outside the stage's range leaves both ref
    /// arguments unchanged.
    /// </summary>
    void GetInfoItem(int index, ref HTTPGetTopCuoiVuongNguYenResponse.account accountTop, ref System.Collections.Generic.List<HTTPDanhSachPhanThuongResponse.PhanThuong> ptTop)
    {
        if (m_currentMoc == ETabMocTime.ET_MOC1)
        {
            if (index == 0)
            {
                accountTop = m_topInfo.AccountTop1Ngay1;
                ptTop = m_thachCuoiInfo.PtTop1Ngay1;
            }
            else if (index == 1)
            {
                accountTop = m_topInfo.AccountTop2Ngay1;
                ptTop = m_thachCuoiInfo.PtTop2Ngay1;
            }
            else if (index == 2)
            {
                accountTop = m_topInfo.AccountTop3Ngay1;
                ptTop = m_thachCuoiInfo.PtTop3Ngay1;
            }
            else if (index == 3)
            {
                accountTop = m_topInfo.AccountTop4Ngay1;
                ptTop = m_thachCuoiInfo.PtTop4Ngay1;
            }
            else if (index == 4)
            {
                accountTop = m_topInfo.AccountTop5Ngay1;
                ptTop = m_thachCuoiInfo.PtTop5Ngay1;
            }
            else if (index == 5)
            {
                accountTop = m_topInfo.AccountTop6Ngay1;
                ptTop = m_thachCuoiInfo.PtTop5Ngay1;
            }
            else if (index == 6)
            {
                accountTop = m_topInfo.AccountTop7Ngay1;
                ptTop = m_thachCuoiInfo.PtTop5Ngay1;
            }
            else if (index == 7)
            {
                accountTop = m_topInfo.AccountTop8Ngay1;
                ptTop = m_thachCuoiInfo.PtTop5Ngay1;
            }
            else if (index == 8)
            {
                accountTop = m_topInfo.AccountTop9Ngay1;
                ptTop = m_thachCuoiInfo.PtTop5Ngay1;
            }
            else if (index == 9)
            {
                accountTop = m_topInfo.AccountTop10Ngay1;
                ptTop = m_thachCuoiInfo.PtTop5Ngay1;
            }
        }
        else if (m_currentMoc == ETabMocTime.ET_MOC2)
        {
            if (index == 0)
            {
                accountTop = m_topInfo.AccountTop1Ngay2;
                ptTop = m_thachCuoiInfo.PtTop1Ngay2;
            }
            else if (index == 1)
            {
                accountTop = m_topInfo.AccountTop2Ngay2;
                ptTop = m_thachCuoiInfo.PtTop2Ngay2;
            }
            else if (index == 2)
            {
                accountTop = m_topInfo.AccountTop3Ngay2;
                ptTop = m_thachCuoiInfo.PtTop3Ngay2;
            }
            else if (index == 3)
            {
                accountTop = m_topInfo.AccountTop4Ngay2;
                ptTop = m_thachCuoiInfo.PtTop4Ngay2;
            }
            else if (index == 4)
            {
                accountTop = m_topInfo.AccountTop5Ngay2;
                ptTop = m_thachCuoiInfo.PtTop5Ngay2;
            }
        }
        else if (m_currentMoc == ETabMocTime.ET_MOC3)
        {
            if (index == 0)
            {
                accountTop = m_topInfo.AccountTop1Ngay3;
                ptTop = m_thachCuoiInfo.PtTop1Ngay3;
            }
            else if (index == 1)
            {
                accountTop = m_topInfo.AccountTop2Ngay3;
                ptTop = m_thachCuoiInfo.PtTop2Ngay3;
            }
            else if (index == 2)
            {
                accountTop = m_topInfo.AccountTop3Ngay3;
                ptTop = m_thachCuoiInfo.PtTop3Ngay3;
            }
        }
    }

    public void CreateUI(HTTPCuoiVuongNguYen thachCuoiInfo, HTTPGetTopCuoiVuongNguYenResponse topInfo)
    {
        m_thachCuoiInfo = thachCuoiInfo;
        m_topInfo = topInfo;

        // Row counts must match the indices GetInfoItem handles, or the extra rows repeat the
        // previous row's data.
        int itemCount = 0;
        if (m_currentMoc == ETabMocTime.ET_MOC1)
        {
            m_descLabel.text = thachCuoiInfo.QuyTacNgay1;
            itemCount = 10;
        }
        else if (m_currentMoc == ETabMocTime.ET_MOC2)
        {
            m_descLabel.text = thachCuoiInfo.QuyTacNgay2;
            itemCount = 5;
        }
        else
        {
            m_descLabel.text = thachCuoiInfo.QuyTacNgay3;
            itemCount = 3;
        }

        PTCuoiVNYItem item;
        // Rows are 170 apart going down, so the fourth row (index 3) sits at y -510, at z -1.
        float OFFSET_Y = 170;

        // Reused for every row; GetInfoItem overwrites both for each handled index.
        HTTPGetTopCuoiVuongNguYenResponse.account accountTop = new HTTPGetTopCuoiVuongNguYenResponse.account();
        System.Collections.Generic.List<HTTPDanhSachPhanThuongResponse.PhanThuong> ptTop = new System.Collections.Generic.List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
        // Clears the rows of a previous tab before building new ones.
        foreach (Transform child in m_itemRoot.transform)
        {
            Destroy(child.gameObject);
        }
        for(int i = 0; i < itemCount; i++) 
        {		
            item = ((GameObject)(GameObject)Instantiate(Resources.Load("Prefab/GUI/PTCuoiVNYItem"))).GetComponent<PTCuoiVNYItem>();	
            item.gameObject.transform.parent = m_itemRoot.transform;
            item.gameObject.transform.localScale = Vector3.one;
            item.gameObject.transform.localRotation = Quaternion.identity;
            item.gameObject.transform.localPosition = new Vector3(0, -i * OFFSET_Y, -1.0f);
            this.GetInfoItem(i, ref accountTop, ref  ptTop);
            // The rank shown starts at 1; the display name, SoHoaTra and reward list come from the
            // matching top-account and reward fields.
            item.Set(i + 1, accountTop.DisplayName, accountTop.SoHoaTra, ptTop);
        }

        // Scrolls the list back to its start after the rows change.
        UIDraggablePanel draggablePanel = m_itemRoot.GetComponent<UIDraggablePanel>();
        draggablePanel.ResetPosition();

        // An AccountInfoGUI on the popup is optional; when present, it refreshes from network
        // data.
        AccountInfoGUI accountInfo = gameObject.GetComponent<AccountInfoGUI>();
        if (accountInfo != null)
        {
            accountInfo.SyncWithNetworkData();
        }
    }

    /// <summary>
    /// Clicking the current tab does nothing; clicking another tab stores its stage and rebuilds
    /// with the saved data.
    /// </summary>
    void Moc1Click()
    {
        if (m_currentMoc != ETabMocTime.ET_MOC1)
        {
            m_currentMoc = ETabMocTime.ET_MOC1;
            CreateUI(m_thachCuoiInfo, m_topInfo);
        }
    }

    void Moc2Click()
    {
        if (m_currentMoc != ETabMocTime.ET_MOC2)
        {
            m_currentMoc = ETabMocTime.ET_MOC2;
            CreateUI(m_thachCuoiInfo, m_topInfo);
        }
    }

    void Moc3Click()
    {
        if (m_currentMoc != ETabMocTime.ET_MOC3)
        {
            m_currentMoc = ETabMocTime.ET_MOC3;
            CreateUI(m_thachCuoiInfo, m_topInfo);
        }
    }
}
