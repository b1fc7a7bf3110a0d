/*
 * Plays the skill screens as daihiep: viewing skills, Tham ngộ (feeding one skill into another),
 * raising a mantra with soul shards, combining and robbing skill fragments, and placing, removing
 * and fusing needles. Small helpers enter the game and navigate to a screen, and Change edits the
 * server World under its lock between steps. Each test then asserts on the rendered screen and on
 * the server's copy of the account, reached through Daihiep, so a result counts only once the
 * server has stored it.
 */
using System;
using GameServer;
using Xunit;

// Skills, mantras, skill fragments and needles (jobs G1–G5, K1–K3), played as daihiep.
public class SkillsTests
{
    /// <summary>
    /// Returns the server's live data for the account, so writes through it change server state and
    /// are made inside Change.
    /// </summary>
    static HTTPGetUserInfoResponse Daihiep(GameSession game)
    {
        return game.Server.World.FindAccount("daihiep").Data;
    }

    // Into the game, past the daily card flip that comes last.
    static void Enter(GameSession game)
    {
        game.EnterGame();
        // Waiting for the card flip popup before closing it ensures the close click finds it open.
        game.WaitFor("== popup LatTheBaiPopup");
        game.Do("click LatTheBaiPopup OnCloseClick");
    }

    /// <summary>
    /// Runs the edit under the World lock, the same lock the other tests take for every World
    /// change.
    /// </summary>
    static void Change(GameSession game, Action<World> change)
    {
        lock (game.Server.World)
        {
            change(game.Server.World);
        }
    }

    [Fact]
    public void ASkillShowsItsLevelAndStatsFromTheLineUpAndTheSkillList()
    {
        using var game = new GameSession();
        Enter(game);
        game.Do("click MenuGroup OnDanTranBtnClick");
        // The first line-up slot's skill is expected at level 3 with 132 attack.
        game.Do("click DanTranItem OnVoCong1Click");
        string screen = game.WaitFor("popupLabel: Thông tin võ công");
        Assert.Contains("levelLabel: 3", screen);
        Assert.Contains("congLabel: 132", screen);
        Assert.Contains("descLabel: Kiếm pháp nhập môn của Hoa Sơn", screen);

        game.Do("click VoCongPopup OnCloseClick");
        // The second slot's skill opens the equip form, where OtherAvatar shows the selected
        // skill, a group attack of 99.
        game.Do("click DanTranItem#2 OnVoCong2Click");
        game.WaitFor("== form EquipVoCongForm ==");
        game.Do("click OtherAvatar OnBtnClick");
        screen = game.WaitFor("popupLabel: Thông tin võ công");
        Assert.Contains("loaiCongKickLabel: Quần thể công kích", screen);
        Assert.Contains("congLabel: 99", screen);
    }

    // Up to the press on Tham ngộ: Thái Cực Quyền fed one spare skill.
    static void PickThamNgo(GameSession game)
    {
        Enter(game);
        game.Do("click MenuGroup OnDanTranBtnClick");
        game.Do("click DanTranItem#2 OnVoCong2Click");
        game.WaitFor("== form EquipVoCongForm ==");
        game.Do("click SelectVoCongItem#3 OnThamNgoClick");
        // Before a sacrifice is chosen, the odds label asks for one.
        game.WaitFor("xacSuatLabel: Mời chọn võ công tiêu hao");
        game.Do("click ThamNgoForm OnSelectThamNgoVC");
        game.WaitFor("== form SelectThamNgoVoCongForm ==");
        // Ticks the first listed skill and submits, returning to ThamNgoForm with the odds worked
        // out.
        game.Do("click SelectVoCongItem OnSelectThamNgo true");
        game.Do("click SelectThamNgoVoCongForm OnSubmitClick");
    }

