/*
 * Shows one row of the NienThu screen for the type in m_nienThuType, which NienThuForm.Awake sets
 * before Start loads the matching avatar texture. SetGUI decides whether the row is visible and
 * which button group (wait or fight) is active, and fills the two respawn costs and the slider.
 * NienThuForm.SetGUI calls it, and so does this row's own Update. Update counts down to
 * nextBattleTime every half second and calls SetGUI again once that time has passed. The click
 * handlers forward to the NienThuForm from GameManager's form dictionary, together with this row's
 * type.
 */
using System;

using UnityEngine;

public class NienThuItem : MonoBehaviour
{
    public GameObject m_waitBtGroup;
    public GameObject m_chienBtGroup;
    public UILabel WaitTime;
    public UILabel CostBuffAttack;
    public UILabel CostRespawn;

    public UISlider m_mauSlider;
    public UITexture m_tuLinhTexture;
    public ENienThuType m_nienThuType;

    /// <summary>
    /// LastBattleTime plus ConfigManager.TimeBetweenDongNhanBattle, set in SetGUI and read by the
    /// countdown in Update.
    /// </summary>
    private DateTime nextBattleTime;

    /// <summary>
    /// Read from response.CostRespawn in SetGUI. They stay 0 until a response contains the matching
    /// key, and they keep their old value when a later response lacks it.
    /// </summary>
    int costRapidRespawn;
    int costRapidRespawnAndBuffAttack;
    float updateInterval = 0.0f;

    void Start()
    {
        string textureLoadPath = "Textures/NhanVatAvatarTo/";
        // A type matching none of the four branches loads from the bare folder path.
        if (m_nienThuType == ENienThuType.ENT_LONG)
        {
            textureLoadPath += "NC_Long_ava_to";
        }
        else if (m_nienThuType == ENienThuType.ENT_LAN)
        {
            textureLoadPath += "NC_Ly_ava_to";
        }
        else if (m_nienThuType == ENienThuType.ENT_QUY)
        {
            textureLoadPath += "NC_Quy_ava_to";
        }
        else if (m_nienThuType == ENienThuType.ENT_PHUNG)
        {
            textureLoadPath += "NC_Phuong_ava_to";
        }

        m_tuLinhTexture.mainTexture = Resources.Load(textureLoadPath) as Texture;
        m_tuLinhTexture.gameObject.transform.localScale = TEXTURE_SIZE;
    }

    Vector3 TEXTURE_SIZE = new Vector3(200, 312, 1.0f);
    void Update()
    {
        if (updateInterval > 0.5f)
        {
            DateTime timeNow = HTTP.Instance.UserInfo.GetServerTimeNow();
            TimeSpan remain = (nextBattleTime - timeNow);
            // The countdown runs only while WaitTime is visible in the hierarchy. The return skips
            // the timer reset, so SetGUI is called again every frame while WaitTime stays visible
            // and the time has passed.
            if (WaitTime.gameObject.activeInHierarchy)
            {
                if (remain.TotalSeconds <= 0)
                {
                    SetGUI(HTTP.Instance.NienThuResponse);
                    return;
                }
                // Whole seconds, truncated; for example, 59.8 seconds left shows 59.
                WaitTime.text = string.Format(Localization.instance.Get("DongNhanFormWaitLabel"), (int)remain.TotalSeconds);
            }
            updateInterval = 0.0f;
        }
        updateInterval += Time.deltaTime;
    }

