/*
 * Drives the guild events through a GameSession: the bandit raid, the Black Wood Cliff with its
 * registration, line-up and battle phases, Storm Shaolin and the guild war. OpenGuild logs a
 * seeded member in and opens the guild form, optionally waiting first for named items in the bag.
 * OpenHacMocNhai reopens the cliff form and waits for a fresh info reply. Schedule moves the
 * cliff's phase hours on the server relative to now, so a test steps through phases by calling it
 * again with an earlier offset; the guild war test moves its single hour the same way. Server-side
 * results are checked through game.Server.World.
 */
using GameServer;
using UnityEngine;
using Xunit;

// The guild events T8–T11, from LienMinhForm, as a member of the seeded guild Thiên Hạ Hội
// (Phong Vân Hội, level 5, for Storm Shaolin and the guild war).
public class GuildEventsTests
{
    // The items named are first looked for in the bag, each row named and counted.
    static string OpenGuild(GameSession game, string user = "vodanh", string guild = "Thiên Hạ Hội", params string[] held)
    {
        game.EnterGame(user, "matkhau123");
        Engine.Frame();
        if (held.Length > 0)
        {
            game.Do("click HomeForm OnVatPhamClick");
            // Each name is waited for as a whole row ending in a newline, so a name that is only
            // the start of another row's name does not match.
            System.Array.ForEach(held, name => game.WaitFor("vatPhamName: " + name + "\n"));
        }
        game.Do("click MenuGroup OnLienMinhClick");
        // Waiting for the guild's name also confirms the account belongs to that guild.
        return game.WaitFor("nameText: " + guild);
    }

    [Fact]
    public void BanditRaidFightsABandAndRanksItsPoints()
    {
        using var game = new GameSession();
        OpenGuild(game);
        game.Do("click LienMinhManagerGroup OnHoangBangClick");
        game.WaitFor("== form KhauTacForm ==");
        // The form appears before its data, so this waits for the raid reply and for the
        // connecting text to leave the screen before any press.
        Assert.True(Engine.RunUntil(() => HTTP.Instance.KhauTacResponse != null && !game.Show().Contains("Đang kết nối"), 10));
        game.Do("click KhauTacForm OnDietKhauTacBtnClick");
        game.WaitFor("== form DoiThuKhauTacForm ==");
        // The band list is only written to the test output; nothing checks it.
        System.Console.WriteLine(game.Show());
        game.Do("click DoiThuKhauTacForm OnDietKhauTac4");
        game.WaitFor("== form BattleForm ==");
        game.Do("click BattleReplayPanel OnSkipButtonClick");
        string result = game.WaitFor("winLbl: Dẹp khấu tặc thắng 3 sao");
        Assert.Contains("numBacLbl: 1000", result);
        game.Do("click KhauTacResultPanel OnCloseBtnClick");
        string bands = game.WaitFor("== form DoiThuKhauTacForm ==");
        // Both pairs are matched across the printed line break, so they check which labels sit
        // next to each other, not only that the values appear.
        Assert.Contains("SoDoiLbl: 3\n  TichDiemLbl: 10", bands);

        Assert.Contains("TichDiemLbl: 10\n  SoDoiLbl: 2", bands);
    }

    [Fact]
    public void BanditRaidIsRefusedBelowGuildLevelThree()
    {
        using var game = new GameSession();
        game.EnterGame("hoaky", "matkhau123");
        Engine.Frame();
        game.Do("click MenuGroup OnLienMinhClick");
        // This account's guild is below level three, so the raid button gives the refusal and the
        // guild form stays active.
        game.WaitFor("nameText: Kiếm Các");
        game.Do("click LienMinhManagerGroup OnHoangBangClick");
        game.WaitFor("Liên minh phải đạt cấp độ 3 mới được tham gia Hoàng Bảng");
        Assert.Equal(FormName.LienMinhForm, game.Form);
    }

    // From the guild form: the cliff's form, once its info has come.
    static string OpenHacMocNhai(GameSession game)
    {
        // The cached reply is cleared first, so the wait below sees a reply to this opening and
        // not one left from an earlier opening.
        HTTP.Instance.HacMocNhaiInfoResponse = null;
        game.Do("click LienMinhForm OnHacMocNhaiClick");
        game.WaitFor("== form HacMocNhaiForm ==");
        Assert.True(Engine.RunUntil(() => HTTP.Instance.HacMocNhaiInfoResponse != null && !game.Show().Contains("Đang kết nối"), 10));
        return game.Show();
    }

