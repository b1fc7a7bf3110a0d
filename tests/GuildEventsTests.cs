using GameServer;
using UnityEngine;
using Xunit;

// The guild events T8–T11, from LienMinhForm, as a member of the seeded guild Thiên Hạ Hội.
public class GuildEventsTests
{
    static string OpenGuild(GameSession game, string user = "vodanh")
    {
        game.EnterGame(user, "matkhau123");
        Engine.Frame();
        game.Do("click MenuGroup OnLienMinhClick");
        return game.WaitFor("nameText: Thiên Hạ Hội");
    }

    [Fact]
    public void BanditRaidFightsABandAndRanksItsPoints()
    {
        using var game = new GameSession();
        OpenGuild(game);
        game.Do("click LienMinhManagerGroup OnHoangBangClick");
        game.WaitFor("== form KhauTacForm ==");
        Assert.True(Engine.RunUntil(() => HTTP.Instance.KhauTacResponse != null && !game.Show().Contains("Đang kết nối"), 10));
        game.Do("click KhauTacForm OnDietKhauTacBtnClick");
        game.WaitFor("== form DoiThuKhauTacForm ==");
        System.Console.WriteLine(game.Show());
        game.Do("click DoiThuKhauTacForm OnDietKhauTac4");
        game.WaitFor("== form BattleForm ==");
        game.Do("click BattleReplayPanel OnSkipButtonClick");
        string result = game.WaitFor("winLbl: KhauTacThang3Sao");
        Assert.Contains("numBacLbl: 1000", result);
        game.Do("click KhauTacResultPanel OnCloseBtnClick");
        string bands = game.WaitFor("== form DoiThuKhauTacForm ==");
        Assert.Contains("SoDoiLbl: 3\n  TichDiemLbl: 10", bands);

        Assert.Contains("TichDiemLbl: 10\n  SoDoiLbl: 2", bands);
    }

    [Fact]
    public void BanditRaidIsRefusedBelowGuildLevelThree()
    {
        using var game = new GameSession();
        game.EnterGame("hoaky", "matkhau123");
        Engine.Frame();
        game.Do("click MenuGroup OnLienMinhClick");
        game.WaitFor("nameText: Kiếm Các");
        game.Do("click LienMinhManagerGroup OnHoangBangClick");
        game.WaitFor("Liên minh phải đạt cấp độ 3 mới được tham gia Hoàng Bảng");
        Assert.Equal(FormName.LienMinhForm, game.Form);
    }

    // From the guild form: the cliff's form, once its info has come.
    static string OpenHacMocNhai(GameSession game)
    {
        HTTP.Instance.HacMocNhaiInfoResponse = null;
        game.Do("click LienMinhForm OnHacMocNhaiClick");
        game.WaitFor("== form HacMocNhaiForm ==");
        Assert.True(Engine.RunUntil(() => HTTP.Instance.HacMocNhaiInfoResponse != null && !game.Show().Contains("Đang kết nối"), 10));
        return game.Show();
    }

    // Registration until an hour from now; each phase after it an hour later.
    static GuildEventSettings.HacMocNhaiSettings Schedule(GameSession game, double hoursFromNow)
    {
        GuildEventSettings.HacMocNhaiSettings settings = game.Server.World.GuildEventSettings.HacMocNhai;
        double now = (System.DateTime.Now - System.DateTime.Now.Date).TotalHours;
        settings.DeadlineHour = now + hoursFromNow;
        settings.BoTranHour = now + hoursFromNow + 1;
        settings.KhaiChienHour = now + hoursFromNow + 2;
        return settings;
    }

    [Fact]
    public void BlackWoodCliffRegistersUsesTokensAndFightsItsWaves()
    {
        using var game = new GameSession();
        Schedule(game, 1);
        OpenGuild(game);
        OpenHacMocNhai(game);
        game.Do("click HacMocNhaiForm OnDangKyBtnClick");
        game.WaitFor("LogThanhVien1NameLbl: Cái Bang");
        game.Do("click HacMocNhaiForm BuffCongBtnClick");
        game.Do("click HacMocNhaiForm BuffCongBtnClick");
        game.Do("click HacMocNhaiForm ConfirmHacMocLenhBtnClick");
        Assert.Contains("HacMocLenhLbl: 18", game.WaitFor("CongGiaTangLbl: 4 %"));
        Account vodanh = game.Server.World.FindAccount("vodanh");
        Assert.Equal(2, vodanh.Data.LienMinh.HacMocLenhUsed);
        Assert.Equal(23, vodanh.Data.VatPhamTieuThu.Find(v => v.Name == "VP_HacMocLenh").Quantity);

        // The line-up, between registration and its end.
        Schedule(game, -0.5);
        game.Do("click HacMocNhaiForm OnBackBtnClick");
        OpenHacMocNhai(game);
        game.Do("click HacMocNhaiForm OnBoTranBtnClick");
        game.WaitFor("== form HacMocNhaiXepTranForm ==");
        game.Do("click HacMocNhaiXepTranForm OnConfirmBtnClick");
        game.WaitFor("== form HacMocNhaiForm ==");

        // The battle, once it has begun.
        Schedule(game, -2.5);
        game.Do("click HacMocNhaiForm OnBackBtnClick");
        OpenHacMocNhai(game);
        game.Do("click HacMocNhaiForm OnBattleBtnClick");
        string battle = game.WaitFor("== form HacMocNhaiBattleForm ==");
        Assert.Contains("MonPhaiLbl: Thiên Hạ Hội", battle);
        Assert.Contains("HacMocLenhBuffLbl: 4 %", battle);
        game.Do("click HacMocNhaiBattlePanel OnSkipButtonClick");
        game.WaitFor("== form HacMocNhaiForm ==");
        game.Do("click HacMocNhaiForm OnKetQuaBtnClick");
        game.WaitFor("== popup KetQuaHacMocNhaiPopup");
    }

    [Fact]
    public void BlackWoodCliffRefusesTheTwentyFirstToken()
    {
        using var game = new GameSession();
        Schedule(game, 1);
        Account vodanh = game.Server.World.FindAccount("vodanh");
        game.Server.World.GuildDataOf(vodanh).HacMocNhaiEnable = 1;
        game.Server.World.GuildDataOf(vodanh).HacMocLenhUsed = 19;
        OpenGuild(game);
        OpenHacMocNhai(game);
        game.Do("click HacMocNhaiForm BuffCongBtnClick");
        game.Do("click HacMocNhaiForm BuffCongBtnClick");
        game.WaitFor("Chỉ được dùng tối đa 20 Hắc Mộc Lệnh trong ngày.");
        game.Do("click MessagePopup OnCloseClick");
        game.Do("click HacMocNhaiForm ConfirmHacMocLenhBtnClick");
        game.WaitFor("CongGiaTangLbl: 40 %");
        Assert.Equal(20, vodanh.Data.LienMinh.HacMocLenhUsed);
    }
}
