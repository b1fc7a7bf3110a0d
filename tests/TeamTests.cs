/*
 * Tests for DanTranForm run against an in-process server, where daihiep's account data can be
 * edited under the World lock before the session enters the game. EnterDanTran and ToDanTran take
 * a session through entry, the card-flip popup and the menu to the page. Back and Popup then step
 * the engine until a form or popup is active, and on a timeout they fail with the current screen
 * dump. Each test clicks through the UI by object and handler name. It then checks both the
 * printed screen and the account record on the server, so a test passes only if client and server
 * agree.
 */
using System;
using UnityEngine;
using Xunit;

// Team and formation (Đan trận): the line-up, the side formations, gear, skills and meridians.
public class TeamTests
{
    // Into the game as daihiep, whose data the change makes first, and on to DanTranForm.
    static GameSession EnterDanTran(Action<HTTPGetUserInfoResponse> change = null)
    {
        // The change is optional, and a null one is skipped through ?.Invoke. It runs under the
        // World lock and before the session enters the game, so the data the client loads on entry
        // already reflects it.
        var game = new GameSession();
        lock (game.Server.World)
        {
            change?.Invoke(game.Server.World.FindAccount("daihiep").Data);
        }
        ToDanTran(game);
        return game;
    }

    static string ToDanTran(GameSession game)
    {
        game.EnterGame();
        // The day's card flip comes last on the way in.
        Engine.RunUntil(() => HasPopup("LatTheBaiPopup"), 5);
        game.Do("click LatTheBaiPopup OnCloseClick");
        game.Do("click MenuGroup OnDanTranBtnClick");
        // Used for a first entry and also, in AHeroIntoAnEmptySlotThenTwoSlotsSwap, for logging
        // back in after a logout.
        return Back(game);
    }

    static HTTPGetUserInfoResponse World(GameSession game)
    {
        // Reads daihiep's server record without taking the World lock, unlike the change in
        // EnterDanTran.
        return game.Server.World.FindAccount("daihiep").Data;
    }

    static bool HasPopup(string name)
    {
        // Only the direct children of popupRoot are scanned. A popup counts while its own
        // GameObject is active (activeSelf), and StartsWith lets a child whose name merely begins
        // with the given name match.
        foreach (Transform popup in GameManager.Instance.popupRoot.transform)
        {
            if (popup.gameObject.activeSelf && popup.name.StartsWith(name))
            {
                return true;
            }
        }
        return false;
    }

    // Waits for the popup (the formation screen is too big to poll with show); what show prints then.
    static string Popup(GameSession game, string name)
    {
        // On a timeout the assert message carries the whole screen dump, so a failure shows where
        // the session actually is.
        Assert.True(Engine.RunUntil(() => HasPopup(name), 10), "no " + name + ":\n" + game.Show());
        return game.Show();
    }

    // Waits until the answer has come back and the form is showing.
    static string Back(GameSession game, FormName form = FormName.DanTranForm)
    {
        // Waiting also for NetworkLoadingPopup to close means the screen is returned after the
        // request has finished, not merely once the form has switched.
        Assert.True(Engine.RunUntil(() => game.Form == form && !HasPopup("NetworkLoadingPopup"), 10), "not back on " + form + ":\n" + game.Show());
        return game.Show();
    }

    // Picks the first hero SelectIntoDoiHinhForm lists and presses OK; back on DanTranForm.
    static string PickFirstHero(GameSession game)
    {
        Back(game, FormName.SelectIntoDoiHinhForm);
        // A SelectNhanVatItem with no #n index addresses the first listed item, and true is the
        // value handed to OnSelectNhanVat.
        game.Do("click SelectNhanVatItem OnSelectNhanVat true");
        game.Do("click SelectIntoDoiHinhForm OnOkClick");
        return Back(game);
    }

