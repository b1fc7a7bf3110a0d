/*
 * Fills a battle result panel from a HTTPBattleTranhCuopTanChuongResponse: the win or loss text
 * and colour, the star icons, the round count, the Bac and ExpMonPhai rewards, and a squad grid of
 * DeTuKhenThuong entries. Each grid entry is built from one filled formation slot, and the levels
 * in the copy held by HTTP.Instance.UserInfo are compared with those in the response's
 * UpdateUserInfo. If those two already match, every level value passed to the entries is 0. Awake
 * points the panel's anchors at a game frame widget. The three button handlers only raise events,
 * leaving closing, replaying and showing the enemy formation to whoever subscribes.
 */
using UnityEngine;
using System.Collections.Generic;

public class TanChuongResultPanel : MonoBehaviour {

    public UILabel WinLabel;
    public UILabel HiepDauLabel;
    public EGGUIList DanhGia;
    public UILabel BacLabel;
    public UILabel KinhNghiemLabel;
    public EGGUIGrid squadGrid;
    public UISprite[] stars = new UISprite[3];
    public GameObject soHiepDauGrp;
    public GameObject saoAwardGrp;
    public GameObject XemDoiHinhDichBtn;
    public UIWidget GameFrame;

    /// <summary>
    /// Channels are 0–255 values scaled to Unity's 0–1 range. loseColor is used for a zero-star
    /// result and winColor for one to three stars.
    /// </summary>
    private Color loseColor = new Color(196 / 255f, 192 / 255f, 189 / 255f);
    private Color winColor = new Color(226 / 255f, 116 / 255f, 33 / 255f);

    public event System.Action onClosePanel;
    public event System.Action onReplayLastGame;
    public event System.Action onXemDoiHinhDich;