    [Fact]
    public void ThamNgoRaisesTheSkillAndTakesTheSacrifice()
    {
        using var game = new GameSession();
        PickThamNgo(game);
        // With odds at 100% the outcome does not depend on chance.
        game.WaitFor("xacSuatLabel: Tỉ lệ thành công : [FFFFFF]100%[-]");
        game.Do("click ThamNgoForm OnThamNgoClick");
        string screen = game.WaitFor("ketQuaLabel: THÀNH CÔNG !");
        Assert.Contains("newLevelLabel: 2", screen);
        // Skill ID 2 reaches level 2, and the sacrificed skill is removed, taking the count from 4
        // to 3.
        Assert.Equal(2, Daihiep(game).VoCong.Find(v => v.ID == 2).Level);
        Assert.Equal(3, Daihiep(game).VoCong.Count);
    }

    [Fact]
    public void AWornSkillCannotBeSacrificed()
    {
        using var game = new GameSession();
        PickThamNgo(game);
        game.WaitFor("xacSuatLabel: Tỉ lệ thành công");
        // Reads the picked skill's ID from the form, then marks it on the server as worn by
        // character 2 after it was picked, so the refusal comes from the server's check rather
        // than the selection list.
        int picked = ((SelectThamNgoVoCongForm)GameManager.Instance.FormDictionary[FormName.SelectThamNgoVoCongForm]).listSelected[0];
        Change(game, w => Daihiep(game).VoCong.Find(v => v.ID == picked).EquipNhanVatID = 2);
        game.Do("click ThamNgoForm OnThamNgoClick");
        game.WaitFor("Võ công đang được sử dụng, không thể tiêu hao.");
        // All four skills remain after the refusal.
        Assert.Equal(4, Daihiep(game).VoCong.Count);
    }

    static HTTPGetUserInfoResponse.honNV Shards(GameSession game)
    {
        return Daihiep(game).HonNhanVat.Find(h => h.Name == "NV_NhacBatQuan");
    }

    static void PickShards(GameSession game)
    {
        Enter(game);
        game.Do("click HomeForm OnKhauQuyetClick");
        game.WaitFor("== form KhauQuyetForm ==");
        game.Do("click KhauQuyetForm OnThuClick");
        // Nth finds the avatar of Nhạc Bất Quần's shards; two clicks add two shards, and the label
        // then shows +4.
        int n = GameSession.Nth<SelectNhanVatItem>(i => i.nameLabel.text == "Nhạc Bất Quần tàn hồn");
        game.Do("click NhanVatAvatar#" + n + " OnBtnClick");
        game.Do("click NhanVatAvatar#" + n + " OnBtnClick");
        game.WaitFor("expThemLabel: +4");
    }

    [Fact]
    public void AMantraRisesForTheSoulShardsGiven()
    {
        using var game = new GameSession();
        PickShards(game);
        game.Do("click KhauQuyetForm OnUpgradeClick");
        // ThuKhauQuyetLvl rises from 0 to 1 and one shard is left.
        game.WaitFor("Thủ cấp 1 (0/8) +2");
        Assert.Equal(1, Daihiep(game).Account.ThuKhauQuyetLvl);
        Assert.Equal(1, Shards(game).Quantity);
    }

    [Fact]
    public void AMantraUpgradeWithTooFewShardsIsRefused()
    {
        using var game = new GameSession();
        PickShards(game);
        // Dropping the shards to 1 after two were picked leaves the server short, so the server
        // refuses the upgrade.
        Change(game, w => Shards(game).Quantity = 1);
        game.Do("click KhauQuyetForm OnUpgradeClick");
        game.WaitFor("Không đủ tàn hồn để luyện khẩu quyết.");
        Assert.Equal(0, Daihiep(game).Account.ThuKhauQuyetLvl);
    }

    static void OpenFragments(GameSession game)
    {
        Enter(game);
        game.Do("click MenuGroup OnLuyenCongBtnClick");
        // Waiting for 4/4 ensures the first fragment set has loaded complete.
        game.WaitFor("SoLuongLabel: 4/4");
    }

