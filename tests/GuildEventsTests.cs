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
        Assert.Contains("TichDiemLbl: 10", bands);
        Assert.Contains("SoDoiLbl: 3\n  TichDiemLbl: 10", bands);

        Assert.StartsWith("== form DoiThuKhauTacForm ==\n  TichDiemLbl: 10", bands);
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
}
