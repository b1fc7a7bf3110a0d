/*
 * Checks home-screen buttons, the item-use refill popup and the new-hero popup in a scene built by
 * BuildScene, with no GameSession and no server. Each test calls BuildScene first, which resets
 * the engine, adds the GameManager and frame objects, seeds the cached user info with a level and
 * runs one frame. Buttons are pressed by SendMessage on a form's object, and results are read from
 * GameManager.ActiveForm or from a popup's static instance.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The rules the game's own screens and popups add where a job rests on them. The scene is the
// one the Player builds; no server is needed for these.
[Collection("Scene")]
public class FormsTests
{
    static void BuildScene(int level)
    {
        // Reset comes before any object is added, so this test's GameManager and frame are not
        // built on top of the previous test's scene.
        Engine.Reset();
        new GameObject("GameManager").AddComponent<GameManager>();
        new GameObject("GameFrame").AddComponent<UIWidget>();
        var data = new HTTPGetUserInfoResponse();
        data.Account.Level = level;
        // The account data is in place before the frame runs, so that frame already sees the given
        // level.
        HTTP.Instance.UserInfo.Data = data;
        Engine.Frame();
    }

    static void ShowHome()
    {
        GameManager.Instance.ActiveForm = FormName.HomeForm;
    }

    [Fact]
    public void HomeFormButtonsReachTheirScreens()
    {
        BuildScene(10);
        var targets = new Dictionary<string, FormName>
        {
            { "OnVatPhamClick", FormName.VatPhamTieuThuForm },
            { "OnTrangBiClick", FormName.TrangBiForm },
            { "OnNhanVatClick", FormName.NhanVatForm },
            { "OnBanBeClick", FormName.BanBeForm },
            { "OnMailClick", FormName.MailForm },
            { "OnTroChuyenClick", FormName.TroChuyenForm },
            { "OnSettingsClick", FormName.SettingsForm },
            { "OnVoLamPhoClick", FormName.VoLamPhoForm },
            { "OnChanKhiClick", FormName.ChanKhiForm },
            { "OnKimChamClick", FormName.KimChamForm },
            { "OnKhauQuyetClick", FormName.KhauQuyetForm },
        };
        // The home form is shown again before each press, so every handler runs from the home
        // screen and not from the screen the previous press opened.
        foreach (var pair in targets)
        {
            ShowHome();
            GameManager.Instance.FormDictionary[FormName.HomeForm].gameObject.SendMessage(pair.Key);
            Assert.Equal(pair.Value, GameManager.Instance.ActiveForm);
        }

        ShowHome();
        // The top-up button opens a popup rather than a form, so it is checked through the popup's
        // instance instead of ActiveForm.
        GameManager.Instance.FormDictionary[FormName.HomeForm].gameObject.SendMessage("OnNapScoinClick");
        Assert.True(NapScoinPopup.instance != null);
    }

    [Fact]
    public void TurnRefillOfferShowsWhatItsCallerPassed()
    {
        BuildScene(10);
        // The message, the price 50 and the usage note must reach the labels unchanged, with the
        // price shown as the text "50".
        SuDungVatPhamPopup.Create("Đã hết điểm thể lực.", "VP_GaQuay", -1, 50, "(Hôm nay đã dùng 1 lần)");

        SuDungVatPhamPopup popup = SuDungVatPhamPopup.instance;
        Assert.Equal("Đã hết điểm thể lực.", popup.messageLabel.text);
        Assert.Equal("50", popup.giaVangLabel.text);
        Assert.Equal("(Hôm nay đã dùng 1 lần)", popup.soLanLabel.text);
        Assert.True(popup.transform.parent == GameManager.Instance.popupRoot.transform);
    }

    [Fact]
    public void BuyingTurnsWithTooLittleGoldOpensTheTopUpPromptInstead()
    {
        BuildScene(10);
        // Gold 10 is below the price 50 passed next, so pressing yes cannot pay.
        HTTP.Instance.UserInfo.Data.Account.Vang = 10;
        SuDungVatPhamPopup.Create("Đã hết điểm thể lực.", "VP_GaQuay", -1, 50, string.Empty);

        SuDungVatPhamPopup.instance.gameObject.SendMessage("OnYesClick");

        Assert.True(NapXuPopup.instance != null);
        // The item popup closes as the top-up popup opens, so its instance is null.
        Assert.True(SuDungVatPhamPopup.instance == null);
    }

    [Fact]
    public void RecruitingSoulShardsShowsTheirCountAndNoHeroButtons()
    {
        BuildScene(10);
        ConfigManager.instance.nhanVatCfgs["NV_Test"] = new NhanVatCfg { TenHienThi = "Đệ tử thử", Hang = 2 };
        var eventItems = new List<HTTPLayNhanVatRespone.EventHonItem>
        {
            new HTTPLayNhanVatRespone.EventHonItem { Name = "VP_Test", Count = 2 }
        };

        // With count 3, the name gets the shard suffix and x3, the event item is listed with its
        // count of 2, and the hero buttons are hidden.
        NhanVatPopup.CreateOnGetNewNhanVat("NV_Test", 3, eventItems, 0);

        NhanVatPopup popup = NhanVatPopup.instance;
        Assert.Equal("Đệ tử thử tàn hồn x3", popup.nameLabel.text);
        Assert.Contains("+ 2 VP_Test", popup.descLabel.text);
        Assert.False(popup.buttonGroup.activeSelf);
    }
}