    [Fact]
    public void AFullSetOfFragmentsBecomesTheSkill()
    {
        using var game = new GameSession();
        OpenFragments(game);
        // Combining turns all four fragments (0/4 afterwards) into VC_DocCoCuuKiem at level 1.
        game.Do("click TanChuongVoCongInfo GhepTanChuongBtnClick");
        string screen = game.WaitFor("popupLabel: Nhận được võ công");
        Assert.Contains("descLabel: Kiếm pháp phá mọi chiêu thức", screen);
        game.WaitFor("SoLuongLabel: 0/4");
        Assert.NotNull(Daihiep(game).VoCong.Find(v => v.Name == "VC_DocCoCuuKiem" && v.Level == 1));
    }

    [Fact]
    public void AnIncompleteSetOfFragmentsIsRefused()
    {
        using var game = new GameSession();
        OpenFragments(game);
        // The second row's set is incomplete, so no skill is made.
        game.Do("click TanChuongVoCongInfo#2 GhepTanChuongBtnClick");
        game.WaitFor("Chưa đủ tàn chương để ghép võ công.");
        Assert.Null(Daihiep(game).VoCong.Find(v => v.Name == "VC_DocCoCuuKiem"));
    }

    [Fact]
    public void RobbingAFragmentFightsItsHolderAndMailsThem()
    {
        using var game = new GameSession();
        OpenFragments(game);
        // Robbing from the second row lists the holders of Tử Hà Công fragments.
        game.Do("click TanChuongVoCongInfo#2 OnDoatBtnClick");
        string screen = game.WaitFor("== form DoiThuTanChuongForm ==");
        Assert.Contains("TenBiKipLabel: Tử Hà Công", screen);
        Assert.Contains("NameLabel: Thiết Thủ Môn", screen);
        Assert.Contains("NameLabel: Bạch Vân Trang", screen);

        // Attacks the first listed holder; skipping the replay goes straight to the 3-star result.
        game.Do("click DoiThuTanChuongInfo OnDoatBtnClick");
        game.WaitFor("== form BattleForm ==");
        game.Do("click BattleReplayPanel OnSkipButtonClick");
        game.WaitFor("WinLabel: Chiến thắng 3 sao");
        HTTPGetUserInfoResponse robbed = game.Server.World.FindAccount("thietthu").Data;
        // One fragment moves: thietthu is left with 1 and daihiep reaches 2 of VC_TuHaCong, LuotTD
        // ends at 9, and thietthu gets a BiDoatTanChuong mail whose JSON content names the skill.
        Assert.Equal(1, robbed.TanChuong[0].SoLuongTanChuong);
        Assert.Equal(2, Daihiep(game).TanChuong.Find(t => t.VoCongName == "VC_TuHaCong").SoLuongTanChuong);
        Assert.Equal(9, Daihiep(game).GiaTriThoiGian.LuotTD);
        Assert.Equal(HTTPMail.MAIL_TYPE.BiDoatTanChuong, robbed.Mails[0].Type);
        Assert.Contains("\"Code\":\"VC_TuHaCong\"", robbed.Mails[0].Content);

        game.Do("click TanChuongResultPanel OnCloseBtnClick");
        game.WaitFor("nameLabel: Chúc mừng chưởng môn nhận được tàn chương Tử Hà Công");
        // After the result panel closes, the row shows the new count of 2/4.
        game.WaitFor("SoLuongLabel: 2/4");
    }

    static void OpenMeridians(GameSession game)
    {
        Enter(game);
        game.Do("click MenuGroup OnDanTranBtnClick");
        game.Do("click DanTranItem OnChangeEquipMode");
        game.Do("click DanTranItem OnChangeEquipMode");
    }

    [Fact]
    public void ANeedlePlacedOnAMeridianLeavesTheBag()
    {
        using var game = new GameSession();
        OpenMeridians(game);
        game.Do("click KinhMachGroup OnHuyetDao1Click");
        game.WaitFor("== form EquipKimChamForm ==");
        // Picks needle 3; confirming stores its ID in the first character's KimCham1ID and sets
        // the needle's EquipNhanVatID to 1.
        game.Do("click KimChamItem#3 OnSelectKimCham true");
        game.Do("click EquipKimChamForm OnOkClick");
        game.WaitFor("== form DanTranForm ==");
        Assert.Equal(3, Daihiep(game).NhanVat[0].KimCham1ID);
        Assert.Equal(1, Daihiep(game).KimCham.Find(k => k.Id == 3).EquipNhanVatID);

        // Opening the same point again shows the placed needle with its +2 stat and an in-use
        // note.
        game.Do("click KinhMachGroup OnHuyetDao1Click");
        string screen = game.WaitFor("== popup KimChamPopup");
        Assert.Contains("kimChamName: Kim Châm Phản Kích", screen);
        Assert.Contains("chiSoLabel: +2", screen);
        Assert.Contains("warningLabel: Lệnh Hồ Xung đang sử dụng", screen);
    }

