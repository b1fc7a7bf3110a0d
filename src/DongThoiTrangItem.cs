/*
 * Shows one stat line as a rank icon, a stat-type icon and a value label, and offers static
 * helpers that turn a stat's rank and type into sprite names. Set fills all three widgets from one
 * stat entry, while SetChiSo updates only the number. The overload taking ChiSoSongThuocTinh also
 * returns a text prefix through a ref parameter, and Set places that prefix before the value.
 */
using UnityEngine;

public class DongThoiTrangItem : MonoBehaviour 
{
	/// <summary>
	/// Rank sprites count down from this value, so a higher Hang gives a lower icon number.
	/// </summary>
	const int MAX_HANG = 5;

	public UISprite m_hangIconSprite;
	public UISprite m_loaiChiSoIconSprite;
	public UILabel m_chiSoLabel;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	/// <summary>
	/// The icon number is 5 minus Hang: Hang 1 gives "icon_hang4" and Hang 5 gives "icon_hang0".
	/// </summary>
	public static string GetNameIconHang(TrangBi.ChiSoThoiTrang chiSoThoiTrang)
	{
		string sprite_name = "icon_hang" + (MAX_HANG - chiSoThoiTrang.Hang).ToString();
		
		return sprite_name;
	}

	public static string GetNameIconHang(ChiSoSongThuocTinh chiSoSTT)
	{
		string sprite_name = "icon_hang" + (MAX_HANG - chiSoSTT.Hang).ToString();
		
		return sprite_name;
	}

	/// <summary>
	/// Only the four basic stat types have an icon here; any other type returns an empty string.
	/// </summary>
	public static string GetNameIconLoaiChiSo(TrangBi.ChiSoThoiTrang chiSoThoiTrang)
	{
		string sprite_name = string.Empty;
		if(chiSoThoiTrang.LoaiChiSo == ChiSoCoBan.Cong)
		{
			sprite_name = "icon_Cong_plus";
		}
		else if(chiSoThoiTrang.LoaiChiSo == ChiSoCoBan.NoiLuc)
		{
			sprite_name = "icon_NoiLuc_plus";
		}
		else if(chiSoThoiTrang.LoaiChiSo == ChiSoCoBan.Thu)
		{
			sprite_name = "icon_Thu_plus";
		}
		else if(chiSoThoiTrang.LoaiChiSo == ChiSoCoBan.Mau)
		{
			sprite_name = "icon_Mau_plus";
		}
		return sprite_name;
	}

	public static string GetNameIconLoaiChiSo(ChiSoSongThuocTinh chiSoSTT, ref string pre_fix)
	{
		string sprite_name = string.Empty;
		if(chiSoSTT.LoaiChiSo == ChiSoCoBan.Cong)
		{
			sprite_name = "icon_Cong_plus";
		}
		else if(chiSoSTT.LoaiChiSo == ChiSoCoBan.NoiLuc)
		{
			sprite_name = "icon_NoiLuc_plus";
		}
		else if(chiSoSTT.LoaiChiSo == ChiSoCoBan.Thu)
		{
			sprite_name = "icon_Thu_plus";
		}
		else if(chiSoSTT.LoaiChiSo == ChiSoCoBan.Mau)
		{
			sprite_name = "icon_Mau_plus";
		}
		// The switch assigns the name again for the four basic types and adds six more types, and
		// for those six it also sets pre_fix to "+". A type not listed leaves pre_fix as the
		// caller passed it and returns an empty name.
		switch(chiSoSTT.LoaiChiSo)
		{
		case ChiSoCoBan.Cong:
			sprite_name = "icon_Cong_plus";
			break;
		case ChiSoCoBan.Thu:
			sprite_name = "icon_Thu_plus";
			break;
		case ChiSoCoBan.NoiLuc:
			sprite_name = "icon_NoiLuc_plus";
			break;
		case ChiSoCoBan.Mau:
			sprite_name = "icon_Mau_plus";
			break;
		case ChiSoCoBan.BaoKich:
			sprite_name = "icon_BaoKich";
			pre_fix = "+";
			break;
		case ChiSoCoBan.PhongBao:
			sprite_name = "icon_PhongBao";
			pre_fix = "+";
			break;
		case ChiSoCoBan.PhanKich:
			sprite_name = "icon_PhanDon";
			pre_fix = "+";
			break;
		case ChiSoCoBan.PhaPhan:
			sprite_name = "icon_PhaPhan";
			pre_fix = "+";
			break;
		case ChiSoCoBan.TranhNe:
			sprite_name = "icon_NeTranh";
			pre_fix = "+";
			break;
		case ChiSoCoBan.ChinhXac:
			sprite_name = "icon_ChinhXac";
			pre_fix = "+";
			break;
		}

		return sprite_name;
	}

	public void Set(TrangBi.ChiSoThoiTrang chiSoThoiTrang, int chiSo)
	{
		m_hangIconSprite.spriteName = GetNameIconHang(chiSoThoiTrang);
		m_loaiChiSoIconSprite.spriteName = GetNameIconLoaiChiSo(chiSoThoiTrang);
		m_chiSoLabel.text = chiSo.ToString();
	}

	public void Set(ChiSoSongThuocTinh chiSoSTT, int chiSo)
	{
		// Starts empty so basic stats show the bare number, while an extra stat such as BaoKich
		// with value 12 shows "+12".
		string pre_fix = string.Empty;
		m_hangIconSprite.spriteName = GetNameIconHang(chiSoSTT);
		m_loaiChiSoIconSprite.spriteName = GetNameIconLoaiChiSo(chiSoSTT, ref pre_fix);
		m_chiSoLabel.text = pre_fix + chiSo.ToString();
	}

	public void SetChiSo(int chiSo)
	{
		m_chiSoLabel.text = chiSo.ToString();
	}
}
