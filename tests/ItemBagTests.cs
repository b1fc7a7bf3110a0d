/*
 * Opens the bag or the shop through a scripted GameSession, clicks a row, and compares the screen
 * and the server's account before and after the click. The Row helpers turn an item's displayed
 * name into the numbered VatPhamTieuThuItem target that click commands use, scrolling the bag when
 * the row is off screen. After runs engine frames until the loading popup for the request has
 * gone, and optionally until an extra condition holds, and only then renders the screen. Shows
 * adds a text check on top of that. Counts and silver are read from the server's account, so they
 * reflect what the server stored.
 */
using System;
using UnityEngine;
using Xunit;

// The item bag, item use and the shop (jobs L1–L7, M1–M3).
public class ItemBagTests
{
    static GameServer.Account Daihiep(GameSession game)
    {
        return game.Server.World.FindAccount("daihiep");
    }

    static int Count(GameSession game, string code)
    {
        // Looks the item up by its code in the server's list. When there is no entry the count is
        // 0, so an item the list does not hold still compares as a number.
        HTTPGetUserInfoResponse.vatphamtieuthu item = Daihiep(game).Data.VatPhamTieuThu.Find(v => v.Name == code);
        return item == null ? 0 : item.Quantity;
    }

    // Silver plus the items other than the wheels' chests: what a wheel's prize adds to.
    static long Holdings(GameSession game)
    {
        // Starts from silver and adds every item quantity except names beginning with VP_Ruong, so
        // the chest spent on a spin does not offset the prize. For example, 50000 silver with 3 Gà
        // Quay gives 50003; a prize of 10000 silver or of any non-chest item makes the total
        // larger, whichever form the prize takes.
        long total = Daihiep(game).Data.Account.Bac;
        foreach (HTTPGetUserInfoResponse.vatphamtieuthu item in Daihiep(game).Data.VatPhamTieuThu)
        {
            if (!item.Name.StartsWith("VP_Ruong")) total += item.Quantity;
        }
        return total;
    }

    // The row of the bag or the shop that shows this item, as `show` numbers them.
    static string Row(string name)
    {
        // Rows are taken in hierarchy order under the GameManager object. The index plus one is
        // the 1-based number that click commands use, and a missing row fails the test at once.
        VatPhamTieuThuItem[] rows = GameManager.Instance.gameObject.GetComponentsInChildren<VatPhamTieuThuItem>();
        int i = Array.FindIndex(rows, r => r.vatPhamName.text == name);
        Assert.True(i >= 0, "no row " + name);
        return "VatPhamTieuThuItem#" + (i + 1);
    }

    // The bag shows only some rows at once: scrolls it down until the row is shown.
    static string Row(GameSession game, string name)
    {
        // Makes up to 40 drags of 200, with 0.2 seconds of engine time after each, and stops as
        // soon as the rendered screen shows the name.
        for (int tries = 0; tries < 40 && !game.Show().Contains("vatPhamName: " + name); tries++)
        {
            game.Do("drag VatPhamTieuThuForm.itemRoot 200");
            Engine.Run(0.2f);
        }
        return Row(name);
    }

    // Runs frames until the request in flight is answered (and done holds), then shows the screen
    // once: showing a screen full of rows on every frame would be slow.
    static string After(GameSession game, Func<bool> done = null)
    {
        // Running one frame first gives the click's request a chance to start, so a loading popup
        // that has not appeared yet is not taken as an answer. The limit passed is 20; on timeout
        // the failure message is the current screen.
        Engine.Frame();
        Assert.True(Engine.RunUntil(() => NetworkLoadingPopup.instance == null && (done == null || done()), 20), game.Show());
        return game.Show();
    }

    static string Shows(GameSession game, string text)
    {
        string screen = After(game);
        Assert.Contains(text, screen);
        return screen;
    }

    /// <summary>
    /// The caller owns and disposes the returned session. It is returned only once the bag lists
    /// Bảo Rương, so the bag's rows exist for Row to find.
    /// </summary>
    static GameSession OpenBag()
    {
        var game = new GameSession();
        game.EnterGame();
        game.Do("click HomeForm OnVatPhamClick");
        Shows(game, "vatPhamName: Bảo Rương");
        return game;
    }

