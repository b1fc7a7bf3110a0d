/*
 * Part of the stand-in for the game's server: the second half of the training hub (Luyện công):
 * the Eight Gates (Bát môn), the daily missions (Nhiệm vụ hàng ngày) and the four beasts (Niên thú),
 * which every account fights together. Guardians, rewards and beasts are in data/training2.json.
 */
using System;
using System.Collections.Generic;
using System.IO;
using LitJson;

namespace GameServer
{
    // data/training2.json
    public class Training2Settings
    {
        // The guardian (tâm ma) of each gate, from the first (Khai) to the eighth, and its level.
        public List<string> BatMonGuardian = new List<string>();
        public List<int> BatMonGuardianLevel = new List<int>();
        // What a finished daily mission gives, and the gold "xong ngay" takes to finish one at once.
        public List<HTTPDanhSachPhanThuongResponse.PhanThuong> NhiemVuThuong = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
        public int NhiemVuXongNgayVang;
        // The four beasts (long, lân, quy, phụng): their fighter, level and blood.
        public List<string> NienThu = new List<string>();
        public int NienThuLevel;
        public long NienThuMau;
        // Gold a fight before the wait is over costs (RapidRespawn, RespawnAndBuffUpAttack).
        public Dictionary<string, int> NienThuCostRespawn = new Dictionary<string, int>();
    }

    public partial class World
    {
        // KhaiMonState of Account.DanhHieuBatMon: the gate being opened has had its guardian beaten.
        private const int BatMonBeaten = 1;

        private Training2Settings training2;

        public Training2Settings Training2
        {
            get { return Load(ref training2, "training2.json"); }
        }

        // Account.DanhHieuBatMon as the client reads it: empty (or short) is a new BatMonInfo.
        private static BatMonInfo BatMonOf(Account account)
        {
            string json = account.Data.Account.DanhHieuBatMon;
            return json.Length > 5 ? JsonMapper.ToObject<BatMonInfo>(json) : new BatMonInfo();
        }

        // Fights the guardian of the gate being opened; a win marks it beaten.
        private string BatMonTamMa(Account account, string json)
        {
            BatMonInfo info = BatMonOf(account);
            int gate = (int)info.MonKhai - 1;
            if (gate < 0 || gate >= Training2.BatMonGuardian.Count)
            {
                return Refuse("Đã khai mở hết bát môn.");
            }
            Side side = SideOf(account);
            if (side.Fighters.Count == 0)
            {
                return Refuse("Đội hình chưa có đệ tử nào.");
            }
            Side guardian = new Side();
            guardian.Name = "Tâm ma " + ConfigManager.BatMonGetName(info.MonKhai) + " môn";
            guardian.Fighters.Add(FighterOf(Training2.BatMonGuardian[gate], Training2.BatMonGuardianLevel[gate]));
            KetQuaTranDau kq = Fight(side, guardian, random.Next());
            if (kq.DoiThang == KetQuaTranDau.TeamEnum.Team1)
            {
                info.KhaiMonState = (KhaiMonState)BatMonBeaten;
                account.Data.Account.DanhHieuBatMon = JsonMapper.ToJson(info);
            }

            HTTPBatMonTamMaResponse response = new HTTPBatMonTamMaResponse();
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.KetQuaTranDau = kq;
            response.UpdateUserInfo = CurrentData(account);
            return JsonMapper.ToJson(response);
        }

        // With a key, a beaten gate opens: its title is the account's, and the next gate is the one to open.
        private string BatMonMoKhoa(Account account, string json)
        {
            HTTPBatMonMoKhoaRequest request = JsonMapper.ToObject<HTTPBatMonMoKhoaRequest>(json);
            HTTPGetUserInfoResponse.vatphamtieuthu key = account.Data.VatPhamTieuThu.Find(v => v.ID == request.VatPhamID && v.Name == "VP_ChiaKhoaBatMon" && v.Quantity > 0);
            if (key == null)
            {
                return Refuse("Không đủ chìa khóa bát môn.");
            }
            BatMonInfo info = BatMonOf(account);
            if ((int)info.KhaiMonState != BatMonBeaten)
            {
                return Refuse("Cần đánh bại tâm ma của " + ConfigManager.BatMonGetName(info.MonKhai) + " môn trước.");
            }
            key.Quantity--;
            info.DanhHieuHienTai = info.MonKhai;
            info.MonKhai = info.MonKhai < EBatMon.BM_TuMon ? info.MonKhai + 1 : EBatMon.BM_Default;
            info.KhaiMonState = (KhaiMonState)0;
            account.Data.Account.DanhHieuBatMon = JsonMapper.ToJson(info);

            HTTPBatMonMoKhoaResponse response = new HTTPBatMonMoKhoaResponse();
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.UpdateUserInfo = CurrentData(account);
            return JsonMapper.ToJson(response);
        }

