/*
 * Covers the remaining training-hub pages: the Eight Gates, daily missions and beasts in
 * Training2Tests, escorts and their robbery in Training3Tests, the Tống Kim battlefield in
 * TongKimTests and the kite game in FlappyTests. Every class goes in through Training2Tests.Enter.
 * Enter sets the account's level before login, because that level decides which hub pages the
 * client offers, and then clicks the wanted page's tab. Tab finds that tab by walking the live
 * GameObject tree, so it only works once the hub form is on screen. Each test then compares screen
 * text with state the server holds on World.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Training hub (Luyện công), second half: the Eight Gates.
public class Training2Tests
{
    /// <summary>
    /// Defaults to the Eight Gates page at level 5, below the 13 the beasts page needs.
    /// </summary>
    static GameSession EnterLuyenCong(EventButton.EventBtnType page = EventButton.EventBtnType.BatMon, int level = 5)
    {
        return Enter(new GameSession(), page, level);
    }

    /// <summary>
    /// The level must be written before EnterGame so the client loads it. The wait for the
    /// BatMonPage command shows the hub form is built before Tab walks the tree. Public so the
    /// escort, battlefield and kite tests reuse the same entry path.
    /// </summary>
    public static GameSession Enter(GameSession game, EventButton.EventBtnType page, int level)
    {
        game.Server.World.FindAccount("daihiep").Data.Account.Level = level;
        game.EnterGame();
        game.WaitFor("== popup LatTheBaiPopup");
        game.Do("click LatTheBaiPopup OnCloseClick");
        game.Do("click MenuGroup OnLuyenCongBtnClick");
        game.WaitFor("BatMonPage OnTamMaClick");
        game.Do("click UICheckbox#" + Tab(page) + " OnClick");
        // Once the hub's own requests are answered, a message they left is closed.
        Engine.RunUntil(() => NetworkLoadingPopup.instance == null, 5);
        game.Do("click MessagePopup OnCloseClick");
        return game;
    }

    // The n (as the Player counts active checkboxes) of the page's tab on LuyenCongForm.
    static int Tab(EventButton.EventBtnType type)
    {
        // Counting is 1-based over a depth-first, parent-before-children walk and skips inactive
        // objects. If the page's tab is the third active checkbox met, the result is 3 and the
        // click targets UICheckbox#3. A result of 0 means no active checkbox carried that
        // EventButton type.
        int n = 0;
        foreach (GameObject o in Tree(GameManager.Instance.gameObject))
        {
            if (o.activeInHierarchy && o.GetComponents<UICheckbox>().Length > 0)
            {
                n++;
                if (o.GetComponents<EventButton>().Any(b => b.Type == type))
                {
                    return n;
                }
            }
        }
        return 0;
    }

    /// <summary>
    /// Yields the root, then each child's subtree in transform order, recursively. Tab's count
    /// depends on exactly this order.
    /// </summary>
    static IEnumerable<GameObject> Tree(GameObject root)
    {
        yield return root;
        foreach (Transform child in root.transform)
        {
            foreach (GameObject o in Tree(child.gameObject)) yield return o;
        }
    }

    static string BatMon(GameSession game)
    {
        // DanhHieuBatMon is a JSON string, so the tests search it for fragments rather than parse
        // it.
        return game.Server.World.FindAccount("daihiep").Data.Account.DanhHieuBatMon;
    }

    [Fact]
    public void BeatingAGatesGuardianLetsTheKeyOpenTheNextGate()
    {
        using var game = EnterLuyenCong();
        game.WaitFor("m_monKhaiLabel: Khai");
        game.Do("click BatMonPage OnTamMaClick");
        Assert.Contains("MonPhai2Name: Tâm ma Khai môn", game.WaitFor("== form BattleForm =="));
        game.Do("click BattleReplayPanel OnSkipButtonClick");
        game.WaitFor("== form LuyenCongForm ==");
        // Beating the Khai guardian sets KhaiMonState to 1 in the stored string. Only then does
        // the key unlock the gate: the shown gate becomes Hưu, [Khai] joins the titles and the
        // single key is used, leaving 0.
        Assert.Contains("\"KhaiMonState\":1", BatMon(game));

        game.Do("click BatMonPage OnMoKhoaClick");
        string screen = game.WaitFor("m_monKhaiLabel: Hưu");
        Assert.Contains("m_danhHieuLabel: [Khai]", screen);
        Assert.Contains("m_chiaKhoaLabel: 0", screen);
    }

    [Fact]
    public void UnlockingAnUnbeatenGateIsRefused()
    {
        using var game = EnterLuyenCong();
        // With the guardian unbeaten the unlock is refused, the gate stays Khai and the key count
        // stays 1.
        game.Do("click BatMonPage OnMoKhoaClick");
        game.WaitFor("label: Cần đánh bại tâm ma của Khai môn trước.");
        Assert.Contains("m_monKhaiLabel: Khai", game.Show());
        Assert.Equal(1, game.Server.World.FindAccount("daihiep").Data.VatPhamTieuThu.Find(v => v.Name == "VP_ChiaKhoaBatMon").Quantity);
    }

    static HTTPGetUserInfoResponse.account Account(GameSession game)
    {
        return game.Server.World.FindAccount("daihiep").Data.Account;
    }

    [Fact]
    public void AFinishedDailyMissionIsClaimedAndAnotherFinishedForGold()
    {
        using var game = EnterLuyenCong(EventButton.EventBtnType.NhiemVuHangNgay);
        // The first daily mission stands at 3 / 3, so claiming it pays 3000 silver and removes it
        // from the list.
        Assert.Contains("m_tienDoValue: 3 / 3", game.WaitFor("m_nhiemVuName: Giang Hồ"));
        long bac = Account(game).Bac;
        game.Do("click NhiemVuHangNgayItem HoanThanhBtnClick");
        Assert.Contains("m_nameLabel: 3000 Bạc", game.WaitFor("== popup DanhSachPhanThuongPopup"));
        Assert.DoesNotContain("m_nhiemVuName: Giang Hồ", game.Show());
        Assert.Equal(bac + 3000, Account(game).Bac);

        game.Do("click DanhSachPhanThuongPopup OnCloseClick");
        // Finishing the second mission for gold leaves Vang at 80 and the stored mission list as
        // an empty JSON array.
        game.Do("click NhiemVuHangNgayItem XongNgayBtnClick");
        game.WaitFor("== popup DanhSachPhanThuongPopup");
        Assert.DoesNotContain("m_nhiemVuName: Luận Kiếm", game.Show());
        Assert.Equal(80, Account(game).Vang);
        Assert.Equal("[]", Account(game).NhiemVuHangNgay);
    }

    [Fact]
    public void AnUnfinishedDailyMissionIsNotClaimed()
    {
        using var game = EnterLuyenCong(EventButton.EventBtnType.NhiemVuHangNgay);
        Assert.Contains("m_tienDoValue: 1 / 5", game.WaitFor("m_nhiemVuName: Luận Kiếm"));
        // The mission at 1 / 5 is the second row. The refusal keeps its LoaiNhiemVu 8 entry in the
        // stored list.
        game.Do("click NhiemVuHangNgayItem#2 HoanThanhBtnClick");
        game.WaitFor("label: Chưởng môn chưa hoàn thành nhiệm vụ");
        Assert.Contains("\"LoaiNhiemVu\":8", Account(game).NhiemVuHangNgay);
    }

    [Fact]
    public void TheAccountsLineUpWoundsABeastOfTheFour()
    {
        // Level 13 makes the beasts page available. The silver named in the reward must equal the
        // exact gain on the account.
        using var game = EnterLuyenCong(EventButton.EventBtnType.NienThu, 13);
        game.Do("click NienThuPage OnThamChienBtnClick");
        game.WaitFor("== form NienThuForm ==");
        long bac = Account(game).Bac;
        game.Do("click NienThuItem OnPhaTranBtnClick");
        game.WaitFor("NienThuBattlePanel OnSkipButtonClick");
        game.Do("click NienThuBattlePanel OnSkipButtonClick");
        string screen = game.WaitFor("== popup DanhSachPhanThuongPopup");
        Assert.Contains("m_nameLabel: " + (Account(game).Bac - bac) + " Bạc", screen);
        Assert.Contains("LuotDanh: ", screen);
        Assert.True(Account(game).Bac > bac);
    }

    [Fact]
    public void BelowLevelThirteenTheBeastsPageIsNotOffered()
    {
        using var game = EnterLuyenCong();
        // At the default level 5 the screen lists no NienThuPage command at all.
        Assert.DoesNotContain("NienThuPage", game.Show());
    }
}

// Training hub (Luyện công), the rest: escorts and their robbery.
public class Training3Tests
{
    static GameServer.Account Daihiep(GameSession game)
    {
        return game.Server.World.FindAccount("daihiep");
    }

    /// <summary>
    /// Returns 0 when the account has no entry for the item, so counts taken before the first
    /// reward still work.
    /// </summary>
    static int Count(GameServer.Account account, string item)
    {
        HTTPGetUserInfoResponse.vatphamtieuthu found = account.Data.VatPhamTieuThu.Find(v => v.Name == item);
        return found != null ? found.Quantity : 0;
    }

    // The escort page as daihiep at level 30: one escort set out, its row on the screen.
    static string StartEscort(GameSession game)
    {
        // At level 30 the page offers 3 free escorts. The wait for a cargo label of 30 shows one
        // escort has set out.
        Training2Tests.Enter(game, EventButton.EventBtnType.VanTieu, 30);
        game.WaitFor("m_mienPhiThemTieuLabel: Còn 3 lượt vận tiêu miễn phí");
        game.Do("click VanTieuPage RequestVanTieu");
        return game.WaitFor("m_nguyenLieuLabel: 30");
    }

    [Fact]
    public void AnEscortHomeBringsItsCargo()
    {
        var game = new GameSession();
        // VanTieuGiay is set to 0 before login, so the escort is already home when the page shows
        // it. The session is created first and disposed by the using block so this change lands
        // before Enter.
        game.Server.World.Training3.VanTieuGiay = 0;
        using (game)
        {
            Assert.Contains("m_timeLabel: Đã về đích", StartEscort(game));
            int cargo = Count(Daihiep(game), "VP_DungLuyenHoTro");
            game.Do("click VanTieuItem/m_finishBt OnFinishClick");
            Assert.Contains("popupLabel: Phần thưởng vận tiêu", game.WaitFor("== popup DanhSachPhanThuongPopup"));
            Assert.DoesNotContain("m_nguyenLieuLabel", game.Show());
            // The full cargo of 30 is added on finishing, and SoLuotVanTieu counts one escort.
            Assert.Equal(cargo + 30, Count(Daihiep(game), "VP_DungLuyenHoTro"));
            Assert.Equal(1, Daihiep(game).Data.Account.SoLuotVanTieu);
        }
    }

    [Fact]
    public void AnEscortStillOnTheRoadIsNotFinished()
    {
        using var game = new GameSession();
        // With the normal travel time the row still shows a running timer, so finishing is refused
        // and the escort is kept.
        Assert.Contains("m_timeLabel: 00:00:", StartEscort(game));
        game.Do("click VanTieuItem OnFinishClick");
        game.WaitFor("label: Tiêu xa chưa về đích.");
        Assert.Single(game.Server.World.VanTieuOf(Daihiep(game)).VanTieu);
    }

    [Fact]
    public void ARobberyWonTakesPartOfTheCargoAndTheVictimsLogKeepsIt()
    {
        using var game = new GameSession();
        Training2Tests.Enter(game, EventButton.EventBtnType.VanTieu, 30);
        game.WaitFor("m_timeVanTieuLabel");
        game.Do("click VanTieuPage GoToCuopTieuPage");
        game.WaitFor("m_capDoLabel: Cấp 30");
        int cargo = Count(Daihiep(game), "VP_DungLuyenHoTro");
        // The target is chosen by its level label, and Nth maps the matching CuopTieuItem to its
        // selector number.
        game.Do("click CuopTieuItem#" + GameSession.Nth<CuopTieuItem>(i => i.m_capDoLabel.text == "Cấp 30") + " OnClick");
        Assert.Contains("MonPhai2Name: Phúc Uy Tiêu Cục", game.WaitFor("== form BattleForm =="));
        game.Do("click BattleReplayPanel OnSkipButtonClick");
        Assert.Contains("popupLabel: Chiến lợi phẩm cướp tiêu", game.WaitFor("== popup DanhSachPhanThuongPopup"));
        // Robbing a cargo of 30 takes 6, a fifth of it. The robber gains 6, the victim's escort
        // drops to 24, and its log records the robber's name and 6.
        Assert.Equal(cargo + 6, Count(Daihiep(game), "VP_DungLuyenHoTro"));
        GameServer.VanTieuState victim = game.Server.World.VanTieuOf(game.Server.World.FindAccount("vtthuongnhan"));
        Assert.Equal(24, victim.VanTieu[0].NguyenLieuCount);
        Assert.Equal("Hoa Sơn Phái", victim.CuopTieuLog[0].CuopName);
        Assert.Equal(6, victim.CuopTieuLog[0].SoLuong);

        // The page's chat shows what was said in it.
        game.Do("click DanhSachPhanThuongPopup OnCloseClick");
        game.Do("click VanTieuPage OnSendChatClick");
        game.Do("type ChatSendPopup.contentInput Tiêu xa đã bị cướp");
        game.Do("click ChatSendPopup OnOkClick");
        game.WaitFor("contentLabel: Tiêu xa đã bị cướp");
    }
}

// Training hub (Luyện công): the Tống Kim battlefield.
public class TongKimTests
{
    [Fact]
    public void AWonFightOnTheBattlefieldBringsPointsThatTheRankingShows()
    {
        using var game = Training2Tests.Enter(new GameSession(), EventButton.EventBtnType.TongKim, 30);
        // At level 30 the account falls in the 28 - 40 bracket the page shows.
        game.WaitFor("m_capDoLabel: 28 - 40");
        game.Do("click TongKimPage ThamChienButtonClick");
        string field = game.WaitFor("== form TongKimForm ==");
        Assert.Contains("m_myPheLabel: Tống", field);
        Assert.Contains("m_enemyName1Label: Đại tướng Kim", field);
        Assert.Contains("m_enemyName2Label: Phúc Uy Tiêu Cục", field);
        game.Do("click TongKimForm Enemy2Click");
        Assert.Contains("MonPhai2Name: Phúc Uy Tiêu Cục", game.WaitFor("== form BattleForm =="));
        game.Do("click BattleReplayPanel OnSkipButtonClick");
        // One won fight brings the account's points to 10, and the ranking shows the same 10
        // beside its name.
        game.WaitFor("m_myChienTichLabel: C.tích: [11ff11]10[-]");

        game.Do("click TongKimForm XepHangButtonClick");
        string top = game.WaitFor("== popup XepHangTongKimPopup");
        Assert.Matches("m_nameLabel: Hoa Sơn Phái\\s+m_bacLabel: 10", top);

        // The auto loop joins and fights on by itself.
        game.Do("click XepHangTongKimPopup OnCloseClick");
        // The auto button starts a fight with no further clicks, and its popup is still open while
        // that fight runs.
        game.Do("click TongKimForm AutoButtonClick");
        game.WaitFor("== form BattleForm ==");
        Assert.NotNull(AutoTongKimPopup.instance);
    }

    [Fact]
    public void BelowLevelTwentyEightTheBattlefieldIsNotOffered()
    {
        // Level 27 is one below the 28 the battlefield needs, so no TongKimPage command appears.
        using var game = Training2Tests.Enter(new GameSession(), EventButton.EventBtnType.BatMon, 27);
        Assert.DoesNotContain("TongKimPage", game.Show());
    }
}

// Training hub (Luyện công): the kite game (Flappy Diều), played on the engine stand-in's frames.
public class FlappyTests
{
    static GameSession EnterFlappy(GameSession game)
    {
        // FlappyDieuTime is set one day after the current time before login. The page then offers
        // 20 runs for the day.
        game.Server.World.FindAccount("daihiep").Data.ServerInfo.FlappyDieuTime = System.DateTime.Now.AddDays(1);
        return Training2Tests.Enter(game, EventButton.EventBtnType.FlappyBird, 30);
    }

    [Fact]
    public void APressLiftsTheKiteAndTheGroundEndsTheRun()
    {
        using var game = EnterFlappy(new GameSession());
        game.WaitFor("messageLabel: Hôm nay còn 20 lượt chơi");
        game.Do("click FlappyPage playBtnClick");
        game.WaitFor("pointLabel: 0");
        // The page component is taken from the first command matching FlappyPage, so the test can
        // read the kite's position and labels directly.
        FlappyPage page = Player.Commands.Matching("FlappyPage")[0].GetComponent<FlappyPage>();
        game.Do("click FlappyPage/tapCollider OnTapScreen");
        // One frame after a tap the kite's local y must be above 0.
        Engine.Frame();
        Assert.True(page.bird.transform.localPosition.y > 0f);

        // Left alone the kite falls to the ground, which ends the run and sends its score.
        string screen = game.WaitFor("messageLabel: Hôm nay còn 19 lượt chơi");
        // Once the run has ended the score label is gone, and the runs left have dropped from 20
        // to 19.
        Assert.DoesNotContain("pointLabel", screen);
        game.Do("click FlappyPage topBtnClick");
        Assert.Contains("Hoa Sơn Phái", game.WaitFor("== popup FlappyDieuTopPopup"));
    }

    // Presses whenever the kite is below the gap of the next column, until the label shows the score.
    static void FlyTo(GameSession game, FlappyPage page, string score)
    {
        // Bounded to 450 frames. The loop also stops when the label reaches the target or when the
        // tap collider turns inactive, which happens once the run ends. The next column is the
        // nearest one with x above -45. A tap is sent only when the kite is more than 10 below
        // that column's y: with a column at y 30, a kite at 15 is tapped and one at 25 just waits
        // a frame. With no column ahead the threshold is -10.
        for (int frame = 0; frame < 450 && page.pointLabel.text != score && page.tapCollider.activeSelf; frame++)
        {
            Transform next = page.cotGrp.Cast<Transform>().Where(c => c.localPosition.x > -45).OrderBy(c => c.localPosition.x).FirstOrDefault();
            if (page.bird.transform.localPosition.y < (next != null ? next.localPosition.y : 0) - 10) game.Do("click FlappyPage/tapCollider OnTapScreen");
            else Engine.Frame();
        }
    }

    [Fact]
    public void ThePassedColumnsTheLabelCountsAreTheScoreTheServerKeepsRunAfterRun()
    {
        using var game = EnterFlappy(new GameSession());
        FlappyPage page = Player.Commands.Matching("FlappyPage")[0].GetComponent<FlappyPage>();
        // Run 1 aims for 1 point and run 2 for 2, so each score beats the last and becomes the new
        // high score. The runs left fall from 19 to 18.
        for (int run = 1; run <= 2; run++)
        {
            game.Do("click FlappyPage playBtnClick");
            game.WaitFor("pointLabel: 0");
            game.Do("click FlappyPage/tapCollider OnTapScreen");
            FlyTo(game, page, run.ToString());
            Assert.Contains("pointLabel: " + run, game.Show());

            // The kite left alone falls to the ground; the run's end is accepted with the label's score.
            string screen = game.WaitFor("messageLabel: Hôm nay còn " + (20 - run) + " lượt chơi");
            Assert.Contains("highScoreLabel: Điểm cao nhất: " + run, screen);
            game.Do("click FlappyPage topBtnClick");
            screen = game.WaitFor("== popup FlappyDieuTopPopup");
            Assert.Matches("Hoa Sơn Phái\\s+diem: " + run + " điểm", screen);
            // The ranking must not carry the server's missing-run message, so each run's end was
            // accepted.
            Assert.DoesNotContain("Lượt chơi không tồn tại", screen);
            game.Do("click FlappyDieuTopPopup OnCloseClick");
        }
    }

    [Fact]
    public void WithNoRunsLeftTheGameIsNotStarted()
    {
        var game = new GameSession();
        // FlappyLuotChoi is set to 0 before login, so the page shows no runs left and play is
        // refused without a score label appearing.
        game.Server.World.Training3.FlappyLuotChoi = 0;
        using (EnterFlappy(game))
        {
            game.WaitFor("messageLabel: Hôm nay còn 0 lượt chơi");
            game.Do("click FlappyPage playBtnClick");
            game.WaitFor("label: Chưởng môn đã hết lượt chơi hôm nay.");
            Assert.DoesNotContain("pointLabel", game.Show());
        }
    }
}
