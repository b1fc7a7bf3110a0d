/*
 * Covers friends, invitations, private messages, chat with loudspeakers, another player's line-up
 * and the mailbox, with daihiep as the player. Helpers enter the game and open the right form;
 * accounts are looked up on the server by user name, and a relation is found through BanBe. Setup
 * goes into the World under its lock before EnterGame, so the client loads it at login. Checks
 * read the screen and both parties' accounts, since most actions change the other side's relation
 * or mailbox too.
 */
using System;
using UnityEngine;
using Xunit;

// Friends, messages, chat, other players' line-ups and the mailbox (jobs R1–R7, S1).
public class SocialTests
{
    static GameServer.Account Account(GameSession game, string user)
    {
        return game.Server.World.FindAccount(user);
    }

    static HTTPGetUserInfoResponse.banbe BanBe(GameSession game, string user, string friend)
    {
        // Finds the user's banbe entry whose FriendId is the other account's Aid; null means no
        // relation, which several tests assert after a removal.
        return Account(game, user).Data.BanBe.Find(b => b.FriendId == Account(game, friend).Aid);
    }

    // The friends form on the tab of that name (BangHuu, CuuDich, ChuY).
    static string FriendsTab(GameSession game, string tab)
    {
        // The tab name is spliced into the handler name, so CuuDich gives OnTabCuuDichActivate.
        game.EnterGame();
        game.Do("click HomeForm OnBanBeClick");
        game.Do("click BanBeForm OnTab" + tab + "Activate true");
        return game.Show();
    }

    [Fact]
    public void TheFriendsTabsListTheRelations()
    {
        using var game = new GameSession();
        string screen = FriendsTab(game, "BangHuu");
        Assert.Contains("NameLabel: Tung Sơn Phái", screen);
        // One sworn friend of a limit of 30; Hằng Sơn is only watched, so it shows on the ChuY tab
        // instead.
        Assert.Contains("soBangHuu: 1/30", screen);
        Assert.DoesNotContain("NameLabel: Hằng Sơn Phái", screen);
        game.Do("click BanBeForm OnTabCuuDichActivate true");
        Assert.Contains("NameLabel: Thái Sơn Phái", game.Show());
        game.Do("click BanBeForm OnTabChuYActivate true");
        screen = game.Show();
        Assert.Contains("NameLabel: Hằng Sơn Phái", screen);
        Assert.DoesNotContain("NameLabel: Thái Sơn Phái", screen);
        // Clicking a row opens that relation's popup.
        game.Do("click FriendInfo OnFriendClick");
        Assert.Contains("== popup BanBePopup", game.Show());
        Assert.Contains("nameLabel: Hằng Sơn Phái", game.Show());
    }

    // The add-friend form, searching for the name.
    static string Search(GameSession game, string name)
    {
        // Returns once the search box shows the keyword; callers wait for the result row
        // themselves.
        FriendsTab(game, "BangHuu");
        game.Do("click BanBeForm OnThemBanBtnClick");
        game.Do("type ThemBanForm.searchKeyWord " + name);
        game.Do("click ThemBanForm FindFriendBtnClick");
        return game.WaitFor("searchKeyWord [input]: " + name);
    }

    [Fact]
    public void AFoundAccountIsInvitedAndTheInvitationReachesItsMail()
    {
        using var game = new GameSession();
        Search(game, "Cổ Mộ");
        game.WaitFor("NameLabel: Cổ Mộ Phái");
        game.Do("click BanInfo OnMoiBtnClick");
        game.WaitFor("label: Đã gửi lời mời kết giao.");
        // The inviter's entry waits for confirmation, and como gets an InviteFriend mail whose
        // JSON Ten carries the inviter's sect name.
        Assert.True(BanBe(game, "daihiep", "como").IsWaitingForConfirmFriend());
        HTTPMail mail = Account(game, "como").Data.Mails.Find(m => m.Type == HTTPMail.MAIL_TYPE.InviteFriend);
        Assert.Contains("Hoa Sơn Phái", LitJson.JsonMapper.ToObject<HTTPMailInviteFriendContent>(mail.Content).Ten);
    }

