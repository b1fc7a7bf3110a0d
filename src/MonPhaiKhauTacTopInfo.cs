/*
 * Shows one ranked entry. It shows either a rank word with one background sprite, or a fixed
 * two-line label with another sprite.
 */
using UnityEngine;

public class MonPhaiKhauTacTopInfo : MonoBehaviour {

	public UILabel nameLbl;
	public UILabel lienMinhLbl;
	public UILabel levelLbl;
	public UILabel diemLbl;
	public UILabel hangLbl;
	public UILabel cuoiCungDanhChet;

	public UISprite bkg;

	private static readonly string[] hangTop = new string[] { "", "Nhất", "Nhị", "Tam", "Tứ", "Ngũ", "Lục", "Thất", "Bát", "Cửu", "Thập" };

	public void Set(string name, string lienMinh, int level, int diem, int hang)
	{
		this.nameLbl.text = name;
		this.lienMinhLbl.text = string.Format("Liên Minh: {0}", lienMinh);
		this.levelLbl.text = level.ToString();
		this.diemLbl.text = diem.ToString();

		// Ranks above 10 become 0, the empty first entry, so hang 12 shows a blank rank label; any
		// negative hang switches to the other label and sprite instead.
		if (hang > 10)
		{
			hang = 0;
		}
		
		if (hang >= 0) {
			this.hangLbl.gameObject.SetActive(true);
			this.cuoiCungDanhChet.gameObject.SetActive(false);
			this.bkg.spriteName = "lien_minh (46)";

			this.hangLbl.text = hangTop[hang];
		} else {
			this.hangLbl.gameObject.SetActive(false);
			this.cuoiCungDanhChet.gameObject.SetActive(true);
			this.bkg.spriteName = "lien_minh (58)";

			this.cuoiCungDanhChet.text = "Cuối cùng\nĐánh Giết";
		}
	}
}
