/*
 * Part of the stand-in for the game's server: the rest of the training hub (Luyện công): escorts and
 * their robbery (Vận tiêu, Cướp tiêu), and the Tống Kim battlefield served by the cross-server
 * service (the login address with Battle.asmx), where a battle starts every quarter hour, and the
 * kite game (Flappy Diều), whose runs the client plays and scores. Turns,
 * costs, the escort's time and cargo, the generals, points and waits, the kite game's columns and
 * envelopes, and who is on the road or on the field when the world starts, are in data/training3.json.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LitJson;

namespace GameServer
{
    // data/training3.json
    public class Training3Settings
    {
        // Escorts: free and most turns a day, the gold a turn past the free ones costs, how long one
        // is on the road (seconds), the text the page shows of it, and the cargo it brings home.
        public int VanTieuMienPhi;
        public int VanTieuMax;
        public int VanTieuVang;
        public int VanTieuGiay;
        public string VanTieuThoiGian;
        public string NguyenLieu;
        public int NguyenLieuCount;
        // Robbery: free and most turns a day, the gold a turn past the free ones costs, the share (percent)
        // of the cargo a won robbery takes, and the text the page shows.
        public int CuopTieuMienPhi;
        public int CuopTieuMax;
        public int CuopTieuVang;
        public int CuopTieuPhanTram;
        public string CuopTieuThoiGian;
        // The accounts with an escort on the road when the world starts.
        public List<string> TieuCuop = new List<string>();
        // Tống Kim: the guide, the generals (Tống, then Kim) and their level, the points a won fight
        // against a player brings (a general's fight brings one a ten of blood), the seconds to wait
        // after a won and a lost fight, and the accounts on the field when the world starts (user: 1 Tống, 2 Kim).
        public string TongKimHuongDan;
        public List<string> TongKimBoss = new List<string>();
        public int TongKimBossLevel;
        public int TongKimDiemThang;
        public int TongKimNghi;
        public int TongKimHoiSinh;
        public Dictionary<string, int> TongKimPhe = new Dictionary<string, int>();
        // The kite game: the runs a day, the columns that may carry a red envelope, the distance between
        // columns and their gaps, and the silver an envelope holds.
        public int FlappyLuotChoi;
        public int FlappyLuotCoThuong;
        public int FlappyStep;
        public List<int> FlappySpaceList = new List<int>();
        public int FlappyBacMoiLeBao;
    }

    // An account's kite game: its best score, today's runs and the run under way.
    public class FlappyState
    {
        public int HighScore;
        public int LuotFlappy;
        public string FlappyId = string.Empty;
    }

    // An account's escorts on the road and what robbers did to them.
    public class VanTieuState
    {
        public List<HTTPGetVanTieuInfoResponse.vantieu> VanTieu = new List<HTTPGetVanTieuInfoResponse.vantieu>();
        public List<HTTPGetVanTieuInfoResponse.cuoptieulog> CuopTieuLog = new List<HTTPGetVanTieuInfoResponse.cuoptieulog>();
    }

    public partial class World
    {
        private Training3Settings training3;
        private Dictionary<string, VanTieuState> vanTieu;
        private int nextVanTieuId = 20001;

        public Training3Settings Training3
        {
            get { return Load(ref training3, "training3.json"); }
        }

        // The account's escorts; on first sight the world's seeded escorts set out.
        public VanTieuState VanTieuOf(Account account)
        {
            if (vanTieu == null)
            {
                vanTieu = new Dictionary<string, VanTieuState>();
                foreach (string user in Training3.TieuCuop)
                {
                    NewVanTieu(FindAccount(user));
                }
            }
            VanTieuState state;
            if (!vanTieu.TryGetValue(account.User, out state))
            {
                state = new VanTieuState();
                vanTieu[account.User] = state;
            }
            return state;
        }

        private HTTPGetVanTieuInfoResponse.vantieu NewVanTieu(Account account)
        {
            HTTPGetVanTieuInfoResponse.vantieu tieu = new HTTPGetVanTieuInfoResponse.vantieu();
            tieu.Id = nextVanTieuId++;
            tieu.MonPhaiLevel = account.Data.Account.Level;
            tieu.NguyenLieuCount = Training3.NguyenLieuCount;
            tieu.HoanThanhTime = DateTime.Now.AddSeconds(Training3.VanTieuGiay);
            VanTieuOf(account).VanTieu.Add(tieu);
            return tieu;
        }

        // The gold the next turn costs: nothing while free turns are left.
        private static int TurnCost(int used, int free, int gold)
        {
            return used < free ? 0 : gold;
        }

        private string GetVanTieuInfo(Account account, string json)
        {
            VanTieuState state = VanTieuOf(account);
            HTTPGetVanTieuInfoResponse response = new HTTPGetVanTieuInfoResponse();
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.ThoiGian = Training3.VanTieuThoiGian;
            response.MaxVanTieu = Training3.VanTieuMax;
            response.SoLuotMienPhi = Training3.VanTieuMienPhi;
            response.Knb = TurnCost(account.Data.Account.SoLuotVanTieu, Training3.VanTieuMienPhi, Training3.VanTieuVang);
            response.VanTieu = state.VanTieu;
            response.CuopTieuLog = state.CuopTieuLog;
            return JsonMapper.ToJson(response);
        }

        // Sends an escort on the road, for a turn of the day (and gold past the free ones).
        private string StartVanTieu(Account account, string json)
        {
            HTTPGetUserInfoResponse.account acc = account.Data.Account;
            if (acc.SoLuotVanTieu >= Training3.VanTieuMax)
            {
                return Refuse("Chưởng môn đã hết lượt vận tiêu trong ngày");
            }
            int cost = TurnCost(acc.SoLuotVanTieu, Training3.VanTieuMienPhi, Training3.VanTieuVang);
            if (acc.Vang < cost)
            {
                return Refuse("Không đủ vàng, cần " + cost + " vàng.");
            }
            acc.Vang -= cost;
            acc.SoLuotVanTieu++;
            NewVanTieu(account);

            VanTieuState state = VanTieuOf(account);
            HTTPStartVanTieuResponse response = new HTTPStartVanTieuResponse();
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.Knb = TurnCost(acc.SoLuotVanTieu, Training3.VanTieuMienPhi, Training3.VanTieuVang);
            response.VanTieu = state.VanTieu;
            response.CuopTieuLog = state.CuopTieuLog;
            response.UserInfo = CurrentData(account);
            return JsonMapper.ToJson(response);
        }

        // An escort home brings its cargo (what robbers left of it).
        private string FinishVanTieu(Account account, string json)
        {
            HTTPFinishVanTieuRequest request = JsonMapper.ToObject<HTTPFinishVanTieuRequest>(json);
            VanTieuState state = VanTieuOf(account);
            HTTPGetVanTieuInfoResponse.vantieu tieu = state.VanTieu.Find(t => t.Id == request.VantieuID);
            if (tieu == null)
            {
                return Refuse("Tiêu xa không tồn tại.");
            }
            if (tieu.HoanThanhTime > DateTime.Now)
            {
                return Refuse("Tiêu xa chưa về đích.");
            }
            state.VanTieu.Remove(tieu);
            HTTPDanhSachPhanThuongResponse.PhanThuong cargo = NguyenLieu(tieu.NguyenLieuCount);
            Give(account, cargo);

            HTTPFinishVanTieuResponse response = new HTTPFinishVanTieuResponse();
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.VanTieu = state.VanTieu;
            response.CuopTieuLog = state.CuopTieuLog;
            response.NguyenLieu.ErrorCode = HTTP_ERROR_CODE.OK;
            response.NguyenLieu.PhanThuongList = new List<HTTPDanhSachPhanThuongResponse.PhanThuong> { cargo };
            response.NguyenLieu.UpdateUserInfo = CurrentData(account);
            return JsonMapper.ToJson(response);
        }

        private HTTPDanhSachPhanThuongResponse.PhanThuong NguyenLieu(int count)
        {
            return Reward(HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.VAT_PHAM_TIEU_THU, Training3.NguyenLieu, count);
        }

        private static HTTPDanhSachPhanThuongResponse.PhanThuong Reward(HTTPDanhSachPhanThuongResponse.LoaiPhanThuong loai, string name, int count)
        {
            HTTPDanhSachPhanThuongResponse.PhanThuong reward = new HTTPDanhSachPhanThuongResponse.PhanThuong();
            reward.Loai = loai;
            reward.Name = name;
            reward.Count = count;
            reward.Level = 1;
            return reward;
        }

        // Other accounts' escorts on the road.
        private string GetListTieuCuop(Account account, string json)
        {
            VanTieuOf(account);
            HTTPGetListTieuDeCuopResponse response = new HTTPGetListTieuDeCuopResponse();
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.ThoiGian = Training3.CuopTieuThoiGian;
            response.SoLuotMienPhi = Training3.CuopTieuMienPhi;
            response.MaxCuopTieu = Training3.CuopTieuMax;
            response.Knb = TurnCost(account.Data.Account.SoLuotCuopTieu, Training3.CuopTieuMienPhi, Training3.CuopTieuVang);
            foreach (KeyValuePair<string, VanTieuState> owner in vanTieu)
            {
                Account other = FindAccount(owner.Key);
                if (other == account)
                {
                    continue;
                }
                foreach (HTTPGetVanTieuInfoResponse.vantieu tieu in owner.Value.VanTieu)
                {
                    HTTPGetListTieuDeCuopResponse.danhsach row = new HTTPGetListTieuDeCuopResponse.danhsach();
                    row.VanTieuId = tieu.Id;
                    row.Userid = other.Aid;
                    row.Serverid = other.Servers.Count > 0 ? other.Servers[0] : 0;
                    row.Level = tieu.MonPhaiLevel;
                    response.DanhSach.Add(row);
                }
            }
            return JsonMapper.ToJson(response);
        }

        // The account's line-up fights the escort owner's; a win takes a share of the cargo. Either way
        // the owner's log keeps the robbery.
        private string CuopTieu(Account account, string json)
        {
            HTTPCuopTieuRequest request = JsonMapper.ToObject<HTTPCuopTieuRequest>(json);
            HTTPGetUserInfoResponse.account acc = account.Data.Account;
            VanTieuOf(account);
            Account owner = null;
            HTTPGetVanTieuInfoResponse.vantieu tieu = null;
            foreach (KeyValuePair<string, VanTieuState> escorts in vanTieu)
            {
                HTTPGetVanTieuInfoResponse.vantieu found = escorts.Value.VanTieu.Find(t => t.Id == request.VanTieuId);
                if (found != null && escorts.Key != account.User)
                {
                    owner = FindAccount(escorts.Key);
                    tieu = found;
                }
            }
            if (tieu == null)
            {
                return Refuse("Tiêu xa không tồn tại.");
            }
            if (acc.SoLuotCuopTieu >= Training3.CuopTieuMax)
            {
                return Refuse("Chưởng môn đã hết lượt cướp tiêu trong ngày");
            }
            int cost = TurnCost(acc.SoLuotCuopTieu, Training3.CuopTieuMienPhi, Training3.CuopTieuVang);
            if (acc.Vang < cost)
            {
                return Refuse("Không đủ vàng, cần " + cost + " vàng.");
            }
            Side side = SideOf(account);
            if (side.Fighters.Count == 0)
            {
                return Refuse("Đội hình chưa có đệ tử nào.");
            }
            acc.Vang -= cost;
            acc.SoLuotCuopTieu++;
            KetQuaTranDau kq = Fight(side, SideOf(owner), random.Next());

            HTTPCuopTieuResponse response = new HTTPCuopTieuResponse();
            HTTPGetVanTieuInfoResponse.cuoptieulog log = new HTTPGetVanTieuInfoResponse.cuoptieulog();
            log.Id = VanTieuOf(owner).CuopTieuLog.Count + 1;
            log.Aid = account.Aid;
            log.ServerId = request.ServerId;
            log.VanTieuId = tieu.Id;
            log.CuopName = acc.DisplayName;
            if (kq.DoiThang == KetQuaTranDau.TeamEnum.Team1)
            {
                log.SoLuong = Math.Max(1, tieu.NguyenLieuCount * Training3.CuopTieuPhanTram / 100);
                tieu.NguyenLieuCount -= log.SoLuong;
                HTTPDanhSachPhanThuongResponse.PhanThuong loot = NguyenLieu(log.SoLuong);
                Give(account, loot);
                response.PhanThuong.PhanThuongList.Add(loot);
            }
            VanTieuOf(owner).CuopTieuLog.Insert(0, log);

            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.Knb = TurnCost(acc.SoLuotCuopTieu, Training3.CuopTieuMienPhi, Training3.CuopTieuVang);
            response.KetQuaTranDau = kq;
            response.UserInfo = CurrentData(account);
            response.PhanThuong.ErrorCode = HTTP_ERROR_CODE.OK;
            response.PhanThuong.UpdateUserInfo = response.UserInfo;
            return JsonMapper.ToJson(response);
        }

        // Tống Kim: each account's side and points, when it may fight next, and the generals of each
        // level band (BossTKID 1 to 3) in the battle of this quarter hour.
        private Dictionary<string, BossTongKim.BossTK> tongKimPhe;
        private Dictionary<string, int> tongKimDiem = new Dictionary<string, int>();
        private Dictionary<string, DateTime> tongKimNext = new Dictionary<string, DateTime>();
        private List<BossTongKim_> tongKimBoss = new List<BossTongKim_>();

        private List<BossTongKim_> TongKimBosses()
        {
            if (tongKimPhe == null)
            {
                tongKimPhe = new Dictionary<string, BossTongKim.BossTK>();
                foreach (KeyValuePair<string, int> phe in Training3.TongKimPhe)
                {
                    tongKimPhe[phe.Key] = (BossTongKim.BossTK)phe.Value;
                }
            }
            DateTime now = DateTime.Now;
            DateTime start = new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute / 15 * 15, 0);
            string startTime = start.ToString(System.Globalization.CultureInfo.InvariantCulture);
            if (tongKimBoss.Count == 0 || tongKimBoss[0].StartTime != startTime)
            {
                tongKimBoss.Clear();
                for (int id = 1; id <= 3; id++)
                {
                    BossTongKim_ boss = new BossTongKim_(id);
                    boss.StartTime = startTime;
                    tongKimBoss.Add(boss);
                }
            }
            return tongKimBoss;
        }

        private BossTongKim_ TongKimBossOf(Account account)
        {
            return TongKimBosses()[ConfigManager.getBossTongKimByLevel(account.Data.Account.Level) - 1];
        }

        private string GetTongKimInfo(Account account, string json)
        {
            HTTPGetTongKimResponse response = new HTTPGetTongKimResponse();
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.HuongDan = Training3.TongKimHuongDan;
            response.ListBoss = TongKimBosses();
            return JsonMapper.ToJson(response);
        }

        // Joins the account's band on the side with fewer players, and shows the field.
        private string StartTongKim(Account account, string json)
        {
            if (account.Data.Account.Level < ConfigManager.getBossTongKimMinLevelByID(1))
            {
                return Refuse("Môn phái cần đạt cấp " + ConfigManager.getBossTongKimMinLevelByID(1) + " để tham gia Tống Kim.");
            }
            TongKimBosses();
            if (!tongKimPhe.ContainsKey(account.User))
            {
                int tong = 0, kim = 0;
                foreach (BossTongKim.BossTK phe in tongKimPhe.Values)
                {
                    if (phe == BossTongKim.BossTK.Tong) tong++; else kim++;
                }
                tongKimPhe[account.User] = (BossTongKim.BossTK)ConfigManager.TongKimAutoBalance(tong, kim);
            }
            HTTPStartTongKimResponse response = new HTTPStartTongKimResponse();
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.IsJoin = true;
            response.Phe = tongKimPhe[account.User];
            response.Boss = TongKimBossOf(account);
            response.ListCuu = CuuDichOf(account);
            response.ListNV = BanTauOf(account);
            response.ChienTichNguoiChoi = TongKimDiemOf(account.User);
            return JsonMapper.ToJson(response);
        }

        private int TongKimDiemOf(string user)
        {
            int diem;
            return tongKimDiem.TryGetValue(user, out diem) ? diem : 0;
        }

        // The account's heroes as the field shows them.
        private List<nhanVatBanTau> BanTauOf(Account account)
        {
            List<nhanVatBanTau> list = new List<nhanVatBanTau>();
            foreach (Fighter fighter in SideOf(account).Fighters)
            {
                nhanVatBanTau nv = new nhanVatBanTau();
                nv.Name = fighter.Name;
                nv.Mau = nv.MaxMau = fighter.Mau;
                nv.Cong = fighter.Cong;
                nv.Noi = fighter.NoiLuc;
                list.Add(nv);
            }
            return list;
        }

        // The enemy general ("0_0"), then the enemy side's players of the account's band, best first.
        private List<CuuDichChienTruong> CuuDichOf(Account account)
        {
            BossTongKim.BossTK mine = tongKimPhe[account.User];
            List<CuuDichChienTruong> list = new List<CuuDichChienTruong>();
            CuuDichChienTruong boss = new CuuDichChienTruong();
            boss.CuuDichID = "0_0";
            boss.NvDaiDien = Training3.TongKimBoss[mine == BossTongKim.BossTK.Tong ? 1 : 0];
            boss.CuuName = mine == BossTongKim.BossTK.Tong ? "Đại tướng Kim" : "Đại tướng Tống";
            list.Add(boss);
            foreach (CuuDichChienTruong enemy in TongKimTop(mine == BossTongKim.BossTK.Tong ? BossTongKim.BossTK.Kim : BossTongKim.BossTK.Tong, ConfigManager.getBossTongKimByLevel(account.Data.Account.Level)))
            {
                if (list.Count < 3)
                {
                    list.Add(enemy);
                }
            }
            return list;
        }

        // One side's players (of one band, or all for 0), best first.
        private List<CuuDichChienTruong> TongKimTop(BossTongKim.BossTK side, int band)
        {
            List<CuuDichChienTruong> list = new List<CuuDichChienTruong>();
            foreach (KeyValuePair<string, BossTongKim.BossTK> phe in tongKimPhe)
            {
                Account other = FindAccount(phe.Key);
                if (phe.Value != side || (band > 0 && ConfigManager.getBossTongKimByLevel(other.Data.Account.Level) != band))
                {
                    continue;
                }
                CuuDichChienTruong row = new CuuDichChienTruong();
                row.CuuDichID = (other.Servers.Count > 0 ? other.Servers[0] : 0) + "_" + other.Aid;
                Side line = SideOf(other);
                row.NvDaiDien = line.Fighters.Count > 0 ? line.Fighters[0].Name : string.Empty;
                row.CuuName = other.Data.Account.DisplayName;
                row.DiemChienTruong = TongKimDiemOf(other.User);
                list.Add(row);
            }
            // Sorted stably: equal points keep the order the accounts joined in.
            return list.OrderByDescending(c => c.DiemChienTruong).ToList();
        }

        // A fight against the enemy general (its blood falls by the blows, which bring points) or an
        // enemy player (a win brings points); then the account waits, longer after a loss.
        private string ChienDauTongKim(Account account, string json)
        {
            HTTPChienDauTongKimRequest request = JsonMapper.ToObject<HTTPChienDauTongKimRequest>(json);
            TongKimBosses();
            if (!tongKimPhe.ContainsKey(account.User))
            {
                return Refuse("Chưởng môn chưa tham chiến Tống Kim.");
            }
            DateTime next;
            if (tongKimNext.TryGetValue(account.User, out next) && next > DateTime.Now)
            {
                return Refuse("Đệ tử đang trị thương.");
            }
            BossTongKim_ boss = TongKimBossOf(account);
            if (boss.State == BossTongKim_.BossTongKimState.Die)
            {
                return Refuse("Trận chiến đã kết thúc.");
            }
            CuuDichChienTruong enemy = CuuDichOf(account).Find(c => c.CuuDichID == request.DoiThuID);
            if (enemy == null)
            {
                return Refuse("Đối thủ không tồn tại.");
            }
            Side side = SideOf(account);
            if (side.Fighters.Count == 0)
            {
                return Refuse("Đội hình chưa có đệ tử nào.");
            }
            bool tong = tongKimPhe[account.User] == BossTongKim.BossTK.Tong;
            BossTongKim target = tong ? boss.Kim : boss.Tong;
            KetQuaTranDau kq;
            int diem;
            if (enemy.CuuDichID == "0_0")
            {
                Side general = new Side();
                general.Name = enemy.CuuName;
                Fighter fighter = FighterOf(enemy.NvDaiDien, Training3.TongKimBossLevel);
                fighter.Mau = target.Hp;
                general.Fighters.Add(fighter);
                kq = Fight(side, general, random.Next());
                long damage = Math.Min(DamageOf(kq), target.Hp);
                target.Hp -= damage;
                diem = (int)(damage / 10);
                if (target.Hp <= 0)
                {
                    boss.State = BossTongKim_.BossTongKimState.Die;
                    boss.DoiThang = tong ? "Tong" : "Kim";
                }
            }
            else
            {
                Account other = Accounts.Find(a => enemy.CuuDichID.EndsWith("_" + a.Aid));
                kq = Fight(side, SideOf(other), random.Next());
                diem = kq.DoiThang == KetQuaTranDau.TeamEnum.Team1 ? Training3.TongKimDiemThang : 0;
            }
            tongKimDiem[account.User] = TongKimDiemOf(account.User) + diem;
            HTTPChienDauTongKimResponse response = new HTTPChienDauTongKimResponse();
            response.NextTimeBattle = kq.DoiThang == KetQuaTranDau.TeamEnum.Team1 ? Training3.TongKimNghi : Training3.TongKimHoiSinh;
            tongKimNext[account.User] = DateTime.Now.AddSeconds(response.NextTimeBattle);
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.KetQuaTranDau = kq;
            response.Boss = boss;
            response.ListCuu = CuuDichOf(account);
            response.ListNV = BanTauOf(account);
            response.ChienTichNguoiChoi = TongKimDiemOf(account.User);
            return JsonMapper.ToJson(response);
        }

        // Both sides' players, best first.
        private string GetTopTongKim(Account account, string json)
        {
            TongKimBosses();
            HTTPGetTopTongKimResponse response = new HTTPGetTopTongKimResponse();
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.TopTong = TongKimTop(BossTongKim.BossTK.Tong, 0);
            response.TopKim = TongKimTop(BossTongKim.BossTK.Kim, 0);
            return JsonMapper.ToJson(response);
        }

        // The kite game, by account.
        private Dictionary<string, FlappyState> flappy = new Dictionary<string, FlappyState>();
        private int nextFlappyId = 20001;

        private FlappyState FlappyOf(Account account)
        {
            FlappyState state;
            if (!flappy.TryGetValue(account.User, out state))
            {
                state = new FlappyState();
                flappy[account.User] = state;
            }
            return state;
        }

        private HTTPFlappyDieuResponse FlappyInfo(Account account)
        {
            FlappyState state = FlappyOf(account);
            HTTPFlappyDieuResponse response = new HTTPFlappyDieuResponse();
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.HighScore = state.HighScore;
            response.LuotFlappy = state.LuotFlappy;
            response.MaxLuotChoi = Training3.FlappyLuotChoi;
            response.MaxLuotCoThuong = Training3.FlappyLuotCoThuong;
            response.Message1 = "Hôm nay còn " + (Training3.FlappyLuotChoi - state.LuotFlappy) + " lượt chơi";
            response.Message2 = "Điểm cao nhất: " + state.HighScore;
            return response;
        }

        private string GetScoreFlappyDieu(Account account, string json)
        {
            return JsonMapper.ToJson(FlappyInfo(account));
        }

        // A run of the day: its id, and where the columns stand.
        private string StartFlappyDieu(Account account, string json)
        {
            FlappyState state = FlappyOf(account);
            if (state.LuotFlappy >= Training3.FlappyLuotChoi)
            {
                return Refuse("Chưởng môn đã hết lượt chơi hôm nay.");
            }
            state.LuotFlappy++;
            state.FlappyId = (nextFlappyId++).ToString();
            HTTPFlappyDieuStartResponse response = new HTTPFlappyDieuStartResponse();
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.FlappyId = state.FlappyId;
            response.LuotFlappy = state.LuotFlappy;
            response.Step = Training3.FlappyStep;
            response.SpaceList = Training3.FlappySpaceList;
            response.updateUserInfo = CurrentData(account);
            return JsonMapper.ToJson(response);
        }

        // The run's score, signed as the client signs it: a new best opens the red envelopes of the
        // columns between the old best and the new (up to those that carry one).
        private string EndFlappyDieu(Account account, string json)
        {
            HTTPFlappyDieuEndRequest request = JsonMapper.ToObject<HTTPFlappyDieuEndRequest>(json);
            FlappyState state = FlappyOf(account);
            if (state.FlappyId.Length == 0 || request.FlappyId != state.FlappyId)
            {
                return Refuse("Lượt chơi không tồn tại.");
            }
            if (request.Score < 0 || request.SyncKey != Md5.Md5Sum(request.FlappyId + request.Score.ToString() + "SYNC_KEY_SALT_PLACEHOLDER"))
            {
                return Refuse("Điểm không hợp lệ.");
            }
            state.FlappyId = string.Empty;
            int leBao = Math.Max(0, Math.Min(request.Score, Training3.FlappyLuotCoThuong) - Math.Min(state.HighScore, Training3.FlappyLuotCoThuong));
            state.HighScore = Math.Max(state.HighScore, request.Score);
            HTTPFlappyDieuResponse response = FlappyInfo(account);
            response.PhanThuong = new HTTPDanhSachPhanThuongResponse();
            response.PhanThuong.ErrorCode = HTTP_ERROR_CODE.OK;
            if (leBao > 0)
            {
                HTTPDanhSachPhanThuongResponse.PhanThuong bac = Reward(HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.BAC, "Bac", leBao * Training3.FlappyBacMoiLeBao);
                Give(account, bac);
                response.PhanThuong.PhanThuongList.Add(bac);
            }
            response.PhanThuong.UpdateUserInfo = CurrentData(account);
            return JsonMapper.ToJson(response);
        }

        // The best scores of all accounts that played.
        private string GetTopFlappyDieu(Account account, string json)
        {
            HTTPFlappyDieuTopResponse response = new HTTPFlappyDieuTopResponse();
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.Message = "Điểm cao nhất của các môn phái";
            response.topList = new List<HTTPFlappyDieuTopResponse.MonPhaiTop>();
            foreach (KeyValuePair<string, FlappyState> played in flappy.OrderByDescending(p => p.Value.HighScore))
            {
                HTTPFlappyDieuTopResponse.MonPhaiTop top = new HTTPFlappyDieuTopResponse.MonPhaiTop();
                top.Name = FindAccount(played.Key).Data.Account.DisplayName;
                top.Score = played.Value.HighScore;
                response.topList.Add(top);
            }
            return JsonMapper.ToJson(response);
        }
    }
}
