/*
 * Drives the game client through a GameSession and its server, covering store top-up, phone cards,
 * the first top-up reward, VIP benefit pages, the low-gold prompt and the cumulative top-up and
 * spend events. Each test builds its own session, may edit the server World under its lock before
 * EnterGame, then issues click and type commands and reads the rendered screen text. Checks are
 * made on both sides, the screen labels and the daihiep account held by the server, whose gold is
 * expected to stay at 100 wherever no purchase is made.
 */
using UnityEngine;
using Xunit;

// Payment, VIP and top-up (jobs C1–C7): every payment path ends unpaid.
public class PaymentTests
{
    /// <summary>
    /// Reads the server's account record rather than the client's copy, so asserts see what the
    /// server stored.
    /// </summary>
    static GameServer.Account Daihiep(GameSession game)
    {
        return game.Server.World.FindAccount("daihiep");
    }

    [Fact]
    public void TopUpThroughTheStoreFindsNoPaymentAndKeepsTheGold()
    {
        using var game = new GameSession();
        game.EnterGame();
        game.Do("click HomeForm OnNapScoinClick");
        // Before any payment the account is VIP0, 10 short of VIP1.
        Assert.Contains("vipLabel: Đang là VIP0 - nạp thêm 10 Kim nguyên bảo nữa sẽ lên VIP1", game.Show());

        game.Do("click NapScoinPopup OnNapNgayClick");
        // WaitFor returns the screen once the message appears; the success popup must be absent
        // and gold must be 100 both on screen and on the server.
        string screen = game.WaitFor("Không tìm thấy giao dịch nạp tiền nào.");
        Assert.DoesNotContain("GetXuSuccessPopup", screen);
        Assert.Contains("vang: 100", screen);
        Assert.Equal(100, Daihiep(game).Data.Account.Vang);
    }

    [Fact]
    public void ANetworkFailureOnTheConfirmOffersToRetry()
    {
        using var game = new GameSession();
        game.EnterGame();
        game.Do("click HomeForm OnNapScoinClick");
        // Stopping the server before the confirm makes the request fail at the network level.
        game.Server.Stop();
        game.Do("click NapScoinPopup OnNapNgayClick");
        game.WaitFor("Lỗi mạng - giao dịch không thành công");
        game.Do("click MessageYNPopup YesBtnClick");
        // The server stays stopped, so after Yes the test waits, within the RunUntil limit of 20,
        // for the Yes/No popup to be back with no loading popup left.
        Assert.True(Engine.RunUntil(() => game.Show().Contains("MessageYNPopup") && !game.Show().Contains("NetworkLoadingPopup"), 20));
        // With the server stopped, the balance is read from the client's HTTP.Instance copy.
        Assert.Equal(100, HTTP.Instance.UserInfo.Data.Account.Vang);
    }

    [Fact]
    public void APhoneCardIsRefusedAsInvalid()
    {
        using var game = new GameSession();
        game.EnterGame();
        game.Do("click HomeForm OnNapTheClick");
        // A 12-digit pin and serial pass the length check and reach the server, which refuses the
        // card.
        game.Do("type NapThePopup.pin 123456789012");
        game.Do("type NapThePopup.serial 987654321098");
        game.Do("click NapThePopup OnNapClick");
        string screen = game.WaitFor("Thẻ không hợp lệ, giao dịch không thành công.");
        Assert.Contains("vang: 100", screen);
        Assert.Equal(100, Daihiep(game).Data.Account.Vang);
    }

    [Fact]
    public void AShortPinOrSerialIsRefusedBeforeSending()
    {
        using var game = new GameSession();
        game.EnterGame();
        game.Do("click HomeForm OnNapTheClick");
        // A 5-digit pin fails the length check; the absence of NetworkLoadingPopup shows no
        // request was sent.
        game.Do("type NapThePopup.pin 12345");
        game.Do("type NapThePopup.serial 987654321098");
        game.Do("click NapThePopup OnNapClick");
        string screen = game.Show();
        Assert.Contains("Thông tin thẻ nhập vào không đúng!", screen);
        Assert.DoesNotContain("NetworkLoadingPopup", screen);
    }

