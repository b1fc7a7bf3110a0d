/*
 * Runs a prize wheel that spends one "VP_RuongMayMan" chest item per spin. Create loads the popup
 * and asks the server for its prizes, and SetupGUI fills the slots once they arrive.
 * QuayButtonClick sends the use request, and HandleQuayThuong starts a spin aimed at the server's
 * chosen slot. Each Update moves a highlight one slot at a time, slowing down until it stops on
 * that slot. After a half-second pause DungQuay opens the reward popup and shows the spin button
 * again.
 */
using UnityEngine;
using System.Collections.Generic;

public class VongQuayPopup : MonoBehaviour {

    public static VongQuayPopup instance = null;

    public GameObject m_vongQuayObj;
    public GameObject m_quayButton;
    public UILabel m_SoLuongHopBauLabel;
    /// <summary>
    /// Prize per slot, in the same order as m_listItemQuayThuong; it is swapped for the server's
    /// list whenever the two differ.
    /// </summary>
    private List<HTTPDanhSachPhanThuongResponse.PhanThuong> m_listPhanThuong = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
    public List<QuayThuongItem> m_listItemQuayThuong;

    private bool m_startQuay;
    private int m_indexPt;
    /// <summary>
    /// Index of the highlighted slot; it is kept between spins, so a new spin starts from the last
    /// stopping place.
    /// </summary>
    private int m_currentIndex;
    /// <summary>
    /// Seconds until the next highlight step; a value of 0 or less triggers a step in the next
    /// Update.
    /// </summary>
    private float m_timeUpdateQuay;
    public float MAX_SPEED_ROTATE = 1500f;
    /// <summary>
    /// A higher floor than a slower wheel would use, so the pauses between steps stay shorter near
    /// the end of a spin.
    /// </summary>
    public float MIN_SPEED_ROTATE = 1100f;
    private float m_speedRotate;
    private float m_currentSpeed;
    private float m_delayShowPt;
    /// <summary>
    /// Contains only the prize just won, ready to pass to DanhSachPhanThuongPopup.
    /// </summary>
    private HTTPDanhSachPhanThuongResponse m_phanThuongMoRuong = new HTTPDanhSachPhanThuongResponse();

    public static void Release()
    {
        if(instance != null)
        {
            Destroy(instance.gameObject);
            instance = null;
        }
    }

    public static void Create()
    {
        Release();
        // The popup is not deactivated here, so it is visible with its prefab contents until
        // SetupGUI fills the slots.
        instance = ((GameObject)Instantiate(Resources.Load("Prefab/GUI/Popup/QuayThuongNapTienPopup"))).GetComponent<VongQuayPopup>();
        instance.transform.parent = GameManager.Instance.popupRoot.transform;
        instance.transform.localScale = new Vector3(1,1,1);
        instance.transform.localPosition = new Vector3(0,0,90);

        // The prize list is delivered through the WaitForGetPTEventRuongMayMan callback.
        HTTP.Instance.RequestGetPTEventRuongMayMan(HTTP.Instance.WaitForGetPTEventRuongMayMan);
    }

    /// <summary>
    /// Needs at least one prize per slot, since slot i reads entry i; the label shows 0 when the
    /// chest item is absent or its count is below 1.
    /// </summary>
    public void SetupGUI(List<HTTPDanhSachPhanThuongResponse.PhanThuong> listPhanThuong)
    {
        instance.gameObject.SetActive(true);
        m_listPhanThuong = listPhanThuong;
        for(int i = 0; i < m_listItemQuayThuong.Count; i++)
        {
            m_listItemQuayThuong[i].Set(m_listPhanThuong[i], i);
        }

        HTTPGetUserInfoResponse.vatphamtieuthu quaythuong = HTTP.Instance.UserInfo.Data.VatPhamTieuThu.Find(e => e.Name == "VP_RuongMayMan");
        if (quaythuong == null || quaythuong.Quantity < 1)
        {
            m_SoLuongHopBauLabel.text = "0";
        }
        else
        {
            m_SoLuongHopBauLabel.text = quaythuong.Quantity.ToString();
        }
    }
    // Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
        if(m_startQuay)
        {
            if(m_timeUpdateQuay <= 0)
            {
                // Speed drops by half the starting speed per second of frame time but never below
                // 550 (half of 1100), then the highlight moves to the next slot, wrapping around.
                m_currentSpeed -= m_speedRotate * Time.deltaTime * 0.5f;
                m_currentSpeed = m_currentSpeed < MIN_SPEED_ROTATE * 0.5f ? MIN_SPEED_ROTATE * 0.5f : m_currentSpeed;
                m_listItemQuayThuong[m_currentIndex].HightLight(false);
                m_currentIndex = ((m_currentIndex + 1) % m_listItemQuayThuong.Count);
                m_listItemQuayThuong[m_currentIndex].HightLight(true);

                // Landing needs both a low enough speed and the target slot; since the floor is
                // under MIN_SPEED_ROTATE, the target is always reached on some later pass.
                if(m_currentSpeed <= MIN_SPEED_ROTATE && m_currentIndex == m_indexPt)
                {
                    m_startQuay = false;
                    m_delayShowPt = 0.5f;
                }
                // Example with a starting speed of 1350: at 1100 the pause is 1 - 1100/1350 ≈ 0.19
                // s, and at the floor of 550 it is about 0.59 s.
                m_timeUpdateQuay = 1 - m_currentSpeed / m_speedRotate;
            }
            if(m_timeUpdateQuay > 0)
            {
                m_timeUpdateQuay -= Time.deltaTime;
            }
        }

