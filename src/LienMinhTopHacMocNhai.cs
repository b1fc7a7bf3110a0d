/*
 * Shows one ranking row from an HTTPLienMinhTopInfo: the name, wave, level, used-item count and a
 * rank word.
 */
using UnityEngine;

public class LienMinhTopHacMocNhai : MonoBehaviour {

	public UILabel hangLbl;
	public UILabel nameLbl;
	public UILabel waveLbl;
	public UILabel levelLbl;
	public UILabel hacMocLenhLbl;

	private static readonly string[] hangTop = new string[] { "", "Nhất", "Nhị", "Tam", "Tứ", "Ngũ", "Lục", "Thất", "Bát", "Cửu", "Thập" };

	public void Set(HTTPHacMocNhaiLichSuResponse.HTTPLienMinhTopInfo topInfo)
	{
		this.nameLbl.text = topInfo.Name;
		// Hang indexes the word table directly; values from the table length up (11 or more) fall
		// back to entry 0, the empty string.
		if (topInfo.Hang < hangTop.Length) {
			this.hangLbl.text = hangTop[topInfo.Hang];
		} else {
			this.hangLbl.text = hangTop[0];
		}
		this.waveLbl.text = string.Format("Vượt ải {0}", topInfo.Wave);
		this.levelLbl.text = topInfo.Level.ToString();
		this.hacMocLenhLbl.text = topInfo.HacMocLenhUsed.ToString();
	}

}
