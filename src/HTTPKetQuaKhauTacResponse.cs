/*
 * Final KhauTac results: duration, participation and hit counts, enemy count, points, personal and
 * alliance rank, two top lists and the error fields.
 */
using System.Collections.Generic;

public class HTTPKetQuaKhauTacResponse
{
	public HTTPKetQuaKhauTacResponse()
	{
	}
	
	public int Duration { get; set; }
    public int BanMinhThamGia { get; set; }
    public int HitCount { get; set; }
	public int NumEnemy { get; set; }
	public int Diem { get; set; }
	public int HangCaNhan { get; set; }
	public int HangLienMinh { get; set; }
	/// <summary>
	/// Both ranking lists stay null unless they are assigned.
	/// </summary>
	public List<KhauTacMonPhaiTopInfo> TopMonPhai { get; set; }
	public List<KhauTacLienMinhTopInfo> TopLienMinh { get; set; }
	
	public HTTP_ERROR_CODE ErrorCode { get; set; }
	public string ErrorMsg { get; set; }
}
