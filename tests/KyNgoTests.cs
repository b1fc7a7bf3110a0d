using Xunit;

// Adventure events, first part (jobs Q1, Q2 and Q7), played as the starter account.
public class KyNgoTests
{
    // Into the game, past the daily card flip, on the adventure events.
    static void OpenKyNgo(GameSession game)
    {
        game.EnterGame();
        game.WaitFor("== popup LatTheBaiPopup");
        game.Do("click LatTheBaiPopup OnCloseClick");
        game.Do("click MenuGroup OnKyNgoBtnClick");
        game.WaitFor("== form KyNgoForm ==");
    }

    static HTTPGetUserInfoResponse Daihiep(GameSession game)
    {
        return game.Server.World.FindAccount("daihiep").Data;
    }

    [Fact]
    public void EatingChickenRefillsStamina()
    {
        using var game = new GameSession();
        OpenKyNgo(game);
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
        game.Do("click DapDauPage OnDapDauClick");
        game.WaitFor("m_luotLabel: 2/3");
        game.Do("click DapDauPage OnDapDauClick");
        game.WaitFor("m_luotLabel: 1/3");
        game.Do("click DapDauPage OnDapDauClick");
        string screen = game.WaitFor("== popup DanhSachPhanThuongPopup");
        Assert.Contains("m_todayLabel: 3", screen);
        Assert.Contains("popupLabel: KNDapDauPopupLabel", screen);
    }

    [Fact]
    public void StompingWithNoTurnsLeftIsRefused()
    {
        using var game = new GameSession();
        OpenKyNgo(game);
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
        game.Do("click ThanTaiPage OnThanTai1Click");
        game.WaitFor("Chưởng môn không đủ 10 KNB.");
        Assert.Equal(0, tanthu.Account.TanThuFlag);
    }
}