    public void SetGUI(HTTPNienThuResponse response)
    {
        // When all four Mau values are zero or below, every row is shown with only the timer-based
        // button choice. Costs and slider keep their previous values.
        if (response.MauLong <= 0 && response.MauLan <= 0 && response.MauQuy <= 0 && response.MauPhung <= 0)
        {
            gameObject.SetActive(true);
            nextBattleTime = response.LastBattleTime + ConfigManager.TimeBetweenDongNhanBattle;
            if (nextBattleTime < HTTP.Instance.UserInfo.GetServerTimeNow())
            {
                m_waitBtGroup.SetActive(false);
                m_chienBtGroup.SetActive(true);
            }
            else
            {
                m_waitBtGroup.SetActive(true);
                m_chienBtGroup.SetActive(false);
            }
            return;
        }
        // Otherwise a row whose own Mau is zero or below is hidden, and the rest of the method is
        // skipped for it.
        if ((m_nienThuType == ENienThuType.ENT_LONG && response.MauLong <= 0) ||
           (m_nienThuType == ENienThuType.ENT_LAN && response.MauLan <= 0) ||
            (m_nienThuType == ENienThuType.ENT_QUY && response.MauQuy <= 0) ||
            (m_nienThuType == ENienThuType.ENT_PHUNG && response.MauPhung <= 0))
        {
            gameObject.SetActive(false);
            return;
        }
        else
            gameObject.SetActive(true);

        DateTime timeNow = HTTP.Instance.UserInfo.GetServerTimeNow();
        TimeSpan timeBattle = ConfigManager.TimeBetweenDongNhanBattle;
        nextBattleTime = (response.LastBattleTime + timeBattle);
        // Fighting is enabled only when the next battle time is strictly before now; an exactly
        // equal time still shows the wait group.
        if (nextBattleTime < timeNow)
        {
            m_waitBtGroup.SetActive(false);
            m_chienBtGroup.SetActive(true);
        }
        else
        {
            m_waitBtGroup.SetActive(true);
            m_chienBtGroup.SetActive(false);
        }

        // CostRespawn is keyed by the enum member's name as text, which Convert.ToString produces
        // from the enum value.
        string buffAttackKey = Convert.ToString(HTTPDanhNienThuRequest.RespawnEnum.RespawnAndBuffUpAttack);
        if (response.CostRespawn != null && response.CostRespawn.ContainsKey(buffAttackKey))
        {
            costRapidRespawnAndBuffAttack = response.CostRespawn[buffAttackKey];
            CostBuffAttack.text = costRapidRespawnAndBuffAttack.ToString();
        }

        string respawnKey = Convert.ToString(HTTPDanhNienThuRequest.RespawnEnum.RapidRespawn);
        if (response.CostRespawn != null && response.CostRespawn.ContainsKey(respawnKey))
        {
            costRapidRespawn = response.CostRespawn[respawnKey];
            CostRespawn.text = costRapidRespawn.ToString();
        }

        long mauPast = 0;
        long mauTotal = 0;
        if (m_nienThuType == ENienThuType.ENT_LONG)
        {
            mauPast = response.MauLong;
            mauTotal = response.MauOrigLong;
        }
        else if (m_nienThuType == ENienThuType.ENT_LAN)
        {
            mauPast = response.MauLan;
            mauTotal = response.MauOrigLan;
        }
        else if (m_nienThuType == ENienThuType.ENT_QUY)
        {
            mauPast = response.MauQuy;
            mauTotal = response.MauOrigQuy;
        }
        else if (m_nienThuType == ENienThuType.ENT_PHUNG)
        {
            mauPast = response.MauPhung;
            mauTotal = response.MauOrigPhung;
        }

        // Fill is the current value over the original, clamped to 0..1; for example, 300 of 1200
        // gives 0.25. A zero original shows a full slider instead of dividing by zero.
        if (mauTotal > 0)
        {
            float healthSlider = Mathf.Clamp01((float)mauPast / (float)mauTotal);
            m_mauSlider.sliderValue = healthSlider;
        }
        else
        {
            m_mauSlider.sliderValue = 1f;
        }
    }

    void OnPhaTranBtnClick()
    {
        // The form is looked up on each click. The dictionary indexer needs the NienThuForm key to
        // exist, and the result is used only if it is non-null.
        NienThuForm dnForm = (GameManager.Instance.FormDictionary[FormName.NienThuForm] as NienThuForm);
        if (dnForm)
        {
            dnForm.OnPhaTranBtnClick(m_nienThuType);
        }
    }

    void OnRapidRespawnBtnClick()
    {
        // Checks the cost here, and NienThuForm checks it again before sending.
        if (HTTP.Instance.UserInfo.CheckVang(costRapidRespawn))
        {
            NienThuForm dnForm = (GameManager.Instance.FormDictionary[FormName.NienThuForm] as NienThuForm);
            if (dnForm)
            {
                dnForm.OnRapidRespawnBtnClick(costRapidRespawn, m_nienThuType);
            }
        }
    }

    void OnRespawnAndBuffAttackBtnClick()
    {
        if (HTTP.Instance.UserInfo.CheckVang(costRapidRespawnAndBuffAttack))
        {
            NienThuForm dnForm = (GameManager.Instance.FormDictionary[FormName.NienThuForm] as NienThuForm);
            if (dnForm)
            {
                dnForm.OnRespawnAndBuffAttackBtnClick(costRapidRespawnAndBuffAttack, m_nienThuType);
            }
        }
    }
}
