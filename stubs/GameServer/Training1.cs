/*
 * Part of the stand-in for the game's server: the first half of the training hub (Luyện công):
 * the world mini-boss and the bronze man (Đồng nhân), which every account fights together, the
 * famous mountains (Danh sơn), the blood tower (Huyết chiến) and the Five Peaks relay (Ngũ nhạc).
 * Bosses, costs and rewards are in data/training1.json.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LitJson;

namespace GameServer
{
    // data/training1.json
    public class Training1Settings
    {
        // The world mini-boss: its fighter, level and blood.
        public string MiniBoss;
        public int MiniBossLevel;
        public long MiniBossMau;
        // The bronze man: its fighter, level and blood, and the gold a fight before the wait is over
        // costs (RapidRespawn, RespawnAndBuffUpAttack); a buffed respawn raises attack by this part.
        public string DongNhan;
        public int DongNhanLevel;
        public long DongNhanMau;
        public Dictionary<string, int> DongNhanCostRespawn = new Dictionary<string, int>();
        public float DongNhanBuffCong;
    }

    // A boss every account fights: the blood it has left, who hit it and how hard, the blows in
    // order, and when each account last fought it.
    public class BossHunt
    {
        public class Hit
        {
            public int Id;
            public Account Account;
            public string Leader;
            public long Damage;
        }

        public long Mau;
        public long MauOrig;
        public DateTime Start = DateTime.Now.AddMinutes(-30);
        public DateTime Killed = DateTime.MinValue;
        public List<Hit> Hits = new List<Hit>();
        public Dictionary<string, DateTime> LastBattle = new Dictionary<string, DateTime>();

        public BossHunt(long mau)
        {
            Mau = MauOrig = mau;
        }

        public List<Hit> HitsOf(Account account)
        {
            return Hits.FindAll(h => h.Account == account);
        }

        public long TotalOf(Account account)
        {
            return HitsOf(account).Sum(h => h.Damage);
        }

        // Every account that hit it, the hardest hitter first.
        public List<Account> Ranking()
        {
            return Hits.Select(h => h.Account).Distinct().OrderByDescending(a => TotalOf(a)).ToList();
        }

        public DateTime LastBattleOf(Account account)
        {
            DateTime last;
            return LastBattle.TryGetValue(account.User, out last) ? last : DateTime.MinValue;
        }

        // A row of the top list or of the latest blows, with the fields the client's classes of
        // both bosses share (MonPhaiTop, MiniBossHit, DongNhanQuanAnhHit), read as T.
        public class Row
        {
            public int Id;
            public int Aid;
            public string Name;
            public string Leader;
            public int Level;
            public long ThuongTon;
            public int HitCount;
            public long TotalThuongTon;
            public bool IsLastHit;
            public bool IsPhatHien;
        }

        private static T As<T>(Row row)
        {
            return JsonMapper.ToObject<T>(JsonMapper.ToJson(row));
        }

        // The hitters, the hardest first; the finder and, once it is dead, the killer marked.
        public List<T> Top<T>()
        {
            return Ranking().Select(a => As<T>(new Row
            {
                Aid = a.Aid,
                Name = a.Data.Account.DisplayName,
                Level = a.Data.Account.Level,
                HitCount = HitsOf(a).Count,
                TotalThuongTon = TotalOf(a),
                IsPhatHien = Hits[0].Account == a,
                IsLastHit = Mau <= 0 && Hits[Hits.Count - 1].Account == a,
            })).ToList();
        }

        // The last ten blows, each with its hitter's count and total up to then.
        public List<T> Queue<T>()
        {
            return Hits.Skip(Math.Max(0, Hits.Count - 10)).Select(hit => As<T>(new Row
            {
                Id = hit.Id,
                Aid = hit.Account.Aid,
                Name = hit.Account.Data.Account.DisplayName,
                Leader = hit.Leader,
                ThuongTon = hit.Damage,
                HitCount = Hits.Count(h => h.Account == hit.Account && h.Id <= hit.Id),
                TotalThuongTon = Hits.Where(h => h.Account == hit.Account && h.Id <= hit.Id).Sum(h => h.Damage),
            })).ToList();
        }
    }

    public partial class World
    {
        private Training1Settings training1;
        private BossHunt miniBoss;
        private BossHunt dongNhan;

        public Training1Settings Training1
        {
            get
            {
                if (training1 == null)
                {
                    training1 = JsonMapper.ToObject<Training1Settings>(File.ReadAllText(Path.Combine(DataDir, "training1.json")));
                }
                return training1;
            }
        }

        public BossHunt MiniBossHunt
        {
            get { return miniBoss ?? (miniBoss = new BossHunt(Training1.MiniBossMau)); }
        }

        public BossHunt DongNhanHunt
        {
            get { return dongNhan ?? (dongNhan = new BossHunt(Training1.DongNhanMau)); }
        }

        // The account's line-up fights the boss with the blood it has left; the blood its blows took
        // is the hit, counted for the account (the boss dies at zero), and paid in silver.
        private BossHunt.Hit StrikeBoss(Account account, BossHunt hunt, string name, string boss, int level, float congRate, out KetQuaTranDau kq, out HTTPDanhSachPhanThuongResponse reward)
        {
            Side side = SideOf(account);
            side.Fighters.ForEach(f => f.Cong *= congRate);
            Side bossSide = new Side();
            bossSide.Name = name;
            Fighter fighter = FighterOf(boss, level);
            fighter.Mau = hunt.Mau;
            bossSide.Fighters.Add(fighter);
            kq = Fight(side, bossSide, random.Next());
            long damage = new[] { kq.Hiep1, kq.Hiep2, kq.Hiep3 }
                .Where(h => h != null && h.LuotDau != null)
                .SelectMany(h => h.LuotDau)
                .Where(l => l.DoiTanCong == KetQuaTranDau.TeamEnum.Team1 && l.DanhSachThuongTon != null)
                .SelectMany(l => l.DanhSachThuongTon)
                .Sum(t => t.Value);

            BossHunt.Hit hit = new BossHunt.Hit();
            hit.Id = hunt.Hits.Count + 1;
            hit.Account = account;
            hit.Leader = side.Fighters[0].Name;
            hit.Damage = Math.Min(damage, hunt.Mau);
            hunt.Hits.Add(hit);
            hunt.Mau -= hit.Damage;
            if (hunt.Mau <= 0)
            {
                hunt.Killed = DateTime.Now;
            }
            hunt.LastBattle[account.User] = DateTime.Now;

            HTTPDanhSachPhanThuongResponse.PhanThuong bac = new HTTPDanhSachPhanThuongResponse.PhanThuong();
            bac.Loai = HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.BAC;
            bac.Name = "Bac";
            bac.Count = (int)(hit.Damage / 10);
            bac.Level = 1;
            Give(account, bac);
            reward = new HTTPDanhSachPhanThuongResponse();
            reward.ErrorCode = HTTP_ERROR_CODE.OK;
            reward.PhanThuongList = new List<HTTPDanhSachPhanThuongResponse.PhanThuong> { bac };
            reward.UpdateUserInfo = CurrentData(account);
            return hit;
        }

        // ---- O1: the world mini-boss ----

        // While the boss lives: its blood, the top hitters and the latest blows; once it is dead
        // (MauBossOrig 0): the last hunt's top ten.
        private HTTPMiniBossResponse MiniBossOf(Account account)
        {
            BossHunt hunt = MiniBossHunt;
            HTTPMiniBossResponse info = new HTTPMiniBossResponse();
            info.ErrorCode = HTTP_ERROR_CODE.OK;
            info.BossName = Training1.MiniBoss;
            info.ServerTime = DateTime.Now;
            info.LastMiniBoss = hunt.Start;
            info.MauBoss = Math.Max(0, hunt.Mau);
            info.MauBossOrig = hunt.Mau > 0 ? hunt.MauOrig : 0;
            info.HitCount = hunt.HitsOf(account).Count;
            info.TotalThuongTon = hunt.TotalOf(account);
            DateTime last = hunt.LastBattleOf(account);
            info.NextBattleTime = last == DateTime.MinValue ? DateTime.MinValue : last + ConfigManager.TimeBetweenMiniBossBattle;
            List<HTTPMiniBossResponse.MonPhaiTop> top = hunt.Top<HTTPMiniBossResponse.MonPhaiTop>();
            info.TopHits1 = top.ElementAtOrDefault(0);
            info.TopHits2 = top.ElementAtOrDefault(1);
            info.TopHits3 = top.ElementAtOrDefault(2);
            info.lastTop10 = hunt.Mau > 0 ? new List<HTTPMiniBossResponse.MonPhaiTop>() : top.Take(10).ToList();
            info.QueueHits = hunt.Queue<HTTPMiniBossResponse.MiniBossHit>();
            return info;
        }

        private string GetMiniBossInfo(Account account, string json)
        {
            return JsonMapper.ToJson(MiniBossOf(account));
        }

        private string DanhMiniBoss(Account account, string json)
        {
            BossHunt hunt = MiniBossHunt;
            if (hunt.Mau <= 0)
            {
                return Refuse("Boss đã bị tiêu diệt.");
            }
            TimeSpan wait = hunt.LastBattleOf(account) + ConfigManager.TimeBetweenMiniBossBattle - DateTime.Now;
            if (hunt.LastBattleOf(account) != DateTime.MinValue && wait > TimeSpan.Zero)
            {
                return Refuse("Chưa hết thời gian chờ, đợi " + Math.Ceiling(wait.TotalSeconds) + " giây.");
            }
            if (SideOf(account).Fighters.Count == 0)
            {
                return Refuse("Đội hình chưa có đệ tử nào.");
            }
            KetQuaTranDau kq;
            HTTPDanhSachPhanThuongResponse reward;
            BossHunt.Hit hit = StrikeBoss(account, hunt, "Boss", Training1.MiniBoss, Training1.MiniBossLevel, 1f, out kq, out reward);

            HTTPDanhMiniBossResponse response = new HTTPDanhMiniBossResponse();
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.MiniBossResponse = MiniBossOf(account);
            response.BattleReplay = kq;
            response.LastThuongTon = hit.Damage;
            response.PhanThuong = reward;
            return JsonMapper.ToJson(response);
        }

        // ---- O3: the bronze man (Đồng nhân) ----

        // The bronze man as the page and DongNhanForm read it. Once it is dead, the next one comes at
        // the same hour the next day, and the last hunt's top ten shows until then.
        private HTTPDongNhanResponse DongNhanOf(Account account)
        {
            BossHunt hunt = DongNhanHunt;
            HTTPDongNhanResponse info = new HTTPDongNhanResponse();
            info.ErrorCode = HTTP_ERROR_CODE.OK;
            info.LevelDongNhan = Training1.DongNhanLevel;
            info.MauDongNhan = Math.Max(0, hunt.Mau);
            info.MauDongNhanOrig = hunt.MauOrig;
            info.TimeStartDongNhan = hunt.Mau > 0 ? hunt.Start : hunt.Start.AddDays(1);
            info.DurationLastBattle = hunt.Mau > 0 ? 0 : (int)(hunt.Killed - hunt.Start).TotalMinutes;
            info.ServerTime = DateTime.Now;
            info.CostRespawn = Training1.DongNhanCostRespawn;
            info.LastBattleTime = hunt.LastBattleOf(account);
            info.LuotDanh = hunt.HitsOf(account).Count;
            info.TotalThuongTon = hunt.TotalOf(account);
            List<HTTPDongNhanResponse.MonPhaiTop> top = hunt.Top<HTTPDongNhanResponse.MonPhaiTop>();
            info.TopHits = top.FirstOrDefault();
            info.lastTop10 = hunt.Mau > 0 ? new List<HTTPDongNhanResponse.MonPhaiTop>() : top.Take(10).ToList();
            info.QueueHits = hunt.Queue<HTTPDongNhanResponse.DongNhanQuanAnhHit>();
            return info;
        }

        private string GetDongNhanInfo(Account account, string json)
        {
            if (account.Data.Account.Level < 13)
            {
                return Refuse("Môn phái cần đạt cấp 13 để tham gia Đồng nhân.");
            }
            return JsonMapper.ToJson(DongNhanOf(account));
        }

        // An attack once the wait is over; before it, a respawn for gold (with a buff to attack for more).
        private string DanhDongNhan(Account account, string json)
        {
            HTTPDanhDongNhanRequest request = JsonMapper.ToObject<HTTPDanhDongNhanRequest>(json);
            BossHunt hunt = DongNhanHunt;
            if (account.Data.Account.Level < 13)
            {
                return Refuse("Môn phái cần đạt cấp 13 để tham gia Đồng nhân.");
            }
            if (hunt.Mau <= 0)
            {
                return Refuse("Đồng nhân đã bị đánh bại.");
            }
            if (request.RespawnInfo == HTTPDanhDongNhanRequest.RespawnEnum.Norm && hunt.LastBattleOf(account) + ConfigManager.TimeBetweenDongNhanBattle > DateTime.Now)
            {
                return Refuse("Chưa hết thời gian chờ.");
            }
            if (SideOf(account).Fighters.Count == 0)
            {
                return Refuse("Đội hình chưa có đệ tử nào.");
            }
            if (request.RespawnInfo != HTTPDanhDongNhanRequest.RespawnEnum.Norm)
            {
                int cost = Training1.DongNhanCostRespawn[request.RespawnInfo.ToString()];
                if (account.Data.Account.Vang < cost)
                {
                    return Refuse("Không đủ vàng, cần " + cost + " vàng.");
                }
                account.Data.Account.Vang -= cost;
            }
            float cong = request.RespawnInfo == HTTPDanhDongNhanRequest.RespawnEnum.RespawnAndBuffUpAttack ? Training1.DongNhanBuffCong : 1f;
            KetQuaTranDau kq;
            HTTPDanhSachPhanThuongResponse reward;
            long damage = StrikeBoss(account, hunt, "Đồng nhân", Training1.DongNhan, Training1.DongNhanLevel, cong, out kq, out reward).Damage;
            return JsonMapper.ToJson(new HTTPDanhDongNhanResponse
            {
                ErrorCode = HTTP_ERROR_CODE.OK,
                DongNhanResponse = DongNhanOf(account),
                BattleReplay = kq,
                LastThuongTon = damage,
                PhanThuong = reward,
            });
        }
    }
}
