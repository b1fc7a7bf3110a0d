/*
 * Drives the hero features through a GameSession and checks each change both on screen and in the
 * account data the server holds. Data reads an account from the server's world, and InWorld
 * changes daihiep's data while holding a lock on the world. Enter waits past login for the daily
 * card popup; OpenShop, OpenShards and OpenHero then go to the screen under test. Row and
 * SelectHero turn a label text or a hero id into the Player's Component#n name that a click
 * command needs.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.RegularExpressions;
using LitJson;
using UnityEngine;
using Xunit;

// Heroes (jobs E1–E9): the hero list, the recruit draw, soul shards, training, breakthrough, bond
// forging, power transfer, the golden upgrade and the pills, driven as a player drives them.
public class HeroesTests
{
    static HTTPGetUserInfoResponse Data(GameSession game, string user = "daihiep")
    {
        return game.Server.World.FindAccount(user).Data;
    }

    static void InWorld(GameSession game, Action<HTTPGetUserInfoResponse> change)
    {
        // The lock is on the world object, the same one taken when polling hero stats, so a change
        // here does not interleave with that read.
        lock (game.Server.World)
        {
            change(Data(game));
        }
    }

    // Into the game, once the main screen has settled (the daily card flip comes last).
    static void Enter(GameSession game, string user = "daihiep")
    {
        game.EnterGame(user, "matkhau123");
        game.WaitFor("== popup LatTheBaiPopup");
    }

    // The Player's "Component#n" for the row whose first label of that name reads the text.
    static string Row(GameSession game, string component, string label, string text)
    {
        // Keeps only the lines that are fields of that label name, indented two spaces as the
        // Player prints them, in screen order.
        List<string> rows = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Where(game.Show().Split('\n'), l => l.StartsWith("  " + label + ": ")));
        // The match's 1-based position is the row number; with rows A, Tiên Đan, B, Tiên Đan is
        // #2. With no match IndexOf gives -1, so n is 0 and the assert fails.
        int n = rows.IndexOf("  " + label + ": " + text) + 1;
        Assert.True(n > 0, text + " is not listed");
        return component + "#" + n;
    }

    // The shop's recruit tab, once it shows the text.
    static void OpenShop(GameSession game, string shows)
    {
        Enter(game);
        game.Do("click MenuGroup OnCuaHangClick");
        game.WaitFor(shows);
    }

    // The hero list's soul-shard tab.
    static void OpenShards(GameSession game)
    {
        Enter(game);
        game.Do("click HomeForm OnNhanVatClick");
        game.Do("click NhanVatForm OnSelectHonNhanVatTab true");
    }

    // From the main screen: the hero list, then the popup of the hero with that code.
    static string OpenHero(GameSession game, string code)
    {
        game.Do("click HomeForm OnNhanVatClick");
        game.Do("click NhanVatAvatar#" + GameSession.Nth<NhanVatAvatar>(a => a.NhanVatCode == code) + " OnBtnClick");
        return game.WaitFor("== popup NhanVatPopup");
    }

    // The Player's "SelectNhanVatItem#n" of the hero with that id.
    static string SelectHero(int id)
    {
        // nhanVatId is not public, so it is read by reflection to match an item to a hero id.
        FieldInfo field = typeof(SelectNhanVatItem).GetField("nhanVatId", BindingFlags.NonPublic | BindingFlags.Instance);
        return "SelectNhanVatItem#" + GameSession.Nth<SelectNhanVatItem>(i => (int)field.GetValue(i) == id);
    }

    [Fact]
    public void TheHeroListOpensAHerosDetailAndListsTheSoulShards()
    {
        using var game = new GameSession();
        Enter(game);
        string screen = OpenHero(game, "NV_NhacBatQuan");
        // The popup must show level 4, the name and the description, and offer the training
        // button.
        Assert.Contains("levelLabel: 4", screen);
        Assert.Contains("nameLabel: Nhạc Bất Quần", screen);
        Assert.Contains("descLabel: Chưởng môn nghiêm nghị, nội công thâm hậu.", screen);
        Assert.Contains("NhanVatPopup OnBoiDuongClick", screen);

        game.Do("click NhanVatPopup OnCloseClick");
        game.Do("click NhanVatForm OnSelectHonNhanVatTab true");
        screen = game.Show();
        // The shard tab lists this hero's shards with a count of 50.
        Assert.Contains("nameLabel: Lệnh Hồ Xung tàn hồn", screen);
        Assert.Contains("countLabel: 50", screen);
    }

    [Fact]
    public void RecruitingIsFreeOnceThenCostsTheGoldTheShopShows()
    {
        using var game = new GameSession();
        // A fresh account shows the free draw with 0 of 5 used; that draw costs nothing, leaving
        // gold at 100 and one free use counted.
        OpenShop(game, "layNhanVat1Timer: Miễn phí! Đã lấy 0/5 lần");
        game.Do("click CuaHangForm OnLayNhanVat10");
        game.WaitFor("Chúc mừng chưởng môn");
        Assert.Equal(1, Data(game).GiaTriThoiGian.LayNhanVat1Num);
        Assert.Equal(100, Data(game).Account.Vang);

        game.Do("click NhanVatPopup OnCloseClick");
        // After the free draw the price reads 20; the paid draw takes gold from 100 to 80 and the
        // free count stays at 1.
        string screen = game.WaitFor("Child0: 20");
        Assert.Contains("nữa sẽ được dùng miễn phí", screen);
        game.Do("click CuaHangForm OnLayNhanVat10");
        game.WaitFor("vang: 80");
        game.WaitFor("== popup NhanVatPopup");
        Assert.Equal(1, Data(game).GiaTriThoiGian.LayNhanVat1Num);
    }

    [Fact]
    public void AFreeDrawBeforeItsTimerIsRefused()
    {
        using var game = new GameSession();
        OpenShop(game, "layNhanVat1Timer: Miễn phí!");
        // Setting the free-draw time to now puts the next free draw out of reach, so the press is
        // refused and nothing is counted.
        InWorld(game, d => d.GiaTriThoiGian.LayNhanVat1Time = DateTime.Now);
        game.Do("click CuaHangForm OnLayNhanVat10");
        game.WaitFor("Chưa đến lúc được thu thập đệ tử miễn phí.");
        Assert.Equal(0, Data(game).GiaTriThoiGian.LayNhanVat1Num);
    }

    [Fact]
    public void ADrawWithTooLittleGoldIsRefused()
    {
        using var game = new GameSession();
        int heroes = Data(game).NhanVat.Count;
        // Gold 10 is below the price of 20, and the free timer is set to now, so the draw opens
        // the top-up popup with gold and heroes unchanged.
        InWorld(game, d =>
        {
            d.Account.Vang = 10;
            d.GiaTriThoiGian.LayNhanVat1Time = DateTime.Now;
        });
        OpenShop(game, "Child0: 20");
        game.Do("click CuaHangForm OnLayNhanVat10");
        game.WaitFor("== popup NapXuPopup");
        Assert.Equal(10, Data(game).Account.Vang);
        Assert.Equal(heroes, Data(game).NhanVat.Count);
    }

    [Fact]
    public void ADrawWithNoFreeHeroSlotIsRefused()
    {
        using var game = new GameSession();
        InWorld(game, d =>
        {
            // Fills the roster to 8 heroes with new ids from 10 upwards; at 8 the draw must find
            // no room.
            for (int id = 10; d.NhanVat.Count < 8; id++)
            {
                d.NhanVat.Add(new HTTPGetUserInfoResponse.nhanvat { Id = id, Name = "NV_SoLuuHuong", Level = 1 });
            }
        });
        OpenShop(game, "layNhanVat1Timer: Miễn phí!");
        game.Do("click CuaHangForm OnLayNhanVat10");
        game.WaitFor("không còn chỗ cho đệ tử mới");
        Assert.Equal(0, Data(game).GiaTriThoiGian.LayNhanVat1Num);
    }

    [Fact]
    public void EnoughSoulShardsCombineIntoTheHero()
    {
        using var game = new GameSession();
        OpenShards(game);
        // With no #n the first shard row is pressed; combining adds the hero and leaves 5 shards.
        game.Do("click NhanVatAvatar OnBtnClick");
        game.WaitFor("descLabel: Chúc mừng chưởng môn thu nhận đệ tử Phong Thanh Dương");
        Assert.Contains(Data(game).NhanVat, n => n.Name == "NV_PhongThanhDuong");
        Assert.Equal(5, Data(game).HonNhanVat.Find(h => h.Name == "NV_PhongThanhDuong").Quantity);
        game.WaitFor("countLabel: 5");
    }

    [Fact]
    public void TooFewSoulShardsAreRefused()
    {
        using var game = new GameSession();
        int heroes = Data(game).NhanVat.Count;
        OpenShards(game);
        // This hero has 3 of the 5 shards needed; the refusal names both and the roster is
        // unchanged.
        game.Do("click NhanVatAvatar#" + GameSession.Nth<NhanVatAvatar>(a => a.NhanVatCode == "NV_NhamDoanhDoanh") + " OnBtnClick");
        game.WaitFor("Cần 5 tàn hồn để ghép đệ tử, chưởng môn mới có 3.");
        Assert.Equal(heroes, Data(game).NhanVat.Count);
    }

    [Fact]
    public void TrainingRollsNewStatsAndKeepingThemSetsThem()
    {
        using var game = new GameSession();
        Enter(game);
        OpenHero(game, "NV_LenhHoXung");
        game.Do("click NhanVatPopup OnBoiDuongClick");
        // Training shows 20 pills before and 15 after one roll, so a roll costs 5.
        game.WaitFor("startBoiDuongDan: 20");
        game.Do("click BoiDuongForm OnSelectBoiDuong true");
        game.Do("click BoiDuongForm OnBoiDuongClick");
        string screen = game.WaitFor("endBoiDuongDan: 15");
        Assert.Contains("endChange", screen);
        HTTPGetUserInfoResponse.nhanvat hero = Data(game).NhanVat.Find(n => n.Id == 1);
        // A roll is only shown: the server's bonuses stay 0 until it is accepted.
        Assert.Equal(0, hero.Mau + hero.Cong + hero.Thu + hero.Noicong);

        game.Do("click BoiDuongForm OnTiepNhanClick");
        // Polled under the world's lock, the same one InWorld takes, until the accepted bonuses
        // appear.
        Assert.True(Engine.RunUntil(() => { lock (game.Server.World) { return hero.Mau + hero.Cong + hero.Thu + hero.Noicong > 0; } }, 10));
        // The form's attack must read the base 154 plus the kept attack bonus.
        game.WaitFor("startCong: " + (154 + hero.Cong));
    }

    [Fact]
    public void ABreakthroughRaisesTheTierForTheShards()
    {
        using var game = new GameSession();
        Enter(game);
        OpenHero(game, "NV_LenhHoXung");
        game.Do("click NhanVatPopup OnDotPhaClick");
        // The breakthrough needs 20 of the 50 shards held; afterwards 30 remain and the tier is 1.
        string screen = game.WaitFor("tanHonNeedLabel: 20");
        Assert.Contains("tanHonHaveLabel: 50", screen);
        game.Do("click DotPhaForm OnDotPhaClick");
        screen = game.WaitFor("tangLabel: 1");
        Assert.Contains("tanHonHaveLabel: 30", screen);
        Assert.Equal(1, Data(game).NhanVat.Find(n => n.Id == 1).ThemHonTiemLucLevel);
    }

    [Fact]
    public void ABreakthroughWithTooFewShardsIsRefused()
    {
        using var game = new GameSession();
        Enter(game);
        // Hero 2 lacks the 20 shards, so the refusal names 20 and its tier stays 0.
        OpenHero(game, "NV_NhacBatQuan");
        game.Do("click NhanVatPopup OnDotPhaClick");
        game.Do("click DotPhaForm OnDotPhaClick");
        game.WaitFor("Không đủ tàn hồn để đột phá, cần 20.");
        Assert.Equal(0, Data(game).NhanVat.Find(n => n.Id == 2).ThemHonTiemLucLevel);
    }

    [Fact]
    public void BondForgingStartsEndsAndChangesTheBond()
    {
        using var game = new GameSession();
        // caothu is used here because forging needs sect level 32, which the next test's account
        // lacks.
        Enter(game, "caothu");
        OpenHero(game, "NV_LenhHoXung");
        game.Do("click NhanVatPopup OnEpDuyenClick");
        // The bond row shows +5% attack alongside Nhạc Bất Quần; pressing it makes that the
        // starting bond.
        game.WaitFor("Sư đồ Hoa Sơn:[-] Ra trận cùng [00ff00]Nhạc Bất Quần[-] được [00ff00]+5% công");
        game.Do("click EpDuyenItem EpDuyenBtClick");
        game.WaitFor("m_startDuyenEpChiSo: + 5% công");
        game.Do("click EpDuyenForm EpDuyenBtClick");
        game.WaitFor("m_endDuyenEpChiSo");
        // Accepting stores the bond as JSON in EpDuyen, counts one forge and leaves 2 forge items;
        // the fee label then reads 10.
        game.Do("click EpDuyenForm ChapNhanEpDuyenBtClick");
        game.WaitFor("m_traPhiLabel: 10");
        HTTPGetUserInfoResponse.nhanvat hero = Data(game, "caothu").NhanVat.Find(n => n.Id == 1);
        Assert.Equal("Sư đồ Hoa Sơn", JsonMapper.ToObject<List<NhanVatCfg.NhanVatDuyenPhanCfg>>(hero.EpDuyen)[0].TenHienThi);
        Assert.Equal(1, hero.EpDuyenCount);
        Assert.Equal(2, Data(game, "caothu").VatPhamTieuThu.Find(v => v.Name == "VP_EpDuyen").Quantity);

        // Changing the bond after a yes empties the stored bond, and the gold label reads 90.
        game.Do("click EpDuyenForm DoiDuyenEpBtClick");
        game.Do("click MessageYNPopup YesBtnClick");
        game.WaitFor("vang: 90");
        Assert.Equal(string.Empty, hero.EpDuyen);
    }

    [Fact]
    public void BondForgingWaitsForLevel32()
    {
        using var game = new GameSession();
        Enter(game);
        OpenHero(game, "NV_LenhHoXung");
        game.Do("click NhanVatPopup OnEpDuyenClick");
        game.WaitFor("Môn phái cấp 32 trở lên mới có thể sử dụng tính năng ép duyên");
        // The refusal leaves NhanVatForm active.
        Assert.Equal(FormName.NhanVatForm, game.Form);
    }

    [Fact]
    public void PowerTransferGivesTheGiversExpAndSpendsTheGiverAndTheElixir()
    {
        using var game = new GameSession();
        Enter(game);
        OpenHero(game, "NV_LenhHoXung");
        game.Do("click NhanVatPopup OnTruyenCongClick");
        game.Do("click TruyenCongLucForm OnSelectHiSinh");
        game.WaitFor("== form SelectIntoDoiHinhForm ==");
        // Hero 1401 is given up for 240 exp, bringing hero 1 to 280 of 300, so hero 1 held 40
        // before.
        game.Do("click " + SelectHero(1401) + " OnSelectNhanVat true");
        game.Do("click SelectIntoDoiHinhForm OnOkClick");
        game.WaitFor("startExpThuDuoc: 240");
        game.Do("click TruyenCongLucForm OnOkClick");
        game.Do("click MessageYNPopup YesBtnClick");
        game.WaitFor("endNewExpLabel: 280/300");
        HTTPGetUserInfoResponse data = Data(game);
        // The server no longer has the given hero, and the bag counts after the transfer are
        // checked there.
        Assert.DoesNotContain(data.NhanVat, n => n.Id == 1401);
        Assert.Equal(280, data.NhanVat.Find(n => n.Id == 1).Exp);
        Assert.Equal(1, data.VatPhamTieuThu.Find(v => v.Name == "VP_TruyenCong1").Quantity);
        Assert.Equal(25, data.VatPhamTieuThu.Find(v => v.Name == "VP_BoiDuongDan").Quantity);
    }

    [Fact]
    public void TheGoldenUpgradeTakesItsMaterials()
    {
        using var game = new GameSession();
        Enter(game);
        OpenHero(game, "NV_LenhHoXung");
        game.Do("click NhanVatPopup OnHoangKimClick");
        // The materials list shows the martial art needed; upgrading removes it and the weapon
        // from the account.
        game.WaitFor("m_nameLabel: Thái Cực Quyền x1");
        game.Do("click HoangKimNhanVatForm OnHoangKimBtnClick");
        game.WaitFor("Nâng cấp hoàng kim đệ tử thành công");
        HTTPGetUserInfoResponse data = Data(game);
        Assert.Equal(1, data.NhanVat.Find(n => n.Id == 1).CapHoangKimNhanVat);
        Assert.DoesNotContain(data.TrangBi, t => t.Name == "VK_ThanhCuongKiem");
        Assert.DoesNotContain(data.VoCong, v => v.Name == "VC_ThaiCucQuyen");
    }

    [Fact]
    public void TheGoldenUpgradeWithoutItsMaterialsIsRefused()
    {
        using var game = new GameSession();
        Enter(game);
        OpenHero(game, "NV_LenhHoXung");
        game.Do("click NhanVatPopup OnHoangKimClick");
        game.WaitFor("m_nameLabel: Thái Cực Quyền x1");
        // The martial art is removed on the server after the form has shown it, so the client
        // still offers the upgrade and the refusal comes from the server; the weapon stays.
        InWorld(game, d => d.VoCong.RemoveAll(v => v.Name == "VC_ThaiCucQuyen"));
        game.Do("click HoangKimNhanVatForm OnHoangKimBtnClick");
        game.WaitFor("Chưởng môn chưa có đủ vật phẩm để Hoàng kim đệ tử");
        Assert.Equal(0, Data(game).NhanVat.Find(n => n.Id == 1).CapHoangKimNhanVat);
        Assert.Contains(Data(game).TrangBi, t => t.Name == "VK_ThanhCuongKiem");
    }

    [Fact]
    public void PillsRaiseAHerosLevelAndBlood()
    {
        using var game = new GameSession();
        Enter(game);
        game.Do("click HomeForm OnVatPhamClick");
        game.WaitFor("vatPhamName: Tiên Đan");
        // Row picks the item row by its name label.
        game.Do("click " + Row(game, "VatPhamTieuThuItem", "vatPhamName", "Tiên Đan") + " OnSuDungClick");
        game.WaitFor("== form SelectIntoDoiHinhForm ==");
        game.Do("click " + SelectHero(1) + " OnSelectNhanVat true");
        game.Do("click SelectIntoDoiHinhForm OnOkClick");
        // One pill takes hero 1 to level 6 and uses the last one, leaving 0.
        game.WaitFor("Đệ tử Lệnh Hồ Xung lên cấp 6");
        Assert.Equal(6, Data(game).NhanVat.Find(n => n.Id == 1).Level);
        Assert.Equal(0, Data(game).VatPhamTieuThu.Find(v => v.Name == "VP_TienDan").Quantity);

        game.Do("click MessagePopup OnCloseClick");
        int pills = Data(game).VatPhamTieuThu.Find(v => v.Name == "VP_BoHuyetDan").Quantity;
        game.Do("click " + Row(game, "VatPhamTieuThuItem", "vatPhamName", "Bổ Huyết Đan") + " OnSuDungClick");
        game.Do("click " + SelectHero(2) + " OnSelectNhanVat true");
        game.Do("click SelectIntoDoiHinhForm OnOkClick");
        // The blood shown before the pill is read, so the value after can be checked as 5 more.
        int blood = int.Parse(Regex.Match(game.WaitFor("== popup UseBoHuyetDanPopup"), @"m_startMau: (\d+)").Groups[1].Value);
        game.Do("click UseBoHuyetDanPopup BoHuyetBtClick");
        Assert.Contains("m_startMau: " + (blood + 5), game.WaitFor("m_mauBonus: +5"));
        // The pill's 5 is stored as DanDuocTiemLuc on the server and one pill is spent.
        Assert.Equal(5, Data(game).NhanVat.Find(n => n.Id == 2).DanDuocTiemLuc);
        Assert.Equal(pills - 1, Data(game).VatPhamTieuThu.Find(v => v.Name == "VP_BoHuyetDan").Quantity);
    }

    [Fact]
    public void APillWithNoneLeftIsRefused()
    {
        using var game = new GameSession();
        Enter(game);
        game.Do("click HomeForm OnVatPhamClick");
        game.WaitFor("vatPhamName: Bổ Huyết Đan");
        game.Do("click " + Row(game, "VatPhamTieuThuItem", "vatPhamName", "Bổ Huyết Đan") + " OnSuDungClick");
        game.Do("click " + SelectHero(2) + " OnSelectNhanVat true");
        game.Do("click SelectIntoDoiHinhForm OnOkClick");
        game.WaitFor("== popup UseBoHuyetDanPopup");
        // The count is zeroed after the popup opened, so the refusal comes from the server's count
        // and the hero's value stays 0.
        InWorld(game, d => d.VatPhamTieuThu.Find(v => v.Name == "VP_BoHuyetDan").Quantity = 0);
        game.Do("click UseBoHuyetDanPopup BoHuyetBtClick");
        game.WaitFor("Không đủ Bổ huyết đan.");
        Assert.Equal(0, Data(game).NhanVat.Find(n => n.Id == 2).DanDuocTiemLuc);
    }
}
