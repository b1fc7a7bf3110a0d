/*
 * Response describing one TranDauID with three KetQuaTranDau slots, Battle1 to Battle3, plus two
 * players with their servers, DoiThang, VongDau and CumServer. All members are auto-properties
 * with no initial values, so the three battles and all strings start null and the ints start at 0.
 */
using System;

public class HTTPTranDauCaNhanResponse
{
    public HTTPTranDauCaNhanResponse()
    {
    }

    public HTTP_ERROR_CODE ErrorCode { get; set; }

    public String ErrorMsg { get; set; }

    public int TranDauID { get; set; }

    public KetQuaTranDau Battle1 { get; set; }

    public KetQuaTranDau Battle2 { get; set; }

    public KetQuaTranDau Battle3 { get; set; }

    public int Player1ID { get; set; }

    public int Player2ID { get; set; }

    public String Player1Name { get; set; }

    public String Player2Name { get; set; }

    public int Server1ID { get; set; }

    public int Server2ID { get; set; }

    public String Server1Name { get; set; }

    public String Server2Name { get; set; }

    public int DoiThang { get; set; }

    public int VongDau { get; set; }

    public int CumServer { get; set; }
}
