/*
 * Fills one chat row and returns its height for the list layout. Set removes at most one title tag
 * from each of three families from the sender name and turns each tag it found into an icon. It
 * then adds a VIP tag, sizes the border from the wrapped content's line count and writes a
 * relative time.
 */
using UnityEngine;
using System;

public class TroTruyenItem : MonoBehaviour {
	
	public UILabel				nameLabel;
	
	public UILabel				contentLabel;
	
	public UILabel				thoiGianLabel;
	public UISprite				border;
	public UISprite m_danhHieuThuyChienIcon;
	public UISprite m_danhHieuBatMonIcon;
	public UISprite m_danhHieuGameVietIcon;
	
	void Start () {
	
	}
	
	void Update () {
	
	}
	
	public int Set(string name, int vipNum, string content, int second)
	{
		string finalname = name;
		
		string strFormatThuyChienTemp = string.Empty;
		DanhHieuBanTau danhHieuThuyChien = DanhHieuBanTau.Default;
		// Checks title values 1 to 10. The first format found in the name is removed and shown as
		// "icon_<enum name>", and later titles are not checked.
		for (int i=1;i<=10;i++)
		{
			strFormatThuyChienTemp = ConfigManager.instance.GetDanhHieuBanTauFormat((DanhHieuBanTau)i);
			
			if (finalname.Contains(strFormatThuyChienTemp))
			{
				finalname = finalname.Replace(strFormatThuyChienTemp,string.Empty);
				danhHieuThuyChien = (DanhHieuBanTau)i;
				break;
			}
		}
		if (danhHieuThuyChien != DanhHieuBanTau.Default)
		{
			m_danhHieuThuyChienIcon.gameObject.SetActive(true);
			m_danhHieuThuyChienIcon.spriteName = string.Format("icon_{0}",danhHieuThuyChien.ToString());
			m_danhHieuThuyChienIcon.MakePixelPerfect();
		}
		else
		{
			m_danhHieuThuyChienIcon.gameObject.SetActive(false);
		}
		
		string strFormatBatMonTemp = string.Empty;
		EBatMon danhHieuBatMon = EBatMon.BM_Default;
		// Faction tags have the form "[name]" for values 1 to 8, and as above only the first match
		// is used.
		for (int i=1;i<9;i++)
		{
			strFormatBatMonTemp = string.Format("[{0}]",ConfigManager.BatMonGetName((EBatMon)i));
			
			if (finalname.Contains(strFormatBatMonTemp))
			{
				finalname = finalname.Replace(strFormatBatMonTemp,string.Empty);
				danhHieuBatMon = (EBatMon)i;
				break;
			}
		}
		if (danhHieuBatMon != EBatMon.BM_Default)
		{
			m_danhHieuBatMonIcon.gameObject.SetActive(true);
			m_danhHieuBatMonIcon.spriteName = string.Format("icon_{0}",danhHieuBatMon.ToString());
			m_danhHieuBatMonIcon.MakePixelPerfect();
		}
		else
		{
			m_danhHieuBatMonIcon.gameObject.SetActive(false);
		}

		string strFormatGameVietTemp = string.Empty;
		EDanhHieuGameViet danhHieuGameViet = EDanhHieuGameViet.EGV_Default;
		for (int i=1;i<6;i++)
		{
			strFormatGameVietTemp = string.Format("[{0}]",((EDanhHieuGameViet)i).ToString());
			
			if (finalname.Contains(strFormatGameVietTemp))
			{
				finalname = finalname.Replace(strFormatGameVietTemp,string.Empty);
				danhHieuGameViet = (EDanhHieuGameViet)i;
				break;
			}
		}
		// Value 1 to 5 can match, but EGV_Count and EGV_ThanThien never get an icon, even though
		// their tag is still removed from the name.
		if (danhHieuGameViet != EDanhHieuGameViet.EGV_Default && 
		    danhHieuGameViet != EDanhHieuGameViet.EGV_Count && 
		    danhHieuGameViet != EDanhHieuGameViet.EGV_ThanThien)
		{
			m_danhHieuGameVietIcon.gameObject.SetActive(true);
			m_danhHieuGameVietIcon.spriteName = string.Format("icon_{0}",danhHieuGameViet.ToString());
			m_danhHieuGameVietIcon.MakePixelPerfect();
		}
		else
		{
			m_danhHieuGameVietIcon.gameObject.SetActive(false);
		}
		string finalname2 = string.Empty;
		// Only VIP levels above 2 get a yellow NGUI-colored "[V n]" suffix, e.g. 5 gives "name
		// [FFFF00][V5][-]".
		if (vipNum > 2)
		{
			finalname2 = string.Format("{0} [FFFF00][V{1}][-]",finalname,vipNum);
		}
		else
		{
			finalname2 = finalname;
		}
		nameLabel.text = finalname2;
		contentLabel.text = content;
		
		// Counts the line breaks in the label's processed text, which includes NGUI wrapping,
		// starting from one line.
		string text = contentLabel.processedText;
		char[] chars = text.ToCharArray();
		int num = 1;
		for (int i = 0; i < chars.Length; i++)
		{
			if ((chars[i] == '\n'))
			{
				num++;
			}
		}
		
		// Height grows by 30 per line and is capped at 3 lines: 1 line gives 80 and 3 or more give
		// 140.
		if(num > 3) num = 3;
		int pyt = 50 + 30*num;
		Vector3 scale = border.transform.localScale;
		border.transform.localScale = new Vector3(scale.x,pyt,1.0f); 
		
		// The age in seconds picks the caption: under 60 seconds is "just now", under an hour is
		// whole minutes (e.g. 125 gives 2), and under 36000 seconds, or 10 hours, is "a few
		// hours". Anything older shows nothing.
		if (second < 60)
		{
			thoiGianLabel.text = "Vài giây trước";
		}
		else if (second < 60*60)
		{
			int min = second/60;
			thoiGianLabel.text = string.Format("{0} phút trước",min);	
		}
		else if (second < 600*60)
		{
			thoiGianLabel.text = "Vài giờ trước";
		}
		else
		{
			thoiGianLabel.text = string.Empty;	
		}
		
		// The returned height adds 25 to the border height, e.g. 2 lines give 110 + 25 = 135.
		return pyt + 25;
	}
}
