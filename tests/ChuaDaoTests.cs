/*
 * Drives the island lord event through the client as a player would: each test opens the event
 * page from the adventure menu, lands on an island by its listed name, clicks the page's actions,
 * and checks both the screen text and the server's account named daihiep. Ship durability is read
 * from m_doBen1Label, so the tests trace its cost step by step: landing takes it from 200 to 190,
 * mining from 190 to 170, a won robbery from 190 to 160, and a repair from 170 back to 190. Page()
 * finds the live page so a test can check whether the sea view (m_gateScene) is shown.
 */
using UnityEngine;
using Xunit;

// The island lord and pirates event (job Q24), driven as a player drives it from the Kỳ ngộ button.
public class ChuaDaoTests
{
    // Into the game and onto the event's page, which shows the sea's islands.
    static void OpenPage(GameSession game)
    {
        game.EnterGame();
        // The card popup shown on entering is waited for before the menu is clicked.
        game.WaitFor("== popup LatTheBaiPopup");
        game.Do("click MenuGroup OnKyNgoBtnClick");
        game.WaitFor("== form KyNgoForm ==");
        // Nth gives the position of the button whose Type is the island lord event, which becomes
        // the "KyNgoButton#n" target of the click.
        game.Do("click KyNgoButton#" + GameSession.Nth<KyNgoButton>(b => b.Type == KyNgoButton.EKyNgoBtnType.EKN_CHUA_DAO) + " OnClick");
        // The first island's name appearing on screen marks the island list as loaded.
        game.WaitFor("m_daoName: Thần Long Đảo");
    }

    static void LenDao(GameSession game, string dao)
    {
        // The island is picked by its displayed name, and the wait confirms the island view then
        // shows that same name.
        game.Do("click ChuaDaoItem#" + GameSession.Nth<ChuaDaoItem>(d => d.m_daoName.text == dao) + " OnClick");
        game.WaitFor("m_tenDaoLabel: " + dao);
    }

    static ChuaDaoPage Page()
    {
        // Takes the first matching object, so any second ChuaDaoPage would be ignored.
        return Player.Commands.Matching("ChuaDaoPage")[0].GetComponent<ChuaDaoPage>();
    }

    static long Bac(GameSession game)
    {
        return game.Server.World.FindAccount("daihiep").Data.Account.Bac;
    }

    [Fact]
    public void ThePageShowsTheIslandsAndTheirLords()
    {
        using var game = new GameSession();
        OpenPage(game);
        string screen = game.WaitFor("m_doBen1Label: 200/200");
        // Carriage returns are removed so the two-line pattern joined by \n matches whatever line
        // ending the screen text uses.
        Assert.Contains("m_daoName: Đào Hoa Đảo\n  m_chuaDaoName: S1.Cái Bang", screen.Replace("\r", ""));
        Assert.Contains("m_daoName: Băng Hỏa Đảo\n  m_chuaDaoName: S1.Nga My Phái", screen.Replace("\r", ""));
    }

    [Fact]
    public void LandingOnAnIslandAndMiningItGivesItsYield()
    {
        using var game = new GameSession();
        OpenPage(game);
        LenDao(game, "Thần Long Đảo");
        game.WaitFor("m_tenChuaDaoLabel: S1.Hoa Sơn Phái");
        game.WaitFor("m_doBen1Label: 190/200");

        game.Do("click ChuaDaoPage KhaiThacClick");
        game.WaitFor("popupLabel: Phần thưởng khai thác");
        game.WaitFor("m_nameLabel: 5000 Bạc");
        game.WaitFor("m_doBen1Label: 170/200");
        // Silver starts at 50000, as the refused-mining test shows, so 50000 plus the 5000 reward
        // gives 55000.
        Assert.Equal(55000, Bac(game));
        Assert.Equal(4, game.Server.World.FindAccount("daihiep").Data.VatPhamTieuThu.Find(v => v.Name == "VP_GaQuay").Quantity);
    }

    [Fact]
    public void APhucKhiHoanRepairsTheShip()
    {
        using var game = new GameSession();
        // Two repair items are given first, so one repair must leave exactly one.
        game.Server.World.FindAccount("daihiep").Data.VatPhamTieuThu.Add(new HTTPGetUserInfoResponse.vatphamtieuthu { ID = 1215, Name = "VP_HoiDoBen", Quantity = 2 });
        OpenPage(game);
        LenDao(game, "Thần Long Đảo");
        game.Do("click ChuaDaoPage KhaiThacClick");
        game.WaitFor("m_doBen1Label: 170/200");
        game.Do("click ChuaDaoPage OnHoiDayButtonClick");
        game.WaitFor("m_doBen1Label: 190/200");
        Assert.Equal(1, game.Server.World.FindAccount("daihiep").Data.VatPhamTieuThu.Find(v => v.Name == "VP_HoiDoBen").Quantity);
    }