    [Fact]
    public void AnUnknownNameFindsNothing()
    {
        using var game = new GameSession();
        Search(game, "khongcoai");
        // One second gives the search time to answer before checking that no result row (BanInfo)
        // appeared.
        game.Do("wait 1");
        Assert.DoesNotContain("BanInfo", game.Show());
    }

    [Fact]
    public void InvitingAFriendAgainIsRefused()
    {
        using var game = new GameSession();
        Search(game, "Tung Sơn");
        game.WaitFor("NameLabel: Tung Sơn Phái");
        game.Do("click BanInfo OnMoiBtnClick");
        game.WaitFor("label: Đã là bằng hữu hoặc đã gửi lời mời kết giao.");
    }

    [Fact]
    public void InvitingPastTheLimitIsRefused()
    {
        using var game = new GameSession();
        lock (game.Server.World)
        {
            // Adds 29 sworn friends with IDs 100 to 128; with Tung Sơn that makes 30, the limit
            // shown on the friends tab.
            for (int i = 0; i < 29; i++)
            {
                Account(game, "daihiep").Data.BanBe.Add(new HTTPGetUserInfoResponse.banbe { FriendId = 100 + i, Status = HTTPGetUserInfoResponse.banbe.FriendStatus.BangHuu });
            }
        }
        Search(game, "Cổ Mộ");
        game.WaitFor("NameLabel: Cổ Mộ Phái");
        game.Do("click BanInfo OnMoiBtnClick");
        game.WaitFor("label: Số bằng hữu đã đạt tối đa.");
        // The refused invite leaves no relation with como.
        Assert.Null(BanBe(game, "daihiep", "como"));
    }

    // The mailbox, with the rows newest first as MailForm lists them.
    static string Mailbox(GameSession game)
    {
        game.EnterGame();
        game.Do("click HomeForm OnMailClick");
        // Waiting for the robbed-fragment mail shows the list has loaded; in the tests below the
        // first row is the gift, MailItem#2 the friend invitation and MailItem#3 the
        // robbed-fragment mail.
        return game.WaitFor("content: Thái Sơn Phái đã đoạt tàn chương");
    }

    static HTTPMail Mail(GameSession game, HTTPMail.MAIL_TYPE type)
    {
        return Account(game, "daihiep").Data.Mails.Find(m => m.Type == type);
    }

    [Fact]
    public void AcceptingAnInvitationMakesBothSwornFriends()
    {
        using var game = new GameSession();
        Mailbox(game);
        game.Do("click MailItem#2 OnAcceptFriend");
        game.WaitFor("label: Kết giao bằng hữu thành công.");
        // Both accounts now list each other as friends, and the invitation mail's status becomes
        // Empty.
        Assert.True(BanBe(game, "daihiep", "nhatnguyet").IsFriend());
        Assert.True(BanBe(game, "nhatnguyet", "daihiep").IsFriend());
        Assert.Equal(HTTPMail.MAIL_STATUS.Empty, Mail(game, HTTPMail.MAIL_TYPE.InviteFriend).Status);
    }

    [Fact]
    public void DecliningAnInvitationDropsIt()
    {
        using var game = new GameSession();
        Mailbox(game);
        game.Do("click MailItem#2 OnNotAcceptFriend");
        game.WaitFor("label: Kết giao bằng hữu thành công.");
        // Declining leaves no entry on either side and empties the invitation mail.
        Assert.Null(BanBe(game, "daihiep", "nhatnguyet"));
        Assert.Null(BanBe(game, "nhatnguyet", "daihiep"));
        Assert.Equal(HTTPMail.MAIL_STATUS.Empty, Mail(game, HTTPMail.MAIL_TYPE.InviteFriend).Status);
    }