    public void SetResult(HTTPBattleTranhCuopTanChuongResponse response) {
        if (XemDoiHinhDichBtn != null) {
            // The enemy formation button only takes clicks when the response carries a positive
            // enemyId.
            XemDoiHinhDichBtn.GetComponent<BoxCollider>().enabled = (response.enemyId > 0);
        }
        if (soHiepDauGrp != null) {
            // Both groups are shown only when Team1 won. saoAwardGrp is toggled inside
            // soHiepDauGrp's null check, so it is expected to be assigned whenever soHiepDauGrp
            // is.
            soHiepDauGrp.SetActive(response.BattleReplay.DoiThang == KetQuaTranDau.TeamEnum.Team1);
            saoAwardGrp.SetActive(response.BattleReplay.DoiThang == KetQuaTranDau.TeamEnum.Team1);
        }
        if (WinLabel != null) {
            // A star value outside 0 to 3 leaves the label's text and colour unchanged.
            if (response.star == 0) {
                WinLabel.text = Localization.instance.Get("BattleThua");
                WinLabel.color = loseColor;
            } else if (response.star == 1) {
                WinLabel.text = Localization.instance.Get("BattleThang1Sao");
                WinLabel.color = winColor;
            } else if (response.star == 2) {
                WinLabel.text = Localization.instance.Get("BattleThang2Sao");
                WinLabel.color = winColor;
            } else if (response.star == 3) {
                WinLabel.text = Localization.instance.Get("BattleThang3Sao");
                WinLabel.color = winColor;
            }
        }

        if (HiepDauLabel != null) {
            // The shown count is the highest round present: Hiep3 gives 3, otherwise Hiep2 gives
            // 2, otherwise 1.
            if (response.BattleReplay.Hiep3 != null) HiepDauLabel.text = "3";
            else if (response.BattleReplay.Hiep2 != null) HiepDauLabel.text = "2";
            else HiepDauLabel.text = "1";
        }

        if (KinhNghiemLabel != null) {
            KinhNghiemLabel.text = "+" + response.Reward.ExpMonPhai;
        }

        if (BacLabel != null) {
            BacLabel.text = "+" + response.Reward.Bac;
        }

        if (DanhGia != null) {
            // Each icon shows when star exceeds its index, so star 2 lights stars[0] and stars[1].
            // The icons are only touched when DanhGia is assigned.
            stars[0].gameObject.SetActive(response.star > 0);
            stars[1].gameObject.SetActive(response.star > 1);
            stars[2].gameObject.SetActive(response.star > 2);
            
            DanhGia.Reposition();
        }

        // Levels from these response records are compared below with the records in
        // HTTP.Instance.UserInfo.
        HTTPGetUserInfoResponse mRes = response.UpdateUserInfo;

        if (squadGrid != null) {
            // Old entries are removed before the grid is refilled, so repeated calls do not stack
            // entries.
            for (int i = 0; i < squadGrid.transform.childCount; i++) {
                Destroy(squadGrid.transform.GetChild(i).gameObject);
            }
            #region Tao Squad
            // nvList and isLevel are always appended together, so index i in one matches index i
            // in the other.
            List<NhanVat> nvList = new List<NhanVat>();
            List<int> isLevel = new List<int>();
            // Slots 1 to 8 are checked in order, and a slot id of 0 or less adds nothing. For a
            // filled slot, isLevel gets the response's level when it is higher than the cached one
            // (cached 10, response 12 gives 12) and 0 otherwise (12 and 12 gives 0).
            if (HTTP.Instance.UserInfo.Data.DoiHinh.Slot1 > 0){
                var nhanvat =
                    HTTP.Instance.UserInfo.Data.NhanVat.Find(
                        e => e.Id == HTTP.Instance.UserInfo.Data.DoiHinh.Slot1);
                var nhanvat1 =
                    mRes.NhanVat.Find(e => e.Id == HTTP.Instance.UserInfo.Data.DoiHinh.Slot1);
                
                if (nhanvat1.Level > nhanvat.Level) isLevel.Add(nhanvat1.Level);
                else isLevel.Add(0);

                NhanVat nv = new NhanVat(nhanvat.Name, nhanvat.Level, 0);
                nvList.Add(nv);
            }
            if (HTTP.Instance.UserInfo.Data.DoiHinh.Slot2 > 0){
                var nhanvat =
                    HTTP.Instance.UserInfo.Data.NhanVat.Find(
                        e => e.Id == HTTP.Instance.UserInfo.Data.DoiHinh.Slot2);
                var nhanvat1 =
                    mRes.NhanVat.Find(e => e.Id == HTTP.Instance.UserInfo.Data.DoiHinh.Slot2);

                if (nhanvat1.Level > nhanvat.Level) isLevel.Add(nhanvat1.Level);
                else isLevel.Add(0);

                NhanVat nv = new NhanVat(nhanvat.Name, nhanvat.Level, 0);
                nvList.Add(nv);
            }
            if (HTTP.Instance.UserInfo.Data.DoiHinh.Slot3 > 0)
            {
                var nhanvat =
                    HTTP.Instance.UserInfo.Data.NhanVat.Find(
                        e => e.Id == HTTP.Instance.UserInfo.Data.DoiHinh.Slot3);
                var nhanvat1 =
                    mRes.NhanVat.Find(e => e.Id == HTTP.Instance.UserInfo.Data.DoiHinh.Slot3);

                if (nhanvat1.Level > nhanvat.Level) isLevel.Add(nhanvat1.Level);
                else isLevel.Add(0);

                NhanVat nv = new NhanVat(nhanvat.Name, nhanvat.Level, 0);
                nvList.Add(nv);
            }
            if (HTTP.Instance.UserInfo.Data.DoiHinh.Slot4 > 0)
            {
                var nhanvat =
                    HTTP.Instance.UserInfo.Data.NhanVat.Find(
                        e => e.Id == HTTP.Instance.UserInfo.Data.DoiHinh.Slot4);
                var nhanvat1 =
                    mRes.NhanVat.Find(e => e.Id == HTTP.Instance.UserInfo.Data.DoiHinh.Slot4);

                if (nhanvat1.Level > nhanvat.Level) isLevel.Add(nhanvat1.Level);
                else isLevel.Add(0);

                NhanVat nv = new NhanVat(nhanvat.Name, nhanvat.Level, 0);
                nvList.Add(nv);
            }
            if (HTTP.Instance.UserInfo.Data.DoiHinh.Slot5 > 0)
            {
                var nhanvat =
                    HTTP.Instance.UserInfo.Data.NhanVat.Find(
                        e => e.Id == HTTP.Instance.UserInfo.Data.DoiHinh.Slot5);
                var nhanvat1 =
                    mRes.NhanVat.Find(e => e.Id == HTTP.Instance.UserInfo.Data.DoiHinh.Slot5);

                if (nhanvat1.Level > nhanvat.Level) isLevel.Add(nhanvat1.Level);
                else isLevel.Add(0);

                NhanVat nv = new NhanVat(nhanvat.Name, nhanvat.Level, 0);
                nvList.Add(nv);
            }
            if (HTTP.Instance.UserInfo.Data.DoiHinh.Slot6 > 0)
            {
                var nhanvat =
                    HTTP.Instance.UserInfo.Data.NhanVat.Find(
                        e => e.Id == HTTP.Instance.UserInfo.Data.DoiHinh.Slot6);
                var nhanvat1 =
                    mRes.NhanVat.Find(e => e.Id == HTTP.Instance.UserInfo.Data.DoiHinh.Slot6);

                if (nhanvat1.Level > nhanvat.Level) isLevel.Add(nhanvat1.Level);
                else isLevel.Add(0);

                NhanVat nv = new NhanVat(nhanvat.Name, nhanvat.Level, 0);
                nvList.Add(nv);
            }
            if (HTTP.Instance.UserInfo.Data.DoiHinh.Slot7 > 0)
            {
                var nhanvat =
                    HTTP.Instance.UserInfo.Data.NhanVat.Find(
                        e => e.Id == HTTP.Instance.UserInfo.Data.DoiHinh.Slot7);
                var nhanvat1 =
                    mRes.NhanVat.Find(e => e.Id == HTTP.Instance.UserInfo.Data.DoiHinh.Slot7);

                if (nhanvat1.Level > nhanvat.Level) isLevel.Add(nhanvat1.Level);
                else isLevel.Add(0);

                NhanVat nv = new NhanVat(nhanvat.Name, nhanvat.Level, 0);
                nvList.Add(nv);
            }
            if (HTTP.Instance.UserInfo.Data.DoiHinh.Slot8 > 0)
            {
                var nhanvat =
                    HTTP.Instance.UserInfo.Data.NhanVat.Find(
                        e => e.Id == HTTP.Instance.UserInfo.Data.DoiHinh.Slot8);
                var nhanvat1 =
                    mRes.NhanVat.Find(e => e.Id == HTTP.Instance.UserInfo.Data.DoiHinh.Slot8);

                if (nhanvat1.Level > nhanvat.Level) isLevel.Add(nhanvat1.Level);
                else isLevel.Add(0);

                NhanVat nv = new NhanVat(nhanvat.Name, nhanvat.Level, 0);
                nvList.Add(nv);
            }
            // Every entry gets the same ExpNhanVat reward, its cached level, and the matching
            // isLevel value, where 0 means the response held no higher level.
            for (int i = 0; i < nvList.Count; i++) {
                var item = nvList[i];
                var level = isLevel[i];
                DeTuKhenThuong deTu = InstantiateDeTuKhenThuong(squadGrid.transform);
                if (deTu != null) {
                    deTu.SetData(item.CodeName, response.Reward.ExpNhanVat,item.Level, level, true, item.CapHoangKimNhanVat);
                }
            }
            squadGrid.Reposition();
            #endregion
        }
    }
    /// <summary>
    /// Instantiates the DeTuKhenThuong prefab under parent with a reset local transform, leaving
    /// placement to the grid. It returns null when the prefab lacks that component, which the
    /// caller checks.
    /// </summary>
    DeTuKhenThuong InstantiateDeTuKhenThuong(Transform parent) {
        GameObject deTuObj = (GameObject) UnityEngine.Object.Instantiate(Resources.Load("Prefab/GUI/Battle/DeTuKhenThuong"));

        deTuObj.transform.parent = parent;
        deTuObj.transform.localScale = Vector3.one;
        deTuObj.transform.localRotation = Quaternion.identity;
        deTuObj.transform.localPosition = Vector3.zero;

        DeTuKhenThuong result = deTuObj.GetComponent<DeTuKhenThuong>();
        return result;
    }

    void Awake() {
        // Without an assigned frame, it looks up a scene object named GameFrame, which must exist
        // and carry a UIWidget.
        if (GameFrame == null) {
            UIWidget frame = GameObject.Find("GameFrame").GetComponent<UIWidget>();
            SetGameFrame(frame);
        }
        else {
            SetGameFrame(GameFrame);
        }
    }

    public void SetGameFrame(UIWidget gameFrame) {
        this.GameFrame = gameFrame;
        // Passing true includes inactive children, so anchors on hidden parts of the panel are
        // retargeted too.
        UIAnchor[] anchors = GetComponentsInChildren<UIAnchor>(true);
        foreach(UIAnchor anchor in anchors) {
            anchor.widgetContainer = gameFrame;
        }
    }

    void OnCloseBtnClick() {
        // Each handler raises its event only when something is subscribed.
        if (onClosePanel != null) onClosePanel();
    }

    void OnReplayBtnClick() {
        if (onReplayLastGame != null) onReplayLastGame();
    }

    void DoiHinhDichBtnClick() {
        if (onXemDoiHinhDich != null) onXemDoiHinhDich();
    }
}
