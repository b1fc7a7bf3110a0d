/// <summary>
/// One fighter on a Tong Kim ship: its character id, code name and gold grade, its health and
/// the attack and inner power that the ship's damage is worked out from.
/// </summary>
public class nhanVatBanTau
{
	int nvID;
	public int NvID
	{
		get { return nvID; }
		set { nvID = value; }
	}
	string name = string.Empty;
	public string Name
	{
		get { return name; }
		set { name = value; }
	}
	int nvHK;
	public int NvHK
	{
		get { return nvHK; }
		set { nvHK = value; }
	}
	float mau;
	public float Mau
	{
		get { return mau; }
		set { mau = value; }
	}
	float maxMau;
	public float MaxMau
	{
		get { return maxMau; }
		set { maxMau = value; }
	}
	float cong;
	public float Cong
	{
		get { return cong; }
		set { cong = value; }
	}
	float noi;
	public float Noi
	{
		get { return noi; }
		set { noi = value; }
	}
}
