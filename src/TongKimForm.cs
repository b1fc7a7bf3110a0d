/*
 * Runs the TongKim battle screen. SetGUI stores the server state and draws the player's side, up
 * to three enemies, both boss HP bars and a team HP slider, or a recovering layout while the next
 * battle time is still ahead. Enemy clicks send a battle request through RequestChienDau.
 * UpdateGUI then copies the result into the stored state, and after a loss it starts a countdown
 * that Update ticks down before calling SetGUI again.
 */
using UnityEngine;

public class TongKimForm : BaseForm 
{
	public MauBossProgressBar m_mauBoss1;
	public MauBossProgressBar m_mauBoss2;

	public NhanVatAvatar m_myAvatar;

    public NhanVatAvatar m_enemyAvatar1;
    public NhanVatAvatar m_enemyAvatar2;
    public NhanVatAvatar m_enemyAvatar3;

    public UILabel m_myPheLabel;
    public UILabel m_enemyPheLabel;  
    
    public UILabel m_myNameLabel;
    public UILabel m_enemyName1Label;
    public UILabel m_enemyName2Label;
    public UILabel m_enemyName3Label;

    public UILabel m_myChienTichLabel;
    public UILabel m_enemyChienTich1Label;
    public UILabel m_enemyChienTich2Label;
    public UILabel m_enemyChienTich3Label;

	public UILabel m_myTriThuongLabel;

    public UISlider m_myMauSlider;
    public GameObject m_vsGroupObj;
	
    /// <summary>
    /// Set by RequestChienDau before each request; it is true when the target's CuuDichID is "0_0".
    /// </summary>
    private bool m_battleBoss = false;

    public bool BattleBoss
    {
        get 
        { 
            return m_battleBoss; 
        }
        set
        {
            m_battleBoss = value;
        }
    }

    /// <summary>
    /// Stored by SetGUI and patched by UpdateGUI; Update and SetGUI(bool) redraw from it.
    /// </summary>
    private HTTPStartTongKimResponse m_tongKimInfo;

	/// <summary>
	/// Seconds left before revival. A value above zero drives the countdown label in Update.
	/// </summary>
	private float m_delayHoiSinh = 0;

	public override void OnActive()
	{
		base.OnActive();
	}

	public override void OnDeactive()
	{
		base.OnDeactive();
	}

	void Update () 
	{
		// The label shows whole seconds truncated, so 4.7 shows 4. At zero or below it redraws
		// with dangTriThuong false, but SetGUI switches back to the recovering layout if the
		// server time is still before TongKimNextBattleTime.
		if(m_delayHoiSinh > 0)
		{
			m_myTriThuongLabel.text = "Hồi sinh sau " + (int)m_delayHoiSinh + " giây";
			m_delayHoiSinh -= Time.deltaTime;

			if(m_delayHoiSinh <= 0)
			{
                SetGUI(m_tongKimInfo, false);
			}
		}
	}

    /// <summary>
    /// A loss (isWin false) becomes dangTriThuong true, which gives the recovering layout.
    /// </summary>
    public void SetGUI(bool isWin)
    {
        SetGUI(m_tongKimInfo, !isWin);
    }