    [Fact]
    public void TheTeamPageAndItsDetailPopups()
    {
        using var game = EnterDanTran();
        string screen = game.Show();
        Assert.Contains("nhanVatLabel: Lệnh Hồ Xung", screen);
        // Only the label's presence is checked here, not its value.
        Assert.Contains("ChienLucLabel: ", screen);

        // Each detail popup is opened from the first DanTranItem, its text checked, then closed
        // before the next is opened. The last one, opened from the second item, is left open.
        game.Do("click DanTranItem OnVuKhiAvatarClick");
        Assert.Contains("descLabel: Thanh kiếm sắt thường dùng", Popup(game, "TrangBiPopup"));
        game.Do("click TrangBiPopup OnCloseClick");
        game.Do("click DanTranItem OnVoCong2Click");
        Assert.Contains("descLabel: Chỉ lực bắn ra", Popup(game, "VoCongPopup"));
        game.Do("click VoCongPopup OnCloseClick");
        game.Do("click DanTranItem LongChauItemClick");
        Assert.Contains("m_nameLabel: Bạch Ngọc Châu", Popup(game, "LongChauPopup"));
        game.Do("click LongChauPopup OnCloseClick");
        game.Do("click DanTranItem AmKhiItemClick");
        Assert.Contains("NameLabel: Phi Tiêu", Popup(game, "AmKhiPopup"));
        game.Do("click AmKhiPopup OnCloseClick");
        game.Do("click DanTranItem#2 OnShowNhanVatPopup");
        Assert.Contains("descLabel: Chưởng môn nghiêm nghị", Popup(game, "NhanVatPopup"));
    }

    // Every open slot filled and the server keeps the seven stars locked: coming back refreshes the page in place.
    [Fact]
    public void TheFullLineUpShowsAgainWhereTheSevenStarsAreLocked()
    {
        using var game = EnterDanTran(data =>
        {
            HTTPGetUserInfoResponse.doihinh doiHinh = data.DoiHinh;
            // In the slot fields, 0 marks an open empty slot and -1 one not yet opened, as later
            // asserts in this file show. Closing slots 3 to 8 leaves no open slot empty.
            doiHinh.Slot3 = doiHinh.Slot4 = doiHinh.Slot5 = doiHinh.Slot6 = doiHinh.Slot7 = doiHinh.Slot8 = -1;
            data.LongChau.Clear();
            // LockTinhNang names ThatTinhTran, so the server reports that page as locked.
            data.ServerInfo.LockTinhNang = "ThatTinhTran";
        });
        // Going home and back in re-enters a page that has already been shown, which is the path
        // under test.
        game.Do("click MenuGroup OnHomeBtnClick");
        game.Do("click MenuGroup OnDanTranBtnClick");
        Assert.Contains("nhanVatLabel: Lệnh Hồ Xung", Back(game));
        // The menu marks the team tab once the page has shown.
        Assert.True(GameManager.Instance.menuGroup.GetComponent<MenuGroup>().maskList[1].gameObject.activeSelf);
    }

    [Fact]
    public void AHeroIntoAnEmptySlotThenTwoSlotsSwap()
    {
        using var game = EnterDanTran();
        // #3 addresses the third avatar, over Slot3, which starts open and empty (0) and so leads
        // to the hero picker.
        game.Do("click NhanVatAvatar#3 OnBtnClick");
        string screen = PickFirstHero(game);
        Assert.Contains("nhanVatLabel: Phong Thanh Dương", screen);
        Assert.Equal(1303, World(game).DoiHinh.Slot3);

        game.Do("click DanTranForm OnOpenSwapDoiHinh");
        Popup(game, "SwapDoiHinhPopup");
        game.Do("click SwapDoiHinhItem OnBkgClick");
        // The first swap item is clicked, then the third item's change-position handler. The
        // asserts below expect slots 1 and 3 to exchange their ids, 1 and 1303.
        game.Do("click SwapDoiHinhItem#3 OnThayDoiViTri");
        // The server record is polled directly, because this exchange is not waited for through
        // Back.
        Assert.True(Engine.RunUntil(() => World(game).DoiHinh.Slot1 == 1303, 10));
        Assert.Equal(1, World(game).DoiHinh.Slot3);
        Assert.DoesNotContain("SwapDoiHinhPopup", Back(game));

        // After a fresh login too.
        game.Do("click MenuGroup OnHomeBtnClick");
        game.Do("click HomeForm OnSettingsClick");
        // Logging out needs the yes-or-no confirmation. After it, ToDanTran logs the same session
        // back in.
        game.Do("click SettingsForm OnLogoutButtonClick");
        game.Do("click MessageYNPopup YesBtnClick");
        screen = ToDanTran(game);
        // On the freshly loaded page, the label order follows slot order, so the Phong Thanh Dương
        // label printed first shows the swap was saved.
        Assert.True(screen.IndexOf("nhanVatLabel: Phong Thanh Dương") < screen.IndexOf("nhanVatLabel: Lệnh Hồ Xung"), screen);
    }

