/*
 * Fills a battle result panel from a server response: outcome text and colour from the star count,
 * the number of rounds from which replay rounds exist, reward labels, star sprites, and one reward
 * card for each occupied formation slot. The two SetResult overloads run identical steps on two
 * response types, and each section is skipped when its main UI reference is unassigned. Awake
 * binds every child UIAnchor to a game frame widget, which is looked up by name when none is
 * assigned. The close and replay handlers only raise events, so the owner of the panel decides
 * what happens next.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DanhSonResultPanel : MonoBehaviour {
    public UILabel WinLabel;
    public UILabel HiepDauLabel;
    public EGGUIList DanhGia;
    /// <summary>
    /// Index 0..2 are shown or hidden by the star count. The array itself is not null-checked: only
    /// DanhGia guards that block, so all three entries must be assigned whenever DanhGia is.
    /// </summary>
    public UISprite[] stars = new UISprite[3];
    public UILabel BacLabel;
    public UILabel KinhNghiemLabel;
    /// <summary>
    /// Cleared and refilled with reward cards on every SetResult call.
    /// </summary>
    public EGGUIGrid squadGrid;
    public GameObject soHiepDauGrp;
    /// <summary>
    /// Toggled together with soHiepDauGrp, but only soHiepDauGrp is null-checked, so this must be
    /// assigned whenever that one is.
    /// </summary>
    public GameObject saoAwardGrp;
    /// <summary>
    /// Used for WinLabel when the star count is 0; winColor is used for 1 to 3 stars.
    /// </summary>
    Color loseColor = new Color(0.76862746f, 0.7529412f, 0.7411765f);
    Color winColor = new Color(0.8862745f, 0.45490196f, 0.12941177f);
    /// <summary>
    /// If left unassigned, Awake finds an object named "GameFrame" in the scene and uses its
    /// UIWidget.
    /// </summary>
    public UIWidget GameFrame;

    /// <summary>
    /// Raised by OnCloseBtnClick and OnReplayBtnClick, and only when there is at least one
    /// subscriber.
    /// </summary>
    public event Action onClosePanel;
    public event Action onReplayLastGame;

    /// <summary>
    /// Reads the response together with the cached HTTP.Instance.UserInfo. The cached data must
    /// still hold the pre-battle team, because level-ups are found by comparing it with
    /// response.UpdateUserInfo. BattleReplay, Reward and UpdateUserInfo must be non-null for the
    /// sections that use them.
    /// </summary>
    public void SetResult(HTTPDanhNhiemVuDanhSonResponse response) {
        if (soHiepDauGrp != null) {
            // Both groups are visible only when Team1 won. Any other winner value hides them.
            soHiepDauGrp.SetActive(response.BattleReplay.DoiThang == KetQuaTranDau.TeamEnum.Team1);
            saoAwardGrp.SetActive(response.BattleReplay.DoiThang == KetQuaTranDau.TeamEnum.Team1);
        }
        if (WinLabel != null) {
            // Star values outside 0..3 match no branch, so the label keeps whatever text and
            // colour it had before.
            if (response.star == 0) {
                WinLabel.text = Localization.instance.Get("BattleThua");
                WinLabel.color = this.loseColor;
            }
            else if (response.star == 1) {
                WinLabel.text = Localization.instance.Get("BattleThang1Sao");
                WinLabel.color = this.winColor;
            }
            else if (response.star == 2) {
                WinLabel.text = Localization.instance.Get("BattleThang2Sao");
                WinLabel.color = this.winColor;
            }
            else if (response.star == 3) {
                WinLabel.text = Localization.instance.Get("BattleThang3Sao");
                WinLabel.color = this.winColor;
            }
        }

        if (HiepDauLabel != null) {
            // The count comes from the highest round that exists. If Hiep3 is set, the label shows
            // "3" whatever Hiep2 holds. Hiep1 is never checked, so any replay without rounds 2 and
            // 3 shows "1".
            if (response.BattleReplay.Hiep3 != null) {
                HiepDauLabel.text = "3";
            }
            else if (response.BattleReplay.Hiep2 != null) {
                HiepDauLabel.text = "2";
            }
            else {
                HiepDauLabel.text = "1";
            }
        }

        if (KinhNghiemLabel != null) {
            // String concatenation formats the reward. For example, ExpMonPhai 150 gives "+150",
            // and 0 gives "+0".
            KinhNghiemLabel.text = "+" + response.Reward.ExpMonPhai;
        }

        if (BacLabel != null) {
            BacLabel.text = "+" + response.Reward.Bac;
        }

        if (DanhGia != null) {
            // Each sprite turns on once the count passes its index. A count of 2 shows stars 0 and
            // 1 and hides star 2, and a count of 0 hides all three.
            stars[0].gameObject.SetActive(response.star > 0);
            stars[1].gameObject.SetActive(response.star > 1);
            stars[2].gameObject.SetActive(response.star > 2);
            // Called after the toggles so the list lays out only the stars that are now active.
            DanhGia.Reposition();
        }

        if (squadGrid != null) {
            //hien thi phan thuong de tu
            for (int i = 0; i < squadGrid.transform.childCount; i++) {
                // Destroy only takes effect at the end of the frame, so childCount does not shrink
                // during this loop and every old card is reached.
                GameObject.Destroy(squadGrid.transform.GetChild(i).gameObject);
            }

            // Parallel lists. Entry i of each belongs to the same formation slot, and the slots
            // are added in order 1 to 8. enemies holds the card data and nhanvats holds the new
            // level, or 0 when there was no level-up.
            var enemies = new List<NhanVat>();
            var nhanvats = new List<int>();

            // A slot id above 0 means the slot is occupied. cnhanvat is the cached pre-battle
            // record and rnhanvat is the record from the response, so the id must be present in
            // both lists.
            if (HTTP.Instance.UserInfo.Data.DoiHinh.Slot1 > 0) {
                var cnhanvat = HTTP.Instance.UserInfo.Data.NhanVat.Find((e) => { return e.Id == HTTP.Instance.UserInfo.Data.DoiHinh.Slot1; });

                var rnhanvat = response.UpdateUserInfo.NhanVat.Find((e) => { return e.Id == HTTP.Instance.UserInfo.Data.DoiHinh.Slot1; });
                // A level is recorded only when it rose. For example, a cached level 10 and a
                // response level 11 add 11, while 10 and 10 add 0.
                if (rnhanvat.Level > cnhanvat.Level) {
                    nhanvats.Add(rnhanvat.Level);
                } else {
                    nhanvats.Add(0);
                }

                // The card is built from the pre-battle name and level, so the card shows the
                // level before any level-up. The new level travels separately in nhanvats.
                NhanVat nv = new NhanVat(cnhanvat.Name, cnhanvat.Level, 0);
                enemies.Add(nv);
            }

            // Slots 2 to 8 repeat the slot 1 steps. An empty slot is skipped entirely, so later
            // members move up and the two lists stay the same length.
            if (HTTP.Instance.UserInfo.Data.DoiHinh.Slot2 > 0) {
                var cnhanvat = HTTP.Instance.UserInfo.Data.NhanVat.Find((e) => { return e.Id == HTTP.Instance.UserInfo.Data.DoiHinh.Slot2; });

                var rnhanvat = response.UpdateUserInfo.NhanVat.Find((e) => { return e.Id == HTTP.Instance.UserInfo.Data.DoiHinh.Slot2; });
                if (rnhanvat.Level > cnhanvat.Level) {
                    nhanvats.Add(rnhanvat.Level);
                } else {
                    nhanvats.Add(0);
                }

                NhanVat nv = new NhanVat(cnhanvat.Name, cnhanvat.Level, 0);
                enemies.Add(nv);
            }

            if (HTTP.Instance.UserInfo.Data.DoiHinh.Slot3 > 0) {
                var cnhanvat = HTTP.Instance.UserInfo.Data.NhanVat.Find((e) => { return e.Id == HTTP.Instance.UserInfo.Data.DoiHinh.Slot3; });

                var rnhanvat = response.UpdateUserInfo.NhanVat.Find((e) => { return e.Id == HTTP.Instance.UserInfo.Data.DoiHinh.Slot3; });
                if (rnhanvat.Level > cnhanvat.Level) {
                    nhanvats.Add(rnhanvat.Level);
                } else {
                    nhanvats.Add(0);
                }

                NhanVat nv = new NhanVat(cnhanvat.Name, cnhanvat.Level, 0);
                enemies.Add(nv);
            }

            if (HTTP.Instance.UserInfo.Data.DoiHinh.Slot4 > 0) {
                var cnhanvat = HTTP.Instance.UserInfo.Data.NhanVat.Find((e) => { return e.Id == HTTP.Instance.UserInfo.Data.DoiHinh.Slot4; });
                var rnhanvat = response.UpdateUserInfo.NhanVat.Find((e) => { return e.Id == HTTP.Instance.UserInfo.Data.DoiHinh.Slot4; });
                if (rnhanvat.Level > cnhanvat.Level) {
                    nhanvats.Add(rnhanvat.Level);
                } else {
                    nhanvats.Add(0);
                }

                NhanVat nv = new NhanVat(cnhanvat.Name, cnhanvat.Level, 0);
                enemies.Add(nv);
            }

            if (HTTP.Instance.UserInfo.Data.DoiHinh.Slot5 > 0) {
                var cnhanvat = HTTP.Instance.UserInfo.Data.NhanVat.Find((e) => { return e.Id == HTTP.Instance.UserInfo.Data.DoiHinh.Slot5; });

                var rnhanvat = response.UpdateUserInfo.NhanVat.Find((e) => { return e.Id == HTTP.Instance.UserInfo.Data.DoiHinh.Slot5; });
                if (rnhanvat.Level > cnhanvat.Level) {
                    nhanvats.Add(rnhanvat.Level);
                } else {
                    nhanvats.Add(0);
                }

                NhanVat nv = new NhanVat(cnhanvat.Name, cnhanvat.Level, 0);
                enemies.Add(nv);
            }

            if (HTTP.Instance.UserInfo.Data.DoiHinh.Slot6 > 0) {
                var cnhanvat = HTTP.Instance.UserInfo.Data.NhanVat.Find((e) => { return e.Id == HTTP.Instance.UserInfo.Data.DoiHinh.Slot6; });
                var rnhanvat = response.UpdateUserInfo.NhanVat.Find((e) => { return e.Id == HTTP.Instance.UserInfo.Data.DoiHinh.Slot6; });
                if (rnhanvat.Level > cnhanvat.Level) {
                    nhanvats.Add(rnhanvat.Level);
                } else {
                    nhanvats.Add(0);
                }

                NhanVat nv = new NhanVat(cnhanvat.Name, cnhanvat.Level, 0);
                enemies.Add(nv);
            }

            if (HTTP.Instance.UserInfo.Data.DoiHinh.Slot7 > 0) {
                var cnhanvat = HTTP.Instance.UserInfo.Data.NhanVat.Find((e) => { return e.Id == HTTP.Instance.UserInfo.Data.DoiHinh.Slot7; });

                var rnhanvat = response.UpdateUserInfo.NhanVat.Find((e) => { return e.Id == HTTP.Instance.UserInfo.Data.DoiHinh.Slot7; });
                if (rnhanvat.Level > cnhanvat.Level) {
                    nhanvats.Add(rnhanvat.Level);
                } else {
                    nhanvats.Add(0);
                }

                NhanVat nv = new NhanVat(cnhanvat.Name, cnhanvat.Level, 0);
                enemies.Add(nv);
            }

            if (HTTP.Instance.UserInfo.Data.DoiHinh.Slot8 > 0) {
                var cnhanvat = HTTP.Instance.UserInfo.Data.NhanVat.Find((e) => { return e.Id == HTTP.Instance.UserInfo.Data.DoiHinh.Slot8; });

                var rnhanvat = response.UpdateUserInfo.NhanVat.Find((e) => { return e.Id == HTTP.Instance.UserInfo.Data.DoiHinh.Slot8; });
                if (rnhanvat.Level > cnhanvat.Level) {
                    nhanvats.Add(rnhanvat.Level);
                } else {
                    nhanvats.Add(0);
                }

                NhanVat nv = new NhanVat(cnhanvat.Name, cnhanvat.Level, 0);
                enemies.Add(nv);
            }

            //instantiate and set value
            for (int i = 0; i < enemies.Count; i++) { 
                // One card is created for each collected member. If the prefab has no
                // DeTuKhenThuong component, the object still stays in the grid but is left
                // unfilled.
                DeTuKhenThuong dkt = InstantiateDeTuKhenThuong(squadGrid.transform);
                if(dkt != null){
                    var enemy = enemies[i];
                    var nhanvat = nhanvats[i];
                    // Every card gets the same Reward.ExpNhanVat value. enemy.Level is the old
                    // level, and nhanvat is either the new level or 0.
                    dkt.SetData(enemy.CodeName, response.Reward.ExpNhanVat, enemy.Level, nhanvat, true, enemy.CapHoangKimNhanVat);
                }
            }

            // Lays out the freshly created cards inside the grid.
            squadGrid.Reposition();
        }
    }


    /// <summary>
    /// Mirrors the other SetResult step for step, for the boss response type. A change to either
    /// overload has to be made in both to keep the panels consistent.
    /// </summary>
    public void SetResult(HTTPDanhBossDanhSonResponse response) {
        if (soHiepDauGrp != null) {
            soHiepDauGrp.SetActive(response.BattleReplay.DoiThang == KetQuaTranDau.TeamEnum.Team1);
            saoAwardGrp.SetActive(response.BattleReplay.DoiThang == KetQuaTranDau.TeamEnum.Team1);
        }
        if (WinLabel != null) {
            if (response.star == 0) {
                WinLabel.text = Localization.instance.Get("BattleThua");
                WinLabel.color = this.loseColor;
            } 
            else if (response.star == 1) {
                WinLabel.text = Localization.instance.Get("BattleThang1Sao");
                WinLabel.color = this.winColor;
            } 
            else if (response.star == 2) {
                WinLabel.text = Localization.instance.Get("BattleThang2Sao");
                WinLabel.color = this.winColor;
            } 
            else if (response.star == 3) {
                WinLabel.text = Localization.instance.Get("BattleThang3Sao");
                WinLabel.color = this.winColor;
            }
        }

        if (HiepDauLabel != null) {
            if (response.BattleReplay.Hiep3 != null) {
                HiepDauLabel.text = "3";
            }
            else if (response.BattleReplay.Hiep2 != null) {
                HiepDauLabel.text = "2";
            }
            else {
                HiepDauLabel.text = "1";
            }
        }

        if (KinhNghiemLabel != null) {
            KinhNghiemLabel.text = "+" + response.Reward.ExpMonPhai;
        }

        if (BacLabel != null) {
            BacLabel.text = "+" + response.Reward.Bac;
        }

        if (DanhGia != null) {
            stars[0].gameObject.SetActive(response.star > 0);
            stars[1].gameObject.SetActive(response.star > 1);
            stars[2].gameObject.SetActive(response.star > 2);
            DanhGia.Reposition();
        }

        if (squadGrid != null) {
            //hien thi phan thuong de tu
            for (int i = 0; i < squadGrid.transform.childCount; i++) {
                GameObject.Destroy(squadGrid.transform.GetChild(i).gameObject);
            }

            var enemies = new List<NhanVat>();
            var nhanvats = new List<int>();

            if (HTTP.Instance.UserInfo.Data.DoiHinh.Slot1 > 0) {
                var cnhanvat = HTTP.Instance.UserInfo.Data.NhanVat.Find((e) => { return e.Id == HTTP.Instance.UserInfo.Data.DoiHinh.Slot1; });

                var rnhanvat = response.UpdateUserInfo.NhanVat.Find((e) => { return e.Id == HTTP.Instance.UserInfo.Data.DoiHinh.Slot1; });
                if (rnhanvat.Level > cnhanvat.Level) {
                    nhanvats.Add(rnhanvat.Level);
                } else {
                    nhanvats.Add(0);
                }

                NhanVat nv = new NhanVat(cnhanvat.Name, cnhanvat.Level, 0);
                enemies.Add(nv);
            }

            if (HTTP.Instance.UserInfo.Data.DoiHinh.Slot2 > 0) {
                var cnhanvat = HTTP.Instance.UserInfo.Data.NhanVat.Find((e) => { return e.Id == HTTP.Instance.UserInfo.Data.DoiHinh.Slot2; });

                var rnhanvat = response.UpdateUserInfo.NhanVat.Find((e) => { return e.Id == HTTP.Instance.UserInfo.Data.DoiHinh.Slot2; });
                if (rnhanvat.Level > cnhanvat.Level) {
                    nhanvats.Add(rnhanvat.Level);
                } else {
                    nhanvats.Add(0);
                }

                NhanVat nv = new NhanVat(cnhanvat.Name, cnhanvat.Level, 0);
                enemies.Add(nv);
            }

            if (HTTP.Instance.UserInfo.Data.DoiHinh.Slot3 > 0) {
                var cnhanvat = HTTP.Instance.UserInfo.Data.NhanVat.Find((e) => { return e.Id == HTTP.Instance.UserInfo.Data.DoiHinh.Slot3; });

                var rnhanvat = response.UpdateUserInfo.NhanVat.Find((e) => { return e.Id == HTTP.Instance.UserInfo.Data.DoiHinh.Slot3; });
                if (rnhanvat.Level > cnhanvat.Level) {
                    nhanvats.Add(rnhanvat.Level);
                } else {
                    nhanvats.Add(0);
                }

                NhanVat nv = new NhanVat(cnhanvat.Name, cnhanvat.Level, 0);
                enemies.Add(nv);
            }

            if (HTTP.Instance.UserInfo.Data.DoiHinh.Slot4 > 0) {
                var cnhanvat = HTTP.Instance.UserInfo.Data.NhanVat.Find((e) => { return e.Id == HTTP.Instance.UserInfo.Data.DoiHinh.Slot4; });
                var rnhanvat = response.UpdateUserInfo.NhanVat.Find((e) => { return e.Id == HTTP.Instance.UserInfo.Data.DoiHinh.Slot4; });
                if (rnhanvat.Level > cnhanvat.Level) {
                    nhanvats.Add(rnhanvat.Level);
                } else {
                    nhanvats.Add(0);
                }

                NhanVat nv = new NhanVat(cnhanvat.Name, cnhanvat.Level, 0);
                enemies.Add(nv);
            }

            if (HTTP.Instance.UserInfo.Data.DoiHinh.Slot5 > 0) {
                var cnhanvat = HTTP.Instance.UserInfo.Data.NhanVat.Find((e) => { return e.Id == HTTP.Instance.UserInfo.Data.DoiHinh.Slot5; });

                var rnhanvat = response.UpdateUserInfo.NhanVat.Find((e) => { return e.Id == HTTP.Instance.UserInfo.Data.DoiHinh.Slot5; });
                if (rnhanvat.Level > cnhanvat.Level) {
                    nhanvats.Add(rnhanvat.Level);
                } else {
                    nhanvats.Add(0);
                }

                NhanVat nv = new NhanVat(cnhanvat.Name, cnhanvat.Level, 0);
                enemies.Add(nv);
            }

            if (HTTP.Instance.UserInfo.Data.DoiHinh.Slot6 > 0) {
                var cnhanvat = HTTP.Instance.UserInfo.Data.NhanVat.Find((e) => { return e.Id == HTTP.Instance.UserInfo.Data.DoiHinh.Slot6; });
                var rnhanvat = response.UpdateUserInfo.NhanVat.Find((e) => { return e.Id == HTTP.Instance.UserInfo.Data.DoiHinh.Slot6; });
                if (rnhanvat.Level > cnhanvat.Level) {
                    nhanvats.Add(rnhanvat.Level);
                } else {
                    nhanvats.Add(0);
                }

                NhanVat nv = new NhanVat(cnhanvat.Name, cnhanvat.Level, 0);
                enemies.Add(nv);
            }

            if (HTTP.Instance.UserInfo.Data.DoiHinh.Slot7 > 0) {
                var cnhanvat = HTTP.Instance.UserInfo.Data.NhanVat.Find((e) => { return e.Id == HTTP.Instance.UserInfo.Data.DoiHinh.Slot7; });

                var rnhanvat = response.UpdateUserInfo.NhanVat.Find((e) => { return e.Id == HTTP.Instance.UserInfo.Data.DoiHinh.Slot7; });
                if (rnhanvat.Level > cnhanvat.Level) {
                    nhanvats.Add(rnhanvat.Level);
                } else {
                    nhanvats.Add(0);
                }

                NhanVat nv = new NhanVat(cnhanvat.Name, cnhanvat.Level, 0);
                enemies.Add(nv);
            }

            if (HTTP.Instance.UserInfo.Data.DoiHinh.Slot8 > 0) {
                var cnhanvat = HTTP.Instance.UserInfo.Data.NhanVat.Find((e) => { return e.Id == HTTP.Instance.UserInfo.Data.DoiHinh.Slot8; });

                var rnhanvat = response.UpdateUserInfo.NhanVat.Find((e) => { return e.Id == HTTP.Instance.UserInfo.Data.DoiHinh.Slot8; });
                if (rnhanvat.Level > cnhanvat.Level) {
                    nhanvats.Add(rnhanvat.Level);
                } else {
                    nhanvats.Add(0);
                }

                NhanVat nv = new NhanVat(cnhanvat.Name, cnhanvat.Level, 0);
                enemies.Add(nv);
            }

            //instantiate and set value
            for (int i = 0; i < enemies.Count; i++) { 
                DeTuKhenThuong dkt = InstantiateDeTuKhenThuong(squadGrid.transform);
                if(dkt != null){
                    var enemy = enemies[i];
                    var nhanvat = nhanvats[i];
                    dkt.SetData(enemy.CodeName, response.Reward.ExpNhanVat, enemy.Level, nhanvat, true, enemy.CapHoangKimNhanVat);
                }
            }

            squadGrid.Reposition();
        }
    }

    /// <summary>
    /// Loads the prefab from Resources on every call and instantiates a new copy. Assigning
    /// transform.parent keeps the world transform, so scale, rotation and position are reset
    /// afterwards so the card sits at the parent's origin at unit scale. The result is null when
    /// the prefab lacks the component.
    /// </summary>
    private DeTuKhenThuong InstantiateDeTuKhenThuong(Transform parent) {
        GameObject go = (GameObject)Instantiate(Resources.Load("Prefab/GUI/Battle/DeTuKhenThuong"));
        go.transform.parent = parent;
        go.transform.localScale = Vector3.one;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localPosition = Vector3.zero;
        return go.GetComponent<DeTuKhenThuong>();
    }

    /// <summary>
    /// Runs before SetResult is normally called, so anchors are bound before any content is shown.
    /// GameObject.Find only returns active objects, so the "GameFrame" object must be active in the
    /// scene whenever the field is unassigned.
    /// </summary>
    void Awake() {
        if (GameFrame == null) {
            var gameFrameGO = GameObject.Find("GameFrame");
            var gameFrame = gameFrameGO.GetComponent<UIWidget>();
            SetGameFrame(gameFrame);
        }
        else {
            SetGameFrame(GameFrame);
        }
    }

    /// <summary>
    /// Public so a caller can rebind the panel to another frame after Awake. The true argument also
    /// collects anchors under inactive children, such as hidden groups, so they are bound before
    /// they are first shown.
    /// </summary>
    public void SetGameFrame(UIWidget gameFrame) {
        GameFrame = gameFrame;
        var anchors = GetComponentsInChildren<UIAnchor>(true);
        foreach (var anchor in anchors) {
            anchor.widgetContainer = gameFrame;
        }
    }

    /// <summary>
    /// Only notifies subscribers. Nothing here hides or destroys the panel, so closing is left to
    /// whoever handles onClosePanel.
    /// </summary>
    void OnCloseBtnClick() {
        if (onClosePanel != null) {
            onClosePanel();
        }
    }

    /// <summary>
    /// Same pattern as the close handler: it raises onReplayLastGame only when there is at least
    /// one subscriber.
    /// </summary>
    void OnReplayBtnClick() {
        if (onReplayLastGame != null) {
            onReplayLastGame();
        }
    }
}
