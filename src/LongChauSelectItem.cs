/*
 * Shows one row of LongChauForm's list by wrapping a LongChauItem. Set fills the row and shows
 * either a checkbox in selection mode or two buttons that open LuyenChauForm or
 * LongChauBoiDuongForm for this entry. Checkbox changes write this row's ID into
 * LongChauForm.ActiveLongChauId.
 */
using UnityEngine;

public class LongChauSelectItem : MonoBehaviour
{
    public LongChauItem m_longChauItem;
    public GameObject m_boiDuongBtn;
    public GameObject m_luyenChauBtn;
    public UICheckbox m_checkBoxBtn;
    HTTPGetUserInfoResponse.longchau m_longChauData;
    private LongChauCfg.LongChauConfig m_longChauCfg;
    // this function use for call from unity script.
    void Start()
    {
    
    }

    void Update()
    {
    
    }

    /// <summary>
    /// On uncheck, the ID is cleared only if this row holds the current choice, so an uncheck event
    /// from another row leaves a newer choice in place.
    /// </summary>
    void OnSelectLongChau(bool isActive)
    {
        if (isActive)
        {
            LongChauForm longChauForm = (LongChauForm)GameManager.Instance.FormDictionary[FormName.LongChauForm];
            longChauForm.ActiveLongChauId = m_longChauData.ID;
        }
        else
        {
            LongChauForm longChauForm = (LongChauForm)GameManager.Instance.FormDictionary[FormName.LongChauForm];
            if(longChauForm.ActiveLongChauId == m_longChauData.ID)
            {
                longChauForm.ActiveLongChauId = -1;
            }
            
        }
    }

    /// <summary>
    /// Entries not in config are skipped and the row keeps its earlier content, which matters when
    /// LongChauForm reuses rows.
    /// </summary>
    public void Set(bool isSelect, HTTPGetUserInfoResponse.longchau longChauData)
    {
        if (!ConfigManager.instance.longChauCfgs.DLongChau.ContainsKey(longChauData.Name))
        {
            return;
        }

        m_longChauData = longChauData;
        m_longChauItem.Set(m_longChauData, false);
        m_longChauCfg = ConfigManager.instance.longChauCfgs.DLongChau[longChauData.Name];

        if (isSelect)
        {
            m_checkBoxBtn.gameObject.SetActive(true);
            // Every row shares m_itemRoot as the radio root, so only one checkbox in the list is
            // checked at a time.
            m_checkBoxBtn.radioButtonRoot = this.transform.parent;
            m_boiDuongBtn.gameObject.SetActive(false);
            m_luyenChauBtn.gameObject.SetActive(false);
        }
        else
        {
            m_checkBoxBtn.gameObject.SetActive(false);
            m_boiDuongBtn.gameObject.SetActive(true);
            m_luyenChauBtn.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Opens LuyenChauForm with this entry as the piece to refine.
    /// </summary>
    void OnLuyenChauClick()
    {
        LuyenChauForm luyenChauForm = GameManager.Instance.FormDictionary[FormName.LuyenChauForm] as LuyenChauForm;
        if (luyenChauForm)
        {
            luyenChauForm.Set(m_longChauData.ID);
            GameManager.Instance.ActiveForm = FormName.LuyenChauForm;
        }
    }
    
    void OnBoiDuongClick()
    {
        LongChauBoiDuongForm boiDuongform = GameManager.Instance.FormDictionary[FormName.LongChauBoiDuongForm] as LongChauBoiDuongForm;
        if (boiDuongform)
        {
            boiDuongform.Set(m_longChauData.ID);
            GameManager.Instance.ActiveForm = FormName.LongChauBoiDuongForm;
        }
    }
}
