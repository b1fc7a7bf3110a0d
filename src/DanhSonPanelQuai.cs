/*
 * Fills the task panel's cards from config and the user's task records, and shows the turn
 * counter. The cards are collected once in Awake. Card i takes cfg.NhiemVuList[i] and, for an
 * opened entry, ds[i], so both lists need at least as many items as there are cards.
 */
using UnityEngine;
using System.Collections.Generic;

public class DanhSonPanelQuai : MonoBehaviour {

    public UILabel rangNanhLabel;

    private DanhSonCardNV[] nhiemVuCardList;

    void Awake()
    {
        nhiemVuCardList = GetComponentsInChildren<DanhSonCardNV>();
    }

	public void SetInfo(DanhSonTamBaoCfg cfg, List<HTTPNhiemVuDanhSonRecord> ds, int numRang, int numLuot, bool openedDanhSon, int danhSonIdx)
    {
        // For an entry not yet opened, one card drawn from these indexes (4 is never drawn) is
        // shown open with a count of 0, and all others stay covered. A new draw happens on every
        // call.
        int[] showedNV = {0,1,2,3,5,6,7,8};
        int randomIdx = showedNV[Random.Range(0,showedNV.Length)];

        if (nhiemVuCardList != null)
        {
            for(int i = 0; i < nhiemVuCardList.Length; i++)
            {
                DanhSonTamBaoCfg.NhiemVu nv = cfg.NhiemVuList[i];

                byte open = 0;
                int num = 0;

                if(openedDanhSon) {

                    open = ds[i].O;
                    num = ds[i].R;

                } else {
                    
                    if(i == randomIdx) {
                        open = 1;
                    } 
                }

                nhiemVuCardList[i].SetInfo(nv.NhanVatDaiDienCode, nv.TenHienThi, nv.SoLuot, num, open, danhSonIdx, i);
            }
        }

        // Shown as total turns over total allowed, for example 3 / 7.
        rangNanhLabel.text = string.Format("{0} / {1}", numLuot, numRang);
    }

    void OnBackBtnClick() {
		GameManager.Instance.ActiveForm = FormName.LuyenCongForm;
		LuyenCongForm lForm = GameManager.Instance.FormDictionary[FormName.LuyenCongForm] as LuyenCongForm;
		lForm.GoToDanhSonPage();
	}
}
