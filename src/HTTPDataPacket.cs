/*
 * Holds helper methods on the user-info object of the HTTP component, all reading or writing its
 * stored response data. The check methods gate actions. Each returns false and opens a
 * SuDungVatPhamPopup when a counter has run out, offering either an owned item or a gold-priced
 * restore. UpdateData merges a fresh HTTPGetUserInfoResponse into the stored data section by
 * section, and shows level-up, CaoNhan and DanhHieu popups by comparing old and new values before
 * overwriting them. The lookup and membership methods search NhanVat, GiangHo, DanhSon and the
 * DoiHinh slot fields, so their answers reflect whatever UpdateData last stored.
 */
using System;
using System.Collections.Generic;
using LitJson;
using System.IO;
using UnityEngine;

// ==========================================================
// Data

public partial class HTTP : MonoBehaviour
{

    public partial class HTTPUserInfo
    {
        #region Check Effect

        /// <summary>
        /// Returns true while LuotNV is above zero. At zero or below it opens a popup and returns
        /// false. If the player owns VP_GaQuay with a positive quantity, the popup gets that item's
        /// ID and its configured GiaVang. Otherwise it gets -1 as the ID, a gold price from
        /// GetVangNeedToHoiPhuc for today's PhucHoiTheLucToDay count, and a text line showing the
        /// daily cap for the player's VIP tier.
        /// </summary>
        public bool CheckLuotNV()
        {
            if (Data.GiaTriThoiGian.LuotNV <= 0)
            {
                // check co ga quay ko
                var gaquay = Data.VatPhamTieuThu.Find(e => e.Name == "VP_GaQuay");
                // Find returns null when no entry is named VP_GaQuay, so a missing item and a zero
                // quantity both fall through to the gold-priced branch.
                if (gaquay != null && gaquay.Quantity > 0)
                {
                    // The owned item's ID and configured GiaVang are passed with an empty extra
                    // text, so no usage-cap line is shown in this case.
                    SuDungVatPhamPopup.Create("Đã hết điểm thể lực. Chưởng môn có muốn ăn gà để phục hồi ngay 8 điểm thể lực?", "VP_GaQuay", gaquay.ID, ConfigManager.instance.vatPhamTieuThuCfgs["VP_GaQuay"].GiaVang, string.Empty);
                }
                else
                {
                    string soLanString = string.Empty; 
                    // These values are read through the HTTP.Instance singleton rather than this
                    // object, so they come from the instance's current UserInfo.
                    int vip = HTTP.Instance.UserInfo.Data.Account.Vip;

                    int phucHoiToDay = HTTP.Instance.UserInfo.Data.GiaTriThoiGian.PhucHoiTheLucToDay;

                    // Tiers are tested from the highest down, so the first match wins. For
                    // example, Vip 8 fails >= 9 and passes >= 7, showing a cap of 21 with a hint
                    // about Vip9. Any Vip below 5, including negative values, gets the cap-2 text.
                    if (vip >= 9)
                        soLanString = string.Format("(Hôm nay đã dùng {0} lần - Tối đa 46 lần)", phucHoiToDay);
                    else if (vip >= 7)
                        soLanString = string.Format("(Hôm nay đã dùng {0} lần - Tối đa 21 lần. Lên Vip9 để tăng tối đa lên 46)", phucHoiToDay);
                    else if (vip >= 5)
                        soLanString = string.Format("(Hôm nay đã dùng {0} lần - Tối đa 6 lần. Lên Vip7 để tăng tối đa lên 21)", phucHoiToDay);
                    else
                        soLanString = string.Format("(Hôm nay đã dùng {0} lần - Tối đa 2 lần. Lên Vip5 để tăng tối đa lên 6)", phucHoiToDay);

                    // The gold price grows with the restores already used today, because the
                    // PhucHoiTheLucToDay count is passed straight to the config lookup.
                    int vangNeedToHoiPhuc = ConfigManager.instance.GetVangNeedToHoiPhuc(phucHoiToDay);
                    // -1 sits in the ID slot because no owned VP_GaQuay was found; the popup is
                    // still keyed by the item name.
                    SuDungVatPhamPopup.Create("Đã hết điểm thể lực. Chưởng môn có muốn ăn gà để phục hồi ngay 8 điểm thể lực?", "VP_GaQuay", -1, vangNeedToHoiPhuc, soLanString);
                }

                
                // The popup is already open when false is returned, so callers only need to abort
                // their action.
                return false;
            }

            return true;
        }

