/*
 * Plays adventure events end to end through a GameSession. Each test logs in, opens one event page
 * through the menu, issues click commands and waits for screen text, while reading or editing the
 * account directly in game.Server.World. A successful claim is checked both in the reward popup
 * and in the server's account. Each refusal test checks the message and that the account kept its
 * earlier values, such as the 50000 Bạc it starts with.
 */
using UnityEngine;
using Xunit;

// Adventure events, second part (jobs Q11–Q19): the ones the server stand-in serves, driven as a
// player drives them from the Kỳ ngộ button.
public class KyNgo2Tests
{
    // Into the game and onto the n-th event page of KyNgoForm.
    static void OpenPage(GameSession game, KyNgoButton.EKyNgoBtnType page)
    {
        // The daily card-flip popup is waited for but left open before the menu click. Nth gives
        // the index of the button whose Type matches, which is then addressed as KyNgoButton#n.
        game.EnterGame();
        game.WaitFor("== popup LatTheBaiPopup");
        game.Do("click MenuGroup OnKyNgoBtnClick");
        game.WaitFor("== form KyNgoForm ==");
        game.Do("click KyNgoButton#" + GameSession.Nth<KyNgoButton>(b => b.Type == page) + " OnClick");
    }

    static HTTPGetUserInfoResponse.account Account(GameSession game)
    {
        // Reads the server's record of the account rather than the client's copy, so asserts see
        // what the server stored.
        return game.Server.World.FindAccount("daihiep").Data.Account;
    }

    [Fact]
    public void TheEightTrigramsGiveOneTrigramsRewardADayKeptInTheFlags()
    {
        using var game = new GameSession();
        OpenPage(game, KyNgoButton.EKyNgoBtnType.EKN_BAT_QUAI);
        // Avatar 3's 5000 Bạc lifts silver from 50000 to 55000 and sets TanThuFlag to 1. A second
        // spin on the same day is refused, and the flag stays at 1.
        game.Do("click BatQuaiPage VongBatQuaiClick");
        game.Do("click BatQuaiAvatar#3 OnBtnClick");
        game.WaitFor("m_nameLabel: 5000 Bạc");
        Assert.Equal(1, Account(game).TanThuFlag);
        Assert.Equal(55000, Account(game).Bac);

        game.Do("click DanhSachPhanThuongPopup OnCloseClick");
        game.Do("click BatQuaiPage VongBatQuaiClick");
        game.WaitFor("Đã nhận thưởng của ngày hôm nay");
        Assert.Equal(1, Account(game).TanThuFlag);
    }

    // Claims a once-only reward from its page, then again.
    static void ClaimTwice(GameSession game, string page, string reward, string refusal, long bac)
    {
        // bac is the silver expected after the first claim. The second claim must be refused and
        // leave that same amount, which shows nothing was paid twice.
        game.Do("click " + page + " OnNhanThuongClick");
        game.WaitFor(reward);
        Assert.Equal(bac, Account(game).Bac);

        game.Do("click DanhSachPhanThuongPopup OnCloseClick");
        game.Do("click " + page + " OnNhanThuongClick");
        game.WaitFor(refusal);
        Assert.Equal(bac, Account(game).Bac);
    }

    [Fact]
    public void TheThachSanhChestGivesItsRewardOnce()
    {
        using var game = new GameSession();
        OpenPage(game, KyNgoButton.EKyNgoBtnType.EKN_THU_LOI);
        // The level label is awaited before claiming. 50000 plus the chest's 30000 gives the 80000
        // passed in.
        game.WaitFor("m_levelLabel: 1");
        ClaimTwice(game, "ThachSanhPage", "m_nameLabel: 30000 Bạc", "Chưởng môn đã nhận rương Thạch Sanh rồi.", 80000);
    }

