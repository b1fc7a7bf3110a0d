/*
 * Tests the story campaign and its battle replay by entering as daihiep and working the campaign
 * form's buttons. Helpers change daihiep's server-side data before the session enters: Fought adds
 * stage records as a JSON string, and Records parses that string back for the first chapter. Each
 * test then fights, fast-fights, eats, resets or is refused. Asserts check the replay and result
 * screens, the header's gold, silver and stamina, and the stored records and items.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using Xunit;

// The story campaign (jobs N1-N4) and the battle replay (V1), driven as a player does.
public class CampaignTests
{
    static HTTPGetUserInfoResponse Daihiep(GameSession game)
    {
        return game.Server.World.FindAccount("daihiep").Data;
    }

    // Gives the first chapter these stage records, as if fought before.
    static void Fought(GameSession game, string nhiemVu)
    {
        // Adds a new chapter entry holding the given JSON string of stage records, which Records
        // reads back.
        HTTPGetUserInfoResponse.giangho giangho = new HTTPGetUserInfoResponse.giangho();
        giangho.Nhiemvu = nhiemVu;
        Daihiep(game).GiangHo.Add(giangho);
    }

    static List<HTTPNhiemVuGiangHoRecord> Records(GameSession game)
    {
        // Takes chapter 0's JSON string and parses it into stage records, for example
        // "[{\"S\":3,\"T\":5}]" gives one record with T = 5.
        return JsonMapper.ToObject<List<HTTPNhiemVuGiangHoRecord>>(Daihiep(game).GiangHo.Find(g => g.GiangHoIndx == 0).Nhiemvu);
    }

    static void OpenCampaign(GameSession game)
    {
        game.EnterGame();
        game.Do("wait 0.5");
        game.Do("click MenuGroup OnGiangHoBtnClick");
        game.WaitFor("== form GiangHoForm ==");
    }

    [Fact]
    public void WinningAStageGivesItsRewardsAndOpensTheNext()
    {
        using var game = new GameSession();
        // 480 of 500 experience plus the stage's +60 crosses 500, so the win raises level 5 to 6.
        Daihiep(game).Account.Level = 5;
        Daihiep(game).Account.Exp = 480;
        Daihiep(game).Account.ExpMax = 500;
        long bac = Daihiep(game).Account.Bac;
        int vang = Daihiep(game).Account.Vang;
        OpenCampaign(game);
        int boHuyetDan = Daihiep(game).VatPhamTieuThu.Find(v => v.Name == "VP_BoHuyetDan").Quantity;
        game.Do("click GiangHoForm OnDanhClick");
        game.WaitFor("== form BattleForm ==");
        game.Do("click BattleReplayPanel OnSkipButtonClick");
        string result = game.WaitFor("WinLabel: Chiến thắng");
        Assert.Contains("BacLabel: +500", result);
        Assert.Contains("KinhNghiemLabel: +60", result);

        game.Do("click BattleGiangHoResultPanel OnCloseBtnClick");
        string screen = game.WaitFor("== form GiangHoForm ==");
        Assert.Contains("sao - đã đánh 1 lượt", screen);
        // The stage's 500 silver, and level 6's 10 gold and 10000 silver.
        Assert.Contains("bac: " + (bac + 500 + 10000), screen);
        Assert.Contains("vang: " + (vang + 10), screen);
        // One stage fight costs one stamina: 30 → 29.
        Assert.Contains("luotGiangHo: 29/30", screen);
        Assert.Contains("monphaiLevel: 6", screen);
        Assert.Contains("== popup LenLevelPopup", screen);
        Assert.Equal(boHuyetDan + 1, Daihiep(game).VatPhamTieuThu.Find(v => v.Name == "VP_BoHuyetDan").Quantity);

        game.Do("click GiangHoForm OnNextNhiemVuClick");
        // Winning opens the second stage, which shows as not yet fought.
        Assert.Contains("Nhiệm vụ 2 - chưa đánh", game.Show());
    }

    [Fact]
    public void TheReplayPlaysBlowsChangesSpeedAndSkipsToTheResult()
    {
        using var game = new GameSession();
        OpenCampaign(game);
        game.Do("click GiangHoForm OnDanhClick");
        // The replay shows blows as they come: HP 1500 and the damage label before the result.
        game.WaitFor("MauLabel: 1500");
        game.WaitFor("ThuongTon: -");
        Assert.Contains("SpeedLabel: 1X", game.Show());
        game.Do("click BattleForm OnChangeSpeed");
        Assert.Contains("SpeedLabel: 2X", game.Show());
        // The speed choice is stored in PlayerPrefs under battlespeed, so it stays for later
        // fights.
        Assert.Equal(2, PlayerPrefs.GetInt("battlespeed", 1));

        game.Do("click BattleReplayPanel OnSkipButtonClick");
        game.WaitFor("WinLabel: Chiến thắng");
        game.Do("click BattleGiangHoResultPanel OnCloseBtnClick");
        Assert.Equal(FormName.GiangHoForm, game.Form);
        // Puts the speed back to 1 so later tests don't play at 2X.
        PlayerPrefs.SetInt("battlespeed", 1);
    }

    [Fact]
    public void ReplayPlaysTheFightAgainAndTheNextFightShowsNoOldResult()
    {
        using var game = new GameSession();
        OpenCampaign(game);
        game.Do("click GiangHoForm OnDanhClick");
        game.WaitFor("== form BattleForm ==");
        game.Do("click BattleReplayPanel OnSkipButtonClick");
        game.WaitFor("WinLabel: Chiến thắng");
        game.Do("click BattleGiangHoResultPanel OnReplayBtnClick");
        // Replay plays from the start: the old WinLabel is gone while the fight shows again.
        Assert.DoesNotContain("WinLabel", game.WaitFor("MauLabel: 1500"));
        game.Do("click BattleReplayPanel OnSkipButtonClick");
        game.WaitFor("WinLabel: Chiến thắng");
        game.Do("click BattleGiangHoResultPanel OnCloseBtnClick");
        game.WaitFor("== form GiangHoForm ==");
        game.Do("click GiangHoForm OnDanhClick");
        // A new fight after closing the result also starts without the previous WinLabel.
        Assert.DoesNotContain("WinLabel", game.WaitFor("MauLabel: 1500"));
    }

    [Fact]
    public void QuickFightRepeatsAWonStageWhileItsTurnsLast()
    {
        using var game = new GameSession();
        // Seeds the first stage with one record, T at 1.
        Fought(game, "[{\"S\":3,\"T\":1}]");
        OpenCampaign(game);
        game.Do("click GiangHoForm OnDanhNhanhClick");
        string screen = game.WaitFor("== popup KetQuaDanhNhanhGiangHoPopup");
        // Four fights run and a fifth does not: T goes 1 → 5, stamina 30 → 26 and silver 50000 + 4
        // × 500 = 52000.
        Assert.Contains("TitleLabel: Đánh lần 4", screen);
        Assert.DoesNotContain("Đánh lần 5", screen);
        Assert.Contains("luotGiangHo: 26/30", screen);
        Assert.Equal(5, Records(game)[0].T);
        Assert.Equal(50000 + 4 * 500, Daihiep(game).Account.Bac);
    }

    [Fact]
    public void QuickFightIsRefusedForAStageNotYetWon()
    {
        using var game = new GameSession();
        Fought(game, "[{\"S\":3,\"T\":1}]");
        OpenCampaign(game);
        // The second stage has no win, so a quick fight there is refused and stamina stays at 30.
        game.Do("click GiangHoForm OnNextNhiemVuClick");
        game.Do("click GiangHoForm OnDanhNhanhClick");
        game.WaitFor("Chỉ đánh nhanh được nhiệm vụ đã chiến thắng.");
        Assert.Equal(30, Daihiep(game).GiaTriThoiGian.LuotNV);
    }

    [Fact]
    public void EatingTheChickenRefillsStaminaOnceAMeal()
    {
        using var game = new GameSession();
        Daihiep(game).GiaTriThoiGian.LuotNV = 3;
        // A refill time of now means no stamina comes back with time, so the chicken's gift is the
        // only change: 3 + 27 = 30.
        Daihiep(game).GiaTriThoiGian.LastTimeGetLuotNV = DateTime.Now;
        OpenCampaign(game);
        game.Do("click GiangHoForm OnAnGaClick");
        string screen = game.WaitFor("hồi phục 27 điểm thể lực");
        Assert.Contains("luotGiangHo: 30/30", screen);

        game.Do("click MessagePopup OnCloseClick");
        // A second meal in the same meal time is refused.
        game.Do("click GiangHoForm OnAnGaClick");
        game.WaitFor("đã ăn gà trong bữa này rồi");
    }

    // A VIP3 sect with this much gold asks to reset a stage whose turns are used up.
    static void ResetUsedUpStage(GameSession game, int vang)
    {
        Daihiep(game).Account.Vip = 3;
        Daihiep(game).Account.Vang = vang;
        // T at 5 leaves the stage with no turns, so the reset can be offered.
        Fought(game, "[{\"S\":3,\"T\":5}]");
        OpenCampaign(game);
        game.Do("click GiangHoForm OnResetClick");
        game.WaitFor("== popup MessageYNPopup");
        game.Do("click MessageYNPopup YesBtnClick");
    }

    [Fact]
    public void ResettingAStageGivesItsTurnsBackForGold()
    {
        using var game = new GameSession();
        ResetUsedUpStage(game, 100);
        string screen = game.WaitFor("Reset lượt nhiệm vụ thành công");
        Assert.Contains("đã đánh 0 lượt", screen);
        // The reset costs 5 gold: 100 → 95, and T returns to 0.
        Assert.Contains("vang: 95", screen);
        Assert.Equal(0, Records(game)[0].T);
    }

    [Fact]
    public void ResettingIsRefusedWithTooLittleGold()
    {
        using var game = new GameSession();
        ResetUsedUpStage(game, 2);
        // With 2 gold the reset can't be paid; the top-up popup opens and neither T nor gold
        // changes.
        game.WaitFor("== popup NapXuPopup");
        Assert.Equal(5, Records(game)[0].T);
        Assert.Equal(2, Daihiep(game).Account.Vang);
    }

    [Fact]
    public void WithNoStaminaLeftTheChickenIsOffered()
    {
        using var game = new GameSession();
        // With no stamina and no time refill, fighting offers the item-use popup and the form
        // stays open.
        Daihiep(game).GiaTriThoiGian.LuotNV = 0;
        Daihiep(game).GiaTriThoiGian.LastTimeGetLuotNV = DateTime.Now;
        OpenCampaign(game);
        game.Do("click GiangHoForm OnDanhClick");
        game.WaitFor("== popup SuDungVatPhamPopup");
        Assert.Equal(FormName.GiangHoForm, game.Form);
    }

    [Fact]
    public void AStagePastTheOpenOneIsRefused()
    {
        using var game = new GameSession();
        // With this record the next stage counts as not open, and Assert.Single checks that the
        // refused fight added no record.
        Fought(game, "[{\"S\":0,\"T\":1}]");
        OpenCampaign(game);
        game.Do("click GiangHoForm OnNextNhiemVuClick");
        game.Do("click GiangHoForm OnDanhClick");
        game.WaitFor("Nhiệm vụ chưa mở");
        Assert.Equal(FormName.GiangHoForm, game.Form);
        Assert.Single(Records(game));
    }
}
