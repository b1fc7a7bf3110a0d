/*
 * Part of the stand-in for the game's server: the arena (Luận kiếm), its rank rewards and points
 * exchange, and the cross-cluster arena served by the cross-server service (the login address with
 * Battle.asmx). The ladder is the accounts ordered by their rank; a won challenge against a better
 * rank swaps the two and tells the loser by mail, who keeps the winner as an enemy: an enemy ranked
 * above stays on the ladder for a counter-attack (from the friends form or the mail). What the
 * exchange NPCs ask and give, and the points a rank earns each period, are in data/arena.json.
 */
using System;
using System.Collections.Generic;
using System.IO;
using LitJson;

namespace GameServer
{
    // data/arena.json
    public class ArenaSettings
    {
        public HTTPLuanKiemBangResponse.DoiDiemNPC NPC1 = new HTTPLuanKiemBangResponse.DoiDiemNPC();
        public HTTPLuanKiemBangResponse.DoiDiemNPC NPC2 = new HTTPLuanKiemBangResponse.DoiDiemNPC();
        // The points a period brings: the first band whose rank the account's rank is within.
        public List<int> DiemHang = new List<int>();
        public List<int> Diem = new List<int>();
        // How many of the ranks above the account the ladder shows.
        public int SoDoiThu;
    }

    public partial class World
    {
        private ArenaSettings arena;
        // The cross-cluster arena's rank, turns and points, by account, made from its own arena on first sight.
        private Dictionary<Account, HTTPGetUserInfoResponse.luankiem> lienCum = new Dictionary<Account, HTTPGetUserInfoResponse.luankiem>();

        private ArenaSettings Arena
        {
            get { return Load(ref arena, "arena.json"); }
        }

        private static HTTPGetUserInfoResponse.luankiem LuanKiemOf(Account account)
        {
            if (account.Data.LuanKiem == null)
            {
                account.Data.LuanKiem = new HTTPGetUserInfoResponse.luankiem();
            }
            return account.Data.LuanKiem;
        }

        private HTTPGetUserInfoResponse.luankiem LienCumOf(Account account)
        {
            HTTPGetUserInfoResponse.luankiem lk;
            if (!lienCum.TryGetValue(account, out lk))
            {
                lk = new HTTPGetUserInfoResponse.luankiem();
                lk.Hang = LuanKiemOf(account).Hang;
                lk.LuotLk = LuanKiemOf(account).LuotLk;
                lienCum[account] = lk;
            }
            return lk;
        }

        private int DiemOf(int hang)
        {
            for (int i = 0; i < Arena.DiemHang.Count; i++)
            {
                if (hang <= Arena.DiemHang[i])
                {
                    return Arena.Diem[i];
                }
            }
            return 0;
        }

        private static readonly int[] topBands = { 1000, 500, 200, 100, 50, 10, 1 };

        private static int RewardFlag(HTTPGetUserInfoResponse.luankiem lk, int band)
        {
            switch (band)
            {
                case 1000: return lk.GetRewardTop1000;
                case 500: return lk.GetRewardTop500;
                case 200: return lk.GetRewardTop200;
                case 100: return lk.GetRewardTop100;
                case 50: return lk.GetRewardTop50;
                case 10: return lk.GetRewardTop10;
                default: return lk.GetRewardTop1;
            }
        }

        private static void SetRewardFlag(HTTPGetUserInfoResponse.luankiem lk, int band, int flag)
        {
            switch (band)
            {
                case 1000: lk.GetRewardTop1000 = flag; break;
                case 500: lk.GetRewardTop500 = flag; break;
                case 200: lk.GetRewardTop200 = flag; break;
                case 100: lk.GetRewardTop100 = flag; break;
                case 50: lk.GetRewardTop50 = flag; break;
                case 10: lk.GetRewardTop10 = flag; break;
                default: lk.GetRewardTop1 = flag; break;
            }
        }

