/*
 * Stand-in for the game's server: the guild events of LienMinhForm: the bandit raid (Khấu tặc,
 * Hoàng bảng), Black Wood Cliff (Hắc mộc nhai), Storm Shaolin (Xông phá Thiếu lâm) and the
 * cross-server guild war (Bang chiến). Their settings are seeded from data/guildevents.json; every
 * battle is the server's one fight.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using LitJson;

namespace GameServer
{
    // data/guildevents.json
    public class GuildEventSettings
    {
        public KhauTacSettings KhauTac = new KhauTacSettings();

        public class KhauTacSettings
        {
            // The raid opens each day at this hour.
            public int OpenHour;
            public int CooldownSeconds;
            public int CostSkipCoolDown;
            public int BacPerWin;
            public List<Band> Bands = new List<Band>();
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
            get
            {
                if (guildEventSettings == null)
                {
                    guildEventSettings = JsonMapper.ToObject<GuildEventSettings>(File.ReadAllText(Path.Combine(DataDir, "guildevents.json")));
                }
                return guildEventSettings;
            }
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
    }
}
