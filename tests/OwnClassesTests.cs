/*
 * Exercises the shared Aes cipher and ConfigManager loading. One test round-trips JSON through two
 * separate Aes instances. The others feed ReadAllCfg a small set of JSON texts, then check the
 * parsed config classes and the upgrade cost and odds that OtherCfg derives from them.
 * ConfigManager.instance is a static, so the class saves it on construction and puts it back in
 * Dispose; xUnit builds and disposes one instance per test, so each test leaves the previous
 * instance in place.
 */
using Xunit;

// The game's own cipher and config classes, which the game and the game server stand-in share.
public class OwnClassesTests : System.IDisposable
{
    readonly ConfigManager before = ConfigManager.instance;

    public void Dispose()
    {
        ConfigManager.instance = before;
    }

    [Fact]
    public void CipherTextOfOneInstanceReadsBackWithAnother()
    {
        string json = "{\"User\":\"chuongmon\",\"Msg\":\"Đệ tử xin ghi nhớ.\"}";

        string cipherText = new Aes().Encrypt(json);

        // Base64-decoding the cipher text and comparing it with the input shows the text was
        // transformed, not merely re-encoded.
        Assert.NotEqual(json, System.Text.Encoding.UTF8.GetString(System.Convert.FromBase64String(cipherText)));
        // Decrypting with a fresh instance shows the result needs no state from the instance that
        // encrypted it.
        Assert.Equal(json, new Aes().Decrypt(cipherText));
    }

    /// <summary>
    /// Builds a fresh ConfigManager, installs it as the static instance and fills it through
    /// ReadAllCfg with thirteen texts in the order ReadAllCfg takes them; an empty JSON object or
    /// array fills each section these tests do not read, and the last argument is a CRLF-separated
    /// text.
    /// </summary>
    static ConfigManager ReadSmallConfig()
    {
        string trangBi = "{\"VK_Kiem\":{\"TenHienThi\":\"Kiếm\",\"Hang\":4,\"CoSo\":10,\"TangTruong\":2,\"MoTa\":\"Thanh kiếm\"}}";
        string voCong = "{\"VC_A\":{\"TenHienThi\":\"Chưởng A\",\"Hang\":2,\"CoSo\":5,\"TangTruong\":1,\"MoTa\":\"A\"},"
            + "\"VC_B\":{\"TenHienThi\":\"Chưởng B\",\"Hang\":4,\"CoSo\":5,\"TangTruong\":1,\"MoTa\":\"B\"}}";
        string giangHo = "[{\"TenHienThi\":\"Nhập Giang Hồ\",\"HoiThoaiList\":[{\"NhanVatCode\":\"\",\"NoiDung\":\"Đệ tử xin ghi nhớ.\"}]}]";
        string other = "{\"NhanVatMaxExp\":[100,150],\"TenHienThiTienTo\":[\"Độc Cô\"],\"TenHienThiHauTo\":[\"Kiếm Khách\"],\"BotTienTo\":[\"Ẩn Sĩ\"],"
            + "\"MaxLevelBuffLienMinh\":10,\"LayNhanVat1_Gia\":20,"
            + "\"AmKhiCfg\":{\"DAmKhi\":{\"AK_Phong\":{\"TenHienThi\":\"Phong\",\"MoTaDacBiet\":\"+{0}%\",\"ChiSoCong\":12.5,\"ChiSoDacBiet\":[1,2]}},"
            + "\"TangTruongChiSoAmKhi\":{\"Tim\":[{\"ChiSoType\":1,\"ChiSo\":3}]}},"
            + "\"UpgradeTrangBiCost\":[[400],[300],[200],[100,200]],\"ThamNgoDiemHang\":[40,20,10,5],\"ThamNgoDiemCan\":[1,2]}";
        string vatPham = "{\"VP_GaQuay\":{\"TenHienThi\":\"Gà Quay\",\"MoTa\":\"Hồi thể lực\",\"Loai\":1,\"GiaVang\":10,\"BanTrongShop\":true,\"Dung10Lan\":true}}";
        string huyetChien = "{\"NPCTeams\":[],\"Level\":[],\"CuaAi\":[]}";

        ConfigManager.instance = new ConfigManager();
        ConfigManager.instance.ReadAllCfg(trangBi, voCong, "{}", giangHo, other, "{}", vatPham, huyetChien, "[]", "[]", "{}", "{}", "lừa đảo\r\nhack");
        return ConfigManager.instance;
    }

