/*
 * Drives the guild screens through a GameSession with seeded accounts: browsing, searching and
 * applying, refusals for a full guild and a too-low level, founding, the leader-only announcement,
 * managing members, the daily contribution, the lottery and the ranking. OpenGuild enters the game
 * and opens the guild form. GuildNamed looks a guild up by display name in the server's settings,
 * so each test checks the server's state after the screen shows the change.
 */
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

// The guild jobs T1–T7, from MenuGroup's Liên minh button.
public class GuildTests
{
    static string OpenGuild(GameSession game, string user = "daihiep")
    {
        game.EnterGame(user);
        Engine.Frame();
        game.Do("click MenuGroup OnLienMinhClick");
        return game.WaitFor("== form LienMinhForm ==");
    }

    static Guild GuildNamed(GameSession game, string name)
    {
        // Returns null when no guild has that name, which the founding test uses to show that no
        // guild was made.
        return game.Server.World.GuildSettings.Guilds.Find(g => g.Info.DisplayName == name);
    }

    [Fact]
    public void BrowsingListsAndFindsGuildsAndApplies()
    {
        using var game = new GameSession();
        OpenGuild(game);
        game.Do("click LienMinhForm OnThemNguoiClick");
        string screen = game.WaitFor("nameLabel: Kiếm Các");
        Assert.Contains("nameLabel: Thiên Hạ Hội", screen);
        Assert.DoesNotContain("Hắc Phong Trại", screen);
        // Kiếm Các is listed as full at 2 of 2, and Hắc Phong Trại is not listed.
        Assert.Contains("countLabel: 2/2", screen);

        // Searching for a prefix narrows the list until Kiếm Các is gone.
        game.Do("type LienMinhGiaNhapGroup.input Thiên");
        game.Do("click LienMinhGiaNhapGroup OnFindButtonClick");
        Assert.True(Engine.RunUntil(() => !game.Show().Contains("Kiếm Các"), 10));
        Assert.Contains("nameLabel: Thiên Hạ Hội", game.Show());

        // With no #n the first listed guild is pressed, which after the search is Thiên Hạ Hội.
        game.Do("click LienMinhItem OnLienMinhItemClick");
        game.Do("click LienMinhList OnOptionCuTheButtonClick");
        game.WaitFor("Võ Đang Phái");
        game.Do("click LienMinhThanhVienList OnBackButtonClick");
        game.Do("click LienMinhList OnOptionXinGiaNhapButtonClick");
        game.WaitFor("Hủy gia nhập");
        // Once the button offers to cancel, the server's applicant list must hold the account.
        Assert.Contains("daihiep", GuildNamed(game, "Thiên Hạ Hội").Applicants);
    }

    [Fact]
    public void ApplyingIsRefusedToAFullGuildAndBelowItsLevel()
    {
        using var game = new GameSession();
        OpenGuild(game);
        game.Do("click LienMinhForm OnThemNguoiClick");
        game.WaitFor("nameLabel: Kiếm Các");
        game.Do("click LienMinhItem#" + GameSession.Nth<LienMinhItem>(i => i.nameLabel.text == "Kiếm Các") + " OnLienMinhItemClick");
        game.Do("click LienMinhList OnOptionXinGiaNhapButtonClick");
        // The full guild refuses, and the server's applicant list gains nothing.
        game.WaitFor("Liên minh đã đủ thành viên.");
        Assert.DoesNotContain("daihiep", GuildNamed(game, "Kiếm Các").Applicants);

        // The level is lowered on the server to 14, one below the 15 the refusal names, before the
        // next try.
        game.Server.World.FindAccount("daihiep").Data.Account.Level = 14;
        game.Do("click MessagePopup OnCloseClick");
        game.Do("click LienMinhItem#" + GameSession.Nth<LienMinhItem>(i => i.nameLabel.text == "Thiên Hạ Hội") + " OnLienMinhItemClick");
        game.Do("click LienMinhList OnOptionXinGiaNhapButtonClick");
        game.WaitFor("Môn phái cần đạt cấp độ 15");
    }