    [Fact]
    public void NhatTamNhiDungGivesItsRewardOnce()
    {
        using var game = new GameSession();
        OpenPage(game, KyNgoButton.EKyNgoBtnType.EKN_NHAT_TAM_NHI_DUNG);
        // 50000 plus the 20000 reward gives 70000.
        ClaimTwice(game, "NhatTamNhiDungPage", "m_nameLabel: 20000 Bạc", "Chưởng môn đã nhận thưởng Nhất tâm nhị dụng rồi.", 70000);
    }

    [Fact]
    public void TheGuildHallTradesItemsForGoods()
    {
        using var game = new GameSession();
        OpenPage(game, KyNgoButton.EKyNgoBtnType.EKN_THUONG_HOI);
        // One trade moves the counter from 0/3 to 1/3 and pays 20000, so silver goes from 50000 to
        // 70000, and VP_GaQuay is left at 1.
        game.WaitFor("soLanLabel: 0/3");
        game.Do("click DangLeItem OnDoiClick");
        game.WaitFor("m_nameLabel: 20000 Bạc");
        game.WaitFor("soLanLabel: 1/3");
        HTTPGetUserInfoResponse data = game.Server.World.FindAccount("daihiep").Data;
        Assert.Equal(70000, data.Account.Bac);
        Assert.Equal(1, data.VatPhamTieuThu.Find(v => v.Name == "VP_GaQuay").Quantity);
    }

    [Fact]
    public void AGuildHallTradeWithTooFewItemsIsRefused()
    {
        using var game = new GameSession();
        // Holding the world's lock keeps this edit from interleaving with other code that locks
        // the same object. Holding only 1 VP_GaQuay is too few for the trade, so it is refused and
        // both silver and the item count stay as they were.
        lock (game.Server.World)
        {
            game.Server.World.FindAccount("daihiep").Data.VatPhamTieuThu.Find(v => v.Name == "VP_GaQuay").Quantity = 1;
        }
        OpenPage(game, KyNgoButton.EKyNgoBtnType.EKN_THUONG_HOI);
        game.WaitFor("soLanLabel: 0/3");
        game.Do("click DangLeItem OnDoiClick");
        game.WaitFor("Chưởng môn không đủ vật phẩm để đổi.");
        Assert.Equal(50000, Account(game).Bac);
        Assert.Equal(1, game.Server.World.FindAccount("daihiep").Data.VatPhamTieuThu.Find(v => v.Name == "VP_GaQuay").Quantity);
    }

    [Fact]
    public void DocCoCauBaiIsFoughtAndTheWinSealed()
    {
        using var game = new GameSession();
        OpenPage(game, KyNgoButton.EKyNgoBtnType.EKN_DOC_CO);
        game.WaitFor("m_bossLabel: Độc Cô Cầu Bại");
        game.Do("click DocCoPage OnKhieuChienClick");
        game.WaitFor("MonPhai2Name: Độc Cô Cầu Bại");
        // The replay is skipped. The win then shows tich luy 10 and pays 10000, taking silver from
        // 50000 to 60000.
        game.Do("click BattleReplayPanel OnSkipButtonClick");
        game.WaitFor("m_tichLuyLabel: 10");
        game.WaitFor("m_nameLabel: 10000 Bạc");
        HTTPGetUserInfoResponse data = game.Server.World.FindAccount("daihiep").Data;
        Assert.Equal(60000, data.Account.Bac);
        // khiDan is read from the same data object checked later, so sealing after the win must
        // add exactly 2 VP_KhiDan to it.
        int khiDan = data.VatPhamTieuThu.Find(v => v.Name == "VP_KhiDan").Quantity;

        game.Do("click DanhSachPhanThuongPopup OnCloseClick");
        game.Do("click DocCoPage OnTranApClick");
        game.WaitFor("== popup MessagePopup");
        Assert.Equal(khiDan + 2, data.VatPhamTieuThu.Find(v => v.Name == "VP_KhiDan").Quantity);
    }

