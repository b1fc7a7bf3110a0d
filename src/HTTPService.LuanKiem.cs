/*
 * Holds LuanKiem request and response data as auto-properties with no logic. Requests carry AId
 * and Token, most with a ServerID. HTTPLuanKiemRequest adds EnemyId, EnemyServerID and BotId, and
 * HTTPLuanKiemResponse echoes them back with a star byte, a KetQuaTranDau replay, a BattleReward
 * and refreshed user and board data. The board response nests AnhHungThiep and DoiDiemNPC entries,
 * and the ranking response nests BXHLuanKiemItem entries with their own PhanThuong lists.
 * Auto-properties have no initializers, so their strings and lists start null, unlike the eagerly
 * created lists in the ranking types.
 */
using System;
using System.Collections.Generic;

public class HTTPLuanKiemBangRequest
{
    public HTTPLuanKiemBangRequest()
    {
    }

    public int AId { get; set; }

    public string Token { get; set; }

    public int ServerID { get; set; }
}

public class HTTPLuanKiemBangResponse
{
    public HTTPLuanKiemBangResponse()
    {
    }

    public List<AnhHungThiep> AnhHungBang { get; set; }

    public int ThuHang { get; set; }
    public int DiemTichLuy { get; set; }
    public int LuotLuanKiem { get; set; }
    /// <summary>
    /// An unset DateTime auto-property is DateTime.MinValue, not null, so use that value to test
    /// for "not set".
    /// </summary>
    public DateTime lastTimeGetDiem { get; set; }
    /// <summary>
    /// Seven int properties, one for each tier from Top1000 down to Top1. Each is 0 until set, and
    /// nothing here limits them to 0 or 1.
    /// </summary>
    public int GetRewardTop1000 { get; set; }
    public int GetRewardTop500 { get; set; }
    public int GetRewardTop200 { get; set; }
    public int GetRewardTop100 { get; set; }
    public int GetRewardTop50 { get; set; }
    public int GetRewardTop10 { get; set; }
    public int GetRewardTop1 { get; set; }
    public DoiDiemNPC NPC1 { get; set; }
    public DoiDiemNPC NPC2 { get; set; }

    public HTTP_ERROR_CODE ErrorCode { get; set; }
    public string ErrorMsg { get; set; }

    public class AnhHungThiep
    {
        public AnhHungThiep()
        {
        }

        public int Id { get; set; }

        public int ServerID { get; set; }

        public int BotId { get; set; }

        public int Level { get; set; }

        public int ThuHang { get; set; }

        public int Diem { get; set; }

        public bool IsCuuDinh { get; set; }

        public string TenMonPhai { get; set; }

        public string NhanVatDaiDien1 { get; set; }

        public string NhanVatDaiDien2 { get; set; }

        public string NhanVatDaiDien3 { get; set; }

        public int NhanVatDaiDien1HK { get; set; }

        public int NhanVatDaiDien2HK { get; set; }

        public int NhanVatDaiDien3HK { get; set; }
    }

    public class DoiDiemNPC
    {
        public DoiDiemNPC()
        {
        }

        public string CodeName { get; set; }
        public int DiemThuongCanDoi { get; set; }
        public int BoiDuongDan { get; set; }
    }
}

public class HTTPLuanKiemRequest
{
    public HTTPLuanKiemRequest()
    {
    }

    public int AId { get; set; }

    public string Token { get; set; }

    public int ServerID { get; set; }

    public int EnemyId { get; set; }

    public int EnemyServerID { get; set; }

    public int BotId { get; set; }
}

public class HTTPLuanKiemResponse
{
    public HTTPLuanKiemResponse()
    {
    }

    public int EnemyId { get; set; }

    public int BotId { get; set; }
    public int EnemyServerID { get; set; }
    /// <summary>
    /// Stored as a byte, so only values 0 through 255 fit.
    /// </summary>
    public byte star { get; set; }

    public KetQuaTranDau BattleReplay { get; set; }
    public BattleReward Reward { get; set; }
    public HTTPGetUserInfoResponse UpdateUserInfo { get; set; }
    /// <summary>
    /// Holds a whole HTTPLuanKiemBangResponse, so one reply can return the updated board next to
    /// the battle result.
    /// </summary>
    public HTTPLuanKiemBangResponse UpdateBangLuanKiemInfo { get; set; }

    public HTTP_ERROR_CODE ErrorCode { get; set; }
    public string ErrorMsg { get; set; }
}

public class HTTPRefreshDiemLuanKiemRequest
{
    public HTTPRefreshDiemLuanKiemRequest()
    {
    }

    public int AId { get; set; }

    public string Token { get; set; }

    public int ServerID { get; set; }
}

public class HTTPRefreshDiemLuanKiemResponse
{
    public HTTPRefreshDiemLuanKiemResponse()
    {
    }

    public int DiemTichLuy { get; set; }
    public DateTime LastTimeGetDiem { get; set; }

    public HTTP_ERROR_CODE ErrorCode { get; set; }
    public string ErrorMsg { get; set; }
}

public class HTTPBXHLuanKiemResponse
{
    /// <summary>
    /// A public field built at construction, so ListBXHItem is an empty list rather than null on a
    /// new response, unlike the auto-property lists in HTTPLuanKiemBangResponse.
    /// </summary>
    public List<BXHLuanKiemItem> ListBXHItem = new List<BXHLuanKiemItem>();

    public HTTPBXHLuanKiemResponse()
    {
    }

    public string ThongBao { get; set; }

    public HTTP_ERROR_CODE ErrorCode { get; set; }
    public string ErrorMsg { get; set; }

    public class BXHLuanKiemItem
    {
        /// <summary>
        /// Created per item, so each BXHLuanKiemItem owns its own list unless the setter assigns a
        /// shared one.
        /// </summary>
        private List<HTTPDanhSachPhanThuongResponse.PhanThuong> _listPhanThuong =
            new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();

        public BXHLuanKiemItem()
        {
        }

        public List<HTTPDanhSachPhanThuongResponse.PhanThuong> ListPhanThuong
        {
            get { return _listPhanThuong; }
            set { _listPhanThuong = value; }
        }

        public int AID { get; set; }

        public int ServerID { get; set; }

        public int DiemTichLuy { get; set; }

        public string DisplayName { get; set; }
    }
}

public class HTTPDoiThuongLuanKiemRequest
{
    public HTTPDoiThuongLuanKiemRequest()
    {
    }

    public int AId { get; set; }

    public string Token { get; set; }

    public string NPC { get; set; }
}

public class HTTPDoiThuongLuanKiemResponse
{
    public HTTPDoiThuongLuanKiemResponse()
    {
    }

    public int DiemTichLuy { get; set; }

    public HTTPDanhSachPhanThuongResponse PhanThuong { get; set; }

    public HTTP_ERROR_CODE ErrorCode { get; set; }
    public string ErrorMsg { get; set; }
}

public class HTTPLinhThuongLuanKiemRequest
{
    public HTTPLinhThuongLuanKiemRequest()
    {
    }

    public int AId { get; set; }

    public string Token { get; set; }
}
