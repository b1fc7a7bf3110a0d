/*
 * Part of the stand-in for the game's server: the hero calls (recruit draw, combining soul shards,
 * training, breakthrough, bond forging, power transfer, the golden upgrade and the pills used on a
 * hero). The draw pools and prices not in the config texts are in data/heroes.json; the heroes'
 * grades and the golden upgrade's materials are read from the config texts the client downloads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using LitJson;

namespace GameServer
{
    // data/heroes.json
    public class HeroesData
    {
        // The most heroes an account may hold.
        public int MaxNhanVat;
        // The recruit draw's pools, one for each kind (1 to 3): a hero, or its soul shards when TanHon > 0.
        public List<List<HTTPGetUserInfoResponse.honNV>> LayNhanVat = new List<List<HTTPGetUserInfoResponse.honNV>>();
        // Bond forging: the bond items a forge takes, the gold a change of bond takes, and the guide.
        public HTTPEpDuyenGetInfoResponse EpDuyen = new HTTPEpDuyenGetInfoResponse();
    }

    public partial class World
    {
        private HeroesData heroes;
        // A roll of training or bond forging, waiting for the player to keep it, by "aid/hero id".
        private Dictionary<string, HTTPStartBoiDuongNVResponse> boiDuongRolls = new Dictionary<string, HTTPStartBoiDuongNVResponse>();
        private Dictionary<string, NhanVatCfg.NhanVatDuyenPhanCfg> epDuyenRolls = new Dictionary<string, NhanVatCfg.NhanVatDuyenPhanCfg>();

        private HeroesData Heroes
        {
            get { return Load(ref heroes, "heroes.json"); }
        }

        private int Hang(string nhanVatCode)
        {
            NhanVatCfg cfg;
            return Heroes != null && Config.nhanVatCfgs.TryGetValue(nhanVatCode, out cfg) ? cfg.Hang : 4;
        }

        // Free draws: kind 1 every 10 minutes and 5 times a day, kind 2 every day, kind 3 every 3 days;
        // otherwise the draw costs the gold the client shows. Nothing here gives gold.
        private string LayNhanVat(Account account, string json)
        {
            HTTPLayNhanVatRequest request = JsonMapper.ToObject<HTTPLayNhanVatRequest>(json);
            if (request.Loai < 1 || request.Loai > Heroes.LayNhanVat.Count)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Loại thu thập đệ tử không tồn tại.");
            }
            HTTPGetUserInfoResponse.giatrithoigian time = account.Data.GiaTriThoiGian;
            DateTime now = DateTime.Now;
            if (request.Free)
            {
                bool ready;
                switch (request.Loai)
                {
                    case 1: ready = time.LayNhanVat1Num < 5 && now - time.LayNhanVat1Time >= new TimeSpan(0, 10, 0); break;
                    case 2: ready = now - time.LayNhanVat2Time >= new TimeSpan(24, 0, 0); break;
                    default: ready = now - time.LayNhanVat3Time >= new TimeSpan(72, 0, 0); break;
                }
                if (!ready)
                {
                    return Error(HTTP_ERROR_CODE.INVALID_INFO, "Chưa đến lúc được thu thập đệ tử miễn phí.");
                }
            }
            int price = request.Loai == 1 ? Config.otherCfg.LayNhanVat1_Gia : request.Loai == 2 ? Config.otherCfg.LayNhanVat2_Gia : Config.otherCfg.LayNhanVat3_Gia;
            if (!request.Free && account.Data.Account.Vang < price)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Không đủ vàng.");
            }
            if (account.Data.NhanVat.Count >= Heroes.MaxNhanVat)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Chưởng môn đã đủ " + Heroes.MaxNhanVat + " đệ tử, không còn chỗ cho đệ tử mới.");
            }

            if (request.Free)
            {
                switch (request.Loai)
                {
                    case 1: time.LayNhanVat1Time = now; time.LayNhanVat1Num++; break;
                    case 2: time.LayNhanVat2Time = now; break;
                    default: time.LayNhanVat3Time = now; break;
                }
            }
            else
            {
                account.Data.Account.Vang -= price;
            }
            List<HTTPGetUserInfoResponse.honNV> pool = Heroes.LayNhanVat[request.Loai - 1];
            int idx = random.Next(pool.Count);
            HTTPGetUserInfoResponse.honNV draw = pool[idx];

            HTTPLayNhanVatRespone response = new HTTPLayNhanVatRespone();
            if (draw.Quantity > 0)
            {
                AddTanHon(account, draw.Name, draw.Quantity);
                response.ErrorMsg = "H_" + draw.Name;
            }
            else
            {
                AddNhanVat(account, draw.Name);
                response.ErrorMsg = draw.Name;
            }
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.GetIdx = idx;
            time.TimeServer = now;
            response.UpdateUserInfo = account.Data;
            return JsonMapper.ToJson(response);
        }

        // The hero's shards, as many as its grade needs for a new hero, become the hero.
        private string GhepTanHon(Account account, string json)
        {
            HTTPGhepTanHonNhanVatRequest request = JsonMapper.ToObject<HTTPGhepTanHonNhanVatRequest>(json);
            HTTPGetUserInfoResponse.honNV hon = account.Data.HonNhanVat.Find(h => h.Id == request.TanHonID);
            if (hon == null)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Tàn hồn không tồn tại.");
            }
            int need = ConfigManager.GetTanHonNeed(Hang(hon.Name), 0);
            if (hon.Quantity < need)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Cần " + need + " tàn hồn để ghép đệ tử, chưởng môn mới có " + hon.Quantity + ".");
            }
            if (account.Data.NhanVat.Count >= Heroes.MaxNhanVat)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Chưởng môn đã đủ " + Heroes.MaxNhanVat + " đệ tử, không còn chỗ cho đệ tử mới.");
            }
            // A spent stack stays in the list at 0: the client keeps its list when an answer's is empty.
            hon.Quantity -= need;
            AddNhanVat(account, hon.Name);
            return UserInfo(account, hon.Name);
        }

        // Training rolls one stat up and another down for its pills (and gold for the golden kind);
        // the hero keeps the roll only at EndBoiDuongNhanVat.
        private string StartBoiDuongNhanVat(Account account, string json)
        {
            HTTPStartBoiDuongNVRequest request = JsonMapper.ToObject<HTTPStartBoiDuongNVRequest>(json);
            HTTPGetUserInfoResponse.nhanvat nv = account.Data.NhanVat.Find(n => n.Id == request.NhanVat);
            if (nv == null)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Đệ tử không tồn tại.");
            }
            int times = request.IsX10 ? 10 : 1;
            int pills = 5 * times;
            int vang = request.Loai == HTTPStartBoiDuongNVRequest.LoaiBoiDuong.BoiDuongCaoCap ? (request.IsX10 ? 5 : 1) : 0;
            HTTPGetUserInfoResponse.vatphamtieuthu dan = account.Data.VatPhamTieuThu.Find(v => v.ID == request.BoiDuongDanID && v.Name == "VP_BoiDuongDan");
            if (dan == null || dan.Quantity < pills)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Không đủ bồi dưỡng đan");
            }
            if (account.Data.Account.Vang < vang)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Không đủ vàng.");
            }
            dan.Quantity -= pills;
            account.Data.Account.Vang -= vang;

            ChiSoCoBan[] stats = { ChiSoCoBan.Cong, ChiSoCoBan.Mau, ChiSoCoBan.NoiLuc, ChiSoCoBan.Thu };
            HTTPStartBoiDuongNVResponse response = new HTTPStartBoiDuongNVResponse();
            response.NhanVat = nv.Id;
            response.LoaiCong = stats[random.Next(stats.Length)];
            response.LoaiTru = stats[random.Next(stats.Length)];
            response.DiemTru = Math.Min(random.Next(0, 2 * times + 1), Stat(nv, response.LoaiTru));
            if (response.LoaiTru == response.LoaiCong || response.DiemTru == 0)
            {
                response.LoaiTru = ChiSoCoBan.None;
                response.DiemTru = 0;
            }
            response.DiemCong = Math.Min(random.Next(1, 3 * times + 1) + vang, ConfigManager.GetTiemLucConLai(nv) + response.DiemTru);
            boiDuongRolls[account.Aid + "/" + nv.Id] = response;

            response.ErrorCode = HTTP_ERROR_CODE.OK;
            account.Data.GiaTriThoiGian.TimeServer = DateTime.Now;
            response.UpdateInfo = account.Data;
            return JsonMapper.ToJson(response);
        }

        private string EndBoiDuongNhanVat(Account account, string json)
        {
            HTTPEndBoiDuongNVRequest request = JsonMapper.ToObject<HTTPEndBoiDuongNVRequest>(json);
            string key = account.Aid + "/" + request.NhanVat;
            HTTPStartBoiDuongNVResponse roll;
            HTTPGetUserInfoResponse.nhanvat nv = account.Data.NhanVat.Find(n => n.Id == request.NhanVat);
            if (nv == null || !boiDuongRolls.TryGetValue(key, out roll))
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Đệ tử chưa bồi dưỡng.");
            }
            boiDuongRolls.Remove(key);
            AddStat(nv, roll.LoaiTru, -roll.DiemTru);
            AddStat(nv, roll.LoaiCong, roll.DiemCong);
            return UserInfo(account, string.Empty);
        }

        // Breakthrough: the hero's own shards, as many as its next tier needs, raise its tier.
        private string DungTanHonDotPha(Account account, string json)
        {
            HTTPDungTanHonDotPhaRequest request = JsonMapper.ToObject<HTTPDungTanHonDotPhaRequest>(json);
            HTTPGetUserInfoResponse.nhanvat nv = account.Data.NhanVat.Find(n => n.Id == request.NhanVatID);
            if (nv == null)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Đệ tử không tồn tại.");
            }
            HTTPGetUserInfoResponse.honNV hon = account.Data.HonNhanVat.Find(h => h.Id == request.TanHonID && h.Name == nv.Name);
            int need = ConfigManager.GetTanHonNeed(Hang(nv.Name), nv.ThemHonTiemLucLevel + 1);
            if (hon == null || hon.Quantity < need)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Không đủ tàn hồn để đột phá, cần " + need + ".");
            }
            hon.Quantity -= need;
            nv.ThemHonTiemLucLevel++;
            return UserInfo(account, string.Empty);
        }

        private string EpDuyenGetInfo(Account account, string json)
        {
            if (account.Data.Account.Level < 32)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Môn phái cấp 32 trở lên mới có thể sử dụng tính năng ép duyên");
            }
            HTTPEpDuyenGetInfoResponse response = Heroes.EpDuyen;
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            return JsonMapper.ToJson(response);
        }

        // Forging rolls a new strength for one of the hero's bonds for its bond items; the hero keeps
        // it only at EndEpDuyenNhanVat.
        private string StartEpDuyenNhanVat(Account account, string json)
        {
            HTTPEpDuyenRequest request = JsonMapper.ToObject<HTTPEpDuyenRequest>(json);
            HTTPGetUserInfoResponse.nhanvat nv = account.Data.NhanVat.Find(n => n.Id == request.NhanVatID);
            NhanVatCfg.NhanVatDuyenPhanCfg duyen = nv == null ? null : Duyen(nv, request.DuyenName);
            if (duyen == null)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Duyên không tồn tại.");
            }
            HTTPGetUserInfoResponse.vatphamtieuthu item = account.Data.VatPhamTieuThu.Find(v => v.ID == request.VPEpDuyenID && v.Name == "VP_EpDuyen");
            if (item == null || item.Quantity < Heroes.EpDuyen.GiaEpDuyen)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Chưởng môn không đủ vật phẩm ép duyên");
            }
            item.Quantity -= Heroes.EpDuyen.GiaEpDuyen;
            NhanVatCfg.NhanVatDuyenPhanCfg moi = new NhanVatCfg.NhanVatDuyenPhanCfg(duyen);
            moi.HeSo = random.Next(5, 21);
            epDuyenRolls[account.Aid + "/" + nv.Id] = moi;

            HTTPEpDuyenResponse response = new HTTPEpDuyenResponse();
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.DuyenPhanCfgMoi = moi;
            response.UpdateUserInfo = account.Data;
            return JsonMapper.ToJson(response);
        }

        private string EndEpDuyenNhanVat(Account account, string json)
        {
            HTTPChanNhanEpDuyenRequest request = JsonMapper.ToObject<HTTPChanNhanEpDuyenRequest>(json);
            string key = account.Aid + "/" + request.NhanVatID;
            NhanVatCfg.NhanVatDuyenPhanCfg moi;
            HTTPGetUserInfoResponse.nhanvat nv = account.Data.NhanVat.Find(n => n.Id == request.NhanVatID);
            if (nv == null || !epDuyenRolls.TryGetValue(key, out moi) || moi.TenHienThi != request.DuyenName)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Đệ tử chưa ép duyên.");
            }
            epDuyenRolls.Remove(key);
            nv.EpDuyen = JsonMapper.ToJson(new List<NhanVatCfg.NhanVatDuyenPhanCfg> { moi });
            nv.EpDuyenCount++;

            HTTPChanNhanEpDuyenResponse response = new HTTPChanNhanEpDuyenResponse();
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.DuyenPhanCfgMoi = moi;
            response.UpdateUserInfo = account.Data;
            return JsonMapper.ToJson(response);
        }

        // Changing the bond puts the forged one back to its default, for gold.
        private string DoiDuyenEp(Account account, string json)
        {
            HTTPDoiDuyenRequest request = JsonMapper.ToObject<HTTPDoiDuyenRequest>(json);
            HTTPGetUserInfoResponse.nhanvat nv = account.Data.NhanVat.Find(n => n.Id == request.NhanVatID);
            if (nv == null || nv.EpDuyen.Length <= 5)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Đệ tử chưa có duyên đã ép.");
            }
            if (account.Data.Account.Vang < Heroes.EpDuyen.GiaDoiDuyen)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Không đủ vàng.");
            }
            account.Data.Account.Vang -= Heroes.EpDuyen.GiaDoiDuyen;
            nv.EpDuyen = string.Empty;

            HTTPDoiDuyenResponse response = new HTTPDoiDuyenResponse();
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.UpdateUserInfo = account.Data;
            return JsonMapper.ToJson(response);
        }

        // Power transfer: the receiver gains the giver's experience (80% with the first elixir), the
        // player gets back the giver's trained points as training pills, and the giver is gone.
        private string TruyenNoiCongNhanVat(Account account, string json)
        {
            HTTPTRuyenExpNhanVatRequest request = JsonMapper.ToObject<HTTPTRuyenExpNhanVatRequest>(json);
            HTTPGetUserInfoResponse.nhanvat target = account.Data.NhanVat.Find(n => n.Id == request.Nv1_Id);
            HTTPGetUserInfoResponse.nhanvat giver = account.Data.NhanVat.Find(n => n.Id == request.Nv2_Id);
            if (target == null || giver == null || target == giver)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Đệ tử không tồn tại.");
            }
            int[] slots = Slots(account.Data.DoiHinh);
            if (Array.IndexOf(slots, giver.Id) >= 0)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Đệ tử đang ra trận không thể truyền công.");
            }
            HTTPGetUserInfoResponse.vatphamtieuthu elixir = account.Data.VatPhamTieuThu.Find(v => v.ID == request.Vp_Id && v.Name.StartsWith("VP_TruyenCong"));
            if (elixir == null || elixir.Quantity <= 0)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Không có linh dược");
            }
            elixir.Quantity--;
            long exp = TotalExp(giver);
            if (elixir.Name == "VP_TruyenCong1")
            {
                exp = (long)(exp * 0.8f);
            }
            SetTotalExp(target, TotalExp(target) + exp);
            int points = giver.Mau + giver.Cong + giver.Thu + giver.Noicong;
            if (points > 0)
            {
                Give(account, new HTTPDanhSachPhanThuongResponse.PhanThuong { Loai = HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.VAT_PHAM_TIEU_THU, Name = "VP_BoiDuongDan", Count = points });
            }
            foreach (HTTPGetUserInfoResponse.trangbi tb in account.Data.TrangBi)
            {
                if (tb.EquipNhanVatID == giver.Id) tb.EquipNhanVatID = 0;
            }
            foreach (HTTPGetUserInfoResponse.vocong vc in account.Data.VoCong)
            {
                if (vc.EquipNhanVatID == giver.Id) vc.EquipNhanVatID = 0;
            }
            account.Data.NhanVat.Remove(giver);
            return UserInfo(account, string.Empty);
        }

        // The golden upgrade takes the materials its grade lists in the config (the ids the player
        // picked, one for each) and raises the hero's golden grade.
        private string HoangKimNhanVat(Account account, string json)
        {
            HTTPHoangKimNhanVatRequest request = JsonMapper.ToObject<HTTPHoangKimNhanVatRequest>(json);
            HTTPGetUserInfoResponse.nhanvat nv = account.Data.NhanVat.Find(n => n.Id == request.NhanVatId);
            if (nv == null || Heroes == null || nv.CapHoangKimNhanVat >= Config.otherCfg.ListHoangKimNVCfg.Count)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Đệ tử không thể nâng cấp hoàng kim.");
            }
            List<HTTPDanhSachPhanThuongResponse.PhanThuong> need = Config.otherCfg.ListHoangKimNVCfg[nv.CapHoangKimNhanVat].ListVatPhamNeed;
            List<HTTPGetUserInfoResponse.trangbi> trangBi = new List<HTTPGetUserInfoResponse.trangbi>();
            List<HTTPGetUserInfoResponse.vocong> voCong = new List<HTTPGetUserInfoResponse.vocong>();
            for (int i = 0; i < need.Count; i++)
            {
                int id = i < request.ListVPId.Count ? request.ListVPId[i] : 0;
                HTTPDanhSachPhanThuongResponse.PhanThuong pt = need[i];
                HTTPGetUserInfoResponse.trangbi tb = account.Data.TrangBi.Find(t => t.ID == id && t.Name == pt.Name && t.Level >= pt.Level && t.EquipNhanVatID == 0);
                HTTPGetUserInfoResponse.vocong vc = account.Data.VoCong.Find(v => v.ID == id && v.Name == pt.Name && v.Level >= pt.Level && v.EquipNhanVatID == 0);
                if (pt.Loai == HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.TRANG_BI && tb != null)
                {
                    trangBi.Add(tb);
                }
                else if (pt.Loai == HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.VO_CONG && vc != null)
                {
                    voCong.Add(vc);
                }
                else
                {
                    return Error(HTTP_ERROR_CODE.INVALID_INFO, "Chưởng môn chưa có đủ vật phẩm để Hoàng kim đệ tử");
                }
            }
            account.Data.TrangBi.RemoveAll(trangBi.Contains);
            account.Data.VoCong.RemoveAll(voCong.Contains);
            nv.CapHoangKimNhanVat++;
            return UserInfo(account, string.Empty);
        }

        // The hero pill (VP_TienDan) raises a hero one level; other items are not served here.
        private string UseVatPhamOnNhanVat(Account account, HTTPUseVatPhamRequest request)
        {
            if (request.VatPhamName != "VP_TienDan")
            {
                return null;
            }
            HTTPGetUserInfoResponse.nhanvat nv = account.Data.NhanVat.Find(n => n.Id == request.NhanVatID);
            if (nv == null)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Chưởng môn chưa chọn đệ tử.");
            }
            HTTPGetUserInfoResponse.vatphamtieuthu pill = account.Data.VatPhamTieuThu.Find(v => v.Name == request.VatPhamName);
            if (pill == null || pill.Quantity <= 0)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Không đủ Tiên đan.");
            }
            pill.Quantity--;
            SetTotalExp(nv, TotalExp(nv) + ExpMax(nv.Name, nv.Level));

            HTTPUseVatPhamResponse response = new HTTPUseVatPhamResponse();
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.MoTa = "Đệ tử " + Config.nhanVatCfgs[nv.Name].TenHienThi + " lên cấp " + nv.Level;
            response.DSPT = new HTTPDanhSachPhanThuongResponse();
            response.DSPT.ErrorCode = HTTP_ERROR_CODE.OK;
            account.Data.GiaTriThoiGian.TimeServer = DateTime.Now;
            response.DSPT.UpdateUserInfo = account.Data;
            return JsonMapper.ToJson(response);
        }

        // The blood pill adds potential to the hero's blood: 5 a pill.
        private string UseBoHuyetDan(Account account, string json)
        {
            HTTPUseBoHuyetDanRequest request = JsonMapper.ToObject<HTTPUseBoHuyetDanRequest>(json);
            HTTPGetUserInfoResponse.nhanvat nv = account.Data.NhanVat.Find(n => n.Id == request.NhanVatID);
            if (nv == null)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Đệ tử không tồn tại.");
            }
            int count = request.Dung10Lan ? 10 : 1;
            HTTPGetUserInfoResponse.vatphamtieuthu pill = account.Data.VatPhamTieuThu.Find(v => v.ID == request.VatPhamID && v.Name == "VP_BoHuyetDan");
            if (pill == null || pill.Quantity < count)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Không đủ Bổ huyết đan.");
            }
            pill.Quantity -= count;
            nv.DanDuocTiemLuc += 5 * count;

            HTTPUseBoHuyetDanResponse response = new HTTPUseBoHuyetDanResponse();
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.TiemLucAdd = 5 * count;
            response.UpdateUserInfo = account.Data;
            return JsonMapper.ToJson(response);
        }

        // The whole account, as the answers of the hero calls carry it, with the message the client reads.
        private string UserInfo(Account account, string message)
        {
            account.Data.GiaTriThoiGian.TimeServer = DateTime.Now;
            account.Data.ErrorCode = HTTP_ERROR_CODE.OK;
            account.Data.ErrorMsg = message;
            string json = JsonMapper.ToJson(account.Data);
            account.Data.ErrorMsg = string.Empty;
            return json;
        }

        private void AddNhanVat(Account account, string code)
        {
            HTTPGetUserInfoResponse.nhanvat nv = new HTTPGetUserInfoResponse.nhanvat(Settings.NewNhanVat);
            foreach (HTTPGetUserInfoResponse.nhanvat other in account.Data.NhanVat)
            {
                nv.Id = Math.Max(nv.Id, other.Id);
            }
            nv.Id++;
            nv.Name = code;
            account.Data.NhanVat.Add(nv);
        }

        private void AddTanHon(Account account, string code, int count)
        {
            HTTPGetUserInfoResponse.honNV hon = account.Data.HonNhanVat.Find(h => h.Name == code);
            if (hon == null)
            {
                hon = new HTTPGetUserInfoResponse.honNV();
                foreach (HTTPGetUserInfoResponse.honNV other in account.Data.HonNhanVat)
                {
                    hon.Id = Math.Max(hon.Id, other.Id);
                }
                hon.Id++;
                hon.Name = code;
                account.Data.HonNhanVat.Add(hon);
            }
            hon.Quantity += count;
        }

        private NhanVatCfg.NhanVatDuyenPhanCfg Duyen(HTTPGetUserInfoResponse.nhanvat nv, string name)
        {
            NhanVatCfg cfg;
            return Heroes != null && Config.nhanVatCfgs.TryGetValue(nv.Name, out cfg) ? cfg.DuyenPhan.Find(d => d.TenHienThi == name) : null;
        }

        private static int Stat(HTTPGetUserInfoResponse.nhanvat nv, ChiSoCoBan stat)
        {
            switch (stat)
            {
                case ChiSoCoBan.Cong: return nv.Cong;
                case ChiSoCoBan.Mau: return nv.Mau;
                case ChiSoCoBan.NoiLuc: return nv.Noicong;
                case ChiSoCoBan.Thu: return nv.Thu;
            }
            return 0;
        }

        private static void AddStat(HTTPGetUserInfoResponse.nhanvat nv, ChiSoCoBan stat, int points)
        {
            switch (stat)
            {
                case ChiSoCoBan.Cong: nv.Cong += points; break;
                case ChiSoCoBan.Mau: nv.Mau += points; break;
                case ChiSoCoBan.NoiLuc: nv.Noicong += points; break;
                case ChiSoCoBan.Thu: nv.Thu += points; break;
            }
        }

        // A level's experience, from the config's table and the hero's factor, as the client counts it.
        private long ExpMax(string code, int level)
        {
            NhanVatCfg cfg;
            float heSo = Heroes != null && Config.nhanVatCfgs.TryGetValue(code, out cfg) ? cfg.HeSoExp : 1f;
            List<float> table = Config.otherCfg.NhanVatMaxExp;
            return (long)(table[Math.Min(level, table.Count) - 1] * heSo);
        }

        private long TotalExp(HTTPGetUserInfoResponse.nhanvat nv)
        {
            long exp = nv.Exp;
            for (int level = 1; level < nv.Level; level++)
            {
                exp += ExpMax(nv.Name, level);
            }
            return exp;
        }

        private void SetTotalExp(HTTPGetUserInfoResponse.nhanvat nv, long exp)
        {
            int level = 1;
            while (level < Config.otherCfg.NhanVatMaxExp.Count && exp >= ExpMax(nv.Name, level))
            {
                exp -= ExpMax(nv.Name, level);
                level++;
            }
            nv.Level = level;
            nv.Exp = exp;
            nv.ExpMax = ExpMax(nv.Name, level);
        }
    }
}