    [Fact]
    public void ASentInvitationIsTakenBack()
    {
        using var game = new GameSession();
        Search(game, "Cổ Mộ");
        game.WaitFor("NameLabel: Cổ Mộ Phái");
        game.Do("click BanInfo OnMoiBtnClick");
        game.WaitFor("label: Đã gửi lời mời kết giao.");
        // Back on the friends tab the pending invite is the second row, and its button withdraws
        // it, removing the relation and emptying como's mail.
        game.Do("click MessagePopup OnCloseClick");
        game.Do("click ThemBanForm OnBackBtnClick");
        game.Do("click BanBeForm OnTabBangHuuActivate true");
        Assert.Contains("NoteLabel: Đang chờ xác nhận", game.Show());
        game.Do("click FriendInfo#2 OnBtnClick");
        game.WaitFor("label: Đã hủy lời mời kết giao.");
        Assert.Null(BanBe(game, "daihiep", "como"));
        Assert.Equal(HTTPMail.MAIL_STATUS.Empty, Account(game, "como").Data.Mails.Find(m => m.Type == HTTPMail.MAIL_TYPE.InviteFriend).Status);
    }

    // The relation's popup, from the row of that tab.
    static void BanBePopup(GameSession game, string tab, string row)
    {
        // The row is a control name, with #n for the nth row.
        FriendsTab(game, tab);
        game.Do("click " + row + " OnFriendClick");
    }

    [Fact]
    public void UnfriendingEndsItOnBothSides()
    {
        using var game = new GameSession();
        BanBePopup(game, "BangHuu", "FriendInfo");
        // Unfriending removes the entries on both accounts.
        game.Do("click BanBePopup BoKetGiaoBtnClick");
        game.WaitFor("label: Đã xóa bằng hữu.");
        Assert.Null(BanBe(game, "daihiep", "tungson"));
        Assert.Null(BanBe(game, "tungson", "daihiep"));
    }

    [Fact]
    public void AnEnemyIsWatchedAndUnwatched()
    {
        using var game = new GameSession();
        // Thái Sơn is the second enemy row; watching sets ChuY to 1 and puts it on the ChuY tab,
        // and unwatching sets ChuY back to 0.
        BanBePopup(game, "CuuDich", "FriendInfo#2");
        game.Do("click BanBePopup ChuYBtnClick");
        game.WaitFor("label: Đã thêm Thái Sơn Phái vào danh sách chú ý.");
        Assert.Equal(1, BanBe(game, "daihiep", "thaison").ChuY);
        game.Do("click MessagePopup OnCloseClick");
        game.Do("click BanBeForm OnTabChuYActivate true");
        Assert.Contains("NameLabel: Thái Sơn Phái", game.Show());

        game.Do("click FriendInfo#2 OnFriendClick");
        game.Do("click BanBePopup HuyBoChuYBtnClick");
        game.WaitFor("label: Đã bỏ chú ý Thái Sơn Phái.");
        Assert.Equal(0, BanBe(game, "daihiep", "thaison").ChuY);
    }

    [Fact]
    public void APrivateMessageReachesTheOthersMail()
    {
        using var game = new GameSession();
        BanBePopup(game, "BangHuu", "FriendInfo");
        game.Do("click BanBePopup DeLaiLoiNhanBtnClick");
        game.Do("type NhanTinPopup.composerInput Hẹn gặp ở Hoa Sơn");
        game.Do("click NhanTinPopup GuiTinBtnClick");
        game.WaitFor("label: Đã gửi tin nhắn.");
        HTTPMail mail = Account(game, "tungson").Data.Mails.Find(m => m.Type == HTTPMail.MAIL_TYPE.TinNhan);
        // The message is stored in the JSON Nd of a TinNhan mail in tungson's mailbox.
        Assert.Equal("Hẹn gặp ở Hoa Sơn", LitJson.JsonMapper.ToObject<HTTPMailTinNhanContent>(mail.Content).Nd);
        game.Do("click MenuGroup OnHomeBtnClick");
        game.Do("click HomeForm OnSettingsClick");
        game.Do("click SettingsForm OnLogoutButtonClick");
        // Yes confirms the logout so the session can log in again as tungson, whose mailbox shows
        // the text after the sender's sect name.
        game.Do("click MessageYNPopup YesBtnClick");
        game.EnterGame("tungson");
        game.Do("click HomeForm OnMailClick");
        game.WaitFor("content: Hoa Sơn Phái nhắn: Hẹn gặp ở Hoa Sơn");
    }

