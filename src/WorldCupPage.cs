/*
 * Lists the WorldCup matches parsed from the event JSON in the server info, each row showing
 * teams, result and time, and can open a detail panel under one chosen match. SetShowCapDauDetail
 * toggles which match is expanded and rebuilds the whole list. SyncWithNetworkData parses the JSON
 * again on each call. For the expanded match, GetDatCuocData finds the account's entry with the
 * same match Id, and that entry decides which of the panel's three buttons stay usable.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class WorldCupPage : MonoBehaviour {

    public GameObject capDauItemPrefab;
    public GameObject capDauItemDetailPrefab;
    public GameObject capDauPanel;
    public UILabel thoiGianLabel;

    /// <summary>
    /// Index in DanhSachCapDau of the expanded match, or -1 for none.
    /// </summary>
    public int curShowCapDauDetail = -1;

    void Start () {
    
    }

    void Update () {
    
    }

    public void SetShowCapDauDetail(int id)
    {
        // Picking the already expanded match collapses it, and any other index expands that match
        // instead.
        if (id == curShowCapDauDetail)
        {
            curShowCapDauDetail = -1;
        }
        else
        {
            curShowCapDauDetail = id;
        }

        SyncWithNetworkData();
    }

    public void SyncWithNetworkData()
    {
        WorldCupEvent worldCup = LitJson.JsonMapper.ToObject<WorldCupEvent>(HTTP.Instance.UserInfo.Data.ServerInfo.EventWorldCup);
        List<CapDauWorldCup> danhSachCapDau = worldCup.DanhSachCapDau;

        foreach (Transform child in capDauPanel.transform)
            GameObject.Destroy(child.gameObject);

        // The int cast truncates toward zero, so 2 days 20 hours shows 02. An end time already
        // passed gives a negative count.
        TimeSpan conLai = worldCup.ThoiGianKetThuc - DateTime.Now;
        thoiGianLabel.text = string.Format("Kết thúc sau: {0:00} ngày", (int)conLai.TotalDays);

        // Rows run downward from y 180, 150 units per match, with 190 more under an expanded one.
        // For example, with match 0 expanded, row 0 and its detail both sit at y 180 and match 1
        // lands at y -160.
        Vector3 curPos = new Vector3(0, 180.0f, -10.0f);
        Vector3 posOffsetItem = new Vector3(0, 150.0f, 0);
        Vector3 posOffsetDetail = new Vector3(0, 190.0f, 0);

        int capDauIdx = 0;
        foreach (CapDauWorldCup capDau in danhSachCapDau)
        {
            GameObject itemObj = (GameObject)GameObject.Instantiate(capDauItemPrefab);
            itemObj.transform.parent = capDauPanel.transform;
            itemObj.transform.localScale = Vector3.one;
            itemObj.transform.localRotation = Quaternion.identity;
            itemObj.transform.localPosition = curPos;

            WorldCupItem item = itemObj.GetComponent<WorldCupItem>();
            item.worldCupPage = this;
            item.capDauId = capDauIdx;
            item.doi1Label.text = capDau.TenDoi1;
            item.doi2Label.text = capDau.TenDoi2;

            // Results 1, 2 and 3 each set a text. Any other value leaves the prefab's label
            // unchanged.
            if (capDau.Result == 1)
            {
                item.ketQuaLabel.text = "thắng";
            }
            else if (capDau.Result == 2)
            {
                item.ketQuaLabel.text = "hòa";
            }
            else if (capDau.Result == 3)
            {
                item.ketQuaLabel.text = "thua";
            }

            item.timeLabel.text = string.Format("{0:00}:{1:00} {2:00}-{3:00}-{4:0000}",
                capDau.ThoiGian.Hour, capDau.ThoiGian.Minute, capDau.ThoiGian.Day, capDau.ThoiGian.Month, capDau.ThoiGian.Year);

            // Links the row to the list's scroll panel so that dragging the row scrolls the list.
            itemObj.GetComponent<UIDragPanelContents>().draggablePanel = capDauPanel.GetComponent<UIDraggablePanel>();

            if (capDauIdx == curShowCapDauDetail)
            {
                GameObject detailObj = (GameObject)GameObject.Instantiate(capDauItemDetailPrefab);
                detailObj.transform.parent = capDauPanel.transform;
                detailObj.transform.localScale = Vector3.one;
                detailObj.transform.localRotation = Quaternion.identity;
                detailObj.transform.localPosition = curPos;

                WorldCupItemDesc desc = detailObj.GetComponent<WorldCupItemDesc>();
                desc.id = capDau.Id;
                desc.tile1Label.text = capDau.TiLe1Thang.ToString();
                desc.tile2Label.text = capDau.TiLeHoa.ToString();
                desc.tile3Label.text = capDau.TiLe2Thang.ToString();

                // DatCua 1, 2 or 3 marks the choice already recorded for this match. In each case
                // the other two buttons are disabled, their odds fade to 0.2 alpha, the picked
                // group shows the amount, and desc.id becomes -1.
                DatCuocWorldCup datCuoc = GetDatCuocData(capDauIdx);
                if (datCuoc.DatCua == 1)
                {
                    desc.cua2Button.isEnabled = false;
                    desc.cuaHoaButton.isEnabled = false;
                    desc.tile1Label.alpha = 1.0f;
                    desc.tile2Label.alpha = 0.2f;
                    desc.tile3Label.alpha = 0.2f;
                    desc.cua1CuocGroup.SetActive(true);
                    desc.cua2CuocGroup.SetActive(false);
                    desc.cua3CuocGroup.SetActive(false);
                    desc.cua1CuocGroup.transform.FindChild("Label").GetComponent<UILabel>().text = datCuoc.DatCuoc.ToString();
                    desc.cua1Button.transform.FindChild("Label").gameObject.SetActive(false);
                    desc.id = -1;
                }
                else if (datCuoc.DatCua == 2)
                {
                    desc.cua1Button.isEnabled = false;
                    desc.cua2Button.isEnabled = false;
                    desc.tile1Label.alpha = 0.2f;
                    desc.tile2Label.alpha = 1.0f;
                    desc.tile3Label.alpha = 0.2f;
                    desc.cua1CuocGroup.SetActive(false);
                    desc.cua2CuocGroup.SetActive(true);
                    desc.cua3CuocGroup.SetActive(false);
                    desc.cua2CuocGroup.transform.FindChild("Label").GetComponent<UILabel>().text = datCuoc.DatCuoc.ToString();
                    desc.cuaHoaButton.transform.FindChild("Label").gameObject.SetActive(false);
                    desc.id = -1;
                }
                else if (datCuoc.DatCua == 3)
                {
                    desc.cua1Button.isEnabled = false;
                    desc.cuaHoaButton.isEnabled = false;
                    desc.tile1Label.alpha = 0.2f;
                    desc.tile2Label.alpha = 0.2f;
                    desc.tile3Label.alpha = 1.0f;
                    desc.cua1CuocGroup.SetActive(false);
                    desc.cua2CuocGroup.SetActive(false);
                    desc.cua3CuocGroup.SetActive(true);
                    desc.cua3CuocGroup.transform.FindChild("Label").GetComponent<UILabel>().text = datCuoc.DatCuoc.ToString();
                    desc.cua2Button.transform.FindChild("Label").gameObject.SetActive(false);
                    desc.id = -1;
                }
                else
                {
                    // With no recorded choice, all three buttons are disabled once the match time
                    // has passed on the local clock.
                    if (capDau.ThoiGian < DateTime.Now)
                    {
                        desc.cua1Button.isEnabled = false;
                        desc.cuaHoaButton.isEnabled = false;
                        desc.cua2Button.isEnabled = false;
                    }
                    desc.cua1CuocGroup.SetActive(false);
                    desc.cua2CuocGroup.SetActive(false);
                    desc.cua3CuocGroup.SetActive(false);
                }

                curPos -= posOffsetDetail;
            }

            curPos -= posOffsetItem;
            capDauIdx++;
        }
    }

    /// <summary>
    /// Parses the event JSON again and returns the first account entry whose CapDau equals the Id
    /// of the match at list index id. If none matches, it returns a freshly constructed
    /// DatCuocWorldCup instead.
    /// </summary>
    DatCuocWorldCup GetDatCuocData(int id)
    {
        WorldCupEvent worldCup = LitJson.JsonMapper.ToObject<WorldCupEvent>(HTTP.Instance.UserInfo.Data.ServerInfo.EventWorldCup);
        List<CapDauWorldCup> danhSachCapDau = worldCup.DanhSachCapDau;
        List<DatCuocWorldCup> danhSachDatCuoc = HTTP.Instance.UserInfo.Data.Account.DanhSachDatCuocWorldCup;

        foreach (DatCuocWorldCup datCuoc in danhSachDatCuoc)
        {
            if (datCuoc.CapDau == danhSachCapDau[id].Id)
            {
                return datCuoc;
            }
        }

        return new DatCuocWorldCup();
    }

    void ShowQuyTac()
    {
        // Parses the same event JSON again just to read its QuyTac text.
        WorldCupEvent worldCup = LitJson.JsonMapper.ToObject<WorldCupEvent>(HTTP.Instance.UserInfo.Data.ServerInfo.EventWorldCup);
        LongMessageOKPopup.Create("Quy tắc cá cược Worldcup", worldCup.QuyTac);
    }
}
