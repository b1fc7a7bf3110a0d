/*
 * Part of the stand-in for the game's server: the island lord and pirates event (Đại hải trình).
 * Each account has a ship's durability (độ bền) that comes back with time, faster for an island's
 * lord and the lord's guild; landing on an island, mining it and robbing a ship each cost some.
 * An island nobody holds goes to the first to land on it, and its lord may rename it and set its
 * notice. Mining gives the island's yield; robbing a passing ship is fought by the one fight
 * between the two line-ups, and a win takes half of the ship's cargo and counts in the pirate
 * ranking. The islands, the ships other players sail with their cargo, the seeded wins and the
 * ranking's rewards are in data/chuadao.json.
 */
using System;
using System.Collections.Generic;
using LitJson;

namespace GameServer
{
    // data/chuadao.json
    public class ChuaDaoData
    {
        // The event's rules, as the page's rules button shows them.
        public string QuyTac;
        // Durability: the most a ship holds, what landing, mining and robbing cost, how much comes
        // back every PhutHoi minutes (twice as often for the lord and the lord's guild), and how much
        // one repair item (VP_HoiDoBen) restores.
        public int DoBenMax;
        public int DoBenLenDao;
        public int DoBenKhaiThac;
        public int DoBenCuopTau;
        public int PhutHoi;
        public int DoBenMoiLanHoi;
        public int DoBenMoiVatPham;
        // After a mining, the minutes before the next free one; within them a mining costs this gold.
        public int PhutKhaiThac;
        public int KNBKhaiThacNhanh;
        public List<DaoChuaDao> Dao = new List<DaoChuaDao>();
        public List<TauHang> Tau = new List<TauHang>();
        // Won robberies, by account.
        public Dictionary<string, int> SoTranThang = new Dictionary<string, int>();
        // The rewards of the ranking's places 1, 2, 3...
        public List<List<HTTPDanhSachPhanThuongResponse.PhanThuong>> PhanThuongTop = new List<List<HTTPDanhSachPhanThuongResponse.PhanThuong>>();
    }

    // An island: its lord (an account's user name, empty when nobody holds it), notice and yield.
    public class DaoChuaDao
    {
        public int Id;
        public string Name;
        public string DaoChu;
        public string QuyTac;
        public List<HTTPDanhSachPhanThuongResponse.PhanThuong> KhaiThac = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
    }

    // A ship at sea: its owner and the cargo it still carries.
    public class TauHang
    {
        public string Chu;
        public List<HTTPDanhSachPhanThuongResponse.PhanThuong> Hang = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
    }

    // An account's voyage: durability, when it last came back, the island it is on (0: none) and
    // when its next free mining is.
    public class HaiTrinh
    {
        public int DoBen;
        public DateTime LastHoi;
        public int DaoId;
        public DateTime KhaiThacFree;
    }

    public partial class World
    {
        private ChuaDaoData chuaDao;
        private Dictionary<int, HaiTrinh> haiTrinh = new Dictionary<int, HaiTrinh>();

        private ChuaDaoData ChuaDao
        {
            get { return Load(ref chuaDao, "chuadao.json"); }
        }

        private static int ServerOf(Account account)
        {
            return account.Servers.Count > 0 ? account.Servers[0] : 1;
        }

        // The account's voyage, with the durability that came back since it was last asked for.
        private HaiTrinh HaiTrinhOf(Account account)
        {
            HaiTrinh mine;
            if (!haiTrinh.TryGetValue(account.Aid, out mine))
            {
                mine = new HaiTrinh { DoBen = ChuaDao.DoBenMax, LastHoi = DateTime.Now };
                haiTrinh[account.Aid] = mine;
            }
            TimeSpan period = HoiPeriod(account, mine);
            while (mine.DoBen < ChuaDao.DoBenMax && mine.LastHoi + period <= DateTime.Now)
            {
                mine.DoBen = Math.Min(ChuaDao.DoBenMax, mine.DoBen + ChuaDao.DoBenMoiLanHoi);
                mine.LastHoi += period;
            }
            if (mine.DoBen >= ChuaDao.DoBenMax)
            {
                mine.LastHoi = DateTime.Now;
            }
            return mine;
        }

        // Half the time on an island the account's guild (or the account) holds.
        private TimeSpan HoiPeriod(Account account, HaiTrinh mine)
        {
            TimeSpan period = TimeSpan.FromMinutes(ChuaDao.PhutHoi);
            DaoChuaDao dao = ChuaDao.Dao.Find(d => d.Id == mine.DaoId);
            Account chu = dao != null ? FindAccount(dao.DaoChu) : null;
            HTTPGetUserInfoResponse.lienminh lienMinh = GuildDataOf(account);
            if (chu != null && (chu == account || lienMinh.Status != 0 && lienMinh.LienMinhID == GuildDataOf(chu).LienMinhID))
            {
                period = TimeSpan.FromTicks(period.Ticks / 2);
            }
            return period;
        }

