/*
 * Drives the client from login into the training hub and checks the mini-boss, bronze man, famous
 * mountains, blood tower and Five Peaks features against both the rendered screen text and the
 * server's World state. Each test opens a GameSession and may seed the World before the client
 * loads it. It then alternates game.Do clicks with game.WaitFor on expected screen text, skipping
 * every battle replay. Server-side checks read the account through FindAccount("daihiep") and the
 * per-feature objects on World, so the numbers on screen are compared with what the server stored.
 */
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

// Training hub (Luyện công), first half: the world mini-boss, the bronze man, the famous
// mountains, the blood tower and the Five Peaks relay.
public class Training1Tests
{
    /// <summary>
    /// The seed callback runs before EnterGame, so anything it writes to the World is in place when
    /// the client first loads its data. The daily card-flip popup must be closed before the menu
    /// click can reach the hub. The final RunUntil waits, bounded by 5, until no loading popup
    /// remains; its result is not checked.
    /// </summary>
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

    /// <summary>
    /// Reads the account record afresh on each call, so a value taken before an action can be
    /// compared with the one after it.
    /// </summary>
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
        // The server total is read only after the reward popup is up, and that same number must
        // appear as the on-screen damage total.
        long damage = game.Server.World.MiniBossHunt.TotalOf(game.Server.World.FindAccount("daihiep"));
        Assert.True(damage > 0);
        Assert.Contains("TotalThuongTon: " + damage, screen);
        Assert.Contains("curTop1Name: 1.Hoa Sơn Phái", screen);
        Assert.Contains("WaitTime: Đợi", screen);
        // The silver reward is a tenth of the damage with integer division: 2345 damage raises
        // silver by 234.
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
        // Hits still holds a single entry, so the refused click never reached a fight on the
        // server.
        Assert.Single(game.Server.World.MiniBossHunt.Hits);
    }

    [Fact]
    public void TheBronzeManIsAttackedThenRespawnedWithABuffForGold()
    {
        using var game = EnterLuyenCong();
        game.Do("click DongNhanPage OnThamChienBtnClick");
        Assert.Contains("CostRespawn: 5", game.WaitFor("== form DongNhanForm =="));
        game.Do("click DongNhanForm OnPhaTranBtnClick");
        Assert.Contains("MonPhai2Name: Đồng nhân", game.WaitFor("== form BattleForm =="));
        game.Do("click BattleReplayPanel OnSkipButtonClick");
        game.WaitFor("== popup DanhSachPhanThuongPopup");
        // The same hunt and account objects are reused after the respawn, so TotalOf later covers
        // both fights.
        BossHunt hunt = game.Server.World.DongNhanHunt;
        Account daihiep = game.Server.World.FindAccount("daihiep");
        Assert.Contains("TotalThuongTon: " + hunt.TotalOf(daihiep), game.Show());

        game.Do("click DanhSachPhanThuongPopup OnCloseClick");
        int vang = Daihiep(game).Vang;
        game.Do("click DongNhanForm OnRespawnAndBuffAttackBtnClick");
        game.WaitFor("== form BattleForm ==");
        game.Do("click BattleReplayPanel OnSkipButtonClick");
        game.WaitFor("== popup DanhSachPhanThuongPopup");
        // Respawning with the buff fights a second time, leaving two hits for the account and 10
        // gold taken.
        Assert.Equal(2, hunt.HitsOf(daihiep).Count);
        Assert.Equal(vang - 10, Daihiep(game).Vang);
        Assert.Contains("TotalThuongTon: " + hunt.TotalOf(daihiep), game.Show());
    }

    [Fact]
    public void TheAutoLoopAttacksTheBronzeManUntilItFalls()
    {
        // Seeding the bronze man's Mau to 1 lets one automatic attack bring it to 0. The longer
        // bound of 30 gives the automatic attacks time to run on their own.
        using var game = EnterLuyenCong(w => w.DongNhanHunt.Mau = 1);
        game.Do("click DongNhanPage StartAutoClick");
        string screen = game.WaitFor("== popup DongNhanTopPopup", 30);
        Assert.Contains("nameLabel: Hoa Sơn Phái", screen);
        Assert.Contains("== form LuyenCongForm ==", screen);
        Assert.Equal(0, game.Server.World.DongNhanHunt.Mau);
        // The auto popup is gone once the boss has fallen, which shows the loop stopped by itself.
        Assert.Null(AutoDongNhanPopup.instance);
    }

    /// <summary>
    /// Find returns null when no stage has that DanhSonIdx, so callers rely on the stage being
    /// present in the account data.
    /// </summary>
    static HTTPGetUserInfoResponse.danhson DanhSon(GameSession game, int idx)
    {
        return game.Server.World.FindAccount("daihiep").Data.DanhSon.Find(d => d.DanhSonIdx == idx);
    }

    [Fact]
    public void AFamousMountainsStageIsWonItsChestOpenedThenItsBossAndBigChest()
    {
        using var game = EnterLuyenCong();
        game.Do("click DanhSonPage OnDanhSonBtnClick");
        Assert.Contains("rangNanhLabel: 0 / 9", game.WaitFor("nameLabel: Sơn tặc"));
        game.Do("click DanhSonCardNV OnNhiemVuClick");
        game.WaitFor("== form BattleForm ==");
        game.Do("click BattleReplayPanel OnSkipButtonClick");
        Assert.Contains("BacLabel: +500", game.WaitFor("WinLabel: Chiến thắng"));
        game.Do("click DanhSonResultPanel OnCloseBtnClick");
        // Winning moves the counter from 0 / 9 to 1 / 9. A second click on the same card then
        // gives the stage's chest instead of another fight.
        game.WaitFor("rangNanhLabel: 1 / 9");
        game.Do("click DanhSonCardNV OnNhiemVuClick");
        Assert.Contains("m_nameLabel: Gà Quay", game.WaitFor("== popup DanhSachPhanThuongPopup"));
        // The stage's stored Nhiemvu string must begin with these two entries once the chest is
        // taken.
        Assert.StartsWith("[{\"R\":1,\"O\":3},{\"R\":0,\"O\":1}", DanhSon(game, 0).Nhiemvu);

        game.Do("click DanhSachPhanThuongPopup OnCloseClick");
        // Nth turns the DanhSonBtn whose DanhSonIdx is 1 into the checkbox number the click
        // selector needs.
        game.Do("click UICheckbox#" + GameSession.Nth<DanhSonBtn>(b => b.DanhSonIdx == 1) + " OnClick");
        game.WaitFor("luotBossLabel: 0 / 3");
        game.Do("click DanhSonPanelBoss OnChienBtnClick");
        game.WaitFor("== form BattleForm ==");
        game.Do("click BattleReplayPanel OnSkipButtonClick");
        game.WaitFor("WinLabel: Chiến thắng");
        // One boss win leaves HangBoss at 4 for stage 1. The big chest opened afterwards sets
        // RuongTo to 1.
        Assert.Equal(4, DanhSon(game, 1).HangBoss);
        game.Do("click DanhSonResultPanel OnCloseBtnClick");
        Assert.Contains("m_nameLabel: Truyền Công Đan", game.WaitFor("== popup DanhSachPhanThuongPopup"));
        game.Do("click DanhSachPhanThuongPopup OnCloseClick");
        game.Do("click DanhSonPanelBoss OnRuongBauClick");
        game.WaitFor("m_nameLabel: 10000 Bạc");
        Assert.Equal(1, DanhSon(game, 1).RuongTo);
    }

    [Fact]
    public void ABigChestWithoutItsStarsIsRefused()
    {
        using var game = EnterLuyenCong();
        game.Do("click DanhSonPage OnDanhSonBtnClick");
        game.WaitFor("== form DanhSonForm ==");
        game.Do("click UICheckbox#" + GameSession.Nth<DanhSonBtn>(b => b.DanhSonIdx == 1) + " OnClick");
        game.WaitFor("luotBossLabel: 0 / 3");
        game.Do("click DanhSonPanelBoss OnRuongBauClick");
        game.WaitFor("label: Chưa đủ sao để mở rương.");
        // RuongTo staying 0 shows the refusal came before anything was stored.
        Assert.Equal(0, DanhSon(game, 1).RuongTo);
    }

    [Fact]
    public void ABloodTowerRunClimbsAFloorSpendsStarsClaimsTheRewardsAndRanks()
    {
        using var game = EnterLuyenCong();
        game.Do("click HuyetChienPage OnStartClick");
        game.WaitFor("m_levelLabel: 1");
        game.Do("click HuyetChienPage OnDoiThu2Click");
        game.WaitFor("== form BattleForm ==");
        game.Do("click BattleReplayPanel OnSkipButtonClick");
        Assert.Contains("x 2", game.WaitFor("SoSaoThuDuoc:"));
        game.Do("click HuyetChienResultPanel OnCloseBtnClick");
        HuyetChienRun run = game.Server.World.HuyetChienOf(game.Server.World.FindAccount("daihiep"));
        // After the win the tower moves from level 1 to level 2, and the stars label must equal
        // the run's LastSao.
        string screen = game.WaitFor("m_levelLabel: 2");
        Assert.Contains("m_saoLabel: " + run.LastSao, screen);
        int sao = run.LastSao;
        game.Do("click HuyetChienPage OnTangCongClick");
        // A stat raise costs 3 stars: with 7 stars the label must then read 4, and
        // TangThuocTinh["Cong"] becomes 3.
        game.WaitFor("m_saoLabel: " + (sao - 3));
        Assert.Equal(3, run.TangThuocTinh["Cong"]);

        long bac = Daihiep(game).Bac;
        game.Do("click HuyetChienPage OnNhanThuongClick");
        Assert.Contains("m_nameLabel: 1000 Bạc", game.WaitFor("== popup DanhSachPhanThuongPopup"));
        // Claiming the rewards adds exactly 1000 silver to the account.
        Assert.Equal(bac + 1000, Daihiep(game).Bac);
        game.Do("click DanhSachPhanThuongPopup OnCloseClick");
        game.Do("click HuyetChienPage OnTopClick");
        Assert.Contains("Hoa Sơn Phái (cấp 30) - ải 1", game.WaitFor("== popup TopHuyetChienPopup"));
    }

    [Fact]
    public void ABloodTowerFightAfterTheRunHasEndedIsRefused()
    {
        using var game = EnterLuyenCong();
        // Level is set straight on the server's run to 4. The fight is then refused, the client
        // stays on the hub form and XongQuan remains 0.
        game.Server.World.HuyetChienOf(game.Server.World.FindAccount("daihiep")).Level = 4;
        game.Do("click HuyetChienPage OnDoiThu3Click");
        game.WaitFor("label: Lượt Huyết chiến đã kết thúc");
        Assert.Equal(FormName.LuyenCongForm, game.Form);
        Assert.Equal(0, game.Server.World.HuyetChienOf(game.Server.World.FindAccount("daihiep")).XongQuan);
    }

    [Fact]
    public void RaisingAStatWithTooFewStarsIsRefused()
    {
        using var game = EnterLuyenCong();
        game.Do("click HuyetChienPage OnStartClick");
        game.WaitFor("m_levelLabel: 1");
        game.Do("click HuyetChienPage OnTangMauClick");
        game.WaitFor("label: Không đủ sao, cần 3 sao.");
        // Before any fight the run lacks the 3 stars a raise needs, so TangThuocTinh stays empty.
        Assert.Empty(game.Server.World.HuyetChienOf(game.Server.World.FindAccount("daihiep")).TangThuocTinh);
    }

    static void OpenNguNhac(GameSession game)
    {
        // The Five Peaks tab is the checkbox whose EventButton has type NguNhac. The wait on the
        // XongNgay label of 10 confirms its page has loaded.
        game.Do("click UICheckbox#" + GameSession.Nth<UICheckbox>(c => c.GetComponent<EventButton>() != null && c.GetComponent<EventButton>().Type == EventButton.EventBtnType.NguNhac) + " OnClick");
        game.WaitFor("XongNgayLabel: 10");
    }

    [Fact]
    public void AFivePeaksGateIsPassedWithAFriendThenATurnAndASecretBookBought()
    {
        using var game = EnterLuyenCong();
        OpenNguNhac(game);
        Assert.Contains("SoLuotLabel: 2", game.Show());
        game.Do("click NguNhacKiemTranItem OnVuotTranBtnClick");
        game.WaitFor("== popup NguNhacSelectBanBePopup");
        // The test expects the first SelectBanBeItem to be the first BanBe entry for which
        // IsFriend holds, so that FriendId must later appear in the run's AidF.
        int friend = game.Server.World.FindAccount("daihiep").Data.BanBe.Find(b => b.IsFriend()).FriendId;
        game.Do("click SelectBanBeItem OnClick true");
        game.Do("click NguNhacSelectBanBePopup OnXongPhaBtnClick");
        Assert.Contains("MonPhai2Lbl: Thái Sơn", game.WaitFor("== form TapTheBattleForm =="));
        game.Do("click TapTheBattlePanel OnSkipButtonClick");
        game.WaitFor("popupLabel: Phần thưởng vượt ải");
        // Passing the gate uses one of the 2 turns, shows 5 on LBVinhDu1Label and moves
        // NguNhacIndex from 0 to 1.
        Assert.Contains("SoLuotLabel: 1", game.WaitFor("LBVinhDu1Label: 5"));
        NNKiemTranInfo relay = game.Server.World.NguNhacOf(game.Server.World.FindAccount("daihiep"));
        Assert.Equal(1, relay.NguNhacIndex);
        Assert.Contains(friend, relay.AidF);

        game.Do("click DanhSachPhanThuongPopup OnCloseClick");
        int vang = Daihiep(game).Vang;
        // Finishing the second gate at once costs 10 gold and brings the turn count back to 2.
        game.Do("click NguNhacKiemTranItem#2 OnXongNgayBtnClick");
        game.WaitFor("SoLuotLabel: 2");
        Assert.Equal(vang - 10, Daihiep(game).Vang);
        game.Do("click BiBaoItem OnDoiBtnClick");
        Assert.Contains("m_nameLabel: Truyền Công Đan", game.WaitFor("popupLabel: Bí Bảo Các"));
        // After the exchange the VP_LenhBaiVinhDu quantity is 0.
        Assert.Equal(0, game.Server.World.FindAccount("daihiep").Data.VatPhamTieuThu.Find(v => v.Name == "VP_LenhBaiVinhDu").Quantity);
    }

    [Fact]
    public void AFivePeaksGateWithNoTurnsLeftIsRefused()
    {
        // SoLuot is seeded to 0 before login, so the gate is refused without any friend picked and
        // NguNhacIndex stays 0.
        using var game = EnterLuyenCong(w => w.NguNhacOf(w.FindAccount("daihiep")).SoLuot = 0);
        OpenNguNhac(game);
        game.Do("click NguNhacKiemTranItem OnVuotTranBtnClick");
        game.WaitFor("== popup NguNhacSelectBanBePopup");
        game.Do("click NguNhacSelectBanBePopup OnXongPhaBtnClick");
        game.WaitFor("label: Chưởng môn đã hết lượt vượt ải hôm nay.");
        Assert.Equal(0, game.Server.World.NguNhacOf(game.Server.World.FindAccount("daihiep")).NguNhacIndex);
    }
}
