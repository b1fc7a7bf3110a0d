/*
 * Reply with an alliance's HacMocNhai history: the current and best wave, the Hang, the HacMocLenh
 * used, the members who took part and a TopLienMinh ranking. It also carries an error code and
 * message.
 */
using System.Collections.Generic;

public class HTTPHacMocNhaiLichSuResponse
{
    public HTTPHacMocNhaiLichSuResponse()
    {

    }

    private HTTP_ERROR_CODE errorCode;
    private string errorMsg = string.Empty;
    
    public int Wave { get; set; }
    public int BestWave { get; set; }
    public int Hang { get; set; }
    public int HacMocLenhUsed { get; set; }
    public List<ThanhVienHacMocNhai> DanhSachThamGia { get; set; }
    /// <summary>
    /// Both lists are null until assigned, for example when the reply holds only an error.
    /// </summary>
    public List<HTTPLienMinhTopInfo> TopLienMinh { get; set; }
    public HTTP_ERROR_CODE ErrorCode
    {
        get { return errorCode; }
        set { errorCode = value; }
    }

    public string ErrorMsg
    {
        get { return errorMsg; }
        set { errorMsg = value; }
    }

    /// <summary>
    /// One ranked alliance row that mirrors the outer fields: id, name, level, wave, HacMocLenh
    /// used and Hang.
    /// </summary>
    public class HTTPLienMinhTopInfo
    {
        public HTTPLienMinhTopInfo()
        {
            
        }
        
        public int Id { get; set; }
        public string Name { get; set; }
        public int Level { get; set; }
        public int Wave { get; set; }
        public int HacMocLenhUsed { get; set; }
        public int Hang { get; set; }
    };
}
