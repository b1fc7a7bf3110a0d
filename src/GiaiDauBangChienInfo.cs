using System.Collections.Generic;

public class HTTPGiaiDauBangChienInfo
{
    List<HTTPVongDauBangChien> listVongDau = new List<HTTPVongDauBangChien>();    

    public HTTPGiaiDauBangChienInfo()
    {

    }

    /// <summary>
    /// dòng thông tin tự đáng để update dưới góc trái
    /// </summary>
    public string ThongTinTiepTheo
    {
        get; set;
    }

    /// <summary>
    /// thể lệ để mở dòng thông báo ngay cạnh button thông tin phần trong màn hình chính bang chiến
    /// </summary>
    public string TheLe
    {
        get; set;
    }

    /// <summary>
    /// danh sách vòng đấu (theo thứ tự) từ 1/128 đến trung kết
    /// </summary>
    public List<HTTPVongDauBangChien> ListVongDau
    {
        get
        {
            return listVongDau;
        }
        set
        {
            listVongDau = value;
        }
    }
}
public class HTTPVongDauBangChien
{
    List<HTTPTranDauBangChien> listTranDau = new List<HTTPTranDauBangChien>();

    public HTTPVongDauBangChien()
    {

    }

    /// <summary>
    /// danh sách chi tiết 1 trận đấu liên server
    /// </summary>
    public List<HTTPTranDauBangChien> ListTranDau
    {
        get
        {
            return listTranDau;
        }
        set
        {
            listTranDau = value;
        }
    }
}

public class HTTPTranDauBangChien
{
    public HTTPTranDauBangChien()
    {

    }

    /// <summary>
    /// idx trận đấu trong vòng đấu
    /// </summary>
    public int ID
    {
        get; set;
    }

    /// <summary>
    /// liên server chủ
    /// </summary>
    public int Server1
    {
        get; set;
    }
    /// <summary>
    /// tên liên server chủ
    /// </summary>
    public string Server1Name
    {
        get; set;
    }

    /// <summary>
    /// liên server đối lập
    /// </summary>
    public int Server2
    {
        get; set;
    }
    /// <summary>
    /// tên liên server đối lập
    /// </summary>
    public string Server2Name
    {
        get; set;
    }

    /// <summary>
    /// id liên minh 1
    /// </summary>
    public int LienMinh1ID
    {
        get; set;
    }

    /// <summary>
    /// tên liên minh 1
    /// </summary>
    public string LienMinh1Name
    {
        get; set;
    }
    /// <summary>
    /// id liên minh 2
    /// </summary>
    public int LienMinh2ID
    {
        get; set;
    }

    /// <summary>
    /// tên liên minh 2
    /// </summary>
    public string LienMinh2Name
    {
        get; set;
    }

    /// <summary>
    /// trạng thái tỉ số 2 liên minh
    /// </summary>
    public KetQuaTranDauLienServer StatusChinh
    {
        get; set;
    }


    /// <summary>
    /// kết quả nổi công nội (mỗi trận đấu có 3 hiệp đấu tương ứng 3 trạng thái)
    /// </summary>
    public KetQuaHiepDauBangChien StatusTran1
    {
        get; set;
    }
    /// <summary>
    /// kết quả nội công thủ
    /// </summary>
    public KetQuaHiepDauBangChien StatusTran2
    {
        get; set;
    }
    /// <summary>
    /// kết quả công thủ ngoại
    /// </summary>
    public KetQuaHiepDauBangChien StatusTran3
    {
        get; set;
    }

    /// <summary>
    /// tỉ lệ player 1 được buff
    /// </summary>
    public float TyLePlayer1Buff
    {
        get; set;
    }

    /// <summary>
    /// tỉ lệ player 1 bị debuff
    /// </summary>
    public float TyLePlayer1Debuff
    {
        get; set;
    }

    /// <summary>
    /// tỉ lệ player 2 được buff
    /// </summary>
    public float TyLePlayer2Buff
    {
        get; set;
    }

    /// <summary>
    /// tỉ lệ player 2 bị debuff
    /// </summary>
    public float TyLePlayer2Debuff
    {
        get; set;
    }
}