        // Counts down the half second started on landing, then shows the reward.
        if(m_delayShowPt > 0)
        {
            m_delayShowPt -= Time.deltaTime;
            if(m_delayShowPt <= 0)
            {
                DungQuay();
            }
        }
    }

    public void DungQuay()
    {
        m_startQuay = false;
        DanhSachPhanThuongPopup.Create("Vòng quay bảo rương", "Chúc mừng chưởng môn nhận được phần thưởng:", m_phanThuongMoRuong);
        m_quayButton.SetActive(true);
    }

    void OnCloseClick()
    {
        Release();
    }

    void QuayButtonClick()
    {
        // Without a chest in the local inventory, only a message naming the item's display name
        // from config is shown and no request is sent.
        HTTPGetUserInfoResponse.vatphamtieuthu quaythuong = HTTP.Instance.UserInfo.Data.VatPhamTieuThu.Find(e => e.Name == "VP_RuongMayMan");
        if(quaythuong == null || quaythuong.Quantity < 1)
        {
            VatPhamTieuThuCfg vpquayThuong = ConfigManager.instance.vatPhamTieuThuCfgs["VP_RuongMayMan"];
            MessagePopup.Create("Chưởng môn không đủ " + vpquayThuong.TenHienThi);
            return;
        }

        HTTPUseRuongMayManRequest request = new HTTPUseRuongMayManRequest();
        request.VatPhamID = quaythuong.ID;
        HTTP.Instance.RequestUseRuongMayMan(request, HTTP.Instance.WaitForUseRuongMayMan);
    }

	/// <summary>
	/// The slots are redrawn once if any prize differs in name, level, type or count, because
	/// IndexPt refers to the server's list; that list must be at least as long as the stored one.
	/// </summary>
	public void HandleQuayThuong(HTTPUseRuongMayManResponse response)
	{
		int index = response.IndexPt;
		for(int i = 0; i < m_listPhanThuong.Count; i++)
		{
            if (m_listPhanThuong[i].Name != response.DSPT.PhanThuongList[i].Name || m_listPhanThuong[i].Level != response.DSPT.PhanThuongList[i].Level
                || m_listPhanThuong[i].Loai != response.DSPT.PhanThuongList[i].Loai || m_listPhanThuong[i].Count != response.DSPT.PhanThuongList[i].Count)
            {
                m_listPhanThuong = response.DSPT.PhanThuongList;
                for (int j = 0; j < m_listItemQuayThuong.Count; j++)
                {
                    m_listItemQuayThuong[j].Set(m_listPhanThuong[j], j);
                }
                break;
            }
		}

		
		m_startQuay = true;
		// The starting speed is 80–100% of MAX_SPEED_ROTATE (for example 1500 × 0.8 = 1200), which
		// varies the spin length; the zero timer makes the first step happen right away.
		m_speedRotate = MAX_SPEED_ROTATE * Random.Range(0.8f, 1);
		m_currentSpeed = m_speedRotate;
		m_timeUpdateQuay = 0;
		m_indexPt = index;
		m_listItemQuayThuong [m_currentIndex].HightLight (true);
        m_phanThuongMoRuong.PhanThuongList.Clear();
        m_phanThuongMoRuong.PhanThuongList.Add(response.DSPT.PhanThuongList[index]);
        m_listPhanThuong = response.DSPT.PhanThuongList;
        // Hiding the button blocks another use request until DungQuay shows it again.
        m_quayButton.SetActive(false);
        HTTPGetUserInfoResponse.vatphamtieuthu hopbau = HTTP.Instance.UserInfo.Data.VatPhamTieuThu.Find(e => e.Name == "VP_RuongMayMan");
        if (hopbau == null || hopbau.Quantity < 1)
        {
            m_SoLuongHopBauLabel.text = "0";
        }
        else
        {
            m_SoLuongHopBauLabel.text = hopbau.Quantity.ToString();
        }
	}
}
