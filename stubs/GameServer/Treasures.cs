/*
 * Part of the stand-in for the game's server: the qi orbs (chân khí: cultivate, exchange true
 * essence, upgrade, equip, re-roll), the hidden weapons (ám khí: equip, train, raise the tier,
 * refine with meteorite) and the dragon pearls (long châu: equip, train, refine, charge qi).
 * Costs and growth are read from the same config texts the client downloads, through the game's
 * own ConfigManager.
 */
using System;
using System.Collections.Generic;
using System.IO;
using LitJson;

namespace GameServer
{
    public partial class World
    {
        // A training roll waits here (by account and item) until the player keeps it; a pearl's roll can be rolled again.
        private Dictionary<string, Action> keepRolls = new Dictionary<string, Action>();
        // A pearl's waiting roll, with the count and kind it was rolled with.
        private Dictionary<string, (HTTPStartBoiDuongLCResponse Roll, int Times, bool CaoCap)> longChauRolls = new Dictionary<string, (HTTPStartBoiDuongLCResponse, int, bool)>();

        private static readonly ChiSoCoBan[] ChiSoCoBanGroup = { ChiSoCoBan.Cong, ChiSoCoBan.Thu, ChiSoCoBan.NoiLuc, ChiSoCoBan.Mau };
        private static readonly ChiSoCoBan[] ChiSoNangCaoGroup = { ChiSoCoBan.TranhNe, ChiSoCoBan.BaoKich, ChiSoCoBan.PhanKich, ChiSoCoBan.ChinhXac, ChiSoCoBan.PhongBao, ChiSoCoBan.PhaPhan };

        // Takes count of the consumable with this id (or, for id 0, this name); false when there are too few.
        private static bool TakeItem(Account account, int id, string name, int count)
        {
            HTTPGetUserInfoResponse.vatphamtieuthu item = account.Data.VatPhamTieuThu.Find(v => v.Name == name && (id <= 0 || v.ID == id));
            if (item == null || item.Quantity < count)
            {
                return false;
            }
            item.Quantity -= count;
            return true;
        }

        private static string TooFewOf(string what)
        {
            return Error(HTTP_ERROR_CODE.INVALID_INFO, "Chưởng môn không đủ " + what + ".");
        }

        #region Chân khí
        // Silver pays for the tries at the present realm's price (gold for the advanced one, which starts high); each try gives an orb of the realm's grade and moves the realm up a step, or back to the first.
        private string LuyenChanKhi(Account account, string json)
        {
            HTTPLuyenChanKhiRequest request = JsonMapper.ToObject<HTTPLuyenChanKhiRequest>(json);
            HTTPGetUserInfoResponse.giatrithoigian time = account.Data.GiaTriThoiGian;
            int tries = request.LuyenType == HTTPLuyenChanKhiRequest.LuyenChanKhiType.Normal10x ? 10 : 1;
            if (request.LuyenType == HTTPLuyenChanKhiRequest.LuyenChanKhiType.NormalFree && time.LuyenKhiTime > DateTime.Now)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Chưa đến lúc luyện khí miễn phí.");
            }
            if (request.LuyenType == HTTPLuyenChanKhiRequest.LuyenChanKhiType.Caocap)
            {
                if (account.Data.Account.Vang < ConfigManager.GetVangLuyenKhi())
                {
                    return TooFewOf("vàng");
                }
                account.Data.Account.Vang -= ConfigManager.GetVangLuyenKhi();
                time.LuyenKhiType = 3;
            }
            else if (request.LuyenType != HTTPLuyenChanKhiRequest.LuyenChanKhiType.NormalFree)
            {
                int bac = tries * ConfigManager.GetBacLuyenKhi(time.LuyenKhiType);
                if (account.Data.Account.Bac < bac)
                {
                    return TooFewOf("bạc");
                }
                account.Data.Account.Bac -= bac;
            }