    [Fact]
    public void SealingDocCoCauBaiWithoutAWinIsRefused()
    {
        using var game = new GameSession();
        OpenPage(game, KyNgoButton.EKyNgoBtnType.EKN_DOC_CO);
        game.WaitFor("m_bossLabel: Độc Cô Cầu Bại");
        // Sealing with no fight fought is refused, and silver stays at 50000.
        game.Do("click DocCoPage OnTranApClick");
        game.WaitFor("Chưởng môn chưa thắng Độc Cô Cầu Bại, chưa thể trấn áp.");
        Assert.Equal(50000, Account(game).Bac);
    }

    [Fact]
    public void BeatingThePlatformsHolderMakesTheChallengerTheHolder()
    {
        using var game = new GameSession();
        lock (game.Server.World)
        {
            // Weakening the holder caothu, with its first hero at level 1 and Slot2 set to 0, lets
            // the challenger win. Afterwards the holder label names Hoa Sơn Phái instead of Nga My
            // Phái, 2 claims remain, and 15000 raises silver to 65000.
            HTTPGetUserInfoResponse holder = game.Server.World.FindAccount("caothu").Data;
            holder.NhanVat[0].Level = 1;
            holder.DoiHinh.Slot2 = 0;
        }
        OpenPage(game, KyNgoButton.EKyNgoBtnType.EKN_TY_VO);
        game.WaitFor("m_voDichNameLabel: Nga My Phái");
        game.Do("click TyVoPage TyVoButtonClick");
        game.WaitFor("MonPhai2Lbl: Nga My Phái");
        game.Do("click OneVSOneBattlePanel OnSkipButtonClick");
        game.WaitFor("m_nameLabel: 15000 Bạc");
        Assert.Contains("m_voDichNameLabel: Hoa Sơn Phái", game.Show());
        Assert.Contains("Còn 2 lượt nhận thưởng", game.Show());
        Assert.Equal(65000, Account(game).Bac);
    }

    [Fact]
    public void TheSmileOfVuongNguYenShowsTheFlowersAndTheRanking()
    {
        using var game = new GameSession();
        OpenPage(game, KyNgoButton.EKyNgoBtnType.EKN_CUOI_VNY);
        game.WaitFor("m_hoaTra1Label: 12");
        Assert.Contains("m_hoaTra2Label: 5", game.Show());
        game.Do("click CuoiVNYPage OnXepHangClick");
        string screen = game.WaitFor("== popup LuatCuoiVNYPopup");
        // Carriage returns are stripped so the expectations written with \n match either line
        // ending. Nga My Phái must rank with 20 flowers and a 50000 reward, listed before Hoa Sơn
        // Phái with the 12 shown on the page.
        Assert.Contains("nameLabel: Nga My Phái\n  soHoaTraLabel: 20\n  countLabel: 50000\n  m_nameLabel: 50000 Bạc", screen.Replace("\r", ""));
        Assert.Contains("nameLabel: Hoa Sơn Phái\n  soHoaTraLabel: 12", screen.Replace("\r", ""));
    }

    [Fact]
    public void TheDiceTakeTheStakeOrPayItForEachMatchingDieAndRankTheWinnings()
    {
        using var game = new GameSession();
        lock (game.Server.World)
        {
            // Silver is raised to 2000000 so that MuoiVanClick's 100000 stake can be placed. The
            // crab item is found by its m_itemType.
            Account(game).Bac = 2000000;
        }
        OpenPage(game, KyNgoButton.EKyNgoBtnType.EKN_TOM_CUA_CA);
        game.WaitFor("Còn 3 lượt chơi miễn phí");
        game.Do("click TomCuaCaItem#" + GameSession.Nth<TomCuaCaItem>(i => i.m_itemType == EBauCua.EBC_CUA) + " OnClick");
        game.Do("click TomCuaCaPage MuoiVanClick");
        game.WaitFor("m_tienDatLabel: 100000");
        game.Do("click TomCuaCaPage PlayClick");
        game.WaitFor("Còn 2 lượt chơi miễn phí");
        // A 100000 stake on one symbol loses 100000 when no die matches and wins 100000 for each
        // matching die, so the change must be one of the four listed values. The ranking popup
        // must then show that same amount for Hoa Sơn Phái.
        long won = Account(game).Bac - 2000000;
        Assert.Contains(won, new long[] { -100000, 100000, 200000, 300000 });
        Assert.Contains("m_hienCoLabel: " + Account(game).Bac, game.Show());

        game.Do("click TomCuaCaPage XepHangClick");
        string screen = game.WaitFor("== popup XepHangBauCuaPopup");
        Assert.Contains("m_nameLabel: Hoa Sơn Phái\n  m_bacLabel: " + won, screen.Replace("\r", ""));
    }

