/*
 * Fills the LuanKiem result panel and rebuilds the per-character reward row. SetResult sets the
 * enemy-lineup button, the win groups, the star title and sprites, the round count and the
 * experience and silver lines. It then clears the squad grid and adds one DeTuKhenThuong entry for
 * each filled lineup slot, comparing each character's level in the cached user data with the level
 * in the response's updated user info. This comparison only works while the cached data still
 * holds the levels from before the battle. Awake and SetGameFrame bind child anchors to a frame,
 * and the three click handlers forward to their events.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LuanKiemResultPanel : MonoBehaviour
{
    public UILabel WinLabel;
    public UILabel HiepDauLabel;
    public EGGUIList DanhGia;
    public UILabel BacLabel;
    public UILabel KinhNghiemLabel;
    public EGGUIGrid squadGrid;

    public GameObject soHiepDauGrp;
    public GameObject saoAwardGrp;
    public GameObject XemDoiHinhDichBtn;

    public UISprite[] stars = new UISprite[3];

    private readonly Color loseColor = new Color(196f / 255, 192f / 255, 189f / 255);
    private readonly Color winColor = new Color(226f / 255, 116f / 255, 33f / 255);

    public UIWidget GameFrame;

    public event Action onClosePanel;
    public event Action onReplayLastGame;
    public event Action onXemDoiHinhDich;

    public void SetResult(HTTPLuanKiemResponse response)
    {
        if (XemDoiHinhDichBtn != null)
        {
            // Turns off the button's collider, so it cannot be clicked, when the response has no
            // positive EnemyId.
            XemDoiHinhDichBtn.GetComponent<BoxCollider>().enabled = response.EnemyId > 0;
        }
        // saoAwardGrp is toggled together with soHiepDauGrp and is only reached when soHiepDauGrp
        // is assigned.
        if (soHiepDauGrp != null)
        {
            soHiepDauGrp.SetActive(response.BattleReplay.DoiThang == KetQuaTranDau.TeamEnum.Team1);
            saoAwardGrp.SetActive(response.BattleReplay.DoiThang == KetQuaTranDau.TeamEnum.Team1);
        }
            

        if (WinLabel != null)
        {
            // Values outside 0 to 3 leave the label untouched.
            if (response.star == 0)
            {
                WinLabel.text = Localization.instance.Get("BattleThua");
                WinLabel.color = loseColor;
            }
            else if (response.star == 1)
            {
                WinLabel.text = Localization.instance.Get("BattleThang1Sao");
                WinLabel.color = winColor;
            }
            else if (response.star == 2)
            {
                WinLabel.text = Localization.instance.Get("BattleThang2Sao");
                WinLabel.color = winColor;
            }
            else if (response.star == 3)
            {
                WinLabel.text = Localization.instance.Get("BattleThang3Sao");
                WinLabel.color = winColor;
            }
        }

        if (HiepDauLabel != null)
        {
            // A non-null Hiep3 means three rounds were played, a non-null Hiep2 means two, and
            // anything else counts as one.
            if (response.BattleReplay.Hiep3 != null)
            {
                HiepDauLabel.text = "3";
            }
            else if (response.BattleReplay.Hiep2 != null)
            {
                HiepDauLabel.text = "2";
            }
            else
            {
                HiepDauLabel.text = "1";
            }
        }

        if (KinhNghiemLabel != null)
        {
            KinhNghiemLabel.text = "+" + response.Reward.ExpMonPhai.ToString();
        }

        if (BacLabel != null)
        {
            BacLabel.text = "+" + response.Reward.Bac.ToString();
        }

        if (DanhGia != null)
        {
            // Star 1 shows only the first sprite, and star 3 shows all three.
            stars[0].gameObject.SetActive(response.star > 0);
            stars[1].gameObject.SetActive(response.star > 1);
            stars[2].gameObject.SetActive(response.star > 2);

            DanhGia.Reposition();
        }

        // New levels come from this response, and old levels and the lineup come from the cached
        // HTTP.Instance.UserInfo. If the cache had already been replaced by the response, no level
        // would rise and every entry would get 0.
        var updateUserInfo = response.UpdateUserInfo;
        if (squadGrid != null)
        {
            // Unity's Destroy takes effect at the end of the frame, so childCount does not shrink
            // during this loop and every old entry is removed.
            for (int i = 0; i < squadGrid.transform.childCount; i++)
            {
                Destroy(squadGrid.transform.GetChild(i).gameObject);
            }
            // The two lists are filled in step, one item each per filled slot, so index i in both
            // always refers to the same character.
            List<NhanVat> nhanVatList = new List<NhanVat>();
            List<int> luotDanhList = new List<int>();
            // Slots 1 to 8 are read in order and a slot counts as filled when its id is positive.
            // The id must be present in both the cached and the updated character lists for the
            // level comparison.
            if (HTTP.Instance.UserInfo.Data.DoiHinh.Slot1 > 0)
            {
                var nhanVatOld = HTTP.Instance.UserInfo.Data.NhanVat.Find(p => p.Id == HTTP.Instance.UserInfo.Data.DoiHinh.Slot1);

                var nhanVatNew = updateUserInfo.NhanVat.Find(p => p.Id == HTTP.Instance.UserInfo.Data.DoiHinh.Slot1);
                // The new level is kept only when it went up, e.g. from 10 to 11 gives 11; an
                // unchanged level gives 0.
                if (nhanVatNew.Level > nhanVatOld.Level)
                {
                    luotDanhList.Add(nhanVatNew.Level);
                }
                else
                {
                    luotDanhList.Add(0);
                }
                // The entry is built from the level before the battle, while the raised level, if
                // any, goes separately through luotDanhList.
                NhanVat nhanVat = new NhanVat(nhanVatOld.Name, nhanVatOld.Level, 0);
                nhanVatList.Add(nhanVat);
            }

            // Same steps as slot 1, for slot 2.
            if (HTTP.Instance.UserInfo.Data.DoiHinh.Slot2 > 0)
            {
                var nhanVatOld = HTTP.Instance.UserInfo.Data.NhanVat.Find(p => p.Id == HTTP.Instance.UserInfo.Data.DoiHinh.Slot2);

                var nhanVatNew = updateUserInfo.NhanVat.Find(p => p.Id == HTTP.Instance.UserInfo.Data.DoiHinh.Slot2);
                if (nhanVatNew.Level > nhanVatOld.Level)
                {
                    luotDanhList.Add(nhanVatNew.Level);
                }
                else
                {
                    luotDanhList.Add(0);
                }
                NhanVat nhanVat = new NhanVat(nhanVatOld.Name, nhanVatOld.Level, 0);
                nhanVatList.Add(nhanVat);
            }

            // Same steps as slot 1, for slot 3.
            if (HTTP.Instance.UserInfo.Data.DoiHinh.Slot3 > 0)
            {
                var nhanVatOld = HTTP.Instance.UserInfo.Data.NhanVat.Find(p => p.Id == HTTP.Instance.UserInfo.Data.DoiHinh.Slot3);

                var nhanVatNew = updateUserInfo.NhanVat.Find(p => p.Id == HTTP.Instance.UserInfo.Data.DoiHinh.Slot3);
                if (nhanVatNew.Level > nhanVatOld.Level)
                {
                    luotDanhList.Add(nhanVatNew.Level);
                }
                else
                {
                    luotDanhList.Add(0);
                }
                NhanVat nhanVat = new NhanVat(nhanVatOld.Name, nhanVatOld.Level, 0);
                nhanVatList.Add(nhanVat);
            }

            // Same steps as slot 1, for slot 4.
            if (HTTP.Instance.UserInfo.Data.DoiHinh.Slot4 > 0)
            {
                var nhanVatOld = HTTP.Instance.UserInfo.Data.NhanVat.Find(p => p.Id == HTTP.Instance.UserInfo.Data.DoiHinh.Slot4);

                var nhanVatNew = updateUserInfo.NhanVat.Find(p => p.Id == HTTP.Instance.UserInfo.Data.DoiHinh.Slot4);
                if (nhanVatNew.Level > nhanVatOld.Level)
                {
                    luotDanhList.Add(nhanVatNew.Level);
                }
                else
                {
                    luotDanhList.Add(0);
                }
                NhanVat nhanVat = new NhanVat(nhanVatOld.Name, nhanVatOld.Level, 0);
                nhanVatList.Add(nhanVat);
            }

            // Same steps as slot 1, for slot 5.
            if (HTTP.Instance.UserInfo.Data.DoiHinh.Slot5 > 0)
            {
                var nhanVatOld = HTTP.Instance.UserInfo.Data.NhanVat.Find(p => p.Id == HTTP.Instance.UserInfo.Data.DoiHinh.Slot5);

                var nhanVatNew = updateUserInfo.NhanVat.Find(p => p.Id == HTTP.Instance.UserInfo.Data.DoiHinh.Slot5);
                if (nhanVatNew.Level > nhanVatOld.Level)
                {
                    luotDanhList.Add(nhanVatNew.Level);
                }
                else
                {
                    luotDanhList.Add(0);
                }
                NhanVat nhanVat = new NhanVat(nhanVatOld.Name, nhanVatOld.Level, 0);
                nhanVatList.Add(nhanVat);
            }

            // Same steps as slot 1, for slot 6.
            if (HTTP.Instance.UserInfo.Data.DoiHinh.Slot6 > 0)
            {
                var nhanVatOld = HTTP.Instance.UserInfo.Data.NhanVat.Find(p => p.Id == HTTP.Instance.UserInfo.Data.DoiHinh.Slot6);

                var nhanVatNew = updateUserInfo.NhanVat.Find(p => p.Id == HTTP.Instance.UserInfo.Data.DoiHinh.Slot6);
                if (nhanVatNew.Level > nhanVatOld.Level)
                {
                    luotDanhList.Add(nhanVatNew.Level);
                }
                else
                {
                    luotDanhList.Add(0);
                }
                NhanVat nhanVat = new NhanVat(nhanVatOld.Name, nhanVatOld.Level, 0);
                nhanVatList.Add(nhanVat);
            }

            // Same steps as slot 1, for slot 7.
            if (HTTP.Instance.UserInfo.Data.DoiHinh.Slot7 > 0)
            {
                var nhanVatOld = HTTP.Instance.UserInfo.Data.NhanVat.Find(p => p.Id == HTTP.Instance.UserInfo.Data.DoiHinh.Slot7);

                var nhanVatNew = updateUserInfo.NhanVat.Find(p => p.Id == HTTP.Instance.UserInfo.Data.DoiHinh.Slot7);
                if (nhanVatNew.Level > nhanVatOld.Level)
                {
                    luotDanhList.Add(nhanVatNew.Level);
                }
                else
                {
                    luotDanhList.Add(0);
                }
                NhanVat nhanVat = new NhanVat(nhanVatOld.Name, nhanVatOld.Level, 0);
                nhanVatList.Add(nhanVat);
            }

            // Same steps as slot 1, for slot 8.
            if (HTTP.Instance.UserInfo.Data.DoiHinh.Slot8 > 0)
            {
                var nhanVatOld = HTTP.Instance.UserInfo.Data.NhanVat.Find(p => p.Id == HTTP.Instance.UserInfo.Data.DoiHinh.Slot8);

                var nhanVatNew = updateUserInfo.NhanVat.Find(p => p.Id == HTTP.Instance.UserInfo.Data.DoiHinh.Slot8);
                if (nhanVatNew.Level > nhanVatOld.Level)
                {
                    luotDanhList.Add(nhanVatNew.Level);
                }
                else
                {
                    luotDanhList.Add(0);
                }
                NhanVat nhanVat = new NhanVat(nhanVatOld.Name, nhanVatOld.Level, 0);
                nhanVatList.Add(nhanVat);
            }

            // Entries go into the grid in slot order, and each one gets the same ExpNhanVat
            // reward.
            for (int i = 0; i < nhanVatList.Count; i++)
            {
                NhanVat nhanVat = nhanVatList[i];
                int luotDanh = luotDanhList[i];
                DeTuKhenThuong obj = InstantiateDeTuKhenThuong(squadGrid.transform);
                // Nothing is set if the prefab lacks a DeTuKhenThuong component, but the empty
                // instance still stays in the grid.
                if (obj != null)
                {
                    obj.SetData(nhanVat.CodeName, response.Reward.ExpNhanVat, nhanVat.Level, luotDanh, true, nhanVat.CapHoangKimNhanVat);
                }

            }

            // Reposition lays out the new entries in the grid.
            squadGrid.Reposition();
        }
    }

    private DeTuKhenThuong InstantiateDeTuKhenThuong(Transform parent)
    {
        // Loads the prefab from Resources on every call, once per character.
        GameObject gobj = (GameObject)Instantiate(Resources.Load("Prefab/GUI/Battle/DeTuKhenThuong"));
        // Resetting the local scale, rotation and position after reparenting lets the grid place
        // the entry at unit scale, whatever the parent's transform is.
        gobj.transform.parent = parent;
        gobj.transform.localScale = Vector3.one;
        gobj.transform.localRotation = Quaternion.identity;
        gobj.transform.localPosition = Vector3.zero;

        return gobj.GetComponent<DeTuKhenThuong>();
    }

    private void Awake()
    {
        // If no frame is assigned, the scene object named "GameFrame" must exist and have a
        // UIWidget.
        if (GameFrame == null)
        {
            var frame = GameObject.Find("GameFrame").GetComponent<UIWidget>();
            SetGameFrame(frame);
        }
        else
        {
            SetGameFrame(GameFrame);
        }
    }

    public void SetGameFrame(UIWidget gameFrame)
    {
        this.GameFrame = gameFrame;
        // Includes inactive children, so hidden anchors are retargeted too.
        var anchors = GetComponentsInChildren<UIAnchor>(true);
        foreach (var anchor in anchors)
        {
            anchor.widgetContainer = gameFrame;
        }
    }

    private void OnCloseBtnClick()
    {
        if (onClosePanel != null)
        {
            onClosePanel();
        }
    }

    private void OnReplayBtnClick()
    {
        if (onReplayLastGame != null)
        {
            onReplayLastGame();
        }
    }

    private void DoiHinhDichBtnClick()
    {
        // Does nothing when no one has subscribed.
        if (onXemDoiHinhDich != null)
        {
            onXemDoiHinhDich();
        }
    }
}
