/*
 * Drives the equipment screens from the home screen and checks each result in the server's data
 * for account daihiep: enhancing, refining, fashion re-rolling, fusing, dismantling, selling and
 * golden upgrades, plus the refusals for silver, level cap, player level, worn pieces and too few
 * materials. Piece and Quantity read the server's data while holding the lock on its World object,
 * and Row turns a row's visible label text into the "Component#n" name a click needs. Tests that
 * change the account do so before entering the game.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Equipment (jobs F1–F8): TrangBiForm and the screens it opens, against the server's equipment calls.
public class EquipmentTests
{
    static HTTPGetUserInfoResponse Daihiep(GameSession game)
    {
        return game.Server.World.FindAccount("daihiep").Data;
    }

    static HTTPGetUserInfoResponse.trangbi Piece(GameSession game, int id)
    {
        // Reading under the World lock keeps this read from interleaving with other code that
        // holds the same lock.
        lock (game.Server.World)
        {
            return Daihiep(game).TrangBi.Find(t => t.ID == id);
        }
    }

    static int Quantity(GameSession game, string name)
    {
        lock (game.Server.World)
        {
            HTTPGetUserInfoResponse.vatphamtieuthu vp = Daihiep(game).VatPhamTieuThu.Find(v => v.Name == name);
            // An item the account no longer holds reads as 0 rather than failing.
            return vp == null ? 0 : vp.Quantity;
        }
    }

    // The Player's "Component#n" for the row whose first label of that name reads the text.
    static string Row(GameSession game, string component, string label, string text)
    {
        // The item bag shows only some rows at once: scroll it down until the row is shown.
        for (int tries = 0; component == "VatPhamTieuThuItem" && tries < 40 && !game.Show().Contains("  " + label + ": " + text + "\n"); tries++)
        {
            // Only the bag is scrolled; each drag moves its list by 200 and the engine then runs
            // 0.2 so new rows can show, and after 40 tries the search below runs anyway and fails
            // if the row is still absent.
            game.Do("drag VatPhamTieuThuForm.itemRoot 200");
            Engine.Run(0.2f);
        }
        // Every screen line with that label counts, in screen order, whichever component shows it.
        List<string> rows = game.Show().Split('\n').Where(l => l.StartsWith("  " + label + ": ")).ToList();
        // IndexOf gives -1 when the text is absent, making n 0 and failing the assert; otherwise n
        // is the 1-based row.
        int n = rows.IndexOf("  " + label + ": " + text) + 1;
        Assert.True(n > 0, text + " is not listed");
        // The first row is addressed by the bare name; text found on the third such line gives
        // "SelectTrangBiItem#3".
        return n == 1 ? component : component + "#" + n;
    }

    static void OpenTab(GameSession game, string tab)
    {
        game.EnterGame();
        game.Do("click HomeForm OnTrangBiClick");
        game.Do("click TrangBiForm " + tab + " true");
    }

    [Fact]
    public void TheTabsListTheBagAndAPieceShowsItsStats()
    {
        using var game = new GameSession();
        OpenTab(game, "OnSelectVuKhiTab");
        string screen = game.Show();
        Assert.Contains("nhanVatName: Bích Huyết Kiếm", screen);
        Assert.Contains("warningLabel: Lệnh Hồ Xung đang sử dụng", screen);
        // The weapon tab shows the sword with the hero who wears it, and leaves out Kim Tằm Giáp.
        Assert.DoesNotContain("Kim Tằm Giáp", screen);

        game.Do("click TrangBiForm OnSelectThoiTrangTab true");
        Assert.DoesNotContain("Bích Huyết Kiếm", game.Show());
        // With the sword gone from the fashion tab, the first row is a fashion piece, and its
        // popup shows that piece's description and stat.
        game.Do("click SelectTrangBiItem OnCuongHoaClick");
        screen = game.WaitFor("== popup TrangBiPopup");
        Assert.Contains("descLabel: Áo trắng của hiệp khách giang hồ, thêm hai dòng thuộc tính.", screen);
        Assert.Contains("m_chiSoLabel: 63", screen);
    }

    [Fact]
    public void EnhanceRaisesTheLevelForTheSilverShown()
    {
        using var game = new GameSession();
        OpenTab(game, "OnSelectVuKhiTab");
        game.Do("click SelectTrangBiItem OnCuongHoaClick");
        Assert.Contains("cuongHoaCostLabel: 300", game.WaitFor("== popup TrangBiPopup"));

        game.Do("click TrangBiPopup OnCuongHoa");
        string screen = game.WaitFor("updatedNewLevel: 2");
        Assert.Contains("updatedOldLevel: 1", screen);
        // The 300 cost taken from the starting 50000 leaves 49700.
        Assert.Contains("bac: 49700", screen);
        Assert.Equal(2, Piece(game, 5).Level);
    }

    // The popup warns and its button stays off; pressed all the same, the server refuses.
    static void EnhanceRefused(GameSession game, string warning, string refusal)
    {
        OpenTab(game, "OnSelectVuKhiTab");
        game.Do("click SelectTrangBiItem OnCuongHoaClick");
        Assert.Contains("cuongHoaWarningLabel: " + warning, game.WaitFor("== popup TrangBiPopup"));
        // The click is sent even with the warning shown, so the server's own check is what is
        // tested.
        game.Do("click TrangBiPopup OnCuongHoa");
        game.WaitFor("label: " + refusal);
    }

    [Fact]
    public void EnhanceIsRefusedWithTooLittleSilver()
    {
        using var game = new GameSession();
        Daihiep(game).Account.Bac = 100;
        EnhanceRefused(game, "Không đủ bạc", "Không đủ bạc.");
        // A refusal leaves the level at 1.
        Assert.Equal(1, Piece(game, 5).Level);
    }

    [Fact]
    public void EnhanceIsRefusedAtTheCap()
    {
        using var game = new GameSession();
        // Level 21 is the cap that both the warning and the refusal expect.
        Daihiep(game).TrangBi.Find(t => t.ID == 5).Level = 21;
        EnhanceRefused(game, "MAX Cấp độ", "Trang bị đã đạt cấp tối đa.");
        Assert.Equal(21, Piece(game, 5).Level);
    }

    [Fact]
    public void RefiningUsesTheStonesAndShowsOldAndNewStats()
    {
        using var game = new GameSession();
        OpenTab(game, "OnSelectVuKhiTab");
        game.Do("click SelectTrangBiItem OnTinhLuyenClick");
        Assert.Contains("processLabel: 0/10", game.WaitFor("== form TinhLuyenTrangBiForm"));
        game.Do("click TinhLuyenTrangBiForm OnTinhLuyen2Click");
        // Each click adds 5 to the bar: 0/10, then 5/10, then the full 10/10 rolls over to 0/40
        // for the next level.
        Assert.Contains("processLabel: 5/10", game.Show());
        game.Do("click TinhLuyenTrangBiForm OnTinhLuyen2Click");
        Assert.Contains("processLabel: 0/40", game.Show());

        game.Do("click TinhLuyenTrangBiForm OnSubmitClick");
        string screen = game.WaitFor("== popup TinhLuyenPopup");
        Assert.Contains("trangbiName: Bích Huyết Kiếm", screen);
        // After the submit, the piece's EnhanceLevel is 1 and two stones remain.
        Assert.Equal(1, Piece(game, 5).EnhanceLevel);
        Assert.Equal(2, Quantity(game, "VP_TinhLuyen_VK_1"));
    }

    [Fact]
    public void ReRollingAFashionPieceKeepsTheStatsAccepted()
    {
        using var game = new GameSession();
        OpenTab(game, "OnSelectThoiTrangTab");
        game.Do("click SelectTrangBiItem OnEpPhamClick");
        string screen = game.WaitFor("m_epThuongValue: 5000");
        Assert.Contains("m_chiSoDong1Label: 46", screen);

        game.Do("click EpPhamForm OnEpThuongClick");
        screen = game.WaitFor("bac: 45000");
        // The rolled stat line becomes the line expected after accepting: for example "
        // m_newChiSoDong1Label: 52" loses its two-space indent and becomes "m_chiSoDong1Label:
        // 52".
        string rolled = screen.Split('\n').First(l => l.StartsWith("  m_newChiSoDong1Label: ")).Substring(2).Replace("m_newChiSo", "m_chiSo");
        // Until the roll is accepted the stored value stays 33620226, even though the 5000 silver
        // is already taken (50000 to 45000).
        Assert.Equal(33620226, Piece(game, 8).ChiSoThoiTrang);

        game.Do("click EpPhamForm TiepNhanButtonClick");
        game.WaitFor(rolled);
        // Accepting writes the rolled stats to the server.
        Assert.NotEqual(33620226, Piece(game, 8).ChiSoThoiTrang);
    }

    [Fact]
    public void FusingUsesTheMaterialsAtTheRateShown()
    {
        using var game = new GameSession();
        game.EnterGame();
        game.Do("click HomeForm OnTrangBiClick");
        game.Do("click TrangBiForm OnDungLuyenClick");
        game.Do("click DungLuyenTrangBiForm OnSelectTrangBi");
        game.Do("click " + Row(game, "SelectTrangBiItem", "nhanVatName", "Bích Huyết Kiếm") + " OnDungLuyenClick");
        string screen = game.WaitFor("== form DungLuyenTrangBiForm");
        Assert.Contains("TieuTonLabel: Tiêu tốn : [ffffff]9[-]", screen);
        Assert.Contains("TileThanhcong: Tỉ lệ thành công : [ffffff]100%[-]", screen);

        game.Do("click DungLuyenTrangBiForm OnLuyenClick");
        DungLuyenTrangBiForm form = (DungLuyenTrangBiForm)GameManager.Instance.FormDictionary[FormName.DungLuyenTrangBiForm];
        // Waits until the success label shows, failing after 10 if it never does.
        Assert.True(Engine.RunUntil(() => form.ThanhCongLabel.gameObject.activeSelf, 10));
        Assert.Contains("ThuocTinh1Lvl: 1", game.Show());
        Assert.Equal(1, Piece(game, 5).DungLuyen1Level);
        // 11 stones remain after the 9 shown as the cost.
        Assert.Equal(11, Quantity(game, "VP_DungLuyenHapHuyet"));
    }

    [Fact]
    public void BelowLevelThirtyTheClientRefusesToFuse()
    {
        using var game = new GameSession();
        Daihiep(game).Account.Level = 29;
        game.EnterGame();
        game.Do("click HomeForm OnVatPhamClick");
        game.Do("click " + Row(game, "VatPhamTieuThuItem", "vatPhamName", "Hấp Huyết Thạch") + " OnSuDungClick");
        game.WaitFor("label: Môn phái cấp 30 trở lên mới có thể dung luyện trang bị");
        // The refusal keeps the player on the bag screen.
        Assert.Equal(FormName.VatPhamTieuThuForm, game.Form);
    }

    [Fact]
    public void DismantlingTakesThePiecesAndGivesTheirMaterials()
    {
        using var game = new GameSession();
        game.EnterGame();
        game.Do("click HomeForm OnTrangBiClick");
        game.Do("click TrangBiForm OnPhanRaClick");
        // The piece is picked by its name in the dismantle list, then the submit turns it into
        // materials.
        game.Do("click " + Row(game, "SelectTrangBiItem", "nhanVatName", "Kim Tằm Giáp") + " OnSelectBan true");
        game.Do("click PhanRaTrangBiForm OnPhanRaTrangBi");
        string screen = game.WaitFor("popupLabel: Phân rã trang bị thành công");
        Assert.Contains("m_nameLabel: Cang Khí Thạch", screen);
        Assert.Contains("countLabel: x5", screen);
        Assert.DoesNotContain("nhanVatName: Kim Tằm Giáp", screen);
        // Piece 6 must be gone from the server's equipment list.
        Assert.Null(Piece(game, 6));
        Assert.Equal(3, Quantity(game, "VP_DungLuyenPhanChan"));
    }

    [Fact]
    public void SellingPaysTheSilverShown()
    {
        using var game = new GameSession();
        game.EnterGame();
        game.Do("click HomeForm OnTrangBiClick");
        game.Do("click TrangBiForm OnBanClick");
        game.Do("click " + Row(game, "SelectTrangBiItem", "nhanVatName", "Thanh Cương Kiếm") + " OnSelectBan true");
        Assert.Contains("tongSoBacLabel: 40000", game.Show());

        game.Do("click BanTrangBiForm OnSellTrangBi");
        string screen = game.WaitFor("label: Chưởng môn đã nhận được 40000 bạc");
        // 50000 plus the 40000 from the sale gives 90000.
        Assert.Contains("bac: 90000", screen);
        Assert.Null(Piece(game, 4));
    }

    [Fact]
    public void SellingAWornPieceIsRefused()
    {
        using var game = new GameSession();
        game.EnterGame();
        game.Do("click HomeForm OnTrangBiClick");
        game.Do("click TrangBiForm OnBanClick");
        Assert.DoesNotContain("Thiết Kiếm", game.Show());

        // The list leaves worn pieces out; the server refuses one sent all the same.
        HTTP.Instance.SellTrangBi(HTTP.Instance.WaitForSellTrangBi, new List<int> { 1 });
        // The sale above goes straight to HTTP with ID 1, and the server's refusal must leave that
        // piece still equipped to hero 1.
        game.WaitFor("label: Không thể bỏ trang bị đang được sử dụng.");
        Assert.Equal(1, Piece(game, 1).EquipNhanVatID);
    }

    static void ChooseGolden(GameSession game, string piece)
    {
        game.EnterGame();
        game.Do("click HomeForm OnVatPhamClick");
        // The golden upgrade starts from the gold stone in the bag, not from the equipment screen.
        game.Do("click " + Row(game, "VatPhamTieuThuItem", "vatPhamName", "Hoàng Kim Thạch") + " OnSuDungClick");
        game.Do("click HoangKimTrangBiForm OnChangeClick");
        game.Do("click " + Row(game, "SelectTrangBiItem", "nhanVatName", piece) + " OnSelectTrangBi true");
        game.Do("click EquipTrangBiForm OnOkClick");
        // Back on the golden form after the piece is chosen, the cost of 85 stones is shown before
        // confirming.
        Assert.Contains("CanSuDungLabel: Hoàng Kim Thạch x 85", game.WaitFor("== form HoangKimTrangBiForm"));
        game.Do("click HoangKimTrangBiForm OnOkClick");
    }

    [Fact]
    public void GoldenUpgradeUsesTheGoldStones()
    {
        using var game = new GameSession();
        ChooseGolden(game, "Bích Huyết Kiếm");
        game.WaitFor("label: Nâng cấp hoàng kim thành công");
        Assert.Equal(FormName.HomeForm, game.Form);
        Assert.Equal(1, Piece(game, 5).CapHoangKim);
        // Taking 85 stones leaves 15.
        Assert.Equal(15, Quantity(game, "VP_HoangKim"));
    }

    [Fact]
    public void GoldenUpgradeIsRefusedWithoutTheMaterials()
    {
        using var game = new GameSession();
        Daihiep(game).VatPhamTieuThu.Find(v => v.Name == "VP_HoangKim").Quantity = 50;
        ChooseGolden(game, "Bích Huyết Kiếm");
        game.WaitFor("label: Không đủ nguyên liệu hoàng kim (cần 85).");
        Assert.Equal(0, Piece(game, 5).CapHoangKim);
        // With 50 held, below the 85 needed, nothing is taken and the golden level stays 0.
        Assert.Equal(50, Quantity(game, "VP_HoangKim"));
    }
}