        // Claims a daily mission of Account.NhiemVuHangNgay once its turns are done (or at once for
        // gold with XongNgay): its rewards are given and it leaves the day's list.
        private string HoanThanhNhiemVu(Account account, string json)
        {
            HTTPNhiemVuHangNgayRequest request = JsonMapper.ToObject<HTTPNhiemVuHangNgayRequest>(json);
            string missions = account.Data.Account.NhiemVuHangNgay;
            List<NhiemVuInfo> list = missions.Length > 5 ? JsonMapper.ToObject<List<NhiemVuInfo>>(missions) : new List<NhiemVuInfo>();
            NhiemVuInfo mission = list.Find(n => n.LoaiNhiemVu == request.LoaiNhiemVu);
            if (mission == null)
            {
                return Refuse("Nhiệm vụ không tồn tại.");
            }
            if (request.XongNgay)
            {
                if (account.Data.Account.Vang < Training2.NhiemVuXongNgayVang)
                {
                    return Refuse("Không đủ vàng, cần " + Training2.NhiemVuXongNgayVang + " vàng.");
                }
                account.Data.Account.Vang -= Training2.NhiemVuXongNgayVang;
            }
            else if (mission.SoLuot < mission.SoLuotMax)
            {
                return Refuse("Chưởng môn chưa hoàn thành nhiệm vụ.");
            }
            list.Remove(mission);
            account.Data.Account.NhiemVuHangNgay = JsonMapper.ToJson(list);
            foreach (HTTPDanhSachPhanThuongResponse.PhanThuong reward in Training2.NhiemVuThuong)
            {
                Give(account, reward);
            }

            HTTPNhiemVuHangNgayResponse response = new HTTPNhiemVuHangNgayResponse();
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.DSPT.ErrorCode = HTTP_ERROR_CODE.OK;
            response.DSPT.PhanThuongList = Training2.NhiemVuThuong;
            response.DSPT.UpdateUserInfo = CurrentData(account);
            return JsonMapper.ToJson(response);
        }

        // The blood the first side's blows took in a fight.
        private static long DamageOf(KetQuaTranDau kq)
        {
            long damage = 0;
            foreach (KetQuaTranDau.HiepDau hiep in new KetQuaTranDau.HiepDau[] { kq.Hiep1, kq.Hiep2, kq.Hiep3 })
            {
                foreach (KetQuaTranDau.LuotDau luot in hiep != null && hiep.LuotDau != null ? hiep.LuotDau : new List<KetQuaTranDau.LuotDau>())
                {
                    if (luot.DoiTanCong == KetQuaTranDau.TeamEnum.Team1)
                    {
                        luot.DanhSachThuongTon.ForEach(t => damage += t.Value);
                    }
                }
            }
            return damage;
        }

        // The beasts' blood left, and each account's hits, for the one hunt the world holds.
        private long[] nienThuMau;
        private DateTime nienThuStart = DateTime.Now.AddMinutes(-30);
        private Dictionary<string, HTTPNienThuResponse.MonPhaiTop> nienThuHits = new Dictionary<string, HTTPNienThuResponse.MonPhaiTop>();
        private Dictionary<string, DateTime> nienThuLastBattle = new Dictionary<string, DateTime>();

        private HTTPNienThuResponse NienThuOf(Account account)
        {
            if (nienThuMau == null)
            {
                nienThuMau = new long[] { Training2.NienThuMau, Training2.NienThuMau, Training2.NienThuMau, Training2.NienThuMau };
            }
            HTTPNienThuResponse info = new HTTPNienThuResponse();
            info.ErrorCode = HTTP_ERROR_CODE.OK;
            info.LevelNienThu = Training2.NienThuLevel;
            info.MauLong = nienThuMau[0];
            info.MauLan = nienThuMau[1];
            info.MauQuy = nienThuMau[2];
            info.MauPhung = nienThuMau[3];
            info.MauOrigLong = info.MauOrigLan = info.MauOrigQuy = info.MauOrigPhung = Training2.NienThuMau;
            info.TimeStartNienThu = nienThuStart;
            info.ServerTime = DateTime.Now;
            info.CostRespawn = Training2.NienThuCostRespawn;
            info.lastTop10 = new List<HTTPNienThuResponse.MonPhaiTop>(nienThuHits.Values);
            info.lastTop10.Sort((a, b) => b.TotalThuongTon.CompareTo(a.TotalThuongTon));
            info.TopHits = info.lastTop10.Count > 0 ? info.lastTop10[0] : null;
            HTTPNienThuResponse.MonPhaiTop mine;
            if (nienThuHits.TryGetValue(account.User, out mine))
            {
                info.LuotDanh = mine.HitCount;
                info.TotalThuongTon = mine.TotalThuongTon;
            }
            DateTime last;
            info.LastBattleTime = nienThuLastBattle.TryGetValue(account.User, out last) ? last : DateTime.MinValue;
            return info;
        }

