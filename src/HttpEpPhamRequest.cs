/*
 * Request with Aid, Token, TrangBiID and three Boolean flags, each a get/set over a private field.
 */
using System;

public class HTTPEpPhamRequest
{
	public HTTPEpPhamRequest()
	{
	}

    private int aid = 0;
    public int Aid
    {
        get { return aid; }
        set { aid = value; }
    }

    private String token = String.Empty;
    public String Token
    {
        get { return token; }
        set { token = value; }
    }

    /// <summary>
    /// TrangBiID has no initializer and starts at 0.
    /// </summary>
    private int trangBiID;
    public int TrangBiID
    {
        get { return trangBiID; }
        set { trangBiID = value; }
    }

    /// <summary>
    /// EpCaoCap, CoDinhDong1 and CoDinhDong2 start false, so an unset request sends every flag off.
    /// The flags are independent, and any combination can be set.
    /// </summary>
    private Boolean epCaoCap;
    public Boolean EpCaoCap
    {
        get { return epCaoCap; }
        set { epCaoCap = value; }
    }

    private Boolean coDinhDong1;
    public Boolean CoDinhDong1
    {
        get { return coDinhDong1; }
        set { coDinhDong1 = value; }
    }

    private Boolean coDinhDong2;
    public Boolean CoDinhDong2
    {
        get { return coDinhDong2; }
        set { coDinhDong2 = value; }
    }
}
