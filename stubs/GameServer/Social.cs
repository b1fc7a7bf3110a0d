/*
 * Part of the stand-in for the game's server: friends, private messages, chat, other players'
 * line-ups and the mailbox. It serves TimBanBe, ThemBanBe, XacNhanBanBe, XoaLoiMoiKetBan,
 * XoaBanBe, ChuYKeThu, BoChuY, NhanTin, DoiHinhDoiThu, the world, guild and cross-server chat
 * (ChatGet, ChatSend, ChatGetLienMinh, ChatSendLienMinh, ChatSendLienSv) and the mail calls
 * (ReadAllMail, UseQuaTangMail, UseBiDoatTanChuongMail). data/social.json seeds the other
 * accounts, their relations to each other and the starter account's mails.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using LitJson;

namespace GameServer
{
    // data/social.json
    public class SocialData
    {
        public class Relation
        {
            public string User;
            public string Friend;
            public HTTPGetUserInfoResponse.banbe.FriendStatus Status;
            public HTTPGetUserInfoResponse.banbe.ConfirmState Confirmed;
            public byte ChuY;
        }

        // A mail to User; From names the sender of an invitation or the taker of a fragment (Code).
        public class Mail
        {
            public string User;
            public HTTPMail.MAIL_TYPE Type;
            public string From;
            public string Msg;
            public string Code;
            public List<HTTPDanhSachPhanThuongResponse.PhanThuong> ListPT = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
        }

        public List<Account> Accounts = new List<Account>();
        public List<Relation> Relations = new List<Relation>();
        public List<Mail> Mails = new List<Mail>();
    }

    public partial class World
    {
        // A chat answer carries the newest lines, at most this many.
        private const int ChatCount = 30;

        private List<HTTPChatUnit> worldChat = new List<HTTPChatUnit>();
        private List<HTTPChatUnit> lienSvChat = new List<HTTPChatUnit>();
        private Dictionary<int, List<HTTPChatUnit>> lienMinhChat = new Dictionary<int, List<HTTPChatUnit>>();

        // The other accounts join the world after those of accounts.json, then their relations and mails.
        private void SeedSocial()
        {
            SocialData social = JsonMapper.ToObject<SocialData>(File.ReadAllText(Path.Combine(DataDir, "social.json")));
            foreach (Account account in social.Accounts)
            {
                account.Aid = Accounts.Count + 1;
                Accounts.Add(account);
            }
            foreach (SocialData.Relation relation in social.Relations)
            {
                HTTPGetUserInfoResponse.banbe banBe = AddBanBe(FindAccount(relation.User), FindAccount(relation.Friend), relation.Status, relation.Confirmed);
                banBe.ChuY = relation.ChuY;
            }
            foreach (SocialData.Mail mail in social.Mails)
            {
                Account from = FindAccount(mail.From ?? string.Empty);
                object content;
                if (mail.Type == HTTPMail.MAIL_TYPE.QuaTang)
                {
                    content = new HTTPMailQuaTangContent { Msg = mail.Msg, ListPT = mail.ListPT };
                }
                else if (mail.Type == HTTPMail.MAIL_TYPE.BiDoatTanChuong)
                {
                    content = new HTTPMailBiDoatTanChuongContent { Id = from.Aid, Name = from.Data.Account.DisplayName, Code = mail.Code };
                }
                else
                {
                    content = new HTTPMailInviteFriendContent { Id = from.Aid, Ten = from.Data.Account.DisplayName };
                }
                SendMail(FindAccount(mail.User), mail.Type, content);
            }
        }

        private HTTPGetUserInfoResponse.banbe AddBanBe(Account account, Account friend, HTTPGetUserInfoResponse.banbe.FriendStatus status, HTTPGetUserInfoResponse.banbe.ConfirmState confirmed)
        {
            HTTPGetUserInfoResponse.banbe banBe = new HTTPGetUserInfoResponse.banbe();
            foreach (HTTPGetUserInfoResponse.banbe other in account.Data.BanBe)
            {
                banBe.ID = Math.Max(banBe.ID, other.ID);
            }
            banBe.ID++;
            banBe.FriendId = friend.Aid;
            banBe.Status = status;
            banBe.Confirmed = confirmed;
            banBe.TenHienThi = friend.Data.Account.DisplayName;
            banBe.Level = friend.Data.Account.Level;
            account.Data.BanBe.Add(banBe);
            return banBe;
        }

        private void SendMail(Account account, HTTPMail.MAIL_TYPE type, object content)
        {
            HTTPMail mail = new HTTPMail();
            foreach (HTTPMail other in account.Data.Mails)
            {
                mail.Id = Math.Max(mail.Id, other.Id);
            }
            mail.Id++;
            mail.Type = type;
            mail.Content = JsonMapper.ToJson(content);
            mail.Status = HTTPMail.MAIL_STATUS.None;
            mail.RemoveTime = DateTime.Now + ConfigManager.GetTimeRemoveMail();
            account.Data.Mails.Add(mail);
        }

        private HTTPGetUserInfoResponse.banbe FindBanBe(Account account, int friendId, Predicate<HTTPGetUserInfoResponse.banbe> match)
        {
            return account.Data.BanBe.Find(b => b.FriendId == friendId && match(b));
        }

        private int BangHuuCount(Account account)
        {
            return account.Data.BanBe.FindAll(b => b.Status == HTTPGetUserInfoResponse.banbe.FriendStatus.BangHuu).Count;
        }

        private string TimBanBe(Account account, string json)
        {
            string keyWord = (JsonMapper.ToObject<HTTPTimBanBeRequest>(json).KeyWord ?? string.Empty).ToLower();
            HTTPTimBanBeResponse response = new HTTPTimBanBeResponse();
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            foreach (Account other in Accounts)
            {
                HTTPGetUserInfoResponse.account sect = other.Data.Account;
                // The friends form first searches with the player's level.
                bool found = keyWord.Length > 0 && ((sect.DisplayName ?? string.Empty).ToLower().Contains(keyWord) || sect.Level.ToString() == keyWord);
                if (other != account && found)
                {
                    response.ListBanBe.Add(new HTTPTimBanBeResponse.BanBeInfo { Id = other.Aid, Name = sect.DisplayName, Level = sect.Level });
                }
            }
            return JsonMapper.ToJson(response);
        }

        private string ThemBanBe(Account account, string json)
        {
            Account friend = Accounts.Find(a => a.Aid == JsonMapper.ToObject<HTTPBanBeRequest>(json).friendId);
            if (friend == null || friend == account)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Không tìm thấy môn phái này.");
            }
            if (FindBanBe(account, friend.Aid, b => b.Status == HTTPGetUserInfoResponse.banbe.FriendStatus.BangHuu) != null)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Đã là bằng hữu hoặc đã gửi lời mời kết giao.");
            }
            if (BangHuuCount(account) >= ConfigManager.GetMaxBangHuuByVip(account.Data.Account.Vip))
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Số bằng hữu đã đạt tối đa.");
            }
            AddBanBe(account, friend, HTTPGetUserInfoResponse.banbe.FriendStatus.BangHuu, HTTPGetUserInfoResponse.banbe.ConfirmState.MoiKetBan);
            SendMail(friend, HTTPMail.MAIL_TYPE.InviteFriend, new HTTPMailInviteFriendContent { Id = account.Aid, Ten = account.Data.Account.DisplayName });
            return UserData(account);
        }

        // The invitation's mail is answered: accepted, both are sworn friends; declined, the inviter's wait ends.
        private string XacNhanBanBe(Account account, string json)
        {
            HTTPConfirmFriendRequest request = JsonMapper.ToObject<HTTPConfirmFriendRequest>(json);
            HTTPMail mail = account.Data.Mails.Find(m => m.Id == request.MailId && m.Type == HTTPMail.MAIL_TYPE.InviteFriend && m.Status != HTTPMail.MAIL_STATUS.Empty);
            Account inviter = Accounts.Find(a => a.Aid == request.FriendId);
            HTTPGetUserInfoResponse.banbe invitation = inviter == null ? null : FindBanBe(inviter, account.Aid, b => b.IsWaitingForConfirmFriend());
            if (mail == null || invitation == null)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Lời mời kết giao không còn.");
            }
            if (request.Accepted && BangHuuCount(account) >= ConfigManager.GetMaxBangHuuByVip(account.Data.Account.Vip))
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Số bằng hữu đã đạt tối đa.");
            }
            mail.Status = HTTPMail.MAIL_STATUS.Empty;
            if (request.Accepted)
            {
                invitation.Confirmed = HTTPGetUserInfoResponse.banbe.ConfirmState.DaXacNhan;
                AddBanBe(account, inviter, HTTPGetUserInfoResponse.banbe.FriendStatus.BangHuu, HTTPGetUserInfoResponse.banbe.ConfirmState.DaXacNhan);
                SendMail(inviter, HTTPMail.MAIL_TYPE.ConfirmedFriend, new HTTPMailConfirmedFriendContent { Id = account.Aid, Ten = account.Data.Account.DisplayName });
            }
            else
            {
                inviter.Data.BanBe.Remove(invitation);
            }
            return UserData(account);
        }

        // The inviter takes back an invitation not yet answered.
        private string XoaLoiMoiKetBan(Account account, string json)
        {
            int friendId = JsonMapper.ToObject<HTTPBanBeRequest>(json).friendId;
            HTTPGetUserInfoResponse.banbe invitation = FindBanBe(account, friendId, b => b.IsWaitingForConfirmFriend());
            if (invitation == null)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Không có lời mời kết giao này.");
            }
            account.Data.BanBe.Remove(invitation);
            Account friend = Accounts.Find(a => a.Aid == friendId);
            foreach (HTTPMail mail in friend.Data.Mails.FindAll(m => m.Type == HTTPMail.MAIL_TYPE.InviteFriend))
            {
                if (JsonMapper.ToObject<HTTPMailInviteFriendContent>(mail.Content).Id == account.Aid)
                {
                    mail.Status = HTTPMail.MAIL_STATUS.Empty;
                }
            }
            return UserData(account);
        }

        private string XoaBanBe(Account account, string json)
        {
            int friendId = JsonMapper.ToObject<HTTPBanBeRequest>(json).friendId;
            HTTPGetUserInfoResponse.banbe banBe = FindBanBe(account, friendId, b => b.IsFriend());
            if (banBe == null)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Môn phái này không phải bằng hữu.");
            }
            account.Data.BanBe.Remove(banBe);
            Account friend = Accounts.Find(a => a.Aid == friendId);
            friend.Data.BanBe.RemoveAll(b => b.FriendId == account.Aid && b.IsFriend());
            return UserData(account);
        }

        private string ChuYKeThu(Account account, string json)
        {
            return SetChuY(account, JsonMapper.ToObject<HTTPChuYKeThuRequest>(json).enemyId, 1);
        }

        private string BoChuY(Account account, string json)
        {
            return SetChuY(account, JsonMapper.ToObject<HTTPChuYKeThuRequest>(json).enemyId, 0);
        }

        // Watching is kept on the enemy's row.
        private string SetChuY(Account account, int enemyId, byte chuY)
        {
            HTTPGetUserInfoResponse.banbe enemy = FindBanBe(account, enemyId, b => b.Status != HTTPGetUserInfoResponse.banbe.FriendStatus.BangHuu);
            if (enemy == null)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Môn phái này không phải cừu địch.");
            }
            if (enemy.ChuY == chuY)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, chuY == 0 ? "Chưởng môn chưa chú ý cừu địch này." : "Chưởng môn đã chú ý cừu địch này rồi.");
            }
            enemy.ChuY = chuY;
            return UserData(account);
        }

        private string NhanTin(Account account, string json)
        {
            HTTPBanBeNhanTinRequest request = JsonMapper.ToObject<HTTPBanBeNhanTinRequest>(json);
            Account friend = Accounts.Find(a => a.Aid == request.FriendId);
            if (string.IsNullOrEmpty(request.Content))
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Nội dung tin nhắn trống.");
            }
            if (friend == null)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Không tìm thấy môn phái này.");
            }
            SendMail(friend, HTTPMail.MAIL_TYPE.TinNhan, new HTTPMailTinNhanContent { Id = account.Aid, Ten = account.Data.Account.DisplayName, Nd = request.Content });
            HTTPGetUserInfoResponse response = new HTTPGetUserInfoResponse();
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            return JsonMapper.ToJson(response);
        }

        // Another account's line-up: its data as the popups read it.
        private string DoiHinhDoiThu(Account account, string json)
        {
            HTTPDoiHinhDoiThuRequest request = JsonMapper.ToObject<HTTPDoiHinhDoiThuRequest>(json);
            Account other = Accounts.Find(a => a.Aid == request.DoiThuId);
            if (other == null)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Không tìm thấy đối thủ.");
            }
            HTTPDoiHinhDoiThuResponse response = DoiHinhOf(other);
            response.BotId = request.BotId;
            return JsonMapper.ToJson(response);
        }

        // An account's line-up with its name, level and guild, as the line-up popups read it.
        private HTTPDoiHinhDoiThuResponse DoiHinhOf(Account other)
        {
            HTTPDoiHinhDoiThuResponse response = new HTTPDoiHinhDoiThuResponse();
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.DoiThuId = other.Aid;
            response.DoiThuName = other.Data.Account.DisplayName;
            response.DoiThuLevel = other.Data.Account.Level;
            response.LienMinhInfo = GuildOf(other) == null ? null : GuildInfo(GuildOf(other));
            response.DoiHinhInfo = other.Data;
            return response;
        }

        // serverId 0 is the login service's cross-server chat; a lobby polls the world chat.
        private string ChatGet(int serverId)
        {
            return ChatAnswer(serverId == 0 ? lienSvChat : worldChat);
        }

        private string ChatSend(Account account, string json)
        {
            return Chat(account, json, worldChat, true);
        }

        private string ChatSendLienSv(Account account, string json)
        {
            return Chat(account, json, lienSvChat, true);
        }

        private string ChatGetLienMinh(Account account, string json)
        {
            if (LienMinhChat(account) == null)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Chưởng môn chưa gia nhập liên minh.");
            }
            HTTPChatGetLienMinhResponse response = new HTTPChatGetLienMinhResponse();
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.ChatQuery = Newest(worldChat);
            response.ChatLienMinhQuery = Newest(LienMinhChat(account));
            return JsonMapper.ToJson(response);
        }

        private string ChatSendLienMinh(Account account, string json)
        {
            if (LienMinhChat(account) == null)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Chưởng môn chưa gia nhập liên minh.");
            }
            return Chat(account, json, LienMinhChat(account), false);
        }

        // The chat of the account's guild, or null outside one.
        private List<HTTPChatUnit> LienMinhChat(Account account)
        {
            HTTPGetUserInfoResponse.lienminh lienMinh = account.Data.LienMinh;
            if (lienMinh == null || lienMinh.Status == 0)
            {
                return null;
            }
            if (!lienMinhChat.ContainsKey(lienMinh.LienMinhID))
            {
                lienMinhChat[lienMinh.LienMinhID] = new List<HTTPChatUnit>();
            }
            return lienMinhChat[lienMinh.LienMinhID];
        }

        // A line said in a chat; the world and cross-server chats take one loudspeaker (VP_Loa) a line.
        private string Chat(Account account, string json, List<HTTPChatUnit> chat, bool loudspeaker)
        {
            HTTPChatSendRequest request = JsonMapper.ToObject<HTTPChatSendRequest>(json);
            if (string.IsNullOrEmpty(request.Content))
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Nội dung trò chuyện trống.");
            }
            if (loudspeaker)
            {
                HTTPGetUserInfoResponse.vatphamtieuthu loa = account.Data.VatPhamTieuThu.Find(v => v.Name == "VP_Loa");
                if (loa == null || loa.Quantity <= 0)
                {
                    return Error(HTTP_ERROR_CODE.INVALID_INFO, "Không có Loa.");
                }
                loa.Quantity--;
            }
            HTTPChatUnit unit = new HTTPChatUnit();
            unit.Index = chat.Count > 0 ? chat[chat.Count - 1].Index + 1 : 1;
            unit.Aid = account.Aid;
            unit.Vip = account.Data.Account.Vip;
            unit.DisplayName = account.Data.Account.DisplayName;
            unit.Content = request.Content;
            unit.SendTime = DateTime.Now.ToString(new CultureInfo("en-US"));
            chat.Add(unit);
            return ChatAnswer(chat);
        }

        private static List<HTTPChatUnit> Newest(List<HTTPChatUnit> chat)
        {
            int from = Math.Max(0, chat.Count - ChatCount);
            return chat.GetRange(from, chat.Count - from);
        }

        private static string ChatAnswer(List<HTTPChatUnit> chat)
        {
            HTTPChatGetResponse response = new HTTPChatGetResponse();
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.ChatQuery = Newest(chat);
            return JsonMapper.ToJson(response);
        }

        private string ReadAllMail(Account account, string json)
        {
            foreach (HTTPMail mail in account.Data.Mails)
            {
                if (mail.Status == HTTPMail.MAIL_STATUS.None || mail.Status == HTTPMail.MAIL_STATUS.Unread)
                {
                    mail.Status = HTTPMail.MAIL_STATUS.Read;
                }
            }
            return UserData(account);
        }

        // The mail of that id and kind that still holds something.
        private HTTPMail UsableMail(Account account, string json, HTTPMail.MAIL_TYPE type)
        {
            int mailId = JsonMapper.ToObject<HTTPUseMailRequest>(json).MailID;
            return account.Data.Mails.Find(m => m.Id == mailId && m.Type == type && m.Status != HTTPMail.MAIL_STATUS.Empty);
        }

        private string UseQuaTangMail(Account account, string json)
        {
            HTTPMail mail = UsableMail(account, json, HTTPMail.MAIL_TYPE.QuaTang);
            if (mail == null)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Quà tặng đã được nhận.");
            }
            mail.Status = HTTPMail.MAIL_STATUS.Empty;
            return RewardList(account, GiveAll(account, JsonMapper.ToObject<HTTPMailQuaTangContent>(mail.Content).ListPT, 1), string.Empty);
        }

        // The fight back for the fragment is the client's next call (TranhDoatTanChuong).
        private string UseBiDoatTanChuongMail(Account account, string json)
        {
            HTTPMail mail = UsableMail(account, json, HTTPMail.MAIL_TYPE.BiDoatTanChuong);
            if (mail == null)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Thư này đã được dùng.");
            }
            mail.Status = HTTPMail.MAIL_STATUS.Empty;
            HTTPDoatLaiTanChuongMailResponse response = new HTTPDoatLaiTanChuongMailResponse();
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.MailID = mail.Id;
            return JsonMapper.ToJson(response);
        }
    }
}
