using System;

public class HTTPCaoNhanData
{
    public enum CaoNhanType
    {
        /// <summary>
        /// quest cao nhan kép, duy nhất 1 idx ở vị trí 0
        /// </summary>
        All,
        /// <summary>
        /// quest cao nhan đơn, số lượng idx tương đương số lượng bí kíp đơn
        /// </summary>
        Single
    }

    private CaoNhanType type;
    private int level;
    private DateTime ketThucTime;
    private int count;
    private int caoNhanAvatar = 1;

    public HTTPCaoNhanData()
    {

    }

    public HTTPCaoNhanData(HTTPCaoNhanData data)
    {
        A = data.A;
        C = data.C;
        KT = data.KT;
        L = data.L;
        T = data.T;
    }

    public CaoNhanType T
    {
        get
        {
            return type;
        }

        set
        {
            type = value;
        }
    }

    public int L
    {
        get
        {
            return level;
        }

        set
        {
            level = value;
        }
    }

    public DateTime KT
    {
        get
        {
            return ketThucTime;
        }

        set
        {
            ketThucTime = value;
        }
    }

    public int A
    {
        get
        {
            return caoNhanAvatar;
        }

        set
        {
            caoNhanAvatar = value;
        }
    }

    public int C
    {
        get
        {
            return count;
        }

        set
        {
            count = value;
        }
    }
}