    [Fact]
    public void ANeedleRemovedGoesBackToTheBagForItsCost()
    {
        using var game = new GameSession();
        OpenMeridians(game);
        game.Do("click KinhMachGroup OnHuyetDao2Click");
        // Removal costs 40000 silver and silver is expected to show 10000 afterwards; the popup
        // closes, KimCham2ID returns to 0 and needle 4 is no longer equipped.
        game.WaitFor("rutChamCostLabel: 40000");
        game.Do("click KimChamPopup OnThaoChamClick");
        game.WaitFor("bac: 10000");
        Assert.DoesNotContain("KimChamPopup", game.Show());
        Assert.Equal(0, Daihiep(game).NhanVat[0].KimCham2ID);
        Assert.Equal(0, Daihiep(game).KimCham.Find(k => k.Id == 4).EquipNhanVatID);
    }

    [Fact]
    public void RemovingANeedleWithTooLittleSilverIsRefused()
    {
        using var game = new GameSession();
        OpenMeridians(game);
        // The silver is cut to 100 on the server after entering, below the 40000 cost, so the
        // server refuses and needle 4 stays in place.
        Change(game, w => Daihiep(game).Account.Bac = 100);
        game.Do("click KinhMachGroup OnHuyetDao2Click");
        game.WaitFor("rutChamCostLabel: 40000");
        game.Do("click KimChamPopup OnThaoChamClick");
        game.WaitFor("Không đủ bạc để rút châm.");
        Assert.Equal(4, Daihiep(game).NhanVat[0].KimCham2ID);
    }

    [Fact]
    public void NeedlesFuseOneByOneOrAllAtOnce()
    {
        using var game = new GameSession();
        Enter(game);
        game.Do("click HomeForm OnKimChamClick");
        game.Do("click KimChamForm OnChonKimChamClick");
        // Selecting a KC_CongCham shows 2 in stock; fusing them leaves a single KC_CongCham at
        // level 2.
        game.Do("click KimChamItem OnSelect");
        game.WaitFor("countLabel: Đang có : 2");
        game.Do("click KimChamForm OnLuyenClick");
        game.WaitFor("Luyện kim châm thành công!");
        Assert.Equal(2, Daihiep(game).KimCham.Find(k => k.Name == "KC_CongCham").Level);
        Assert.Single(Daihiep(game).KimCham.FindAll(k => k.Name == "KC_CongCham"));

        game.Do("click MessagePopup OnCloseClick");
        // Fusing all then raises KC_PhanKichCham to level 2 and leaves 3 needles in total.
        game.Do("click KimChamForm OnLuyenTatCaClick");
        game.WaitFor("Luyện tất cả kim châm thành công!");
        Assert.Equal(2, Daihiep(game).KimCham.Find(k => k.Name == "KC_PhanKichCham").Level);
        Assert.Equal(3, Daihiep(game).KimCham.Count);
    }

    [Fact]
    public void FusingAllWithoutAPairIsRefused()
    {
        using var game = new GameSession();
        Enter(game);
        // Removing needles 2 and 5 leaves no two of the same kind and level, so fusing all is
        // refused and the count stays at 3.
        Change(game, w => Daihiep(game).KimCham.RemoveAll(k => k.Id == 2 || k.Id == 5));
        game.Do("click HomeForm OnKimChamClick");
        game.Do("click KimChamForm OnLuyenTatCaClick");
        game.WaitFor("Không có đủ kim châm cùng loại và cùng cấp để luyện.");
        Assert.Equal(3, Daihiep(game).KimCham.Count);
    }
}