    [Fact]
    public void AnEmptyMessageIsRefused()
    {
        using var game = new GameSession();
        BanBePopup(game, "BangHuu", "FriendInfo");
        game.Do("click BanBePopup DeLaiLoiNhanBtnClick");
        game.Do("click NhanTinPopup GuiTinBtnClick");
        // The refusal shows at once with no WaitFor, and tungson gets no TinNhan mail.
        Assert.Contains("label: Chưa nhập nội dung tin nhắn.", game.Show());
        Assert.DoesNotContain(Account(game, "tungson").Data.Mails, m => m.Type == HTTPMail.MAIL_TYPE.TinNhan);
    }

    [Fact]
    public void AFriendsLineUpOpensOutsideABattle()
    {
        using var game = new GameSession();
        BanBePopup(game, "BangHuu", "FriendInfo");
        game.Do("click BanBePopup XemDoiHinhBtnClick");
        // A friend's line-up opens from the popup and names its characters.
        string screen = game.WaitFor("== popup DoiHinhMonPhaiPopup");
        Assert.Contains("nhanVatLabel: Nhạc Bất Quần", screen);
        Assert.Contains("nhanVatLabel: Phong Thanh Dương", screen);
    }

    // The chat form, with loudspeakers in the bag (and today's card flip done, so it brings none).
    static void Chat(GameSession game, int loudspeakers)
    {
        lock (game.Server.World)
        {
            // Adds a VP_Loa item with ID 99 holding the given count.
            Account(game, "daihiep").Data.VatPhamTieuThu.Add(new HTTPGetUserInfoResponse.vatphamtieuthu { ID = 99, Name = "VP_Loa", Quantity = loudspeakers });
            // A login time of now is what marks the day's flip as done.
            Account(game, "daihiep").Data.GiaTriThoiGian.LastTimeLogin = DateTime.Now;
        }
        game.EnterGame();
        game.Do("click HomeForm OnTroChuyenClick");
    }

    // What any account's chat poll gets: the world chat of a lobby, or (server 0) the cross-server chat.
    static System.Collections.Generic.List<HTTPChatUnit> Polled(GameSession game, int serverId)
    {
        lock (game.Server.World)
        {
            // Calls the server's ChatGet handler directly with an empty body, bypassing the
            // client, and parses the JSON reply; the lock keeps it apart from other World access.
            return LitJson.JsonMapper.ToObject<HTTPChatGetResponse>(game.Server.World.Handle("ChatGet", string.Empty, serverId)).ChatQuery;
        }
    }

    static void Say(GameSession game, string line)
    {
        // Opens the send popup, types the line and confirms it.
        game.Do("click TroChuyenForm OnSendChatClick");
        game.Do("type ChatSendPopup.contentInput " + line);
        game.Do("click ChatSendPopup OnOkClick");
    }

    [Fact]
    public void AWorldChatLineTakesALoudspeakerAndShowsForEveryone()
    {
        using var game = new GameSession();
        Chat(game, 2);
        Assert.Contains("loaLabel: 2", game.WaitFor("loaLabel"));
        Say(game, "Chào các vị anh hùng!");
        string screen = game.WaitFor("contentLabel: Chào các vị anh hùng!");
        // One line costs one loudspeaker: 2 becomes 1 on screen and on the server, and lobby 1's
        // poll returns the line first.
        Assert.Contains("loaLabel: 1", screen);
        Assert.Equal(1, Account(game, "daihiep").Data.VatPhamTieuThu.Find(v => v.Name == "VP_Loa").Quantity);
        Assert.Equal("Chào các vị anh hùng!", Polled(game, 1)[0].Content);
    }

    [Fact]
    public void NoLoudspeakerLeftIsRefused()
    {
        using var game = new GameSession();
        Chat(game, 0);
        game.WaitFor("loaLabel: 0");
        game.Do("click TroChuyenForm OnSendChatClick");
        Assert.Contains("label: Không có Loa", game.Show());
        // Refused before the send popup opens.
        Assert.DoesNotContain("ChatSendPopup", game.Show());
    }

