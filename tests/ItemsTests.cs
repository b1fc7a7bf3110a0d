/*
 * Checks single widgets on their own. Each test rebuilds a bare scene, sets the config or user
 * data the widget reads, drives it through Unity's SendMessage or its own setters, and asserts on
 * the labels, sprites, forms and popups that result. The Scene collection keeps these tests from
 * running in parallel, because they share static instances such as GameManager.Instance,
 * ConfigManager.instance and HTTP.Instance.
 */
using UnityEngine;
using Xunit;

// The rules the game's own items, avatars and pages add where a job rests on them. The scene is
// the one the Player builds; no server is needed for these.
[Collection("Scene")]
public class ItemsTests
{
    static void BuildScene()
    {
        // Resetting first drops whatever a previous test left behind. An empty user-info response
        // is set so that widgets reading HTTP.Instance.UserInfo.Data find an object, and one frame
        // runs before the test adds its own widget.
        Engine.Reset();
        new GameObject("GameManager").AddComponent<GameManager>();
        new GameObject("GameFrame").AddComponent<UIWidget>();
        HTTP.Instance.UserInfo.Data = new HTTPGetUserInfoResponse();
        Engine.Frame();
    }

    [Fact]
    public void HeroAvatarShowsTheHerosConfigAndReportsItsClick()
    {
        BuildScene();
        ConfigManager.instance.nhanVatCfgs["NV_Test"] = new NhanVatCfg { TenHienThi = "Đệ tử thử", Hang = 2 };
        NhanVatAvatar avatar = new GameObject("Avatar").AddComponent<NhanVatAvatar>();
        NhanVatAvatar clicked = null;
        avatar.OnClick = a => clicked = a;

        // Grade 2 in the config must give the frame_cap2_111 border, and the count 3 is shown as
        // text. SendMessage calls OnBtnClick by name, which must pass the avatar itself to
        // OnClick.
        avatar.Set("NV_Test", false, 3);
        avatar.gameObject.SendMessage("OnBtnClick");

        Assert.Equal("frame_cap2_111", avatar.border.spriteName);
        Assert.Equal("Đệ tử thử", avatar.nameLabel.text);
        Assert.Equal("3", avatar.countLabel.text);
        Assert.Same(avatar, clicked);
        // With the extra arguments -1, -1, 2, the border becomes frame_cap0 instead of the grade's
        // sprite.
        avatar.Set("NV_Test", false, -1, -1, 2);
        Assert.Equal("frame_cap0", avatar.border.spriteName);
    }

    [Fact]
    public void ThatTinhSlotsLeadToHeroPickOrScrollOffer()
    {
        BuildScene();
        HTTPGetUserInfoResponse data = HTTP.Instance.UserInfo.Data;
        // Slot 1 holds 0 and slot 2 holds -1. Clicking the -1 slot must bring up
        // ThatTinhTranDoPopup, whose item config is registered below. Clicking the 0 slot opens
        // SelectIntoDoiHinhForm aimed at slot index 1000.
        data.DoiHinh.Thattinh1 = 0;
        data.DoiHinh.Thattinh2 = -1;
        ConfigManager.instance.vatPhamTieuThuCfgs["VP_ThatTinhTran"] = new VatPhamTieuThuCfg { TenHienThi = "Thất tình trận đồ", GiaVang = 100 };
        ThatTinhItem item = new GameObject("ThatTinh").AddComponent<ThatTinhItem>();
        item.Set(data);

        item.gameObject.SendMessage("OnThatTinhSlotClick2");
        Assert.True(ThatTinhTranDoPopup.instance != null);

        item.gameObject.SendMessage("OnThatTinhSlotClick1");
        Assert.Equal(FormName.SelectIntoDoiHinhForm, GameManager.Instance.ActiveForm);
        var form = (SelectIntoDoiHinhForm)GameManager.Instance.FormDictionary[FormName.SelectIntoDoiHinhForm];
        Assert.Equal(1000, form.TargetSlotIdx);
    }

    [Fact]
    public void ShipTakesOneHeroPerCabinBeforeItIsFull()
    {
        BuildScene();
        TauChienItem tau = new GameObject("Tau").AddComponent<TauChienItem>();
        // With 2 passed to Set, two heroes fill the ship, even though GetNhanVatThamChien reports
        // three entries. Clearing hero 7 zeroes only its own entry and leaves 8 in place rather
        // than shifting it.
        tau.Set(2, new Vector2(-1, -1), true);

        tau.SetNhanVatThamChien(7);
        Assert.False(tau.CheckFullNhanVatThamChien());
        tau.SetNhanVatThamChien(8);
        Assert.True(tau.CheckFullNhanVatThamChien());
        Assert.Equal(new[] { 7, 8, 0 }, tau.GetNhanVatThamChien());

        tau.CheckAndClearNhanVatThamChien(7);
        Assert.Equal(new[] { 0, 8, 0 }, tau.GetNhanVatThamChien());
    }

    [Fact]
    public void BloodBattlePageShowsTheReplyAndOffersItsRewards()
    {
        BuildScene();
        HuyetChienPage page = new GameObject("HuyetChien").AddComponent<HuyetChienPage>();
        var response = new HTTPGetHuyetChienInfoResponse();
        response.Profile = new HuyetChienProfile { Level = 12, LastSao = 5, NumWarrior = 4 };
        response.Top = 3;
        response.PhanThuong = new HTTPDanhSachPhanThuongResponse();

        page.SetGUI(response);
        Assert.Equal("12", page.m_levelLabel.text);
        Assert.Equal("5", page.m_saoLabel.text);
        Assert.Equal("3", page.m_topLabel.text);
        // An empty PhanThuongList keeps the reward button hidden. Adding one reward and calling
        // SetGUI again must show the button, so SetGUI refreshes it on every call.
        Assert.False(page.m_nhanThuongBt.activeSelf);

        response.PhanThuong.PhanThuongList.Add(new HTTPDanhSachPhanThuongResponse.PhanThuong());
        page.SetGUI(response);
        Assert.True(page.m_nhanThuongBt.activeSelf);
    }
}