        // The ladder: the nearest ranks above the account, then the account itself, best first.
        private HTTPLuanKiemBangResponse Bang(Account account, Func<Account, HTTPGetUserInfoResponse.luankiem> of)
        {
            HTTPGetUserInfoResponse.luankiem mine = of(account);
            // Reaching a band makes its reward claimable (1); a claimed one stays 2.
            foreach (int band in topBands)
            {
                if (mine.Hang <= band && RewardFlag(mine, band) == 0)
                {
                    SetRewardFlag(mine, band, 1);
                }
            }
            List<Account> above = Accounts.FindAll(a => a != account && a.Data != null && of(a).Hang > 0 && of(a).Hang < mine.Hang);
            above.Sort((x, y) => of(y).Hang.CompareTo(of(x).Hang));
            if (above.Count > Arena.SoDoiThu)
            {
                above.RemoveRange(Arena.SoDoiThu, above.Count - Arena.SoDoiThu);
            }
            // The account's arena enemies ranked above it stay on its ladder, for a counter-attack.
            List<Account> cuuDich = Accounts.FindAll(a => a != account && a.Data != null && of(a).Hang > 0 && of(a).Hang < mine.Hang
                && account.Data.BanBe.Exists(b => b.FriendId == a.Aid && b.Status == HTTPGetUserInfoResponse.banbe.FriendStatus.LuanKiemCuuDich));
            above.AddRange(cuuDich.FindAll(a => !above.Contains(a)));
            above.Sort((x, y) => of(x).Hang.CompareTo(of(y).Hang));
            above.Add(account);

            HTTPLuanKiemBangResponse bang = new HTTPLuanKiemBangResponse();
            bang.AnhHungBang = new List<HTTPLuanKiemBangResponse.AnhHungThiep>();
            foreach (Account a in above)
            {
                HTTPLuanKiemBangResponse.AnhHungThiep thiep = new HTTPLuanKiemBangResponse.AnhHungThiep();
                thiep.Id = a.Aid;
                thiep.ServerID = a.Servers.Count > 0 ? a.Servers[0] : 0;
                thiep.Level = a.Data.Account.Level;
                thiep.ThuHang = of(a).Hang;
                thiep.IsCuuDinh = cuuDich.Contains(a);
                thiep.Diem = DiemOf(of(a).Hang);
                thiep.TenMonPhai = a.Data.Account.DisplayName;
                List<string> nhanVat = a.Data.NhanVat.ConvertAll(n => n.Name);
                thiep.NhanVatDaiDien1 = nhanVat.Count > 0 ? nhanVat[0] : string.Empty;
                thiep.NhanVatDaiDien2 = nhanVat.Count > 1 ? nhanVat[1] : string.Empty;
                thiep.NhanVatDaiDien3 = nhanVat.Count > 2 ? nhanVat[2] : string.Empty;
                bang.AnhHungBang.Add(thiep);
            }
            bang.ThuHang = mine.Hang;
            bang.DiemTichLuy = mine.DiemTichLuy;
            bang.LuotLuanKiem = mine.LuotLk;
            bang.lastTimeGetDiem = mine.LastTimeGetDiem;
            bang.GetRewardTop1000 = mine.GetRewardTop1000;
            bang.GetRewardTop500 = mine.GetRewardTop500;
            bang.GetRewardTop200 = mine.GetRewardTop200;
            bang.GetRewardTop100 = mine.GetRewardTop100;
            bang.GetRewardTop50 = mine.GetRewardTop50;
            bang.GetRewardTop10 = mine.GetRewardTop10;
            bang.GetRewardTop1 = mine.GetRewardTop1;
            bang.NPC1 = Arena.NPC1;
            bang.NPC2 = Arena.NPC2;
            bang.ErrorCode = HTTP_ERROR_CODE.OK;
            return bang;
        }

        // A challenge: a turn either way; a win over a better rank takes that rank.
        // The loser of a lost rank hears of it by mail (AnHanhLuanKiem...) and keeps the winner as an enemy.
        private string Dau(Account account, string json, Func<Account, HTTPGetUserInfoResponse.luankiem> of, HTTPMail.MAIL_TYPE mail)
        {
            HTTPLuanKiemRequest request = JsonMapper.ToObject<HTTPLuanKiemRequest>(json);
            Account enemy = Accounts.Find(a => a.Aid == request.EnemyId && a != account && a.Data != null);
            if (enemy == null)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Đối thủ không tồn tại.");
            }
            HTTPGetUserInfoResponse.luankiem mine = of(account);
            if (mine.LuotLk <= 0)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Đã hết lượt luận kiếm.");
            }
            mine.LuotLk--;