    [Fact]
    public void ACrossServerLineShowsOnItsTab()
    {
        using var game = new GameSession();
        Chat(game, 1);
        // The second checkbox is clicked, then the cross-server tab is selected.
        game.Do("click UICheckbox#2 OnClick");
        game.Do("click TroChuyenForm OnSelectLienSVTab");
        Say(game, "Liên server xin chào");
        // The one loudspeaker is used, leaving 0, and the line is first in the server-0 poll.
        Assert.Contains("loaLabel: 0", game.WaitFor("contentLabel: Liên server xin chào"));
        Assert.Equal("Liên server xin chào", Polled(game, 0)[0].Content);
    }

    [Fact]
    public void AGuildLineShowsForItsMembers()
    {
        using var game = new GameSession();
        lock (game.Server.World)
        {
            // Alliance 1 membership is set before login.
            Account(game, "daihiep").Data.LienMinh = new HTTPGetUserInfoResponse.lienminh { LienMinhID = 1, Status = 1 };
        }
        // With no loudspeakers the guild line is still sent.
        Chat(game, 0);
        game.Do("click UICheckbox#2 OnClick");
        game.Do("click TroChuyenForm OnSelectLienMinhTab");
        Say(game, "Huynh đệ liên minh");
        game.WaitFor("contentLabel: Huynh đệ liên minh");
        // Lobby 1's world chat stays empty, so the guild line does not go to world chat.
        Assert.Empty(Polled(game, 1));
    }

    [Fact]
    public void MailsAreListedAndAllMarkedRead()
    {
        using var game = new GameSession();
        // EnterGame returns the screen, and the home mail badge shows 3.
        Assert.Contains("mailLabel: 3", game.EnterGame());
        game.Do("click HomeForm OnMailClick");
        string screen = game.WaitFor("content: Thái Sơn Phái đã đoạt tàn chương");
        Assert.Contains("content: Quà tặng tân thủ : 8000 Bạc, Loa x 2", screen);
        Assert.Contains("date: Vài phút trước", screen);
        game.Do("click MailForm OnReadAllClick");
        // First waits until the client's copy is all Read, then checks that the server's mails are
        // too.
        Assert.True(Engine.RunUntil(() => HTTP.Instance.UserInfo.Data.Mails.TrueForAll(m => m.Status == HTTPMail.MAIL_STATUS.Read), 5));
        Assert.True(Account(game, "daihiep").Data.Mails.TrueForAll(m => m.Status == HTTPMail.MAIL_STATUS.Read));
        game.Do("click MenuGroup OnHomeBtnClick");
        // With nothing unread the badge is gone.
        Assert.DoesNotContain("mailLabel", game.Show());
    }

    [Fact]
    public void AGiftMailIsClaimedOnce()
    {
        using var game = new GameSession();
        Mailbox(game);
        long bac = Account(game, "daihiep").Data.Account.Bac;
        // Claiming the first row's gift shows 8000 silver and adds it to the server balance.
        game.Do("click MailItem OnSuDungClick");
        Assert.Contains("m_nameLabel: 8000 Bạc", game.WaitFor("== popup DanhSachPhanThuongPopup"));
        Assert.Equal(bac + 8000, Account(game, "daihiep").Data.Account.Bac);

        game.Do("click DanhSachPhanThuongPopup OnCloseClick");
        // A second claim is refused and the balance stays at bac + 8000.
        game.Do("click MailItem OnSuDungClick");
        game.WaitFor("label: Quà tặng đã được nhận.");
        Assert.Equal(bac + 8000, Account(game, "daihiep").Data.Account.Bac);
    }

    [Fact]
    public void ARobbedFragmentMailLeadsToTheFightBack()
    {
        using var game = new GameSession();
        Mailbox(game);
        game.Do("click MailItem#3 OnSuDungClick");
        // Using the robbed-fragment mail empties it on the server, then opens the fight back
        // against Thái Sơn Phái.
        Assert.True(Engine.RunUntil(() => Mail(game, HTTPMail.MAIL_TYPE.BiDoatTanChuong).Status == HTTPMail.MAIL_STATUS.Empty, 5));
        game.WaitFor("MonPhai2Name: Thái Sơn Phái");
    }
}