            HTTPLuyenChanKhiResponse response = new HTTPLuyenChanKhiResponse();
            for (int i = 0; i < tries; i++)
            {
                int hang = 4 - Math.Max(time.LuyenKhiType - 1, 0);
                List<ChanKhiCfg> grade = new List<ChanKhiCfg>(Config.chanKhiCfgs.Values).FindAll(c => c.Hang == hang);
                HTTPLuyenChanKhiResponse.HTTPLuyenChanKhiKetQua ketQua = new HTTPLuyenChanKhiResponse.HTTPLuyenChanKhiKetQua();
                ketQua.ChanKhiName = grade.Count > 0 ? grade[random.Next(grade.Count)].CodeName : string.Empty;
                if (ketQua.ChanKhiName.Length > 0)
                {
                    AddOrb(account, ketQua.ChanKhiName);
                }
                time.LuyenKhiType = time.LuyenKhiType < 4 && random.Next(2) == 0 ? time.LuyenKhiType + 1 : 0;
                ketQua.LuyenCanhGioi = time.LuyenKhiType;
                response.KetQua.Add(ketQua);
            }
            if (request.LuyenType == HTTPLuyenChanKhiRequest.LuyenChanKhiType.NormalFree)
            {
                time.LuyenKhiTime = DateTime.Now + ConfigManager.GetTimeLuyenKhi(time.LuyenKhiType);
            }
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.UpdateInfo = account.Data;
            return JsonMapper.ToJson(response);
        }

        private static HTTPGetUserInfoResponse.orb AddOrb(Account account, string name)
        {
            HTTPGetUserInfoResponse.orb orb = new HTTPGetUserInfoResponse.orb();
            foreach (HTTPGetUserInfoResponse.orb o in account.Data.Orb)
            {
                orb.ID = Math.Max(orb.ID, o.ID);
            }
            orb.ID++;
            orb.Name = name;
            orb.Level = 1;
            account.Data.Orb.Add(orb);
            return orb;
        }

