/*
 * Plays the first group of adventure events through a GameSession, mixing UI commands with direct
 * reads and edits of accounts in game.Server.World. Helpers bring a session to a page: OpenKyNgo
 * and OpenPage log in and close the daily card flip, NewPlayerOnKyNgo registers a fresh account,
 * and ChooseHero completes the hero picker that a page opens. Success tests assert on the server's
 * account, such as silver, gold, flag bits and item counts, and refusal tests check the message
 * and that those values stayed the same.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

// Adventure events, first part (jobs Q1–Q10), played as the starter account, a new player, or the
// events' own account knhiepkhach (top-grade disciples, secluded training scrolls).
public class KyNgoTests
{
    // Into the game, past the daily card flip, on the adventure events.
    static void OpenKyNgo(GameSession game)
    {
        // LatTheBaiPopup is closed before the menu click. Tests using this helper click AnGaPage,
        // DapDauPage, TanThuLenCapPage or ThanTaiPage without first picking an event button.
        game.EnterGame();
        game.WaitFor("== popup LatTheBaiPopup");
        game.Do("click LatTheBaiPopup OnCloseClick");
        game.Do("click MenuGroup OnKyNgoBtnClick");
        game.WaitFor("== form KyNgoForm ==");
    }

    internal static HTTPGetUserInfoResponse Daihiep(GameSession game)
    {
        return game.Server.World.FindAccount("daihiep").Data;
    }

    [Fact]
    public void EatingChickenRefillsStamina()
    {
        using var game = new GameSession();
        OpenKyNgo(game);
        // A meal shows stamina 40/30, above the cap shown, and stores LuotNV 40. A second click in
        // the same meal window is refused, and LuotNV stays at 40.
        game.Do("click AnGaPage OnAnGaClick");
        game.WaitFor("m_theLucLabel: 40/30");
        Assert.Contains("m_anGaCountLabel: 1", game.Show());
        Assert.Equal(40, Daihiep(game).GiaTriThoiGian.LuotNV);
    }

    [Fact]
    public void ASecondMealInTheSameWindowIsRefused()
    {
        using var game = new GameSession();
        OpenKyNgo(game);
        game.Do("click AnGaPage OnAnGaClick");
        game.WaitFor("m_theLucLabel: 40/30");
        game.Do("click AnGaPage OnAnGaClick");
        game.WaitFor("Chưởng môn đã ăn gà trong bữa này rồi.");
        Assert.Equal(40, Daihiep(game).GiaTriThoiGian.LuotNV);
    }

    [Fact]
    public void StompingBeansUsesTheDaysTurnsAndShowsThePrize()
    {
        using var game = new GameSession();
        OpenKyNgo(game);
        // Each stomp uses one of 3 daily turns. The third stomp opens the reward popup showing
        // today's count of 3.
        game.Do("click DapDauPage OnDapDauClick");
        game.WaitFor("m_luotLabel: 2/3");
        game.Do("click DapDauPage OnDapDauClick");
        game.WaitFor("m_luotLabel: 1/3");
        game.Do("click DapDauPage OnDapDauClick");
        string screen = game.WaitFor("== popup DanhSachPhanThuongPopup");
        Assert.Contains("m_todayLabel: 3", screen);
        Assert.Contains("popupLabel: Phần thưởng đạp đậu", screen);
    }

    [Fact]
    public void StompingWithNoTurnsLeftIsRefused()
    {
        using var game = new GameSession();
        OpenKyNgo(game);
        // Waits for 2/3, 1/3 and then 0/3 in turn. The reward popup that the last stomp opens is
        // then closed, so the fourth click can show the refusal.
        for (int i = 2; i >= 0; i--)
        {
            game.Do("click DapDauPage OnDapDauClick");
            game.WaitFor("m_luotLabel: " + i + "/3");
        }
        game.Do("click DanhSachPhanThuongPopup OnCloseClick");
        game.Do("click DapDauPage OnDapDauClick");
        game.WaitFor("Hôm nay chưởng môn đã hết lượt đạp đậu.");
    }

    [Fact]
    public void ANewbieLevelGiftIsGivenOnce()
    {
        using var game = new GameSession();
        OpenKyNgo(game);
        // The level-5 gift adds 10000 silver, from 50000 to 60000, and sets only the TanThuLenCap5
        // bit of TanThuFlag.
        game.Do("click TanThuLenCapPage Level5Click");
        game.WaitFor("Đã nhận quà tân thủ cấp 5");
        Assert.Equal(60000, Daihiep(game).Account.Bac);
        Assert.Equal(1 << (int)TanThuFlagEnum.TanThuLenCap5, Daihiep(game).Account.TanThuFlag);
    }

    [Fact]
    public void ALevelNotReachedIsRefused()
    {
        using var game = new GameSession();
        lock (game.Server.World)
        {
            // At level 5 the level-10 gift is refused, and no flag bit is set.
            Daihiep(game).Account.Level = 5;
        }
        OpenKyNgo(game);
        game.Do("click TanThuLenCapPage Level10Click");
        game.WaitFor("Chưởng môn chưa đạt cấp 10.");
        Assert.Equal(0, Daihiep(game).Account.TanThuFlag);
    }

    // A newly registered account (the god of wealth meets new players only), its starter hero chosen, on the adventure events.
    static HTTPGetUserInfoResponse NewPlayerOnKyNgo(GameSession game)
    {
        // Registers tanthu, picks the second starter hero in the cutscene, skips its fight once
        // the opponent is shown, closes the tutorial and opens the events. It returns tanthu's
        // server record.
        game.WaitFor("== form LoginForm ==");
        game.Do("click LoginForm OnRegisterBtnClick");
        game.Do("type RegisterForm.userName tanthu");
        game.Do("type RegisterForm.password abc123");
        game.Do("type RegisterForm.password2 abc123");
        game.Do("click RegisterForm OnRegisterBtnClick");
        game.WaitFor("== form SelectServerForm ==");
        game.Do("click SelectServerForm OnLobbyLoginBtnClick");
        game.WaitFor("== form BeginCutsceneForm ==");
        game.Do("click BeginCutsceneForm OnNhanVat2Click");
        game.WaitFor("MonPhai2Name: Hắc y nhân");
        game.Do("click BeginCutsceneForm OnBoQuaBtnClick");
        game.WaitFor("== popup TutorialPopup");
        game.Do("click TutorialPopup OnCloseClick");
        game.Do("click MenuGroup OnKyNgoBtnClick");
        game.WaitFor("== form KyNgoForm ==");
        return game.Server.World.FindAccount("tanthu").Data;
    }

    [Fact]
    public void TheGodOfWealthPaysBackAMultiple()
    {
        using var game = new GameSession();
        HTTPGetUserInfoResponse tanthu = NewPlayerOnKyNgo(game);
        lock (game.Server.World)
        {
            // With 10 gold paid, getting back one, two or three times the amount leaves 10, 20 or
            // 30 gold. Only the GapThanTai1 bit is set.
            tanthu.Account.Vang = 10;
        }
        game.Do("click ThanTaiPage OnThanTai1Click");
        game.WaitFor("Đã nhận quà Thần tài");
        Assert.Contains(tanthu.Account.Vang, new[] { 10, 20, 30 });
        Assert.Equal(1 << (int)TanThuFlagEnum.GapThanTai1, tanthu.Account.TanThuFlag);
    }

    [Fact]
    public void TheGodOfWealthRefusesTooLittleGold()
    {
        using var game = new GameSession();
        HTTPGetUserInfoResponse tanthu = NewPlayerOnKyNgo(game);
        // Without the 10 gold set in the previous test, the new account cannot pay, and no flag is
        // set.
        game.Do("click ThanTaiPage OnThanTai1Click");
        game.WaitFor("Chưởng môn không đủ 10 KNB.");
        Assert.Equal(0, tanthu.Account.TanThuFlag);
    }

    // Into the game as the user, past the daily card flip, on the event's page of KyNgoForm.
    internal static void OpenPage(GameSession game, KyNgoButton.EKyNgoBtnType page, string user = "daihiep")
    {
        game.EnterGame(user);
        game.WaitFor("== popup LatTheBaiPopup");
        game.Do("click LatTheBaiPopup OnCloseClick");
        game.Do("click MenuGroup OnKyNgoBtnClick");
        game.WaitFor("== form KyNgoForm ==");
        // One frame runs before Nth looks up the KyNgoButton for the page.
        Engine.Run(1);
        game.Do("click KyNgoButton#" + GameSession.Nth<KyNgoButton>(b => b.Type == page) + " OnClick");
    }

    // Picks the hero in SelectIntoDoiHinhForm, opened from a page, and goes back to the page with it.
    internal static void ChooseHero(GameSession game, int id)
    {
        // nhanVatId is private on SelectNhanVatItem, so it is read by reflection. RunUntil waits,
        // with a limit of 5, until an item with the wanted id exists, and only then is its index
        // used. OnSelectNhanVat with true marks the item before OK returns to KyNgoForm.
        FieldInfo field = typeof(SelectNhanVatItem).GetField("nhanVatId", BindingFlags.NonPublic | BindingFlags.Instance);
        game.WaitFor("== form SelectIntoDoiHinhForm ==");
        Engine.RunUntil(() => GameSession.Nth<SelectNhanVatItem>(i => (int)field.GetValue(i) == id) > 0, 5);
        game.Do("click SelectNhanVatItem#" + GameSession.Nth<SelectNhanVatItem>(i => (int)field.GetValue(i) == id) + " OnSelectNhanVat true");
        game.Do("click SelectIntoDoiHinhForm OnOkClick");
        game.WaitFor("== form KyNgoForm ==");
    }

    static HTTPGetUserInfoResponse.trangbi Stake(GameSession game)
    {
        // The hand's stake is the VK_ThanhCuongKiem equipment, and null means it was lost.
        return Daihiep(game).TrangBi.Find(t => t.Name == "VK_ThanhCuongKiem");
    }

    [Fact]
    public void TheRobberyIsFoughtThenAHandIsPlayedForTheStake()
    {
        using var game = new GameSession();
        OpenPage(game, KyNgoButton.EKyNgoBtnType.EKN_OAN_TU_TY);
        game.WaitFor("m_thangCuocBTName: 20000 Bạc");
        game.Do("click OanTuTyPage DanhCuopClick");
        game.WaitFor("MonPhai2Name: Thiết Thủ Môn");
        game.Do("click BattleReplayPanel OnSkipButtonClick");
        game.WaitFor("popupLabel: Chiến lợi phẩm đánh cướp");
        // Robbing thietthu moves 5000 silver: daihiep goes from 50000 to 55000 and thietthu ends
        // at 15000.
        Assert.Equal(55000, Daihiep(game).Account.Bac);
        Assert.Equal(15000, game.Server.World.FindAccount("thietthu").Data.Account.Bac);

        game.Do("click DanhSachPhanThuongPopup OnCloseClick");
        game.Do("click OanTuTyPage DatCuocBTClick");
        game.Do("click OanTuTyPage XuXiBuaClick");
        string screen = game.WaitFor("Phần cược");
        // The hand's result varies. A win adds the 20000 shown, giving 75000. A loss removes the
        // stake. Any other result keeps both the 55000 and the stake.
        bool won = screen.Contains("Thắng! Phần cược"), lost = screen.Contains("Thua! Phần cược");
        Assert.Equal(won ? 75000 : 55000, Daihiep(game).Account.Bac);
        Assert.Equal(lost, Stake(game) == null);
    }

    [Fact]
    public void ASecondHandInTheSameRoundIsRefused()
    {
        using var game = new GameSession();
        lock (game.Server.World)
        {
            // Status 2, with the round's time set to now, marks a hand as already played in this
            // round. The next hand is therefore refused, and the stake stays.
            Daihiep(game).GiaTriThoiGian.EventOanTuTiTime = System.DateTime.Now;
            Daihiep(game).GiaTriThoiGian.EventOanTuTiStatus = 2;
        }
        OpenPage(game, KyNgoButton.EKyNgoBtnType.EKN_OAN_TU_TY);
        game.WaitFor("m_thangCuocBTName: 20000 Bạc");
        game.Do("click OanTuTyPage DatCuocBTClick");
        game.Do("click OanTuTyPage XuXiBaoClick");
        game.WaitFor("Chưởng môn đã oẳn tù tì trong lượt này rồi.");
        Assert.NotNull(Stake(game));
    }

    static HTTPGetUserInfoResponse Knhiepkhach(GameSession game)
    {
        return game.Server.World.FindAccount("knhiepkhach").Data;
    }

    // The top-grade disciple knhiepkhach sends into secluded training.
    static void StartBeQuan(GameSession game)
    {
        OpenPage(game, KyNgoButton.EKyNgoBtnType.EKN_BE_QUAN, "knhiepkhach");
        game.Do("click BeQuanPage BeQuanClick");
        // knhiepkhach picks hero 1, and the second BeQuanClick starts the training. The timer
        // shows, NhanVatBeQuanID becomes 1, and 2 VP_BeQuanQuyenTruc remain.
        ChooseHero(game, 1);
        game.WaitFor("m_nhanVatName: Độc Cô Cầu Bại");
        game.Do("click BeQuanPage BeQuanClick");
        game.WaitFor("m_timeLabel: 0 : 0 : ");
        Assert.Equal(1, Knhiepkhach(game).GiaTriThoiGian.NhanVatBeQuanID);
        Assert.Equal(2, Knhiepkhach(game).VatPhamTieuThu.Find(v => v.Name == "VP_BeQuanQuyenTruc").Quantity);
    }

    [Fact]
    public void SecludedTrainingGivesTheExpOnceItsTimeIsUp()
    {
        using var game = new GameSession();
        StartBeQuan(game);
        HTTPGetUserInfoResponse.nhanvat hero = Knhiepkhach(game).NhanVat.Find(n => n.Id == 1);
        // Exp + Level * ExpMax gives one number that grows whether training adds exp within a
        // level or raises the level.
        long exp = hero.Exp + hero.Level * hero.ExpMax;
        lock (game.Server.World)
        {
            // Setting BeQuanTime to now lets XuatQuan succeed, whereas the next test shows it is
            // refused without this. The test then waits up to 10 for NhanVatBeQuanID to return to
            // 0 and reads the same hero object for KyNgoCocLevel 1.
            Knhiepkhach(game).GiaTriThoiGian.BeQuanTime = System.DateTime.Now;
        }
        game.Do("click BeQuanPage XuatQuanClick");
        Engine.RunUntil(() => Knhiepkhach(game).GiaTriThoiGian.NhanVatBeQuanID == 0, 10);
        Assert.Equal(1, hero.KyNgoCocLevel);
        Assert.True(hero.Exp + hero.Level * hero.ExpMax > exp);
    }

    [Fact]
    public void ComingOutOfSecludedTrainingBeforeItsTimeIsRefused()
    {
        using var game = new GameSession();
        StartBeQuan(game);
        // With BeQuanTime left as the start set it, leaving is refused, and hero 1 stays in
        // training.
        game.Do("click BeQuanPage XuatQuanClick");
        game.WaitFor("Chưa hết thời gian bế quan.");
        Assert.Equal(1, Knhiepkhach(game).GiaTriThoiGian.NhanVatBeQuanID);
    }

    // knhiepkhach, registered today, with its three top-grade disciples on the hero journey's page.
    static void OpenHiepKhach(GameSession game)
    {
        lock (game.Server.World)
        {
            // RegisterTime is set to now before the page opens, and the page must then report its
            // disciples as complete.
            Knhiepkhach(game).Account.RegisterTime = System.DateTime.Now;
        }
        OpenPage(game, KyNgoButton.EKyNgoBtnType.EKN_HIEP_KHACH, "knhiepkhach");
        game.WaitFor("m_soDeTuThieuLabel: (Đã đủ)");
    }

    [Fact]
    public void TheHeroJourneyGivesAStagesRewardOnceItsDisciplesAreThere()
    {
        using var game = new GameSession();
        OpenHiepKhach(game);
        game.Do("click HiepKhachPage LinhThuongClick");
        game.WaitFor("popupLabel: Phần thưởng Hiệp Khách Hành");
        // Claiming stage 1 sets the HiepKhachHanh1 bit and gives 5 VP_BoiDuongDan. The page then
        // moves to a stage that is 2 disciples short.
        Assert.Equal(1 << (int)TanThuFlagEnum.HiepKhachHanh1, Knhiepkhach(game).Account.TanThuFlag);
        Assert.Equal(5, Knhiepkhach(game).VatPhamTieuThu.Find(v => v.Name == "VP_BoiDuongDan").Quantity);
        Assert.Contains("m_soDeTuThieuLabel: (Thiếu 2)", game.Show());
    }

    [Fact]
    public void AHeroJourneyStageClaimedTwiceIsRefused()
    {
        using var game = new GameSession();
        OpenHiepKhach(game);
        lock (game.Server.World)
        {
            // With the stage's bit already set, the claim is refused and no VP_BoiDuongDan entry
            // is created.
            Knhiepkhach(game).Account.TanThuFlag = 1 << (int)TanThuFlagEnum.HiepKhachHanh1;
        }
        game.Do("click HiepKhachPage LinhThuongClick");
        game.WaitFor("Chưởng môn đã nhận phần thưởng này rồi.");
        Assert.Null(Knhiepkhach(game).VatPhamTieuThu.Find(v => v.Name == "VP_BoiDuongDan"));
    }

    [Fact]
    public void AHeroJourneyStageWithoutItsDisciplesIsRefused()
    {
        using var game = new GameSession();
        OpenHiepKhach(game);
        lock (game.Server.World)
        {
            // Removing the third hero leaves fewer than the 3 needed, so the claim is refused and
            // no flag is set.
            Knhiepkhach(game).NhanVat.RemoveAt(2);
        }
        game.Do("click HiepKhachPage LinhThuongClick");
        game.WaitFor("Chưởng môn chưa có đủ 3 đệ tử giáp cấp.");
        Assert.Equal(0, Knhiepkhach(game).Account.TanThuFlag);
    }

    [Fact]
    public void TeaIsChosenDrunkForPotentialAndItsPacksTradedForPills()
    {
        using var game = new GameSession();
        lock (game.Server.World)
        {
            // With 4 tea packs set, hero 1 is picked, the tea is changed from Hoa Trà to Mao
            // Phong, and drinking adds 2 to UongTraTiemLuc.
            Daihiep(game).Account.SoGoiTra = 4;
        }
        OpenPage(game, KyNgoButton.EKyNgoBtnType.EKN_UONG_TRA);
        game.Do("click UongTraPage ChonDeTuClick");
        ChooseHero(game, 1);
        game.WaitFor("m_tenTraLabel: Hoa Trà");
        game.Do("click UongTraPage ChonTraClick");
        game.WaitFor("m_tenTraLabel: Mao Phong");
        game.Do("click UongTraPage UongTraClick");
        game.WaitFor("m_popupTiemLucLabel: +2");
        Assert.Equal(2, Daihiep(game).NhanVat.Find(n => n.Id == 1).UongTraTiemLuc);

        // The pack trade must leave SoGoiTra at 0 and add exactly one VP_BoiDuongDan to the count
        // read just before it.
        int pills = Daihiep(game).VatPhamTieuThu.Find(v => v.Name == "VP_BoiDuongDan").Quantity;
        game.Do("click UongTraPage Doi5GoiTraClick");
        game.WaitFor("popupLabel: Đổi gói trà");
        Assert.Equal(0, Daihiep(game).Account.SoGoiTra);
        Assert.Equal(pills + 1, Daihiep(game).VatPhamTieuThu.Find(v => v.Name == "VP_BoiDuongDan").Quantity);
    }

    [Fact]
    public void AWishGrantsTheSoulsTheServerDraws()
    {
        using var game = new GameSession();
        OpenPage(game, KyNgoButton.EKyNgoBtnType.EKN_HUA_NGUYEN);
        game.Do("click HuaNguyenPage ChonDeTuClick");
        ChooseHero(game, 1);
        game.WaitFor("nameLabel: Phong Thanh Dương");
        game.Do("click HuaNguyenPage HuaNguyenClick");
        // This wait allows 40 instead of the default. The soul granted must belong to one of the
        // two listed heroes, and the wish count becomes 1.
        game.WaitFor("popupLabel: Phần thưởng hứa nguyện", 40);
        Assert.Contains("m_soLanHuaNguyen: 1/1", game.Show());
        Assert.Equal(1, Daihiep(game).GiaTriThoiGian.HuaNguyen);
        Assert.Contains(Daihiep(game).HonNhanVat, h => h.Name == "NV_LenhHoXung" || h.Name == "NV_PhongThanhDuong");
    }

    // On the dragon vein's board, its gate passed.
    static void OpenLongMach(GameSession game)
    {
        OpenPage(game, KyNgoButton.EKyNgoBtnType.EKN_LONG_MACH);
        // The page must show 2 free digs before the board is entered.
        game.WaitFor("m_luotSucFreeLabel: 2");
        game.Do("click LongMachPage VaoLongMachClick");
    }

    [Fact]
    public void ADigOfTheDragonVeinThrowsTheDieAndGivesTheSquaresPrize()
    {
        using var game = new GameSession();
        OpenLongMach(game);
        game.Do("click LongMachPage DoSucSacClick");
        game.WaitFor("m_luotSucFreeLabel: 1");
        HTTPLongMachInfo board = game.Server.World.LongMachOf(game.Server.World.FindAccount("daihiep"));
        // The die lands on a square from 1 to 6, and one free dig is spent, 2 to 1. Landing on
        // square 5 adds two more, giving 3, and square 2 adds 10 gold to the 100 held.
        Assert.InRange(board.ViTriHienTai, 1, 6);
        Assert.Equal(board.ViTriHienTai == 5 ? 3 : 1, board.FreeCount);
        Assert.Equal(board.ViTriHienTai == 2 ? 110 : 100, Daihiep(game).Account.Vang);

        // The seeded die goes on to square 5 (two free digs more), then to 6: the 20 Long nguyên the board shows there.
        Engine.Run(4);
        // After square 5 the free count is 1 - 1 + 2 = 2, and after square 6 it is 2 - 1 = 1. The
        // 120 Long nguyên includes the 20 from square 6.
        game.Do("click LongMachPage DoSucSacClick");
        game.WaitFor("m_luotSucFreeLabel: 2");
        Engine.Run(4);
        game.Do("click LongMachPage DoSucSacClick");
        game.WaitFor("m_luotSucFreeLabel: 1");
        Assert.Equal(6, board.ViTriHienTai);
        Assert.Equal(120, Daihiep(game).VatPhamTieuThu.Find(v => v.Name == "VP_LongNguyen").Quantity);
    }

    [Fact]
    public void TenDigsWithTooLittleGoldAreRefused()
    {
        using var game = new GameSession();
        OpenLongMach(game);
        lock (game.Server.World)
        {
            // The refusal names 100 as the cost, so with 50 gold the ten digs are refused and gold
            // stays at 50.
            Daihiep(game).Account.Vang = 50;
        }
        game.Do("click LongMachPage Do10LanClick");
        game.WaitFor("Chưởng môn không đủ 100 KNB.");
        Assert.Equal(50, Daihiep(game).Account.Vang);
    }
}