    [Fact]
    public void AHeroNotTheAccountsIsRefused()
    {
        using var game = EnterDanTran();
        game.Do("click NhanVatAvatar#3 OnBtnClick");
        Back(game, FormName.SelectIntoDoiHinhForm);
        ((SelectIntoDoiHinhForm)GameManager.Instance.FormDictionary[FormName.SelectIntoDoiHinhForm]).ActiveNhanVatId = 99;
        game.Do("click SelectIntoDoiHinhForm OnOkClick");
        Assert.Contains("Đệ tử không thuộc môn phái của bạn.", Popup(game, "MessagePopup"));
        // The refusal leaves Slot3 open and empty.
        Assert.Equal(0, World(game).DoiHinh.Slot3);
    }

    // A new sect fields two heroes (level 1); the lantern's level-ups to 3 open the third slot.
    [Fact]
    public void TheSectsLevelOpensTheLineUpSlots()
    {
        using var game = new GameSession();
        game.EnterAsNewAccount("tanthu");
        game.Do("click BeginCutsceneForm OnNhanVat2Click");
        game.WaitFor("MonPhai2Name: Hắc y nhân");
        game.Do("click BeginCutsceneForm OnBoQuaBtnClick");
        game.WaitFor("== form HomeForm ==");
        HTTPGetUserInfoResponse.doihinh doiHinh = game.Server.World.FindAccount("tanthu").Data.DoiHinh;
        // At level 1, Slot2 is already open and empty.
        Assert.Equal(0, doiHinh.Slot2);
        game.Do("click HomeForm OnChemDenLongClick");
        // The asserts below read the doiHinh reference fetched before the lantern click. They
        // expect Slot3 to have become open (0) while Slot4 stays unopened (-1).
        game.WaitFor("monphaiLevel: 3");
        Assert.Equal(new[] { 0, 0, -1 }, new[] { doiHinh.Slot2, doiHinh.Slot3, doiHinh.Slot4 });
    }

    [Fact]
    public void HeroesIntoTheFourSideFormations()
    {
        // Opening Thattinh10 beforehand leaves every Thất tình slot open, which later in this file
        // is tied to the other formations' pages being available.
        using var game = EnterDanTran(data => data.DoiHinh.Thattinh10 = 0);
        // Slot 1 of each side formation takes the first hero listed at that moment.
        game.Do("click ThatTinhItem OnThatTinhSlotClick1");
        PickFirstHero(game);
        game.Do("click AmTranItem OnThatTinhSlotClick1");
        PickFirstHero(game);
        game.Do("click ThienLongTranItem OnNhanVatSlotClick1");
        PickFirstHero(game);
        game.Do("click HauCungItem OnHauCungSlotClick1");
        string screen = PickFirstHero(game);

        HTTPGetUserInfoResponse.doihinh doiHinh = World(game).DoiHinh;
        int[] placed = { doiHinh.Thattinh1, doiHinh.AmTran1, doiHinh.NVLongTran1, doiHinh.HauCung1 };
        // Four distinct ids means no hero was placed twice, so a hero already placed must not come
        // first in the list again.
        Assert.Equal(4, new System.Collections.Generic.HashSet<int>(placed).Count);
        foreach (int id in placed)
        {
            HTTPGetUserInfoResponse.nhanvat hero = World(game).NhanVat.Find(n => n.Id == id);
            // Each placed id is looked up among the account's heroes. Its display name from
            // nhanVatCfgs must then appear on the final screen.
            Assert.Contains("nameLabel: " + ConfigManager.instance.nhanVatCfgs[hero.Name].TenHienThi, screen);
        }
    }

