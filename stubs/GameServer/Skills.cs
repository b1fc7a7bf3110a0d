/*
 * Part of the stand-in for the game's server: skills, mantras, skill fragments and needles.
 * Serves the skill upgrade by sacrifice (UpgradeVoCong), the mantra upgrade (UpgradeKhauQuyet),
 * combining and robbing skill fragments (GhepTanChuong, DoiThuTanChuong, TranhDoatTanChuong) and
 * placing, removing and fusing needles (LapKimCham, ThaoKimCham, GhepKimCham, GhepAllKimCham).
 * Skill grades, hero grades and the sacrifice points come from the config texts (World.Config).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;

namespace GameServer
{
    public partial class World
    {
        // Tham ngộ: the sacrificed skills give points by grade and level; the points over what the
        // target's level needs are the chance that its level rises. The sacrifices leave either way.
        private string UpgradeVoCong(Account account, string json)
        {
            HTTPUpgradeVoCongRequest request = JsonMapper.ToObject<HTTPUpgradeVoCongRequest>(json);
            HTTPGetUserInfoResponse data = account.Data;
            HTTPGetUserInfoResponse.vocong voCong = null;
            HTTPGetUserInfoResponse.nhanvat nhanVat = null;
            string name;
            int level;
            if (request.VoCongID > 0)
            {
                voCong = data.VoCong.Find(v => v.ID == request.VoCongID);
                if (voCong == null)
                {
                    return Error(HTTP_ERROR_CODE.INVALID_INFO, "Võ công không tồn tại.");
                }
                name = voCong.Name;
                level = voCong.Level;
            }
            else
            {
                nhanVat = data.NhanVat.Find(n => n.Id == request.NhanVatID);
                if (nhanVat == null || !Config.nhanVatCfgs.ContainsKey(nhanVat.Name))
                {
                    return Error(HTTP_ERROR_CODE.INVALID_INFO, "Nhân vật không tồn tại.");
                }
                name = Config.nhanVatCfgs[nhanVat.Name].VoCongMacDinh;
                level = nhanVat.VoCong1Level;
            }
            VoCongCfg target;
            if (!Config.voCongCfgs.TryGetValue(name, out target) || level > Config.otherCfg.ThamNgoDiemCan.Count)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Võ công đã đạt cấp tối đa.");
            }

            List<HTTPGetUserInfoResponse.vocong> sacrifices = new List<HTTPGetUserInfoResponse.vocong>();
            float diem = 0;
            foreach (int id in new int[] { request.ThamNgoVoCongID1, request.ThamNgoVoCongID2, request.ThamNgoVoCongID3, request.ThamNgoVoCongID4, request.ThamNgoVoCongID5 })
            {
                if (id <= 0)
                {
                    continue;
                }
                HTTPGetUserInfoResponse.vocong sacrifice = data.VoCong.Find(v => v.ID == id);
                VoCongCfg cfg;
                if (sacrifice == null || sacrifice == voCong || sacrifices.Contains(sacrifice) || !Config.voCongCfgs.TryGetValue(sacrifice.Name, out cfg))
                {
                    return Error(HTTP_ERROR_CODE.INVALID_INFO, "Võ công tiêu hao không tồn tại.");
                }
                if (sacrifice.EquipNhanVatID > 0)
                {
                    return Error(HTTP_ERROR_CODE.INVALID_INFO, "Võ công đang được sử dụng, không thể tiêu hao.");
                }
                sacrifices.Add(sacrifice);
                diem += Config.otherCfg.ThamNgoDiemHang[cfg.Hang - 1] * sacrifice.Level;
            }
            if (sacrifices.Count == 0)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Mời chọn võ công tiêu hao.");
            }

            float xacSuat = diem * 100f / (Config.otherCfg.ThamNgoDiemCan[level - 1] * Config.otherCfg.ThamNgoDiemHang[target.Hang - 1]);
            if (random.Next(100) < xacSuat)
            {
                if (voCong != null)
                {
                    voCong.Level++;
                }
                else
                {
                    nhanVat.VoCong1Level++;
                }
            }
            data.VoCong.RemoveAll(v => sacrifices.Contains(v));
            return UserData(account);
        }

        // Khẩu quyết: the heroes' soul shards given up are the experience of the chosen mantra;
        // each level takes its experience and the rest is carried over.
        private string UpgradeKhauQuyet(Account account, string json)
        {
            HTTPUpgradeKhauQuyetRequest request = JsonMapper.ToObject<HTTPUpgradeKhauQuyetRequest>(json);
            HTTPGetUserInfoResponse data = account.Data;
            int exp = 0;
            foreach (KeyValuePair<string, int> pair in request.ListHonNhanVat)
            {
                HTTPGetUserInfoResponse.honNV hon = data.HonNhanVat.Find(h => h.Name == pair.Key);
                if (pair.Value <= 0 || hon == null || hon.Quantity < pair.Value || !Config.nhanVatCfgs.ContainsKey(pair.Key))
                {
                    return Error(HTTP_ERROR_CODE.INVALID_INFO, "Không đủ tàn hồn để luyện khẩu quyết.");
                }
                exp += ConfigManager.GetKhauQuyetExpFrom(Config.nhanVatCfgs[pair.Key].Hang, true) * pair.Value;
            }
            if (exp == 0)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Chọn tàn hồn để luyện khẩu quyết.");
            }
            foreach (KeyValuePair<string, int> pair in request.ListHonNhanVat)
            {
                data.HonNhanVat.Find(h => h.Name == pair.Key).Quantity -= pair.Value;
            }

            HTTPGetUserInfoResponse.account acc = data.Account;
            int lvl, lvlExp;
            switch (request.Loai)
            {
                case ChiSoCoBan.Cong: lvl = acc.CongKhauQuyetLvl; lvlExp = acc.CongKhauQuyetExp; break;
                case ChiSoCoBan.Thu: lvl = acc.ThuKhauQuyetLvl; lvlExp = acc.ThuKhauQuyetExp; break;
                case ChiSoCoBan.Mau: lvl = acc.MauKhauQuyetLvl; lvlExp = acc.MauKhauQuyetExp; break;
                default: lvl = acc.NoiLucKhauQuyetLvl; lvlExp = acc.NoiLucKhauQuyetExp; break;
            }
            lvlExp += exp;
            while (lvlExp >= ConfigManager.GetKhauQuyetExp(lvl + 1))
            {
                lvlExp -= ConfigManager.GetKhauQuyetExp(lvl + 1);
                lvl++;
            }
            switch (request.Loai)
            {
                case ChiSoCoBan.Cong: acc.CongKhauQuyetLvl = lvl; acc.CongKhauQuyetExp = lvlExp; break;
                case ChiSoCoBan.Thu: acc.ThuKhauQuyetLvl = lvl; acc.ThuKhauQuyetExp = lvlExp; break;
                case ChiSoCoBan.Mau: acc.MauKhauQuyetLvl = lvl; acc.MauKhauQuyetExp = lvlExp; break;
                default: acc.NoiLucKhauQuyetLvl = lvl; acc.NoiLucKhauQuyetExp = lvlExp; break;
            }
            return UserData(account);
        }

        // Ghép tàn chương: a full set of a skill's fragments becomes that skill at level 1.
        private string GhepTanChuong(Account account, string json)
        {
            HTTPGhepTanChuongRequest request = JsonMapper.ToObject<HTTPGhepTanChuongRequest>(json);
            HTTPGetUserInfoResponse.tanchuong tanChuong = account.Data.TanChuong.Find(t => t.VoCongName == request.VoCongName);
            VoCongCfg cfg;
            if (tanChuong == null || !Config.voCongCfgs.TryGetValue(request.VoCongName, out cfg))
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Tàn chương không tồn tại.");
            }
            if (tanChuong.SoLuongTanChuong < cfg.SoTanChuong)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Chưa đủ tàn chương để ghép võ công.");
            }
            tanChuong.SoLuongTanChuong -= cfg.SoTanChuong;
            HTTPGetUserInfoResponse.vocong voCong = new HTTPGetUserInfoResponse.vocong();
            foreach (HTTPGetUserInfoResponse.vocong v in account.Data.VoCong)
            {
                voCong.ID = Math.Max(voCong.ID, v.ID);
            }
            voCong.ID++;
            voCong.Name = request.VoCongName;
            voCong.Level = 1;
            account.Data.VoCong.Add(voCong);

            HTTPGhepTanChuongResponse response = new HTTPGhepTanChuongResponse();
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.VoCongName = request.VoCongName;
            account.Data.GiaTriThoiGian.TimeServer = DateTime.Now;
            response.updateUserInfo = account.Data;
            return JsonMapper.ToJson(response);
        }

        private static HTTPGetUserInfoResponse.tanchuong TanChuongOf(Account account, string voCongName)
        {
            return account.Data.TanChuong.Find(t => t.VoCongName == voCongName && t.SoLuongTanChuong > 0);
        }

        // The other accounts that hold a fragment of that skill, three at most.
        private string DoiThuTanChuong(Account account, string json)
        {
            HTTPTanChuongEnemyRequest request = JsonMapper.ToObject<HTTPTanChuongEnemyRequest>(json);
            if (request.tenBiKip == null || !Config.voCongCfgs.ContainsKey(request.tenBiKip))
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Tàn chương không tồn tại.");
            }
            HTTPTanChuongEnemyResponse response = new HTTPTanChuongEnemyResponse();
            response.TenBiKip = request.tenBiKip;
            response.DanhSachDoiThu = new List<HTTPTanChuongEnemyResponse.DoiThuTanChuong>();
            foreach (Account other in Accounts)
            {
                if (other == account || other.Data == null || TanChuongOf(other, request.tenBiKip) == null || response.DanhSachDoiThu.Count >= 3)
                {
                    continue;
                }
                HTTPTanChuongEnemyResponse.DoiThuTanChuong doiThu = new HTTPTanChuongEnemyResponse.DoiThuTanChuong();
                doiThu.EnemyId = other.Aid;
                doiThu.TenHienThi = other.Data.Account.DisplayName;
                doiThu.Level = other.Data.Account.Level;
                doiThu.NhanVatDaiDien = other.Data.NhanVat.ConvertAll(n => n.Name);
                response.DanhSachDoiThu.Add(doiThu);
            }
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            return JsonMapper.ToJson(response);
        }

        // Tranh đoạt: one turn buys a fight with the holder's line-up; a win moves one fragment
        // over (listed as the reward), and the holder gets a mail naming the robber, to fight back from.
        private string TranhDoatTanChuong(Account account, string json)
        {
            HTTPBattleTranhCuopTanChuongRequest request = JsonMapper.ToObject<HTTPBattleTranhCuopTanChuongRequest>(json);
            Account enemy = Accounts.Find(a => a.Aid == request.enemyId && a != account);
            HTTPGetUserInfoResponse.tanchuong loot = enemy == null || enemy.Data == null ? null : TanChuongOf(enemy, request.tenBiKip);
            if (loot == null)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Đối thủ không còn giữ tàn chương này.");
            }
            if (account.Data.GiaTriThoiGian.LuotTD <= 0)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Bạn đã hết lượt tranh đoạt.");
            }
            account.Data.GiaTriThoiGian.LuotTD--;

            HTTPBattleTranhCuopTanChuongResponse response = new HTTPBattleTranhCuopTanChuongResponse();
            response.BattleReplay = Fight(SideOf(account), SideOf(enemy), random.Next());
            response.enemyId = enemy.Aid;
            response.botId = request.botId;
            response.tenHienThi = enemy.Data.Account.DisplayName;
            response.tenBiKip = request.tenBiKip;
            response.Reward = new BattleReward();
            if (response.BattleReplay.DoiThang == KetQuaTranDau.TeamEnum.Team1)
            {
                response.star = 3;
                response.Reward.Items = new List<BattleReward.ItemReward> { new BattleReward.ItemReward { Name = request.tenBiKip, SoLuong = 1 } };
                loot.SoLuongTanChuong--;
                HTTPGetUserInfoResponse.tanchuong mine = account.Data.TanChuong.Find(t => t.VoCongName == request.tenBiKip);
                if (mine == null)
                {
                    mine = new HTTPGetUserInfoResponse.tanchuong();
                    mine.ID = account.Data.TanChuong.Count + 1;
                    mine.VoCongName = request.tenBiKip;
                    mine.SoLuongBanGoc = 1;
                    account.Data.TanChuong.Add(mine);
                }
                mine.SoLuongTanChuong++;

                HTTPMailBiDoatTanChuongContent content = new HTTPMailBiDoatTanChuongContent();
                content.Id = account.Aid;
                content.Name = account.Data.Account.DisplayName;
                content.Code = request.tenBiKip;
                HTTPMail mail = new HTTPMail();
                mail.Id = enemy.Data.Mails.Count == 0 ? 1 : enemy.Data.Mails.Max(m => m.Id) + 1;
                mail.Type = HTTPMail.MAIL_TYPE.BiDoatTanChuong;
                mail.Status = HTTPMail.MAIL_STATUS.Unread;
                mail.Content = JsonMapper.ToJson(content);
                mail.RemoveTime = DateTime.Now.AddDays(7);
                enemy.Data.Mails.Add(mail);
            }
            account.Data.GiaTriThoiGian.TimeServer = DateTime.Now;
            response.UpdateUserInfo = account.Data;
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            return JsonMapper.ToJson(response);
        }

        // Placing a needle: the point must be open and empty, the needle in the bag.
        private string LapKimCham(Account account, string json)
        {
            HTTPLapKimChamRequest request = JsonMapper.ToObject<HTTPLapKimChamRequest>(json);
            HTTPGetUserInfoResponse.nhanvat nhanVat = account.Data.NhanVat.Find(n => n.Id == request.NhanVatId);
            HTTPGetUserInfoResponse.kimcham kimCham = account.Data.KimCham.Find(k => k.Id == request.KimChamID);
            int huyetDao = (int)request.HuyetDao;
            if (nhanVat == null || kimCham == null || huyetDao < 0 || huyetDao > 7)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Kim châm không tồn tại.");
            }
            if (kimCham.EquipNhanVatID > 0 || KimChamSlot(nhanVat, huyetDao) != 0)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Huyệt đạo chưa mở hoặc đã có kim châm.");
            }
            SetKimChamSlot(nhanVat, huyetDao, kimCham.Id);
            kimCham.EquipNhanVatID = nhanVat.Id;
            return UserData(account);
        }

        // Removing a needle back to the bag, for the silver its level costs.
        private string ThaoKimCham(Account account, string json)
        {
            HTTPThaoKimChamRequest request = JsonMapper.ToObject<HTTPThaoKimChamRequest>(json);
            HTTPGetUserInfoResponse.nhanvat nhanVat = account.Data.NhanVat.Find(n => n.Id == request.NhanVatId);
            int huyetDao = (int)request.HuyetDao;
            HTTPGetUserInfoResponse.kimcham kimCham = nhanVat == null || huyetDao < 0 || huyetDao > 7 ? null
                : account.Data.KimCham.Find(k => k.Id == KimChamSlot(nhanVat, huyetDao));
            if (kimCham == null)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Huyệt đạo không có kim châm.");
            }
            long cost = Config.GetBacNeedToRutCham(kimCham.Level);
            if (account.Data.Account.Bac < cost)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Không đủ bạc để rút châm.");
            }
            account.Data.Account.Bac -= cost;
            SetKimChamSlot(nhanVat, huyetDao, 0);
            kimCham.EquipNhanVatID = 0;
            return UserData(account);
        }

        // Fusing: two needles of one kind and level in the bag become one of the next level.
        private string GhepKimCham(Account account, string json)
        {
            HTTPGhepKimChamRequest request = JsonMapper.ToObject<HTTPGhepKimChamRequest>(json);
            HTTPGetUserInfoResponse.kimcham kimCham1 = account.Data.KimCham.Find(k => k.Id == request.KimCham1ID && k.EquipNhanVatID <= 0);
            HTTPGetUserInfoResponse.kimcham kimCham2 = account.Data.KimCham.Find(k => k.Id == request.KimCham2ID && k.EquipNhanVatID <= 0);
            if (kimCham1 == null || kimCham2 == null || kimCham1 == kimCham2 || kimCham1.Name != kimCham2.Name || kimCham1.Level != kimCham2.Level)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Cần 2 kim châm cùng loại và cùng cấp để luyện.");
            }
            FuseKimCham(account, kimCham1, kimCham2);
            return UserData(account);
        }

        private string GhepAllKimCham(Account account, string json)
        {
            bool fused = false;
            for (int i = 0; i < account.Data.KimCham.Count; i++)
            {
                HTTPGetUserInfoResponse.kimcham kimCham1 = account.Data.KimCham[i];
                HTTPGetUserInfoResponse.kimcham kimCham2 = kimCham1.EquipNhanVatID > 0 ? null : account.Data.KimCham.Find(k =>
                    k != kimCham1 && k.EquipNhanVatID <= 0 && k.Name == kimCham1.Name && k.Level == kimCham1.Level);
                if (kimCham2 != null)
                {
                    FuseKimCham(account, kimCham1, kimCham2);
                    fused = true;
                    i = -1;
                }
            }
            if (!fused)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Không có đủ kim châm cùng loại và cùng cấp để luyện.");
            }
            return UserData(account);
        }

        private static void FuseKimCham(Account account, HTTPGetUserInfoResponse.kimcham kept, HTTPGetUserInfoResponse.kimcham used)
        {
            account.Data.KimCham.Remove(used);
            kept.Level++;
        }

        private static int KimChamSlot(HTTPGetUserInfoResponse.nhanvat nv, int huyetDao)
        {
            return new int[] { nv.KimCham1ID, nv.KimCham2ID, nv.KimCham3ID, nv.KimCham4ID, nv.KimCham5ID, nv.KimCham6ID, nv.KimCham7ID, nv.KimCham8ID }[huyetDao];
        }

        private static void SetKimChamSlot(HTTPGetUserInfoResponse.nhanvat nv, int huyetDao, int id)
        {
            switch (huyetDao)
            {
                case 0: nv.KimCham1ID = id; break;
                case 1: nv.KimCham2ID = id; break;
                case 2: nv.KimCham3ID = id; break;
                case 3: nv.KimCham4ID = id; break;
                case 4: nv.KimCham5ID = id; break;
                case 5: nv.KimCham6ID = id; break;
                case 6: nv.KimCham7ID = id; break;
                default: nv.KimCham8ID = id; break;
            }
        }
    }
}