    [Fact]
    public void ReadAllCfgFillsTheConfigClassesFromTheirTexts()
    {
        ConfigManager cfg = ReadSmallConfig();

        Assert.Equal("Đệ tử xin ghi nhớ.", cfg.giangHoCfgs[0].HoiThoaiList[0].NoiDung);
        // NhanVatMaxExp [100,150] is read as floats, so index 1 gives 150f.
        Assert.Equal(150f, cfg.otherCfg.NhanVatMaxExp[1]);
        // Each name list has one entry, so index 0 gives BotTienTo, TenHienThiTienTo and
        // TenHienThiHauTo joined by spaces.
        Assert.Equal("Ẩn Sĩ Độc Cô Kiếm Khách", cfg.GetRandomBotName(0));
        OtherCfg.AmKhiConfig.AmKhiConfigData amKhi = cfg.otherCfg.AmKhiCfg.DAmKhi["AK_Phong"];
        // CodeName is absent from the JSON; the expected value is the dictionary key.
        Assert.Equal("AK_Phong", amKhi.CodeName);
        Assert.Equal(12.5f, amKhi.ChiSoCong);
        // ChiSoType 1 in the JSON is expected to map to ChiSoCoBan.Cong.
        Assert.Equal(ChiSoCoBan.Cong, cfg.otherCfg.AmKhiCfg.TangTruongChiSoAmKhi["Tim"][0].ChiSoType);
        VatPhamTieuThuCfg gaQuay = cfg.vatPhamTieuThuCfgs["VP_GaQuay"];
        Assert.Equal("VP_GaQuay", gaQuay.CodeName);
        // Loai 1 is expected to map to DUNG_ONJECT.
        Assert.Equal(VatPhamTieuThuConst.VPTieuThuType.DUNG_ONJECT, gaQuay.Loai);
        Assert.True(gaQuay.BanTrongShop && gaQuay.Dung10Lan && gaQuay.GiaVang == 10);
        Assert.True(cfg.otherCfg.IsValid());
    }

    [Fact]
    public void UpgradeCostAndOddsComeFromTheConfigAndEndAtTheMaximumLevel()
    {
        OtherCfg other = ReadSmallConfig().otherCfg;

        // VK_Kiem has grade 4 and the expected costs line up with the fourth UpgradeTrangBiCost
        // row [100,200]: level 2 reads 200, and level 3, past the end of that row, gives -1.
        Assert.Equal(200, other.GetUpgradeTrangBiCost("VK_Kiem", 2));
        Assert.Equal(-1, other.GetUpgradeTrangBiCost("VK_Kiem", 3));
        // VC_A (grade 2, level 1) needs 1 x 20 points; VC_B (grade 4) gives 5 a level.
        Assert.Equal(50f, other.GetUpgradeVoCongXacSuat("VC_A", 1, "VC_B", 2, string.Empty, 0, string.Empty, 0, string.Empty, 0, string.Empty, 0));
        // Sacrificing VC_A at level 1 (20 points) and VC_B at level 1 (5) gives 25 of the 20
        // needed, yet the expected odds stop at 100.
        Assert.Equal(100f, other.GetUpgradeVoCongXacSuat("VC_A", 1, "VC_A", 1, "VC_B", 1, string.Empty, 0, string.Empty, 0, string.Empty, 0));
        // ThamNgoDiemCan has entries for two levels only, so level 3 is expected to give -1.
        Assert.Equal(-1f, other.GetUpgradeVoCongXacSuat("VC_A", 3, "VC_B", 1, string.Empty, 0, string.Empty, 0, string.Empty, 0, string.Empty, 0));
    }
}
