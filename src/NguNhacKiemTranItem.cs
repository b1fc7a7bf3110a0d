/*
 * Shows one stage row: Set stores the row index, both callbacks and the reward list, then picks
 * sprites and button visibility from state. The click handlers pass the stored index back to
 * whichever callback Set supplied.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class NguNhacKiemTranItem : MonoBehaviour
{

    public UILabel XongNgayLabel;
    public UISprite BGSprite;
    public UISprite NuiSprite;
    public GameObject XongNgayButton;    // Neu chua het ngay
    public GameObject VuotTranButton;    // Neu chua vuot tran
    
    public Action<int> VuotTranAction;
    public Action<int> XongNgayAction;

    private int mIndex;

    private List<HTTPDanhSachPhanThuongResponse.PhanThuong> mListPT;

    public void OnPhanThuongClick()
    {
        // The rewards popup opens only once Set has supplied a non-null list.
        if (mListPT != null)
        {
            DanhSachPhanThuongPopup.Create("Phần thưởng xông trận", string.Empty, mListPT);
        }
    }

    public void OnXongNgayBtnClick()
    {
        if (XongNgayAction != null)
        {
            XongNgayAction(mIndex);
        }
    }

    public void OnVuotTranBtnClick()
    {
        if (VuotTranAction != null)
        {
            VuotTranAction(mIndex);
        }
    }

    public void Set(int index, int knbXongNgay, int state, bool showMuaLuot, Action<int> vuotTranAction, Action<int> xongNgayAction, List<HTTPDanhSachPhanThuongResponse.PhanThuong> listPT)
    {
        mIndex = index;
        mListPT = listPT;

        VuotTranAction = vuotTranAction;
        XongNgayAction = xongNgayAction;

        XongNgayLabel.text = knbXongNgay.ToString();

        // Negative and zero state share sprites; negative hides both buttons, zero shows
        // VuotTranButton, and any positive state swaps both sprites and hides both buttons.
        if (state < 0)
        {
            NuiSprite.spriteName = "danh_son (6)";
            BGSprite.spriteName = "chien_dau (93)";

            XongNgayButton.SetActive(false);
            VuotTranButton.SetActive(false);
        }
        else if (state == 0)
        {
            NuiSprite.spriteName = "danh_son (6)";
            BGSprite.spriteName = "chien_dau (93)";

            // XongNgayButton appears only when the cost is positive and showMuaLuot is true; a
            // cost of 0 hides it whatever showMuaLuot is.
            if (knbXongNgay > 0)
            {
                XongNgayButton.SetActive(showMuaLuot);
            }
            else
            {
                XongNgayButton.SetActive(false);
            }
            VuotTranButton.SetActive(true);
        }
        else
        {
            NuiSprite.spriteName = "danh_son (7)";
            BGSprite.spriteName = "chien_dau (92)";

            XongNgayButton.SetActive(false);
            VuotTranButton.SetActive(false);
        }
    }
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
