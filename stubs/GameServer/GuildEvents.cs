/*
 * Stand-in for the game's server: the guild events of LienMinhForm: the bandit raid (Khấu tặc,
 * Hoàng bảng), Black Wood Cliff (Hắc mộc nhai), Storm Shaolin (Xông phá Thiếu lâm) and the
 * cross-server guild war (Bang chiến). Their settings are seeded from data/guildevents.json; every
 * battle is the server's one fight.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using LitJson;

namespace GameServer
{
    // data/guildevents.json
    public class GuildEventSettings
    {
        public KhauTacSettings KhauTac = new KhauTacSettings();
        public HacMocNhaiSettings HacMocNhai = new HacMocNhaiSettings();
        public ThieuLamSettings ThieuLam = new ThieuLamSettings();
        public BangChienSettings BangChien = new BangChienSettings();

        public class KhauTacSettings
        {
            // The raid opens each day at this hour.
            public int OpenHour;
            public int CooldownSeconds;
            public int CostSkipCoolDown;
            public int BacPerWin;
            public List<Band> Bands = new List<Band>();
        }

        // The day's times, in hours from midnight: registration closes, the line-up closes, the
        // battle starts. The guild's line-up fights the waves in turn until one beats it.
        public class HacMocNhaiSettings
        {
            public double DeadlineHour;
            public double BoTranHour;
            public double KhaiChienHour;
            public int MaxHacMocLenh;
            public List<Band> Waves = new List<Band>();
        }

        // A day's three runs: each adds heroes drawn at random (RandomCount offered a time) to the
        // line-up up to the run's size in DoiHinhMoiLan, at Level, and fights the waves; a redraw
        // costs GiaKNBChuyen gold, SoLanChuyen times a day. PhanThuong for each run; Prizes by
        // guild rank.
        public class ThieuLamSettings
        {
            public int RandomCount;
            public int SoLanChuyen;
            public int GiaKNBChuyen;
            public int Level;
            public List<int> DoiHinhMoiLan = new List<int>();
            public List<Band> Waves = new List<Band>();
            public List<HTTPDanhSachPhanThuongResponse.PhanThuong> PhanThuong = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
            public List<HTTPDanhSachPhanThuongResponse> Prizes = new List<HTTPDanhSachPhanThuongResponse>();
            public string HuongDan;
        }

        // The guild war: its first round (pairs of guild ids, 0: a bye) was fought before today; each later
        // round, of the winners, is fought today from Hour (hours from midnight). Each war order
        // handed in raises the guild's attack by BuffPerQuanLenh %, each breaking order lowers
        // its opponent's by DebuffPerPhaQuanLenh %.
        public class BangChienSettings
        {
            public double Hour;
            public List<List<int>> VongMot = new List<List<int>>();
            public float BuffPerQuanLenh;
            public float DebuffPerPhaQuanLenh;
            public string TheLe;
        }

        // A bandit band: Count of them come to each guild, each worth DiemThuong points.
        public class Band
        {
            public int Code;
            public string NVDaiDien;
            public int Count;
            public int DiemThuong;
            public int Level;
        }
    }

    public partial class World
    {
        private GuildEventSettings guildEventSettings;
        // Bandit bands left, by guild id and band code.
        private Dictionary<int, Dictionary<int, int>> khauTacLeft = new Dictionary<int, Dictionary<int, int>>();
        // Raid points, bandits beaten and the time of the next fight, by account id.
        private Dictionary<int, int> khauTacDiem = new Dictionary<int, int>();
        private Dictionary<int, int> khauTacHits = new Dictionary<int, int>();
        private Dictionary<int, DateTime> khauTacNext = new Dictionary<int, DateTime>();

        public GuildEventSettings GuildEventSettings
        {
            get { return Load(ref guildEventSettings, "guildevents.json"); }
        }

        private Dictionary<int, int> KhauTacLeft(Guild guild)
        {
            if (!khauTacLeft.ContainsKey(guild.Info.Id))
            {
                khauTacLeft[guild.Info.Id] = new Dictionary<int, int>();
                foreach (GuildEventSettings.Band band in GuildEventSettings.KhauTac.Bands)
                {
                    khauTacLeft[guild.Info.Id][band.Code] = band.Count;
                }
            }
            return khauTacLeft[guild.Info.Id];
        }

        private static int Get(Dictionary<int, int> counts, int key)
        {
            int value;
            return counts.TryGetValue(key, out value) ? value : 0;
        }

        // The raid as the account's guild sees it. The answer's constructor reads the client's
        // config, which the server does not load, so it is made bare and filled from the server's.
        private HTTPKhauTacResponse KhauTacInfo(Account account, Guild guild)
        {
            GuildEventSettings.KhauTacSettings settings = GuildEventSettings.KhauTac;
            HTTPKhauTacResponse response = (HTTPKhauTacResponse)RuntimeHelpers.GetUninitializedObject(typeof(HTTPKhauTacResponse));
            response.KhauTac4Desc = Config.otherCfg.KhauTac4Desc;
            response.KhauTac6Desc = Config.otherCfg.KhauTac6Desc;
            response.KhauTac8Desc = Config.otherCfg.KhauTac8Desc;
            response.TimeDietKhauTac = DateTime.Now.Date.AddHours(settings.OpenHour);
            response.CostSkipCoolDown = settings.CostSkipCoolDown;
            response.ServerTime = DateTime.Now;
            response.NextTimeBattle = khauTacNext.ContainsKey(account.Aid) ? khauTacNext[account.Aid] : DateTime.Now;
            response.TichDiem = Get(khauTacDiem, account.Aid);
            if (guild != null)
            {
                foreach (GuildEventSettings.Band band in settings.Bands)
                {
                    KhauTac khauTac = new KhauTac();
                    khauTac.NVDaiDien = band.NVDaiDien;
                    khauTac.SoConLai = KhauTacLeft(guild)[band.Code];
                    khauTac.DiemThuong = band.DiemThuong;
                    switch (band.Code)
                    {
                        case 4: response.KhauTac4 = khauTac; break;
                        case 6: response.KhauTac6 = khauTac; break;
                        case 8: response.KhauTac8 = khauTac; break;
                    }
                }
            }
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            return response;
        }

        private string GetKhauTacInfo(Account account, string json)
        {
            return JsonMapper.ToJson(KhauTacInfo(account, GuildOf(account)));
        }

        // Fights one band of the code asked; a win takes it from the guild and gives its points.
        // Before the cooldown ends only DungVang (paying CostSkipCoolDown gold) fights.
        private string DietKhauTac(Account account, string json)
        {
            HTTPDietKhauTacRequest request = JsonMapper.ToObject<HTTPDietKhauTacRequest>(json);
            GuildEventSettings.KhauTacSettings settings = GuildEventSettings.KhauTac;
            Guild guild = GuildOf(account);
            GuildEventSettings.Band band = settings.Bands.Find(b => b.Code == request.KhauTacCode);
            string refusal = null;
            if (guild == null)
            {
                refusal = "Cần gia nhập liên minh để tham gia Hoàng Bảng";
            }
            else if (band == null || KhauTacLeft(guild)[band.Code] <= 0)
            {
                refusal = "Hết Khấu Tặc";
            }
            else if (khauTacNext.ContainsKey(account.Aid) && khauTacNext[account.Aid] > DateTime.Now)
            {
                if (request.DungVang == 0)
                {
                    refusal = "Chưa hết thời gian chờ.";
                }
                else if (account.Data.Account.Vang < settings.CostSkipCoolDown)
                {
                    refusal = "Không đủ vàng.";
                }
                else
                {
                    account.Data.Account.Vang -= settings.CostSkipCoolDown;
                }
            }
            HTTPDietKhauTacResponse response = new HTTPDietKhauTacResponse();
            if (refusal != null)
            {
                // The client reads the raid info of this refusal and shows it afresh.
                response.ErrorCode = HTTP_ERROR_CODE.INVALID_INFO;
                response.ErrorMsg = refusal;
                response.KhauTacResponse = KhauTacInfo(account, guild);
                return JsonMapper.ToJson(response);
            }

            Side bandits = new Side();
            bandits.Name = "Khấu tặc";
            bandits.Fighters.Add(FighterOf(band.NVDaiDien, band.Level));
            response.BattleReplay = Fight(SideOf(account), bandits, random.Next());
            response.Reward = new BattleReward();
            response.Reward.Items = new List<BattleReward.ItemReward>();
            if (response.BattleReplay.DoiThang == KetQuaTranDau.TeamEnum.Team1)
            {
                response.Star = 3;
                KhauTacLeft(guild)[band.Code]--;
                khauTacDiem[account.Aid] = Get(khauTacDiem, account.Aid) + band.DiemThuong;
                khauTacHits[account.Aid] = Get(khauTacHits, account.Aid) + 1;
                response.Reward.Bac = settings.BacPerWin;
                account.Data.Account.Bac += settings.BacPerWin;
            }
            khauTacNext[account.Aid] = DateTime.Now.AddSeconds(settings.CooldownSeconds);
            response.IsKetThuc = !settings.Bands.Exists(b => KhauTacLeft(guild)[b.Code] > 0);
            response.KhauTacResponse = KhauTacInfo(account, guild);
            response.UpdateUserInfo = GuildUserInfo(account);
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            return JsonMapper.ToJson(response);
        }

        // The raid's results: the account's and its guild's points and ranks among all.
        private string GetKetQuaKhauTac(Account account, string json)
        {
            List<KhauTacMonPhaiTopInfo> topMonPhai = new List<KhauTacMonPhaiTopInfo>();
            List<KhauTacLienMinhTopInfo> topLienMinh = new List<KhauTacLienMinhTopInfo>();
            foreach (Guild guild in GuildSettings.Guilds)
            {
                KhauTacLienMinhTopInfo lienMinh = new KhauTacLienMinhTopInfo();
                HTTPLienMinh info = GuildInfo(guild);
                lienMinh.LienMinhId = info.Id;
                lienMinh.Name = info.DisplayName;
                lienMinh.Level = info.Level;
                lienMinh.MinhChuId = info.MinhChuId;
                lienMinh.MinhChuName = info.TenMinhChu;
                foreach (GuildEventSettings.Band band in GuildEventSettings.KhauTac.Bands)
                {
                    lienMinh.NumKhauTac += band.Count - KhauTacLeft(guild)[band.Code];
                }
                foreach (string user in guild.Members)
                {
                    Account member = FindAccount(user);
                    int diem = Get(khauTacDiem, member.Aid);
                    lienMinh.DiemHoangBang += diem;
                    if (Get(khauTacHits, member.Aid) > 0)
                    {
                        lienMinh.ThanhVienThamGia++;
                    }
                    KhauTacMonPhaiTopInfo monPhai = new KhauTacMonPhaiTopInfo();
                    monPhai.Aid = member.Aid;
                    monPhai.Name = member.Data.Account.DisplayName;
                    monPhai.Level = member.Data.Account.Level;
                    monPhai.LienMinhId = info.Id;
                    monPhai.LienMinhName = info.DisplayName;
                    monPhai.DiemHoangBang = diem;
                    topMonPhai.Add(monPhai);
                }
                topLienMinh.Add(lienMinh);
            }
            topMonPhai.Sort((a, b) => b.DiemHoangBang - a.DiemHoangBang);
            topLienMinh.Sort((a, b) => b.DiemHoangBang - a.DiemHoangBang);

            Guild own = GuildOf(account);
            HTTPKetQuaKhauTacResponse response = new HTTPKetQuaKhauTacResponse();
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.TopMonPhai = topMonPhai;
            response.TopLienMinh = topLienMinh;
            response.Diem = Get(khauTacDiem, account.Aid);
            response.HitCount = Get(khauTacHits, account.Aid);
            response.HangCaNhan = topMonPhai.FindIndex(m => m.Aid == account.Aid) + 1;
            if (own != null)
            {
                KhauTacLienMinhTopInfo ownTop = topLienMinh.Find(l => l.LienMinhId == own.Info.Id);
                response.HangLienMinh = topLienMinh.IndexOf(ownTop) + 1;
                response.BanMinhThamGia = ownTop.ThanhVienThamGia;
                response.NumEnemy = ownTop.NumKhauTac;
            }
            return JsonMapper.ToJson(response);
        }

        // Black Wood Cliff, by guild id: the members registered (the line-up, in order), when
        // each registered, and the day's battles.
        private Dictionary<int, List<int>> hacMocNhaiTranHinh = new Dictionary<int, List<int>>();
        private Dictionary<int, DateTime> hacMocNhaiJoined = new Dictionary<int, DateTime>();
        private Dictionary<int, List<HTTPHacMocNhaiBattleResponse.HTTPHacMocNhaiBattle>> hacMocNhaiBattles = new Dictionary<int, List<HTTPHacMocNhaiBattleResponse.HTTPHacMocNhaiBattle>>();

        private List<int> TranHinh(Guild guild)
        {
            if (!hacMocNhaiTranHinh.ContainsKey(guild.Info.Id))
            {
                hacMocNhaiTranHinh[guild.Info.Id] = new List<int>();
            }
            // A member who left the guild leaves the line-up.
            hacMocNhaiTranHinh[guild.Info.Id].RemoveAll(aid => !guild.Members.Exists(u => FindAccount(u).Aid == aid));
            return hacMocNhaiTranHinh[guild.Info.Id];
        }

        private DateTime HacMocNhaiTime(double hour)
        {
            return DateTime.Now.Date.AddHours(hour);
        }

        private ThanhVienHacMocNhai HacMocNhaiMember(int aid)
        {
            Account account = Accounts.Find(a => a.Aid == aid);
            ThanhVienHacMocNhai member = new ThanhVienHacMocNhai();
            member.Aid = aid;
            member.Name = account.Data.Account.DisplayName;
            member.Level = account.Data.Account.Level;
            member.NVDaiDien = account.Data.NhanVat.Find(n => n.Id == account.Data.DoiHinh.Slot1)?.Name;
            member.LuanKiemHang = account.Data.LuanKiem == null ? 0 : account.Data.LuanKiem.Hang;
            member.HacMocLenhUsed = GuildDataOf(account).HacMocLenhUsed;
            member.ThoiGianThamGia = hacMocNhaiJoined[aid];
            return member;
        }

        // The schedule, the guild's line-up and its members registered, latest first.
        private string HacMocNhaiInfo(Account account, HTTP_ERROR_CODE code, string message)
        {
            GuildEventSettings.HacMocNhaiSettings settings = GuildEventSettings.HacMocNhai;
            Guild guild = GuildOf(account);
            HTTPHacMocNhaiInfoResponse response = new HTTPHacMocNhaiInfoResponse();
            response.ErrorCode = code;
            response.ErrorMsg = message;
            response.DeadLineDangKyHacMocNhai = HacMocNhaiTime(settings.DeadlineHour);
            response.TimeBoTranHacMocNhai = HacMocNhaiTime(settings.BoTranHour);
            response.TimeKhaiChienHacMocNhai = HacMocNhaiTime(settings.KhaiChienHour);
            response.TranHinh = guild == null ? new List<int>() : TranHinh(guild);
            response.DanhSachDangKy = response.TranHinh.ConvertAll(HacMocNhaiMember);
            response.DanhSachDangKy.Sort((a, b) => b.ThoiGianThamGia.CompareTo(a.ThoiGianThamGia));
            response.UpdateUserInfo = GuildUserInfo(account);
            response.UpdateUserInfo.GiaTriThoiGian = account.Data.GiaTriThoiGian;
            account.Data.GiaTriThoiGian.TimeServer = DateTime.Now;
            return JsonMapper.ToJson(response);
        }

        private string GetHacMocNhaiInfo(Account account, string json)
        {
            return HacMocNhaiInfo(account, HTTP_ERROR_CODE.OK, string.Empty);
        }

        private string DangKiHacMocNhai(Account account, string json)
        {
            Guild guild = GuildOf(account);
            if (guild == null)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Cần gia nhập liên minh để tham gia Hắc Mộc Nhai.");
            }
            if (DateTime.Now >= HacMocNhaiTime(GuildEventSettings.HacMocNhai.DeadlineHour))
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Đã hết thời gian ghi danh.");
            }
            if (TranHinh(guild).Contains(account.Aid))
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Chưởng môn đã ghi danh.");
            }
            TranHinh(guild).Add(account.Aid);
            hacMocNhaiJoined[account.Aid] = DateTime.Now;
            GuildDataOf(account).HacMocNhaiEnable = 1;
            GuildDataOf(account).ThoiGianThamGiaHacMocNhai = DateTime.Now;
            return HacMocNhaiInfo(account, HTTP_ERROR_CODE.OK, string.Empty);
        }

        // The leader orders the registered members; the client shows a refusal with the line-up as it stands.
        private string UpdateDoiHinhHacMocNhai(Account account, string json)
        {
            List<int> doiHinh = JsonMapper.ToObject<HTTPHacMocNhaiDoiHinhRequest>(json).DoiHinh ?? new List<int>();
            Guild guild = GuildOf(account);
            string refusal = null;
            if (guild == null || guild.Leader != account.User)
            {
                refusal = "Chỉ minh chủ mới được bố trận.";
            }
            else if (DateTime.Now > HacMocNhaiTime(GuildEventSettings.HacMocNhai.BoTranHour))
            {
                refusal = "Đã hết thời gian bố trận.";
            }
            else if (doiHinh.Count != TranHinh(guild).Count || !doiHinh.TrueForAll(TranHinh(guild).Contains))
            {
                refusal = "Đội hình không đúng với danh sách ghi danh.";
            }
            if (refusal != null)
            {
                return HacMocNhaiInfo(account, HTTP_ERROR_CODE.INVALID_INFO, refusal);
            }
            hacMocNhaiTranHinh[guild.Info.Id] = new List<int>(doiHinh);
            return HacMocNhaiInfo(account, HTTP_ERROR_CODE.OK, string.Empty);
        }

        // Spends SoLuong tokens (VP_HacMocLenh), at most MaxHacMocLenh a day.
        private string SuDungHacMocLenh(Account account, string json)
        {
            int soLuong = JsonMapper.ToObject<HTTPDungHacMocLenhRequest>(json).SoLuong;
            HTTPGetUserInfoResponse.lienminh lienMinh = GuildDataOf(account);
            HTTPGetUserInfoResponse.vatphamtieuthu lenh = account.Data.VatPhamTieuThu.Find(v => v.Name == "VP_HacMocLenh");
            if (GuildOf(account) == null || lienMinh.HacMocNhaiEnable == 0)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Cần ghi danh Hắc Mộc Nhai trước.");
            }
            if (soLuong <= 0 || lienMinh.HacMocLenhUsed + soLuong > GuildEventSettings.HacMocNhai.MaxHacMocLenh)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Chỉ được dùng tối đa " + GuildEventSettings.HacMocNhai.MaxHacMocLenh + " Hắc Mộc Lệnh trong ngày.");
            }
            if (lenh == null || lenh.Quantity < soLuong)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Không đủ Hắc Mộc Lệnh.");
            }
            lenh.Quantity -= soLuong;
            lienMinh.HacMocLenhUsed += soLuong;
            return HacMocNhaiInfo(account, HTTP_ERROR_CODE.OK, string.Empty);
        }

        // From the battle's start, the guild's line-up (each token used raises its members' attack)
        // fights the waves in turn, fought once a day and kept.
        private List<HTTPHacMocNhaiBattleResponse.HTTPHacMocNhaiBattle> HacMocNhaiBattles(Guild guild)
        {
            if (hacMocNhaiBattles.ContainsKey(guild.Info.Id))
            {
                return hacMocNhaiBattles[guild.Info.Id];
            }
            Side side = new Side();
            side.Name = guild.Info.DisplayName;
            int used = 0;
            foreach (int aid in TranHinh(guild))
            {
                Account member = Accounts.Find(a => a.Aid == aid);
                int lenh = GuildDataOf(member).HacMocLenhUsed;
                used += lenh;
                foreach (Fighter fighter in SideOf(member).Fighters)
                {
                    fighter.Cong *= 1 + ConfigManager.GetBuffPropPerHacMocLenh(lenh) / 100f;
                    side.Fighters.Add(fighter);
                }
            }
            List<HTTPHacMocNhaiBattleResponse.HTTPHacMocNhaiBattle> battles = FightWaves(side, GuildEventSettings.HacMocNhai.Waves, "Hắc Mộc Nhai");
            battles.ForEach(b => b.HacMocLenhUsed = used);
            hacMocNhaiBattles[guild.Info.Id] = battles;
            return battles;
        }

        // The side fights the waves in turn until one beats it; each battle as the cliff's replay reads it.
        private List<HTTPHacMocNhaiBattleResponse.HTTPHacMocNhaiBattle> FightWaves(Side side, List<GuildEventSettings.Band> waves, string enemyName)
        {
            List<HTTPHacMocNhaiBattleResponse.HTTPHacMocNhaiBattle> battles = new List<HTTPHacMocNhaiBattleResponse.HTTPHacMocNhaiBattle>();
            for (int wave = 1; side.Fighters.Count > 0 && wave <= waves.Count; wave++)
            {
                GuildEventSettings.Band band = waves[wave - 1];
                Side enemies = new Side();
                enemies.Name = enemyName;
                for (int i = 0; i < band.Count; i++)
                {
                    enemies.Fighters.Add(FighterOf(band.NVDaiDien, band.Level));
                }
                KetQuaTranDau kq = Fight(side, enemies, random.Next());
                HTTPHacMocNhaiBattleResponse.HTTPHacMocNhaiBattle battle = new HTTPHacMocNhaiBattleResponse.HTTPHacMocNhaiBattle();
                battle.Name = side.Name;
                battle.Wave = wave;
                battle.KetQua = HacMocNhaiBattleOf(kq, wave);
                battles.Add(battle);
                if (kq.DoiThang != KetQuaTranDau.TeamEnum.Team1)
                {
                    break;
                }
            }
            return battles;
        }

        // The fight as the cliff's replay reads it: the enemies of each round marked with their wave.
        private static HacMocNhaiBattle HacMocNhaiBattleOf(KetQuaTranDau kq, int wave)
        {
            Func<KetQuaTranDau.HiepDau, HacMocNhaiBattle.HiepDauHacMocNhai> hiep = h =>
            {
                if (h == null)
                {
                    return null;
                }
                HacMocNhaiBattle.HiepDauHacMocNhai hiepDau = new HacMocNhaiBattle.HiepDauHacMocNhai();
                hiepDau.DoiHinh1 = h.DoiHinh1;
                hiepDau.DoiHinh2 = h.DoiHinh2.ConvertAll(v => new HacMocNhaiBattle.VoGiaHacMocNhai { Name = v.Name, Mau = v.Mau, Wave = wave });
                hiepDau.WaitingDoiHinh1 = new List<KetQuaTranDau.VoGia>();
                hiepDau.WaitingDoiHinh2 = new List<HacMocNhaiBattle.VoGiaHacMocNhai>();
                hiepDau.LuotDau = h.LuotDau;
                return hiepDau;
            };
            HacMocNhaiBattle battle = new HacMocNhaiBattle();
            battle.DoiThang = kq.DoiThang;
            battle.Team1 = kq.Team1;
            battle.Team2 = kq.Team2;
            battle.Hiep1 = hiep(kq.Hiep1);
            battle.Hiep2 = hiep(kq.Hiep2);
            battle.Hiep3 = hiep(kq.Hiep3);
            return battle;
        }

        private string GetHacMocNhaiBattle(Account account, string json)
        {
            Guild guild = GuildOf(account);
            if (guild == null || TranHinh(guild).Count == 0)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Liên minh chưa ghi danh Hắc Mộc Nhai.");
            }
            if (DateTime.Now < HacMocNhaiTime(GuildEventSettings.HacMocNhai.KhaiChienHour))
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Chưa đến giờ khai chiến.");
            }
            HTTPHacMocNhaiBattleResponse response = new HTTPHacMocNhaiBattleResponse();
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.BattleHistory = HacMocNhaiBattles(guild);
            return JsonMapper.ToJson(response);
        }

        // The waves each guild passed (its last battle won), ranked.
        private string GetHacMocNhaiLichSu(Account account, string json)
        {
            Guild own = GuildOf(account);
            if (own == null)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Cần gia nhập liên minh để tham gia Hắc Mộc Nhai.");
            }
            List<HTTPHacMocNhaiLichSuResponse.HTTPLienMinhTopInfo> top = new List<HTTPHacMocNhaiLichSuResponse.HTTPLienMinhTopInfo>();
            foreach (Guild guild in GuildSettings.Guilds)
            {
                if (!hacMocNhaiBattles.ContainsKey(guild.Info.Id) || hacMocNhaiBattles[guild.Info.Id].Count == 0)
                {
                    continue;
                }
                List<HTTPHacMocNhaiBattleResponse.HTTPHacMocNhaiBattle> battles = hacMocNhaiBattles[guild.Info.Id];
                HTTPHacMocNhaiBattleResponse.HTTPHacMocNhaiBattle last = battles[battles.Count - 1];
                HTTPHacMocNhaiLichSuResponse.HTTPLienMinhTopInfo info = new HTTPHacMocNhaiLichSuResponse.HTTPLienMinhTopInfo();
                info.Id = guild.Info.Id;
                info.Name = guild.Info.DisplayName;
                info.Level = guild.Info.Level;
                info.Wave = last.KetQua.DoiThang == KetQuaTranDau.TeamEnum.Team1 ? last.Wave : last.Wave - 1;
                info.HacMocLenhUsed = last.HacMocLenhUsed;
                top.Add(info);
            }
            top.Sort((a, b) => b.Wave - a.Wave);
            for (int i = 0; i < top.Count; i++)
            {
                top[i].Hang = i + 1;
            }
            HTTPHacMocNhaiLichSuResponse.HTTPLienMinhTopInfo ownTop = top.Find(t => t.Id == own.Info.Id);
            HTTPHacMocNhaiLichSuResponse response = new HTTPHacMocNhaiLichSuResponse();
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.TopLienMinh = top;
            response.DanhSachThamGia = TranHinh(own).ConvertAll(HacMocNhaiMember);
            response.HacMocLenhUsed = response.DanhSachThamGia.Sum(m => m.HacMocLenhUsed);
            if (ownTop != null)
            {
                response.Wave = ownTop.Wave;
                response.BestWave = ownTop.Wave;
                response.Hang = ownTop.Hang;
            }
            return JsonMapper.ToJson(response);
        }

        // Storm Shaolin, by account id and day: the three runs' scores (-1 before the start) and
        // the line-up drawn so far.
        private Dictionary<string, HTTXongPhaInfoResponse> xongPha = new Dictionary<string, HTTXongPhaInfoResponse>();

        private HTTXongPhaInfoResponse XongPha(Account account)
        {
            string key = account.Aid + "/" + DateTime.Now.Date.ToString("yyyyMMdd");
            if (!xongPha.ContainsKey(key))
            {
                xongPha[key] = new HTTXongPhaInfoResponse();
                xongPha[key].DoiHinhInfo.Aid = account.Aid;
            }
            xongPha[key].ErrorCode = HTTP_ERROR_CODE.OK;
            return xongPha[key];
        }

        // The run being played (0 to 2), or -1 before the start and after the third.
        private static int XongPhaRun(HTTXongPhaInfoResponse info)
        {
            return info.Score1 == -1 ? -1 : info.Score1 == 0 ? 0 : info.Score2 == 0 ? 1 : info.Score3 == 0 ? 2 : -1;
        }

        private void DrawXongPha(HTTPDoiHinhXongPhaInfo info)
        {
            List<string> codes = new List<string>(Config.nhanVatCfgs.Keys);
            info.RandomSelect = new List<string>();
            for (int i = 0; i < GuildEventSettings.ThieuLam.RandomCount; i++)
            {
                info.RandomSelect.Add(codes[random.Next(codes.Count)]);
            }
        }

        // Refuses a Storm-Shaolin call outside a run, or a pick once the run's line-up is full.
        private string XongPhaRefusal(Account account, bool picking)
        {
            HTTXongPhaInfoResponse info = XongPha(account);
            int run = XongPhaRun(info);
            if (GuildOf(account) == null)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Cần gia nhập liên minh để tham gia Xông phá Thiếu lâm.");
            }
            if (run == -1)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, info.Score1 == -1 ? "Chưởng môn chưa bắt đầu xông phá." : "Hôm nay chưởng môn đã xông phá đủ 3 lần.");
            }
            if (picking && info.DoiHinhInfo.DoiHinh.Count >= GuildEventSettings.ThieuLam.DoiHinhMoiLan[run])
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Đội hình đã đủ, hãy xông quan.");
            }
            return null;
        }

        private string GetThieuLamInfo(Account account, string json)
        {
            if (GuildOf(account) == null)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Cần gia nhập liên minh để tham gia Xông phá Thiếu lâm.");
            }
            return JsonMapper.ToJson(XongPha(account));
        }

        // Opens the day's runs with an empty line-up and the first draw.
        private string StartThieuLam(Account account, string json)
        {
            HTTXongPhaInfoResponse info = XongPha(account);
            if (GuildOf(account) == null || info.Score1 != -1)
            {
                return XongPhaRefusal(account, false) ?? Error(HTTP_ERROR_CODE.INVALID_INFO, "Hôm nay chưởng môn đã bắt đầu xông phá.");
            }
            info.Score1 = info.Score2 = info.Score3 = info.TotalScore = 0;
            info.DoiHinhInfo.SoLanChuyen = GuildEventSettings.ThieuLam.SoLanChuyen;
            info.DoiHinhInfo.GiaKNBChuyen = GuildEventSettings.ThieuLam.GiaKNBChuyen;
            DrawXongPha(info.DoiHinhInfo);
            return JsonMapper.ToJson(info);
        }

        private string GetXongPhaRandomList(Account account, string json)
        {
            return XongPhaRefusal(account, true) ?? JsonMapper.ToJson(XongPha(account));
        }

        // Takes one hero of the draw into the line-up and draws again.
        private string SelectXongPhaDoiHinh(Account account, string json)
        {
            string nhanVat = JsonMapper.ToObject<HTTPSelectDoiHinhXongPhaRequest>(json).SelectNhanVat;
            HTTPDoiHinhXongPhaInfo info = XongPha(account).DoiHinhInfo;
            string refusal = XongPhaRefusal(account, true);
            if (refusal == null && !info.RandomSelect.Contains(nhanVat))
            {
                refusal = Error(HTTP_ERROR_CODE.INVALID_INFO, "Đệ tử không có trong lượt chọn.");
            }
            if (refusal != null)
            {
                return refusal;
            }
            info.DoiHinh.Add(nhanVat);
            DrawXongPha(info);
            return JsonMapper.ToJson(XongPha(account));
        }

        // A new draw for GiaKNBChuyen gold, while redraws are left.
        private string NewXongPhaRandomList(Account account, string json)
        {
            HTTPDoiHinhXongPhaInfo info = XongPha(account).DoiHinhInfo;
            string refusal = XongPhaRefusal(account, true);
            if (refusal == null && info.SoLanChuyen <= 0)
            {
                refusal = Error(HTTP_ERROR_CODE.INVALID_INFO, "Hôm nay chưởng môn đã hết lượt đổi.");
            }
            if (refusal == null && account.Data.Account.Vang < info.GiaKNBChuyen)
            {
                refusal = Error(HTTP_ERROR_CODE.INVALID_INFO, "Chưởng môn không đủ vàng.");
            }
            if (refusal != null)
            {
                return refusal;
            }
            account.Data.Account.Vang -= info.GiaKNBChuyen;
            info.SoLanChuyen--;
            DrawXongPha(info);
            HTTPDanhThieuLamResponse response = new HTTPDanhThieuLamResponse();
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.UpdateXongPhaResponse = XongPha(account);
            response.PhanThuong.UpdateUserInfo = CurrentData(account);
            return JsonMapper.ToJson(response);
        }

        // The run's line-up, at the event's level, fights the waves; the waves beaten score their
        // points (a run fought scores at least one) and the run's reward is given.
        private string DanhThieuLam(Account account, string json)
        {
            GuildEventSettings.ThieuLamSettings settings = GuildEventSettings.ThieuLam;
            HTTXongPhaInfoResponse info = XongPha(account);
            string refusal = XongPhaRefusal(account, false);
            int run = XongPhaRun(info);
            if (refusal == null && info.DoiHinhInfo.DoiHinh.Count < settings.DoiHinhMoiLan[run])
            {
                refusal = Error(HTTP_ERROR_CODE.INVALID_INFO, "Cần chọn đủ " + settings.DoiHinhMoiLan[run] + " đệ tử để xông quan.");
            }
            if (refusal != null)
            {
                return refusal;
            }
            Side side = new Side();
            side.Name = account.Data.Account.DisplayName;
            side.AccountID = account.User;
            info.DoiHinhInfo.DoiHinh.ForEach(code => side.Fighters.Add(FighterOf(code, settings.Level)));
            // Each bond of the line-up (its heroes all drawn), as ThieuLamForm shows it, adds BuffPerDuyenPhan % to every stat.
            int buff = info.BuffPerDuyenPhan * info.DoiHinhInfo.DoiHinh.Sum(code => Config.nhanVatCfgs[code].DuyenPhan.Count(d => d.DoiTuong.All(info.DoiHinhInfo.DoiHinh.Contains)));
            side.Fighters.ForEach(f => { f.Mau += f.Mau * buff / 100; f.Cong *= 1 + buff / 100f; f.Thu *= 1 + buff / 100f; f.NoiLuc *= 1 + buff / 100f; });
            HTTPDanhThieuLamResponse response = new HTTPDanhThieuLamResponse();
            response.BattleHistory = FightWaves(side, settings.Waves, "Thiếu Lâm");
            int score = 1;
            foreach (HTTPHacMocNhaiBattleResponse.HTTPHacMocNhaiBattle battle in response.BattleHistory)
            {
                score += battle.KetQua.DoiThang == KetQuaTranDau.TeamEnum.Team1 ? settings.Waves[battle.Wave - 1].DiemThuong : 0;
            }
            switch (run)
            {
                case 0: info.Score1 = score; break;
                case 1: info.Score2 = score; break;
                default: info.Score3 = score; break;
            }
            info.TotalScore += score;
            if (run < 2)
            {
                DrawXongPha(info.DoiHinhInfo);
            }
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.UpdateXongPhaResponse = info;
            response.PhanThuong.PhanThuongList = GiveAll(account, settings.PhanThuong, 1);
            response.PhanThuong.UpdateUserInfo = CurrentData(account);
            return JsonMapper.ToJson(response);
        }

        private string GetHuongDanThieuLam(Account account, string json)
        {
            HTTXongPhaInfoResponse response = new HTTXongPhaInfoResponse();
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.ErrorMsg = GuildEventSettings.ThieuLam.HuongDan;
            return JsonMapper.ToJson(response);
        }

        // A guild's score: its ten best members' totals of the day; the members, best first.
        private MyThieuLamLienMinhScore XongPhaScore(Guild guild)
        {
            MyThieuLamLienMinhScore score = new MyThieuLamLienMinhScore();
            foreach (string user in guild.Members)
            {
                Account member = FindAccount(user);
                ThieuLamThanhVienScore thanhVien = new ThieuLamThanhVienScore();
                thanhVien.Name = member.Data.Account.DisplayName;
                thanhVien.Score = Math.Max(0, XongPha(member).TotalScore);
                score.DanhSach.Add(thanhVien);
            }
            score.DanhSach.Sort((a, b) => b.Score - a.Score);
            score.Score = score.DanhSach.Take(10).Sum(t => t.Score);
            return score;
        }

        // The guilds ranked by their scores, as many as there are prizes, and the account's guild.
        private string GetTopXongPha(Account account, string json)
        {
            Guild own = GuildOf(account);
            if (own == null)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Cần gia nhập liên minh để tham gia Xông phá Thiếu lâm.");
            }
            HTTPTopXongPhaResponse response = new HTTPTopXongPhaResponse();
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            foreach (Guild guild in GuildSettings.Guilds)
            {
                ThieuLamLienMinhScore top = new ThieuLamLienMinhScore();
                top.LienMinhName = guild.Info.DisplayName;
                top.Score = XongPhaScore(guild).Score;
                response.DanhSachTop.Add(top);
            }
            response.DanhSachTop = response.DanhSachTop.OrderByDescending(t => t.Score).Take(GuildEventSettings.ThieuLam.Prizes.Count).ToList();
            response.DanhSachPhanThuong = GuildEventSettings.ThieuLam.Prizes;
            response.MyLienMinhScore = XongPhaScore(own);
            return JsonMapper.ToJson(response);
        }

        // The guild war: the bracket, each guild's rows and war orders (by guild id), and by match
        // the duels of each row and the rows as they fought ("match/guild/row"; row 4 is the
        // decider, all rows together).
        private HTTPGiaiDauBangChienInfo bangChien;
        private Dictionary<int, HTTPBoTranBangChienInfo> boTranBangChien = new Dictionary<int, HTTPBoTranBangChienInfo>();
        private Dictionary<string, List<CapDauTapThe>> bangChienDuels = new Dictionary<string, List<CapDauTapThe>>();
        private Dictionary<string, List<int>> bangChienRows = new Dictionary<string, List<int>>();

        private DateTime BangChienTime()
        {
            return DateTime.Now.Date.AddHours(GuildEventSettings.BangChien.Hour);
        }

        // The guild's three rows: every member placed, a new one in the shortest row.
        private HTTPBoTranBangChienInfo BoTran(Guild guild)
        {
            if (!boTranBangChien.ContainsKey(guild.Info.Id))
            {
                boTranBangChien[guild.Info.Id] = new HTTPBoTranBangChienInfo();
            }
            HTTPBoTranBangChienInfo boTran = boTranBangChien[guild.Info.Id];
            List<List<HTTPBoTranBangChienInfo.BCPlayerInfo>> rows = BoTranRows(boTran);
            rows.ForEach(r => r.RemoveAll(p => !guild.Members.Exists(u => FindAccount(u).Aid == p.PlayerAid)));
            foreach (string user in guild.Members)
            {
                Account member = FindAccount(user);
                if (!rows.Exists(r => r.Exists(p => p.PlayerAid == member.Aid)))
                {
                    HTTPBoTranBangChienInfo.BCPlayerInfo player = new HTTPBoTranBangChienInfo.BCPlayerInfo();
                    player.PlayerAid = member.Aid;
                    player.PlayerName = member.Data.Account.DisplayName;
                    rows.OrderBy(r => r.Count).First().Add(player);
                }
            }
            return boTran;
        }

        private static List<List<HTTPBoTranBangChienInfo.BCPlayerInfo>> BoTranRows(HTTPBoTranBangChienInfo boTran)
        {
            return new List<List<HTTPBoTranBangChienInfo.BCPlayerInfo>> { boTran.ListBoTranHang1, boTran.ListBoTranHang2, boTran.ListBoTranHang3 };
        }

        private int GuildServer(Guild guild)
        {
            return FindAccount(guild.Leader).Servers[0];
        }

        private HTTPTranDauBangChien BangChienMatch(int id, Guild guild1, Guild guild2)
        {
            HTTPTranDauBangChien tran = new HTTPTranDauBangChien();
            tran.ID = id;
            tran.Server1 = GuildServer(guild1);
            tran.Server1Name = Settings.Servers.Find(sv => sv.ServerID == tran.Server1).Name;
            tran.LienMinh1ID = guild1.Info.Id;
            tran.LienMinh1Name = guild1.Info.DisplayName;
            tran.StatusChinh = KetQuaTranDauLienServer.CHUA_DAU;
            if (guild2 == null)
            {
                tran.StatusChinh = KetQuaTranDauLienServer.PLAYER1_WIN;
                return tran;
            }
            tran.Server2 = GuildServer(guild2);
            tran.Server2Name = Settings.Servers.Find(sv => sv.ServerID == tran.Server2).Name;
            tran.LienMinh2ID = guild2.Info.Id;
            tran.LienMinh2Name = guild2.Info.DisplayName;
            return tran;
        }

        // One row of a match: the members of each side take turns, the winner of a duel staying on;
        // the side with members left wins (0: neither side had any).
        private int FightBangChienRow(HTTPTranDauBangChien tran, int hang, float buff1, float buff2)
        {
            List<int>[] players = new List<int>[2];
            int[] lienMinh = { tran.LienMinh1ID, tran.LienMinh2ID };
            for (int side = 0; side < 2; side++)
            {
                List<List<HTTPBoTranBangChienInfo.BCPlayerInfo>> rows = BoTranRows(BoTran(FindGuild(lienMinh[side])));
                players[side] = (hang == 4 ? rows.SelectMany(r => r) : rows[hang - 1]).Select(p => p.PlayerAid).ToList();
                bangChienRows[tran.ID + "/" + lienMinh[side] + "/" + hang] = players[side];
            }
            Func<int, float, Side> sideOf = (aid, buff) =>
            {
                Side side = SideOf(Accounts.Find(a => a.Aid == aid));
                side.Fighters.ForEach(f => f.Cong *= 1 + buff / 100f);
                return side;
            };
            List<CapDauTapThe> duels = new List<CapDauTapThe>();
            int i = 0, j = 0;
            while (i < players[0].Count && j < players[1].Count)
            {
                KetQuaTranDau kq = Fight(sideOf(players[0][i], buff1), sideOf(players[1][j], buff2), random.Next());
                CapDauTapThe duel = new CapDauTapThe();
                duel.DoiThang = kq.DoiThang;
                duel.Team1 = kq.Team1;
                duel.Team2 = kq.Team2;
                duel.Hiep1 = kq.Hiep1;
                duel.Hiep2 = kq.Hiep2;
                duel.Hiep3 = kq.Hiep3;
                duel.WaitDoiHinh1 = new List<KetQuaTranDau.VoGia>();
                duel.WaitDoiHinh2 = new List<KetQuaTranDau.VoGia>();
                duel.BuaChuBiThuatMP1 = new List<KetQuaTranDau.VoCongBuffAll>();
                duel.BuaChuBiThuatMP2 = new List<KetQuaTranDau.VoCongBuffAll>();
                duels.Add(duel);
                if (kq.DoiThang == KetQuaTranDau.TeamEnum.Team1)
                {
                    j++;
                }
                else
                {
                    i++;
                }
            }
            bangChienDuels[tran.ID + "/" + hang] = duels;
            return players[0].Count + players[1].Count == 0 ? 0 : i < players[0].Count ? 1 : 2;
        }

        // A match: rows 1 to 3, two won of them takes it, else the decider; the guilds' war orders
        // raise their attack and their breaking orders lower the other's.
        private void FightBangChien(HTTPTranDauBangChien tran)
        {
            GuildEventSettings.BangChienSettings settings = GuildEventSettings.BangChien;
            Func<int, Func<HTTPBoTranBangChienInfo.BCQuanLenhInfo, int>, int> orders = (id, count) => BoTran(FindGuild(id)).ListDongGopQuanLenh.Sum(count);
            tran.TyLePlayer1Buff = orders(tran.LienMinh1ID, q => q.QuanLenh) * settings.BuffPerQuanLenh;
            tran.TyLePlayer2Buff = orders(tran.LienMinh2ID, q => q.QuanLenh) * settings.BuffPerQuanLenh;
            tran.TyLePlayer1Debuff = orders(tran.LienMinh2ID, q => q.PhaQuanLenh) * settings.DebuffPerPhaQuanLenh;
            tran.TyLePlayer2Debuff = orders(tran.LienMinh1ID, q => q.PhaQuanLenh) * settings.DebuffPerPhaQuanLenh;
            float buff1 = tran.TyLePlayer1Buff - tran.TyLePlayer1Debuff, buff2 = tran.TyLePlayer2Buff - tran.TyLePlayer2Debuff;
            int[] results = { FightBangChienRow(tran, 1, buff1, buff2), FightBangChienRow(tran, 2, buff1, buff2), FightBangChienRow(tran, 3, buff1, buff2) };
            tran.StatusTran1 = (KetQuaHiepDauBangChien)results[0];
            tran.StatusTran2 = (KetQuaHiepDauBangChien)results[1];
            tran.StatusTran3 = (KetQuaHiepDauBangChien)results[2];
            int won1 = results.Count(r => r == 1), won2 = results.Count(r => r == 2);
            int winner = won1 != won2 ? (won1 > won2 ? 1 : 2) : FightBangChienRow(tran, 4, buff1, buff2);
            tran.StatusChinh = winner == 2 ? KetQuaTranDauLienServer.PLAYER2_WIN : KetQuaTranDauLienServer.PLAYER1_WIN;
        }

        // The bracket: the first round fought when first shown, each later one of the winners
        // fought from the war's hour today.
        private HTTPGiaiDauBangChienInfo GiaiBangChien()
        {
            GuildEventSettings.BangChienSettings settings = GuildEventSettings.BangChien;
            if (bangChien == null)
            {
                bangChien = new HTTPGiaiDauBangChienInfo();
                bangChien.TheLe = settings.TheLe;
                HTTPVongDauBangChien vongMot = new HTTPVongDauBangChien();
                settings.VongMot.ForEach(pair => vongMot.ListTranDau.Add(BangChienMatch(vongMot.ListTranDau.Count + 1, FindGuild(pair[0]), FindGuild(pair[1]))));
                vongMot.ListTranDau.FindAll(t => t.StatusChinh == KetQuaTranDauLienServer.CHUA_DAU).ForEach(FightBangChien);
                bangChien.ListVongDau.Add(vongMot);
            }
            HTTPVongDauBangChien last = bangChien.ListVongDau[bangChien.ListVongDau.Count - 1];
            while (last.ListTranDau.Count > 1 || last.ListTranDau.Exists(t => t.StatusChinh == KetQuaTranDauLienServer.CHUA_DAU))
            {
                if (last.ListTranDau.Exists(t => t.StatusChinh == KetQuaTranDauLienServer.CHUA_DAU))
                {
                    if (DateTime.Now < BangChienTime())
                    {
                        break;
                    }
                    last.ListTranDau.FindAll(t => t.StatusChinh == KetQuaTranDauLienServer.CHUA_DAU).ForEach(FightBangChien);
                    continue;
                }
                List<int> winners = last.ListTranDau.ConvertAll(t => t.StatusChinh == KetQuaTranDauLienServer.PLAYER1_WIN ? t.LienMinh1ID : t.LienMinh2ID);
                int id = bangChien.ListVongDau.Sum(v => v.ListTranDau.Count);
                last = new HTTPVongDauBangChien();
                for (int i = 0; i < winners.Count; i += 2)
                {
                    last.ListTranDau.Add(BangChienMatch(++id, FindGuild(winners[i]), i + 1 < winners.Count ? FindGuild(winners[i + 1]) : null));
                }
                bangChien.ListVongDau.Add(last);
            }
            HTTPTranDauBangChien chungKet = last.ListTranDau[0];
            bangChien.ThongTinTiepTheo = chungKet.StatusChinh == KetQuaTranDauLienServer.CHUA_DAU
                ? "Vòng " + bangChien.ListVongDau.Count + " khai chiến lúc " + BangChienTime().ToString("HH:mm") + " hôm nay."
                : (chungKet.StatusChinh == KetQuaTranDauLienServer.PLAYER1_WIN ? chungKet.LienMinh1Name : chungKet.LienMinh2Name) + " là Thiên Hạ Đệ Nhất Bang.";
            return bangChien;
        }

        private HTTPTranDauBangChien FindBangChienMatch(int id)
        {
            return GiaiBangChien().ListVongDau.SelectMany(v => v.ListTranDau).FirstOrDefault(t => t.ID == id);
        }

        private string GetInfoBangChien(Account account, string json)
        {
            Guild guild = FindGuild(JsonMapper.ToObject<HTTPGetInfoBangChienRequest>(json).LienMinhID);
            HTTPGetInfoBangChienResponse response = new HTTPGetInfoBangChienResponse();
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.TimeBangChien = BangChienTime();
            response.GiaiBangChien = GiaiBangChien();
            response.BoTranBangChien = guild == null ? new HTTPBoTranBangChienInfo() : BoTran(guild);
            return JsonMapper.ToJson(response);
        }

        // Refuses a war call of one not in that guild, or once the war has begun.
        private string BangChienRefusal(Account account, int lienMinhId)
        {
            Guild guild = GuildOf(account);
            if (guild == null || guild.Info.Id != lienMinhId)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Chưởng môn không ở trong liên minh này.");
            }
            if (DateTime.Now >= BangChienTime())
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Bang chiến đã khai chiến.");
            }
            return null;
        }

        // Hands in all the war orders and breaking orders held, for the guild's coming match.
        private string BangChienNopQuanLenh(Account account, string json)
        {
            HTTPNopQuanLenhBangChienRequest request = JsonMapper.ToObject<HTTPNopQuanLenhBangChienRequest>(json);
            HTTPGetUserInfoResponse.vatphamtieuthu quanLenh = Item(account, v => v.Name == "VP_QuanLenh" && v.ID == request.QuanLenhID);
            HTTPGetUserInfoResponse.vatphamtieuthu phaQuanLenh = Item(account, v => v.Name == "VP_PhaQuanLenh" && v.ID == request.PhaQuanLenhID);
            string refusal = BangChienRefusal(account, request.LienMinhID);
            if (refusal == null && quanLenh == null && phaQuanLenh == null)
            {
                refusal = Error(HTTP_ERROR_CODE.INVALID_INFO, "Chưởng môn đã hết Quân lệnh và Phá quân lệnh");
            }
            if (refusal != null)
            {
                return refusal;
            }
            HTTPBoTranBangChienInfo boTran = BoTran(GuildOf(account));
            HTTPBoTranBangChienInfo.BCQuanLenhInfo nop = boTran.ListDongGopQuanLenh.Find(q => q.Aid == account.Aid);
            if (nop == null)
            {
                nop = new HTTPBoTranBangChienInfo.BCQuanLenhInfo();
                nop.Aid = account.Aid;
                nop.Name = account.Data.Account.DisplayName;
                boTran.ListDongGopQuanLenh.Add(nop);
            }
            nop.QuanLenh += quanLenh == null ? 0 : quanLenh.Quantity;
            nop.PhaQuanLenh += phaQuanLenh == null ? 0 : phaQuanLenh.Quantity;
            (quanLenh ?? phaQuanLenh).Quantity = 0;
            (phaQuanLenh ?? quanLenh).Quantity = 0;
            HTTPNopQuanLenhBangChienResponse response = new HTTPNopQuanLenhBangChienResponse();
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.BoTranBangChien = boTran;
            response.UpdateUserInfo = GuildUserInfo(account);
            return JsonMapper.ToJson(response);
        }

        // The leader orders the members in the three rows; every member once.
        private string BangChienBoTran(Account account, string json)
        {
            HTTPBoTranBangChienRequest request = JsonMapper.ToObject<HTTPBoTranBangChienRequest>(json);
            Guild guild = GuildOf(account);
            string refusal = BangChienRefusal(account, request.LienMinhID) ?? NotLeader(account, guild);
            if (refusal != null)
            {
                return refusal;
            }
            HTTPBoTranBangChienInfo boTran = BoTran(guild);
            Func<HTTPBoTranBangChienInfo, IEnumerable<int>> aids = b => BoTranRows(b).SelectMany(r => r).Select(p => p.PlayerAid).OrderBy(a => a);
            if (!aids(request.BoTranBangChien).SequenceEqual(aids(boTran)))
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Bố trận phải có đủ các thành viên của liên minh.");
            }
            boTran.ListBoTranHang1 = request.BoTranBangChien.ListBoTranHang1;
            boTran.ListBoTranHang2 = request.BoTranBangChien.ListBoTranHang2;
            boTran.ListBoTranHang3 = request.BoTranBangChien.ListBoTranHang3;
            HTTPBoTranBangChienResponse response = new HTTPBoTranBangChienResponse();
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.BoTranBangChien = boTran;
            return JsonMapper.ToJson(response);
        }

        // A fought row of a match (Hang 4: the decider), its duels for the replay.
        private string GetTranDauBangChien(Account account, string json)
        {
            HTTPTranDauBangChienRequest request = JsonMapper.ToObject<HTTPTranDauBangChienRequest>(json);
            HTTPTranDauBangChien tran = FindBangChienMatch(request.TranDauID);
            List<CapDauTapThe> duels;
            if (tran == null || !bangChienDuels.TryGetValue(tran.ID + "/" + request.Hang, out duels))
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, tran == null ? "Trận đấu không tồn tại." : "Trận đấu chưa diễn ra.");
            }
            HTTPTranDauTapTheResponse response = new HTTPTranDauTapTheResponse();
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.TranDauID = tran.ID;
            response.ListKetQua = duels;
            response.Server1ID = tran.Server1;
            response.Server2ID = tran.Server2;
            response.Server1Name = "s" + tran.Server1 + "." + tran.LienMinh1Name;
            response.Server2Name = "s" + tran.Server2 + "." + tran.LienMinh2Name;
            response.Server1KhiThe = (int)tran.TyLePlayer1Buff;
            response.Server2KhiThe = (int)tran.TyLePlayer2Buff;
            response.DoiThang = tran.StatusChinh == KetQuaTranDauLienServer.PLAYER1_WIN ? 1 : 2;
            response.VongDau = GiaiBangChien().ListVongDau.FindIndex(v => v.ListTranDau.Contains(tran)) + 1;
            return JsonMapper.ToJson(response);
        }

        // A guild's line-ups in a match: all its members (Hang 0), or one row as it fought.
        private string DoiHinhBangChien(string json)
        {
            HTTPDoiHinhTranBangChienRequest request = JsonMapper.ToObject<HTTPDoiHinhTranBangChienRequest>(json);
            Guild guild = FindGuild(request.LienMinhID);
            List<int> aids;
            if (guild == null || FindBangChienMatch(request.TranDauID) == null)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Trận đấu không tồn tại.");
            }
            if (request.Hang == 0)
            {
                aids = BoTranRows(BoTran(guild)).SelectMany(r => r).Select(p => p.PlayerAid).ToList();
            }
            else if (!bangChienRows.TryGetValue(request.TranDauID + "/" + guild.Info.Id + "/" + request.Hang, out aids))
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Trận đấu chưa diễn ra.");
            }
            HTTPDoiHinhTranBangChienResponse response = new HTTPDoiHinhTranBangChienResponse();
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            // On success the client reads the server's id from the message field.
            response.ErrorMsg = request.ServerID.ToString();
            response.DanhSachDoiHinh = aids.ConvertAll(aid =>
            {
                Account member = Accounts.Find(a => a.Aid == aid);
                HTTPDoiHinhDoiThuResponse doiHinh = new HTTPDoiHinhDoiThuResponse();
                doiHinh.DoiThuId = aid;
                doiHinh.DoiThuName = member.Data.Account.DisplayName;
                doiHinh.DoiThuLevel = member.Data.Account.Level;
                doiHinh.LienMinhInfo = GuildInfo(guild);
                doiHinh.DoiHinhInfo = member.Data;
                return doiHinh;
            });
            return JsonMapper.ToJson(response);
        }

        private string DoiHinhBangChienLienServer(Account account, string json)
        {
            return DoiHinhBangChien(json);
        }

        private string DoiHinhTranBangChienLienServer(Account account, string json)
        {
            return DoiHinhBangChien(json);
        }
    }
}