    static GameSession OpenShop(string tab)
    {
        var game = new GameSession();
        game.EnterGame();
        game.Do("wait 0.5");
        game.Do("click MenuGroup OnCuaHangClick");
        // The caller names the tab handler, and it is given true as its argument.
        game.Do("click CuaHangForm " + tab + " true");
        return game;
    }

    [Fact]
    public void UsingAnItemGivesItsRewardsAndTheCountFalls()
    {
        using var game = OpenBag();
        // Bảo Rương goes from 2 to 1, and its 5000 silver takes the balance from 50000 to 55000.
        game.Do("click " + Row(game, "Bảo Rương") + " OnSuDungClick");
        string screen = Shows(game, "popupLabel: Sử dụng thành công");
        Assert.Contains("m_nameLabel: 5000 Bạc", screen);
        Assert.Contains("vatPhamSoLuong: Số lượng : 1", screen);
        Assert.Equal(1, Count(game, "VP_BaoRuong"));
        Assert.Equal(55000, Daihiep(game).Data.Account.Bac);

        game.Do("click DanhSachPhanThuongPopup OnCloseClick");
        game.Do("click " + Row(game, "Thần Long Lệnh") + " OnSuDungClick");
        // Using Thần Long Lệnh from the bag switches to the shop form.
        Assert.Equal(FormName.CuaHangForm, game.Form);
    }

    [Fact]
    public void ChestsOpenWithTheirKeyAndCustomChestsOpen()
    {
        using var game = OpenBag();
        // Hộp Gỗ needs its key: opening one spends a chest and a key, leaving 1 chest and no keys.
        game.Do("click " + Row(game, "Hộp Gỗ") + " OnSuDungClick");
        string screen = Shows(game, "m_nameLabel: 3000 Bạc");
        Assert.Equal(1, Count(game, "VP_HopGo"));
        Assert.Equal(0, Count(game, "VP_HopGo_Key"));

        game.Do("click DanhSachPhanThuongPopup OnCloseClick");
        game.Do("click " + Row(game, "Hắc Mộc Rương") + " OnSuDungClick");
        // Hắc Mộc Rương opens without a key. Silver traces as 50000 + 3000 + 8000 = 61000.
        Shows(game, "m_nameLabel: 8000 Bạc");
        Assert.Equal(0, Count(game, "VP_HacMocRuong"));
        Assert.Equal(61000, Daihiep(game).Data.Account.Bac);
    }

    [Fact]
    public void AChestWithoutItsKeyStaysShut()
    {
        using var game = OpenBag();
        lock (game.Server.World)
        {
            // The key is set to 0 on the server under the World lock, and then the bag is opened
            // again before the click.
            Daihiep(game).Data.VatPhamTieuThu.Find(v => v.Name == "VP_HopGo_Key").Quantity = 0;
        }
        game.Do("click HomeForm OnVatPhamClick");
        game.Do("click " + Row(game, "Hộp Gỗ") + " OnSuDungClick");
        Shows(game, "Không đủ chìa khóa");
        // The refusal leaves both chests in place.
        Assert.Equal(2, Count(game, "VP_HopGo"));
    }

    [Fact]
    public void TheLuckyWheelStopsOnThePrizeTheServerDrew()
    {
        using var game = OpenBag();
        game.Do("click " + Row(game, "Rương May Mắn") + " OnSuDungClick");
        string screen = Shows(game, "m_SoLuongHopBauLabel: 2");
        Assert.Contains("m_nameLabel: 10000 Bạc", screen);
        long before = Holdings(game);
        // The spin takes one chest, so the label and the server count drop from 2 to 1.
        game.Do("click VongQuayPopup QuayButtonClick");
        // The request finishing is not enough here; the wait also holds until the reward list
        // popup exists.
        screen = After(game, () => DanhSachPhanThuongPopup.instance != null);
        Assert.Contains("m_SoLuongHopBauLabel: 1", screen);
        Assert.Equal(1, Count(game, "VP_RuongMayMan"));
        Assert.Contains("popupLabel: Vòng quay bảo rương", screen);
        // Holdings rises whether the prize was silver or an item, because the spent chest is left
        // out of the sum.
        Assert.True(Holdings(game) > before);
    }

