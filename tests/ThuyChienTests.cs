/*
 * Naval battle tests run through the page that KyNgoForm holds for the naval button. OpenPage
 * enters the game and opens that page, and LineUp puts the formation's heroes aboard and drags the
 * three ships onto rows. SetSail adds an eighth hero before both steps and then starts the battle.
 * Several tests edit the server's state between steps to force a case. They then wait for the text
 * the page prints and check the saved values.
 */
using UnityEngine;
using Xunit;

// The naval battle (job Q23), driven as a player drives it from the Kỳ ngộ button.
public class ThuyChienTests
{
    static ThuyChienPage Page
    {
        // Fetched anew on each use from the form dictionary, so it works only once KyNgoForm
        // exists.
        get { return ((KyNgoForm)GameManager.Instance.FormDictionary[FormName.KyNgoForm]).GetObjPage(KyNgoButton.EKyNgoBtnType.EKN_THUY_CHIEN).GetComponent<ThuyChienPage>(); }
    }

    static HTTPGetUserInfoResponse Data(GameSession game)
    {
        return game.Server.World.FindAccount("daihiep").Data;
    }

    // The three ships' eight cabins need eight heroes in the formation: daihiep's seven and one
    // more, in slots opened for them.
    static void EightInFormation(GameSession game)
    {
        lock (game.Server.World)
        {
            HTTPGetUserInfoResponse d = Data(game);
            // Hero 1305 is added so that slots 3 to 8 can each be given an id directly, without
            // the picker.
            d.NhanVat.Add(new HTTPGetUserInfoResponse.nhanvat { Id = 1305, Name = "NV_PhongThanhDuong", Level = 2 });
            HTTPGetUserInfoResponse.doihinh dh = d.DoiHinh;
            dh.Slot3 = 1401; dh.Slot4 = 1301; dh.Slot5 = 1302; dh.Slot6 = 1303; dh.Slot7 = 1304; dh.Slot8 = 1305;
        }
    }

    static void GiveItem(GameSession game, string name)
    {
        lock (game.Server.World)
        {
            // The id is 9000 plus the name's length, so VP_ThuyChien_HoiMauAll, with 22
            // characters, gets id 9022.
            Data(game).VatPhamTieuThu.Add(new HTTPGetUserInfoResponse.vatphamtieuthu { ID = 9000 + name.Length, Name = name, Quantity = 1 });
        }
    }

    static HTTPBanTauInfo Info(GameSession game)
    {
        lock (game.Server.World)
        {
            // The lock is released on return, so callers that edit the result take the lock again
            // themselves, as the tests below do.
            return game.Server.World.ThuyChienInfo(game.Server.World.FindAccount("daihiep"));
        }
    }

    static void OpenPage(GameSession game)
    {
        game.EnterGame();
        // The card-flip popup is only waited for here, not closed, before the menu click.
        game.WaitFor("== popup LatTheBaiPopup");
        game.Do("click MenuGroup OnKyNgoBtnClick");
        game.WaitFor("== form KyNgoForm ==");
        // Nth gives the index of the KyNgoButton of the naval type, which is turned into the #n
        // address that the click needs.
        game.Do("click KyNgoButton#" + GameSession.Nth<KyNgoButton>(b => b.Type == KyNgoButton.EKyNgoBtnType.EKN_THUY_CHIEN) + " OnClick");
        game.WaitFor("m_cuDiemName: Hải đảo Đông Hải");
    }

    // The line-up: the heroes of the formation put aboard, the ships dragged onto rows 1 to 3.
    static void LineUp(GameSession game)
    {
        game.Do("click ThuyChienPage XepDoiHinhClick");
        Engine.RunUntil(() => Page.m_xepDoiHinhScene.activeSelf, 10);
        game.Do("click ThuyChienPage XepDeTuClick");
        for (int i = 0; i < 3; i++)
        {
            // Ship i is dragged 0 across and -105*i down, so the three ships move by 0, -105 and
            // -210 onto rows 1 to 3.
            game.Do("drag TauChienItem#" + GameSession.Nth<TauChienItem>(t => t == Page.m_listTauChienXDH[i]) + " 0 " + (-105 * i));
        }
    }

