/*
 * Drives a scripted GameSession through the main screen and settings, then checks both the
 * rendered screen text and the account as the server holds it. Each test builds its own session.
 * Daihiep reads the account straight from the server's World, and AtLevel5 edits it under the
 * World lock before the client enters. Most checks either wait for a text to appear on screen or
 * compare a server value before and after one action. Printed captures console output, so actions
 * that only print something, such as opening a link, can still be asserted.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// Main screen and general (jobs B3–B11), from the main screen as a player goes.
public class HomeTests
{
    /// <summary>
    /// Reads the server's own copy of the account rather than the client's, so assertions see what
    /// the server stored.
    /// </summary>
    static GameServer.Account Daihiep(GameSession game)
    {
        return game.Server.World.FindAccount("daihiep");
    }

    // The sect at level 5, 380 exp short of level 6 (what the lantern gives is 400).
    static void AtLevel5(GameSession game)
    {
        // The edits are made while holding the World's lock, so they cannot interleave with any
        // other code that locks the same shared world.
        lock (game.Server.World)
        {
            Daihiep(game).Data.Account.Level = 5;
            Daihiep(game).Data.Account.Exp = 120;
            Daihiep(game).Data.Account.ExpMax = 500;
        }
    }

    // What the engine stand-in prints for Application.OpenURL while the command runs.
    static string Printed(GameSession game, string command)
    {
        // The previous writer is kept so it can be put back, since Console.SetOut redirects output
        // for the whole process.
        TextWriter console = Console.Out;
        StringWriter printed = new StringWriter();
        Console.SetOut(printed);
        try
        {
            game.Do(command);
        }
        finally
        {
            // Restoring in finally points the console back at the original writer even when the
            // command throws, so later output is not swallowed by the StringWriter.
            Console.SetOut(console);
        }
        return printed.ToString();
    }

    [Fact]
    public void SlashingTheLanternGivesItsRewardsAndCountsDown()
    {
        using var game = new GameSession();
        // The label starts at 3; one slash brings it to 2 both on the label and in the server's
        // DenLongCount.
        Assert.Contains("denLongLabel: 3", game.EnterGame());
        game.Do("click HomeForm OnChemDenLongClick");
        string screen = game.WaitFor("== popup DanhSachPhanThuongPopup");
        Assert.Contains("m_nameLabel: 3000 Bạc", screen);
        Assert.Contains("m_nameLabel: Gà Quay", screen);
        Assert.Contains("denLongLabel: 2", screen);
        Assert.Equal(2, Daihiep(game).Data.GiaTriThoiGian.DenLongCount);
        // The server's Gà Quay count must be 4 after the reward, one more than the 3 the bag
        // starts with.
        Assert.Equal(4, Daihiep(game).Data.VatPhamTieuThu.Find(v => v.Name == "VP_GaQuay").Quantity);
    }

    [Fact]
    public void NoLanternLeftIsRefused()
    {
        using var game = new GameSession();
        lock (game.Server.World)
        {
            Daihiep(game).Data.GiaTriThoiGian.DenLongCount = 0;
            Daihiep(game).Data.GiaTriThoiGian.LastTimeLogin = DateTime.Now;
        }
        game.EnterGame();
        game.Do("click HomeForm OnChemDenLongClick");
        game.WaitFor("Hôm nay chưởng môn đã chém hết đèn lồng.");
        // After the refusal, the label and the server count both still read 0.
        Assert.Contains("denLongLabel: 0", game.Show());
        Assert.Equal(0, Daihiep(game).Data.GiaTriThoiGian.DenLongCount);
    }

    [Fact]
    public void TheTickerShowsTheWorldsNewsNewestFirst()
    {
        using var game = new GameSession();
        AtLevel5(game);
        game.EnterGame();
        // Before any level-up the ticker shows an existing entry. The level-up news appears only
        // after the main screen is left and entered again.
        game.WaitFor("messageLabel: Hằng Sơn Phái vừa giành hạng 1 Luận Kiếm.");
        game.Do("click HomeForm OnChemDenLongClick");
        // The lantern's exp takes the level 5 sect to level 6, which raises the popup and adds the
        // news item.
        game.WaitFor("== popup LenLevelPopup");
        game.Do("click MenuGroup OnDanTranBtnClick");
        game.Do("click MenuGroup OnHomeBtnClick");
        game.WaitFor("messageLabel: Hoa Sơn Phái vừa đạt cấp 6.");
    }

    [Fact]
    public void AnnouncementsShowOnTheFirstMainScreenAndFromSettings()
    {
        using var game = new GameSession();
        string announcement = "Chào mừng chưởng môn đến với máy chủ mới!";
        // As at the program's start: the main screen has not shown them yet.
        LoginMessagePopup.showInHomeForm = true;
        Assert.Contains(announcement, game.EnterGame());
        // Closing the announcement and coming back to the main screen must not show it again,
        // because only the first main screen shows it.
        game.Do("click LoginMessagePopup OnCloseClick");
        game.Do("click HomeForm OnSettingsClick");
        game.Do("click MenuGroup OnHomeBtnClick");
        Assert.DoesNotContain(announcement, game.Show());

        // The action button in settings reopens the same announcements on demand.
        game.Do("click HomeForm OnSettingsClick");
        game.Do("click SettingsForm OnActionButtonClick");
        Assert.Contains("== popup LoginMessagePopup", game.Show());
        Assert.Contains(announcement, game.Show());
    }

    [Fact]
    public void ExpFromTheLanternRaisesTheLevelWithItsNotice()
    {
        using var game = new GameSession();
        AtLevel5(game);
        game.EnterGame();
        game.Do("click HomeForm OnChemDenLongClick");
        string screen = game.WaitFor("== popup LenLevelPopup");
        Assert.Contains("levelLabel: Chúc mừng chưởng môn thăng lên cấp 6", screen);
        Assert.Contains("soDeTuLabel: Số đệ tử tối đa ra trận : 4", screen);
        Assert.Contains("monphaiLevel: 6", screen);
        // Traced from AtLevel5: 120 exp plus the lantern's 400 gives 520. That passes the cap of
        // 500 by 20, so the sect reaches level 6 holding 20 of the new 600.
        Assert.Contains("monphaiExp: 20/600", screen);
        Assert.Contains("vang: 110", screen);
        Assert.Equal(6, Daihiep(game).Data.Account.Level);
    }

    [Fact]
    public void ANewSectIsGuidedUntilItClosesTheGuide()
    {
        using var game = new GameSession();
        game.EnterAsNewAccount("tanthu");
        // The new account goes through the opening cutscene. Choosing the second character shows
        // its sect name before the intro is skipped.
        game.Do("click BeginCutsceneForm OnNhanVat2Click");
        game.WaitFor("MonPhai2Name: Hắc y nhân");
        game.Do("click BeginCutsceneForm OnBoQuaBtnClick");
        game.WaitFor("label: Chào mừng chưởng môn! Hãy vào Giang Hồ để bắt đầu hành tẩu.");
        // The skipped intro hands over to the main screen during the next frames.
        game.Do("wait 1");

        // Entering Giang Hồ moves the guide to its next step. Closing the guide there marks it
        // done, so it no longer follows the player back to the main screen.
        game.Do("click MenuGroup OnDanTranBtnClick");
        Assert.Contains("label: Chọn một nhiệm vụ rồi bấm Đánh để xuất chiến.", game.Show());
        game.Do("click TutorialPopup OnCloseClick");
        game.Do("click MenuGroup OnHomeBtnClick");
        Assert.Equal(FormName.HomeForm, game.Form);
        Assert.DoesNotContain("TutorialPopup", game.Show());
        Assert.True(TutorialPopup.IsDone());
    }

    [Fact]
    public void SettingsKeepTheSoundAndOpenHelpContactAndEmail()
    {
        using var game = new GameSession();
        game.EnterGame();
        game.Do("click HomeForm OnSettingsClick");
        // Sound starts on. The toggled state must survive leaving settings and reopening them, and
        // it is stored under the "Sound" pref as 0. Because the read defaults to 100, a missing
        // key would fail that check.
        Assert.Contains("musicButton: Bật", game.Show());
        game.Do("click SettingsForm OnMusicButtonClick");
        Assert.Contains("musicButton: Tắt", game.Show());
        game.Do("click MenuGroup OnHomeBtnClick");
        game.Do("click HomeForm OnSettingsClick");
        Assert.Contains("musicButton: Tắt", game.Show());
        Assert.Equal(0, PlayerPrefs.GetInt("Sound", 100));

        // The email button only prints the link it opens, so Printed captures that output to check
        // that a mail link with a subject is opened.
        Assert.Contains("OpenURL: mailto:hotro@game.example?subject=", Printed(game, "click SettingsForm OnEmailButtonClick"));
        // Contact and help both open HelpForm; the static HelpForm.type tells which page it shows.
        game.Do("click SettingsForm OnContactButtonClick");
        Assert.Equal(FormName.HelpForm, game.Form);
        Assert.Equal(HelpFormType.ContactForm, HelpForm.type);
        game.Do("click HelpForm OnBackClick");
        game.Do("click SettingsForm OnHelpButtonClick");
        Assert.Equal(FormName.HelpForm, game.Form);
        Assert.Equal(HelpFormType.HelpForm, HelpForm.type);
    }

    // Opens the gift code popup from settings and sends the code.
    static string SendGiftCode(GameSession game, string code)
    {
        // Starts from the main screen. The returned screen is taken right after sending, which is
        // enough for an empty code's refusal. Answers that need the server are waited for by the
        // callers.
        game.Do("click HomeForm OnSettingsClick");
        game.Do("click SettingsForm OnVipcodeButtonClick");
        game.Do("type VipcodePopup.inputText " + code);
        game.Do("click VipcodePopup OnSendButtonClick");
        return game.Show();
    }

    [Fact]
    public void AGiftCodeGivesItsRewardsIntoTheBag()
    {
        using var game = new GameSession();
        game.EnterGame();
        game.WaitFor("== popup LatTheBaiPopup");
        long bac = Daihiep(game).Data.Account.Bac;
        int khiDan = Daihiep(game).Data.VatPhamTieuThu.Find(v => v.Name == "VP_KhiDan").Quantity;
        SendGiftCode(game, "20261218");
        string screen = game.WaitFor("popupLabel: Kích hoạt giftcode thành công");
        Assert.Contains("m_nameLabel: 20000 Bạc", screen);
        Assert.Contains("m_nameLabel: Khí Đan", screen);
        // Silver is checked on the server's account and Khí Đan on the client's copy in
        // HTTP.Instance, so both sides must have received the reward.
        Assert.Equal(bac + 20000, Daihiep(game).Data.Account.Bac);
        Assert.Equal(khiDan + 2, HTTP.Instance.UserInfo.Data.VatPhamTieuThu.Find(v => v.Name == "VP_KhiDan").Quantity);
    }

    [Fact]
    public void AGiftCodeUsedBeforeIsRefused()
    {
        using var game = new GameSession();
        game.EnterGame();
        SendGiftCode(game, "20261218");
        game.WaitFor("popupLabel: Kích hoạt giftcode thành công");
        game.Do("click DanhSachPhanThuongPopup OnCloseClick");
        // The baseline is taken after the first redemption, so the refused second use must leave
        // silver unchanged.
        long bac = Daihiep(game).Data.Account.Bac;
        SendGiftCode(game, "20261218");
        game.WaitFor("label: Chưởng môn đã dùng giftcode này rồi.");
        Assert.Equal(bac, Daihiep(game).Data.Account.Bac);
    }

    [Fact]
    public void AnUnknownGiftCodeIsRefused()
    {
        using var game = new GameSession();
        game.EnterGame();
        SendGiftCode(game, "12345");
        game.WaitFor("label: Giftcode không tồn tại.");
    }

    [Fact]
    public void AnEmptyGiftCodeIsRefused()
    {
        using var game = new GameSession();
        game.EnterGame();
        // The empty code is refused without any wait, on the screen returned straight after
        // sending.
        Assert.Contains("label: Giftcode không hợp lệ", SendGiftCode(game, ""));
    }

    [Fact]
    public void SharingGivesTheShareRewardOnce()
    {
        using var game = new GameSession();
        game.EnterGame();
        game.WaitFor("== popup LatTheBaiPopup");
        long bac = Daihiep(game).Data.Account.Bac;
        game.Do("click HomeForm OnSettingsClick");
        game.Do("click SettingsForm OnShareFacebookButtonClick");
        string screen = game.WaitFor("popupLabel: Phần thưởng ShareFB");
        Assert.Contains("m_nameLabel: 5000 Bạc", screen);
        // Sharing adds exactly its 5000 silver to the server balance.
        Assert.Equal(bac + 5000, Daihiep(game).Data.Account.Bac);
    }

    [Fact]
    public void ASecondShareRewardThatDayIsRefused()
    {
        using var game = new GameSession();
        game.EnterGame();
        game.Do("click HomeForm OnSettingsClick");
        game.Do("click SettingsForm OnShareFacebookButtonClick");
        game.WaitFor("popupLabel: Phần thưởng ShareFB");
        game.Do("click DanhSachPhanThuongPopup OnCloseClick");
        // The baseline is read after the first share reward, so the refused second share must not
        // add any silver.
        long bac = Daihiep(game).Data.Account.Bac;
        game.Do("click SettingsForm OnShareFacebookButtonClick");
        game.WaitFor("label: Hôm nay chưởng môn đã nhận thưởng chia sẻ rồi.");
        Assert.Equal(bac, Daihiep(game).Data.Account.Bac);
    }

    [Fact]
    public void FanPageSectInfoAndTheEncyclopedia()
    {
        using var game = new GameSession();
        game.EnterGame();
        // The fan page button only prints an https link, which is captured through Printed.
        Assert.Contains("OpenURL: https://", Printed(game, "click MenuGroup OnFanPageBtnClick"));

        game.Do("click AccountInfoGUI OnShowMonPhaiInfo");
        string screen = game.Show();
        Assert.Contains("== popup ThongTinMonPhaiPopup", screen);
        // The sect info popup must match the server's level and its number of characters.
        Assert.Contains("levelLabel: " + Daihiep(game).Data.Account.Level, screen);
        Assert.Contains("soDeTuLabel: " + Daihiep(game).Data.NhanVat.Count, screen);
        game.Do("click ThongTinMonPhaiPopup OnCloseClick");

        game.Do("click HomeForm OnVoLamPhoClick");
        Assert.Contains("nameLabel: Nhậm Doanh Doanh", game.Show());
        game.Do("click VoLamPhoForm OnSelectTrangBiTab true");
        // Nothing is counted yet out of every configured equipment. Once one item's info has been
        // opened, switching to another tab and back rebuilds the list, and the count then reads 1.
        Assert.Contains("countLabel: 0/" + ConfigManager.instance.trangBiCfgs.Count, game.Show());
        game.Do("click OtherAvatar OnBtnClick");
        Assert.Contains("popupLabel: Thông tin trang bị", game.Show());
        game.Do("click TrangBiPopup OnCloseClick");
        game.Do("click VoLamPhoForm OnSelectNhanVatTab true");
        game.Do("click VoLamPhoForm OnSelectTrangBiTab true");
        Assert.Contains("countLabel: 1/" + ConfigManager.instance.trangBiCfgs.Count, game.Show());
    }
}
