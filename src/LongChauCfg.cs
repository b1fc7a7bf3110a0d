/*
 * Holds five UpdateHK_ string lists and a string-keyed map of LongChauConfig entries, each of
 * which can check itself with IsValid. Every field starts non-null, with strings empty, stats 0
 * and HeSoRandom 100. A required field left unset by loading therefore fails validation.
 */
using System.Collections.Generic;

public class LongChauCfg
{
    public LongChauCfg() { }

    public List<string> UpdateHK_Kim;
    public List<string> UpdateHK_Moc;
    public List<string> UpdateHK_Thuy;
    public List<string> UpdateHK_Hoa;
    public List<string> UpdateHK_Tho;

    /// <summary>
    /// Starts as an empty map so reads work before anything is assigned. The setter replaces it
    /// wholesale.
    /// </summary>
    Dictionary<string, LongChauConfig> dLongChau = new Dictionary<string, LongChauConfig>();
    public Dictionary<string, LongChauConfig> DLongChau
    {
        get { return dLongChau; }
        set { dLongChau = value; }
    }

    public class LongChauConfig
    {
        public LongChauConfig() { }

        /// <summary>
        /// Requires CodeName, TenHienThi and MoTa to be non-empty, and ChiSoCong, ChiSoThu,
        /// ChiSoNoiLuc and ChiSoMau to be nonzero. Negative values pass, and MoTaDacBiet,
        /// ChiSoDacBiet, HeSoRandom and the remaining six stats are not checked.
        /// </summary>
        public bool IsValid()
        {
            
            // Length is read directly, so these strings must not be set to null.
            if (codeName.Length == 0 || tenHienThi.Length == 0 || moTa.Length == 0)
            {
                return false;
            }
            if (chiSoCong == 0 || chiSoThu == 0 || chiSoNoiLuc == 0 || chiSoMau == 0)
            {
                return false;
            }
            return true;
        }

        string codeName = string.Empty;
        public string CodeName
        {
            get { return codeName; }
            set { codeName = value; }
        }

        string tenHienThi = string.Empty;
        public string TenHienThi
        {
            get { return tenHienThi; }
            set { tenHienThi = value; }
        }

        string moTa = string.Empty;
        public string MoTa
        {
            get { return moTa; }
            set { moTa = value; }
        }

        string moTaDacBiet = string.Empty;
        public string MoTaDacBiet
        {
            get { return moTaDacBiet; }
            set { moTaDacBiet = value; }
        }

        /// <summary>
        /// Starts as an empty list rather than null.
        /// </summary>
        List<int> chiSoDacBiet = new List<int>();
        public List<int> ChiSoDacBiet
        {
            get { return chiSoDacBiet; }
            set { chiSoDacBiet = value; }
        }

        int heSoRandom = 100;
        public int HeSoRandom
        {
            get { return heSoRandom; }
            set { heSoRandom = value; }
        }

        int chiSoCong = 0;
        public int ChiSoCong
        {
            get { return chiSoCong; }
            set { chiSoCong = value; }
        }

        int chiSoThu = 0;
        public int ChiSoThu
        {
            get { return chiSoThu; }
            set { chiSoThu = value; }
        }

        int chiSoNoiLuc = 0;
        public int ChiSoNoiLuc
        {
            get { return chiSoNoiLuc; }
            set { chiSoNoiLuc = value; }
        }

        int chiSoMau = 0;
        public int ChiSoMau
        {
            get { return chiSoMau; }
            set { chiSoMau = value; }
        }

        /// <summary>
        /// This stat and the ones below it default to 0 and are optional for validation.
        /// </summary>
        int chiSoTranhNe = 0;
        public int ChiSoTranhNe
        {
            get { return chiSoTranhNe; }
            set { chiSoTranhNe = value; }
        }

        int chiSoBaoKich = 0;
        public int ChiSoBaoKich
        {
            get { return chiSoBaoKich; }
            set { chiSoBaoKich = value; }
        }


        int chiSoPhanKich = 0;
        public int ChiSoPhanKich
        {
            get { return chiSoPhanKich; }
            set { chiSoPhanKich = value; }
        }

        int chiSoChinhXac = 0;
        public int ChiSoChinhXac
        {
            get { return chiSoChinhXac; }
            set { chiSoChinhXac = value; }
        }

        int chiSoPhongBao = 0;
        public int ChiSoPhongBao
        {
            get { return chiSoPhongBao; }
            set { chiSoPhongBao = value; }
        }

        int chiSoPhaPhan = 0;
        public int ChiSoPhaPhan
        {
            get { return chiSoPhaPhan; }
            set { chiSoPhaPhan = value; }
        }
    }
}
