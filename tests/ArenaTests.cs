/*
 * Tests the arena's rank swaps, rank-band rewards and point shop, the cross-cluster arena's
 * separate ladder and level gate, counterattacking an arena enemy, and the tournament's rounds,
 * bets and daily respects. Each test builds a fresh session, can first edit the seeded accounts
 * through Enter's callback, and enters the game. It then opens its mode from MenuGroup and steps
 * through the screens with click commands, waiting for labels to show. Asserts check both the
 * returned screen text and the account data the server holds, which the Daihiep helper reads
 * straight from the World.
 */
using System;
using Xunit;

// The arena, the cross-cluster arena and the cross-server tournament (jobs P1–P3, U1–U3), played as daihiep.
public class ArenaTests
{
    /// <summary>
    /// Returns the server-side copy of daihiep's data, so an assert sees what the server stored and
    /// not what the client shows.
    /// </summary>
    static HTTPGetUserInfoResponse Daihiep(GameSession game)
    {
        return game.Server.World.FindAccount("daihiep").Data;
    }

    // Into the game, past the daily card flip that comes last, with the account changed first.
    static void Enter(GameSession game, Action<HTTPGetUserInfoResponse> change = null)
    {
        // With a callback, the edit runs under the World's lock before entering, so the client
        // loads the changed account when it logs in; without one, nothing is locked or changed.
        if (change != null)
        {
            lock (game.Server.World)
            {
                change(Daihiep(game));
            }
        }
        game.EnterGame();
        // The daily popup shows last, so once it appears the game has finished entering; closing
        // it keeps the later clicks from landing on the popup.
        game.WaitFor("== popup LatTheBaiPopup");
        game.Do("click LatTheBaiPopup OnCloseClick");
    }

    [Fact]
    public void AWonChallengeTakesTheBetterRankForATurn()
    {
        using var game = new GameSession();
        Enter(game);
        game.Do("click MenuGroup OnLuanKiemClick");
        game.WaitFor("== form LuanKiemForm ==");
        // The first, unnumbered UICheckbox is clicked; after it the rank, turns and rival list are
        // waited for.
        game.Do("click UICheckbox OnClick");
        // Seeded start: daihiep holds rank 4200 with 10 challenges, and rival #5, Kiếm Thánh Cốc,
        // holds 4100.
        string screen = game.WaitFor("ThuHangHienTaiLabel: 4200");
        Assert.Contains("LuotKhieuChienLabel: 10", screen);
        Assert.Contains("NameLabel: Kiếm Thánh Cốc", screen);
        Assert.Contains("ThuHangLabel: 4100", screen);

        game.Do("click AnhHungLuanKiemInfo#5 OnDauKiemBtnClick");
        game.WaitFor("== form BattleForm ==");
        game.Do("click BattleReplayPanel OnSkipButtonClick");
        game.WaitFor("WinLabel: Chiến thắng 3 sao");
        game.Do("click LuanKiemResultPanel OnCloseBtnClick");
        // A win swaps the two ranks: daihiep 4200 → 4100, the rival 4100 → 4200, and the
        // challenges drop 10 → 9.
        screen = game.WaitFor("ThuHangHienTaiLabel: 4100");
        Assert.Contains("LuotKhieuChienLabel: 9", screen);
        Assert.Equal(4200, game.Server.World.FindAccount("tieuhiep").Data.LuanKiem.Hang);
    }