            HTTPLuanKiemResponse response = new HTTPLuanKiemResponse();
            response.BattleReplay = Fight(SideOf(account), SideOf(enemy), random.Next());
            response.EnemyId = enemy.Aid;
            response.BotId = request.BotId;
            response.EnemyServerID = request.EnemyServerID;
            response.Reward = new BattleReward();
            if (response.BattleReplay.DoiThang == KetQuaTranDau.TeamEnum.Team1)
            {
                response.star = 3;
                HTTPGetUserInfoResponse.luankiem theirs = of(enemy);
                if (theirs.Hang < mine.Hang)
                {
                    int hang = theirs.Hang;
                    theirs.Hang = mine.Hang;
                    mine.Hang = hang;
                    SendMail(enemy, mail, new HTTPMailAnHanhLuanKiemContent { Name = account.Data.Account.DisplayName, Vitri = theirs.Hang });
                    if (!enemy.Data.BanBe.Exists(b => b.FriendId == account.Aid))
                    {
                        AddBanBe(enemy, account, HTTPGetUserInfoResponse.banbe.FriendStatus.LuanKiemCuuDich, HTTPGetUserInfoResponse.banbe.ConfirmState.Empty);
                    }
                }
            }
            account.Data.GiaTriThoiGian.TimeServer = DateTime.Now;
            response.UpdateUserInfo = account.Data;
            response.UpdateBangLuanKiemInfo = Bang(account, of);
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            return JsonMapper.ToJson(response);
        }

        // Each whole period since the last collection brings the points of the account's rank.
        private string RefreshDiem(Account account, Func<Account, HTTPGetUserInfoResponse.luankiem> of)
        {
            HTTPGetUserInfoResponse.luankiem mine = of(account);
            int periods = (int)((DateTime.Now - mine.LastTimeGetDiem).Ticks / ConfigManager.TimeToUpdateDiemTichLuy.Ticks);
            if (periods > 0)
            {
                mine.DiemTichLuy += periods * DiemOf(mine.Hang);
                mine.LastTimeGetDiem += TimeSpan.FromTicks(periods * ConfigManager.TimeToUpdateDiemTichLuy.Ticks);
            }
            HTTPRefreshDiemLuanKiemResponse response = new HTTPRefreshDiemLuanKiemResponse();
            response.DiemTichLuy = mine.DiemTichLuy;
            response.LastTimeGetDiem = mine.LastTimeGetDiem;
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            return JsonMapper.ToJson(response);
        }

        private string GetAnhHungBang(Account account, string json)
        {
            return JsonMapper.ToJson(Bang(account, LuanKiemOf));
        }

        private string DauLuanKiem(Account account, string json)
        {
            return Dau(account, json, LuanKiemOf, HTTPMail.MAIL_TYPE.AnHanhLuanKiem);
        }

        private string RefreshDiemLuanKiem(Account account, string json)
        {
            return RefreshDiem(account, LuanKiemOf);
        }

        // A reached rank band's reward of nurturing pills, once.
        private string LinhThuongTop(Account account, int band, int count)
        {
            HTTPGetUserInfoResponse.luankiem mine = LuanKiemOf(account);
            if (mine.Hang <= band && RewardFlag(mine, band) == 0)
            {
                SetRewardFlag(mine, band, 1);
            }
            if (RewardFlag(mine, band) == 2)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Bạn đã nhận phần thưởng này rồi.");
            }
            if (RewardFlag(mine, band) != 1)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Bạn chưa đạt thứ hạng " + band + ".");
            }
            SetRewardFlag(mine, band, 2);
            return JsonMapper.ToJson(BoiDuongDan(account, count));
        }

        private HTTPDanhSachPhanThuongResponse BoiDuongDan(Account account, int count)
        {
            return PhanThuong(account, HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.VAT_PHAM_TIEU_THU, "VP_BoiDuongDan", count);
        }

        // One reward given, answered as the reward list the client shows.
        private HTTPDanhSachPhanThuongResponse PhanThuong(Account account, HTTPDanhSachPhanThuongResponse.LoaiPhanThuong loai, string name, int count)
        {
            HTTPDanhSachPhanThuongResponse.PhanThuong phanThuong = new HTTPDanhSachPhanThuongResponse.PhanThuong();
            phanThuong.Loai = loai;
            phanThuong.Name = name;
            phanThuong.Count = count;
            Give(account, phanThuong);
            HTTPDanhSachPhanThuongResponse response = new HTTPDanhSachPhanThuongResponse();
            response.PhanThuongList = new List<HTTPDanhSachPhanThuongResponse.PhanThuong> { phanThuong };
            account.Data.GiaTriThoiGian.TimeServer = DateTime.Now;
            response.UpdateUserInfo = account.Data;
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            return response;
        }

        private string LinhThuongLuanKiemTop1000(Account account, string json) { return LinhThuongTop(account, 1000, ConfigManager.GetLuanKiemRewardTop1000()); }
        private string LinhThuongLuanKiemTop500(Account account, string json) { return LinhThuongTop(account, 500, ConfigManager.GetLuanKiemRewardTop500()); }
        private string LinhThuongLuanKiemTop200(Account account, string json) { return LinhThuongTop(account, 200, ConfigManager.GetLuanKiemRewardTop200()); }
        private string LinhThuongLuanKiemTop100(Account account, string json) { return LinhThuongTop(account, 100, ConfigManager.GetLuanKiemRewardTop100()); }
        private string LinhThuongLuanKiemTop50(Account account, string json) { return LinhThuongTop(account, 50, ConfigManager.GetLuanKiemRewardTop50()); }
        private string LinhThuongLuanKiemTop10(Account account, string json) { return LinhThuongTop(account, 10, ConfigManager.GetLuanKiemRewardTop10()); }
        private string LinhThuongLuanKiemTop1(Account account, string json) { return LinhThuongTop(account, 1, ConfigManager.GetLuanKiemRewardTop1()); }

        // The NPC trades its price in points for its nurturing pills.
        private string DoiThuongLuanKiemNPC(Account account, string json)
        {
            HTTPDoiThuongLuanKiemRequest request = JsonMapper.ToObject<HTTPDoiThuongLuanKiemRequest>(json);
            HTTPLuanKiemBangResponse.DoiDiemNPC npc = request.NPC == Arena.NPC1.CodeName ? Arena.NPC1 : request.NPC == Arena.NPC2.CodeName ? Arena.NPC2 : null;
            if (npc == null)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Không tìm thấy người đổi thưởng.");
            }
            HTTPGetUserInfoResponse.luankiem mine = LuanKiemOf(account);
            if (mine.DiemTichLuy < npc.DiemThuongCanDoi)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Không đủ điểm tích lũy để đổi thưởng.");
            }
            mine.DiemTichLuy -= npc.DiemThuongCanDoi;
            HTTPDoiThuongLuanKiemResponse response = new HTTPDoiThuongLuanKiemResponse();
            response.DiemTichLuy = mine.DiemTichLuy;
            response.PhanThuong = BoiDuongDan(account, npc.BoiDuongDan);
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            return JsonMapper.ToJson(response);
        }

        // The cross-cluster arena, from level 30.
        private string LienCum(Account account, Func<string> serve)
        {
            if (account.Data.Account.Level < ConfigManager.UnlockLuanKiemLienCumLevel)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Môn phái cần đạt cấp " + ConfigManager.UnlockLuanKiemLienCumLevel + " để tham gia Luận kiếm liên cụm.");
            }
            return serve();
        }

        private string GetAnhHungBangLienCum(Account account, string json)
        {
            return LienCum(account, () => JsonMapper.ToJson(Bang(account, LienCumOf)));
        }

        private string DauLuanKiemLienCum(Account account, string json)
        {
            return LienCum(account, () => Dau(account, json, LienCumOf, HTTPMail.MAIL_TYPE.AnHanhLuanKiemLienCum));
        }

        private string RefreshDiemLuanKiemLienCum(Account account, string json)
        {
            return LienCum(account, () => RefreshDiem(account, LienCumOf));
        }

        // The cross-cluster ranking, best rank first.
        private string GetTopLuanKiemLienCum(Account account, string json)
        {
            List<Account> all = Accounts.FindAll(a => a.Data != null && LienCumOf(a).Hang > 0);
            all.Sort((x, y) => LienCumOf(x).Hang.CompareTo(LienCumOf(y).Hang));
            HTTPBXHLuanKiemResponse response = new HTTPBXHLuanKiemResponse();
            foreach (Account a in all.GetRange(0, Math.Min(10, all.Count)))
            {
                HTTPBXHLuanKiemResponse.BXHLuanKiemItem item = new HTTPBXHLuanKiemResponse.BXHLuanKiemItem();
                item.AID = a.Aid;
                item.ServerID = a.Servers.Count > 0 ? a.Servers[0] : 0;
                item.DisplayName = a.Data.Account.DisplayName;
                item.DiemTichLuy = LienCumOf(a).DiemTichLuy;
                response.ListBXHItem.Add(item);
            }
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            return JsonMapper.ToJson(response);
        }
    }
}
