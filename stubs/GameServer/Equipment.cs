/*
 * Part of the stand-in for the game's server: the equipment calls (TrangBiForm and the screens it
 * opens): enhance, refine, re-roll fashion stats, fuse, dismantle, sell and golden upgrade. Costs,
 * rates and needs come from the same config texts the client downloads, read here with the game's
 * own ConfigManager; the re-roll prices and what a dismantled piece gives are in data/equipment.json.
 */
using System;
using System.Collections.Generic;
using System.IO;
using LitJson;

namespace GameServer
{
    // data/equipment.json
    public class EquipmentData
    {
        // What GetEpPhamInfo answers, less the piece's ID.
        public HTTPEpPhamGetInfoResponse EpPham = new HTTPEpPhamGetInfoResponse();
        // What one dismantled piece gives, by the prefix of its code name.
        public Dictionary<string, List<HTTPDanhSachPhanThuongResponse.PhanThuong>> PhanRa = new Dictionary<string, List<HTTPDanhSachPhanThuongResponse.PhanThuong>>();
    }

    public partial class World
    {
        private EquipmentData equipmentData;
        // A re-roll waiting for EndEpPham: the packed stats, by account and piece.
        private Dictionary<string, int> epPhamRolls = new Dictionary<string, int>();

        // Read once, from the data folder.
        private void LoadEquipment()
        {
            if (equipmentData != null)
            {
                return;
            }
            equipmentData = JsonMapper.ToObject<EquipmentData>(File.ReadAllText(Path.Combine(DataDir, "equipment.json")));
        }

        private EquipmentData Equipment
        {
            get { LoadEquipment(); return equipmentData; }
        }