    [Fact]
    public void AReachedRankBandGivesItsRewardOnceAndPointsBuyTheNpcsPills()
    {
        using var game = new GameSession();
        // Counts daihiep's pills before the test changes anything, taking 0 when the account has
        // none of that item.
        int pills = Daihiep(game).VatPhamTieuThu.Find(v => v.Name == "VP_BoiDuongDan")?.Quantity ?? 0;
        // Rank 900 falls inside the top-1000 band, and a last point collection 19 hours ago lets
        // the refresh below grant points.
        Enter(game, d => { d.LuanKiem.Hang = 900; d.LuanKiem.LastTimeGetDiem = DateTime.Now.AddHours(-19); });
        game.Do("click MenuGroup OnLuanKiemClick");
        game.WaitFor("== form LuanKiemForm ==");
        game.Do("click UICheckbox#2 OnClick");
        game.Do("click LinhThuongQuay OnLinhThuongTop1000");
        game.WaitFor("== popup DanhSachPhanThuongPopup");
        // The top-1000 band's reward adds 100 pills.
        Assert.Equal(pills + 100, Daihiep(game).VatPhamTieuThu.Find(v => v.Name == "VP_BoiDuongDan").Quantity);

        // The refresh grants 120 points and puts the next-update timer at 0.
        game.Do("click LinhThuongQuay OnRefreshDiemBtnClick");
        game.WaitFor("ThoiGianCapNhatTiepTheo: 0");
        game.WaitFor("DiemThuongDatDuoc: Điểm tích lũy: 120");
        Assert.Equal(120, Daihiep(game).LuanKiem.DiemTichLuy);
        game.Do("click LinhThuongQuay OnDoiThuongNPC1");
        game.WaitFor("Xong rồi! Bồi dưỡng đan của ngươi đây.");
        // NPC 1 takes 100 of the 120 points, leaving 20, and gives 5 more pills, so the total is
        // the start + 100 + 5.
        Assert.Equal(20, Daihiep(game).LuanKiem.DiemTichLuy);
        Assert.Equal(pills + 105, Daihiep(game).VatPhamTieuThu.Find(v => v.Name == "VP_BoiDuongDan").Quantity);
    }

    [Fact]
    public void ARankRewardNotReachedOrClaimedTwiceIsRefused()
    {
        using var game = new GameSession();
        // The seeded 2 in GetRewardTop1000 makes the top-1000 claim below count as already taken,
        // while the seeded rank of 4200 fails the top-500 band.
        Enter(game, d => d.LuanKiem.GetRewardTop1000 = 2);
        game.Do("click MenuGroup OnLuanKiemClick");
        game.WaitFor("== form LuanKiemForm ==");
        game.Do("click UICheckbox#2 OnClick");
        game.Do("click LinhThuongQuay OnLinhThuongTop500");
        game.WaitFor("Bạn chưa đạt thứ hạng 500.");
        // Closes the first refusal so the second claim's message can show.
        game.Do("click MessagePopup OnCloseClick");
        game.Do("click LinhThuongQuay OnLinhThuongTop1000");
        game.WaitFor("Bạn đã nhận phần thưởng này rồi.");
    }

    [Fact]
    public void TheNpcRefusesTooFewPoints()
    {
        using var game = new GameSession();
        Enter(game);
        game.Do("click MenuGroup OnLuanKiemClick");
        game.WaitFor("== form LuanKiemForm ==");
        game.Do("click UICheckbox#2 OnClick");
        game.Do("click LinhThuongQuay OnDoiThuongNPC1");
        // The account is entered unchanged and has no points, below the 100 NPC 1 asks for.
        game.WaitFor("Tích đủ 100 điểm, lão phu sẽ giúp ngươi luyện đan.");
    }
    [Fact]
    public void TheCrossClusterArenaFightsItsOwnLadderAndListsItsTop()
    {
        using var game = new GameSession();
        // Level 30 is the lowest level let in; the next test shows 29 being refused.
        Enter(game, d => d.Account.Level = 30);
        game.Do("click MenuGroup OnLuanKiemLienCumClick");
        string screen = game.WaitFor("== form LuanKiemLienCumForm ==");
        Assert.Contains("ThuHangHienTaiLabel: 4200", screen);
        game.Do("click AnhHungLuanKiemInfo#5 OnDauKiemBtnClick");
        game.WaitFor("== form BattleForm ==");
        game.Do("click BattleReplayPanel OnSkipButtonClick");
        game.WaitFor("WinLabel: Chiến thắng 3 sao");
        game.Do("click LuanKiemResultPanel OnCloseBtnClick");
        game.WaitFor("ThuHangHienTaiLabel: 4100");
        // The screen shows 4100 after the win, yet the account's own arena rank stays 4200, so the
        // cross-cluster arena keeps a separate ladder.
        Assert.Equal(4200, Daihiep(game).LuanKiem.Hang);

        game.Do("click LuanKiemLienCumForm OnXepHangClick");
        // The ranking lists entries as "n. name (server)", with daihiep's Hoa Sơn Phái fifth.
        screen = game.WaitFor("bxhLabel: 1. Kiếm Thánh Cốc (S1)");
        Assert.Contains("5. Hoa Sơn Phái (S1)", screen);
    }