        // An island as the page shows it: its lord's server, guild, id and name.
        private HTTPGetDaiHaiTrinhInfoResponse.DaoBanTau DaoBanTauOf(DaoChuaDao dao)
        {
            HTTPGetDaiHaiTrinhInfoResponse.DaoBanTau info = new HTTPGetDaiHaiTrinhInfoResponse.DaoBanTau();
            info.Id = dao.Id;
            info.Name = dao.Name;
            info.QuyTac = dao.QuyTac;
            Account chu = FindAccount(dao.DaoChu);
            if (chu != null)
            {
                info.Server = ServerOf(chu);
                info.LienMinhId = GuildDataOf(chu).Status != 0 ? GuildDataOf(chu).LienMinhID : 0;
                info.DaoChuID = chu.Aid;
                info.DaoChuName = chu.Data.Account.DisplayName;
            }
            return info;
        }

        // The account's voyage in the fields every answer of the event shares.
        private HTTPKhaiThacResponse GoiTin(Account account)
        {
            HaiTrinh mine = HaiTrinhOf(account);
            HTTPKhaiThacResponse goi = new HTTPKhaiThacResponse();
            goi.ErrorCode = HTTP_ERROR_CODE.OK;
            goi.Server = ServerOf(account);
            goi.DoBen = mine.DoBen;
            goi.DoBenMax = ChuaDao.DoBenMax;
            goi.ThoiGianHoi = mine.LastHoi + HoiPeriod(account, mine);
            goi.DaoId = mine.DaoId;
            goi.ThoiGianKhaiThacFree = mine.KhaiThacFree;
            goi.KNBKhaiThacNhanh = ChuaDao.KNBKhaiThacNhanh;
            goi.DoBenKhaiThac = ChuaDao.DoBenKhaiThac;
            goi.DoBenCuopTau = ChuaDao.DoBenCuopTau;
            goi.DoBenLenDao = ChuaDao.DoBenLenDao;
            goi.QuyTac = ChuaDao.QuyTac;
            DaoChuaDao dao = ChuaDao.Dao.Find(d => d.Id == mine.DaoId);
            if (dao != null)
            {
                goi.Dao = DaoBanTauOf(dao);
            }
            return goi;
        }

        // The same-named fields of one answer class in another.
        private static T CopyOf<T>(object from) where T : new()
        {
            T to = new T();
            foreach (System.Reflection.PropertyInfo p in typeof(T).GetProperties())
            {
                System.Reflection.PropertyInfo q = from.GetType().GetProperty(p.Name);
                if (p.CanWrite && q != null && q.PropertyType == p.PropertyType)
                {
                    p.SetValue(to, q.GetValue(from));
                }
            }
            return to;
        }

        private HTTPGetDaiHaiTrinhInfoResponse DaiHaiTrinhInfo(Account account)
        {
            HTTPGetDaiHaiTrinhInfoResponse info = CopyOf<HTTPGetDaiHaiTrinhInfoResponse>(GoiTin(account));
            info.DsDao = ChuaDao.Dao.ConvertAll(DaoBanTauOf);
            return info;
        }

        private string GetDaiHaiTrinhInfo(Account account, string json)
        {
            return JsonMapper.ToJson(DaiHaiTrinhInfo(account));
        }