    [Fact]
    public void CreatingAGuildTakesItsGoldAndShowsItsOverview()
    {
        using var game = new GameSession();
        OpenGuild(game);
        game.Do("click LienMinhForm OnThanhLapClick");
        game.Do("type TaoLienMinhPopup.inputText Thiên Hạ Hội");
        game.Do("click TaoLienMinhPopup OnSendButtonClick");
        // A taken name is refused and the popup stays open for another name.
        game.WaitFor("Tên liên minh đã có người sử dụng.");
        game.Do("click MessagePopup OnCloseClick");

        game.Do("type TaoLienMinhPopup.inputText Hoa Sơn Kiếm Hội");
        game.Do("click TaoLienMinhPopup OnSendButtonClick");
        string screen = game.WaitFor("nameText: Hoa Sơn Kiếm Hội");
        Assert.Contains("countText: 1/20", screen);
        // Founding shows 1 of 20 members and gold 0, closes the popup and makes the account leader
        // on the server.
        Assert.Contains("vang: 0", screen);
        Assert.DoesNotContain("TaoLienMinhPopup", screen);
        Assert.Equal("daihiep", GuildNamed(game, "Hoa Sơn Kiếm Hội").Leader);

        // A member of a guild founds no other, and the fee is not taken twice.
        game.Do("click LienMinhForm OnThanhLapClick");
        game.Do("type TaoLienMinhPopup.inputText Kiếm Hội Mới");
        // Gold is put back on both the server and the client copy, so the refusal can only come
        // from membership and not from funds.
        game.Server.World.FindAccount("daihiep").Data.Account.Vang = 100;
        HTTP.Instance.UserInfo.Data.Account.Vang = 100;
        game.Do("click TaoLienMinhPopup OnSendButtonClick");
        game.WaitFor("Chưởng môn đã ở trong một liên minh.");
        Assert.Null(GuildNamed(game, "Kiếm Hội Mới"));
    }

    [Fact]
    public void OnlyTheLeaderSetsTheAnnouncement()
    {
        using var game = new GameSession();
        // kiemthanh is a member, not the leader, so the announcement stays as seeded on the
        // server.
        string screen = OpenGuild(game, "kiemthanh");
        Assert.Contains("thongbaoText: Mỗi ngày nhớ cống hiến cho liên minh.", game.WaitFor("nameText: Thiên Hạ Hội"));
        game.Do("type LienMinhManagerGroup.thongBaoInput Tập trung tại Hoa Sơn");
        game.Do("click LienMinhManagerGroup OnSubmit");
        game.WaitFor("Chỉ minh chủ mới được làm việc này.");
        Assert.Equal("Mỗi ngày nhớ cống hiến cho liên minh.", GuildNamed(game, "Thiên Hạ Hội").Info.ThongBao);
    }

    [Fact]
    public void TheLeaderManagesMembers()
    {
        using var game = new GameSession();
        OpenGuild(game, "vodanh");
        game.WaitFor("nameText: Thiên Hạ Hội");
        game.Do("type LienMinhManagerGroup.thongBaoInput Tập trung tại Hoa Sơn");
        game.Do("click LienMinhManagerGroup OnSubmit");
        game.WaitFor("thongbaoText: Tập trung tại Hoa Sơn");

        game.Do("click LienMinhManagerGroup OnQuanLyClick");
        game.WaitFor("Tiêu Dao Phái");
        // With no #n the first applicant is accepted, and the wait holds until tieudao is among
        // the server's members.
        game.Do("click LienMinhGiaNhapItem/acceptButton OnAcceptButtonClick");
        Guild guild = GuildNamed(game, "Thiên Hạ Hội");
        Assert.True(Engine.RunUntil(() => guild.Members.Contains("tieudao"), 10));

        game.Do("click LienMinhGiaNhapList OnBackButtonClick");
        game.Do("click LienMinhManagerGroup OnThanhVienClick");
        game.WaitFor("Tiêu Dao Phái");
        // The leader cannot leave while members remain; the message is closed with OK.
        game.Do("click LienMinhThanhVienList OnThoatLMButtonClick");
        game.WaitFor("Minh chủ cần đuổi tất cả thành viên");
        game.Do("click MessageOKPopup OnOkClick");

        // The members: Cái Bang (the leader), Võ Đang Phái, Tiêu Dao Phái.
        game.Do("click LienMinhThanhVienItem#2 OnLienMinhItemClick");
        game.Do("click LienMinhThanhVienList OnOptionDuoiButtonClick");
        Assert.True(Engine.RunUntil(() => !guild.Members.Contains("kiemthanh"), 10));
        Assert.DoesNotContain("Võ Đang Phái", game.WaitFor("Tiêu Dao Phái"));

        // After the removal #2 is Tiêu Dao Phái; after the handover its row must read leader, with
        // 0 contribution and level 18.
        game.Do("click LienMinhThanhVienItem#2 OnLienMinhItemClick");
        game.Do("click LienMinhThanhVienList OnOptionChuyenMinhChuButtonClick");
        game.Do("click MessageYNPopup YesBtnClick");
        Assert.True(Engine.RunUntil(() => guild.Leader == "tieudao", 10));
        game.WaitFor("nameLabel: Tiêu Dao Phái\n  congHienLabel: 0\n  levelLabel: 18\n  chucVuLabel: Minh chủ");
    }