    [Fact]
    public void TheCrossClusterArenaIsRefusedBelowLevel30()
    {
        using var game = new GameSession();
        Enter(game, d => d.Account.Level = 29);
        game.Do("click MenuGroup OnLuanKiemLienCumClick");
        game.WaitFor("Môn phái cần đạt cấp 30 để tham gia Luận kiếm liên cụm");
        Assert.Equal(FormName.HomeForm, game.Form);
    }
    [Fact]
    public void AnArenaEnemyIsCounterAttackedFromItsMailAndFromTheFriendsForm()
    {
        using var game = new GameSession();
        // hangson is fetched before entering so that the same locked callback can seed it together
        // with daihiep.
        GameServer.Account hangson = game.Server.World.FindAccount("hangson");
        Enter(game, d =>
        {
            // Rank 4150 and 10 challenges put hangson on daihiep's rival list.
            hangson.Data.LuanKiem = new HTTPGetUserInfoResponse.luankiem { Hang = 4150, LuotLk = 10 };
            // An arena-defeat mail naming Hằng Sơn Phái and rank 4200 gives the content text
            // waited for below; the seven-day RemoveTime keeps it in the mailbox.
            d.Mails.Add(new HTTPMail { Id = 21001, Type = HTTPMail.MAIL_TYPE.AnHanhLuanKiem, RemoveTime = DateTime.Now.AddDays(7),
                Content = LitJson.JsonMapper.ToJson(new HTTPMailAnHanhLuanKiemContent { Name = "Hằng Sơn Phái", Vitri = 4200 }) });
        });
        game.Do("click HomeForm OnMailClick");
        game.WaitFor("content: Hằng Sơn Phái đã đánh bại chưởng môn ở Luận Kiếm, thứ hạng của chưởng môn lùi xuống 4200.");
        // Nth gives the index of the MailItem whose text starts that way, and the click command
        // targets that item through #; using the mail opens the arena.
        game.Do("click MailItem#" + GameSession.Nth<MailItem>(m => m.content.text.StartsWith("Hằng Sơn Phái đã đánh bại")) + " OnSuDungClick");
        game.WaitFor("== form LuanKiemForm ==");
        game.Do("click UICheckbox OnClick");
        Assert.Contains("ThuHangLabel: 4150", game.WaitFor("NameLabel: Hằng Sơn Phái"));

        game.Do("click MenuGroup OnHomeBtnClick");
        game.WaitFor("== form HomeForm ==");
        game.Do("click HomeForm OnBanBeClick");
        // The true argument is passed to the tab's activate handler, switching the friends form to
        // its enemies tab.
        game.Do("click BanBeForm OnTabCuuDichActivate true");
        game.Do("click FriendInfo#" + GameSession.Nth<FriendInfo>(f => f.NameLabel.text == "Hằng Sơn Phái") + " OnFriendClick");
        // The counterattack button on the enemy's popup opens the arena again with hangson listed.
        game.Do("click BanBePopup PhanKichBtnClick");
        game.WaitFor("== form LuanKiemForm ==");
        game.WaitFor("NameLabel: Hằng Sơn Phái");
        // Picks the rival whose rank label reads 4150, whatever its position in the list.
        game.Do("click AnhHungLuanKiemInfo#" + GameSession.Nth<AnhHungLuanKiemInfo>(a => a.ThuHangLabel.text == "4150") + " OnDauKiemBtnClick");
        game.WaitFor("== form BattleForm ==");
        game.Do("click BattleReplayPanel OnSkipButtonClick");
        game.WaitFor("WinLabel: Chiến thắng 3 sao");
        game.Do("click LuanKiemResultPanel OnCloseBtnClick");
        // Winning the counterattack swaps ranks: daihiep 4200 → 4150, hangson 4150 → 4200.
        game.WaitFor("ThuHangHienTaiLabel: 4150");
        Assert.Equal(4200, hangson.Data.LuanKiem.Hang);
        // The loser is told by mail and gets daihiep's sect listed as an arena enemy.
        Assert.Contains(hangson.Data.Mails, m => m.Type == HTTPMail.MAIL_TYPE.AnHanhLuanKiem);
        Assert.Contains(hangson.Data.BanBe, b => b.TenHienThi == "Hoa Sơn Phái" && b.Status == HTTPGetUserInfoResponse.banbe.FriendStatus.LuanKiemCuuDich);
    }