    [Fact]
    public void AStakeAboveTheSilverHeldIsRefused()
    {
        using var game = new GameSession();
        OpenPage(game, KyNgoButton.EKyNgoBtnType.EKN_TOM_CUA_CA);
        game.WaitFor("Còn 3 lượt chơi miễn phí");
        // With the starting 50000 silver the 100000 stake is refused, and no free turn is used, so
        // 3 remain.
        game.Do("click TomCuaCaItem OnClick");
        game.Do("click TomCuaCaPage MuoiVanClick");
        game.Do("click TomCuaCaPage PlayClick");
        game.WaitFor("Không đủ bạc đặt cược");
        Assert.Equal(50000, Account(game).Bac);
        Assert.Contains("Còn 3 lượt chơi miễn phí", game.Show());
    }

    // Into the maze with the blood the server then holds, its tiles shown, and the first tile
    // beside the start pressed.
    static void StartMazeAndStep(GameSession game, int hp = 100)
    {
        // Blood is set after the maze opens, under the world's lock. Three frames then run before
        // the tile at (1, 5) is looked up by Nth and clicked.
        OpenPage(game, KyNgoButton.EKyNgoBtnType.EKN_ME_CUNG);
        game.WaitFor("Còn 2 lượt khám phá");
        game.Do("click MeCungPage KhamPhaClick");
        game.WaitFor("Lượt: 20");
        lock (game.Server.World)
        {
            game.Server.World.MeCungOf(game.Server.World.FindAccount("daihiep")).PhanTramHp = hp;
        }
        Engine.Run(3);
        game.Do("click MeCungAvatar#" + GameSession.Nth<MeCungAvatar>(a => a.GetCurrentTile() == new Vector2(1, 5)) + " OnClick");
    }

    [Fact]
    public void TheMazeGivesATilesChestAndTheFinishsCards()
    {
        using var game = new GameSession();
        StartMazeAndStep(game);
        // The step costs one turn, 20 to 19, and its chest pays 5000, giving 55000. After VeDich,
        // three cards are flipped, the explore count drops from 2 to 1, and the server's maze
        // state returns to UNREGISTERED.
        game.WaitFor("m_nameLabel: 5000 Bạc");
        Assert.Contains("Lượt: 19", game.Show());
        Assert.Equal(55000, Account(game).Bac);

        game.Do("click DanhSachPhanThuongPopup OnCloseClick");
        game.Do("click MeCungPage VeDichClick");
        game.WaitFor("Phần thưởng mê cung");
        Assert.Equal(80, Account(game).Vang);
        game.Do("click MeCungLatTheBaiPopup OnLatThe1");
        game.Do("click MeCungLatTheBaiPopup OnLatThe5");
        game.Do("click MeCungLatTheBaiPopup OnLatThe9");
        game.WaitFor("Còn 1 lượt khám phá");
        Assert.Equal(HTTPMeCungInfo.MeCungState.UNREGISTERED, game.Server.World.MeCungOf(game.Server.World.FindAccount("daihiep")).State);
    }

    [Fact]
    public void AMazeMoveWithNoBloodLeftIsRefused()
    {
        using var game = new GameSession();
        // With PhanTramHp at 0 the step is refused and no chest is paid.
        StartMazeAndStep(game, 0);
        game.WaitFor("Đệ tử đã cạn sinh lực, hồi phục sinh lực để đi tiếp");
        Assert.Equal(50000, Account(game).Bac);
    }
}