    [Fact]
    public void SideFormationSlotsOpenAndUpgradeForTheirCost()
    {
        using var game = EnterDanTran();
        // Thattinh10 starts unopened (-1). Opening it uses a VP_ThatTinhTran scroll, and the bag
        // count at the end is asserted at zero.
        game.Do("click ThatTinhItem OnThatTinhSlotClick10");
        Assert.Contains("Mở vị trí trong thiên môn trận thành công!", Popup(game, "MessagePopup"));
        game.Do("click MessagePopup OnCloseClick");
        Assert.Equal(0, World(game).DoiHinh.Thattinh10);

        // The other formations' pages come with Thất tình full.
        game.Do("click MenuGroup OnHomeBtnClick");
        // Leaving and coming back reloads the page with Thất tình now full.
        game.Do("click MenuGroup OnDanTranBtnClick");
        Back(game);
        game.Do("click AmTranItem OnThatTinhSlotClick10");
        Assert.Contains("Mở vị trí trong thiên âm trận thành công!", Popup(game, "MessagePopup"));
        game.Do("click MessagePopup OnCloseClick");
        game.Do("click ThienLongTranItem OnNhanVatSlotClick5");
        Assert.Contains("Mở vị trí trong Thiên long trận thành công!", Popup(game, "MessagePopup"));
        game.Do("click MessagePopup OnCloseClick");
        game.Do("click HauCungItem OnHauCungSlotClick8");
        Assert.Contains("Mở vị trí trong hậu cung thành công!", Popup(game, "MessagePopup"));
        game.Do("click MessagePopup OnCloseClick");
        // After OnCuongHoaClick, the next slot click upgrades slot 1 instead of opening the
        // picker, as the message and LevelThatTinh1 going from 1 to 2 show.
        game.Do("click ThatTinhItem OnCuongHoaClick");
        game.Do("click ThatTinhItem OnThatTinhSlotClick1");
        Assert.Contains("Nâng cấp vị trí trong thiên môn trận thành công!", Popup(game, "MessagePopup"));

        HTTPGetUserInfoResponse data = World(game);
        // Each of the three other openings turns one slot from -1 to 0.
        Assert.Equal(new[] { 0, 0, 0 }, new[] { data.DoiHinh.AmTran4, data.DoiHinh.NVLongTran3, data.DoiHinh.HauCung3 });
        Assert.Equal(2, data.DoiHinh.LevelThatTinh1);
        // The exact silver left and the scroll count of zero together pin down what the openings
        // and the upgrade cost.
        Assert.Equal(45000, data.Account.Bac);
        Assert.Equal(0, data.VatPhamTieuThu.Find(v => v.Name == "VP_ThatTinhTran").Quantity);
    }

    [Fact]
    public void AnUpgradeWithTooLittleSilverIsRefused()
    {
        using var game = EnterDanTran(data => data.Account.Bac = 100);
        game.Do("click ThatTinhItem OnCuongHoaClick");
        game.Do("click ThatTinhItem OnThatTinhSlotClick1");
        Assert.Contains("Không đủ bạc", Popup(game, "MessagePopup"));
        // The refused upgrade leaves slot 1 at level 1.
        Assert.Equal(1, World(game).DoiHinh.LevelThatTinh1);
    }

    [Fact]
    public void OpeningASlotWithoutTheScrollOffersToBuyIt()
    {
        using var game = EnterDanTran(data => data.VatPhamTieuThu.Find(v => v.Name == "VP_ThatTinhTran").Quantity = 0);
        game.Do("click ThatTinhItem OnThatTinhSlotClick10");
        // With no scroll in the bag, the click offers ThatTinhTranDoPopup instead of opening the
        // slot.
        Assert.Contains("Cần có Thất Tình Trận Đồ để mở vị trí này.", Popup(game, "ThatTinhTranDoPopup"));
        // Because of that, the slot stays unopened (-1).
        Assert.Equal(-1, World(game).DoiHinh.Thattinh10);
    }

    [Fact]
    public void GearGoesOnAHeroAndTheOldPieceBackToTheBag()
    {
        using var game = EnterDanTran();
        game.Do("click DanTranItem OnVuKhiAvatarClick");
        Popup(game, "TrangBiPopup");
        // The weapon change goes through TrangBiPopup to EquipTrangBiForm, where the first listed
        // piece is selected and confirmed.
        game.Do("click TrangBiPopup OnDoiTrangBi");
        Back(game, FormName.EquipTrangBiForm);
        game.Do("click SelectTrangBiItem OnSelectTrangBi true");
        game.Do("click EquipTrangBiForm OnOkClick");
        string screen = Back(game);

        HTTPGetUserInfoResponse data = World(game);
        // Hero 1's weapon is found through its VuKhiID. The piece it wore before, id 1, must no
        // longer be that weapon.
        HTTPGetUserInfoResponse.trangbi worn = data.TrangBi.Find(t => t.ID == data.NhanVat.Find(n => n.Id == 1).VuKhiID);
        Assert.NotEqual(1, worn.ID);
        Assert.Equal(1, worn.EquipNhanVatID);
        // Piece 1 now has EquipNhanVatID 0, so it belongs to no hero.
        Assert.Equal(0, data.TrangBi.Find(t => t.ID == 1).EquipNhanVatID);
        Assert.Contains("nameLabel: " + ConfigManager.instance.trangBiCfgs[worn.Name].TenHienThi, screen);
    }

