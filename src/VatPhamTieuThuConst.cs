public class VatPhamTieuThuConst
{
	/// <summary>
	/// Kind of a consumable (VatPhamTieuThuCfg.Loai, a number in the item config); only usable items
	/// get the use button.
	/// </summary>
	public enum VPTieuThuType
	{
		DUNG_ONJECT = 1,
	}
}