    /// <summary>
    /// Enters with the account unchanged and opens the tournament form.
    /// </summary>
    static void OpenTournament(GameSession game)
    {
        Enter(game);
        game.Do("click MenuGroup OnLienServerClick");
        game.WaitFor("== form LienServerForm ==");
    }

    [Fact]
    public void TheTournamentListsItsRoundsAndPlaysAMatchBack()
    {
        using var game = new GameSession();
        OpenTournament(game);
        // The true argument activates the individual tab, whose champion and rounds are waited for
        // next.
        game.Do("click LienServerForm OnSelectCaNhanTab true");
        string screen = game.WaitFor("VoDichName: s1.Kiếm Thánh Cốc");
        Assert.Contains("Vong1: Vòng 2", screen);
        // Opens a round; its match is Kiếm Thánh Cốc against Hiệp Khách Đảo.
        game.Do("click VongDauSliderItem OnBtnClick true");
        screen = game.WaitFor("player2Name: s1.Hiệp Khách Đảo");
        Assert.Contains("player1Name: s1.Kiếm Thánh Cốc", screen);
        game.Do("click TranDauItem OnXemDoiHinh2");
        // The second player's line-up popup lists Nhạc Bất Quần.
        Assert.Contains("nhanVatLabel: Nhạc Bất Quần", game.WaitFor("== popup DoiHinhMonPhaiPopup"));
        game.Do("click DoiHinhMonPhaiPopup OnCloseClick");
        game.Do("click TranDauItem OnXemClick");
        game.WaitFor("== popup LienServerCaNhanTranDauPopup");
        game.Do("click LienServerCaNhanTranDauPopup XemTran1");
        // Playing back the match opens the battle form with Hiệp Khách Đảo as the second sect.
        Assert.Contains("MonPhai2Name: Hiệp Khách Đảo", game.WaitFor("== form BattleForm =="));
    }

    [Fact]
    public void AFoughtTeamMatchShowsItsLineUpsAndPlaysBack()
    {
        using var game = new GameSession();
        // Setting the team match time to now means opening the tournament fights the match, so its
        // line-ups and playback exist.
        game.Server.World.GioDauTapThe = DateTime.Now;
        OpenTournament(game);
        game.Do("click VongDauSliderItem OnBtnClick true");
        game.WaitFor("player2Name: s2.Tung Sơn");
        game.Do("click TranDauItem OnXemDoiHinh2");
        string screen = game.WaitFor("== popup DoiHinhTapTheLienServerPopup");
        Assert.Contains("nameLabel: S2.Thiếu Lâm Tự", screen);
        Assert.Contains("levelLabel: 22", screen);
        game.Do("click DoiHinhTapTheLienServerPopup OnCloseClick");
        game.Do("click TranDauItem OnXemClick");
        // The team match view lists the pairing as Hoa Sơn vs Tung Sơn, with the sect name wrapped
        // in a colour tag.
        screen = game.WaitFor("tranDauLabel: Hoa Sơn vs Tung Sơn");
        Assert.Contains("MonPhai2: [454443]Thiếu Lâm Tự[-]", screen);
        game.Do("click CapDauTapTheGUI OnXemBtnClick");
        screen = game.WaitFor("== form TapTheBattleForm ==");
        Assert.Contains("MonPhai2Lbl: Thiếu Lâm Tự", screen);
        game.Do("click TapTheBattlePanel OnSkipButtonClick");
        // Skipping the team playback returns to the tournament form.
        game.WaitFor("== form LienServerForm ==");
    }

