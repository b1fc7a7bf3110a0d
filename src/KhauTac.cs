/// <summary>
/// Data records for the KhauTac feature. KhauTac holds a representative character, the SoConLai
/// value and a point value. KhauTacMonPhaiTopInfo is one player ranking row with its alliance and a
/// last-hit flag. KhauTacLienMinhTopInfo is one alliance ranking row with its leader and
/// participation counts.
/// </summary>
public class KhauTac
{
	public KhauTac()
	{
		
	}
	
	public string NVDaiDien { get; set; }
    public int SoConLai { get; set; }
    public int DiemThuong { get; set; }
}

public class KhauTacMonPhaiTopInfo
{
	public KhauTacMonPhaiTopInfo()
	{
		
	}
	
	public int Aid { get; set; }
	public string Name { get; set; }
	public int Level { get; set; }
	public int LienMinhId { get; set; }
	public string LienMinhName { get; set; }
	public int DiemHoangBang { get; set; }
    public bool IsLastHit { get; set; }
}

public class KhauTacLienMinhTopInfo
{
	public KhauTacLienMinhTopInfo()
	{
		
	}
	
	public int LienMinhId { get; set; }
	public string Name { get; set; }
	public int Level { get; set; }
	public int DiemHoangBang { get; set; }
	public int MinhChuId { get; set; }
	public string MinhChuName { get; set; }
	public int NumKhauTac { get; set; }
    public int ThanhVienThamGia { get; set; }
}