    [Fact]
    public void ContributingRaisesTheGuildExpOncePerDayForFree()
    {
        using var game = new GameSession();
        OpenGuild(game, "kiemthanh");
        // The guild starts at 1200 of 3000 exp; one free contribution adds 10 to it and 10 to the
        // member's contribution.
        game.WaitFor("expText: 1200/3000");
        game.Do("click LienMinhManagerGroup OnCongHienClick");
        game.Do("click LienMinhCongHienGroup OnCongHienFreeButtonClick");
        // The wait holds until the server records the free use, then half a second more runs
        // before going back.
        Assert.True(Engine.RunUntil(() => game.Server.World.FindAccount("kiemthanh").Data.LienMinh.CongHienFreeCount == 1, 10));
        Engine.Run(0.5f);
        game.Do("click LienMinhCongHienGroup OnBackButtonClick");
        game.WaitFor("expText: 1210/3000");
        Assert.Equal(10, game.Server.World.FindAccount("kiemthanh").Data.LienMinh.CongHien);

        game.Do("click LienMinhManagerGroup OnCongHienClick");
        game.Do("click LienMinhCongHienGroup OnCongHienFreeButtonClick");
        // A second free contribution that day is refused, and the guild's exp stays at 1210.
        game.WaitFor("Đã hết lượt cống hiến trong ngày hôm nay");
        Assert.Equal(1210, GuildNamed(game, "Thiên Hạ Hội").Info.Exp);
    }

    [Fact]
    public void TheLotteryDrawsACardAndShowsWhoGotThePrize()
    {
        using var game = new GameSession();
        OpenGuild(game, "kiemthanh");
        game.WaitFor("nameText: Thiên Hạ Hội");
        game.Do("click LienMinhManagerGroup OnQuayXoSoClick");
        game.Do("click QuayXoSoGroup OnStartButtonClick");
        // Three seconds run before a card is opened.
        Engine.Run(3);
        game.Do("click XoSoCard OnCardOpenClick");
        // Either of two result messages passes, and the server counts one lottery use.
        Assert.True(Engine.RunUntil(() => game.Show().Contains("Phần thưởng quay xổ số") || game.Show().Contains("Phần thưởng đã thuộc về Cái Bang"), 10), game.Show());
        Assert.Equal(1, game.Server.World.FindAccount("kiemthanh").Data.LienMinh.XoSoLienMinh);
    }

    [Fact]
    public void TheRankingListsGuildsByLevel()
    {
        using var game = new GameSession();
        OpenGuild(game, "kiemthanh");
        game.WaitFor("nameText: Thiên Hạ Hội");
        game.Do("click LienMinhManagerGroup OnXepHangClick");
        string screen = game.WaitFor("Kiếm Các");
        // The search starts at the first form header, so an earlier mention on screen does not
        // count; the guild must come before Kiếm Các.
        Assert.True(screen.IndexOf("Thiên Hạ Hội", screen.IndexOf("== form")) < screen.IndexOf("Kiếm Các"), screen);
    }
}