    [Fact]
    public void TheFirstTopUpRewardIsClaimedOnce()
    {
        using var game = new GameSession();
        lock (game.Server.World)
        {
            // A nonzero SoTienDaNap makes the account eligible for the first top-up reward.
            Daihiep(game).Data.Account.SoTienDaNap = 20;
        }
        game.EnterGame();
        game.Do("click HomeForm OnNapScoinClick");
        Assert.Contains("Nhận thưởng", game.Show());
        game.Do("click NapScoinPopup OnNhanThuongNapLanDauClick");
        game.WaitFor("Phần thưởng nạp tiền lần đầu");
        // Bit 11 of TanThuFlag records the claim; the reward is 70000 silver and leaves gold at
        // 100.
        Assert.True(NapScoinPopup.CheckFlag(Daihiep(game).Data.Account.TanThuFlag, 11));
        Assert.Equal(70000, Daihiep(game).Data.Account.Bac);
        Assert.Equal(100, Daihiep(game).Data.Account.Vang);

        game.Do("click DanhSachPhanThuongPopup OnCloseClick");
        // A second claim is refused and silver stays at 70000.
        game.Do("click NapScoinPopup OnNhanThuongNapLanDauClick");
        game.WaitFor("Chưởng môn đã nhận thưởng nạp tiền lần đầu rồi.");
        Assert.Equal(70000, Daihiep(game).Data.Account.Bac);
    }

    [Fact]
    public void AnAccountThatNeverToppedUpGetsNoFirstTopUpReward()
    {
        using var game = new GameSession();
        game.EnterGame();
        game.Do("click HomeForm OnNapScoinClick");
        Assert.DoesNotContain("Nhận thưởng", game.Show());
        game.Do("click NapScoinPopup OnNhanThuongNapLanDauClick");
        game.WaitFor("Chưởng môn chưa nạp tiền lần nào.");
        // The refusal sets no flag, so TanThuFlag stays 0.
        Assert.Equal(0, Daihiep(game).Data.Account.TanThuFlag);
    }

    [Fact]
    public void VipBenefitsShowEachLevelAndWhatIsStillToTopUp()
    {
        using var game = new GameSession();
        game.EnterGame();
        game.Do("click HomeForm OnNapTheClick");
        game.Do("click NapThePopup OnShowQuyenLoiVip");
        string screen = game.Show();
        Assert.Contains("vipLabel: VIP1", screen);
        Assert.Contains("napLabel: Tổng nạp 10 Kim nguyên bảo - còn 10 nữa", screen);
        // Each OnNextClick moves one VIP level; the labels give that level's top-up total and its
        // benefits, such as the friend limit of 40 at VIP2.
        game.Do("click QuyenLoiVipPopup OnNextClick");
        screen = game.Show();
        Assert.Contains("vipLabel: VIP2", screen);
        Assert.Contains("napLabel: Tổng nạp 50 Kim nguyên bảo - còn 50 nữa", screen);
        Assert.Contains("Bằng hữu tối đa: 40", screen);
    }

    [Fact]
    public void TooLittleGoldLeadsToTheTopUpPopup()
    {
        using var game = new GameSession();
        lock (game.Server.World)
        {
            // The top recruit's free turn was used just now, so it costs 500 gold; daihiep has 100.
            Daihiep(game).Data.GiaTriThoiGian.LayNhanVat3Time = System.DateTime.Now;
        }
        game.EnterGame();
        game.Do("wait 0.5");
        game.Do("click MenuGroup OnCuaHangClick");
        game.Do("click CuaHangForm OnLayNhanVat10000");
        string screen = game.Show();
        // The top-up prompt opens with no loading popup, so the gold shortfall is caught on the
        // client.
        Assert.Contains("== popup NapXuPopup", screen);
        Assert.DoesNotContain("NetworkLoadingPopup", screen);
        game.Do("click NapXuPopup OnOkClick");
        screen = game.Show();
        Assert.DoesNotContain("== popup NapXuPopup", screen);
        // Pressing OK on the prompt replaces it with the store top-up popup.
        Assert.Contains("== popup NapScoinPopup", screen);
    }