        // True essence buys the chosen orb at its price.
        private string DoiChanNguyen(Account account, string json)
        {
            HTTPDoiChanNguyenRequest request = JsonMapper.ToObject<HTTPDoiChanNguyenRequest>(json);
            ChanKhiCfg cfg;
            if (!Config.chanKhiCfgs.TryGetValue(request.ChanKhiName, out cfg) || cfg.GiaChanNguyen > 999)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Chân khí này không đổi được.");
            }
            if (!TakeItem(account, request.ChanNguyenID, "VP_ChanNguyen", cfg.GiaChanNguyen))
            {
                return TooFewOf("chân nguyên");
            }
            AddOrb(account, cfg.CodeName);
            return UserData(account);
        }

        // The orb eats the chosen orbs' worth (or, with none chosen, silver buys a level's worth) and levels up while its experience allows.
        private string TangCapChanKhi(Account account, string json)
        {
            HTTPTangCapChanKhiRequest request = JsonMapper.ToObject<HTTPTangCapChanKhiRequest>(json);
            HTTPGetUserInfoResponse.orb target = account.Data.Orb.Find(o => o.ID == request.TargetID);
            ChanKhiCfg cfg;
            if (target == null || !Config.chanKhiCfgs.TryGetValue(target.Name, out cfg))
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Chân khí không tồn tại.");
            }
            List<HTTPGetUserInfoResponse.orb> used = account.Data.Orb.FindAll(o => request.suDungList.Contains(o.ID) && o.ID != target.ID && o.EquipNhanVatID <= 0);
            if (used.Count != request.suDungList.Count)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Chân khí nguyên liệu không hợp lệ.");
            }
            if (used.Count == 0)
            {
                long bac = ConfigManager.GetBacNeedUpgradeChanKhi(target.Name, cfg.Hang, target.Level + 1);
                if (account.Data.Account.Bac < bac)
                {
                    return TooFewOf("bạc");
                }
                account.Data.Account.Bac -= bac;
                int need = Config.GetChanKhiGiaTriNeed(target.Name, target.Level);
                target.Exp += target.Level == 1 ? need : need / 2;
            }
            foreach (HTTPGetUserInfoResponse.orb o in used)
            {
                target.Exp += Config.GetChanKhiGiaTri(o.Name, o.Exp);
                account.Data.Orb.Remove(o);
            }
            while (target.Level < 20 && target.Exp >= Config.GetChanKhiGiaTriNeed(target.Name, target.Level))
            {
                target.Exp -= Config.GetChanKhiGiaTriNeed(target.Name, target.Level);
                target.Level++;
            }
            return UserData(account);
        }

        // Slot is 1..8; the orb leaves whoever wore it, the slot's old orb goes back to the bag.
        private string EquipOrb(Account account, string json)
        {
            HTTPEquipOrbRequest request = JsonMapper.ToObject<HTTPEquipOrbRequest>(json);
            HTTPGetUserInfoResponse.nhanvat nhanVat = account.Data.NhanVat.Find(n => n.Id == request.TargetNhanVatID);
            HTTPGetUserInfoResponse.orb orb = account.Data.Orb.Find(o => o.ID == request.NewOrbID);
            if (nhanVat == null || orb == null || request.Slot < 1 || request.Slot > 8)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Chân khí hoặc đệ tử không tồn tại.");
            }
            string slot = "Orb" + request.Slot + "ID";
            foreach (HTTPGetUserInfoResponse.nhanvat n in account.Data.NhanVat)
            {
                for (int i = 1; i <= 8; i++)
                {
                    if ((int)PropOf(n, "Orb" + i + "ID") == orb.ID)
                    {
                        SetPropOf(n, "Orb" + i + "ID", 0);
                    }
                }
            }
            HTTPGetUserInfoResponse.orb old = account.Data.Orb.Find(o => o.ID == (int)PropOf(nhanVat, slot));
            if (old != null)
            {
                old.EquipNhanVatID = 0;
            }
            SetPropOf(nhanVat, slot, orb.ID);
            orb.EquipNhanVatID = nhanVat.Id;
            return UserData(account);
        }

        // Only the two-stat orb is re-rolled: the chosen stats of its two lines, each with a new grade.
        private string OrbEpPham(Account account, string json)
        {
            HTTPOrbEpChiSoRequest request = JsonMapper.ToObject<HTTPOrbEpChiSoRequest>(json);
            HTTPGetUserInfoResponse.orb orb = account.Data.Orb.Find(o => o.ID == request.ChanKhiID);
            if (orb == null || orb.Name != "CK_SongThuocTinh")
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Chân khí không ép phẩm được.");
            }
            if (request.ChiSoDong1 == request.ChiSoDong2)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Không thể ép 2 chỉ số giống nhau");
            }
            const int bac = 1000000;
            if (account.Data.Account.Bac < bac)
            {
                return TooFewOf("bạc ép phẩm");
            }
            account.Data.Account.Bac -= bac;
            orb.ChiSoSongThuocTinh = (random.Next(1, 5) << 24) | ((int)request.ChiSoDong1 << 16) | (random.Next(1, 5) << 8) | (int)request.ChiSoDong2;

            HTTPOrbEpChiSoResponse response = new HTTPOrbEpChiSoResponse();
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.ChanKhiID = orb.ID;
            response.UpdateUserInfo = account.Data;
            return JsonMapper.ToJson(response);
        }
        #endregion

        #region Ám khí
        private string EquipAmKhi(Account account, string json)
        {
            HTTPEquipAmKhiRequest request = JsonMapper.ToObject<HTTPEquipAmKhiRequest>(json);
            return Wear(account, request.NhanVatID, account.Data.AmKhi, request.AmKhiID, "AmKhiID", "Ám khí");
        }

        // Five stones a try (fifty for ten), and a gold a try for the better kind: one stat falls, another rises, until the player keeps it.
        private string StartBoiDuongAmKhi(Account account, string json)
        {
            HTTPStartBoiDuongAKRequest request = JsonMapper.ToObject<HTTPStartBoiDuongAKRequest>(json);
            if (!account.Data.AmKhi.Exists(a => a.ID == request.AmKhiID))
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Ám khí không tồn tại.");
            }
            int times = request.IsX10 ? 10 : 1;
            int vang = request.Loai == ELoaiBoiDuong.EBoiDuongCaoCap ? times : 0;
            if (account.Data.Account.Vang < vang)
            {
                return TooFewOf("vàng");
            }
            if (!TakeItem(account, request.TinhThachID, "VP_TinhThachHanThiet", 5 * times))
            {
                return TooFewOf("Tinh thạch hàn thiết");
            }
            account.Data.Account.Vang -= vang;

            HTTPStartBoiDuongAKResponse response = new HTTPStartBoiDuongAKResponse();
            response.AmKhiID = request.AmKhiID;
            RollBoiDuong(times, vang > 0, ChiSoCoBanGroup, (tru, diemTru, cong, diemCong) =>
            {
                response.LoaiTru = tru;
                response.DiemTru = diemTru;
                response.LoaiCong = cong;
                response.DiemCong = diemCong;
            });
            HTTPGetUserInfoResponse.amkhi amKhi = account.Data.AmKhi.Find(a => a.ID == request.AmKhiID);
            keepRolls[account.User + "/AK" + amKhi.ID] = () => KeepBoTro(amKhi, response.LoaiTru, response.DiemTru, response.LoaiCong, response.DiemCong);
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.UpdateInfo = account.Data;
            return JsonMapper.ToJson(response);
        }

        // One stat of the group falls a little, another rises more (more still for the gold kind), times over.
        private void RollBoiDuong(int times, bool caoCap, ChiSoCoBan[] group, Action<ChiSoCoBan, int, ChiSoCoBan, int> result)
        {
            int tru = random.Next(group.Length);
            int cong = (tru + 1 + random.Next(group.Length - 1)) % group.Length;
            result(group[tru], times * random.Next(1, 4), group[cong], times * random.Next(caoCap ? 4 : 2, caoCap ? 9 : 6));
        }

        private string EndBoiDuongAmKhi(Account account, string json)
        {
            HTTPEndBoiDuongAKRequest request = JsonMapper.ToObject<HTTPEndBoiDuongAKRequest>(json);
            return KeepRoll(account, "/AK" + request.AmKhiID, "ám khí");
        }

        // Up a grade: below the fourth, two hidden weapons of the same grade are used; at the fourth, the configured gear. Stones and gold pieces by grade.
        private string ThangKhi(Account account, string json)
        {
            HTTPThangKhiRequest request = JsonMapper.ToObject<HTTPThangKhiRequest>(json);
            HTTPGetUserInfoResponse.amkhi amKhi = account.Data.AmKhi.Find(a => a.ID == request.AmKhiID);
            string refusal = GradeRefusal(amKhi?.Hang, "Ám khí");
            if (refusal != null)
            {
                return refusal;
            }
            OtherCfg.AmKhiConfig.NLUpdateAmKhi need = Config.AmKhiGetListNguyenLieu(amKhi.Name);
            List<HTTPGetUserInfoResponse.amkhi> amKhiNL = account.Data.AmKhi.FindAll(a => request.NguyenLieuID.Contains(a.ID) && a.ID != amKhi.ID && a.Hang == amKhi.Hang && a.EquipNhanVatID <= 0);
            List<HTTPGetUserInfoResponse.trangbi> trangBiNL = account.Data.TrangBi.FindAll(t => request.NguyenLieuID.Contains(t.ID) && t.EquipNhanVatID <= 0);
            bool enough = amKhi.Hang < 4 ? request.NguyenLieuID.Count == 2 && amKhiNL.Count == 2 : request.NguyenLieuID.Count == 6 && trangBiNL.Count == 6;
            HTTPGetUserInfoResponse.vatphamtieuthu tinhThach = account.Data.VatPhamTieuThu.Find(v => v.Name == "VP_TinhThachHanThiet");
            HTTPGetUserInfoResponse.vatphamtieuthu hoangKim = account.Data.VatPhamTieuThu.Find(v => v.Name == "VP_HoangKim");
            if (!enough || need.TinhThachNeed.Count < amKhi.Hang || need.HoangKimNeed.Count < amKhi.Hang
                || tinhThach == null || tinhThach.Quantity < need.TinhThachNeed[amKhi.Hang - 1]
                || hoangKim == null || hoangKim.Quantity < need.HoangKimNeed[amKhi.Hang - 1])
            {
                return TooFewOf("nguyên liệu thăng khí");
            }
            tinhThach.Quantity -= need.TinhThachNeed[amKhi.Hang - 1];
            hoangKim.Quantity -= need.HoangKimNeed[amKhi.Hang - 1];
            if (amKhi.Hang < 4)
            {
                account.Data.AmKhi.RemoveAll(a => amKhiNL.Contains(a));
            }
            else
            {
                account.Data.TrangBi.RemoveAll(t => trangBiNL.Contains(t));
            }
            amKhi.Hang++;
            return UserData(account);
        }

        // Each meteorite adds 1 to 10 potential.
        private string LuyenKhi(Account account, string json)
        {
            HTTPLuyenKhiRequest request = JsonMapper.ToObject<HTTPLuyenKhiRequest>(json);
            HTTPGetUserInfoResponse.amkhi amKhi = account.Data.AmKhi.Find(a => a.ID == request.AmKhiID);
            if (amKhi == null)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Sai thông tin ám khí");
            }
            int times = request.Dung10Lan ? 10 : 1;
            if (!TakeItem(account, request.VatPhamID, "VP_ThienThach", times))
            {
                return TooFewOf("Thiên thạch");
            }
            HTTPLuyenKhiResponse response = new HTTPLuyenKhiResponse();
            for (int i = 0; i < times; i++)
            {
                response.TiemLucAdd += random.Next(1, 11);
            }
            amKhi.DanDuocTiemLuc += response.TiemLucAdd;
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.AmKhiID = amKhi.ID;
            response.UpdateUserInfo = account.Data;
            return JsonMapper.ToJson(response);
        }
        #endregion

        #region Long châu
        private string EquipLongChau(Account account, string json)
        {
            HTTPEquipLongChauRequest request = JsonMapper.ToObject<HTTPEquipLongChauRequest>(json);
            return Wear(account, request.NhanVatID, account.Data.LongChau, request.LongChauID, "LongChauID", "Long châu");
        }

        // The Thiên long formation's five pearl slots (SlotIndex 0..4); a pearl sits in one slot only.
        private string EquipLongChauTLT(Account account, string json)
        {
            HTTPEquipLongChauTLTRequest request = JsonMapper.ToObject<HTTPEquipLongChauTLTRequest>(json);
            if (!account.Data.LongChau.Exists(l => l.ID == request.LongChauID) || request.SlotIndex < 0 || request.SlotIndex > 4)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Long châu không tồn tại.");
            }
            for (int i = 1; i <= 5; i++)
            {
                if ((int)PropOf(account.Data.DoiHinh, "LCLongTran" + i) == request.LongChauID)
                {
                    SetPropOf(account.Data.DoiHinh, "LCLongTran" + i, 0);
                }
            }
            SetPropOf(account.Data.DoiHinh, "LCLongTran" + (request.SlotIndex + 1), request.LongChauID);
            return UserData(account);
        }

        // Basic training takes five dragon essences a try (fifty for ten) and a gold a try for the better kind; advanced takes fifty, and ten gold for the better kind.
        private string StartBoiDuongLongChau(Account account, string json)
        {
            HTTPStartBoiDuongLCRequest request = JsonMapper.ToObject<HTTPStartBoiDuongLCRequest>(json);
            if (!account.Data.LongChau.Exists(l => l.ID == request.LongChauID))
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Long châu không tồn tại.");
            }
            bool coBan = request.ChiSo == EChiSoBoiDuong.EChiSoCoBan;
            int times = coBan && request.IsX10 ? 10 : 1;
            bool caoCap = request.Loai == ELoaiBoiDuong.EBoiDuongCaoCap;
            int vang = caoCap ? (coBan ? times : 10) : 0;
            if (account.Data.Account.Vang < vang)
            {
                return TooFewOf("vàng");
            }
            if (!TakeItem(account, request.LongNguyenID, "VP_LongNguyen", coBan ? 5 * times : 50))
            {
                return TooFewOf("long nguyên");
            }
            account.Data.Account.Vang -= vang;

            HTTPStartBoiDuongLCResponse response = new HTTPStartBoiDuongLCResponse();
            response.LongChauID = request.LongChauID;
            response.ChiSo = request.ChiSo;
            response.GiaBoiLai = 2;
            RollLongChau(response, times, caoCap);
            longChauRolls[account.User + "/" + request.LongChauID] = (response, times, caoCap);
            HTTPGetUserInfoResponse.longchau longChau = account.Data.LongChau.Find(l => l.ID == request.LongChauID);
            keepRolls[account.User + "/LC" + longChau.ID] = () => KeepBoTro(longChau, response.LoaiTru, response.DiemTru, response.LoaiCong, response.DiemCong);
            response.UpdateInfo = account.Data;
            return JsonMapper.ToJson(response);
        }

        private void RollLongChau(HTTPStartBoiDuongLCResponse response, int times, bool caoCap)
        {
            RollBoiDuong(times, caoCap, response.ChiSo == EChiSoBoiDuong.EChiSoCoBan ? ChiSoCoBanGroup : ChiSoNangCaoGroup, (tru, diemTru, cong, diemCong) =>
            {
                response.LoaiTru = tru;
                response.DiemTru = diemTru;
                response.LoaiCong = cong;
                response.DiemCong = diemCong;
            });
            response.ErrorCode = HTTP_ERROR_CODE.OK;
        }

        // Rolls the waiting result again, in the group asked for, with its count and kind, for its
        // re-roll price in gold.
        private string DoiBoiDuongLongChau(Account account, string json)
        {
            HTTPDoiBoiDuongLCRequest request = JsonMapper.ToObject<HTTPDoiBoiDuongLCRequest>(json);
            (HTTPStartBoiDuongLCResponse Roll, int Times, bool CaoCap) last;
            if (!longChauRolls.TryGetValue(account.User + "/" + request.LongChauID, out last))
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Chưa bồi dưỡng long châu này.");
            }
            HTTPStartBoiDuongLCResponse roll = last.Roll;
            if (account.Data.Account.Vang < roll.GiaBoiLai)
            {
                return TooFewOf("vàng");
            }
            account.Data.Account.Vang -= roll.GiaBoiLai;
            roll.ChiSo = request.ChiSo;
            RollLongChau(roll, last.Times, last.CaoCap);
            roll.UpdateInfo = account.Data;
            return JsonMapper.ToJson(roll);
        }

        private string EndBoiDuongLongChau(Account account, string json)
        {
            HTTPEndBoiDuongLCRequest request = JsonMapper.ToObject<HTTPEndBoiDuongLCRequest>(json);
            return KeepRoll(account, "/LC" + request.LongChauID, "long châu");
        }

        // Up a grade: below the fourth, two pearls of the same grade are used; at the fourth, the configured gear.
        private string LuyenChau(Account account, string json)
        {
            HTTPLuyenChauRequest request = JsonMapper.ToObject<HTTPLuyenChauRequest>(json);
            HTTPGetUserInfoResponse.longchau longChau = account.Data.LongChau.Find(l => l.ID == request.LongChauID);
            string refusal = GradeRefusal(longChau?.Hang, "Long châu");
            if (refusal != null)
            {
                return refusal;
            }
            List<HTTPGetUserInfoResponse.longchau> longChauNL = account.Data.LongChau.FindAll(l => request.NguyenLieuID.Contains(l.ID) && l.ID != longChau.ID && l.Hang == longChau.Hang && l.EquipNhanVatID <= 0);
            List<HTTPGetUserInfoResponse.trangbi> trangBiNL = account.Data.TrangBi.FindAll(t => request.NguyenLieuID.Contains(t.ID) && t.EquipNhanVatID <= 0);
            if (longChau.Hang < 4 ? request.NguyenLieuID.Count != 2 || longChauNL.Count != 2 : request.NguyenLieuID.Count != 6 || trangBiNL.Count != 6)
            {
                return TooFewOf("nguyên liệu luyện châu");
            }
            account.Data.LongChau.RemoveAll(l => longChauNL.Contains(l));
            account.Data.TrangBi.RemoveAll(t => longChau.Hang == 4 && trangBiNL.Contains(t));
            longChau.Hang++;
            return UserData(account);
        }

        // One dragon qi adds a point (two for the better kind) to what is left of the charge, up to the grade's most.
        private string NapKhiLongChau(Account account, string json)
        {
            HTTPNapKhiLongChauRequest request = JsonMapper.ToObject<HTTPNapKhiLongChauRequest>(json);
            HTTPGetUserInfoResponse.longchau longChau = account.Data.LongChau.Find(l => l.ID == request.LongChauID);
            if (longChau == null)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Long châu không tồn tại.");
            }
            if (!TakeItem(account, request.VatPhamID, "VP_LongKhi", 1))
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Chưởng môn đã hết Long khí");
            }
            DateTime now = DateTime.Now;
            double left = Math.Max(0, (longChau.ThoiGianAn.AddMinutes(longChau.LongKhiAn * 30) - now).TotalMinutes / 30);
            double add = request.LoaiNap == ELoaiBoiDuong.EBoiDuongCaoCap ? 2 : 1;
            longChau.LongKhiAn = (float)Math.Min(left + add, Config.LongChauGetMaxDiemLongKhi(longChau.Hang));
            longChau.ThoiGianAn = now;

            HTTPNapKhiLongChauResponse response = new HTTPNapKhiLongChauResponse();
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.LongChauID = longChau.ID;
            account.Data.GiaTriThoiGian.TimeServer = now;
            response.UserInfo = account.Data;
            return JsonMapper.ToJson(response);
        }
        #endregion

        // The hero wears the item (a hidden weapon or pearl) in its slot; it leaves whoever wore it, the slot's old one goes back to the bag.
        private string Wear<T>(Account account, int nhanVatId, List<T> items, int itemId, string slot, string what)
        {
            HTTPGetUserInfoResponse.nhanvat nhanVat = account.Data.NhanVat.Find(n => n.Id == nhanVatId);
            T item = items.Find(i => (int)PropOf(i, "ID") == itemId);
            if (nhanVat == null || item == null)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, what + " hoặc đệ tử không tồn tại.");
            }
            foreach (HTTPGetUserInfoResponse.nhanvat n in account.Data.NhanVat)
            {
                if ((int)PropOf(n, slot) == itemId)
                {
                    SetPropOf(n, slot, 0);
                }
            }
            T old = items.Find(i => (int)PropOf(i, "ID") == (int)PropOf(nhanVat, slot));
            if (old != null)
            {
                SetPropOf(old, "EquipNhanVatID", 0);
            }
            SetPropOf(nhanVat, slot, itemId);
            SetPropOf(item, "EquipNhanVatID", nhanVat.Id);
            return UserData(account);
        }

        private string KeepRoll(Account account, string item, string what)
        {
            Action keep;
            if (!keepRolls.TryGetValue(account.User + item, out keep))
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Chưa bồi dưỡng " + what + " này.");
            }
            keepRolls.Remove(account.User + item);
            keep();
            return UserData(account);
        }

        private static void KeepBoTro(object item, ChiSoCoBan loaiTru, int diemTru, ChiSoCoBan loaiCong, int diemCong)
        {
            AddBoTro(item, loaiTru, -diemTru);
            AddBoTro(item, loaiCong, diemCong);
        }

        // Why a hidden weapon or pearl of this grade cannot go up one, or null.
        private static string GradeRefusal(int? hang, string what)
        {
            if (hang == null || hang < 1)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, what + " không tồn tại.");
            }
            return hang >= 5 ? Error(HTTP_ERROR_CODE.INVALID_INFO, what + " đã luyện lên cấp tối đa") : null;
        }

        // A stat bonus of a hidden weapon or pearl by its stat: BoTro<Stat>.
        private static void AddBoTro(object item, ChiSoCoBan chiSo, int diem)
        {
            string name = "BoTro" + chiSo;
            if (item.GetType().GetProperty(name) != null)
            {
                SetPropOf(item, name, (int)PropOf(item, name) + diem);
            }
        }

        private static object PropOf(object item, string property)
        {
            return item.GetType().GetProperty(property).GetValue(item);
        }

        private static void SetPropOf(object item, string property, object value)
        {
            item.GetType().GetProperty(property).SetValue(item, value);
        }
    }
}
