/// <summary>
/// Keeps a 36-cell board laid out as six rows of six, with one int per cell in meCungData. Each
/// ETileStyle value picks one bit of a cell, which RaiseFlag, DownFlag and CheckFlag set, clear and
/// test. CanMoveTo reads those bits and allows a step only onto a cell that is not yet ETS_OPEN and
/// that touches an ETS_OPEN neighbour not walled off by a flag on the target cell. Both
/// constructors load the same counters and prices and differ only in Aid.
/// </summary>
public class HTTPMeCungInfo
{
    public enum MeCungState
    {
        NOT_STARTED = 0,
        STARTED = 1,
        FINISH = 2,
        UNREGISTERED = 3
    }

    /// <summary>
    /// Read when each instance sizes meCungData, and used as the upper bound in CanMoveTo; the row
    /// width of 6 is written directly inside CanMoveTo.
    /// </summary>
    public static int Mecungsize = 36;
    private int phanTramHp = 0;
    private int[] meCungData = new int[Mecungsize];

    public HTTPMeCungInfo()
    {
        this.Aid = 0;
        this.State = HTTPMeCungInfo.MeCungState.NOT_STARTED;
        for (int i = 0; i < HTTPMeCungInfo.Mecungsize; i++)
        {
            meCungData[i] = 0;
        }

        this.SoLuotBatDauMeCungConLai = 2;
        this.SoLuotDiConLai = 20;
        this.ViTriHienTai = 0;
        this.PhanTramHp = 100;
        this.GiaMuaLuotStartMeCung = 100;
        this.GiaFastEnd = 20;
        this.GiaHoiPhuc = 10;
        this.GiaMuaLuotDi = 10;
    }

    public HTTPMeCungInfo(int id)
    {
        this.Aid = id;
        this.State = HTTPMeCungInfo.MeCungState.NOT_STARTED;
        for (int i = 0; i < HTTPMeCungInfo.Mecungsize; i++)
        {
            this.meCungData[i] = 0;
        }

        this.SoLuotBatDauMeCungConLai = 2;
        this.SoLuotDiConLai = 20;
        this.ViTriHienTai = 0;
        this.PhanTramHp = 100;
        this.GiaMuaLuotStartMeCung = 100;
        this.GiaFastEnd = 20;
        this.GiaHoiPhuc = 10;
        this.GiaMuaLuotDi = 10;
    }

    public void RaiseFlag(int vi_tri, ETileStyle flag)
    {
        // ORs in bit (int)flag, so flag 3 on a cell holding 0 leaves 8. C# masks an int shift
        // count to five bits, so only flag values 0 to 31 are distinct, and an index outside the
        // array throws.
        meCungData[vi_tri] = meCungData[vi_tri] | (1 << (int)flag);
    }

    public void DownFlag(int vi_tri, ETileStyle flag)
    {
        meCungData[vi_tri] = meCungData[vi_tri] & (~(1 << (int)flag));
    }

    public bool CheckFlag(int vi_tri, ETileStyle flag)
    {
        return (meCungData[vi_tri] & (1 << (int)flag)) != 0;
    }

    public int Aid { get; set; }

    public MeCungState State { get; set; }

    public bool CanMoveTo(int new_vi_tri)
    {
        if (new_vi_tri < 0 || new_vi_tri >= Mecungsize)
        {
            return false;
        }

        if (CheckFlag(new_vi_tri, ETileStyle.ETS_OPEN))
        {
            return false;
        }

        int left_vi_tri = new_vi_tri - 1;
        int right_vi_tri = new_vi_tri + 1;
        int top_vi_tri = new_vi_tri - 6;
        int bot_vi_tri = new_vi_tri + 6;
        System.Collections.Generic.List<int> cell_check = new System.Collections.Generic.List<int>(4);
        // Column 0 has no left neighbour; for cell 6, cell 5 is the end of the row above.
        if (new_vi_tri % 6 != 0)
        {
            cell_check.Add(left_vi_tri);
        }

        // Column 5 has no right neighbour; for cell 5, cell 6 is the start of the next row.
        if ((new_vi_tri + 1) % 6 != 0)
        {
            cell_check.Add(right_vi_tri);
        }

        // Up and down are always added and are then dropped by the range check below; cell 2, for
        // example, gives a top of -4.
        cell_check.Add(top_vi_tri);
        cell_check.Add(bot_vi_tri);

        bool ret_val = false;
        for (int i = 0; i < cell_check.Count; i++)
        {
            if (cell_check[i] < 0 || cell_check[i] >= Mecungsize)
            {
                continue;
            }
            int vitri_checkd = cell_check[i];
            // Each direction reads its wall flag from the target cell. Tracing cell 7 gives
            // neighbours 6, 8, 1 and 13; if only 1 is open and 7 has no ETS_TUONG_DUOI, the result
            // is true, and later neighbours cannot turn it back to false.
            if (CheckFlag(vitri_checkd, ETileStyle.ETS_OPEN))
            {
                if (vitri_checkd == left_vi_tri)
                {
                    if (!CheckFlag(new_vi_tri, ETileStyle.ETS_TUONG_TRAI))
                    {
                        ret_val = true;    //found open path
                    }
                }
                if (vitri_checkd == right_vi_tri)
                {
                    if (!CheckFlag(new_vi_tri, ETileStyle.ETS_TUONG_PHAI))
                    {
                        ret_val = true;    //found open path
                    }
                }
                if (vitri_checkd == top_vi_tri)
                {
                    if (!CheckFlag(new_vi_tri, ETileStyle.ETS_TUONG_DUOI))
                    {
                        ret_val = true;    //found open path
                    }
                }
                if (vitri_checkd == bot_vi_tri)
                {
                    if (!CheckFlag(new_vi_tri, ETileStyle.ETS_TUONG_TREN))
                    {
                        ret_val = true;    //found open path
                    }
                }

            }
        }

        return ret_val;
    }

    public int[] MeCungData
    {
        get
        {
            return meCungData;
        }
        set
        {
            meCungData = value;
        }
    }

    public int PhanTramHp
    {
        get
        {
            return phanTramHp;
        }
        // Clamps into the range 0 to 100, so 150 stores 100 and -5 stores 0.
        set
        {
            phanTramHp = value;
            if (phanTramHp < 0)
            {
                phanTramHp = 0;
            }

            if (phanTramHp > 100)
            {
                phanTramHp = 100;
            }
        }
    }

    public int SoLuotDiConLai { get; set; }

    public int ViTriHienTai { get; set; }

    public int SoLuotBatDauMeCungConLai { get; set; }

    public int GiaMuaLuotStartMeCung { get; set; }

    public int GiaMuaLuotDi { get; set; }

    public int GiaHoiPhuc { get; set; }

    public int GiaFastEnd { get; set; }
}
