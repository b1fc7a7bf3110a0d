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
        private BossHunt.Hit StrikeBoss(Account account, BossHunt hunt, string boss, int level, float congRate, out KetQuaTranDau kq, out HTTPDanhSachPhanThuongResponse reward)
        {
            Side side = SideOf(account);
            side.Fighters.ForEach(f => f.Cong *= congRate);
            Side bossSide = new Side();
            bossSide.Name = "Boss";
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

        private HTTPMiniBossResponse.MonPhaiTop MiniBossTopOf(BossHunt hunt, Account account)
        {
            HTTPMiniBossResponse.MonPhaiTop top = new HTTPMiniBossResponse.MonPhaiTop();
            top.Aid = account.Aid;
            top.Name = account.Data.Account.DisplayName;
            top.Level = account.Data.Account.Level;
            top.HitCount = hunt.HitsOf(account).Count;
            top.TotalThuongTon = hunt.TotalOf(account);
            top.IsPhatHien = hunt.Hits[0].Account == account;
            top.IsLastHit = hunt.Mau <= 0 && hunt.Hits[hunt.Hits.Count - 1].Account == account;
            return top;
        }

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
            List<HTTPMiniBossResponse.MonPhaiTop> top = hunt.Ranking().Select(a => MiniBossTopOf(hunt, a)).ToList();
            info.TopHits1 = top.ElementAtOrDefault(0);
            info.TopHits2 = top.ElementAtOrDefault(1);
            info.TopHits3 = top.ElementAtOrDefault(2);
            info.lastTop10 = hunt.Mau > 0 ? new List<HTTPMiniBossResponse.MonPhaiTop>() : top.Take(10).ToList();
            foreach (BossHunt.Hit hit in hunt.Hits.Skip(Math.Max(0, hunt.Hits.Count - 10)))
            {
                HTTPMiniBossResponse.MiniBossHit queued = new HTTPMiniBossResponse.MiniBossHit();
                queued.Id = hit.Id;
                queued.Aid = hit.Account.Aid;
                queued.Name = hit.Account.Data.Account.DisplayName;
                queued.ThuongTon = hit.Damage;
                queued.HitCount = hunt.Hits.Count(h => h.Account == hit.Account && h.Id <= hit.Id);
                queued.TotalThuongTon = hunt.Hits.Where(h => h.Account == hit.Account && h.Id <= hit.Id).Sum(h => h.Damage);
                info.QueueHits.Add(queued);
            }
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
            BossHunt.Hit hit = StrikeBoss(account, hunt, Training1.MiniBoss, Training1.MiniBossLevel, 1f, out kq, out reward);

            HTTPDanhMiniBossResponse response = new HTTPDanhMiniBossResponse();
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.MiniBossResponse = MiniBossOf(account);
            response.BattleReplay = kq;
            response.LastThuongTon = hit.Damage;
            response.PhanThuong = reward;
            return JsonMapper.ToJson(response);
        }
    }
}