    static void SetSail(GameSession game)
    {
        EightInFormation(game);
        OpenPage(game);
        LineUp(game);
        game.Do("click ThuyChienPage StartThuyChienClick");
        Engine.RunUntil(() => Page.m_thuyChienScene.activeSelf, 10);
        Assert.True(Page.m_thuyChienScene.activeSelf);
    }

    [Fact]
    public void ThePageShowsTheDaysBaseAndPoints()
    {
        using var game = new GameSession();
        OpenPage(game);
        string screen = game.WaitFor("m_soTauConLaiValue: 3 tàu địch");
        Assert.Contains("m_chienTichValue: 0", screen);
        Assert.True(Page.m_gateScene.activeSelf);
    }

    [Fact]
    public void TheFleetSetsSailAndAShotHitsTheEnemyShownOnItsBoard()
    {
        using var game = new GameSession();
        SetSail(game);
        HTTPBanTauInfo info = Info(game);
        Assert.Equal(HTTPBanTauInfo.BanTauState.STARTED, info.State);
        Assert.Equal(2, info.SoLuotBanTauConLai);
        // Slot6 was given hero 1303, and the line-up is expected to seat it in the second own
        // ship's third cabin.
        Assert.Equal(1303, info.NguoiChoi.Tau2.Nv3.NvID);

        // A shot at the first enemy ship's first cabin.
        int viTri = info.May.Tau1.Vitri1;
        float mau = info.May.Tau1.Nv1.Mau;
        // Vitri numbers enemy cells from 1 in rows of five, 105 apart, with y going down. For
        // example, Vitri 7 gives column 6 % 5 = 1 and row 6 / 5 = 1, so the cell sits at (105,
        // -105, -1), and localPosition must match exactly.
        Vector3 o = new Vector3((viTri - 1) % 5 * 105, -((viTri - 1) / 5) * 105, -1);
        game.Do("click OThuyChienItem#" + GameSession.Nth<OThuyChienItem>(t => t.transform.parent == Page.m_itemRootDich.transform && t.transform.localPosition == o) + " OnClick");
        // A nonzero NguoiChoiFlag is the signal waited for after the shot.
        Engine.RunUntil(() => Info(game).NguoiChoiFlag != 0, 10);
        float left = Info(game).May.Tau1.Nv1.Mau;
        Assert.True(left < mau);
        // The board shows left + 0.5 rounded to an integer, so a health of 37.2 shows as 38.
        game.WaitFor("m_mauLabel0: " + Mathf.RoundToInt(left + 0.5f));

        // The rest fought out: the shots played back, then the end of the battle told.
        Engine.Run(2);
        game.Do("click ThuyChienPage AutoBanTauClick");
        Engine.RunUntil(() => Info(game).State == HTTPBanTauInfo.BanTauState.FINISH, 10);
        Engine.Run(15);
        // A DiemDatDuocTrongNgay of 1 is read as a win. The end message and the silver balance
        // expected then follow from that outcome.
        bool won = Info(game).DiemDatDuocTrongNgay == 1;
        game.WaitFor(won ? "Chúc mừng chưởng môn tiêu diệt hết tàu địch" : "Chưởng môn đã bị trọng thương", 120);
        Assert.Equal(won ? 60000 : 50000, Data(game).Account.Bac);
    }