    [Fact]
    public void TheTreasureWheelStopsOnThePrizeTheServerDrew()
    {
        using var game = OpenBag();
        game.Do("click " + Row(game, "Rương Hải Tặc") + " OnSuDungClick");
        string screen = Shows(game, "m_numHopBauLabel: 2");
        Assert.Contains("m_nameLabel: 20000 Bạc", screen);
        long before = Holdings(game);
        // Same flow as the lucky wheel, through the treasure wheel's own popup and spin button.
        game.Do("click VongQuayBaoRuongPopup QuayBtClick");
        screen = After(game, () => DanhSachPhanThuongPopup.instance != null);
        Assert.Contains("popupLabel: Vòng quay bảo rương", screen);
        Assert.True(Holdings(game) > before);
        Assert.Contains("m_numHopBauLabel: 1", screen);
        Assert.Equal(1, Count(game, "VP_RuongHaiTac"));
    }

    [Fact]
    public void ARefillItemAddsTurnsToTheHeader()
    {
        using var game = OpenBag();
        game.Do("click " + Row(game, "Gà Quay") + " OnSuDungClick");
        Shows(game, "Sử dụng thành công");
        // Gà Quay drops from 3 to 2, and the server's LuotNV becomes 38.
        Assert.Equal(2, Count(game, "VP_GaQuay"));
        Assert.Equal(38, Daihiep(game).Data.GiaTriThoiGian.LuotNV);
        game.Do("click MessagePopup OnCloseClick");
        game.Do("click MenuGroup OnHomeBtnClick");
        // Back on the main screen, the header shows the turns above their usual 30, as 38/30.
        Assert.Contains("luotGiangHo: 38/30", game.Show());
    }

    [Fact]
    public void WithNoArenaTurnsLeftTheTokenIsOffered()
    {
        using var game = new GameSession();
        Daihiep(game).Data.LuanKiem.LuotLk = 0;
        game.EnterGame();
        game.Do("click MenuGroup OnLuanKiemClick");
        game.Do("click UICheckbox OnClick");
        game.WaitFor("LuotKhieuChienLabel: 0");
        game.Do("click AnhHungLuanKiemInfo OnDauKiemBtnClick");
        game.WaitFor("== popup SuDungVatPhamPopup");
        // Accepting the offered token spends the only Luận Kiếm Lệnh and restores 3 arena turns.
        game.Do("click SuDungVatPhamPopup OnYesClick");
        game.WaitFor("Sử dụng thành công");
        Assert.Equal(3, Daihiep(game).Data.LuanKiem.LuotLk);
        Assert.Equal(0, Count(game, "VP_LuanKiemLenh"));
    }

    /// <summary>
    /// Returns right after OK is clicked. Each caller waits for its own outcome and disposes the
    /// session.
    /// </summary>
    static GameSession Rename(string name)
    {
        GameSession game = OpenBag();
        game.Do("click " + Row(game, "Lệnh Bài Đổi Tên") + " OnSuDungClick");
        game.Do("type DatTenMonPhaiPopup.inputText " + name);
        game.Do("click DatTenMonPhaiPopup OnOkClick");
        return game;
    }

    [Fact]
    public void ARenameCardRenamesTheSect()
    {
        using var game = Rename("Thiên Sơn Phái");
        Engine.RunUntil(() => Daihiep(game).Data.Account.DisplayName == "Thiên Sơn Phái", 10);
        // A successful rename spends the card.
        Assert.Equal(0, Count(game, "VP_DoiTenMonPhai"));
        game.Do("click MenuGroup OnHomeBtnClick");
        Shows(game, "monPhaiName: Thiên Sơn Phái");
    }

    [Fact]
    public void AnEmptyNameIsRefused()
    {
        using var game = Rename("");
        // The empty name fails the 4 to 20 character rule, and the server keeps the old name.
        Shows(game, "Tên môn phái phải từ 4->20 ký tự");
        Assert.Equal("Hoa Sơn Phái", Daihiep(game).Data.Account.DisplayName);
    }

