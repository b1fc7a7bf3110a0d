/*
 * Checks that the game's enums hold the values other code relies on: config and server JSON parsed
 * into them through LitJson, bit positions shared between flag enums and read with
 * KyNgoForm.CheckFlag, and each FormName matching a form class.
 */
using System;
using System.Collections.Generic;
using LitJson;
using Xunit;

// The rules the game's own enums carry where a job rests on them.
public class EnumRulesTests
{
    [Fact]
    public void ConfigStatNamesParseIntoChiSoCoBan()
    {
        // the skill config as ConfigManager reads it: names in any case
        var cfgs = JsonMapper.ToObject<Dictionary<string, VoCongCfg>>(
            "{\"VC_A\":{\"LoaiStr\":\"buachu\",\"LoaiPhuTroStr\":\"PhongBao\",\"LoaiPhuTroStr2\":\"noiluc\"}}");
        // Lowercase names such as "buachu" still map to BuaChu, so parsing ignores case for these
        // fields.
        Assert.Equal(LoaiVoCong.BuaChu, cfgs["VC_A"].LoaiVoCong);
        Assert.Equal(ChiSoCoBan.PhongBao, cfgs["VC_A"].LoaiPhuTro);
        Assert.Equal(ChiSoCoBan.NoiLuc, cfgs["VC_A"].LoaiPhuTro2);
    }

    [Fact]
    public void ServerErrorCodeZeroIsOk()
    {
        var response = JsonMapper.ToObject<HTTPMoveMeCungResponse>("{\"ErrorCode\":0,\"ViTriMoiTileStyle\":3}");
        Assert.Equal(HTTP_ERROR_CODE.OK, response.ErrorCode);
        // The tile style arrives as the number 3 and must read as ETS_TUONG_TREN.
        Assert.Equal(ETileStyle.ETS_TUONG_TREN, response.ViTriMoiTileStyle);
    }

    [Fact]
    public void MazeWallBitBlocksTheMoveAndReadsTheSameForTheTile()
    {
        var info = new HTTPMeCungInfo();
        info.RaiseFlag(0, ETileStyle.ETS_OPEN);
        Assert.True(info.CanMoveTo(1));

        info.RaiseFlag(1, ETileStyle.ETS_TUONG_TRAI);
        // The wall raised on tile 1 blocks the same move that was allowed while only tile 0 was
        // raised as open.
        Assert.False(info.CanMoveTo(1));
        // the tile view reads the same int through KyNgoForm's names
        Assert.True(KyNgoForm.CheckFlag(info.MeCungData[1], (int)KyNgoForm.TILE_STYLE.WALL_LEFT));
        Assert.False(KyNgoForm.CheckFlag(info.MeCungData[1], (int)KyNgoForm.TILE_STYLE.ACTIVE));
    }

    [Fact]
    public void TanThuFlagsFitTheAccountIntAndKeepClearOfTetAndFirstTopUpBits()
    {
        foreach (TanThuFlagEnum f in Enum.GetValues(typeof(TanThuFlagEnum)))
        {
            int bit = (int)f;
            Assert.InRange(bit, 0, 31);
            // Bit 11 must stay unused by these flags, and the TetAmLich_ names must fill the range
            // 20 through 26 with no other flag inside it.
            Assert.NotEqual(11, bit);
            bool tet = f.ToString().StartsWith("TetAmLich_");
            Assert.Equal(tet, bit >= 20 && bit <= 26);
        }
        int claimed = 1 << (int)TanThuFlagEnum.TanThuLenCap3;
        // TanThuLenCap3 and GapThuVuong share one bit, so setting one reads as the other, while
        // TanThuLenCap5 has a bit of its own.
        Assert.True(KyNgoForm.CheckFlag(claimed, (int)TanThuFlagEnum.GapThuVuong));
        Assert.False(KyNgoForm.CheckFlag(claimed, (int)TanThuFlagEnum.TanThuLenCap5));
    }

    [Fact]
    public void EveryFormNameNamesAFormClass()
    {
        foreach (FormName f in Enum.GetValues(typeof(FormName)))
        {
            // Assembly.GetType takes a full type name, so each form class must be declared outside
            // any namespace and in BaseForm's assembly.
            Type t = typeof(BaseForm).Assembly.GetType(f.ToString());
            Assert.True(t != null && typeof(BaseForm).IsAssignableFrom(t), f.ToString());
        }
    }
}