    [Fact]
    public void TheCumulativeTopUpEventListsItsMilestonesAndLeadsToTheStore()
    {
        using var game = new GameSession();
        // Enters as knhiepkhach instead of the default account.
        game.EnterGame("knhiepkhach");
        game.Do("wait 0.5");
        game.Do("click MenuGroup OnKyNgoBtnClick");
        // The #n suffix targets the nth control of that name; Nth gives n for the KyNgoButton
        // whose Type is EKN_TICH_LUY.
        game.Do("click KyNgoButton#" + GameSession.Nth<KyNgoButton>(b => b.Type == KyNgoButton.EKyNgoBtnType.EKN_TICH_LUY) + " OnClick");
        // The event lists milestones at 0, 100 and 500.
        string screen = game.WaitFor("m_tichLuyLabel: 0");
        Assert.Contains("m_tichLuyLabel: 100", screen);
        Assert.Contains("m_tichLuyLabel: 500", screen);
        game.Do("click TichLuyPage NapTienClick");
        Assert.Contains("== popup NapScoinPopup", game.Show());
    }

    [Fact]
    public void TheCumulativeSpendEventListsItsMilestones()
    {
        using var game = new GameSession();
        game.EnterGame();
        game.Do("wait 0.5");
        game.Do("click MenuGroup OnKyNgoBtnClick");
        game.Do("click KyNgoButton#" + GameSession.Nth<KyNgoButton>(b => b.Type == KyNgoButton.EKyNgoBtnType.EKN_TICH_TIEU) + " OnClick");
        // The spend event shows 0 spent so far, with milestone values of 10 and 200 and a Bổ Huyết
        // Đan reward.
        string screen = game.WaitFor("MocLabel: Mốc 2:");
        Assert.Contains("m_tichLuyLabel: 0", screen);
        Assert.Contains("KNBLabel: 10", screen);
        Assert.Contains("KNBLabel: 200", screen);
        Assert.Contains("m_nameLabel: Bổ Huyết Đan", screen);
        // Nor does the top-up event run beside it, to end at once on the same count.
        Engine.Run(3);
        Assert.DoesNotContain("Sự kiện tích lũy kết thúc", game.Show());
    }

    [Fact]
    public void GoldSpentOnAnyJobCountsInTheSpendEvent()
    {
        using var game = new GameSession();
        game.EnterGame();
        game.Do("wait 0.5");
        game.Do("click MenuGroup OnCuaHangClick");
        game.Do("click CuaHangForm OnShowVatPhamTab true");
        game.Do("click VatPhamTieuThuItem OnMuaClick");
        game.Do("click MuaVatPhamPopup OnMuaClick");
        // Buys the first consumable on offer and waits until the server balance drops below 100.
        Assert.True(Engine.RunUntil(() => Daihiep(game).Data.Account.Vang < 100, 10));
        // The amount spent is taken from the balance, so the test does not depend on the item's
        // price.
        int spent = 100 - Daihiep(game).Data.Account.Vang;
        game.Do("click MenuGroup OnKyNgoBtnClick");
        game.Do("click KyNgoButton#" + GameSession.Nth<KyNgoButton>(b => b.Type == KyNgoButton.EKyNgoBtnType.EKN_TICH_TIEU) + " OnClick");
        // The trailing newline keeps a value of 1 from matching a label that reads 10.
        game.WaitFor("m_tichLuyLabel: " + spent + "\n");
    }
}
