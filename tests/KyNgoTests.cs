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
        OpenKyNgo(game);
        game.Do("click TanThuLenCapPage Level10Click");
        game.WaitFor("Chưởng môn chưa đạt cấp 10.");
        Assert.Equal(0, Daihiep(game).Account.TanThuFlag);
    }
}