        /// <summary>
        /// Works like CheckLuotNV but for LuotTD: it offers an owned VP_KhiDan first, otherwise a
        /// gold-priced restore based on PhucHoiKhiLucToDay with the same VIP cap texts.
        /// </summary>
        public bool CheckLuotTD()
        {
            if (Data.GiaTriThoiGian.LuotTD <= 0)
            {
                // check co linh dan ko
                var linhdan = Data.VatPhamTieuThu.Find(e => e.Name == "VP_KhiDan");
                if (linhdan != null && linhdan.Quantity > 0)
                {
                    SuDungVatPhamPopup.Create("Đã hết điểm khí lực. Chưởng môn có muốn dùng linh đan để phục hồi ngay 8 điểm khí lực?", "VP_KhiDan", linhdan.ID, ConfigManager.instance.vatPhamTieuThuCfgs["VP_KhiDan"].GiaVang, string.Empty);
                }
                else
                {
                    string soLanString = string.Empty;
                    int vip = HTTP.Instance.UserInfo.Data.Account.Vip;

                    int phucHoiToDay = HTTP.Instance.UserInfo.Data.GiaTriThoiGian.PhucHoiKhiLucToDay;

                    // Same tier table as CheckLuotNV; for example, Vip 5 or 6 shows the cap-6 text
                    // with the Vip7 hint.
                    if (vip >= 9)
                        soLanString = string.Format("(Hôm nay đã dùng {0} lần - Tối đa 46 lần)", phucHoiToDay);
                    else if (vip >= 7)
                        soLanString = string.Format("(Hôm nay đã dùng {0} lần - Tối đa 21 lần. Lên Vip9 để tăng tối đa lên 46)", phucHoiToDay);
                    else if (vip >= 5)
                        soLanString = string.Format("(Hôm nay đã dùng {0} lần - Tối đa 6 lần. Lên Vip7 để tăng tối đa lên 21)", phucHoiToDay);
                    else
                        soLanString = string.Format("(Hôm nay đã dùng {0} lần - Tối đa 2 lần. Lên Vip5 để tăng tối đa lên 6)", phucHoiToDay);

                    int vangNeedToHoiPhuc = ConfigManager.instance.GetVangNeedToHoiPhuc(phucHoiToDay);

                    SuDungVatPhamPopup.Create("Đã hết điểm khí lực. Chưởng môn có muốn dùng linh đan để phục hồi ngay 8 điểm khí lực?", "VP_KhiDan", -1, vangNeedToHoiPhuc, soLanString);
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// The bound is inclusive: a level of exactly 11 returns true.
        /// </summary>
        public bool CheckMoHuyetChien()
        {
            return Data.Account.Level >= 11;
        }

        /// <summary>
        /// The bound is inclusive: a level of exactly 13 returns true.
        /// </summary>
        public bool CheckMoDongNhan()
        {
            return Data.Account.Level >= 13;
        }

        /// <summary>
        /// Reads its counter from HTTP.Instance.LuanKiemBangResponse instead of Data. Both branches
        /// use the configured GiaVang of VP_LuanKiemLenh and no cap text; they differ only in
        /// passing the owned item's ID or -1.
        /// </summary>
        public bool CheckLuotLuanKiem()
        {
            if (HTTP.Instance.LuanKiemBangResponse.LuotLuanKiem <= 0)
            {
                var luankiemlenh = Data.VatPhamTieuThu.Find(e => e.Name == "VP_LuanKiemLenh");

                if (luankiemlenh != null && luankiemlenh.Quantity > 0)
                {
                    SuDungVatPhamPopup.Create("Đã hết lượt luận kiếm. Chưởng môn có muốn dùng Luận Kiếm Lệnh để có ngay 3 lượt Luận Kiếm?", "VP_LuanKiemLenh", luankiemlenh.ID, ConfigManager.instance.vatPhamTieuThuCfgs["VP_LuanKiemLenh"].GiaVang, string.Empty);
                }
                else
                {
                    SuDungVatPhamPopup.Create("Đã hết lượt luận kiếm. Chưởng môn có muốn dùng Luận Kiếm Lệnh để có ngay 3 lượt Luận Kiếm?", "VP_LuanKiemLenh", -1, ConfigManager.instance.vatPhamTieuThuCfgs["VP_LuanKiemLenh"].GiaVang, string.Empty);
                }
                return false;
            }
            return true;
        }

        #endregion

        #region Time


        /// <summary>
        /// Subtracts offSetTimeClientServer from the local clock. For example, with an offset of +5
        /// minutes, a local time of 12:05 gives 12:00. The offset is set elsewhere through
        /// SetServerTime, which UpdateData calls.
        /// </summary>
        public DateTime GetServerTimeNow()
        {
            DateTime result = DateTime.Now - offSetTimeClientServer;
            return result;
        }

        #endregion

        #region Update Data
        /// <summary>
        /// Each section is replaced wholesale, never merged field by field, and only when the
        /// response section passes its own presence test. Most list sections need Count &gt; 0, so
        /// a response carrying an empty list keeps the previous list. Sections missing from a
        /// partial response are therefore left untouched.
        /// </summary>
        public void UpdateData(HTTPGetUserInfoResponse otherResponse)
        {
            #region Account

            // A Level above zero is taken as the sign that the Account section was actually filled
            // in.
            if (otherResponse.Account != null && otherResponse.Account.Level > 0)
            {
                int oldLevel = data.Account.Level;

                var oldCaoNhanNote = new List<HTTPCaoNhanData>();
                // CaoNhan holds JSON text and is parsed only when longer than five characters.
                // Short values such as an empty string or "[]" yield an empty list instead.
                if (data.Account.CaoNhan.Length > 5)
                {
                    oldCaoNhanNote = JsonMapper.ToObject<List<HTTPCaoNhanData>>(data.Account.CaoNhan);
                }

                // The old level and old CaoNhan notes must be captured before this assignment,
                // because it replaces data.Account and the comparisons below need both versions.
                data.Account = otherResponse.Account;

                int curentLevel = data.Account.Level;

                var curentCaoNhanNote = new List<HTTPCaoNhanData>();
                if (data.Account.CaoNhan.Length > 5)
                {
                    curentCaoNhanNote = JsonMapper.ToObject<List<HTTPCaoNhanData>>(data.Account.CaoNhan);
                }

                // The popup appears only for a step of exactly one level from a level of at least
                // 1. A jump from 5 to 7 shows nothing, and so does a first load from level 0.
                if (curentLevel - oldLevel == 1 && oldLevel >= 1)
                {
                    if (curentLevel == 14)
                    {
                        // Reaching level 14 also requests the vatphamtieuthu section again, with
                        // WaitForGetUserInfoOnlyUpdateData as the callback, before the level-up
                        // popup is created.
                        HTTP.Instance.GetUserInfo(HTTP.Instance.WaitForGetUserInfoOnlyUpdateData, new string[] { "vatphamtieuthu" });
                    }
                    LenLevelPopup.Create(curentLevel);
                }

                // Counts the old notes whose T is 0; this count is the baseline for spotting a new
                // one.
                int oldDiemChiChiaCaoNhan = 0;
                foreach (var note in oldCaoNhanNote)
                {
                    if (note.T == 0)
                        oldDiemChiChiaCaoNhan++;
                }

                // Walks the new notes, counting those with T equal to 0, and stops at the first
                // one that pushes the count past the old baseline. For example, with a baseline of
                // 2 and new T values [0, 1, 0, 0], the count reaches 3 at the fourth note, which
                // is chosen. At most one popup appears even if several notes are new.
                int hasCount = 0;
                HTTPCaoNhanData chiDiemCheat = null;
                foreach (var note in curentCaoNhanNote)
                {
                    if (note.T == 0)
                        hasCount++;

                    if (hasCount > oldDiemChiChiaCaoNhan)
                    {
                        chiDiemCheat = note;
                        break;
                    }
                }

                if (chiDiemCheat != null)
                {
                    CaoNhanChiDiemPopup.Create(chiDiemCheat);
                }
            }

            #endregion

            #region NhanVat

            if (otherResponse.NhanVat != null && otherResponse.NhanVat.Count > 0)
            {
                data.NhanVat = otherResponse.NhanVat;
            }

            #endregion

            #region TrangBi

            if (otherResponse.TrangBi != null && otherResponse.TrangBi.Count > 0)
            {
                data.TrangBi = otherResponse.TrangBi;
            }

            #endregion

            #region VoCong

            if (otherResponse.VoCong != null && otherResponse.VoCong.Count > 0)
            {
                data.VoCong = otherResponse.VoCong;
            }

            #endregion

            #region Orb

            if (otherResponse.Orb != null && otherResponse.Orb.Count > 0)
            {
                data.Orb = otherResponse.Orb;
            }

            #endregion

            #region VatPhamTieuThu

            if (otherResponse.VatPhamTieuThu != null && otherResponse.VatPhamTieuThu.Count > 0)
            {
                data.VatPhamTieuThu = otherResponse.VatPhamTieuThu;
            }

            #endregion

            #region GiaTriThoiGian

            // LuotNV > -1 marks a filled-in section. Accepting it also resets the client-server
            // time offset from TimeServer, which GetServerTimeNow depends on.
            if (otherResponse.GiaTriThoiGian != null && otherResponse.GiaTriThoiGian.LuotNV > -1)
            {
                data.GiaTriThoiGian = otherResponse.GiaTriThoiGian;
                SetServerTime(data.GiaTriThoiGian.TimeServer);
            }

            #endregion

            #region HonNhanVat

            if (otherResponse.HonNhanVat != null && otherResponse.HonNhanVat.Count > 0)
            {
                data.HonNhanVat = otherResponse.HonNhanVat;
            }

            #endregion

            #region DoiHinh

            // Slot1 > -1 marks a filled-in DoiHinh section, which the DoiHinh membership and slot
            // lookups below read.
            if (otherResponse.DoiHinh != null && otherResponse.DoiHinh.Slot1 > -1)
            {
                data.DoiHinh = otherResponse.DoiHinh;
            }

            #endregion

            #region GiangHo

            if (otherResponse.GiangHo != null && otherResponse.GiangHo.Count > 0)
            {
                data.GiangHo = otherResponse.GiangHo;
            }

            #endregion

            #region TanChuong

            if (otherResponse.TanChuong != null && otherResponse.TanChuong.Count > 0)
            {
                data.TanChuong = otherResponse.TanChuong;
            }

            #endregion

            #region BanBe

            if (otherResponse.BanBe != null && otherResponse.BanBe.Count > 0)
            {
                data.BanBe = otherResponse.BanBe;
            }

            #endregion

            #region LuanKiem

            // LuanKiem has no content test and is replaced whenever the response carries it.
            if (otherResponse.LuanKiem != null)
            {
                data.LuanKiem = otherResponse.LuanKiem;
            }

            #endregion

            #region Danh Hieu
            // The seven counters are summed, and a sum of zero makes the whole section be ignored,
            // keeping the stored values. Otherwise every counter that rose above its stored value
            // shows a popup. The stored values are overwritten only afterwards, since the
            // comparisons need them.
            if (otherResponse.DanhHieu != null)
            {
                int count = otherResponse.DanhHieu.DucHuyetPhanChien + otherResponse.DanhHieu.DungSiXungTran + otherResponse.DanhHieu.KyKiemThienHa
                          + otherResponse.DanhHieu.QuyTanThanPhan + otherResponse.DanhHieu.TamLongThamNguyet + otherResponse.DanhHieu.TuyTamVoHoc + otherResponse.DanhHieu.GiangHoHaoKiet;

                if (count > 0)
                {
                    if (otherResponse.DanhHieu.DucHuyetPhanChien > data.DanhHieu.DucHuyetPhanChien)
                    {
                        DanhHieuPopup.Create("Đạt được danh hiệu", DanhHieu.DucHuyetPhanChien, otherResponse.DanhHieu.DucHuyetPhanChien);
                    }

                    if (otherResponse.DanhHieu.DungSiXungTran > data.DanhHieu.DungSiXungTran)
                    {
                        DanhHieuPopup.Create("Đạt được danh hiệu", DanhHieu.DungSiXungTran, otherResponse.DanhHieu.DungSiXungTran);
                    }

                    if (otherResponse.DanhHieu.GiangHoHaoKiet > data.DanhHieu.GiangHoHaoKiet)
                    {
                        DanhHieuPopup.Create("Đạt được danh hiệu", DanhHieu.GiangHoHaoKiet, otherResponse.DanhHieu.GiangHoHaoKiet);
                    }

                    if (otherResponse.DanhHieu.KyKiemThienHa > data.DanhHieu.KyKiemThienHa)
                    {
                        DanhHieuPopup.Create("Đạt được danh hiệu", DanhHieu.KyKiemThienHa, otherResponse.DanhHieu.KyKiemThienHa);
                    }

                    if (otherResponse.DanhHieu.QuyTanThanPhan > data.DanhHieu.QuyTanThanPhan)
                    {
                        DanhHieuPopup.Create("Đạt được danh hiệu", DanhHieu.QuyTanThanPhan, otherResponse.DanhHieu.QuyTanThanPhan);
                    }

                    if (otherResponse.DanhHieu.TamLongThamNguyet > data.DanhHieu.TamLongThamNguyet)
                    {
                        DanhHieuPopup.Create("Đạt được danh hiệu", DanhHieu.TamLongThamNguyet, otherResponse.DanhHieu.TamLongThamNguyet);
                    }

                    if (otherResponse.DanhHieu.TuyTamVoHoc > data.DanhHieu.TuyTamVoHoc)
                    {
                        DanhHieuPopup.Create("Đạt được danh hiệu", DanhHieu.TuyTamVoHoc, otherResponse.DanhHieu.TuyTamVoHoc);
                    }

                    data.DanhHieu = otherResponse.DanhHieu;
                }
            }
            #endregion

            #region DanhSon
            if (otherResponse.DanhSon != null && otherResponse.DanhSon.Count > 0)
            {
                data.DanhSon = otherResponse.DanhSon;
            }
            #endregion

            #region ServerInfo
            // ServerInfo is kept only if GoiVatPham or PhieuLuuDoanDu is a non-empty string;
            // otherwise the previous ServerInfo stays.
            if (otherResponse.ServerInfo != null)
            {
                if (otherResponse.ServerInfo.GoiVatPham.Length > 0 || otherResponse.ServerInfo.PhieuLuuDoanDu.Length > 0)
                {
                    data.ServerInfo = otherResponse.ServerInfo;
                }
            }
            #endregion

            if (otherResponse.Mails != null && otherResponse.Mails.Count > 0)
            {
                data.Mails = otherResponse.Mails;
            }

            if (otherResponse.KimCham != null && otherResponse.KimCham.Count > 0)
            {
                data.KimCham = otherResponse.KimCham;
            }

            // LienMinh is accepted only when its Aid equals this object's AID.
            if (otherResponse.LienMinh != null && otherResponse.LienMinh.Aid == AID)
            {
                data.LienMinh = otherResponse.LienMinh;
            }

            // ShareFB >= 0 marks a filled-in MoiRuou section.
            if (otherResponse.MoiRuou != null && otherResponse.MoiRuou.ShareFB >= 0)
            {
                data.MoiRuou = otherResponse.MoiRuou;
            }

            if (otherResponse.LongChau != null && otherResponse.LongChau.Count > 0)
            {
                data.LongChau = otherResponse.LongChau;
            }

            if (otherResponse.AmKhi != null && otherResponse.AmKhi.Count > 0)
            {
                data.AmKhi = otherResponse.AmKhi;
            }
        }
        #endregion


        #region GiangHo

        /// <summary>
        /// Linear search by GiangHoIndx that returns the first match, or null when no entry
        /// matches.
        /// </summary>
        public HTTPGetUserInfoResponse.giangho GetGiangHoInfo(int giangHoIdx)
        {
            foreach (var giangho in data.GiangHo)
            {
                if (giangho.GiangHoIndx == giangHoIdx)
                {
                    return giangho;
                }
            }
            return null;
        }
        #endregion

        #region LienMinh

        /// <summary>
        /// Unlike the other getters, this one guards against data itself being null.
        /// </summary>
        public HTTPGetUserInfoResponse.lienminh GetLienMinhData()
        {
            if (data != null)
            {
                return data.LienMinh;
            }
            return null;
        }

        public void SetLienMinhData(HTTPGetUserInfoResponse.lienminh lienminhData)
        {
            data.LienMinh = lienminhData;
        }

        #endregion

        /// <summary>
        /// Parses the Nhiemvu JSON on every call, so the returned record is a freshly built object
        /// and changes to it are not stored back. An index outside 0 to Count-1, or an unknown
        /// giangHoIdx, gives null.
        /// </summary>
        public HTTPNhiemVuGiangHoRecord GetNhiemVuGiangHo(int giangHoIdx, int nhiemVuIdx)
        {
            var giangho = GetGiangHoInfo(giangHoIdx);
            if (giangho != null)
            {
                var nhiemVus = JsonMapper.ToObject<List<HTTPNhiemVuGiangHoRecord>>(giangho.Nhiemvu);
                if (nhiemVuIdx >= 0 && nhiemVuIdx < nhiemVus.Count)
                {
                    return nhiemVus[nhiemVuIdx];
                }
            }
            return null;
        }

        #region DanhSon

        /// <summary>
        /// Linear search by DanhSonIdx that returns the first match, or null when none matches.
        /// </summary>
        public HTTPGetUserInfoResponse.danhson GetDanhSonInfo(int danhSonIdx)
        {
            foreach (var danhson in data.DanhSon)
            {
                if (danhson.DanhSonIdx == danhSonIdx)
                {
                    return danhson;
                }
            }
            return null;
        }
        #endregion

        /// <summary>
        /// Same pattern as GetNhiemVuGiangHo: it re-parses danhson.Nhiemvu on each call and
        /// bounds-checks the index, returning null when out of range.
        /// </summary>
        public HTTPNhiemVuDanhSonRecord GetNhiemVuDanhSon(int danhSonIdx, int nhiemVuIdx)
        {
            var danhson = GetDanhSonInfo(danhSonIdx);
            if (danhson != null)
            {
                var nhiemVus = JsonMapper.ToObject<List<HTTPNhiemVuDanhSonRecord>>(danhson.Nhiemvu);
                if (nhiemVuIdx >= 0 && nhiemVuIdx < nhiemVus.Count)
                {
                    return nhiemVus[nhiemVuIdx];
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the first NhanVat with a matching Id. When none matches, it logs a warning and
        /// returns null.
        /// </summary>
        public HTTPGetUserInfoResponse.nhanvat GetNhanVatByID(
            int id)
        {
            foreach (var nhanvat in data.NhanVat)
            {
                if (nhanvat.Id == id)
                {
                    return nhanvat;
                }
            }
            Debug.LogWarning("GetNhanVatByID : dont have nhanvat ID :" + id);

            return null;
        }

        /// <summary>
        /// Static twin that searches any given response instead of the stored data, with the same
        /// warning when no match is found.
        /// </summary>
        public static HTTPGetUserInfoResponse.nhanvat GetNhanVatByID(HTTPGetUserInfoResponse userInfo , int id)
        {
            foreach (var nhanvat in userInfo.NhanVat)
            {
                if (nhanvat.Id == id)
                {
                    return nhanvat;
                }
            }
            Debug.LogWarning("GetNhanVatByID : dont have nhanvat ID :" + id);

            return null;
        }

        /// <summary>
        /// Copies Slot1 to Slot8 into an array so idx 0 to 7 maps to those slots. The NhanVat whose
        /// Id equals that slot's value is returned. No match gives null without the warning that
        /// GetNhanVatByID logs.
        /// </summary>
        public HTTPGetUserInfoResponse.nhanvat GetNhanVatByDoiHinhIdx(int idx)
        {
            int[] doiHinhs = { -1, -1, -1, -1, -1, -1, -1, -1};
            var userInfo = this.Data;
            HTTPGetUserInfoResponse.doihinh doihinh = userInfo.DoiHinh;
            doiHinhs[0] = doihinh.Slot1;
            doiHinhs[1] = doihinh.Slot2;
            doiHinhs[2] = doihinh.Slot3;
            doiHinhs[3] = doihinh.Slot4;
            doiHinhs[4] = doihinh.Slot5;
            doiHinhs[5] = doihinh.Slot6;
            doiHinhs[6] = doihinh.Slot7;
            doiHinhs[7] = doihinh.Slot8;


            // DoiHinh is read before this range check, so a bad idx still touches Data.DoiHinh
            // before returning null.
            if (idx < 0 || idx > 7)
            {
                return null;
            }
            int doiHinhId = doiHinhs[idx];

            foreach (var nhanvat in data.NhanVat)
            {
                if (nhanvat.Id == doiHinhId)
                {
                    return nhanvat;
                }
            }

            return null;
        }

        /// <summary>
        /// True when id equals any of Thattinh1 to Thattinh10 or AmTran1 to AmTran10.
        /// </summary>
        public bool IsInThatTinhTran(int id)
        {
            var doihinh = this.Data.DoiHinh;

            if (id == doihinh.Thattinh1 || id == doihinh.Thattinh2 ||
                id == doihinh.Thattinh3 || id == doihinh.Thattinh4 ||
                id == doihinh.Thattinh5 || id == doihinh.Thattinh6 ||
                id == doihinh.Thattinh7 || id == doihinh.Thattinh8 ||
                id == doihinh.Thattinh9 || id == doihinh.Thattinh10 ||
                id == doihinh.AmTran1 || id == doihinh.AmTran2 ||
                id == doihinh.AmTran3 || id == doihinh.AmTran4 ||
                id == doihinh.AmTran5 || id == doihinh.AmTran6 ||
                id == doihinh.AmTran7 || id == doihinh.AmTran8 ||
                id == doihinh.AmTran9 || id == doihinh.AmTran10)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// True when id equals any of the eight Slot fields that GetNhanVatByDoiHinhIdx indexes.
        /// </summary>
        public bool IsInDoiHinh(int id)
        {
            var doihinh = this.Data.DoiHinh;

            if (id == doihinh.Slot1 || id == doihinh.Slot2 ||
                id == doihinh.Slot3 || id == doihinh.Slot4 ||
                id == doihinh.Slot5 || id == doihinh.Slot6 ||
                id == doihinh.Slot7 || id == doihinh.Slot8)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// True when id equals any of NVLongTran1 to NVLongTran5.
        /// </summary>
        public bool IsNVInThienLongTran(int id)
        {
            var doihinh = this.Data.DoiHinh;

            if (id == doihinh.NVLongTran1 || id == doihinh.NVLongTran2 ||
                id == doihinh.NVLongTran3 || id == doihinh.NVLongTran4 ||
                id == doihinh.NVLongTran5)
            {
                return true;
            }

            return false;
            
        }

        /// <summary>
        /// True when id equals any of HauCung1 to HauCung8.
        /// </summary>
        public bool IsInHauCung(int id)
        {
            var doihinh = this.Data.DoiHinh;

            if (id == doihinh.HauCung1 || id == doihinh.HauCung2 ||
                id == doihinh.HauCung3 || id == doihinh.HauCung4 ||
                id == doihinh.HauCung5 || id == doihinh.HauCung6 ||
                id == doihinh.HauCung7 || id == doihinh.HauCung8)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the zero-based position, 0 to 4, of the first LCLongTran field equal to id, or
        /// -1 if none matches. For example, an id equal to LCLongTran3 gives 2. If two fields hold
        /// the same id, the lower position wins.
        /// </summary>
        public int IsLCInThienLongTran(int id)
        {
            int slot = -1;
            var doihinh = this.Data.DoiHinh;

            if (id == doihinh.LCLongTran1)
            {
                slot = 0;
            }

            else if (id == doihinh.LCLongTran2)
            {
                slot = 1;
            }

            else if (id == doihinh.LCLongTran3)
            {
                slot = 2;
            }

            else if (id == doihinh.LCLongTran4)
            {
                slot = 3;
            }

            else if (id == doihinh.LCLongTran5)
            {
                slot = 4;
            }

            return slot;

        }

        /// <summary>
        /// Static version of GetNhanVatByDoiHinhIdx for any response, such as one other than the
        /// stored data. It uses the same Slot1 to Slot8 mapping and returns null when idx is
        /// outside 0 to 7 or no NhanVat matches.
        /// </summary>
        public static HTTPGetUserInfoResponse.nhanvat GetNhanVatByDoiHinhIdxFromUserInfo(HTTPGetUserInfoResponse userInfo, int idx)
        {
            int[] doiHinhs = { -1, -1, -1, -1, -1, -1, -1, -1};
            HTTPGetUserInfoResponse.doihinh doihinh = userInfo.DoiHinh;
            doiHinhs[0] = doihinh.Slot1;
            doiHinhs[1] = doihinh.Slot2;
            doiHinhs[2] = doihinh.Slot3;
            doiHinhs[3] = doihinh.Slot4;
            doiHinhs[4] = doihinh.Slot5;
            doiHinhs[5] = doihinh.Slot6;
            doiHinhs[6] = doihinh.Slot7;
            doiHinhs[7] = doihinh.Slot8;

            if (idx < 0 || idx > 7)
            {
                return null;
            }
            int doiHinhId = doiHinhs[idx];

            foreach (var nhanvat in userInfo.NhanVat)
            {
                if (nhanvat.Id == doiHinhId)
                {
                    return nhanvat;
                }
            }

            return null;
        }
    }
}