    [Fact]
    public void ABetOnATeamMatchTakesTheStakeAndPaysOutOnceWon()
    {
        using var game = new GameSession();
        OpenTournament(game);
        game.Do("click VongDauSliderItem OnBtnClick true");
        game.WaitFor("player2Name: s2.Tung Sơn");
        game.Do("click TranDauItem OnDatCuocClick");
        game.WaitFor("DatCuocPlayer1Label: s1.Hoa Sơn");
        game.Do("click DatCuocPopup OnDatClick");
        game.WaitFor("Đặt cược thành công!");
        // The stake comes off at once: 50000 − 10000 = 40000 silver.
        Assert.Equal(40000, Daihiep(game).Account.Bac);

        // The match's time comes; the next listing fights it and pays the bet on the winner.
        game.Server.World.GioDauTapThe = DateTime.Now;
        game.Do("click MessagePopup OnCloseClick");
        game.Do("click DatCuocPopup OnCloseClick");
        // Listing twice checks the payout happens only once: the first listing pays 20000 (40000 →
        // 60000) and the second leaves 60000.
        for (int listing = 0; listing < 2; listing++)
        {
            game.Do("click MenuGroup OnHomeBtnClick");
            game.Do("click MenuGroup OnLienServerClick");
            game.WaitFor("VoDichName: s1.Hoa Sơn vô địch");
            Assert.Equal(60000, Daihiep(game).Account.Bac);
        }
    }

    [Fact]
    public void ABetOnADecidedMatchIsRefused()
    {
        using var game = new GameSession();
        OpenTournament(game);
        game.Do("click LienServerForm OnSelectCaNhanTab true");
        // The individual match already has a result, so the bet is refused.
        game.WaitFor("VoDichName: s1.Kiếm Thánh Cốc");
        game.Do("click VongDauSliderItem OnBtnClick true");
        game.WaitFor("player1Name: s1.Kiếm Thánh Cốc");
        game.Do("click TranDauItem OnDatCuocClick");
        game.WaitFor("== popup DatCuocPopup");
        game.Do("click DatCuocPopup OnDatClick");
        game.WaitFor("Trận đấu đã có kết quả, không thể đặt cược.");
        // Silver stays at the seeded 50000.
        Assert.Equal(50000, Daihiep(game).Account.Bac);
    }

    [Fact]
    public void RespectsToTheChampionPayOnceADay()
    {
        using var game = new GameSession();
        OpenTournament(game);
        game.Do("click LienServerForm OnSelectCaNhanTab true");
        game.WaitFor("VoDichName: s1.Kiếm Thánh Cốc");
        // Paying respects to the champion gives 5000 silver: 50000 → 55000.
        game.Do("click LienServerKetQuaItem OnThamBaiClick");
        game.WaitFor("popupLabel: Phần thưởng tham bái");
        Assert.Equal(55000, Daihiep(game).Account.Bac);

        game.Do("click DanhSachPhanThuongPopup OnCloseClick");
        // A second try the same day is refused and silver stays at 55000.
        game.Do("click LienServerKetQuaItem OnThamBaiClick");
        game.WaitFor("Hôm nay chưởng môn đã tham bái rồi.");
        Assert.Equal(55000, Daihiep(game).Account.Bac);
    }
}