    // Registration until an hour from now; each phase after it an hour later.
    static GuildEventSettings.HacMocNhaiSettings Schedule(GameSession game, double hoursFromNow)
    {
        GuildEventSettings.HacMocNhaiSettings settings = game.Server.World.GuildEventSettings.HacMocNhai;
        // Hours since local midnight; at 14:30 this is 14.5, so an offset of 1 puts registration's
        // end at 15.5, the line-up at 16.5 and the battle at 17.5.
        double now = (System.DateTime.Now - System.DateTime.Now.Date).TotalHours;
        settings.DeadlineHour = now + hoursFromNow;
        settings.BoTranHour = now + hoursFromNow + 1;
        settings.KhaiChienHour = now + hoursFromNow + 2;
        return settings;
    }

    [Fact]
    public void BlackWoodCliffRegistersUsesTokensAndFightsItsWaves()
    {
        using var game = new GameSession();
        // The schedule is set before entering, so the cliff first opens in its registration phase.
        Schedule(game, 1);
        OpenGuild(game, "vodanh", "Thiên Hạ Hội", "Hắc Mộc Lệnh");
        OpenHacMocNhai(game);
        game.Do("click HacMocNhaiForm OnDangKyBtnClick");
        game.WaitFor("LogThanhVien1NameLbl: Cái Bang");
        // Two presses only stage two tokens; the confirm sends them, after which the bonus reads 4
        // % and the token label 18, the daily cap of 20 less the two used.
        game.Do("click HacMocNhaiForm BuffCongBtnClick");
        game.Do("click HacMocNhaiForm BuffCongBtnClick");
        game.Do("click HacMocNhaiForm ConfirmHacMocLenhBtnClick");
        Assert.Contains("HacMocLenhLbl: 18", game.WaitFor("CongGiaTangLbl: 4 %"));
        Account vodanh = game.Server.World.FindAccount("vodanh");
        Assert.Equal(2, vodanh.Data.LienMinh.HacMocLenhUsed);
        // On the server two tokens count as used and the bag holds 23 after they are spent.
        Assert.Equal(23, vodanh.Data.VatPhamTieuThu.Find(v => v.Name == "VP_HacMocLenh").Quantity);

        // The line-up, between registration and its end.
        Schedule(game, -0.5);
        // Leaving and reopening the form makes it fetch the info again for the new phase.
        game.Do("click HacMocNhaiForm OnBackBtnClick");
        OpenHacMocNhai(game);
        game.Do("click HacMocNhaiForm OnBoTranBtnClick");
        game.WaitFor("== form HacMocNhaiXepTranForm ==");
        game.Do("click HacMocNhaiXepTranForm OnConfirmBtnClick");
        game.WaitFor("== form HacMocNhaiForm ==");

        // The battle, once it has begun.
        Schedule(game, -2.5);
        game.Do("click HacMocNhaiForm OnBackBtnClick");
        OpenHacMocNhai(game);
        game.Do("click HacMocNhaiForm OnBattleBtnClick");
        string battle = game.WaitFor("== form HacMocNhaiBattleForm ==");
        Assert.Contains("MonPhaiLbl: Thiên Hạ Hội", battle);
        // The battle carries the 4 % bonus bought with the two tokens.
        Assert.Contains("HacMocLenhBuffLbl: 4 %", battle);
        game.Do("click HacMocNhaiBattlePanel OnSkipButtonClick");
        game.WaitFor("== form HacMocNhaiForm ==");
        game.Do("click HacMocNhaiForm OnKetQuaBtnClick");
        game.WaitFor("== popup KetQuaHacMocNhaiPopup");
    }

    [Fact]
    public void BlackWoodCliffRefusesTheTwentyFirstToken()
    {
        using var game = new GameSession();
        Schedule(game, 1);
        Account vodanh = game.Server.World.FindAccount("vodanh");
        // Registration and 19 used tokens are set directly on the server, so one more token is
        // allowed and a second would pass the cap.
        game.Server.World.GuildDataOf(vodanh).HacMocNhaiEnable = 1;
        game.Server.World.GuildDataOf(vodanh).HacMocLenhUsed = 19;
        OpenGuild(game);
        OpenHacMocNhai(game);
        game.Do("click HacMocNhaiForm BuffCongBtnClick");
        game.Do("click HacMocNhaiForm BuffCongBtnClick");
        // The second press is refused before any confirm; confirming sends only one, giving 20
        // used and a bonus of 20 × 2 % = 40 %.
        game.WaitFor("Chỉ được dùng tối đa 20 Hắc Mộc Lệnh trong ngày.");
        game.Do("click MessagePopup OnCloseClick");
        game.Do("click HacMocNhaiForm ConfirmHacMocLenhBtnClick");
        game.WaitFor("CongGiaTangLbl: 40 %");
        Assert.Equal(20, vodanh.Data.LienMinh.HacMocLenhUsed);
    }

