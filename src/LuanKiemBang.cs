/*
 * Builds the ladder list from a ladder response. SyncWithNetworkData uses LuanKiemBangResponse
 * while LuanKiemForm is the active form and LuanKiemBangLienCumResponse otherwise. It fills the
 * rank and attempt labels, destroys the existing rows, then instantiates one anhHungPrefab row per
 * AnhHungBang entry. The row whose rank equals the player's own rank is kept in myInfo, so
 * RefreshDiemTichLuy can update its points without a rebuild.
 */
using UnityEngine;

public class LuanKiemBang : MonoBehaviour
{
    public event System.Action onRefreshDiemThuongBtnClick;
    
    const float dayBuocOffset = 35.0f;
    public GameObject dayBuoc;
	public GameObject list;

	public UILabel ThuHangHienTaiLabel;
	public UILabel LuotKhieuChienLabel;

	public Object anhHungPrefab;
	/// <summary>
	/// The player's own row from the last rebuild, or null when no row matched.
	/// </summary>
	AnhHungLuanKiemInfo myInfo;

	public HTTPLuanKiemBangResponse LKBResponse;

    void Awake() {
        // the ladder row's prefab, where no scene hands one over
        if (anhHungPrefab == null) anhHungPrefab = Resources.Load("Prefab/GUI/AnhHungLuanKiemInfo");
    }

    public void SyncWithNetworkData() {
        if (GameManager.Instance.ActiveForm == FormName.LuanKiemForm) {
			LKBResponse = HTTP.Instance.LuanKiemBangResponse;
        } else {
			LKBResponse = HTTP.Instance.LuanKiemBangLienCumResponse;
		}

        if (ThuHangHienTaiLabel != null) {
            ThuHangHienTaiLabel.text = LKBResponse.ThuHang.ToString();
        }

        if (LuotKhieuChienLabel != null) {
            LuotKhieuChienLabel.text = LKBResponse.LuotLuanKiem.ToString();
        }
        
        // Passing true includes inactive rows, so hidden rows are removed too. myInfo is cleared
        // before its row is destroyed, so RefreshDiemTichLuy then skips it.
        var childs = list.GetComponentsInChildren<AnhHungLuanKiemInfo>(true);
        for (int i = 0; i < childs.Length; i++) {
			if (myInfo == childs[i]) myInfo = null;
            Destroy(childs[i].gameObject);
        }

        int num = 0;

        foreach(var anhHung in LKBResponse.AnhHungBang) {
            GameObject anhHungObject = (GameObject)Instantiate(anhHungPrefab);
            anhHungObject.transform.parent = list.transform;
            AnhHungLuanKiemInfo anh = anhHungObject.GetComponent<AnhHungLuanKiemInfo>();

            var sizeXInfo = 200.0f;
            var dayBuocOffset = 34.0f;

            // Other rows get 0 points and false for the own-row flag. The own row gets the
            // player's DiemTichLuy, true, and false in the IsCuuDinh slot.
            if (anhHung.ThuHang != LKBResponse.ThuHang) {
                anh.SetInfo(anhHung.TenMonPhai, anhHung.Level, anhHung.NhanVatDaiDien1,
                    anhHung.NhanVatDaiDien2, anhHung.NhanVatDaiDien3, anhHung.ThuHang, anhHung.Diem,
                    anhHung.Id, anhHung.BotId, anhHung.IsCuuDinh, LKBResponse.ThuHang, 0, false,
                    anhHung.NhanVatDaiDien1HK, anhHung.NhanVatDaiDien2HK, anhHung.NhanVatDaiDien3HK,
                    anhHung.ServerID);
            } else {
                anh.SetInfo(anhHung.TenMonPhai, anhHung.Level, anhHung.NhanVatDaiDien1, 
                anhHung.NhanVatDaiDien2, anhHung.NhanVatDaiDien3, anhHung.ThuHang, anhHung.Diem,
                anhHung.Id, anhHung.BotId, false, LKBResponse.ThuHang, LKBResponse.DiemTichLuy, true,
                anhHung.NhanVatDaiDien1HK, anhHung.NhanVatDaiDien2HK, anhHung.NhanVatDaiDien3HK,
                anhHung.ServerID);
                myInfo = anh;
            }

            anhHungObject.transform.localScale = Vector3.one;
            anhHungObject.transform.localRotation = Quaternion.identity;

            // Rows are 200 units tall and placed by list order num, centred at -(100 + num*200):
            // num 0 sits at -100 and num 1 at -300. The rank 10 row also puts dayBuoc at its lower
            // edge: at num 9 the row is at -1900 and dayBuoc at -2000. Rows ranked above 10 shift
            // down 34 more, so num 10 sits at -2134.
            if (anhHung.ThuHang == 10) {
                anhHungObject.transform.localPosition = new Vector3(0, -(sizeXInfo/2.0f + num * sizeXInfo), 0);
                dayBuoc.SetActive(true);
                dayBuoc.transform.localPosition = new Vector3(0, -(num + 1) * sizeXInfo, 0);
            } else if (anhHung.ThuHang > 10) {
                anhHungObject.transform.localPosition = new Vector3(0,
                    -dayBuocOffset - (sizeXInfo/2.0f + num * sizeXInfo), 0);
            } else {
                anhHungObject.transform.localPosition = new Vector3(0, -(sizeXInfo/2.0f + num * sizeXInfo), 0);
            }
            
            num++;
        }
    }

    public void RefreshDiemTichLuy(int diemTichLuy) {
		if (myInfo != null) {
			myInfo.RefreshDiemTichLuy(diemTichLuy);
		}
    }
}
