/*
 * One consumable item of the item config (keyed by its code name): names, description, kind,
 * gold price, whether the shop sells it and whether it can be used ten at a time.
 */
public class VatPhamTieuThuCfg
{
    public VatPhamTieuThuCfg() { }

    public string CodeName = string.Empty;
    public string TenHienThi = string.Empty;
    public string MoTa = string.Empty;
    public VatPhamTieuThuConst.VPTieuThuType Loai;
    public int GiaVang;
    public bool BanTrongShop;
    public bool Dung10Lan;

    /// <summary>
    /// Names and description must be non-empty, and an item the shop sells needs a price above 0
    /// (the buy popup divides the player's gold by it).
    /// </summary>
    public bool IsValid()
    {
        if (CodeName.Length == 0 || TenHienThi.Length == 0 || MoTa.Length == 0)
        {
            return false;
        }
        if (BanTrongShop && GiaVang <= 0)
        {
            return false;
        }
        return true;
    }
}