    // Presses the preview slot of ThieuLamForm, then the first hero of the draw.
    static void PickXongPha(GameSession game, int slot)
    {
        // The slot number picks the Player's SelectNhanVatThieuLam#n of that preview slot.
        game.Do("click SelectNhanVatThieuLam#" + slot + "/avatar OnBtnClick");
        game.WaitFor("== popup SelectDoiHinhThieuLamPopup");
        // Only avatars whose parent is the popup's item root count, so avatars elsewhere on screen
        // are skipped.
        int n = GameSession.Nth<NhanVatAvatar>(a => a.transform.parent == SelectDoiHinhThieuLamPopup.instance.ItemRoot.transform);
        game.Do("click NhanVatAvatar#" + n + " OnBtnClick");
        // Waiting for the popup's instance to clear keeps the next slot's press from landing on
        // the closing popup.
        Assert.True(Engine.RunUntil(() => SelectDoiHinhThieuLamPopup.instance == null, 10));
    }

    [Fact]
    public void StormShaolinDrawsALineUpFightsTheMonksAndRanksTheGuild()
    {
        using var game = new GameSession();
        Account minhChu = game.Server.World.FindAccount("bcminhchu");
        // Gold and silver are read before play, so the redraw cost and the reward are checked as
        // differences.
        long vang = minhChu.Data.Account.Vang, bac = minhChu.Data.Account.Bac;
        OpenGuild(game, "bcminhchu", "Phong Vân Hội");
        game.Do("click LienMinhForm OnThieuLamClick");
        game.WaitFor("== form ThieuLamForm ==");
        game.Do("click ThieuLamForm OnStartThieuLam");
        game.WaitFor("TongChiSoLabel");
        // This press names no #n, so it opens the first slot's popup; it offers three redraws at
        // 10 gold, and one redraw leaves two and takes 10 gold on the server.
        game.Do("click SelectNhanVatThieuLam/avatar OnBtnClick");
        game.WaitFor("doiLabel: Đổi lượt khác (3 lần) - 10 vàng");
        game.Do("click SelectDoiHinhThieuLamPopup OnDoiClick");
        game.WaitFor("doiLabel: Đổi lượt khác (2 lần) - 10 vàng");
        Assert.Equal(vang - 10, minhChu.Data.Account.Vang);
        game.Do("click SelectDoiHinhThieuLamPopup OnCloseClick");
        // Each of the four slots gets one pick before the fight.
        for (int slot = 1; slot <= 4; slot++)
        {
            PickXongPha(game, slot);
        }

        // The line-up fights with the blood the form shows, its bond's bonus in.
        string form = game.WaitFor("TongChiSoLabel: Toàn bộ chỉ số đệ tử được gia tăng : 15%");
        game.Do("click ThieuLamForm OnDanhClick");
        string battle = game.WaitFor("== form HacMocNhaiBattleForm ==");
        Assert.Contains("MonPhaiLbl: Thiếu Lâm Phái", battle);
        // The blood figure is cut from the form's mauLabel line (10 is the length of "mauLabel:
        // "), and the battle's MauLabel line must show the same figure.
        Assert.Contains("MauLabel: " + form.Substring(form.IndexOf("mauLabel: ") + 10).Split('\n')[0] + "\n", battle);
        game.Do("click HacMocNhaiBattlePanel OnSkipButtonClick");
        string score = game.WaitFor("Score1Label: Xông quan lần 1 : ");
        Assert.Contains("m_nameLabel: 2000 Bạc", score);
        // The 2000 silver shown is also added on the server.
        Assert.Equal(bac + 2000, minhChu.Data.Account.Bac);

        // The guild's and the member's scores are the run's.
        string points = score.Substring(score.IndexOf("Xông quan lần 1 : ") + 18).Split('\n')[0];
        game.Do("click ThieuLamForm OnGetTopClick");
        // Both the guild's ranking row and the member's row must show those points.
        Assert.Contains("m_nameLabel: Thiếu Lâm Phái\n  m_ScoreLabel: " + points, game.WaitFor("m_nameLabel: Phong Vân Hội\n  m_ScoreLabel: " + points));
        game.Do("click ThieuLamForm OnThongTinClick");
        game.WaitFor("popupLabel: Xông phá thiếu lâm");
    }

