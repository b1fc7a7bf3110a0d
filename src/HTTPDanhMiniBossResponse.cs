/*
 * Bundles an HTTPMiniBossResponse, a KetQuaTranDau, an HTTPDanhSachPhanThuongResponse, a long
 * LastThuongTon, and an error code and message; every reference starts null.
 */
using UnityEngine;

public class HTTPDanhMiniBossResponse
{
    public HTTPDanhMiniBossResponse()
    {

    }
    public HTTPMiniBossResponse MiniBossResponse { get; set; }
    public KetQuaTranDau BattleReplay { get; set; }
    public HTTPDanhSachPhanThuongResponse PhanThuong { get; set; }
    public long LastThuongTon { get; set; }
    public HTTP_ERROR_CODE ErrorCode { get; set; }
    public string ErrorMsg { get; set; }

}
