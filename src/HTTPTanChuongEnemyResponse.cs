using System.Collections.Generic;

public class HTTPTanChuongEnemyResponse
{
    public HTTPTanChuongEnemyResponse()
    {

    }
    public string TenBiKip { get; set; }
    /// <summary>
    /// Danh sách doi thu
    /// </summary>
    /// <value></value>
    public List<DoiThuTanChuong> DanhSachDoiThu { get; set; }
    /// <summary>
    /// Gets or sets the error code.
    /// </summary>
    /// <value>The error code.</value>
    public HTTP_ERROR_CODE ErrorCode { get; set; }
    /// <summary>
    /// Gets or sets the error message.
    /// </summary>
    /// <value>The error message.</value>
    public string ErrorMsg { get; set; }

    /// <summary>
    /// doi thu  tranh cuop bi kip
    /// </summary>
    public class DoiThuTanChuong
    {
        public DoiThuTanChuong()
        {
        }
        /// <summary>
        /// Id đối thủ
        /// </summary>
        /// <value></value>
        public int EnemyId { get; set; }

        /// <summary>
        /// Số thứ tự của enemy, được link sang với đội hình => mapPlayerDefend[aid][botId] để hiển thị đội hình khi mở
        /// </summary>
        /// <value></value>
        public int BotId { get; set; }

        /// <summary>
        /// Ten hien thi trong chon doi thu
        /// </summary>
        /// <value></value>
        public string TenHienThi { get; set; }

        /// <summary>
        /// level cua doi thu
        /// </summary>
        /// <value></value>
        public int Level { get; set; }  
        
        /// <summary>
        /// danh sách 6 nhan vật có chỉ số sức mạnh cao nhất (số lượng sử dụng gửi lên bên dưới)
        /// </summary>
        /// <value></value>
        public List<string> NhanVatDaiDien { get; set; }
    }
}
