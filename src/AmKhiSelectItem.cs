/*
 * Draws one row of AmKhiForm around an AmKhiItem, in either select mode or use mode. Checking the
 * row writes its ID into AmKhiForm.ActiveAmKhiId, and the use buttons open other forms or popups
 * for this row's ID.
 */
using UnityEngine;

public class AmKhiSelectItem : MonoBehaviour {
    public AmKhiItem AKItem;
    public GameObject GroupUseBtn;
    public GameObject GroupSelectBtn;
    public UICheckbox CheckBoxBtn;

    private HTTPGetUserInfoResponse.amkhi mAmKhiData;
    private OtherCfg.AmKhiConfig.AmKhiConfigData mAmKhiCfg;

    void Start()
    {
    }

    void Update()
    {
    }

    /// <summary>
    /// Clearing happens only if the form still holds this row's ID, so an old row's uncheck
    /// arriving after a new row's check does not erase the new choice.
    /// </summary>
    void OnSelectAmKhi(bool isActive)
    {
        if (isActive)
        {
            AmKhiForm formCast = (AmKhiForm)GameManager.Instance.FormDictionary[FormName.AmKhiForm];
            formCast.ActiveAmKhiId = mAmKhiData.ID;
        }
        else
        {
            AmKhiForm formCast = (AmKhiForm)GameManager.Instance.FormDictionary[FormName.AmKhiForm];
            if( formCast.ActiveAmKhiId == mAmKhiData.ID)
            {
                formCast.ActiveAmKhiId = -1;
            }
        }
    }

    /// <summary>
    /// For a name missing from config it returns early, keeping the row's previous data and
    /// visuals. Using the parent as radio root makes every row under m_itemRoot one exclusive
    /// group.
    /// </summary>
    public void Set(bool isSelect, HTTPGetUserInfoResponse.amkhi akData)
    {
        if (!ConfigManager.instance.otherCfg.AmKhiCfg.DAmKhi.TryGetValue(akData.Name, out mAmKhiCfg))
        {
            return;
        }
        mAmKhiData = akData;

        AKItem.Set(mAmKhiData);

        if (isSelect)
        {
            GroupUseBtn.SetActive(false);
            GroupSelectBtn.SetActive(true);
            CheckBoxBtn.radioButtonRoot = transform.parent;
        }
        else
        {
            GroupUseBtn.SetActive(true);
            GroupSelectBtn.SetActive(false);
        }
    }

    void OnThangKhiClick()
    {
        ThangKhiForm thangFormCast = GameManager.Instance.FormDictionary[FormName.ThangKhiForm] as ThangKhiForm;
        if (thangFormCast)
        {
            thangFormCast.Set(mAmKhiData.ID);
            GameManager.Instance.ActiveForm = FormName.ThangKhiForm;
        }
    }

    
    void OnLuyenKhiClick()
    {
        LuyenAmKhiPopup.Create(mAmKhiData.ID);
    }
    void OnBoiDuongClick()
    {
        AmKhiBoiDuongForm thangFormCast = GameManager.Instance.FormDictionary[FormName.AmKhiBoiDuongForm] as AmKhiBoiDuongForm;
        if (thangFormCast)
        {
            thangFormCast.Set(mAmKhiData.ID);
            GameManager.Instance.ActiveForm = FormName.AmKhiBoiDuongForm;
        }
    }
}