    [Fact]
    public void ASkillGoesOnAHeroAndTheOldOneBackToTheBag()
    {
        using var game = EnterDanTran();
        game.Do("click DanTranItem OnVoCong2Click");
        Popup(game, "VoCongPopup");
        game.Do("click VoCongPopup OnThayVoCong");
        Back(game, FormName.EquipVoCongForm);
        // The skill picker's items use the handler name OnSelectTrangBi.
        game.Do("click SelectVoCongItem OnSelectTrangBi true");
        game.Do("click EquipVoCongForm OnOkClick");
        string screen = Back(game);

        HTTPGetUserInfoResponse data = World(game);
        // The second skill is read through VoCong2ID, the field matching the OnVoCong2Click that
        // opened the popup.
        HTTPGetUserInfoResponse.vocong worn = data.VoCong.Find(v => v.ID == data.NhanVat.Find(n => n.Id == 1).VoCong2ID);
        Assert.NotEqual(1, worn.ID);
        Assert.Equal(1, worn.EquipNhanVatID);
        Assert.Equal(0, data.VoCong.Find(v => v.ID == 1).EquipNhanVatID);
        Assert.Contains("nameLabel: " + ConfigManager.instance.voCongCfgs[worn.Name].TenHienThi, screen);
    }

    // The meridian view switches the heroes' pages and leaves the others (titles, Thất tình) as they are.
    [Fact]
    public void TheMeridianViewSwitchesOnlyTheHeroPages()
    {
        using var game = EnterDanTran();
        game.Do("click DanTranItem OnChangeEquipMode");
        // OnChangeEquipMode is clicked twice. The asserts below expect the meridian view after the
        // second click.
        game.Do("click DanTranItem OnChangeEquipMode");
        string screen = game.Show();
        Assert.Contains("KinhMachGroup#2 OnHuyetDaoClick", screen);
        Assert.DoesNotContain("DanTranItem#3", screen);
    }

    [Fact]
    public void AMeridianTrialOpensThePointOnAWinAndLeavesItClosedOnALoss()
    {
        using var game = EnterDanTran();
        game.Do("click DanTranItem OnChangeEquipMode");
        game.Do("click DanTranItem OnChangeEquipMode");
        // Clicking meridian point 4 starts a battle. Skipping its replay lands back on DanTranForm
        // with the result popup over it.
        game.Do("click KinhMachGroup OnHuyetDao4Click");
        Assert.Contains("MonPhai2Name: Thủ hộ kinh mạch", Back(game, FormName.BattleForm));
        game.Do("click BattleReplayPanel OnSkipButtonClick");
        Assert.Contains("Khai thông huyệt đạo thành công!", Popup(game, "MessagePopup"));
        Assert.Equal(FormName.DanTranForm, game.Form);
        // A won trial sets KimCham4ID to 0, while a lost one leaves point 5 at -1 below.
        Assert.Equal(0, World(game).NhanVat.Find(n => n.Id == 1).KimCham4ID);

        game.Do("click MessagePopup OnCloseClick");
        // Raising the guardian's level on the server's team settings is what makes the next trial
        // a loss. This write is made without the World lock.
        game.Server.World.Team.KinhMachGuardianLevel = 100;
        game.Do("click KinhMachGroup OnHuyetDao5Click");
        Back(game, FormName.BattleForm);
        game.Do("click BattleReplayPanel OnSkipButtonClick");
        Assert.Contains("Khai thông huyệt đạo thất bại!", Popup(game, "MessagePopup"));
        Assert.Equal(-1, World(game).NhanVat.Find(n => n.Id == 1).KimCham5ID);
    }
}
