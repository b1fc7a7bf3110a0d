/*
 * Checks the qi orb, hidden weapon and dragon pearl screens from the starting account, comparing
 * shown labels with the account data the server holds after each request. Most tests open the
 * feature from the home form or the menu, click through selections and confirm buttons, then wait
 * for a label that only appears once the server has answered. Some tests edit the account's data
 * before Enter, such as a hero's level, the silver balance or the formation slots, so the client
 * loads that state at login. Item counts are compared before and after, since materials are
 * consumed.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// Qi orbs, hidden weapons and dragon pearls (jobs H, I and J), played as the starter account.
public class TreasuresTests
{
    // Into the game, past the daily card flip.
    static void Enter(GameSession game)
    {
        game.EnterGame();
        game.WaitFor("== popup LatTheBaiPopup");
        game.Do("click LatTheBaiPopup OnCloseClick");
    }

    /// <summary>
    /// Returns the live data object, so tests can change it before Enter and read it after each
    /// request.
    /// </summary>
    static HTTPGetUserInfoResponse Daihiep(GameSession game)
    {
        return game.Server.World.FindAccount("daihiep").Data;
    }

    [Fact]
    public void CultivatingQiTakesSilverAndGivesOrbs()
    {
        using var game = new GameSession();
        Enter(game);
        game.Do("click HomeForm OnChanKhiClick");
        game.Do("click ChanKhiForm OnLuyenKhiClick");
        game.WaitFor("LuyenKhiTimerLabel");
        // The first click is followed by a wait for the timer label. After the second cultivation,
        // silver has gone from 50000 to 42000, 8000 across both, and the orbs from 4 to 6.
        game.Do("click ChanKhiForm OnLuyenKhiClick");
        string screen = game.WaitFor("bac: 42000");
        Assert.Equal(6, Daihiep(game).Orb.Count);
        Assert.Contains("LuyenKhiCanhGioiLabel: ", screen);
    }

    [Fact]
    public void CultivatingTenTimesWithTooLittleSilverIsRefused()
    {
        using var game = new GameSession();
        Enter(game);
        game.Do("click HomeForm OnChanKhiClick");
        // Ten cultivations cost more than the 50000 silver held, so the request is refused, the
        // orb count stays 4 and silver is unchanged.
        game.Do("click ChanKhiForm OnLuyenKhi10Click");
        game.WaitFor("Chưởng môn không đủ bạc.");
        Assert.Equal(4, Daihiep(game).Orb.Count);
        Assert.Equal(50000, Daihiep(game).Account.Bac);
    }

    [Fact]
    public void TrueEssenceBuysAnOrb()
    {
        using var game = new GameSession();
        Enter(game);
        game.Do("click HomeForm OnChanKhiClick");
        game.Do("click ChanKhiForm OnSelectChanNguyenTab true");
        Assert.Contains("ChanNguyenCount: 200", game.Show());
        // The exchange costs 50 true essence, taking the count from 200 to 150. The new orb is the
        // fifth entry, Orb[4].
        game.Do("click ChanKhiItem OnDoiChanNguyenClick");
        game.WaitFor("Luyện thành công");
        Assert.Contains("ChanNguyenCount: 150", game.Show());
        Assert.Equal("CK_ThanhKhi", Daihiep(game).Orb[4].Name);
    }

    [Fact]
    public void AnOrbEatsOthersAndLevelsUp()
    {
        using var game = new GameSession();
        Enter(game);
        game.Do("click HomeForm OnChanKhiClick");
        game.Do("click ChanKhiItem OnNangCapClick");
        Assert.Contains("expBarLabel: 0/120", game.Show());
        game.Do("click ChanKhiItem OnBtnClick");
        game.Do("click ChanKhiItem#2 OnBtnClick");
        game.Do("click ChanKhiItem#3 OnBtnClick");
        // Once three orbs are fed the preview reads 210/240. After confirming, the orb is level 2
        // at 90/240, which is 210 less the 120 needed for level 1, and only that orb remains.
        Assert.Contains("expBarLabel: 210/240", game.Show());
        game.Do("click NangCapChanKhiForm OnOkClick");
        game.WaitFor("expBarLabel: 90/240");
        Assert.Single(Daihiep(game).Orb);
        Assert.Equal(2, Daihiep(game).Orb[0].Level);
    }

    [Fact]
    public void AHeroWearsAnOrb()
    {
        using var game = new GameSession();
        // The first hero's level is set to 50 before login, so the client loads it at that level.
        Daihiep(game).NhanVat[0].Level = 50;
        Enter(game);
        game.Do("click MenuGroup OnDanTranBtnClick");
        game.WaitFor("== form DanTranForm ==");
        game.Do("click DanTranItem OnChanKhi1Click");
        Assert.Equal(FormName.EquipChanKhiForm, game.Form);
        game.Do("click SelectChanKhiItem OnSelectChanKhi true");
        // The chosen orb's ID is read from the equip form before confirming, then matched against
        // Orb1ID. RunUntil is bounded by 5 while the server answers.
        int orb = ((EquipChanKhiForm)GameManager.Instance.FormDictionary[FormName.EquipChanKhiForm]).ActiveChanKhiId;
        game.Do("click EquipChanKhiForm OnOkClick");
        Assert.True(Engine.RunUntil(() => Daihiep(game).NhanVat[0].Orb1ID == orb, 5));
        game.WaitFor("== form DanTranForm ==");
        Assert.Equal(1, Daihiep(game).Orb.Find(o => o.ID == orb).EquipNhanVatID);
        game.Do("click DanTranItem OnChanKhi1Click");
        Assert.Contains("== popup ChanKhiPopup", game.Show());
    }

    [Fact]
    public void ReRollingATwoStatOrbSetsTheChosenStats()
    {
        using var game = new GameSession();
        // Silver is set to 1500000 first. The re-roll costs 1000000, leaving 500000.
        Daihiep(game).Account.Bac = 1500000;
        Enter(game);
        game.Do("click HomeForm OnChanKhiClick");
        game.Do("click ChanKhiItem#4 OnEpPhamClick");
        Assert.Contains("== form OrbEpPhamForm ==", game.Show());
        game.Do("click OrbEpPhamForm SelectCongDong1Click true");
        game.Do("click OrbEpPhamForm SelectThuDong2Click true");
        game.Do("click OrbEpPhamForm RequestEpPham");
        game.WaitFor("bac: 500000");
        // ChiSoSongThuocTinh packs both stats in one int: bits 16 to 23 hold the first chosen stat
        // and bits 0 to 7 the second.
        int stats = Daihiep(game).Orb[3].ChiSoSongThuocTinh;
        Assert.Equal((int)ChiSoCoBan.Cong, (stats >> 16) & 0xff);
        Assert.Equal((int)ChiSoCoBan.Thu, stats & 0xff);
    }

    [Fact]
    public void AHeroWearsAHiddenWeapon()
    {
        using var game = new GameSession();
        Enter(game);
        game.Do("click MenuGroup OnAmKhiBtnClick");
        Assert.Contains("NameLabel: Phong Châm", game.Show());
        game.Do("click MenuGroup OnDanTranBtnClick");
        game.WaitFor("== form DanTranForm ==");
        game.Do("click DanTranItem GoToEquipAmKhi");
        game.Do("click AmKhiSelectItem#2 OnSelectAmKhi true");
        game.Do("click AmKhiForm OkBtnClick");
        // The warning label names the hero now wearing the chosen weapon, and that weapon's
        // EquipNhanVatID must be 1.
        game.WaitFor("WarningLabel: Lệnh Hồ Xung đang sử dụng");
        int amKhi = Daihiep(game).NhanVat[0].AmKhiID;
        Assert.Equal(1, Daihiep(game).AmKhi.Find(a => a.ID == amKhi).EquipNhanVatID);
    }

    [Fact]
    public void TrainingAHiddenWeaponKeepsTheRoll()
    {
        using var game = new GameSession();
        Enter(game);
        game.Do("click MenuGroup OnAmKhiBtnClick");
        game.Do("click AmKhiSelectItem OnBoiDuongClick");
        Assert.Contains("StartinhThachLabel: 100", game.Show());
        game.Do("click AmKhiBoiDuongForm OnSelectBoiDuong true");
        game.Do("click AmKhiBoiDuongForm OnBoiDuongClick");
        // One training uses 5 refining stones, taking them from 100 to 95. Accepting the basic
        // roll makes 95 the new starting count and leaves some weapon with a non-zero bonus.
        game.WaitFor("EndTinhThachLabel: 95");
        game.Do("click AmKhiBoiDuongForm OnTiepNhanCoBanClick");
        game.WaitFor("StartinhThachLabel: 95");
        HTTPGetUserInfoResponse.amkhi trained = Daihiep(game).AmKhi.Find(a => a.BoTroCong != 0 || a.BoTroThu != 0 || a.BoTroNoiLuc != 0 || a.BoTroMau != 0);
        Assert.NotNull(trained);
    }

    [Fact]
    public void RaisingAHiddenWeaponsTierUsesTwoOthers()
    {
        using var game = new GameSession();
        Enter(game);
        int before = Daihiep(game).AmKhi.Count;
        game.Do("click MenuGroup OnAmKhiBtnClick");
        game.Do("click AmKhiSelectItem#2 OnThangKhiClick");
        // The raise asks for 10 stones plus two material weapons, picked from rows 3 and 4.
        // Afterwards the stones fall from 100 to 90, two weapons are gone and one has Hang 2.
        Assert.Contains("TinhThachNeedLabel: x 10", game.Show());
        game.Do("click AmKhiItem#3 ItemClick");
        game.Do("click AmKhiSelectItem OnSelectAmKhi true");
        game.Do("click AmKhiForm OkBtnClick");
        game.Do("click AmKhiItem#4 ItemClick");
        game.Do("click AmKhiSelectItem OnSelectAmKhi true");
        game.Do("click AmKhiForm OkBtnClick");
        game.Do("click ThangKhiForm OnThangKhiBtnClick");
        string screen = game.WaitFor("Chúc mừng chưởng môn thăng hạng Ám khí thành công");
        Assert.Contains("TinhThachHaveLabel: 90", screen);
        Assert.Equal(before - 2, Daihiep(game).AmKhi.Count);
        Assert.Contains(Daihiep(game).AmKhi, a => a.Hang == 2);
    }

    [Fact]
    public void RaisingATierWithoutMaterialsIsRefused()
    {
        using var game = new GameSession();
        Enter(game);
        int before = Daihiep(game).AmKhi.Count;
        game.Do("click MenuGroup OnAmKhiBtnClick");
        game.Do("click AmKhiSelectItem#2 OnThangKhiClick");
        game.Do("click ThangKhiForm OnThangKhiBtnClick");
        // With no material chosen nothing is consumed, and no weapon goes above Hang 1.
        game.WaitFor("Chưa chọn ám khí nguyên liệu");
        Assert.Equal(before, Daihiep(game).AmKhi.Count);
        Assert.DoesNotContain(Daihiep(game).AmKhi, a => a.Hang > 1);
    }

    [Fact]
    public void AMeteoriteRaisesAHiddenWeaponsPotential()
    {
        using var game = new GameSession();
        Enter(game);
        game.Do("click MenuGroup OnAmKhiBtnClick");
        game.Do("click AmKhiSelectItem OnLuyenKhiClick");
        string before = game.Show();
        Assert.Contains("countLabel: 12", before);
        Assert.Contains("StartThu: 20", before);
        Assert.Contains("StartNoiLuc: 35", before);
        Assert.Contains("StartMau: 200", before);
        game.Do("click LuyenAmKhiPopup OnNhatLuyenBtClick");
        // The meteorite count drops from 12 to 11. The shown blood value becomes 200 plus the
        // MauBonus read back from the screen: a bonus of 15 would show 215.
        string screen = game.WaitFor("MauBonus: +");
        Assert.Contains("countLabel: 11", screen);
        int bonus = int.Parse(Regex.Match(screen, @"MauBonus: \+(\d+)").Groups[1].Value);
        Assert.Contains("StartMau: " + (200 + bonus), screen);
        Assert.Contains(Daihiep(game).AmKhi, a => a.DanDuocTiemLuc > 0);
    }

    [Fact]
    public void AHeroAndTheThienLongFormationWearPearls()
    {
        using var game = new GameSession();
        HTTPGetUserInfoResponse.doihinh doiHinh = Daihiep(game).DoiHinh;
        foreach (int slot in new[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 })
        {
            // All ten Thattinh properties of the formation are set to 0 through reflection before
            // login, so the client loads the formation that way.
            typeof(HTTPGetUserInfoResponse.doihinh).GetProperty("Thattinh" + slot).SetValue(doiHinh, 0);
        }
        Enter(game);
        game.Do("click MenuGroup OnDanTranBtnClick");
        game.WaitFor("== form DanTranForm ==");
        game.Do("click DanTranItem GoToEquipLongChau");
        game.Do("click LongChauSelectItem#2 OnSelectLongChau true");
        game.Do("click LongChauForm OkBtnClick");
        game.WaitFor("m_warningLabel: Lệnh Hồ Xung đang sử dụng");
        Assert.True(Daihiep(game).NhanVat[0].LongChauID > 0);

        game.Do("click ThienLongTranItem OnLongChauSlotClick1");
        game.Do("click LongChauSelectItem OnSelectLongChau true");
        game.Do("click LongChauForm OkBtnClick");
        // The pearl placed in the formation's first slot shows on the server as LCLongTran1
        // turning positive, waited for with a bound of 5.
        Assert.True(Engine.RunUntil(() => doiHinh.LCLongTran1 > 0, 5));
        game.WaitFor("== form DanTranForm ==");
    }

    [Fact]
    public void TrainingAPearlRollsAgainAndKeepsIt()
    {
        using var game = new GameSession();
        Enter(game);
        game.Do("click MenuGroup OnLongChauBtnClick");
        game.Do("click LongChauSelectItem OnBoiDuongClick");
        game.Do("click LongChauBoiDuongForm OnSelectBoiDuongVang10 true");
        game.Do("click LongChauBoiDuongForm OnBoiDuongCoBanClick");
        // The basic tenfold gold training shows 50 on the end label. After the re-roll, accepting
        // makes 50 the starting value.
        game.WaitFor("endLongNguyenCoBan: 50");
        game.Do("click LongChauBoiDuongForm OnBoiLaiCoBanClick");
        // Rolled again as the advanced tenfold roll it replaces: a stat up 4 to 8 points ten times over.
        string screen = game.WaitFor("vang: 88");
        Assert.InRange(int.Parse(Regex.Match(screen, @"endChange\w+: \[00FF00\]\+(\d+)").Groups[1].Value), 40, 80);
        game.Do("click LongChauBoiDuongForm OnTiepNhanCoBanClick");
        game.WaitFor("startLongNguyenCoBan: 50");
        Assert.Contains(Daihiep(game).LongChau, l => l.BoTroCong != 0 || l.BoTroThu != 0 || l.BoTroNoiLuc != 0 || l.BoTroMau != 0);
    }

    [Fact]
    public void RefiningAPearlUsesTwoOthers()
    {
        using var game = new GameSession();
        Enter(game);
        int before = Daihiep(game).LongChau.Count;
        game.Do("click MenuGroup OnLongChauBtnClick");
        game.Do("click LongChauSelectItem OnLuyenChauClick");
        game.Do("click LongChauItem#3 LongChauItemClick");
        game.Do("click LongChauSelectItem OnSelectLongChau true");
        game.Do("click LongChauForm OkBtnClick");
        game.Do("click LongChauItem#4 LongChauItemClick");
        game.Do("click LongChauSelectItem OnSelectLongChau true");
        game.Do("click LongChauForm OkBtnClick");
        game.Do("click LuyenChauForm LuyenChauBtnClick");
        game.WaitFor("Chúc mừng chưởng môn luyện châu thành công");
        Assert.Equal(before - 2, Daihiep(game).LongChau.Count);
        Assert.Contains(Daihiep(game).LongChau, l => l.Hang == 2);
    }

    [Fact]
    public void ChargingAPearlUsesDragonQi()
    {
        using var game = new GameSession();
        Enter(game);
        game.Do("click MenuGroup OnDanTranBtnClick");
        game.WaitFor("== form DanTranForm ==");
        game.Do("click DanTranItem GoToEquipLongChau");
        game.Do("click LongChauSelectItem OnSelectLongChau true");
        game.Do("click LongChauForm OkBtnClick");
        game.WaitFor("m_warningLabel: Lệnh Hồ Xung đang sử dụng");
        game.Do("click LongChauItem LongChauItemClick");
        Assert.Contains("m_longKhiLabel: 3", game.Show());
        game.Do("click LongChauPopup NapKhiBtnClick");
        // Charging spends one dragon qi, taking it from 3 to 2, and starts a wait shown as 0h 29'.
        string screen = game.WaitFor("m_longKhiLabel: 2");
        Assert.Contains("m_timeRemaining: 0h 29'", screen);
    }
}
