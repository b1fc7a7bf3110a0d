/*
 * Plays several adventure event pages and checks their costs, limits and rewards in the server's
 * daihiep account, reusing KyNgoTests for the account, the page opening and the hero choice. Gold
 * starts at 100 in these tests, so each cost shows as what is left: a second bed training leaves
 * 95, a 20 stake 80, the merchant 70, five palace adventures 50. Refusals lower gold to 10 under
 * the World lock before the page opens, and expect the top-up popup with nothing recorded. LevelUp
 * puts the account one exp below a level so a lantern brings the master popup.
 */
using UnityEngine;
using Xunit;

// Adventure events, third part (jobs Q20–Q22, Q25–Q28), played as the starter account.
public class Events3Tests
{
    static HTTPGetUserInfoResponse Daihiep(GameSession game)
    {
        return KyNgoTests.Daihiep(game);
    }

    static void OpenPage(GameSession game, KyNgoButton.EKyNgoBtnType page)
    {
        KyNgoTests.OpenPage(game, page);
        // Runs the engine by 1 so the page can settle before the next click.
        Engine.Run(1);
    }

    [Fact]
    public void TheColdJadeBedTrainsTheChosenHeroForExp()
    {
        using var game = new GameSession();
        OpenPage(game, KyNgoButton.EKyNgoBtnType.EKN_GIUONG_HAN_NGOC);
        game.Do("click GiuongHanNgocPage ChonDeTuClick");
        KyNgoTests.ChooseHero(game, 1);
        HTTPGetUserInfoResponse.nhanvat hero = Daihiep(game).NhanVat.Find(n => n.Id == 1);
        (int, long) exp = (hero.Level, hero.Exp);
        game.Do("click GiuongHanNgocPage LuyenThuongClick");
        game.WaitFor("m_luotTuLuyenLabel: Còn [ff1100]11[-]");
        // Level and exp are compared as a pair, so a level-up that resets exp still counts as a
        // gain: (3, 10) after (2, 900) is greater.
        Assert.True((hero.Level, hero.Exp).CompareTo(exp) > 0);
        // The first training costs no gold; the second costs 5, leaving 95, as the count of
        // trainings left drops from 11 to 10.
        Assert.Equal(100, Daihiep(game).Account.Vang);
        game.Do("click GiuongHanNgocPage LuyenThuongClick");
        game.WaitFor("m_luotTuLuyenLabel: Còn [ff1100]10[-]");
        Assert.Equal(95, Daihiep(game).Account.Vang);
    }

    [Fact]
    public void CaringForTheTetPeachGivesTheDaysGiftOnce()
    {
        using var game = new GameSession();
        OpenPage(game, KyNgoButton.EKyNgoBtnType.EKN_THUONG_TET);
        game.Do("click ThuongTetPage ChamSocBtnClick");
        game.WaitFor("== popup DanhSachPhanThuongPopup");
        Assert.Equal(2, Daihiep(game).VatPhamTieuThu.Find(v => v.Name == "VP_NuocTuoiDao").Quantity);
        game.Do("click DanhSachPhanThuongPopup OnCloseClick");
        game.Do("click ThuongTetPage ChamSocBtnClick");
        game.WaitFor("Hôm nay chưởng môn đã nhận thưởng rồi.");
        // A second care on the same day is refused and gives no more water.
        Assert.Equal(2, Daihiep(game).VatPhamTieuThu.Find(v => v.Name == "VP_NuocTuoiDao").Quantity);
    }

    // The first match's result "team 1 wins", with the stake typed in DatCuocWorldCupPopup.
    static void Stake(GameSession game, string vang)
    {
        OpenPage(game, KyNgoButton.EKyNgoBtnType.EKN_WORLDCUP);
        game.Do("click WorldCupItem OnShowDescClick");
        Engine.Run(1);
        // OnDoi1Thang stakes on team 1, which the stored DatCua of 1 then records.
        game.Do("click WorldCupItemDesc OnDoi1Thang");
        game.WaitFor("== popup DatCuocWorldCupPopup");
        game.Do("type DatCuocWorldCupPopup.datCuoc " + vang);
        game.Do("click DatCuocWorldCupPopup OnOkClick");
    }