    [Fact]
    public void AFilteredNameIsRefused()
    {
        using var game = Rename("Phái Admin");
        Shows(game, "Tên môn phái có từ không được phép dùng.");
        // A refused name does not spend the card, so the count stays at 1.
        Assert.Equal(1, Count(game, "VP_DoiTenMonPhai"));
    }

    [Fact]
    public void AnotherAccountsNameIsRefused()
    {
        using var game = OpenBag();
        lock (game.Server.World)
        {
            // A second account with Aid 99 takes the wanted name, so the server finds that name
            // already in use.
            game.Server.World.Accounts.Add(new GameServer.Account { User = "tieutu", Aid = 99, Data = new HTTPGetUserInfoResponse() });
            game.Server.World.FindAccount("tieutu").Data.Account.DisplayName = "Nga Mi Phái";
        }
        game.Do("click " + Row(game, "Lệnh Bài Đổi Tên") + " OnSuDungClick");
        game.Do("type DatTenMonPhaiPopup.inputText Nga Mi Phái");
        game.Do("click DatTenMonPhaiPopup OnOkClick");
        Shows(game, "Tên môn phái đã có người sử dụng.");
        Assert.Equal("Hoa Sơn Phái", Daihiep(game).Data.Account.DisplayName);
    }

    [Fact]
    public void WineInvitesAFriendForItsReward()
    {
        using var game = new GameSession();
        lock (game.Server.World)
        {
            // The friend has Aid 99 and is at level 7. The BanBe entry points at that Aid with a
            // confirmed status, and the friend then shows in the wine list.
            GameServer.Account friend = new GameServer.Account { User = "banhuu", Aid = 99, Data = new HTTPGetUserInfoResponse() };
            friend.Data.Account.DisplayName = "Nga Mi Phái";
            friend.Data.Account.Level = 7;
            game.Server.World.Accounts.Add(friend);
            Daihiep(game).Data.BanBe.Add(new HTTPGetUserInfoResponse.banbe { FriendId = 99, Status = HTTPGetUserInfoResponse.banbe.FriendStatus.BangHuu, Confirmed = HTTPGetUserInfoResponse.banbe.ConfirmState.DaXacNhan });
        }
        game.EnterGame();
        game.Do("click HomeForm OnVatPhamClick");
        Engine.Run(1);
        int before = Count(game, "VP_RuouTrangNguyenHong");
        game.Do("click " + Row(game, "Rượu Trạng Nguyên Hồng") + " OnSuDungClick");
        string screen = Shows(game, "m_nameLabel: Nga Mi Phái");
        Assert.Contains("m_luotMoiRuou: Số lượt mời rượu còn lại: 8", screen);
        // Nth gives the number of the friend's row, which is used in the click target the same way
        // as Row's number.
        game.Do("click MoiRuouItem#" + GameSession.Nth<MoiRuouItem>(r => r.m_nameLabel.text == "Nga Mi Phái") + " DoiAmClick");
        screen = Shows(game, "m_nameLabel: 2000 Bạc");
        // One invitation takes the remaining turns from 8 to 7 and one wine from the bag, and it
        // adds 1 to the friend's NhanRuouCount on the server.
        Assert.Contains("m_luotMoiRuou: Số lượt mời rượu còn lại: 7", screen);
        Assert.Equal(before - 1, Count(game, "VP_RuouTrangNguyenHong"));
        Assert.Equal(1, game.Server.World.FindAccount("banhuu").Data.MoiRuou.NhanRuouCount);
    }

    [Fact]
    public void ThanLongLenhBecomesTheGoods()
    {
        using var game = OpenShop("OnShowLongDaoTab");
        Assert.Contains("thanLongLenhCountLabel: Đang có : [ffffff]3[-]", game.Show());
        int before = Count(game, "VP_TruyenCong1");
        // The exchange needs a yes on the confirm popup. Afterwards the shop stays open and Truyền
        // Công 1 grows by the pack's 5.
        game.Do("click " + Row("Truyền Công Đan x5") + " OnDoiLenhBaiClick");
        game.Do("click MessageYNPopup YesBtnClick");
        string screen = Shows(game, "popupLabel: Đổi vật phẩm thành công");
        Assert.Equal(FormName.CuaHangForm, game.Form);
        Assert.Equal(1, Count(game, "VP_CuuThienHuyenNgoc"));
        Assert.Equal(before + 5, Count(game, "VP_TruyenCong1"));
    }

