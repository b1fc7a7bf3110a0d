using System;

public class HTTPDanhDongNhanResponse  {

    /// <summary>
    /// Khoi tao tra ve
    /// </summary>
    public HTTPDanhDongNhanResponse()
    {
        PhanThuong = new HTTPDanhSachPhanThuongResponse();
    }
    /// <summary>
    /// Gets or sets the dong nhan response.
    /// </summary>
    public HTTPDongNhanResponse DongNhanResponse { get; set; }
    /// <summary>
    /// The battle replay
    /// </summary>
    public KetQuaTranDau BattleReplay { get; set; }
    /// <summary>
    /// Phan thuong
    /// </summary>
    public HTTPDanhSachPhanThuongResponse PhanThuong { get; set; }
    /// <summary>
    /// thuong ton gan nhat
    /// </summary>
    public long LastThuongTon { get; set; }

    /// <summary>
    /// The _error code
    /// </summary>
    public HTTP_ERROR_CODE ErrorCode { get; set; }
    /// <summary>
    /// The _error MSG
    /// </summary>
    public String ErrorMsg { get; set; }
}