        private string LenDao(Account account, string json)
        {
            HTTPLenDaoRequest request = JsonMapper.ToObject<HTTPLenDaoRequest>(json);
            HaiTrinh mine = HaiTrinhOf(account);
            DaoChuaDao dao = ChuaDao.Dao.Find(d => d.Id == request.DaoID);
            if (dao == null)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Đảo không tồn tại.");
            }
            if (mine.DaoId != 0)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Chưởng môn đang ở trên đảo khác, hãy rời đảo trước.");
            }
            if (mine.DoBen < ChuaDao.DoBenLenDao)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Chưởng môn không đủ độ bền lên đảo.");
            }
            mine.DoBen -= ChuaDao.DoBenLenDao;
            mine.DaoId = dao.Id;
            if (FindAccount(dao.DaoChu) == null)
            {
                dao.DaoChu = account.User;
            }
            return JsonMapper.ToJson(CopyOf<HTTPLenDaoResponse>(GoiTin(account)));
        }

        // Mining the island the account is on: its yield, for durability; within the wait, for gold.
        private string KhaiThac(Account account, string json)
        {
            HTTPKhaiThacRequest request = JsonMapper.ToObject<HTTPKhaiThacRequest>(json);
            HaiTrinh mine = HaiTrinhOf(account);
            DaoChuaDao dao = ChuaDao.Dao.Find(d => d.Id == mine.DaoId);
            if (dao == null)
            {
                return Error(HTTP_ERROR_CODE.INVALID_DAOBANTAU, "Chưởng môn không ở trên đảo này, không thể khai thác.");
            }
            if (mine.DoBen < ChuaDao.DoBenKhaiThac)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Chưởng môn không đủ độ bền để khai thác.");
            }
            if (mine.KhaiThacFree > DateTime.Now)
            {
                if (request.EnumKT != EnumKieuKhacThacBanTau.EKKT_Nhanh)
                {
                    return Error(HTTP_ERROR_CODE.INVALID_INFO, "Chưa hết thời gian chờ khai thác.");
                }
                if (account.Data.Account.Vang < ChuaDao.KNBKhaiThacNhanh)
                {
                    return Error(HTTP_ERROR_CODE.INVALID_INFO, "Chưởng môn không đủ KNB khai thác nhanh.");
                }
                account.Data.Account.Vang -= ChuaDao.KNBKhaiThacNhanh;
            }
            mine.DoBen -= ChuaDao.DoBenKhaiThac;
            mine.KhaiThacFree = DateTime.Now.AddMinutes(ChuaDao.PhutKhaiThac);

            HTTPKhaiThacResponse response = GoiTin(account);
            response.DSPT.ErrorCode = HTTP_ERROR_CODE.OK;
            response.DSPT.PhanThuongList = GiveAll(account, dao.KhaiThac, 1);
            response.DSPT.UpdateUserInfo = CurrentData(account);
            return JsonMapper.ToJson(response);
        }

        private string RoiDao(Account account, string json)
        {
            HaiTrinh mine = HaiTrinhOf(account);
            if (mine.DaoId == 0)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Chưởng môn không ở trên đảo nào.");
            }
            mine.DaoId = 0;
            return JsonMapper.ToJson(DaiHaiTrinhInfo(account));
        }

        // The lord renames the island (Name) or sets its notice (QuyTac); an empty field keeps its value.
        private string SetDaoName(Account account, string json)
        {
            HTTPSetDaoNameRequest request = JsonMapper.ToObject<HTTPSetDaoNameRequest>(json);
            DaoChuaDao dao = ChuaDao.Dao.Find(d => d.Id == request.DaoId);
            if (dao == null || dao.DaoChu != account.User)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Chỉ đảo chủ mới được đổi tên và thông báo của đảo.");
            }
            if (!string.IsNullOrEmpty(request.Name))
            {
                dao.Name = request.Name;
            }
            if (!string.IsNullOrEmpty(request.QuyTac))
            {
                dao.QuyTac = request.QuyTac;
            }
            HTTPSetDaoNameResponse response = CopyOf<HTTPSetDaoNameResponse>(DaoBanTauOf(dao));
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            return JsonMapper.ToJson(response);
        }

        // The ships passing the account's island: every other player's that still carries cargo.
        private string HaiTac(Account account, string json)
        {
            HaiTrinh mine = HaiTrinhOf(account);
            if (mine.DaoId == 0)
            {
                return Error(HTTP_ERROR_CODE.INVALID_DAOBANTAU, "Chưởng môn không ở trên đảo nào.");
            }
            HTTPHaiTacResponse response = new HTTPHaiTacResponse();
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.GoiTin = GoiTin(account);
            foreach (TauHang tau in ChuaDao.Tau)
            {
                Account chu = FindAccount(tau.Chu);
                if (chu == null || chu == account || tau.Hang.Count == 0)
                {
                    continue;
                }
                HTTPHaiTacResponse.danhsach row = new HTTPHaiTacResponse.danhsach();
                row.Name = chu.Data.Account.DisplayName;
                row.Level = chu.Data.Account.Level;
                row.Userid = chu.Aid;
                row.Server = ServerOf(chu);
                row.ChuaDao = ChuaDao.Dao.Exists(d => d.DaoChu == chu.User);
                row.CuuDich = account.Data.BanBe != null && account.Data.BanBe.Exists(b => b.FriendId == chu.Aid && b.Status == HTTPGetUserInfoResponse.banbe.FriendStatus.LuanKiemCuuDich);
                response.DanhSachTau.Add(row);
            }
            return JsonMapper.ToJson(response);
        }

        // Robbing a ship: the robber's line-up against its owner's; a win takes half of each cargo.
        private string CuopTau(Account account, string json)
        {
            HTTPCuopTauRequest request = JsonMapper.ToObject<HTTPCuopTauRequest>(json);
            HaiTrinh mine = HaiTrinhOf(account);
            Account chu = Accounts.Find(a => a.Aid == request.UserId && a != account);
            TauHang tau = chu != null ? ChuaDao.Tau.Find(t => t.Chu == chu.User && t.Hang.Count > 0) : null;
            if (mine.DaoId == 0 || tau == null)
            {
                return Error(HTTP_ERROR_CODE.INVALID_DAOBANTAU, "Tàu này không còn trên biển.");
            }
            if (mine.DoBen < ChuaDao.DoBenCuopTau)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Chưởng môn không đủ độ bền để cướp tàu.");
            }
            mine.DoBen -= ChuaDao.DoBenCuopTau;

            HTTPCuopTauResponse response = new HTTPCuopTauResponse();
            response.KetQuaTranDau = Fight(SideOf(account), SideOf(chu), random.Next());
            response.PhanThuong.ErrorCode = HTTP_ERROR_CODE.OK;
            if (response.KetQuaTranDau.DoiThang == KetQuaTranDau.TeamEnum.Team1)
            {
                List<HTTPDanhSachPhanThuongResponse.PhanThuong> taken = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
                foreach (HTTPDanhSachPhanThuongResponse.PhanThuong hang in tau.Hang)
                {
                    HTTPDanhSachPhanThuongResponse.PhanThuong half = JsonMapper.ToObject<HTTPDanhSachPhanThuongResponse.PhanThuong>(JsonMapper.ToJson(hang));
                    half.Count = (hang.Count + 1) / 2;
                    hang.Count -= half.Count;
                    taken.Add(half);
                }
                tau.Hang.RemoveAll(h => h.Count <= 0);
                response.PhanThuong.PhanThuongList = GiveAll(account, taken, 1);
                int thang;
                ChuaDao.SoTranThang.TryGetValue(account.User, out thang);
                ChuaDao.SoTranThang[account.User] = thang + 1;
            }
            response.DoBen = mine.DoBen;
            response.DoBenMax = ChuaDao.DoBenMax;
            response.UserInfo = CurrentData(account);
            response.PhanThuong.UpdateUserInfo = response.UserInfo;
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            return JsonMapper.ToJson(response);
        }

        // The pirates with the most won robberies, and the rewards of the first places. A row's name
        // is the pirate's guild, or the pirate's own name outside a guild.
        private string GetTopHaiTac(Account account, string json)
        {
            HTTPGetTopHaiTacResponse response = new HTTPGetTopHaiTacResponse();
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            foreach (KeyValuePair<string, int> thang in ChuaDao.SoTranThang)
            {
                Account a = FindAccount(thang.Key);
                if (a == null || thang.Value <= 0)
                {
                    continue;
                }
                Guild guild = GuildOf(a);
                HTTPGetTopHaiTacResponse.haitac row = new HTTPGetTopHaiTacResponse.haitac();
                row.Aid = a.Aid;
                row.LmName = guild != null ? guild.Info.DisplayName : a.Data.Account.DisplayName;
                row.Server = ServerOf(a);
                row.SoTranThang = thang.Value;
                response.ListHaiTac.Add(row);
            }
            response.ListHaiTac.Sort((x, y) => y.SoTranThang.CompareTo(x.SoTranThang));
            List<HTTPDanhSachPhanThuongResponse.PhanThuong>[] tops = { response.Top1, response.Top2, response.Top3, response.Top4, response.Top5, response.Top6, response.Top7, response.Top8 };
            for (int i = 0; i < tops.Length && i < ChuaDao.PhanThuongTop.Count; i++)
            {
                tops[i].AddRange(ChuaDao.PhanThuongTop[i]);
            }
            response.GoiTin = GoiTin(account);
            return JsonMapper.ToJson(response);
        }

        // The island page's repair (B/UseVPQuanLuong with the VP_HoiDoBen item, VpId its id and
        // TauIndex how many to use): each restores DoBenMoiVatPham durability up to the most a ship
        // holds. The client reads the new durability from ErrorMsg.
        private string HoiDoBen(Account account, HTTPMoVPQuanLuongRequest request)
        {
            HaiTrinh mine = HaiTrinhOf(account);
            HTTPGetUserInfoResponse.vatphamtieuthu vp = Item(account, v => v.ID == request.VpId && v.Name == "VP_HoiDoBen");
            if (vp == null || request.TauIndex < 1 || vp.Quantity < request.TauIndex)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Chưởng môn không còn Phục khí hoàn.");
            }
            if (mine.DoBen >= ChuaDao.DoBenMax)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Độ bền không thể vượt quá " + ChuaDao.DoBenMax + ".");
            }
            Take(account, vp, request.TauIndex);
            mine.DoBen = Math.Min(ChuaDao.DoBenMax, mine.DoBen + request.TauIndex * ChuaDao.DoBenMoiVatPham);
            HTTPBanTauFireResponse response = new HTTPBanTauFireResponse();
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.ErrorMsg = mine.DoBen.ToString();
            response.DSPT = new HTTPDanhSachPhanThuongResponse();
            response.DSPT.UpdateUserInfo = CurrentData(account);
            return JsonMapper.ToJson(response);
        }
    }
}
