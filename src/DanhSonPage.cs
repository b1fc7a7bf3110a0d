/*
 * Shows or hides a quick-action button and routes two clicks. One click opens DanhSonForm; the
 * other sends DanhNhanhDanhSonRequest only after CheckVang passes for a price of 20.
 */
using UnityEngine;

public class DanhSonPage : MonoBehaviour {

    public UIButton m_danhNhanhBtn;

    public void SetupGUI() {


        bool showDanhNhanh = false;

        // The button is shown when at least one user DanhSon record has HangBoss of 3 or more,
        // RuongTo above 0, and LuotBoss below its config's BossCap4.SoLuot. The loop stops at the
        // first match.
        for(int i = 0; i < HTTP.Instance.UserInfo.Data.DanhSon.Count; i++) {
            DanhSonTamBaoCfg cfg = ConfigManager.instance.danhSonTamBaoCfgs[HTTP.Instance.UserInfo.Data.DanhSon[i].DanhSonIdx];
            if(cfg != null) {
                byte ruongTo = (byte)(HTTP.Instance.UserInfo.Data.DanhSon[i].RuongTo > 0 ? HTTP.Instance.UserInfo.Data.DanhSon[i].RuongTo : 0);
                if(HTTP.Instance.UserInfo.Data.DanhSon[i].HangBoss >= 3 && HTTP.Instance.UserInfo.Data.DanhSon[i].RuongTo > 0 && HTTP.Instance.UserInfo.Data.DanhSon[i].LuotBoss < cfg.BossCap4.SoLuot) {
                    showDanhNhanh = true;
                    break;
                }
            }
        }

        if(showDanhNhanh) {
            m_danhNhanhBtn.gameObject.SetActive(true);
        } else {
            m_danhNhanhBtn.gameObject.SetActive(false);
        }
    }
	void OnDanhSonBtnClick() {
		GameManager.Instance.ActiveForm = FormName.DanhSonForm;
	}

    void DanhNhanhClick() {
        int giaPhaiTra = 20;
        if(HTTP.Instance.UserInfo.CheckVang(giaPhaiTra)) {
            HTTP.Instance.DanhNhanhDanhSonRequest(new HTTP.OnRequest(HTTP.Instance.WaitForDanhNhanhDanhSonResponse));
        }
    }
	
}
