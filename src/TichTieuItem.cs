/*
 * Fills one threshold row with its number, its value and one reward slot per reward. The
 * backgrounds turn white when the threshold is reached and gray otherwise.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TichTieuItem : MonoBehaviour 
{
	public List<AvatarStar> ListVatPham;
	public List<UISprite> ListBG;
	public UILabel MocLabel		= null;
	public UILabel KNBLabel		= null;

	// Start is called before the first frame update
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	public void Set(MocTieuVang mocTieu, int soTT, bool duTichLuy)
	{
		MocLabel.text = string.Format("Mốc {0}:", soTT);
		KNBLabel.text = mocTieu.GiaTri.ToString();
		
		int i = 0;
		
		// Rewards beyond the number of slots are not shown. With 5 slots and 3 rewards, slots 0 to
		// 2 are filled and the next loop hides slots 3 and 4.
		for(i = 0; i < mocTieu.PhanThuong.Count; i++)
		{
			if(i < ListVatPham.Count)
			{
				ListVatPham[i].gameObject.SetActive(true);
				ListVatPham[i].Set(mocTieu.PhanThuong[i], string.Empty, false, true, duTichLuy);
			}
		}
		
		for(; i < ListVatPham.Count; i++)
		{
			ListVatPham[i].gameObject.SetActive(false);
		}
		
		for(i = 0; i < ListBG.Count; i++)
		{
			if(duTichLuy)
			{
				ListBG[i].color = Color.white;
			}
			else
			{
				ListBG[i].color = Color.gray;
			}
		}
		
	}
}