    [Fact]
    public void AWorldCupStakeIsKeptAndTakesItsGold()
    {
        using var game = new GameSession();
        Stake(game, "20");
        // Waits up to 10 for the stake to reach the server.
        Engine.RunUntil(() => Daihiep(game).Account.DanhSachDatCuocWorldCup.Count == 1, 10);
        DatCuocWorldCup datCuoc = Daihiep(game).Account.DanhSachDatCuocWorldCup[0];
        Assert.Equal(1, datCuoc.DatCua);
        Assert.Equal(20, datCuoc.DatCuoc);
        Assert.Equal(80, Daihiep(game).Account.Vang);
    }

    [Fact]
    public void AWorldCupStakeAboveTheGoldHeldIsRefused()
    {
        using var game = new GameSession();
        lock (game.Server.World)
        {
            Daihiep(game).Account.Vang = 10;
        }
        Stake(game, "20");
        game.WaitFor("== popup NapXuPopup");
        // The refused stake leaves the list empty.
        Assert.Empty(Daihiep(game).Account.DanhSachDatCuocWorldCup);
    }

    [Fact]
    public void AFireworkCountsAndGivesItsPrizeAndTheRankingShowsIt()
    {
        using var game = new GameSession();
        OpenPage(game, KyNgoButton.EKyNgoBtnType.EKN_TRUNG_THU);
        game.Do("click TrungThuPage DotPhaoButtonClick");
        game.WaitFor("popupLabel: Phần thưởng đốt pháo");
        Assert.Contains("m_caNhanPhaoValue: Đã đốt: [ffff00]1[-]", game.Show());
        Assert.Equal(2, Daihiep(game).VatPhamTieuThu.Find(v => v.Name == "VP_VoPhao").Quantity);
        game.Do("click DanhSachPhanThuongPopup OnCloseClick");
        game.Do("click TrungThuPage XepHangButtonClick");
        game.WaitFor("Hoa Sơn Phái");
    }

    [Fact]
    public void TheMerchantsGoodsAreBoughtForGoldAndHeLeavesTheOtherTabsInPlace()
    {
        using var game = new GameSession();
        OpenPage(game, KyNgoButton.EKyNgoBtnType.EKN_THUONG_NHAN);
        game.Do("click ThuongNhanPage MuaNgayBtnClick");
        game.Do("click MessageYNPopup YesBtnClick");
        string screen = game.WaitFor("== popup DanhSachPhanThuongPopup");
        // After the purchase the merchant page is gone from the screen, while other tabs such as
        // MeCungPage stay.
        Assert.DoesNotContain("ThuongNhanPage", screen);
        Assert.Contains("MeCungPage KhamPhaClick", screen);
        Assert.Equal(70, Daihiep(game).Account.Vang);
        Assert.Equal(120, Daihiep(game).VatPhamTieuThu.Find(v => v.Name == "VP_HoangKim").Quantity);
        // Buying clears ThuongNhanThanBi, so the offer is spent.
        Assert.Equal(string.Empty, Daihiep(game).Account.ThuongNhanThanBi);
    }

    [Fact]
    public void BuyingTheMerchantsGoodsWithTooLittleGoldIsRefused()
    {
        using var game = new GameSession();
        lock (game.Server.World)
        {
            Daihiep(game).Account.Vang = 10;
        }
        OpenPage(game, KyNgoButton.EKyNgoBtnType.EKN_THUONG_NHAN);
        game.Do("click ThuongNhanPage MuaNgayBtnClick");
        game.WaitFor("== popup NapXuPopup");
        // A refused purchase leaves the offer in place.
        Assert.NotEqual(string.Empty, Daihiep(game).Account.ThuongNhanThanBi);
    }

    // A lantern's exp raises the sect a level, which brings a master (CaoNhanChiDiemPopup).
    static void LevelUp(GameSession game)
    {
        lock (game.Server.World)
        {
            // One exp below the level maximum, any gain from the lantern crosses the level.
            Daihiep(game).Account.Exp = Daihiep(game).Account.ExpMax - 1;
        }
        game.EnterGame();
        game.WaitFor("== popup LatTheBaiPopup");
        game.Do("click LatTheBaiPopup OnCloseClick");
        game.Do("click HomeForm OnChemDenLongClick");
        game.WaitFor("== popup CaoNhanChiDiemPopup");
    }