    [Fact]
    public void BuyingItemsTakesGold()
    {
        using var game = OpenShop("OnShowVatPhamTab");
        // The quantity starts at 1; one plus makes 2. At 10 gold each that costs 20, taking gold
        // from 100 to 80 and Gà Quay from 3 to 5.
        game.Do("click " + Row("Gà Quay") + " OnMuaClick");
        game.Do("click MuaVatPhamPopup OnPlusClick");
        string screen = game.Show();
        Assert.Contains("countLabel: 2", screen);
        Assert.Contains("costLabel: 20", screen);
        game.Do("click MuaVatPhamPopup OnMuaClick");
        Shows(game, "vang: 80");
        Assert.Equal(5, Count(game, "VP_GaQuay"));
        Assert.Equal(80, Daihiep(game).Data.Account.Vang);
    }

    [Fact]
    public void TooLittleGoldForAnItemLeadsToTheTopUp()
    {
        using var game = OpenShop("OnShowVatPhamTab");
        // The rename card costs more than the 100 gold held, so the top-up popup opens instead of
        // the buy popup.
        game.Do("click " + Row("Lệnh Bài Đổi Tên") + " OnMuaClick");
        string screen = game.Show();
        Assert.Contains("== popup NapXuPopup", screen);
        Assert.DoesNotContain("MuaVatPhamPopup", screen);
    }

    [Fact]
    public void BuyingAGiftPackGivesItsContents()
    {
        using var game = OpenShop("OnShowGoiVatPhamTab");
        game.Do("click " + Row("Lễ Bao Tân Thủ") + " OnMuaClick");
        // The pack costs 50 of the 100 gold. Its contents include 5 Gà Quay, which takes the count
        // from 3 to 8.
        Assert.Contains("costLabel: 50", game.Show());
        game.Do("click MuaVatPhamPopup OnMuaClick");
        string screen = Shows(game, "popupLabel: Mua lễ bao thành công");
        Assert.Contains("m_nameLabel: 10000 Bạc", screen);
        Assert.Equal(50, Daihiep(game).Data.Account.Vang);
        Assert.Equal(8, Count(game, "VP_GaQuay"));
    }

    [Fact]
    public void AVipPackStaysLockedForVip0()
    {
        using var game = OpenShop("OnShowGoiVatPhamTab");
        // At VIP 0 the VIP1 pack brings up a VIP-level notice and the recharge popup, and no gold
        // is spent.
        game.Do("click " + Row("Lễ Bao VIP1") + " OnMuaClick");
        string screen = game.Show();
        Assert.Contains("Cấp độ VIP không đủ", screen);
        Assert.Contains("== popup NapScoinPopup", screen);
        Assert.DoesNotContain("MuaVatPhamPopup", screen);
        Assert.Equal(100, Daihiep(game).Data.Account.Vang);
    }

    [Fact]
    public void TheShopExplainsItsTabsAndThanLongLenh()
    {
        using var game = OpenShop("OnShowVatPhamTab");
        // Each tab shows its own description. The detail button on the Thần Long Lệnh tab opens
        // the token's info, which includes its daily cap.
        Assert.Contains("tabDescLabel: Các loại vật phẩm đặc biệt", game.Show());
        game.Do("click CuaHangForm OnShowGoiVatPhamTab true");
        Assert.Contains("tabDescLabel: Gói quà, chứa nhiều vật phẩm giá trị cao", game.Show());
        game.Do("click CuaHangForm OnShowLongDaoTab true");
        game.Do("click CuaHangForm OnLongDaoChiTiet");
        string screen = game.Show();
        Assert.Contains("Thông tin thần long lệnh", screen);
        Assert.Contains("Số thần long lệnh tối đa có thể thu thập 1 ngày", screen);
    }
}