    public void SetGUI(HTTPStartTongKimResponse tongKimInfo, bool dangTriThuong = false)
    {
        // A dead boss switches the active form to LuyenCongForm, and the rest of the method still
        // runs.
        if (tongKimInfo.Boss.State == BossTongKim_.BossTongKimState.Die)
        {
            GameManager.Instance.ActiveForm = FormName.LuyenCongForm;
        }
        m_tongKimInfo = tongKimInfo;

        // The server clock can force the recovering layout whatever the caller passed.
        if (HTTP.Instance.TongKimNextBattleTime > HTTP.Instance.UserInfo.GetServerTimeNow())
        {
            dangTriThuong = true;
        }


        if (dangTriThuong)
        {
            m_myMauSlider.sliderValue = 1.0f;
            m_vsGroupObj.SetActive(false);
            m_myMauSlider.gameObject.SetActive(false);
        }
        else
        {
            m_vsGroupObj.SetActive(true);
            m_myMauSlider.gameObject.SetActive(true);
            m_myTriThuongLabel.gameObject.SetActive(false);
            // Each enemy slot is shown only when ListCuu has a non-null entry at that index; with
            // two entries the third avatar is hidden.
            if (m_tongKimInfo.ListCuu.Count > 0 && m_tongKimInfo.ListCuu[0] != null)
            {
                m_enemyAvatar1.gameObject.SetActive(true);
                m_enemyAvatar1.Set(m_tongKimInfo.ListCuu[0].NvDaiDien, false, -1, -1, m_tongKimInfo.ListCuu[0].NvDaiDienHK);
                m_enemyChienTich1Label.text = string.Format("C.tích: [11ff11]{0}[-]", m_tongKimInfo.ListCuu[0].DiemChienTruong);
                m_enemyName1Label.text = m_tongKimInfo.ListCuu[0].CuuName;
            }
            else
            {
                m_enemyAvatar1.gameObject.SetActive(false);
            }
            if (m_tongKimInfo.ListCuu.Count > 1 && m_tongKimInfo.ListCuu[1] != null)
            {
                m_enemyAvatar2.gameObject.SetActive(true);
                m_enemyAvatar2.Set(m_tongKimInfo.ListCuu[1].NvDaiDien, false, -1, -1, m_tongKimInfo.ListCuu[1].NvDaiDienHK);
                m_enemyChienTich2Label.text = string.Format("C.tích: [11ff11]{0}[-]", m_tongKimInfo.ListCuu[1].DiemChienTruong);
                m_enemyName2Label.text = m_tongKimInfo.ListCuu[1].CuuName;
            }
            else
            {
                m_enemyAvatar2.gameObject.SetActive(false);
            }
            if (m_tongKimInfo.ListCuu.Count > 2 && m_tongKimInfo.ListCuu[2] != null)
            {
                m_enemyAvatar3.gameObject.SetActive(true);
                m_enemyAvatar3.Set(m_tongKimInfo.ListCuu[2].NvDaiDien, false, -1, -1, m_tongKimInfo.ListCuu[2].NvDaiDienHK);
                m_enemyChienTich3Label.text = string.Format("C.tích: [11ff11]{0}[-]", m_tongKimInfo.ListCuu[2].DiemChienTruong);
                m_enemyName3Label.text = m_tongKimInfo.ListCuu[2].CuuName;
            }
            else
            {
                m_enemyAvatar3.gameObject.SetActive(false);
            }
            // The slider is total Mau over total MaxMau, so members at 300/500 and 200/500 give
            // 0.5.
            float current = 0;
            float max = 0;
            for (int i = 0; i < m_tongKimInfo.ListNV.Count; ++i)
            {
                current += m_tongKimInfo.ListNV[i].Mau;
                max += m_tongKimInfo.ListNV[i].MaxMau;
            }
            m_myMauSlider.sliderValue = current / max;
        }
        // m_mauBoss1 always shows the player's own side's boss, and m_mauBoss2 the other side's.
        if (m_tongKimInfo.Phe == BossTongKim.BossTK.Tong)
        {
            m_myPheLabel.text = "Tống";
            m_enemyPheLabel.text = "Kim";
            m_mauBoss1.SetProgress((float)m_tongKimInfo.Boss.Tong.Hp / (float)m_tongKimInfo.Boss.Tong.MaxHP);
            m_mauBoss2.SetProgress((float)m_tongKimInfo.Boss.Kim.Hp / (float)m_tongKimInfo.Boss.Kim.MaxHP);
        }
        else
        {
            m_myPheLabel.text = "Kim";
            m_enemyPheLabel.text = "Tống";
            m_mauBoss1.SetProgress((float)m_tongKimInfo.Boss.Kim.Hp / (float)m_tongKimInfo.Boss.Kim.MaxHP);
            m_mauBoss2.SetProgress((float)m_tongKimInfo.Boss.Tong.Hp / (float)m_tongKimInfo.Boss.Tong.MaxHP);
        }    

        // The player's avatar comes from the first ListNV entry, so ListNV must have at least one
        // entry.
        m_myAvatar.Set(m_tongKimInfo.ListNV[0].Name, false, -1, -1, m_tongKimInfo.ListNV[0].NvHK);
        m_myNameLabel.text = HTTP.Instance.UserInfo.Data.Account.DisplayName;
        m_myChienTichLabel.text = string.Format("C.tích: [11ff11]{0}[-]",m_tongKimInfo.ChienTichNguoiChoi);
    }

    public void Enemy1Click()
    {
        RequestChienDau(0);
    }

    public void Enemy2Click()
    {
        RequestChienDau(1);
    }

    public void Enemy3Click()
    {
        RequestChienDau(2);
    }

    void MyAvatarClick()
    {
        DeTuTongKimPopup.Create(m_tongKimInfo.ListNV);
    }

    /// <summary>
    /// enemyIndex 0 to 2 comes from Enemy1Click to Enemy3Click and selects the ListCuu slot. The
    /// request is skipped while the next battle time is still ahead.
    /// </summary>
    public void RequestChienDau(int enemyIndex)
    {
        if (HTTP.Instance.TongKimNextBattleTime > HTTP.Instance.UserInfo.GetServerTimeNow())
        {
            return;
        }

        if (m_tongKimInfo.ListCuu[enemyIndex].CuuDichID == "0_0")
        {
            BattleBoss = true;
        }
        else
        {
            BattleBoss = false;
        }
        HTTPChienDauTongKimRequest request = new HTTPChienDauTongKimRequest();
        request.DoiThuID = m_tongKimInfo.ListCuu[enemyIndex].CuuDichID;
        HTTP.Instance.RequestChienDauTongKim(request, HTTP.Instance.WaitForChienDauTongKim);
    }

    /// <summary>
    /// Copies the battle result into the stored state without redrawing. A nonzero DoiThang shows
    /// the countdown label and starts the timer from NextTimeBattle.
    /// </summary>
    public void UpdateGUI(HTTPChienDauTongKimResponse response)
    {
        m_tongKimInfo.Boss = response.Boss;
        m_tongKimInfo.ListCuu = response.ListCuu;
        m_tongKimInfo.ListNV = response.ListNV;
        m_tongKimInfo.ChienTichNguoiChoi = response.ChienTichNguoiChoi;
        if (response.KetQuaTranDau.DoiThang != 0) // do bi thua
        {			
			m_myTriThuongLabel.gameObject.SetActive(true);
			m_delayHoiSinh = response.NextTimeBattle;
        }       
    }

    /// <summary>
    /// Leaves for LuyenCongForm without any request.
    /// </summary>
    void OnBackButton()
    {
        GameManager.Instance.ActiveForm = FormName.LuyenCongForm;
    }

    void XepHangButtonClick()
	{
        HTTP.Instance.RequestXepHangTongKim(HTTP.Instance.WaitForXepHangTongKim);
    }

    void AutoButtonClick()
    {
        AutoTongKimPopup.Create();
    }
}
