/*
 * Stand-in for the game's server: the guild (Liên minh) calls of LienMinhForm: browse, find and
 * apply, create, overview and announcement, members and applications, contributions, the lottery
 * and the ranking. The guilds are seeded from data/guilds.json; a guild's leader and members are
 * named by account.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using LitJson;

namespace GameServer
{
    public class Guild
    {
        public HTTPLienMinh Info = new HTTPLienMinh();
        public string Leader;
        public List<string> Members = new List<string>();
        public List<string> Applicants = new List<string>();
        public List<HTTPLichSuLienMinh> Log = new List<HTTPLichSuLienMinh>();
    }

    // data/guilds.json
    public class GuildSettings
    {
        public List<Guild> Guilds = new List<Guild>();
        public int LevelToJoin;
        public int CreateGold;
        public int NewMaxNum;
        public int ExpMaxPerLevel;
        public int FreeContribution;
        public int GoldContribution;
        public int GoldContributionCost;
        public int FreeDraws;
        public int DrawCost;
        public List<HTTPDanhSachPhanThuongResponse.PhanThuong> Prizes = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
    }

    public partial class World
    {
        private GuildSettings guildSettings;
        // The day each account's free contribution and free draws were last counted.
        private Dictionary<int, DateTime> guildDay = new Dictionary<int, DateTime>();

        public GuildSettings GuildSettings
        {
            get
            {
                if (guildSettings == null)
                {
                    guildSettings = JsonMapper.ToObject<GuildSettings>(File.ReadAllText(Path.Combine(DataDir, "guilds.json")));
                    foreach (Guild guild in guildSettings.Guilds)
                    {
                        foreach (string member in guild.Members)
                        {
                            HTTPGetUserInfoResponse.lienminh lienMinh = GuildDataOf(FindAccount(member));
                            lienMinh.LienMinhID = guild.Info.Id;
                            lienMinh.Status = 1;
                        }
                    }
                }
                return guildSettings;
            }
        }

        // The account's guild part, as UpdateData takes it (its Aid is the account's), counted anew each day.
        public HTTPGetUserInfoResponse.lienminh GuildDataOf(Account account)
        {
            if (account.Data.LienMinh == null)
            {
                account.Data.LienMinh = new HTTPGetUserInfoResponse.lienminh();
            }
            HTTPGetUserInfoResponse.lienminh lienMinh = account.Data.LienMinh;
            lienMinh.Aid = account.Aid;
            if (!guildDay.ContainsKey(account.Aid) || guildDay[account.Aid] != DateTime.Now.Date)
            {
                guildDay[account.Aid] = DateTime.Now.Date;
                lienMinh.CongHienFreeCount = 0;
                lienMinh.XoSoLienMinh = 0;
                lienMinh.HacMocLenhUsed = 0;
            }
            lienMinh.GiaXoSoLienMinh = GuildSettings.DrawCost;
            return lienMinh;
        }

        private Guild FindGuild(int id)
        {
            return GuildSettings.Guilds.Find(g => g.Info.Id == id);
        }

        // The guild the account is a member of, or null.
        private Guild GuildOf(Account account)
        {
            HTTPGetUserInfoResponse.lienminh lienMinh = GuildDataOf(account);
            return lienMinh.Status == 1 ? FindGuild(lienMinh.LienMinhID) : null;
        }

        // The guild as the client shows it: leader, member count, level and the log.
        private HTTPLienMinh GuildInfo(Guild guild)
        {
            Account leader = FindAccount(guild.Leader);
            guild.Info.MinhChuId = leader.Aid;
            guild.Info.TenMinhChu = leader.Data.Account.DisplayName;
            guild.Info.MemberNum = guild.Members.Count;
            guild.Info.ExpMax = guild.Info.Level * GuildSettings.ExpMaxPerLevel;
            guild.Info.LichSu = JsonMapper.ToJson(guild.Log);
            return guild.Info;
        }

        private List<HTTPLienMinhAccount> GuildAccounts(List<string> users)
        {
            List<HTTPLienMinhAccount> list = new List<HTTPLienMinhAccount>();
            foreach (string user in users)
            {
                Account account = FindAccount(user);
                HTTPGetUserInfoResponse.lienminh lienMinh = GuildDataOf(account);
                HTTPLienMinhAccount member = new HTTPLienMinhAccount();
                member.Aid = account.Aid;
                member.LienMinhID = lienMinh.LienMinhID;
                member.Status = lienMinh.Status;
                member.CongHien = lienMinh.CongHien;
                member.CongHienFreeCount = lienMinh.CongHienFreeCount;
                member.XoSoLienMinh = lienMinh.XoSoLienMinh;
                member.DisPlayName = account.Data.Account.DisplayName;
                member.Level = account.Data.Account.Level;
                member.HangLuanKiem = account.Data.LuanKiem == null ? 0 : account.Data.LuanKiem.Hang;
                list.Add(member);
            }
            return list;
        }

        // The members, the leader first (the list names its first row Minh chủ), and the applicants.
        private string GuildMembers(Guild guild)
        {
            HTTPGetThanhVienLienMinhResponse response = new HTTPGetThanhVienLienMinhResponse();
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.DanhSachThanhVien = GuildAccounts(guild.Members.OrderBy(u => u != guild.Leader).ToList());
            response.DanhSachXinGiaNhap = GuildAccounts(guild.Applicants);
            return JsonMapper.ToJson(response);
        }

        private string GuildInfoAnswer(Guild guild)
        {
            HTTPGetInfoLienMinhResponse response = new HTTPGetInfoLienMinhResponse();
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.LienMinhInfo = guild == null ? new HTTPLienMinh() : GuildInfo(guild);
            return JsonMapper.ToJson(response);
        }

        // The account and guild parts of the user data, as the guild answers carry them.
        private HTTPGetUserInfoResponse GuildUserInfo(Account account)
        {
            GuildDataOf(account);
            HTTPGetUserInfoRequest request = new HTTPGetUserInfoRequest();
            foreach (string name in new string[] { "Account", "LienMinh", "VatPhamTieuThu" })
            {
                HTTPGetUserInfoRequest.property property = new HTTPGetUserInfoRequest.property();
                property.Name = name;
                request.Property.Add(property);
            }
            return JsonMapper.ToObject<HTTPGetUserInfoResponse>(GetUserInfo(account, request));
        }

        private void AddGuildLog(Guild guild, string message)
        {
            HTTPLichSuLienMinh log = new HTTPLichSuLienMinh();
            log.M = message;
            log.T = DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture);
            guild.Log.Insert(0, log);
        }

        // Refuses a guild request that only the leader of that guild may make.
        private string NotLeader(Account account, Guild guild)
        {
            if (guild == null || GuildOf(account) != guild)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Chưởng môn không ở trong liên minh này.");
            }
            if (guild.Leader != account.User)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Chỉ minh chủ mới được làm việc này.");
            }
            return null;
        }

        private void LeaveGuild(Guild guild, Account account)
        {
            guild.Members.Remove(account.User);
            HTTPGetUserInfoResponse.lienminh lienMinh = GuildDataOf(account);
            lienMinh.Status = 0;
            lienMinh.LienMinhID = 0;
        }

        private void JoinGuild(Guild guild, Account account)
        {
            foreach (Guild other in GuildSettings.Guilds)
            {
                other.Applicants.Remove(account.User);
            }
            guild.Members.Add(account.User);
            HTTPGetUserInfoResponse.lienminh lienMinh = GuildDataOf(account);
            lienMinh.Status = 1;
            lienMinh.LienMinhID = guild.Info.Id;
            lienMinh.CongHien = 0;
            AddGuildLog(guild, account.Data.Account.DisplayName + " đã gia nhập liên minh");
        }

        // An empty name lists every guild of the account's server, highest level and exp first (the ranking too).
        private string FindLienMinh(Account account, string json)
        {
            string name = JsonMapper.ToObject<HTTPFindLienMinhRequest>(json).DisplayName;
            List<Guild> found = GuildSettings.Guilds.FindAll(g => GuildServer(g) == ServerOf(account) && (string.IsNullOrEmpty(name) || g.Info.DisplayName.IndexOf(name, StringComparison.OrdinalIgnoreCase) >= 0));
            found.Sort((a, b) => a.Info.Level != b.Info.Level ? b.Info.Level - a.Info.Level : b.Info.Exp - a.Info.Exp);
            HTTPFindLienMinhResponse response = new HTTPFindLienMinhResponse();
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.DanhSachLM = found.ConvertAll(GuildInfo);
            return JsonMapper.ToJson(response);
        }

        private string GetThanhVienLienMinh(Account account, string json)
        {
            Guild guild = FindGuild(JsonMapper.ToObject<HTTPGetInfoLienMinhRequest>(json).Id);
            if (guild == null)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Liên minh không tồn tại.");
            }
            return GuildMembers(guild);
        }

        // Id 0 is no guild: an empty overview.
        private string GetInfoLienMinh(Account account, string json)
        {
            int id = JsonMapper.ToObject<HTTPGetInfoLienMinhRequest>(json).Id;
            Guild guild = FindGuild(id);
            if (guild == null && id != 0)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Liên minh không tồn tại.");
            }
            return GuildInfoAnswer(guild);
        }

        // Applies to the guild (Id 0 withdraws the application); one application at a time.
        private string XinGiaNhapLienMinh(Account account, string json)
        {
            int id = JsonMapper.ToObject<HTTPGetInfoLienMinhRequest>(json).Id;
            Guild guild = FindGuild(id);
            if (GuildOf(account) != null)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Chưởng môn đã ở trong một liên minh.");
            }
            if (account.Data.Account.Level < GuildSettings.LevelToJoin)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Môn phái cần đạt cấp độ " + GuildSettings.LevelToJoin + " để tham gia liên minh.");
            }
            if (guild == null && id != 0)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Liên minh không tồn tại.");
            }
            if (guild != null && guild.Members.Count >= guild.Info.MaxNum)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Liên minh đã đủ thành viên.");
            }
            foreach (Guild other in GuildSettings.Guilds)
            {
                other.Applicants.Remove(account.User);
            }
            if (guild != null)
            {
                guild.Applicants.Add(account.User);
            }
            GuildDataOf(account).LienMinhID = id;
            return JsonMapper.ToJson(GuildUserInfo(account));
        }

        private string CreateLienMinh(Account account, string json)
        {
            string name = JsonMapper.ToObject<HTTPCreateLienMinhRequest>(json).DisplayName.Trim();
            if (name.Length == 0)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Tên liên minh không được để trống.");
            }
            if (GuildSettings.Guilds.Exists(g => g.Info.DisplayName == name))
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Tên liên minh đã có người sử dụng.");
            }
            if (GuildOf(account) != null)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Chưởng môn đã ở trong một liên minh.");
            }
            if (account.Data.Account.Level < GuildSettings.LevelToJoin)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Môn phái cần đạt cấp độ " + GuildSettings.LevelToJoin + " để lập liên minh.");
            }
            if (account.Data.Account.Vang < GuildSettings.CreateGold)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Không đủ vàng để lập liên minh.");
            }
            account.Data.Account.Vang -= GuildSettings.CreateGold;

            Guild guild = new Guild();
            guild.Info.Id = 1;
            foreach (Guild other in GuildSettings.Guilds)
            {
                guild.Info.Id = Math.Max(guild.Info.Id, other.Info.Id + 1);
            }
            guild.Info.DisplayName = name;
            guild.Info.Level = 1;
            guild.Info.MaxNum = GuildSettings.NewMaxNum;
            guild.Leader = account.User;
            GuildSettings.Guilds.Add(guild);
            JoinGuild(guild, account);

            HTTPCreateLienMinhRespone response = new HTTPCreateLienMinhRespone();
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.LienMinhAccount = GuildUserInfo(account);
            response.LienMinh = GuildInfo(guild);
            return JsonMapper.ToJson(response);
        }

        private string SetThongBaoLienMinh(Account account, string json)
        {
            HTTPSetThongBaoLienMinh request = JsonMapper.ToObject<HTTPSetThongBaoLienMinh>(json);
            Guild guild = FindGuild(request.Id);
            string refused = NotLeader(account, guild);
            if (refused != null)
            {
                return refused;
            }
            guild.Info.ThongBao = request.Thongbao;
            return GuildInfoAnswer(guild);
        }

        private string GetDanhSachXinGiaNhapLienMinh(Account account, string json)
        {
            Guild guild = FindGuild(JsonMapper.ToObject<HTTPGetInfoLienMinhRequest>(json).Id);
            return NotLeader(account, guild) ?? GuildMembers(guild);
        }

        // Status 1 takes the applicant in, 0 turns it away; All does so for every applicant.
        private string XacNhanGiaNhapLienMinh(Account account, string json)
        {
            HTTPXacNhanGiaNhapLienMinhRequest request = JsonMapper.ToObject<HTTPXacNhanGiaNhapLienMinhRequest>(json);
            Guild guild = FindGuild(request.LienminhID);
            string refused = NotLeader(account, guild);
            if (refused != null)
            {
                return refused;
            }
            List<string> chosen = request.All ? new List<string>(guild.Applicants) : guild.Applicants.FindAll(u => FindAccount(u).Aid == request.MemberId);
            if (chosen.Count == 0)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Không có đơn xin gia nhập này.");
            }
            foreach (string user in chosen)
            {
                Account applicant = FindAccount(user);
                guild.Applicants.Remove(user);
                GuildDataOf(applicant).LienMinhID = 0;
                if (request.Status == 1)
                {
                    if (guild.Members.Count >= guild.Info.MaxNum)
                    {
                        return Error(HTTP_ERROR_CODE.INVALID_INFO, "Liên minh đã đủ thành viên.");
                    }
                    JoinGuild(guild, applicant);
                }
            }
            return GuildMembers(guild);
        }

        private string DuoiRaKhoiLienMinh(Account account, string json)
        {
            return OnMember(account, json, "Không thể đuổi thành viên này.", (guild, member) =>
            {
                LeaveGuild(guild, member);
                AddGuildLog(guild, member.Data.Account.DisplayName + " đã bị đuổi khỏi liên minh");
            });
        }

        private string ChuyenMinhChu(Account account, string json)
        {
            return OnMember(account, json, "Thành viên không ở trong liên minh.", (guild, member) =>
            {
                guild.Leader = member.User;
                AddGuildLog(guild, member.Data.Account.DisplayName + " trở thành minh chủ");
            });
        }

        // The leader's act on another member of the guild; answers the members as they then are.
        private string OnMember(Account account, string json, string notMember, Action<Guild, Account> act)
        {
            HTTPDuoiRaKhoiLienMinhRequest request = JsonMapper.ToObject<HTTPDuoiRaKhoiLienMinhRequest>(json);
            Guild guild = FindGuild(request.Id);
            string refused = NotLeader(account, guild);
            if (refused != null)
            {
                return refused;
            }
            Account member = Accounts.Find(a => a.Aid == request.MemberId);
            if (member == null || member == account || !guild.Members.Contains(member.User))
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, notMember);
            }
            act(guild, member);
            return GuildMembers(guild);
        }

        // A leader leaves only a guild of one, which then ends.
        private string QuitLienMinh(Account account, string json)
        {
            Guild guild = GuildOf(account);
            if (guild == null || guild.Info.Id != JsonMapper.ToObject<HTTPGetInfoLienMinhRequest>(json).Id)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Chưởng môn không ở trong liên minh này.");
            }
            if (guild.Leader == account.User && guild.Members.Count > 1)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Minh chủ cần chuyển giao minh chủ trước khi rời liên minh.");
            }
            LeaveGuild(guild, account);
            if (guild.Members.Count == 0)
            {
                GuildSettings.Guilds.Remove(guild);
            }
            else
            {
                AddGuildLog(guild, account.Data.Account.DisplayName + " đã rời liên minh");
            }
            return JsonMapper.ToJson(GuildUserInfo(account));
        }

        // Free once a day, else for gold: the guild's exp and the member's contribution rise.
        private string CongHienLienMinh(Account account, string json)
        {
            bool free = JsonMapper.ToObject<HTTPCongHienLienMinhRequest>(json).Free;
            Guild guild = GuildOf(account);
            if (guild == null)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Cần gia nhập liên minh để cống hiến.");
            }
            HTTPGetUserInfoResponse.lienminh lienMinh = GuildDataOf(account);
            int points = free ? GuildSettings.FreeContribution : GuildSettings.GoldContribution;
            if (free)
            {
                if (lienMinh.CongHienFreeCount > 0)
                {
                    return Error(HTTP_ERROR_CODE.INVALID_INFO, "Đã hết lượt cống hiến trong ngày hôm nay");
                }
                lienMinh.CongHienFreeCount++;
            }
            else
            {
                if (account.Data.Account.Vang < GuildSettings.GoldContributionCost)
                {
                    return Error(HTTP_ERROR_CODE.INVALID_INFO, "Không đủ vàng để cống hiến.");
                }
                account.Data.Account.Vang -= GuildSettings.GoldContributionCost;
            }
            lienMinh.CongHien += points;
            guild.Info.Exp += points;
            while (guild.Info.Exp >= guild.Info.Level * GuildSettings.ExpMaxPerLevel)
            {
                guild.Info.Exp -= guild.Info.Level * GuildSettings.ExpMaxPerLevel;
                guild.Info.Level++;
            }
            AddGuildLog(guild, account.Data.Account.DisplayName + " đã cống hiến " + points + " điểm");

            HTTPCongHienLienMinhResponse response = new HTTPCongHienLienMinhResponse();
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.LienMinhAccount = GuildUserInfo(account);
            response.LienMinh = JsonMapper.ToObject<HTTPGetInfoLienMinhResponse>(GuildInfoAnswer(guild));
            return JsonMapper.ToJson(response);
        }

        // Two cards: the drawer's, or another member's. The day's first draws are free, later ones
        // cost true essence (VP_ChanNguyen).
        private string QuayXoSoLienMinh(Account account, string json)
        {
            HTTPQuayXoSoLienMinhRequest request = JsonMapper.ToObject<HTTPQuayXoSoLienMinhRequest>(json);
            Guild guild = GuildOf(account);
            if (guild == null || guild.Info.Id != request.Id)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Chưởng môn không ở trong liên minh này.");
            }
            HTTPGetUserInfoResponse.lienminh lienMinh = GuildDataOf(account);
            if (lienMinh.XoSoLienMinh >= GuildSettings.FreeDraws)
            {
                HTTPGetUserInfoResponse.vatphamtieuthu chanNguyen = account.Data.VatPhamTieuThu.Find(v => v.ID == request.ChanNguyenID && v.Name == "VP_ChanNguyen");
                if (chanNguyen == null || chanNguyen.Quantity < GuildSettings.DrawCost)
                {
                    return Error(HTTP_ERROR_CODE.INVALID_INFO, "Chưởng môn không đủ chân nguyên quay thưởng");
                }
                chanNguyen.Quantity -= GuildSettings.DrawCost;
            }
            lienMinh.XoSoLienMinh++;

            HTTPDanhSachPhanThuongResponse.PhanThuong prize = GuildSettings.Prizes[random.Next(GuildSettings.Prizes.Count)];
            List<string> others = guild.Members.FindAll(u => u != account.User);
            Account winner = account;
            if (others.Count > 0 && random.Next(2) == 0)
            {
                winner = FindAccount(others[random.Next(others.Count)]);
            }
            Give(winner, prize);

            HTTPQuayXoSoLienMinhResponse response = new HTTPQuayXoSoLienMinhResponse();
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.KetQua = winner == account ? KetQuaXoSoLienMinh.QuaySuccess : 0;
            response.FriendName = winner == account ? string.Empty : winner.Data.Account.DisplayName;
            response.PhanThuong.ErrorCode = HTTP_ERROR_CODE.OK;
            response.PhanThuong.PhanThuongList.Add(prize);
            response.PhanThuong.UpdateUserInfo = GuildUserInfo(account);
            return JsonMapper.ToJson(response);
        }
    }
}