        private string GetNienThuInfo(Account account, string json)
        {
            if (account.Data.Account.Level < 13)
            {
                return Refuse("Môn phái cần đạt cấp 13 để tham gia Niên thú.");
            }
            return JsonMapper.ToJson(NienThuOf(account));
        }

        // The account's line-up fights one beast with the blood it has left; the blood its blows took
        // is the damage, counted for the account, and paid in silver.
        private string DanhNienThu(Account account, string json)
        {
            HTTPDanhNienThuRequest request = JsonMapper.ToObject<HTTPDanhNienThuRequest>(json);
            HTTPNienThuResponse info = NienThuOf(account);
            int beast = (int)request.NienThuType - 1;
            if (account.Data.Account.Level < 13)
            {
                return Refuse("Môn phái cần đạt cấp 13 để tham gia Niên thú.");
            }
            if (beast < 0 || beast >= 4 || nienThuMau[beast] <= 0)
            {
                return Refuse("Niên thú này đã bị đánh bại.");
            }
            if (request.RespawnInfo == HTTPDanhNienThuRequest.RespawnEnum.Norm && info.LastBattleTime + ConfigManager.TimeBetweenDongNhanBattle > DateTime.Now)
            {
                return Refuse("Chưa hết thời gian chờ.");
            }
            if (request.RespawnInfo != HTTPDanhNienThuRequest.RespawnEnum.Norm)
            {
                int cost = Training2.NienThuCostRespawn[request.RespawnInfo.ToString()];
                if (account.Data.Account.Vang < cost)
                {
                    return Refuse("Không đủ vàng, cần " + cost + " vàng.");
                }
                account.Data.Account.Vang -= cost;
            }
            Side side = SideOf(account);
            if (side.Fighters.Count == 0)
            {
                return Refuse("Đội hình chưa có đệ tử nào.");
            }
            Side beastSide = new Side();
            beastSide.Name = "Niên thú";
            Fighter fighter = FighterOf(Training2.NienThu[beast], Training2.NienThuLevel);
            fighter.Mau = nienThuMau[beast];
            beastSide.Fighters.Add(fighter);
            KetQuaTranDau kq = Fight(side, beastSide, random.Next());
            long damage = DamageOf(kq);
            nienThuMau[beast] -= damage;
            HTTPNienThuResponse.MonPhaiTop mine;
            if (!nienThuHits.TryGetValue(account.User, out mine))
            {
                mine = new HTTPNienThuResponse.MonPhaiTop();
                mine.Aid = account.Aid;
                mine.Name = account.Data.Account.DisplayName;
                nienThuHits[account.User] = mine;
            }
            mine.Level = account.Data.Account.Level;
            mine.HitCount++;
            mine.TotalThuongTon += (int)damage;
            nienThuLastBattle[account.User] = DateTime.Now;
            HTTPDanhSachPhanThuongResponse.PhanThuong bac = Reward(HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.BAC, "Bac", (int)(damage / 10));
            Give(account, bac);

            HTTPDanhNienThuResponse response = new HTTPDanhNienThuResponse();
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.NienThuResponse = NienThuOf(account);
            response.BattleReplay = new List<KetQuaTranDau> { kq };
            response.LastThuongTon = (int)damage;
            response.PhanThuong = new HTTPDanhSachPhanThuongResponse();
            response.PhanThuong.ErrorCode = HTTP_ERROR_CODE.OK;
            response.PhanThuong.PhanThuongList = new List<HTTPDanhSachPhanThuongResponse.PhanThuong> { bac };
            response.PhanThuong.UpdateUserInfo = CurrentData(account);
            return JsonMapper.ToJson(response);
        }
    }
}
