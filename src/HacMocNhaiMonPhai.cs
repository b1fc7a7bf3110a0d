/*
 * Shows one member card in the line-up list and passes its swap and cancel button presses, tagged
 * with the member's Aid, to the owning form's callbacks.
 */
using System;
using UnityEngine;

public class HacMocNhaiMonPhai : MonoBehaviour
{
    public UILabel NameLbl;

    public UILabel LuanKiemLbl;

    public UILabel LevelLbl;

    public NhanVatAvatar Avatar;

    public UILabel HacMocLenhLbl;

    public GameObject cancelBtn;

    public GameObject daoBtn;

    public Action<int> OnCancelBtnClick;

    public Action<int> OnDaoBtnClick;

    public bool IsReadOnly { get; set; }

    public int Aid { get; set; }

    public bool BeChoosen { get; set; }

    /// <summary>
    /// In read-only mode both buttons are hidden and BeChoosen is left unchanged. Otherwise the
    /// chosen card shows Cancel and every other card shows Swap. IsReadOnly is only ever set to
    /// true here.
    /// </summary>
    public void SetInfo(ThanhVienHacMocNhai tv, bool readOnly, bool beChoosen)
    {
        Aid = tv.Aid;
        NameLbl.text = tv.Name;
        LuanKiemLbl.text = tv.LuanKiemHang.ToString();
        LevelLbl.text = tv.Level.ToString();
        Avatar.Set(tv.NVDaiDien, false, -1, -1, 0);
        HacMocLenhLbl.text = tv.HacMocLenhUsed.ToString();
        if (readOnly)
        {
            IsReadOnly = readOnly;
            cancelBtn.SetActive(false);
            daoBtn.SetActive(false);
        }
        else
        {
            BeChoosen = beChoosen;
            cancelBtn.SetActive(beChoosen);
            daoBtn.SetActive(!beChoosen);
        }
    }

    /// <summary>
    /// Both handlers do nothing if the owner has not assigned a callback; they report Aid rather
    /// than a list position.
    /// </summary>
    private void CancelChoise()
    {
        if (OnCancelBtnClick != null)
        {
            OnCancelBtnClick(Aid);
        }
    }

    private void Choise()
    {
        if (OnDaoBtnClick != null)
        {
            OnDaoBtnClick(Aid);
        }
    }
}
