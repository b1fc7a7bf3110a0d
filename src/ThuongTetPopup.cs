/*
 * Decides whether the player still has an unclaimed reward for one day of a seven-day window, 27
 * January to 2 February 2014 by server time, and shows a popup with that day's and the next day's
 * rewards. CheckNhanThuongTet maps each day to one bit, 20 through 26, of the account's TanThuFlag
 * and reports true when that bit is clear. Create keeps a single static instance, loads the prefab
 * under the popup root and calls CreateUI. CreateUI picks today's TanThuFlagEnum value from the
 * server date and calls SetPhanThuong twice, once for the today slots and once for the tomorrow
 * slots. SetPhanThuong holds the fixed reward table and hands each reward to SetItemTet, which
 * picks the icon.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ThuongTetPopup : MonoBehaviour
{
    public GameObject m_phanThuongNgayMaiObj;
    public UILabel m_descLabel; 
	
    public List<OtherAvatar> m_listPhanThuongHomNay = new List<OtherAvatar>();
    public List<OtherAvatar> m_listPhanThuongNgayMai = new List<OtherAvatar>();

    public List<UILabel> m_listNamePTHomNay = new List<UILabel>();
    public List<UILabel> m_listNamePTNgayMai = new List<UILabel>();

    /// <summary>
    /// Set by CreateUI to today's reward entry; it starts at the first day so it has a value before
    /// CreateUI runs.
    /// </summary>
    private TanThuFlagEnum m_curentFlag = TanThuFlagEnum.TetAmLich_1;
	
    /// <summary>
    /// The one open popup; Create and Release use this field to keep at most one alive.
    /// </summary>
    public static ThuongTetPopup instance = null;
    /// <summary>
    /// Destroys the open popup and clears the field, so calling it with none open does nothing.
    /// Unity's Destroy takes effect at the end of the frame, so the old object can still exist
    /// briefly after this returns.
    /// </summary>
    public static void Release()
    {
        if (instance != null)
        {
			Destroy(instance.gameObject);
            instance = null;
        }   
    }
    void Start()
    {        
    }

    void Update()
    {

    }


    /// <summary>
    /// True when bit flag_idx of giatri is set. Example: 1048576 is 1 &lt;&lt; 20, so
    /// CheckFlag(1048576, 20) is true and CheckFlag(1048576, 21) is false. C# keeps only the low
    /// five bits of an int shift count, so only indexes 0 to 31 are meaningful.
    /// </summary>
    public static bool CheckFlag(int giatri, int flag_idx)
    {
        return !((giatri & (1 << flag_idx)) == 0); 
    }

    /// <summary>
    /// Returns true only when the server date is one of the seven event days and that day's bit is
    /// still clear; any other date, including the same days in another year, returns false. 27
    /// January maps to bit 20, and each following day adds one, up to 2 February at bit 26.
    /// Example: on 29 January with flags 3145728 (bits 20 and 21 set), bit 22 is clear, so the
    /// result is true.
    /// </summary>
    public static bool CheckNhanThuongTet()
    {
        bool chuaNhanThuong = false;

        // Read once so every comparison below uses the same instant.
        DateTime date = HTTP.Instance.UserInfo.GetServerTimeNow();
        int flags = HTTP.Instance.UserInfo.Data.Account.TanThuFlag;
        if (date.Year == 2014)
        {
            if (date.Month == 1)
            {
                if (date.Day == 27)
                {
                    if (!CheckFlag(flags, 20))
                    {
                        chuaNhanThuong = true;
                    }
                }
                else if (date.Day == 28)
                {
                    if (!CheckFlag(flags, 21))
                    {
                        chuaNhanThuong = true;
                    }
                }
                else if (date.Day == 29)
                {
                    if (!CheckFlag(flags, 22))
                    {
                        chuaNhanThuong = true;
                    }
                }
                else if (date.Day == 30)
                {
                    if (!CheckFlag(flags, 23))
                    {
                        chuaNhanThuong = true;
                    }
                }
                else if (date.Day == 31)
                {
                    if (!CheckFlag(flags, 24))
                    {
                        chuaNhanThuong = true;
                    }
                }
            }
            else if (date.Month == 2)
            {
                if (date.Day == 1)
                {
                    if (!CheckFlag(flags, 25))
                    {
                        chuaNhanThuong = true;
                    }
                }
                else if (date.Day == 2)
                {
                    if (!CheckFlag(flags, 26))
                    {
                        chuaNhanThuong = true;
                    }
                }
            }
        }

        return chuaNhanThuong;
    }

    /// <summary>
    /// Replaces any open popup with a new one.
    /// </summary>
    public static void Create()
    {
        Release();

        instance = ((GameObject)Instantiate(Resources.Load("Prefab/GUI/Popup/ThuongTetPopup"))).GetComponent<ThuongTetPopup>();

        // Assigning transform.parent keeps the world scale, so the local scale and position are
        // reset afterward to put the popup at the root's origin with z 10.
        instance.transform.parent = GameManager.Instance.popupRoot.transform;
        instance.transform.localScale = new Vector3(1,1,1);
        instance.transform.localPosition = new Vector3(0,0,10);
        // Runs on the freshly instantiated prefab, so any slots hidden by an earlier popup start
        // visible again.
        instance.CreateUI();
    }

    /// <summary>
    /// Fills reward slots from a fixed table. Index 0 of listAvatar and listLabel is always filled,
    /// and index 1 is filled on days with two rewards; days with one reward hide slot 1 instead.
    /// Both lists therefore need at least two entries. A flag outside TetAmLich_1 to TetAmLich_7
    /// changes nothing.
    /// </summary>
    private void SetPhanThuong(TanThuFlagEnum flag, List<OtherAvatar> listAvatar, List<UILabel> listLabel)
    {
        // One object serves both rewards of a day. SetItemTet has already read it before the
        // second reward overwrites Name, Loai and Count.
        HTTPDanhSachPhanThuongResponse.PhanThuong pt = new HTTPDanhSachPhanThuongResponse.PhanThuong();

        if (flag == TanThuFlagEnum.TetAmLich_1)
        {
			// No Name is set for VANG rewards, because SetItemTet chooses their icon from Count
			// alone.
			pt.Loai = HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.VANG;
            pt.Count = 50;

            listLabel[0].text = pt.Count.ToString() + " KNB";
            SetItemTet(pt, listAvatar[0]);

            listAvatar[1].gameObject.SetActive(false);
            listLabel[1].gameObject.SetActive(false);
        }
        else if (flag == TanThuFlagEnum.TetAmLich_2)
        {
            pt.Name = "VP_BoiDuongDan";
            pt.Loai = HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.VAT_PHAM_TIEU_THU;
            pt.Count = 100;

            listLabel[0].text = pt.Count.ToString() + " Bồi dưỡng đan";
            SetItemTet(pt, listAvatar[0]);


            pt.Name = "VP_GaQuay";
            pt.Loai = HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.VAT_PHAM_TIEU_THU;
            pt.Count = 2;

            listLabel[1].text = pt.Count.ToString() + " Gà quay";
            SetItemTet(pt, listAvatar[1]);
        }
        else if (flag == TanThuFlagEnum.TetAmLich_3)
        {
            pt.Loai = HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.VANG;
            pt.Count = 100;

            listLabel[0].text = pt.Count.ToString() + " KNB";
            SetItemTet(pt, listAvatar[0]);

            listAvatar[1].gameObject.SetActive(false);
            listLabel[1].gameObject.SetActive(false);
        }
        else if (flag == TanThuFlagEnum.TetAmLich_4)
        {
            pt.Name = "VP_BoiDuongDan";
            pt.Loai = HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.VAT_PHAM_TIEU_THU;
            pt.Count = 200;

            listLabel[0].text = pt.Count.ToString() + " Bồi dưỡng đan";
            SetItemTet(pt, listAvatar[0]);


            pt.Name = "VP_BanhChung";
            pt.Loai = HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.VAT_PHAM_TIEU_THU;
            pt.Count = 10;

            listLabel[1].text = pt.Count.ToString() + " Bánh chưng";
            SetItemTet(pt, listAvatar[1]);
        }
        else if (flag == TanThuFlagEnum.TetAmLich_5)
        {
            pt.Name = "TS_GiapNgoNgocBoi";
            pt.Loai = HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.TRANG_BI;
            pt.Count = 1;

            listLabel[0].text = "Giáp Ngọ ngọc bội";
            SetItemTet(pt, listAvatar[0]);

            listAvatar[1].gameObject.SetActive(false);
            listLabel[1].gameObject.SetActive(false);
        }
        else if (flag == TanThuFlagEnum.TetAmLich_6)
        {
			pt.Loai = HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.VANG;
            pt.Count = 200;

            listLabel[0].text = pt.Count.ToString() + " KNB";
            SetItemTet(pt, listAvatar[0]);

            listAvatar[1].gameObject.SetActive(false);
            listLabel[1].gameObject.SetActive(false);
        }
        else if (flag == TanThuFlagEnum.TetAmLich_7)
        {
            pt.Name = "VP_BoiDuongDan";
            pt.Loai = HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.VAT_PHAM_TIEU_THU;
            pt.Count = 250;

            listLabel[0].text = pt.Count.ToString() + " Bồi dưỡng đan";
            SetItemTet(pt, listAvatar[0]);


            pt.Name = "VP_GaQuay";
            pt.Loai = HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.VAT_PHAM_TIEU_THU;
            pt.Count = 4;

            listLabel[1].text = pt.Count.ToString() + " Gà quay";
            SetItemTet(pt, listAvatar[1]);
        }
    }
    /// <summary>
    /// The day is chosen from month and day only. On any date outside 27 January to 2 February,
    /// only the description is set and the slots keep their prefab contents. Example: on 30
    /// January, today shows TetAmLich_4 (200 and 10 items) and tomorrow shows TetAmLich_5.
    /// </summary>
    public void CreateUI()
    {
		m_descLabel.text = Localization.instance.Get("ThuongTetPopupDesc");
        if (HTTP.Instance.UserInfo.GetServerTimeNow().Month == 1)
        {
            if (HTTP.Instance.UserInfo.GetServerTimeNow().Day == 27)
            {
                m_curentFlag = TanThuFlagEnum.TetAmLich_1;
                SetPhanThuong(TanThuFlagEnum.TetAmLich_1, m_listPhanThuongHomNay, m_listNamePTHomNay);
                SetPhanThuong(TanThuFlagEnum.TetAmLich_2, m_listPhanThuongNgayMai, m_listNamePTNgayMai);
            }
            else if (HTTP.Instance.UserInfo.GetServerTimeNow().Day == 28)
            {
                m_curentFlag = TanThuFlagEnum.TetAmLich_2;
                SetPhanThuong(TanThuFlagEnum.TetAmLich_2, m_listPhanThuongHomNay, m_listNamePTHomNay); 
                SetPhanThuong(TanThuFlagEnum.TetAmLich_3, m_listPhanThuongNgayMai, m_listNamePTNgayMai);
            }
            else if (HTTP.Instance.UserInfo.GetServerTimeNow().Day == 29)
            {
                m_curentFlag = TanThuFlagEnum.TetAmLich_3;
                SetPhanThuong(TanThuFlagEnum.TetAmLich_3, m_listPhanThuongHomNay, m_listNamePTHomNay);
                SetPhanThuong(TanThuFlagEnum.TetAmLich_4, m_listPhanThuongNgayMai, m_listNamePTNgayMai);
            }
            else if (HTTP.Instance.UserInfo.GetServerTimeNow().Day == 30)
            {
                m_curentFlag = TanThuFlagEnum.TetAmLich_4;
                SetPhanThuong(TanThuFlagEnum.TetAmLich_4, m_listPhanThuongHomNay, m_listNamePTHomNay);
                SetPhanThuong(TanThuFlagEnum.TetAmLich_5, m_listPhanThuongNgayMai, m_listNamePTNgayMai);
            }
            else if (HTTP.Instance.UserInfo.GetServerTimeNow().Day == 31)
            {
                m_curentFlag = TanThuFlagEnum.TetAmLich_5;
                SetPhanThuong(TanThuFlagEnum.TetAmLich_5, m_listPhanThuongHomNay, m_listNamePTHomNay);
                SetPhanThuong(TanThuFlagEnum.TetAmLich_6, m_listPhanThuongNgayMai, m_listNamePTNgayMai);
            }
        }
        else if (HTTP.Instance.UserInfo.GetServerTimeNow().Month == 2)
        {
            if (HTTP.Instance.UserInfo.GetServerTimeNow().Day == 1)
            {
                m_curentFlag = TanThuFlagEnum.TetAmLich_6;
                SetPhanThuong(TanThuFlagEnum.TetAmLich_6, m_listPhanThuongHomNay, m_listNamePTHomNay);
                SetPhanThuong(TanThuFlagEnum.TetAmLich_7, m_listPhanThuongNgayMai, m_listNamePTNgayMai);
            }
            else if (HTTP.Instance.UserInfo.GetServerTimeNow().Day == 2)
            {
                // The last day has no next day, so the whole tomorrow group is hidden instead of
                // filled.
                m_curentFlag = TanThuFlagEnum.TetAmLich_7;
                SetPhanThuong(TanThuFlagEnum.TetAmLich_7, m_listPhanThuongHomNay, m_listNamePTHomNay);
                m_phanThuongNgayMaiObj.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Sets the avatar's icon by reward kind. TRANG_BI and VO_CONG use the item name with false as
    /// the second argument. BAC and VANG use one of four tiered sprite names chosen from Count.
    /// Every other kind uses the item name with true.
    /// </summary>
    void SetItemTet(HTTPDanhSachPhanThuongResponse.PhanThuong pt, OtherAvatar otherAvatar)
    {
        if (pt.Loai == HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.TRANG_BI
            || pt.Loai == HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.VO_CONG)
        {
            otherAvatar.Set(pt.Name, false, 0, 0, -1, -1, -1, 0,0,0,0, 0);
        }
        else if (pt.Loai == HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.BAC)
        {
            string bacTrangGrid = "OtherAvatar_Bac_0";
            // Tiers: below 20000 is 0, 20000 to 99999 is 1, 100000 to 499999 is 2, and 500000 and
            // up is 3. Example: 150000 fails the first test and passes the second, giving
            // OtherAvatar_Bac_2.
            if (pt.Count >= 500000)
            {
                bacTrangGrid = "OtherAvatar_Bac_3";
            }
            else if (pt.Count >= 100000)
            {
                bacTrangGrid = "OtherAvatar_Bac_2";
            }
            else if (pt.Count >= 20000)
            {
                bacTrangGrid = "OtherAvatar_Bac_1";
            }
            otherAvatar.Set(bacTrangGrid, true, 0, 0, -1, -1, -1, 0, 0, 0, 0, 0);

        }
        else if (pt.Loai == HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.VANG)
        {
            string triengGrid = "OtherAvatar_Vang_0";
            // Tiers: below 20 is 0, 20 to 39 is 1, 40 to 49 is 2, and 50 and up is 3. Every VANG
            // amount in the table (50, 100, 200) therefore shows OtherAvatar_Vang_3.
            if (pt.Count >= 50)
            {
                triengGrid = "OtherAvatar_Vang_3";
            }
            else if (pt.Count >= 40)
            {
                triengGrid = "OtherAvatar_Vang_2";
            }
            else if (pt.Count >= 20)
            {
                triengGrid = "OtherAvatar_Vang_1";
            }

            otherAvatar.Set(triengGrid, true, 0, 0, -1, -1, -1, -1, 0, 0, 0, 0);
        }
        else
        {
            otherAvatar.Set(pt.Name, true, 0, 0, -1, -1, -1, 0, 0, 0, 0, 0);
        }        
    }

    void NhanThuongClick()
    {
       
    }


}