    [Fact]
    public void AMasterWhoComesAtALevelUpGuidesTheLineUpForSixBottlesOfWine()
    {
        using var game = new GameSession();
        HTTPGetUserInfoResponse.vatphamtieuthu wine = new HTTPGetUserInfoResponse.vatphamtieuthu();
        wine.ID = 1214;
        wine.Name = "VP_BinhRuou";
        wine.Quantity = 6;
        Daihiep(game).VatPhamTieuThu.Add(wine);
        LevelUp(game);
        // The popup states the 2080 exp the line-up will get.
        Assert.Contains("phanThuongLabel: Sau khi được chỉ điểm, đệ tử ra trận sẽ được 2080 điểm kinh nghiệm.", game.Show());
        HTTPGetUserInfoResponse.nhanvat hero = Daihiep(game).NhanVat.Find(n => n.Id == 2);
        (int, long) exp = (hero.Level, hero.Exp);
        game.Do("click CaoNhanChiDiemPopup OnGoToKyNgo");
        game.WaitFor("== form KyNgoForm ==");
        Engine.Run(1);
        // Finishing with wine uses all six bottles and counts one guidance.
        game.Do("click CaoNhanAllPage OnFinishRuouClick");
        Engine.RunUntil(() => Daihiep(game).Account.CaoNhanAllCount == 1, 10);
        Assert.True((hero.Level, hero.Exp).CompareTo(exp) > 0);
        Assert.Equal(0, wine.Quantity);
    }

    [Fact]
    public void FinishingAMastersGuidanceBeforeItsTimeIsRefused()
    {
        using var game = new GameSession();
        LevelUp(game);
        game.Do("click CaoNhanChiDiemPopup OnGoToKyNgo");
        game.WaitFor("== form KyNgoForm ==");
        Engine.Run(1);
        game.Do("click CaoNhanAllPage OnFinishNormalClick");
        game.WaitFor("Cao nhân chưa chỉ điểm xong.");
        // The early finish is refused and the count stays 0.
        Assert.Equal(0, Daihiep(game).Account.CaoNhanAllCount);
    }

    [Fact]
    public void ASingleGuidanceGivesItsExpToTheHeroChosen()
    {
        using var game = new GameSession();
        LevelUp(game);
        game.Do("click CaoNhanChiDiemPopup OnCloseClick");
        game.Do("click MenuGroup OnKyNgoBtnClick");
        game.WaitFor("== form KyNgoForm ==");
        Engine.Run(1);
        game.Do("click KyNgoButton#" + GameSession.Nth<KyNgoButton>(b => b.Type == KyNgoButton.EKyNgoBtnType.EKN_CAO_NHAN_SINGLE) + " OnClick");
        Engine.Run(1);
        game.Do("click CaoNhanSinglePage ToanChiButtonClick");
        KyNgoTests.ChooseHero(game, 1);
        game.WaitFor("== popup CaoNhanChiDiemSinglePopup");
        // Account.CaoNhan holds a JSON list; the entry of type Single is picked out, and its L and
        // C fields are checked.
        HTTPCaoNhanData single = LitJson.JsonMapper.ToObject<System.Collections.Generic.List<HTTPCaoNhanData>>(Daihiep(game).Account.CaoNhan).Find(c => c.T == HTTPCaoNhanData.CaoNhanType.Single);
        Assert.Equal(31, single.L);
        Assert.Equal(0, single.C);
    }

    [Fact]
    public void ThePalaceAgentsAdventuresCountAndTheTopTenShowsThem()
    {
        using var game = new GameSession();
        OpenPage(game, KyNgoButton.EKyNgoBtnType.EKN_DAI_LY_HOANG_CUNG);
        game.Do("click DaiLyHoangCungPage OnPhieuLuu5Click");
        game.WaitFor("m_soLanLabel: 5");
        // Five adventures at 10 gold each take 100 down to 50.
        Assert.Equal(50, Daihiep(game).Account.Vang);
        game.Do("click DaiLyHoangCungPage OnTopClick");
        game.WaitFor("top1TamBaoCount: 5");
        Assert.Contains("top1Name: Hoa Sơn Phái", game.Show());
    }
}
