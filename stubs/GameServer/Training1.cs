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
        // The blood tower: the heroes its opponents are drawn from, the reward each floor won adds
        // to the rewards waiting, the stars a stat raise costs and the percent it adds, and the
        // runs other accounts have made (for the ranking).
        public List<string> HuyetChienDoiThu = new List<string>();
        public List<HTTPDanhSachPhanThuongResponse.PhanThuong> HuyetChienThuongTang = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
        public int HuyetChienSaoTang;
        public int HuyetChienPhanTramTang;
        public List<HuyetChienRun> HuyetChienTop = new List<HuyetChienRun>();
        // The Five Peaks relay: the day's turns, the gold a turn costs, the five gates (their
        // guardians, level and reward), the secret books for honour tokens and gold, and the guide.
        public int NguNhacSoLuot;
        public int NguNhacVangMuaLuot;
        public List<NguNhacAi> NguNhacAi = new List<NguNhacAi>();
        public List<NNBiBaoShop.NNBiBaoInfo> NguNhacBiBao = new List<NNBiBaoShop.NNBiBaoInfo>();
        public string NguNhacHuongDan;
    }

    public class NguNhacAi
    {
        public string Ten;
        public List<string> DoiThu = new List<string>();
        public int Level;
        public List<HTTPDanhSachPhanThuongResponse.PhanThuong> PhanThuong = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
    }

    // An account's run of the blood tower: the floor it is on, the stars it has to spend, the heroes
    // it started with, the stat raises bought, the rewards waiting, and its best run for the ranking.
    public class HuyetChienRun
    {
        public string User;
        public bool Running;
        public int Level;
        public int LastSao;
        public int NumWarrior;
        public Dictionary<string, int> TangThuocTinh = new Dictionary<string, int>();
        // The three opponents of the floor, hardest first: their heroes and level.
        public List<List<string>> DoiThu = new List<List<string>>();
        public List<int> DoiThuLevel = new List<int>();
        public List<HTTPDanhSachPhanThuongResponse.PhanThuong> PhanThuong = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
        public int XongQuan;
        public int Sao;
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
            get { return Load(ref training1, "training1.json"); }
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

        // ---- O4: the famous mountains (Danh sơn) ----

        // The account's record of a famous mountain, made (with every stage closed) at its first fight.
        private HTTPGetUserInfoResponse.danhson DanhSonOf(Account account, int danhSonIdx, bool make)
        {
            HTTPGetUserInfoResponse.danhson record = account.Data.DanhSon.Find(d => d.DanhSonIdx == danhSonIdx);
            if (record == null && make)
            {
                record = new HTTPGetUserInfoResponse.danhson();
                record.DanhSonIdx = danhSonIdx;
                record.Nhiemvu = JsonMapper.ToJson(Config.danhSonTamBaoCfgs[danhSonIdx].NhiemVuList.Select(n => new HTTPNhiemVuDanhSonRecord()).ToList());
                account.Data.DanhSon.Add(record);
            }
            return record;
        }

        // The mountain is open once its chapter of the campaign is completed.
        private string CheckDanhSon(Account account, int danhSonIdx)
        {
            int giangHoIdx = ConfigManager.GetGiangHoIdxFromDanhSonIdx(danhSonIdx);
            if (danhSonIdx < 0 || danhSonIdx >= Config.danhSonTamBaoCfgs.Count || !account.Data.GiangHo.Exists(g => g.GiangHoIndx == giangHoIdx && g.HoanThanh > 0))
            {
                return "Danh sơn chưa được mở.";
            }
            RegainLuotNV(account);
            if (account.Data.GiaTriThoiGian.LuotNV <= 0)
            {
                return "Đã hết điểm thể lực.";
            }
            if (SideOf(account).Fighters.Count == 0)
            {
                return "Đội hình chưa có đệ tử nào.";
            }
            return null;
        }

        private Side DanhSonSide(string name, List<DanhSonTamBaoCfg.DoiHinh> doiHinh)
        {
            Side side = new Side();
            side.Name = name;
            side.AccountID = string.Empty;
            foreach (DanhSonTamBaoCfg.DoiHinh member in doiHinh)
            {
                Fighter fighter = FighterOf(member.NhanVatCode, 1);
                fighter.Mau += member.Mau;
                fighter.Cong += member.Cong;
                fighter.Thu += member.Thu;
                fighter.NoiLuc += member.NoiLuc;
                side.Fighters.Add(fighter);
            }
            return side;
        }

        // Fights, spends a stamina point, and on a win gives the exp and silver: three stars for a
        // win in the first round, two in the second, one in the third.
        private byte FightDanhSon(Account account, Side foes, int exp, int bac, out KetQuaTranDau kq, out BattleReward reward)
        {
            kq = Fight(SideOf(account), foes, random.Next());
            HTTPGetUserInfoResponse.giatrithoigian time = account.Data.GiaTriThoiGian;
            if (time.LuotNV >= time.LuotNVMax)
            {
                time.LastTimeGetLuotNV = DateTime.Now;
            }
            time.LuotNV--;
            reward = new BattleReward();
            reward.Items = new List<BattleReward.ItemReward>();
            if (kq.DoiThang != KetQuaTranDau.TeamEnum.Team1)
            {
                return 0;
            }
            reward.Bac = bac;
            reward.ExpMonPhai = exp;
            reward.ExpNhanVat = exp;
            return (byte)(kq.Hiep3 != null ? 1 : kq.Hiep2 != null ? 2 : 3);
        }

        // A stage of the mountain: the first fight opens the stage picked; a stage whose turns are all
        // won becomes its small chest, and the next closed stage opens.
        private string DanhNhiemVuDanhSon(Account account, string json)
        {
            HTTPNhiemVuDanhSonRequest request = JsonMapper.ToObject<HTTPNhiemVuDanhSonRequest>(json);
            string refusal = CheckDanhSon(account, request.DanhSonIdx);
            if (refusal != null)
            {
                return Refuse(refusal);
            }
            DanhSonTamBaoCfg cfg = Config.danhSonTamBaoCfgs[request.DanhSonIdx];
            if (request.NhiemVuIdx < 0 || request.NhiemVuIdx >= cfg.NhiemVuList.Count)
            {
                return Refuse("Nhiệm vụ không tồn tại.");
            }
            HTTPGetUserInfoResponse.danhson record = DanhSonOf(account, request.DanhSonIdx, true);
            List<HTTPNhiemVuDanhSonRecord> stages = JsonMapper.ToObject<List<HTTPNhiemVuDanhSonRecord>>(record.Nhiemvu);
            HTTPNhiemVuDanhSonRecord stage = stages[request.NhiemVuIdx];
            if (stage.O == 0 && !stages.Exists(n => n.O > 0))
            {
                stage.O = 1;
            }
            DanhSonTamBaoCfg.NhiemVu nv = cfg.NhiemVuList[request.NhiemVuIdx];
            if (stage.O != 1 || stage.R >= nv.SoLuot)
            {
                return Refuse("Nhiệm vụ này chưa mở hoặc đã hoàn thành.");
            }
            KetQuaTranDau kq;
            BattleReward reward;
            byte star = FightDanhSon(account, DanhSonSide(nv.TenHienThi, nv.DoiHinh), nv.ExpThuong, nv.BacThuong, out kq, out reward);
            if (star > 0)
            {
                GiveReward(account, reward);
                stage.R++;
                if (stage.R >= nv.SoLuot)
                {
                    stage.O = 2;
                    HTTPNhiemVuDanhSonRecord next = stages.Find(n => n.O == 0);
                    if (next != null)
                    {
                        next.O = 1;
                    }
                }
            }
            record.Nhiemvu = JsonMapper.ToJson(stages);

            HTTPDanhNhiemVuDanhSonResponse response = new HTTPDanhNhiemVuDanhSonResponse();
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.danhSonIdx = (byte)request.DanhSonIdx;
            response.nhiemVuIdx = (byte)request.NhiemVuIdx;
            response.star = star;
            response.BattleReplay = kq;
            response.Reward = reward;
            response.UpdateUserInfo = CurrentData(account);
            return JsonMapper.ToJson(response);
        }

        private static DanhSonTamBaoCfg.Boss BossOf(DanhSonTamBaoCfg cfg, int hangBoss)
        {
            return hangBoss == 0 ? cfg.BossCap1 : hangBoss == 1 ? cfg.BossCap2 : hangBoss == 2 ? cfg.BossCap3 : cfg.BossCap4;
        }

        // The mountain's boss, once every stage is won: each win raises its grade; from the top grade
        // on, each fight takes one of its turns and a win gives its treasure (KhoBau) too.
        private string DanhBossDanhSon(Account account, string json)
        {
            HTTPDanhSonRequest request = JsonMapper.ToObject<HTTPDanhSonRequest>(json);
            string refusal = CheckDanhSon(account, request.DanhSonIdx);
            if (refusal != null)
            {
                return Refuse(refusal);
            }
            DanhSonTamBaoCfg cfg = Config.danhSonTamBaoCfgs[request.DanhSonIdx];
            HTTPGetUserInfoResponse.danhson record = DanhSonOf(account, request.DanhSonIdx, false);
            if (record == null || JsonMapper.ToObject<List<HTTPNhiemVuDanhSonRecord>>(record.Nhiemvu).Sum(n => n.R) < cfg.NhiemVuList.Sum(n => n.SoLuot))
            {
                return Refuse("Cần hoàn thành các nhiệm vụ của Danh sơn trước.");
            }
            DanhSonTamBaoCfg.Boss boss = BossOf(cfg, record.HangBoss);
            if (record.HangBoss >= 3 && record.LuotBoss >= boss.SoLuot)
            {
                return Refuse("Đã hết lượt khiêu chiến boss.");
            }
            KetQuaTranDau kq;
            BattleReward reward;
            byte star = FightDanhSon(account, DanhSonSide(boss.TenHienThi, boss.DoiHinh), boss.ExpThuong, boss.BacThuong, out kq, out reward);
            if (record.HangBoss >= 3)
            {
                record.LuotBoss++;
            }
            if (star > 0)
            {
                if (record.HangBoss >= 3)
                {
                    reward.Items = KhoBauOf(cfg);
                }
                GiveReward(account, reward);
                record.HangBoss = Math.Min(4, record.HangBoss + 1);
            }

            HTTPDanhBossDanhSonResponse response = new HTTPDanhBossDanhSonResponse();
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.danhSonIdx = (byte)request.DanhSonIdx;
            response.star = star;
            response.BattleReplay = kq;
            response.Reward = reward;
            response.UpdateUserInfo = CurrentData(account);
            return JsonMapper.ToJson(response);
        }

        private static List<BattleReward.ItemReward> KhoBauOf(DanhSonTamBaoCfg cfg)
        {
            return cfg.KhoBau.Where(k => k.PhanThuongCode.StartsWith("VP_")).Select(k => new BattleReward.ItemReward { Name = k.PhanThuongCode, SoLuong = k.SoLuong }).ToList();
        }

        // A chest's rewards as the reward list shows them: silver (BAC) or items (VP_...).
        private HTTPDanhSachPhanThuongResponse OpenChest(Account account, IEnumerable<KeyValuePair<string, int>> contents)
        {
            HTTPDanhSachPhanThuongResponse dspt = new HTTPDanhSachPhanThuongResponse();
            dspt.ErrorCode = HTTP_ERROR_CODE.OK;
            dspt.PhanThuongList = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
            foreach (KeyValuePair<string, int> item in contents)
            {
                HTTPDanhSachPhanThuongResponse.PhanThuong phanThuong = new HTTPDanhSachPhanThuongResponse.PhanThuong();
                phanThuong.Loai = item.Key == "BAC" ? HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.BAC : HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.VAT_PHAM_TIEU_THU;
                phanThuong.Name = item.Key == "BAC" ? "Bac" : item.Key;
                phanThuong.Count = item.Value;
                phanThuong.Level = 1;
                Give(account, phanThuong);
                dspt.PhanThuongList.Add(phanThuong);
            }
            dspt.UpdateUserInfo = CurrentData(account);
            return dspt;
        }

        // A stage's small chest, once the stage's stars are earned; opened once.
        private string MoRuongNhoDanhSon(Account account, string json)
        {
            HTTPNhiemVuDanhSonRequest request = JsonMapper.ToObject<HTTPNhiemVuDanhSonRequest>(json);
            HTTPGetUserInfoResponse.danhson record = DanhSonOf(account, request.DanhSonIdx, false);
            List<HTTPNhiemVuDanhSonRecord> stages = record == null ? new List<HTTPNhiemVuDanhSonRecord>() : JsonMapper.ToObject<List<HTTPNhiemVuDanhSonRecord>>(record.Nhiemvu);
            if (request.NhiemVuIdx < 0 || request.NhiemVuIdx >= stages.Count || stages[request.NhiemVuIdx].O < 2)
            {
                return Refuse("Chưa đủ sao để mở rương.");
            }
            if (stages[request.NhiemVuIdx].O > 2)
            {
                return Refuse("Rương đã được mở.");
            }
            stages[request.NhiemVuIdx].O = 3;
            record.Nhiemvu = JsonMapper.ToJson(stages);
            record.RuongNho++;
            DanhSonTamBaoCfg cfg = Config.danhSonTamBaoCfgs[request.DanhSonIdx];
            return JsonMapper.ToJson(OpenChest(account, cfg.RuongNho.Select(r => new KeyValuePair<string, int>(r.PhanThuongCode, r.SoLuong))));
        }

        // The big chest, once the boss's top grade is beaten; opened once.
        private string MoRuongToDanhSon(Account account, string json)
        {
            HTTPDanhSonRequest request = JsonMapper.ToObject<HTTPDanhSonRequest>(json);
            HTTPGetUserInfoResponse.danhson record = DanhSonOf(account, request.DanhSonIdx, false);
            if (record == null || record.HangBoss < 4)
            {
                return Refuse("Chưa đủ sao để mở rương.");
            }
            if (record.RuongTo > 0)
            {
                return Refuse("Rương đã được mở.");
            }
            record.RuongTo = 1;
            DanhSonTamBaoCfg cfg = Config.danhSonTamBaoCfgs[request.DanhSonIdx];
            return JsonMapper.ToJson(OpenChest(account, cfg.RuongTo.Select(r => new KeyValuePair<string, int>(r.PhanThuongCode, r.SoLuong))));
        }

        // The sweep, for gold: each mountain whose big chest is open and whose boss has turns left
        // gives its boss's silver and treasure for one turn.
        private string DanhNhanhDanhSon(Account account, string json)
        {
            const int vang = 20;
            List<HTTPGetUserInfoResponse.danhson> ready = account.Data.DanhSon.FindAll(d => d.HangBoss >= 3 && d.RuongTo > 0 && d.LuotBoss < Config.danhSonTamBaoCfgs[d.DanhSonIdx].BossCap4.SoLuot);
            if (ready.Count == 0)
            {
                return Refuse("Không có Danh sơn nào để đánh nhanh.");
            }
            if (account.Data.Account.Vang < vang)
            {
                return Refuse("Không đủ vàng, cần " + vang + " vàng.");
            }
            account.Data.Account.Vang -= vang;
            List<KeyValuePair<string, int>> loot = new List<KeyValuePair<string, int>>();
            foreach (HTTPGetUserInfoResponse.danhson record in ready)
            {
                DanhSonTamBaoCfg cfg = Config.danhSonTamBaoCfgs[record.DanhSonIdx];
                record.LuotBoss++;
                loot.Add(new KeyValuePair<string, int>("BAC", cfg.BossCap4.BacThuong));
                loot.AddRange(cfg.KhoBau.Select(k => new KeyValuePair<string, int>(k.PhanThuongCode, k.SoLuong)));
            }
            HTTPDanhNhanhDanhSonResponse response = new HTTPDanhNhanhDanhSonResponse();
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.DSPT = OpenChest(account, loot);
            return JsonMapper.ToJson(response);
        }

        // ---- O2: the blood tower (Huyết chiến) ----

        private Dictionary<string, HuyetChienRun> huyetChien;

        public HuyetChienRun HuyetChienOf(Account account)
        {
            if (huyetChien == null)
            {
                huyetChien = Training1.HuyetChienTop.ToDictionary(r => r.User);
            }
            return EntryOf(huyetChien, account.User, () => new HuyetChienRun { User = account.User });
        }

        // The ranking: the best floor cleared, then the stars.
        private List<HuyetChienRun> HuyetChienRanking()
        {
            return huyetChien.Values.Where(r => r.XongQuan > 0).OrderByDescending(r => r.XongQuan).ThenByDescending(r => r.Sao).ToList();
        }

        private HTTPGetHuyetChienInfoResponse HuyetChienInfoOf(Account account)
        {
            HuyetChienRun run = HuyetChienOf(account);
            HTTPGetHuyetChienInfoResponse info = new HTTPGetHuyetChienInfoResponse();
            info.ErrorCode = HTTP_ERROR_CODE.OK;
            info.Profile = new HuyetChienProfile();
            info.Profile.Level = run.Level;
            info.Profile.LastSao = run.LastSao;
            info.Profile.NumWarrior = run.NumWarrior;
            info.Top = HuyetChienRanking().IndexOf(run) + 1;
            info.PhanThuong = new HTTPDanhSachPhanThuongResponse();
            info.PhanThuong.ErrorCode = HTTP_ERROR_CODE.OK;
            info.PhanThuong.PhanThuongList = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>(run.PhanThuong);
            return info;
        }

        // A refusal the tower's handlers read with the page's data in it, as they show it.
        private string HuyetChienRefusal<T>(T response, string message)
        {
            JsonData refusal = JsonMapper.ToObject(JsonMapper.ToJson(response));
            refusal["ErrorCode"] = (int)HTTP_ERROR_CODE.INVALID_INFO;
            refusal["ErrorMsg"] = message;
            return refusal.ToJson();
        }

        // The three opponents of the floor, hardest first, drawn from the tower's heroes.
        private void DrawHuyetChienDoiThu(HuyetChienRun run)
        {
            List<string> heroes = Training1.HuyetChienDoiThu;
            run.DoiThu.Clear();
            run.DoiThuLevel.Clear();
            for (int opponentClass = 1; opponentClass <= 3; opponentClass++)
            {
                run.DoiThu.Add(Enumerable.Range(0, 2).Select(i => heroes[random.Next(heroes.Count)]).ToList());
                run.DoiThuLevel.Add(run.Level + 2 * (3 - opponentClass));
            }
        }

        private string GetHuyetChienInfo(Account account, string json)
        {
            if (account.Data.Account.Level < 11)
            {
                return Refuse("Môn phái cần đạt cấp 11 để tham gia Huyết chiến.");
            }
            return JsonMapper.ToJson(HuyetChienInfoOf(account));
        }

        // A new run from the first floor, with the heroes of the line-up.
        private string StartHuyetChien(Account account, string json)
        {
            int heroes = SideOf(account).Fighters.Count;
            if (account.Data.Account.Level < 11 || heroes == 0)
            {
                return Refuse(heroes == 0 ? "Đội hình chưa có đệ tử nào." : "Môn phái cần đạt cấp 11 để tham gia Huyết chiến.");
            }
            HuyetChienRun run = HuyetChienOf(account);
            run.Running = true;
            run.Level = 1;
            run.LastSao = 0;
            // The ranking counts teams of five to eight heroes; a smaller line-up runs with five.
            run.NumWarrior = Math.Max(5, Math.Min(8, heroes));
            run.TangThuocTinh.Clear();
            DrawHuyetChienDoiThu(run);
            return JsonMapper.ToJson(HuyetChienInfoOf(account));
        }

        // Fights one of the floor's opponents (1 the hardest, its stars counting threefold). A win
        // climbs a floor and adds the floor's reward to those waiting; a loss ends the run.
        private string DauHuyetChien(Account account, string json)
        {
            HTTPDauHuyetChienRequest request = JsonMapper.ToObject<HTTPDauHuyetChienRequest>(json);
            HuyetChienRun run = HuyetChienOf(account);
            HTTPDauHuyetChienResponse response = new HTTPDauHuyetChienResponse();
            response.HuyetChienInfo = HuyetChienInfoOf(account);
            response.OpponentClass = request.OpponentClass;
            response.Reward = string.Empty;
            if (!run.Running)
            {
                return HuyetChienRefusal(response, "Lượt Huyết chiến đã kết thúc, hãy bắt đầu lượt mới.");
            }
            if (request.OpponentClass < 1 || request.OpponentClass > 3)
            {
                return HuyetChienRefusal(response, "Đối thủ không tồn tại.");
            }
            Side side = SideOf(account);
            foreach (Fighter fighter in side.Fighters)
            {
                float tang(ChiSoCoBan chiSo) => 1 + (run.TangThuocTinh.TryGetValue(chiSo.ToString(), out int value) ? value : 0) / 100f;
                fighter.Mau = (long)(fighter.Mau * tang(ChiSoCoBan.Mau));
                fighter.Cong *= tang(ChiSoCoBan.Cong);
                fighter.Thu *= tang(ChiSoCoBan.Thu);
                fighter.NoiLuc *= tang(ChiSoCoBan.NoiLuc);
            }
            Side foes = new Side();
            foes.Name = "Huyết chiến ải " + run.Level;
            foes.Fighters = run.DoiThu[request.OpponentClass - 1].Select(code => FighterOf(code, run.DoiThuLevel[request.OpponentClass - 1])).ToList();
            KetQuaTranDau kq = Fight(side, foes, random.Next());
            if (kq.DoiThang == KetQuaTranDau.TeamEnum.Team1)
            {
                response.Star = (byte)(kq.Hiep3 != null ? 1 : kq.Hiep2 != null ? 2 : 3);
                int sao = response.Star * ConfigManager.GetBoiSoSaoFromOpponentClass(request.OpponentClass);
                run.LastSao += sao;
                run.Sao += sao;
                foreach (HTTPDanhSachPhanThuongResponse.PhanThuong reward in Training1.HuyetChienThuongTang)
                {
                    HTTPDanhSachPhanThuongResponse.PhanThuong waiting = run.PhanThuong.Find(p => p.Loai == reward.Loai && p.Name == reward.Name);
                    if (waiting == null)
                    {
                        waiting = new HTTPDanhSachPhanThuongResponse.PhanThuong { Loai = reward.Loai, Name = reward.Name, Level = reward.Level, Count = 0 };
                        run.PhanThuong.Add(waiting);
                    }
                    waiting.Count += reward.Count;
                }
                run.XongQuan = Math.Max(run.XongQuan, run.Level);
                run.Level++;
                DrawHuyetChienDoiThu(run);
            }
            else
            {
                run.Running = false;
            }
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.BattleReplay = new List<KetQuaTranDau> { kq };
            response.HuyetChienInfo = HuyetChienInfoOf(account);
            response.UpdateUserInfo = CurrentData(account);
            return JsonMapper.ToJson(response);
        }

        // Stars spent on a stat of the line-up for the rest of the run.
        private string HuyetChienTangThuocTinh(Account account, string json)
        {
            HTTPHuyetChienTangThuocTinhRequest request = JsonMapper.ToObject<HTTPHuyetChienTangThuocTinhRequest>(json);
            HuyetChienRun run = HuyetChienOf(account);
            if (!run.Running || run.LastSao < Training1.HuyetChienSaoTang)
            {
                return HuyetChienRefusal(HuyetChienInfoOf(account), "Không đủ sao, cần " + Training1.HuyetChienSaoTang + " sao.");
            }
            run.LastSao -= Training1.HuyetChienSaoTang;
            string key = request.ChiSo.ToString();
            run.TangThuocTinh[key] = (run.TangThuocTinh.TryGetValue(key, out int value) ? value : 0) + Training1.HuyetChienPhanTramTang;
            return JsonMapper.ToJson(HuyetChienInfoOf(account));
        }

        // The rewards of the floors won, given at once.
        private string NhanThuongHuyetChien(Account account, string json)
        {
            HuyetChienRun run = HuyetChienOf(account);
            HTTPNhanThuongHuyetChienResponse response = new HTTPNhanThuongHuyetChienResponse();
            response.HuyetChienInfo = HuyetChienInfoOf(account);
            if (run.PhanThuong.Count == 0)
            {
                return HuyetChienRefusal(response, "Chưa có phần thưởng để nhận.");
            }
            run.PhanThuong.ForEach(reward => Give(account, reward));
            run.PhanThuong.Clear();
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.UpdateUserInfo = CurrentData(account);
            return JsonMapper.ToJson(response);
        }

        private string GetTopHuyetChien(Account account, string json)
        {
            HuyetChienOf(account);
            List<HuyetChienRun> ranking = HuyetChienRanking();
            List<HTTPTopHuyetChienResponse.MonPhaiInfo> rows = ranking.Select(run =>
            {
                Account holder = FindAccount(run.User);
                return new HTTPTopHuyetChienResponse.MonPhaiInfo
                {
                    MonPhaiId = holder.Aid,
                    Name = holder.Data.Account.DisplayName,
                    Level = holder.Data.Account.Level,
                    NPCLevel = run.NumWarrior,
                    XepHang = ranking.IndexOf(run) + 1,
                    XongQuan = run.XongQuan,
                    Sao = run.Sao,
                };
            }).ToList();
            HTTPTopHuyetChienResponse response = new HTTPTopHuyetChienResponse();
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.topNPCLevel5 = rows.FindAll(r => r.NPCLevel == 5);
            response.topNPCLevel6 = rows.FindAll(r => r.NPCLevel == 6);
            response.topNPCLevel7 = rows.FindAll(r => r.NPCLevel == 7);
            response.topNPCLevel8 = rows.FindAll(r => r.NPCLevel == 8);
            response.XepHang = ranking.IndexOf(HuyetChienOf(account)) + 1;
            return JsonMapper.ToJson(response);
        }

        // ---- O5: the Five Peaks relay (Ngũ nhạc) ----

        private Dictionary<string, NNKiemTranInfo> nguNhac = new Dictionary<string, NNKiemTranInfo>();

        // The account's relay: the gate it is at, its turns left and bought, and the friends who helped.
        public NNKiemTranInfo NguNhacOf(Account account)
        {
            return EntryOf(nguNhac, account.User, () => new NNKiemTranInfo { SoLuot = Training1.NguNhacSoLuot });
        }

        // The key's entry, made the first time it is asked for.
        private static T EntryOf<T>(Dictionary<string, T> entries, string key, Func<T> make)
        {
            T entry;
            if (!entries.TryGetValue(key, out entry))
            {
                entry = make();
                entries[key] = entry;
            }
            return entry;
        }

        private NNBiBaoShop BiBaoShopOf()
        {
            NNBiBaoShop shop = new NNBiBaoShop();
            shop.BiBaoShop = Training1.NguNhacBiBao;
            List<NguNhacAi> gates = Training1.NguNhacAi;
            shop.PTNguNhac1 = gates[0].PhanThuong;
            shop.PTNguNhac2 = gates[1].PhanThuong;
            shop.PTNguNhac3 = gates[2].PhanThuong;
            shop.PTNguNhac4 = gates[3].PhanThuong;
            shop.PTNguNhac5 = gates[4].PhanThuong;
            return shop;
        }

        private string NguNhacGetInfo(Account account, string json)
        {
            HTTPGetNguNhacInfoResponse response = new HTTPGetNguNhacInfoResponse();
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.KiemTranInfo = NguNhacOf(account);
            response.KNBVuotNhanh = Training1.NguNhacVangMuaLuot;
            response.BiBaoShopInfo = BiBaoShopOf();
            response.HuongDan = Training1.NguNhacHuongDan;
            return JsonMapper.ToJson(response);
        }

        // A turn bought for gold.
        private string NguNhacMuaLuot(Account account, string json)
        {
            int vang = Training1.NguNhacVangMuaLuot;
            if (account.Data.Account.Vang < vang)
            {
                return Refuse("Không đủ vàng, cần " + vang + " vàng.");
            }
            account.Data.Account.Vang -= vang;
            NNKiemTranInfo info = NguNhacOf(account);
            info.SoLuot++;
            info.SoLuotMua++;
            HTTPNguNhacMuaLuotResponse response = new HTTPNguNhacMuaLuotResponse();
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.KiemTranInfo = info;
            response.KNBVuotNhanh = vang;
            response.BiBaoShopInfo = BiBaoShopOf();
            response.HuongDan = Training1.NguNhacHuongDan;
            response.UpdateUserInfo = CurrentData(account);
            return JsonMapper.ToJson(response);
        }

        // A secret book for its honour tokens (VP_LenhBaiVinhDu) and gold.
        private string NguNhacMuaBiBao(Account account, string json)
        {
            HTTPMuaBiBaoRequest request = JsonMapper.ToObject<HTTPMuaBiBaoRequest>(json);
            if (request.BiBaoIndex < 0 || request.BiBaoIndex >= Training1.NguNhacBiBao.Count)
            {
                return Refuse("Bí bảo không tồn tại.");
            }
            NNBiBaoShop.NNBiBaoInfo biBao = Training1.NguNhacBiBao[request.BiBaoIndex];
            HTTPGetUserInfoResponse.vatphamtieuthu lenhBai = account.Data.VatPhamTieuThu.Find(v => v.Name == NguNhacPaging.LenhBaiVDName);
            if (lenhBai == null || lenhBai.Quantity < biBao.DiemVD)
            {
                return Refuse("Không đủ Lệnh Bài Vinh Dự, cần " + biBao.DiemVD + ".");
            }
            if (account.Data.Account.Vang < biBao.KNB)
            {
                return Refuse("Không đủ vàng, cần " + biBao.KNB + " vàng.");
            }
            lenhBai.Quantity -= biBao.DiemVD;
            account.Data.Account.Vang -= biBao.KNB;
            Give(account, biBao.BiBao);
            HTTPMuaBiBaoResponse response = new HTTPMuaBiBaoResponse();
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.BiBaoShopInfo = BiBaoShopOf();
            response.DSPT = new HTTPDanhSachPhanThuongResponse();
            response.DSPT.ErrorCode = HTTP_ERROR_CODE.OK;
            response.DSPT.PhanThuongList = new List<HTTPDanhSachPhanThuongResponse.PhanThuong> { biBao.BiBao };
            response.DSPT.UpdateUserInfo = CurrentData(account);
            return JsonMapper.ToJson(response);
        }

        // The gate the account is at, fought by its line-up with the chosen friend's heroes beside
        // it, for a turn; a win gives the gate's reward and moves on to the next gate.
        private string NguNhacVuotAi(Account account, string json)
        {
            HTTPVuotNguNhacRequest request = JsonMapper.ToObject<HTTPVuotNguNhacRequest>(json);
            NNKiemTranInfo info = NguNhacOf(account);
            if (info.SoLuot <= 0)
            {
                return Refuse("Chưởng môn đã hết lượt vượt ải hôm nay.");
            }
            if (request.NguNhacIndex != info.NguNhacIndex || info.NguNhacIndex >= Training1.NguNhacAi.Count)
            {
                return Refuse("Ải này chưa mở.");
            }
            Account friend = Accounts.Find(a => a.Aid == request.FriendID);
            if (request.FriendID != 0 && (friend == null || info.AidF.Contains(request.FriendID) || !account.Data.BanBe.Exists(b => b.FriendId == request.FriendID && b.IsFriend())))
            {
                return Refuse("Bằng hữu này không thể trợ chiến.");
            }
            Side side = SideOf(account);
            if (friend != null)
            {
                side.Fighters.AddRange(SideOf(friend).Fighters);
                info.AidF.Add(friend.Aid);
            }
            if (side.Fighters.Count == 0)
            {
                return Refuse("Đội hình chưa có đệ tử nào.");
            }
            NguNhacAi gate = Training1.NguNhacAi[info.NguNhacIndex];
            Side guardians = new Side();
            guardians.Name = gate.Ten;
            guardians.AccountID = string.Empty;
            guardians.Fighters = gate.DoiThu.Select(code => FighterOf(code, gate.Level)).ToList();
            KetQuaTranDau kq = Fight(side, guardians, random.Next());
            info.SoLuot--;

            HTTPVuotNguNhacResponse response = new HTTPVuotNguNhacResponse();
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.ListKetQua = new List<CapDauTapThe> { JsonMapper.ToObject<CapDauTapThe>(JsonMapper.ToJson(kq)) };
            response.DSPT = new HTTPDanhSachPhanThuongResponse();
            response.DSPT.ErrorCode = HTTP_ERROR_CODE.OK;
            response.DSPT.PhanThuongList = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
            if (kq.DoiThang == KetQuaTranDau.TeamEnum.Team1)
            {
                gate.PhanThuong.ForEach(reward => Give(account, reward));
                response.DSPT.PhanThuongList = gate.PhanThuong;
                info.NguNhacIndex++;
            }
            response.DSPT.UpdateUserInfo = CurrentData(account);
            response.KiemTranInfo = info;
            response.KNBVuotNhanh = Training1.NguNhacVangMuaLuot;
            response.BiBaoShopInfo = BiBaoShopOf();
            return JsonMapper.ToJson(response);
        }
    }
}