    [Fact]
    public void GuildWarTakesOrdersPlacesMembersAndReplaysItsMatches()
    {
        using var game = new GameSession();
        GuildEventSettings.BangChienSettings settings = game.Server.World.GuildEventSettings.BangChien;
        // The war hour is one hour ahead, so handing in orders and moving the line-up are still
        // open.
        settings.Hour = (System.DateTime.Now - System.DateTime.Now.Date).TotalHours + 1;
        OpenGuild(game, "bcminhchu", "Phong Vân Hội", "Quân Lệnh", "Phá Quân Lệnh");
        game.Do("click LienMinhForm OnBangChienClick");
        // The leader holds 5 orders; handing them in leaves 0, and the totals popup then shows 5
        // of one kind and 2 of the other.
        game.WaitFor("QuanLenhLabel: 5");
        game.Do("click BangChienForm NopQuanLenhClick");
        game.WaitFor("QuanLenhLabel: 0");
        game.Do("click BangChienForm TongQuanLenhClick");
        Assert.Contains("m_tongPQLLabel: 2", game.WaitFor("m_tongQLLabel: 5"));
        game.Do("click BangChienQuanLenhPopup OnCloseClick");

        // The leader moves himself to the third row.
        game.Do("click BangChienForm BoTranClick");
        game.WaitFor("== popup BangChienBoTranPopup");
        // The leader's item is found by its name and by its parent being row 1's root, so an item
        // of the same name in another row is not picked.
        game.Do("click BangChienDoiHinhItem#" + GameSession.Nth<BangChienDoiHinhItem>(i => BangChienBoTranPopup.instance.Hang1Root.transform == i.transform.parent && i.PlayerName.text == "Thiếu Lâm Phái") + " OnItemClick");
        game.Do("click BangChienBoTranPopup Hang3ButtonClick");
        game.Do("click BangChienBoTranPopup OnBotranBtnClick");
        BangChienForm form = (BangChienForm)GameManager.Instance.FormDictionary[FormName.BangChienForm];
        // The move is checked on the form's row 3, which changes only after the server replies.
        Assert.True(Engine.RunUntil(() => form.Hang3Root.GetComponentInChildren<BangChienDoiHinhItem>()?.PlayerName.text == "Thiếu Lâm Phái", 10));
        game.Do("click BangChienBoTranPopup OnCloseClick");

        // From the war's hour, the later rounds are fought: the guild's match of round 2 with its orders.
        settings.Hour -= 2;
        game.Do("click MenuGroup OnLienMinhClick");
        game.WaitFor("== form LienMinhForm ==");
        game.Do("click LienMinhForm OnBangChienClick");
        game.Do("click BangChienForm OnSelectCaNhanTab true");
        game.WaitFor("là Thiên Hạ Đệ Nhất Bang.");
        game.Do("click BangChienVongDauSliderItem#2 OnBtnClick true");
        // The round-2 match must show these buff and debuff figures for the two guilds, side 1
        // being this guild.
        Assert.Contains("Player1Buff: 5%\n  Player1Debuff: 0%\n  Player2Buff: 0%\n  Player2Debuff: 4%\n  Player1Name: s1.Phong Vân Hội", game.WaitFor("Player2Name: s2.Hắc Phong Trại"));

        // Its second row (the first is empty, its leader moved) replayed.
        game.Do("click BangChienTranDauItem#" + GameSession.Nth<BangChienTranDauItem>(i => i.Player1Name.text == "s1.Phong Vân Hội") + " OnXemClick");
        game.Do("click BangChienTranDauItemDesc XemTran2Click");
        Assert.Contains("MonPhai1: ", game.WaitFor("tranDauLabel: s1.Phong Vân Hội vs s2.Hắc Phong Trại"));
        game.Do("click CapDauTapTheGUI OnXemBtnClick");
        game.WaitFor("== form TapTheBattleForm ==");
        game.Do("click TapTheBattlePanel OnSkipButtonClick");
        game.WaitFor("== form BangChienForm ==");
        game.Do("click LienServerTapTheTranDauPopup OnCloseClick");
        // After the popup closes, this waits for the connecting text to clear before round 2 is
        // pressed again.
        Assert.True(Engine.RunUntil(() => !game.Show().Contains("Đang kết nối"), 10));
        game.Do("click BangChienVongDauSliderItem#2 OnBtnClick true");
        game.Do("click BangChienTranDauItem#" + GameSession.Nth<BangChienTranDauItem>(i => i.Player1Name.text == "s1.Phong Vân Hội") + " OnXemDoiHinh1");
        // Viewing side 1's line-up lists the leader under the S1-prefixed name.
        game.WaitFor("nameLabel: S1.Thiếu Lâm Phái");
    }
}
