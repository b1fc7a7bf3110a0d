/*
 * Stand-in for the game's server: the one fight every battle endpoint calls. Two line-ups (an
 * account's formation, or non-player fighters such as a stage's enemies) fight with a seeded
 * random, and the fight is recorded as the KetQuaTranDau the client's replay (BattleForm,
 * BattleReplayPanel) plays. Stats come from the config texts the client downloads (data/config),
 * read with the game's own ConfigManager, plus the account's levels, gear and skills.
 *
 * Shape of the record, as the replay reads it: up to three rounds (Hiep1..3). In rounds one and
 * two the fighters stand in pairs (the i-th of each side) and trade blows (LuotDau), a single-
 * target blow striking the attacker's own pair, an area skill every standing foe; round two
 * re-pairs those still standing, with the blood they have left. Round three, when both sides still
 * stand, has no blows: the side with more blood plus inner force (NoiLuc) wins, as the replay
 * shows it.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace GameServer
{
    public partial class World
    {
        // One side of a fight: its name and account as the record's Team shows them, and its
        // fighters in line-up order.
        public class Side
        {
            public string Name;
            public string AccountID;
            public List<Fighter> Fighters = new List<Fighter>();
        }

        // A fighter's stats, as the fight uses them.
        public class Fighter
        {
            public string Name;
            public int Level;
            public long Mau;
            public float Cong;
            public float Thu;
            public float NoiLuc;
            // Chances in percent.
            public float BaoKich;
            public float TranhNe;
            // Attack skills, and the support skills the replay shows as buffs before the blows.
            public List<Skill> Skills = new List<Skill>();
            public List<KetQuaTranDau.BuffValue> Buffs = new List<KetQuaTranDau.BuffValue>();
        }

        public class Skill
        {
            public string Name;
            public float Damage;
            public float Chance;
            // Strikes every standing foe (an area skill the replay plays as such).
            public bool AllFoes;
        }

        // Blows a round may hold before it ends undecided.
        private const int MaxLuotMoiHiep = 10;

        private ConfigManager serverConfig;

        // The config texts the client downloads, read once with the game's own reader.
        public ConfigManager Config
        {
            get
            {
                if (serverConfig == null)
                {
                    string dir = Path.Combine(DataDir, "config");
                    Func<string, string> text = name => File.ReadAllText(Path.Combine(dir, name + ".txt"));
                    ConfigManager config = new ConfigManager();
                    config.ReadAllCfg(text("TrangBi"), text("VoCong"), text("NhanVat"), text("GiangHo"), text("Other"), text("ChanKhi"),
                        text("VatPhamTieuThu"), text("HuyetChien"), text("GoiVatPham"), text("DanhSonTamBao"), text("KimCham"), text("LongChau"), text("TextFilter"));
                    serverConfig = config;
                }
                return serverConfig;
            }
        }

        // The hero ids of a formation's slots 1 to 8 (0: an empty slot).
        private static int[] Slots(HTTPGetUserInfoResponse.doihinh doiHinh)
        {
            return new int[] { doiHinh.Slot1, doiHinh.Slot2, doiHinh.Slot3, doiHinh.Slot4, doiHinh.Slot5, doiHinh.Slot6, doiHinh.Slot7, doiHinh.Slot8 };
        }

        // The account's formation: the heroes of slots 1 to 8, with their gear and skills.
        public Side SideOf(Account account)
        {
            HTTPGetUserInfoResponse data = account.Data;
            Side side = new Side();
            side.Name = data.Account.DisplayName;
            side.AccountID = account.User;
            int[] slots = Slots(data.DoiHinh);
            foreach (int id in slots)
            {
                HTTPGetUserInfoResponse.nhanvat nv = data.NhanVat.Find(n => n.Id == id);
                if (id <= 0 || nv == null)
                {
                    continue;
                }
                Fighter fighter = FighterOf(nv.Name, nv.Level);
                NhanVatCfg cfg = Config.nhanVatCfgs[nv.Name];
                fighter.Mau += nv.Mau + nv.DanDuocTiemLuc;
                fighter.Cong += nv.Cong;
                fighter.Thu += nv.Thu;
                fighter.NoiLuc += nv.Noicong;
                AddXuatThan(fighter, cfg.LoaiXuatThan, NhanVat.GetChiSoXuatThan(cfg, nv.KyNgoCocLevel));

                // Gear: weapon adds attack, armour defence, jewellery blood.
                foreach (HTTPGetUserInfoResponse.trangbi item in data.TrangBi)
                {
                    TrangBiCfg itemCfg;
                    if (item.EquipNhanVatID != nv.Id || item.Level < 1 || !Config.trangBiCfgs.TryGetValue(item.Name, out itemCfg))
                    {
                        continue;
                    }
                    float value = itemCfg.CoSo + (item.Level - 1) * itemCfg.TangTruong;
                    switch (itemCfg.Loai)
                    {
                        case LoaiTrangBi.VuKhi: fighter.Cong += value; break;
                        case LoaiTrangBi.AoGiap: fighter.Thu += value; break;
                        case LoaiTrangBi.TrangSuc: fighter.Mau += (long)value; break;
                    }
                }

                // Skills: the hero's own at VoCong1Level (FighterOf gave it at level 1), and those equipped.
                fighter.Skills.Clear();
                fighter.Buffs.Clear();
                AddSkill(fighter, cfg.VoCongMacDinh, Math.Max(1, nv.VoCong1Level));
                foreach (HTTPGetUserInfoResponse.vocong skill in data.VoCong)
                {
                    if (skill.EquipNhanVatID == nv.Id)
                    {
                        AddSkill(fighter, skill.Name, skill.Level);
                    }
                }
                side.Fighters.Add(fighter);
            }
            return side;
        }

        // A non-player fighter (a stage's enemy, a boss): the hero's base stats at that level and its own skill.
        public Fighter FighterOf(string nhanVatCode, int level)
        {
            NhanVatCfg cfg = Config.nhanVatCfgs[nhanVatCode];
            level = Math.Max(1, level);
            Fighter fighter = new Fighter();
            fighter.Name = nhanVatCode;
            fighter.Level = level;
            fighter.Mau = (long)NhanVat.GetMauCoSo(cfg, level);
            fighter.Cong = NhanVat.GetCongCoSo(cfg, level);
            fighter.Thu = NhanVat.GetThuCoSo(cfg, level);
            fighter.NoiLuc = NhanVat.GetNoiLucCoSo(cfg, level);
            fighter.BaoKich = 10;
            fighter.TranhNe = 5;
            AddSkill(fighter, cfg.VoCongMacDinh, 1);
            return fighter;
        }

        private static void AddXuatThan(Fighter fighter, ChiSoCoBan loai, float value)
        {
            switch (loai)
            {
                case ChiSoCoBan.BaoKich: fighter.BaoKich += value; break;
                case ChiSoCoBan.TranhNe: fighter.TranhNe += value; break;
                case ChiSoCoBan.Cong: fighter.Cong += value; break;
                case ChiSoCoBan.Thu: fighter.Thu += value; break;
                case ChiSoCoBan.Mau: fighter.Mau += (long)value; break;
                case ChiSoCoBan.NoiLuc: fighter.NoiLuc += value; break;
            }
        }

        // An attack skill strikes now and then for its power; a support skill raises its stat for the whole fight.
        private void AddSkill(Fighter fighter, string name, int level)
        {
            VoCongCfg cfg;
            if (string.IsNullOrEmpty(name) || level < 1 || !Config.voCongCfgs.TryGetValue(name, out cfg))
            {
                return;
            }
            float power = cfg.CoSo + (level - 1) * cfg.TangTruong;
            if (cfg.LoaiVoCong == LoaiVoCong.DonThe || cfg.LoaiVoCong == LoaiVoCong.DaThe)
            {
                Skill skill = new Skill();
                skill.Name = name;
                skill.Damage = power;
                skill.Chance = cfg.XacSuatRaDon > 0 ? cfg.XacSuatRaDon : 30;
                // The replay shows a skill above grade 2 as a duel with the attacker's pair only.
                skill.AllFoes = cfg.LoaiVoCong == LoaiVoCong.DaThe && cfg.Hang <= 2;
                fighter.Skills.Add(skill);
            }
            else if (cfg.LoaiVoCong == LoaiVoCong.PhuTro)
            {
                AddXuatThan(fighter, cfg.LoaiPhuTro, power);
                KetQuaTranDau.BuffValue buff = new KetQuaTranDau.BuffValue();
                buff.VoCongName = name;
                buff.BuffProp = cfg.LoaiPhuTro;
                fighter.Buffs.Add(buff);
            }
        }

        // Fights side1 (Team1) against side2 (Team2). Neither side may be empty.
        public KetQuaTranDau Fight(Side side1, Side side2, int seed)
        {
            Random rnd = new Random(seed);
            KetQuaTranDau kq = new KetQuaTranDau();
            kq.Team1 = TeamOf(side1);
            kq.Team2 = TeamOf(side2);
            kq.BuaChuBiThuatMP1 = new List<KetQuaTranDau.VoCongBuffAll>();
            kq.BuaChuBiThuatMP2 = new List<KetQuaTranDau.VoCongBuffAll>();

            // Blood left, by fighter.
            Dictionary<Fighter, long> mau = new Dictionary<Fighter, long>();
            foreach (Fighter f in side1.Fighters) mau[f] = f.Mau;
            foreach (Fighter f in side2.Fighters) mau[f] = f.Mau;

            // The side with more inner force strikes first.
            KetQuaTranDau.TeamEnum tienThu = TotalNoiLuc(side1) >= TotalNoiLuc(side2) ? KetQuaTranDau.TeamEnum.Team1 : KetQuaTranDau.TeamEnum.Team2;

            for (int hiep = 1; hiep <= 3; hiep++)
            {
                List<Fighter> team1 = side1.Fighters.FindAll(f => mau[f] > 0);
                List<Fighter> team2 = side2.Fighters.FindAll(f => mau[f] > 0);
                if (team1.Count == 0 || team2.Count == 0)
                {
                    break;
                }
                KetQuaTranDau.HiepDau hiepDau = new KetQuaTranDau.HiepDau();
                hiepDau.DoiHinh1 = VoGiaOf(team1, mau);
                hiepDau.DoiHinh2 = VoGiaOf(team2, mau);
                hiepDau.LuotDau = new List<KetQuaTranDau.LuotDau>();
                if (hiep == 1) kq.Hiep1 = hiepDau;
                else if (hiep == 2) kq.Hiep2 = hiepDau;
                else kq.Hiep3 = hiepDau;
                if (hiep == 3)
                {
                    break;
                }

                for (int luot = 0; luot < MaxLuotMoiHiep; luot++)
                {
                    for (int i = 0; i < team1.Count && i < team2.Count; i++)
                    {
                        bool first = tienThu == KetQuaTranDau.TeamEnum.Team1;
                        Strike(hiepDau, tienThu, i, first ? team1 : team2, first ? team2 : team1, mau, rnd);
                        Strike(hiepDau, first ? KetQuaTranDau.TeamEnum.Team2 : KetQuaTranDau.TeamEnum.Team1, i, first ? team2 : team1, first ? team1 : team2, mau, rnd);
                    }
                    if (!team1.Exists(f => mau[f] > 0) || !team2.Exists(f => mau[f] > 0) || !PairStands(team1, team2, mau))
                    {
                        break;
                    }
                }
            }

            // Whoever still stands wins; if both do, more blood plus inner force wins, as round three shows.
            float total1 = 0, total2 = 0;
            foreach (Fighter f in side1.Fighters) if (mau[f] > 0) total1 += mau[f] + f.NoiLuc;
            foreach (Fighter f in side2.Fighters) if (mau[f] > 0) total2 += mau[f] + f.NoiLuc;
            kq.DoiThang = total1 >= total2 && total1 > 0 ? KetQuaTranDau.TeamEnum.Team1 : KetQuaTranDau.TeamEnum.Team2;
            return kq;
        }

        private static KetQuaTranDau.Team TeamOf(Side side)
        {
            KetQuaTranDau.Team team = new KetQuaTranDau.Team();
            team.Name = side.Name;
            team.AccountID = side.AccountID ?? string.Empty;
            return team;
        }

        private static float TotalNoiLuc(Side side)
        {
            float total = 0;
            foreach (Fighter f in side.Fighters) total += f.NoiLuc;
            return total;
        }

        private static List<KetQuaTranDau.VoGia> VoGiaOf(List<Fighter> team, Dictionary<Fighter, long> mau)
        {
            List<KetQuaTranDau.VoGia> list = new List<KetQuaTranDau.VoGia>();
            foreach (Fighter f in team)
            {
                KetQuaTranDau.VoGia voGia = new KetQuaTranDau.VoGia();
                voGia.Name = f.Name;
                voGia.Mau = mau[f];
                voGia.NoiLuc = f.NoiLuc;
                voGia.Buffs = new List<KetQuaTranDau.BuffValue>(f.Buffs);
                voGia.BuaChu = new List<KetQuaTranDau.BuffValue>();
                voGia.BiThuat = new List<KetQuaTranDau.BuffValue>();
                list.Add(voGia);
            }
            return list;
        }

        // Some pair still has both its fighters standing, or an area skill could still reach a foe.
        private static bool PairStands(List<Fighter> team1, List<Fighter> team2, Dictionary<Fighter, long> mau)
        {
            for (int i = 0; i < team1.Count && i < team2.Count; i++)
            {
                if (mau[team1[i]] > 0 && mau[team2[i]] > 0)
                {
                    return true;
                }
            }
            return false;
        }

        // The i-th attacker strikes: its pair, or with an area skill every standing foe.
        private static void Strike(KetQuaTranDau.HiepDau hiepDau, KetQuaTranDau.TeamEnum doi, int i, List<Fighter> attackers, List<Fighter> defenders, Dictionary<Fighter, long> mau, Random rnd)
        {
            Fighter attacker = attackers[i];
            if (mau[attacker] <= 0 || mau[defenders[i]] <= 0)
            {
                return;
            }
            Skill skill = null;
            foreach (Skill s in attacker.Skills)
            {
                if (rnd.Next(100) < s.Chance)
                {
                    skill = s;
                    break;
                }
            }
            KetQuaTranDau.LuotDau luot = new KetQuaTranDau.LuotDau();
            luot.DoiTanCong = doi;
            luot.NguoiTanCong = i;
            luot.VoCong = skill != null ? skill.Name : string.Empty;
            luot.DanhSachThuongTon = new List<KetQuaTranDau.ThuongTon>();
            int count = skill != null && skill.AllFoes ? defenders.Count : 1;
            for (int k = 0; k < count; k++)
            {
                Fighter defender = skill != null && skill.AllFoes ? defenders[k] : defenders[i];
                KetQuaTranDau.ThuongTon thuongTon = new KetQuaTranDau.ThuongTon();
                thuongTon.TrangThaiThuongTon = new List<KetQuaTranDau.ThuongTon.TrangThai>();
                if (mau[defender] > 0)
                {
                    if (rnd.Next(100) < defender.TranhNe)
                    {
                        thuongTon.TrangThaiThuongTon.Add(KetQuaTranDau.ThuongTon.TrangThai.NeDon);
                    }
                    else
                    {
                        float damage = (attacker.Cong + (skill != null ? skill.Damage : 0)) * (0.9f + 0.2f * (float)rnd.NextDouble()) - defender.Thu * 0.5f;
                        if (rnd.Next(100) < attacker.BaoKich)
                        {
                            damage *= 1.5f;
                            thuongTon.TrangThaiThuongTon.Add(KetQuaTranDau.ThuongTon.TrangThai.BaoKich);
                        }
                        thuongTon.Value = Math.Min(mau[defender], Math.Max(1L, (long)damage));
                        mau[defender] -= thuongTon.Value;
                    }
                }
                luot.DanhSachThuongTon.Add(thuongTon);
            }
            hiepDau.LuotDau.Add(luot);
        }
    }
}