        private string UpgradeTrangBi(Account account, string json)
        {
            HTTPUpGradeTrangBiRequest request = JsonMapper.ToObject<HTTPUpGradeTrangBiRequest>(json);
            HTTPGetUserInfoResponse.trangbi tb = account.Data.TrangBi.Find(t => t.ID == request.TrangBiId);
            if (tb == null)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Trang bị không tồn tại.");
            }
            int cost = UpgradeCost(tb.Name, tb.Level);
            if (cost < 0)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Trang bị đã đạt cấp tối đa.");
            }
            if (tb.Level >= account.Data.Account.Level * 3)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Cấp độ môn phái không đủ.");
            }
            if (account.Data.Account.Bac < cost)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Không đủ bạc.");
            }
            account.Data.Account.Bac -= cost;
            tb.Level++;
            return GetUserInfo(account, new HTTPGetUserInfoRequest());
        }

        // The silver the next level costs, by the piece's rank (Other.txt's UpgradeTrangBiCost); -1 at the cap.
        private int UpgradeCost(string name, int level)
        {
            TrangBiCfg cfg;
            if (!Config.trangBiCfgs.TryGetValue(name, out cfg) || cfg.Hang > Config.otherCfg.UpgradeTrangBiCost.Count)
            {
                return -1;
            }
            List<int> costs = Config.otherCfg.UpgradeTrangBiCost[cfg.Hang - 1];
            return level < 1 || level > costs.Count ? -1 : costs[level - 1];
        }

        // The stones' points add to the piece's; each level's need passed raises its refinement level.
        private string TinhLuyenTrangBi(Account account, string json)
        {
            HTTPTinhLuyenTrangBiRequest request = JsonMapper.ToObject<HTTPTinhLuyenTrangBiRequest>(json);
            HTTPGetUserInfoResponse.trangbi tb = account.Data.TrangBi.Find(t => t.ID == request.TrangBiId);
            if (tb == null || !Config.trangBiCfgs.ContainsKey(tb.Name))
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Trang bị không tồn tại.");
            }
            int hang = Config.trangBiCfgs[tb.Name].Hang;
            if (ConfigManager.GetTinhLuyenChiSoNeed(tb.EnhanceLevel, hang) < 0)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Trang bị này không thể tinh luyện thêm.");
            }
            int diem = 0;
            foreach (HTTPTinhLuyenTrangBiRequest.TinhLuyenItem item in request.listTinhLuyenItem)
            {
                HTTPGetUserInfoResponse.vatphamtieuthu vp = account.Data.VatPhamTieuThu.Find(v => v.ID == item.ItemID);
                if (vp == null || !vp.Name.StartsWith("VP_TinhLuyen") || item.ItemCount <= 0 || vp.Quantity < item.ItemCount)
                {
                    return Error(HTTP_ERROR_CODE.INVALID_INFO, "Không đủ nguyên liệu tinh luyện.");
                }
                diem += ConfigManager.GetTinhLuyenChiSoFrom(vp.Name) * item.ItemCount;
            }
            foreach (HTTPTinhLuyenTrangBiRequest.TinhLuyenItem item in request.listTinhLuyenItem)
            {
                Take(account, account.Data.VatPhamTieuThu.Find(v => v.ID == item.ItemID), item.ItemCount);
            }
            tb.EnhanceChiSo += diem;
            int need = ConfigManager.GetTinhLuyenChiSoNeed(tb.EnhanceLevel, hang);
            while (need >= 0 && tb.EnhanceChiSo >= need)
            {
                tb.EnhanceChiSo -= need;
                tb.EnhanceLevel++;
                need = ConfigManager.GetTinhLuyenChiSoNeed(tb.EnhanceLevel, hang);
            }
            return GetUserInfo(account, new HTTPGetUserInfoRequest());
        }

        private string GetEpPhamInfo(Account account, string json)
        {
            HTTPEpPhamGetInfoRequest request = JsonMapper.ToObject<HTTPEpPhamGetInfoRequest>(json);
            if (FindThoiTrang(account, request.TrangBiID) == null)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Chỉ có thể ép phẩm thời trang.");
            }
            HTTPEpPhamGetInfoResponse response = Equipment.EpPham;
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.TrangBiID = request.TrangBiID;
            return JsonMapper.ToJson(response);
        }

        // Rolls both lines anew (a fixed line keeps its stat), for silver, or for gold at a higher
        // grade; the roll waits for EndEpPham.
        private string StartEpPham(Account account, string json)
        {
            HTTPEpPhamRequest request = JsonMapper.ToObject<HTTPEpPhamRequest>(json);
            HTTPGetUserInfoResponse.trangbi tb = FindThoiTrang(account, request.TrangBiID);
            if (tb == null)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Chỉ có thể ép phẩm thời trang.");
            }
            if (request.CoDinhDong1 && request.CoDinhDong2)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Không thể ép phẩm khi cố định cả 2 dòng.");
            }
            HTTPEpPhamGetInfoResponse gia = Equipment.EpPham;
            int vang = (request.CoDinhDong1 ? gia.GiaCoDinh : 0) + (request.CoDinhDong2 ? gia.GiaCoDinh : 0) + (request.EpCaoCap ? gia.GiaKNBEpCaoCap : 0);
            int bac = request.EpCaoCap ? 0 : gia.GiaBacEpThuong;
            if (account.Data.Account.Vang < vang)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Không đủ vàng.");
            }
            if (account.Data.Account.Bac < bac)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Chưởng môn không đủ bạc ép phẩm.");
            }
            account.Data.Account.Vang -= vang;
            account.Data.Account.Bac -= bac;

            TrangBi old = new TrangBi();
            old.SetChiSoThoiTrang(tb.ChiSoThoiTrang);
            HTTPEpPhamResponse response = new HTTPEpPhamResponse();
            response.ChiSoThoiTrang1 = request.CoDinhDong1 ? old.ChiSoThoiTrang1 : RollChiSoThoiTrang(request.EpCaoCap);
            response.ChiSoThoiTrang2 = request.CoDinhDong2 ? old.ChiSoThoiTrang2 : RollChiSoThoiTrang(request.EpCaoCap);
            epPhamRolls[account.User + "/" + tb.ID] = TrangBi.GenerateChiSoThoiTrang(response.ChiSoThoiTrang1, response.ChiSoThoiTrang2);
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.UpdateUserInfo = CurrentData(account);
            return JsonMapper.ToJson(response);
        }

        private TrangBi.ChiSoThoiTrang RollChiSoThoiTrang(bool caoCap)
        {
            ChiSoCoBan[] loai = { ChiSoCoBan.Cong, ChiSoCoBan.Mau, ChiSoCoBan.NoiLuc, ChiSoCoBan.Thu };
            return new TrangBi.ChiSoThoiTrang(caoCap ? random.Next(3, 6) : random.Next(1, 5), loai[random.Next(loai.Length)]);
        }

        // The player keeps the last roll.
        private string EndEpPham(Account account, string json)
        {
            HTTPChapNhanEpPhamRequest request = JsonMapper.ToObject<HTTPChapNhanEpPhamRequest>(json);
            HTTPGetUserInfoResponse.trangbi tb = FindThoiTrang(account, request.TrangBiID);
            int roll;
            if (tb == null || !epPhamRolls.TryGetValue(account.User + "/" + tb.ID, out roll))
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Chưa ép phẩm trang bị này.");
            }
            epPhamRolls.Remove(account.User + "/" + tb.ID);
            tb.ChiSoThoiTrang = roll;
            HTTPChapNhanEpPhamResponse response = new HTTPChapNhanEpPhamResponse();
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.TrangBiID = tb.ID;
            response.UpdateUserInfo = CurrentData(account);
            return JsonMapper.ToJson(response);
        }

        private static HTTPGetUserInfoResponse.trangbi FindThoiTrang(Account account, int id)
        {
            return account.Data.TrangBi.Find(t => t.ID == id && t.Name.StartsWith("TT_"));
        }

        // Raises special stat 1 or 2 by a level at the config's rate (assists raise it); the
        // materials are used whether it succeeds or not. ErrorMsg "true" tells success.
        private string DungLuyenTrangBi(Account account, string json)
        {
            HTTPDungLuyenRequest request = JsonMapper.ToObject<HTTPDungLuyenRequest>(json);
            HTTPGetUserInfoResponse.trangbi tb = account.Data.TrangBi.Find(t => t.ID == request.TrangBiId);
            if (tb == null || tb.Name.StartsWith("TT_") || !Config.trangBiCfgs.ContainsKey(tb.Name))
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Trang bị không thể dung luyện.");
            }
            if (account.Data.Account.Level < 30)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Môn phái cấp 30 trở lên mới có thể dung luyện trang bị");
            }
            int level = request.LoaiThuocTinh == 1 ? tb.DungLuyen1Level : tb.DungLuyen2Level;
            if (level >= 20)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Thuộc tính đã đạt cấp tối đa.");
            }
            bool giapCap = Config.trangBiCfgs[tb.Name].Hang == 1;
            int need = Config.GetNguyenLieuDungLuyenByLevel(level + 1, giapCap);
            HTTPGetUserInfoResponse.vatphamtieuthu nguyenLieu = account.Data.VatPhamTieuThu.Find(v => v.ID == request.NguyenLieuId);
            if (nguyenLieu == null || nguyenLieu.Name != NguyenLieuDungLuyen(tb.Name, request.LoaiThuocTinh) || nguyenLieu.Quantity < need)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Không đủ nguyên liệu dung luyện.");
            }
            HTTPGetUserInfoResponse.vatphamtieuthu hoTro = account.Data.VatPhamTieuThu.Find(v => v.ID == request.HoaDiemId);
            if (request.HoaDiemCount > 0 && (hoTro == null || hoTro.Name != "VP_DungLuyenHoTro" || hoTro.Quantity < request.HoaDiemCount))
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Không đủ vật phẩm hỗ trợ dung luyện.");
            }
            int rate = Config.GetXacSuatDungLuyenByLevelHaveHoTro(level + 1, Math.Max(request.HoaDiemCount, 0), giapCap);
            Take(account, nguyenLieu, need);
            if (request.HoaDiemCount > 0)
            {
                Take(account, hoTro, request.HoaDiemCount);
            }
            bool thanhCong = random.Next(1000) < rate;
            if (thanhCong && request.LoaiThuocTinh == 1)
            {
                tb.DungLuyen1Level++;
            }
            else if (thanhCong)
            {
                tb.DungLuyen2Level++;
            }
            return WithMessage(GetUserInfo(account, new HTTPGetUserInfoRequest()), thanhCong ? "true" : "false");
        }

        // The material DungLuyenTrangBiForm offers for the piece's kind and stat.
        private static string NguyenLieuDungLuyen(string name, int loaiThuocTinh)
        {
            if (name.StartsWith("VK_")) return loaiThuocTinh == 1 ? "VP_DungLuyenHapHuyet" : "VP_DungLuyenPhaChan";
            if (name.StartsWith("AG_")) return loaiThuocTinh == 1 ? "VP_DungLuyenCangKhi" : "VP_DungLuyenPhanChan";
            return loaiThuocTinh == 1 ? "VP_DungLuyenKhiHuyet" : "VP_DungLuyenHoThe";
        }

        // The pieces leave the bag and their materials (data/equipment.json) arrive.
        private string PhanRaTrangBi(Account account, string json)
        {
            HTTPSellTrangBiRequest request = JsonMapper.ToObject<HTTPSellTrangBiRequest>(json);
            string refusal = RefuseToPart(account, request.trangBiList);
            if (refusal != null)
            {
                return refusal;
            }
            HTTPDanhSachPhanThuongResponse response = new HTTPDanhSachPhanThuongResponse();
            foreach (int id in request.trangBiList)
            {
                HTTPGetUserInfoResponse.trangbi tb = account.Data.TrangBi.Find(t => t.ID == id);
                account.Data.TrangBi.Remove(tb);
                List<HTTPDanhSachPhanThuongResponse.PhanThuong> rewards;
                if (!Equipment.PhanRa.TryGetValue(tb.Name.Substring(0, 3), out rewards))
                {
                    continue;
                }
                foreach (HTTPDanhSachPhanThuongResponse.PhanThuong reward in rewards)
                {
                    Give(account, reward);
                    HTTPDanhSachPhanThuongResponse.PhanThuong shown = response.PhanThuongList.Find(p => p.Name == reward.Name);
                    if (shown == null)
                    {
                        shown = new HTTPDanhSachPhanThuongResponse.PhanThuong();
                        shown.Loai = reward.Loai;
                        shown.Name = reward.Name;
                        shown.Level = reward.Level;
                        shown.Count = 0;
                        response.PhanThuongList.Add(shown);
                    }
                    shown.Count += reward.Count;
                }
            }
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.UpdateUserInfo = CurrentData(account);
            return JsonMapper.ToJson(response);
        }

        // The pieces leave the bag for the silver BanTrangBiForm showed; ErrorMsg carries the sum.
        private string SellTrangBi(Account account, string json)
        {
            HTTPSellTrangBiRequest request = JsonMapper.ToObject<HTTPSellTrangBiRequest>(json);
            string refusal = RefuseToPart(account, request.trangBiList);
            if (refusal != null)
            {
                return refusal;
            }
            int bac = 0;
            foreach (int id in request.trangBiList)
            {
                HTTPGetUserInfoResponse.trangbi tb = account.Data.TrangBi.Find(t => t.ID == id);
                bac += BacBan(tb.Name, tb.Level);
                account.Data.TrangBi.Remove(tb);
            }
            account.Data.Account.Bac += bac;
            return WithMessage(GetUserInfo(account, new HTTPGetUserInfoRequest()), bac.ToString());
        }

        // A piece given up must be the account's own and worn by no hero.
        private string RefuseToPart(Account account, List<int> ids)
        {
            if (ids.Count == 0)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Chưa chọn trang bị nào.");
            }
            foreach (int id in ids)
            {
                HTTPGetUserInfoResponse.trangbi tb = account.Data.TrangBi.Find(t => t.ID == id);
                if (tb == null)
                {
                    return Error(HTTP_ERROR_CODE.INVALID_INFO, "Trang bị không tồn tại.");
                }
                if (tb.EquipNhanVatID > 0)
                {
                    return Error(HTTP_ERROR_CODE.INVALID_INFO, "Không thể bỏ trang bị đang được sử dụng.");
                }
            }
            return null;
        }

        // The price ConfigManager.GetBacBanTrangBi gives the client: a sum by rank, plus the last
        // level's enhance cost above level 2.
        private int BacBan(string name, int level)
        {
            TrangBiCfg cfg;
            if (!Config.trangBiCfgs.TryGetValue(name, out cfg))
            {
                return 0;
            }
            int bac = cfg.Hang == 4 ? 8000 : cfg.Hang == 3 ? 40000 : cfg.Hang == 2 ? 200000 : 0;
            return bac + (level > 2 ? UpgradeCost(name, level - 1) : 0);
        }

        // A piece (or a hero's skill) turns golden for the VP_HoangKim the config asks.
        private string HoangKimTrangBi(Account account, string json)
        {
            HTTPHoangKimTrangBiRequest request = JsonMapper.ToObject<HTTPHoangKimTrangBiRequest>(json);
            string name;
            Action golden;
            if (request.ModeUpgrade == EUpgradeHoangKim.EUHK_TRANG_BI)
            {
                HTTPGetUserInfoResponse.trangbi tb = account.Data.TrangBi.Find(t => t.ID == request.VatPhamId);
                if (tb == null || tb.Name.StartsWith("TT_") || tb.CapHoangKim > 0)
                {
                    return Error(HTTP_ERROR_CODE.INVALID_INFO, "Trang bị không thể nâng cấp hoàng kim.");
                }
                name = tb.Name;
                golden = () => tb.CapHoangKim = 1;
            }
            else
            {
                HTTPGetUserInfoResponse.vocong vc = account.Data.VoCong.Find(v => v.ID == request.VatPhamId);
                if (vc == null || vc.CapHoangKim > 0)
                {
                    return Error(HTTP_ERROR_CODE.INVALID_INFO, "Võ công không thể nâng cấp hoàng kim.");
                }
                name = vc.Name;
                golden = () => vc.CapHoangKim = 1;
            }
            int need = Config.GetHoangKimNeed(name);
            HTTPGetUserInfoResponse.vatphamtieuthu vp = account.Data.VatPhamTieuThu.Find(v => v.Name == "VP_HoangKim");
            if (vp == null || vp.Quantity < need)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Không đủ nguyên liệu hoàng kim (cần " + need + ").");
            }
            Take(account, vp, need);
            golden();
            return GetUserInfo(account, new HTTPGetUserInfoRequest());
        }

        private static void Take(Account account, HTTPGetUserInfoResponse.vatphamtieuthu vp, int count)
        {
            vp.Quantity -= count;
            if (vp.Quantity <= 0)
            {
                account.Data.VatPhamTieuThu.Remove(vp);
            }
        }

        // A user-data answer whose ErrorMsg the client reads on success.
        private static string WithMessage(string userInfo, string message)
        {
            HTTPGetUserInfoResponse response = JsonMapper.ToObject<HTTPGetUserInfoResponse>(userInfo);
            response.ErrorMsg = message;
            return JsonMapper.ToJson(response);
        }
    }
}