    [Fact]
    public void LeavingTheIslandGoesBackToTheSea()
    {
        using var game = new GameSession();
        OpenPage(game);
        LenDao(game, "Hiệp Khách Đảo");
        // On an island the sea view is hidden; leaving must show it again, with the island's lord
        // listed under its name.
        Assert.False(Page().m_gateScene.activeSelf);

        game.Do("click ChuaDaoPage RoiDaoClick");
        game.WaitFor("m_daoName: Hiệp Khách Đảo\n  m_chuaDaoName: S1.Hoa Sơn Phái");
        Assert.True(Page().m_gateScene.activeSelf);
    }

    [Fact]
    public void TheLordRenamesTheIsland()
    {
        using var game = new GameSession();
        OpenPage(game);
        LenDao(game, "Hiệp Khách Đảo");
        game.Do("click ChuaDaoPage SuaDaoNameButtonClick");
        game.WaitFor("== popup ChatSendPopup");
        // The new name is typed into ChatSendPopup's input, which serves here as the rename box.
        game.Do("type ChatSendPopup.contentInput Đảo Hoa Sơn");
        game.Do("click ChatSendPopup OnOkClick");
        game.WaitFor("m_tenDaoLabel: Đảo Hoa Sơn");

        game.Do("click ChuaDaoPage RoiDaoClick");
        // The new name must also replace the old one in the sea's island list.
        game.WaitFor("m_daoName: Đảo Hoa Sơn");
    }

    [Fact]
    public void RobbingAShipIsFoughtAndAWinTakesHalfItsCargo()
    {
        using var game = new GameSession();
        OpenPage(game);
        LenDao(game, "Đào Hoa Đảo");
        game.Do("click ChuaDaoPage CuopTauClick");
        game.WaitFor("m_nameLabel: Tiểu Hiệp Môn");
        game.Do("click ThuyenChuaDaoItem#" + GameSession.Nth<ThuyenChuaDaoItem>(t => t.m_nameLabel.text == "Tiểu Hiệp Môn") + " OnClick");
        game.WaitFor("MonPhai2Name: Tiểu Hiệp Môn");
        // Skipping the replay jumps to the result and its reward popup.
        game.Do("click BattleReplayPanel OnSkipButtonClick");
        game.WaitFor("popupLabel: Phần thưởng hải tặc");
        game.WaitFor("m_nameLabel: 6000 Bạc");
        game.WaitFor("m_doBen1Label: 160/200");
        // 50000 plus the 6000 won gives 56000.
        Assert.Equal(56000, Bac(game));

        game.Do("click DanhSachPhanThuongPopup OnCloseClick");
        game.Do("click ChuaDaoPage XepHangBtnClick");
        game.WaitFor("m_nameLabel: S1.Hoa Sơn Phái\n  m_soTranThangLabel: 1");
    }

    [Fact]
    public void ThePirateRankingListsTheWinsAndTheirRewards()
    {
        using var game = new GameSession();
        OpenPage(game);
        game.Do("click ChuaDaoPage XepHangBtnClick");
        game.WaitFor("m_hangLabel: 1\n  m_nameLabel: S1.Nga My Phái\n  m_soTranThangLabel: 7");
        game.WaitFor("m_hangLabel: 2\n  m_nameLabel: S1.Thiên Hạ Hội\n  m_soTranThangLabel: 4");
        // The first ranking item, addressed without a #n, is rank 1.
        game.Do("click XepHangHaiTacItem OnPhanThuongClick");
        game.WaitFor("popupLabel: Phần thưởng hạng 1");
        game.WaitFor("m_nameLabel: 50000 Bạc");
    }

    [Fact]
    public void MiningAnIslandTheAccountIsNotOnIsRefused()
    {
        using var game = new GameSession();
        OpenPage(game);
        game.Do("click ChuaDaoPage KhaiThacClick");
        // Without landing first the action is refused, and both silver and the sea view stay as
        // they were.
        game.WaitFor("Cập nhật lại thông tin chúa đảo");
        Assert.Equal(50000, Bac(game));
        Assert.True(Page().m_gateScene.activeSelf);
    }
}