    [Fact]
    public void ASupplyHealsTheShipChosen()
    {
        using var game = new GameSession();
        GiveItem(game, "VP_ThuyChien_HoiMauAll");
        SetSail(game);
        lock (game.Server.World)
        {
            // The second cabin of the first own ship drops to 1 health so that the heal is
            // visible.
            Info(game).NguoiChoi.Tau1.Nv2.Mau = 1;
        }
        game.Do("click ThuyChienPage RequestUseVPHoiMauAll");
        game.WaitFor("Lựa chọn một tàu cần hồi máu");
        game.Do("click MessagePopup OnOKClick");
        // After the prompt is confirmed, clicking a cabin of the first own ship picks that ship
        // for the heal.
        game.Do("click TauChienItem#" + GameSession.Nth<TauChienItem>(t => t == Page.m_listTauChienTa[0]) + " OnKhoang2Click");
        game.WaitFor("Hồi máu thuyền ta thành công");
        Ship tau = Info(game).NguoiChoi.Tau1;
        Assert.Equal(tau.Nv2.MaxMau, tau.Nv2.Mau);
        // The single item given is used up and its entry removed, not left at zero.
        Assert.Null(Data(game).VatPhamTieuThu.Find(v => v.Name == "VP_ThuyChien_HoiMauAll"));
    }

    [Fact]
    public void TheRankingShowsTheTitleAndItsHolders()
    {
        using var game = new GameSession();
        OpenPage(game);
        game.Do("click ThuyChienPage BangXepHangClick");
        game.WaitFor("m_danhHieuLabel: Chuẩn Đô đốc");
        Assert.Contains("m_chienTichLabel: 40", game.Show());
        game.Do("click XepHangThuyChienPopup OnDanhHieuClick");
        string screen = game.WaitFor("m_danhHieuDesc: Chuẩn Đô Đốc");
        string kiemThanh = game.Server.World.FindAccount("kiemthanh").Data.Account.DisplayName;
        // kiemthanh's name, prefixed by a dot, must be listed before daihiep's.
        Assert.True(screen.IndexOf("." + kiemThanh) < screen.IndexOf("." + Data(game).Account.DisplayName));
        Assert.Contains("m_diemLabel: 45", screen);
    }

    [Fact]
    public void SettingSailWithNoTurnLeftAndTooLittleGoldIsRefused()
    {
        using var game = new GameSession();
        EightInFormation(game);
        OpenPage(game);
        LineUp(game);
        lock (game.Server.World)
        {
            Info(game).SoLuotBanTauConLai = 0;
            // No turns are left and 5 gold is below the 20 the refusal names, so neither path to
            // sailing is open.
            Data(game).Account.Vang = 5;
        }
        game.Do("click ThuyChienPage StartThuyChienClick");
        game.WaitFor("Chưởng môn đã hết lượt thủy chiến hôm nay và không đủ 20 vàng để mua thêm lượt.");
        // The refusal leaves the state at BUILD_DH and the gold untouched.
        Assert.Equal(HTTPBanTauInfo.BanTauState.BUILD_DH, Info(game).State);
        Assert.Equal(5, Data(game).Account.Vang);
    }

    [Fact]
    public void FiringBeforeTheBattleStartsIsRefused()
    {
        using var game = new GameSession();
        OpenPage(game);
        // Only the gate scene is showing, so there is no battle for auto-fire to act on.
        game.Do("click ThuyChienPage AutoBanTauClick");
        game.WaitFor("Trận thủy chiến chưa bắt đầu.");
    }

    [Fact]
    public void ASupplyNoLongerHeldIsRefused()
    {
        using var game = new GameSession();
        GiveItem(game, "VP_ThuyChien_TangHoaLuc");
        SetSail(game);
        lock (game.Server.World)
        {
            // The item is removed after sailing, so the page still offers it while the server no
            // longer holds it.
            Data(game).VatPhamTieuThu.RemoveAll(v => v.Name == "VP_ThuyChien_TangHoaLuc");
        }
        game.Do("click ThuyChienPage UseVPTangHoaLuc");
        game.WaitFor("Chưởng môn không có vật phẩm này.");
    }
}
