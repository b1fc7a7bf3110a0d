/*
 * Runs a prize wheel that spends one "VP_RuongHaiTac" chest item per spin. Create loads the popup
 * hidden and asks the server for the prize list. SetupGUI fills the wheel slots and shows the
 * popup, and QuayBtClick sends the request to use a chest. HandleQuayThuong then starts a spin
 * toward the slot the server chose. Update steps a highlight around the slots with longer and
 * longer pauses until it lands on that slot, and half a second later DungQuay shows the prize and
 * brings back the spin button. Only one popup exists at a time, held in the static instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class VongQuayBaoRuongPopup : MonoBehaviour {

    public static VongQuayBaoRuongPopup instance = null;

    public GameObject m_vongQuayObj;
    public GameObject m_quayBtObj;
    public UILabel m_numHopBauLabel;

    /// <summary>
    /// Prizes shown on the wheel; entry i belongs to slot i of m_listVongQuayItem, and the list is
    /// replaced whenever the server sends a different one.
    /// </summary>
    private List<HTTPDanhSachPhanThuongResponse.PhanThuong> m_listPt = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
    public List<VongQuayBaoRuongItem> m_listVongQuayItem;

    /// <summary>
    /// True while the highlight is moving; Update does nothing else with the wheel while it is
    /// false.
    /// </summary>
    private bool m_startQuay;
    private int m_indexPt;
    /// <summary>
    /// Lit slot; it is never reset between spins, so each spin starts from the slot where the last
    /// one stopped.
    /// </summary>
    private int m_currentIndex;
    private float m_timeUpdateQuay;
    public float MAX_SPEED_ROTATE = 1500f;
    public float MIN_SPEED_ROTATE = 800f;
    /// <summary>
    /// Starting speed picked for the current spin; m_currentSpeed falls from it, and the ratio of
    /// the two sets the pause between steps.
    /// </summary>
    private float m_speedRotate;
    private float m_currentSpeed;
    /// <summary>
    /// Countdown after landing before the reward popup opens; it is positive only between landing
    /// and DungQuay.
    /// </summary>
    private float m_delayShowPT;
    /// <summary>
    /// Holds only the single won prize, in the list form that DanhSachPhanThuongPopup takes.
    /// </summary>
    private HTTPDanhSachPhanThuongResponse m_phanThuongMoRuong = new HTTPDanhSachPhanThuongResponse();
    /// <summary>
    /// Destroys the popup and clears the static field, and does nothing when no popup is open;
    /// Create calls it first, so opening again replaces the old popup.
    /// </summary>
    public static void Release()
    {
        if(instance != null)
        {
            Object.Destroy(instance.gameObject);
            instance = null;
        }
    }

    void OnCloseClick()
    {
        Release();
    }

    void Awake()
    {
    }

	// Use this for initialization
	void Start () {
        
    }

	// Update is called once per frame
	void Update () {
        if(m_startQuay)
        {
            // Each step lowers the speed by half the starting speed per second of frame time,
            // never below half of MIN_SPEED_ROTATE, then moves the highlight one slot, wrapping to
            // the first slot after the last.
            if(m_timeUpdateQuay <= 0)
            {
                m_currentSpeed -= m_speedRotate * Time.deltaTime * 0.5f;
                m_currentSpeed = m_currentSpeed < MIN_SPEED_ROTATE * 0.5f ? MIN_SPEED_ROTATE * 0.5f : m_currentSpeed;
                m_listVongQuayItem[m_currentIndex].HightLight(false);
                m_currentIndex = ((m_currentIndex + 1) % m_listVongQuayItem.Count);
                m_listVongQuayItem[m_currentIndex].HightLight(true);

                // The spin ends only on the target slot and only once speed is at or under
                // MIN_SPEED_ROTATE; because the floor sits below MIN, this is always reached
                // within a later lap.
                if (m_currentSpeed <= MIN_SPEED_ROTATE && m_currentIndex == m_indexPt)
                {
                    m_startQuay = false;
                    m_delayShowPT = 0.5f;
                }
                // The pause grows as speed drops: with a starting speed of 1350, a speed of 800
                // gives 1 - 800/1350 ≈ 0.41 s, and the floor of 400 gives about 0.70 s.
                m_timeUpdateQuay = 1 - m_currentSpeed / m_speedRotate;
            }
            if(m_timeUpdateQuay > 0)
            {
                m_timeUpdateQuay -= Time.deltaTime;
            }
        }

        if(m_delayShowPT > 0)
        {
            m_delayShowPT -= Time.deltaTime;
            if(m_delayShowPT <= 0)
            {
                DungQuay();
            }
        }
    }

    public static void Create()
    {
        Release();
        instance = ((GameObject)Object.Instantiate(Resources.Load("Prefab/GUI/Popup/VongQuayBaoRuongPopup"))).GetComponent<VongQuayBaoRuongPopup>();
        instance.transform.parent = GameManager.Instance.popupRoot.transform;
        instance.transform.localScale = new Vector3(1,1,1);
        instance.transform.localPosition = new Vector3(0,0,90);
        instance.gameObject.SetActive(false);
        // The prize list comes back through the WaitForGetPTRuongHaiTac callback.
        HTTP.Instance.RequestGetPTRuongHaiTac(HTTP.Instance.WaitForGetPTRuongHaiTac);
    }

    /// <summary>
    /// Slot i reads entry i, so the list needs at least as many prizes as there are wheel slots;
    /// the chest label shows 0 when the item is missing or its count is below 1.
    /// </summary>
    public void SetupGUI(List<HTTPDanhSachPhanThuongResponse.PhanThuong> listPt)
    {
        instance.gameObject.SetActive(true);
        m_listPt = listPt;
        for (int i = 0; i < m_listVongQuayItem.Count; i++)
        {
            m_listVongQuayItem[i].Set(m_listPt[i], i);
        }
        HTTPGetUserInfoResponse.vatphamtieuthu hopbau = HTTP.Instance.UserInfo.Data.VatPhamTieuThu.Find(e => e.Name == "VP_RuongHaiTac");
        if (hopbau == null || hopbau.Quantity < 1)
        {
            m_numHopBauLabel.text = "0";
        }
        else
        {
            m_numHopBauLabel.text = hopbau.Quantity.ToString();
        }
    }

    void QuayBtClick()
    {
        // Checks the local inventory first; with no chest it only shows a message with the item's
        // display name from config and sends nothing.
        HTTPGetUserInfoResponse.vatphamtieuthu quaythuong = HTTP.Instance.UserInfo.Data.VatPhamTieuThu.Find(e => e.Name == "VP_RuongHaiTac");
        if (quaythuong == null || quaythuong.Quantity < 1)
        {
            VatPhamTieuThuCfg vpNap = ConfigManager.instance.vatPhamTieuThuCfgs["VP_RuongHaiTac"];
            MessagePopup.Create("Chưởng môn không đủ " + vpNap.TenHienThi);
            return;
        }

        HTTPUseRuongHaiTacRequest request = new HTTPUseRuongHaiTacRequest();
        request.VatPhamID = quaythuong.ID;
        HTTP.Instance.RequestUseRuongHaiTac(request, HTTP.Instance.WaitForUseRuongHaiTac);
    }

    /// <summary>
    /// Compares the stored list with the server's list field by field, and on the first difference
    /// redraws every slot once, so the slots match the list that IndexPt points into; the server
    /// list must be at least as long as the stored one.
    /// </summary>
    public void HandleQuayThuong(HTTPUseRuongHaiTacResponse response)
    {
        int index = response.IndexPt;
        for(int i = 0; i < m_listPt.Count; i++)
        {
            if(m_listPt[i].Name != response.DSPT.PhanThuongList[i].Name || m_listPt[i].Level != response.DSPT.PhanThuongList[i].Level
                || m_listPt[i].Loai != response.DSPT.PhanThuongList[i].Loai || m_listPt[i].Count != response.DSPT.PhanThuongList[i].Count)
            {
                m_listPt = response.DSPT.PhanThuongList;
                for (int j = 0; j < m_listVongQuayItem.Count; j++)
                {
                    m_listVongQuayItem[j].Set(m_listPt[j], j);
                }
                break;
            }
        }


        // The starting speed is a random 80–100% of MAX_SPEED_ROTATE (for example 1500 × 0.9 =
        // 1350), so spins vary in length; a zero timer makes the first step happen on the next
        // Update.
        m_startQuay = true;
        m_speedRotate = MAX_SPEED_ROTATE * Random.Range(0.8f, 1);
        m_currentSpeed = m_speedRotate;
        m_timeUpdateQuay = 0;
        m_indexPt = index;
        m_listVongQuayItem[m_currentIndex].HightLight(true);
        m_phanThuongMoRuong.PhanThuongList.Clear();
        m_phanThuongMoRuong.PhanThuongList.Add(response.DSPT.PhanThuongList[index]);
        m_listPt = response.DSPT.PhanThuongList;
        // The spin button stays hidden until DungQuay or ShowBtQuay, so no second use request can
        // be sent in the middle of a spin.
        m_quayBtObj.SetActive(false);
        HTTPGetUserInfoResponse.vatphamtieuthu hopbau = HTTP.Instance.UserInfo.Data.VatPhamTieuThu.Find(e => e.Name == "VP_RuongHaiTac");
        if (hopbau == null || hopbau.Quantity < 1)
        {
            m_numHopBauLabel.text = "0";
        }
        else
        {
            m_numHopBauLabel.text = hopbau.Quantity.ToString();
        }
    }

    /// <summary>
    /// Each axis is -1, 0 or 1 times a random size between min and max, so any component, or the
    /// whole vector, can come out zero.
    /// </summary>
    public static Vector2 GetRandom2dForce(float min, float max)
    {
        Vector2 res = Vector2.zero;
        res.x = 1f * Random.Range(-1, 2) * Random.Range(min, max);
        res.y = 1f * Random.Range(-1, 2) * Random.Range(min, max);

        return res;
    }

    public void DungQuay()
    {
        m_startQuay = false;
        DanhSachPhanThuongPopup.Create("Vòng quay bảo rương", "Chúc mừng chưởng môn nhận được phần thưởng:", m_phanThuongMoRuong);
        m_quayBtObj.SetActive(true);
    }

    public void ShowBtQuay()
    {
        // A hidden button means a spin or its reward is still pending, so the reward popup is
        // shown at once and the wheel's rotation is reset.
        if(!m_quayBtObj.activeSelf)
        {
            DanhSachPhanThuongPopup.Create("Vòng quay bảo rương", "Chúc mừng chưởng môn nhận được phần thưởng:", m_phanThuongMoRuong);
            m_vongQuayObj.transform.localRotation = Quaternion.identity;
            m_startQuay = false;
            m_delayShowPT = 0;
        }
        m_quayBtObj.SetActive(true);
    }
}
