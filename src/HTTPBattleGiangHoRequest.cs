public class HTTPBattleGiangHoRequest {

    public int aid;
    public string token;
    /// <summary>
    /// số thứ tự trong danh sách giang hộ
    /// </summary>
    public byte giangHoIdx;
    /// <summary>
    /// số thứ tự trong danh sách nhiệm vụ
    /// </summary>
    public byte nhiemVuIdx;
}
