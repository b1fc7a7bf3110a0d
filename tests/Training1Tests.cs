using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

// Training hub (Luyện công), first half: the world mini-boss, the bronze man, the famous
// mountains, the blood tower and the Five Peaks relay.
public class Training1Tests
{
    static GameSession EnterLuyenCong(System.Action<World> seed = null)
    {
        var game = new GameSession();
        seed?.Invoke(game.Server.World);
        game.EnterGame();
        game.WaitFor("== popup LatTheBaiPopup");
        game.Do("click LatTheBaiPopup OnCloseClick");
        game.Do("click MenuGroup OnLuyenCongBtnClick");
        game.WaitFor("== form LuyenCongForm ==");
        Engine.RunUntil(() => NetworkLoadingPopup.instance == null, 5);
        return game;
    }

    static HTTPGetUserInfoResponse.account Daihiep(GameSession game)
    {
        return game.Server.World.FindAccount("daihiep").Data.Account;
    }

    [Fact]
    public void TheMiniBossIsFoughtAndTheDamageCountsForTheAccount()
    {
        using var game = EnterLuyenCong();
        long bac = Daihiep(game).Bac;
        game.Do("click MiniBossPage OnChienBtnClick");
        Assert.Contains("MonPhai1Name: Hoa Sơn Phái", game.WaitFor("== form BattleForm =="));
        game.Do("click BattleReplayPanel OnSkipButtonClick");
        string screen = game.WaitFor("popupLabel: Khen thưởng diệt Boss");
        long damage = game.Server.World.MiniBossHunt.TotalOf(game.Server.World.FindAccount("daihiep"));
        Assert.True(damage > 0);
        Assert.Contains("TotalThuongTon: " + damage, screen);
        Assert.Contains("curTop1Name: 1.Hoa Sơn Phái", screen);
        Assert.Contains("WaitTime: Đợi", screen);
        Assert.Equal(bac + damage / 10, Daihiep(game).Bac);
    }

    [Fact]
    public void ASecondAttackOnTheMiniBossInsideTheWaitIsRefused()
    {
        using var game = EnterLuyenCong();
        game.Do("click MiniBossPage OnChienBtnClick");
        game.WaitFor("== form BattleForm ==");
        game.Do("click BattleReplayPanel OnSkipButtonClick");
        game.WaitFor("popupLabel: Khen thưởng diệt Boss");
        game.Do("click DanhSachPhanThuongPopup OnCloseClick");
        game.Do("click MiniBossPage OnChienBtnClick");
        game.WaitFor("label: Chưa hết thời gian chờ");
        Assert.Single(game.Server.World.MiniBossHunt.Hits);
    }
}
