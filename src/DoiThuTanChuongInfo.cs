/*
 * Fills one opponent slot from a server entry and re-raises its button click as TranhDoatBtnClick,
 * passing the stored enemy and bot ids.
 */
using UnityEngine;

public class DoiThuTanChuongInfo : MonoBehaviour 
{
	public UILabel NameLabel;
	public UILabel LevelLabel;
	public NhanVatAvatar Avatar1;
	public NhanVatAvatar Avatar2;
	public NhanVatAvatar Avatar3;

	int enemyId;
	int botId;

	public event System.Action<int, int> TranhDoatBtnClick;

	public void SetInfo(HTTPTanChuongEnemyResponse.DoiThuTanChuong doiThu)
	{
		//Ten
		if(NameLabel!= null)
		{
			NameLabel.text = doiThu.TenHienThi;
		}

		//Level
		if(LevelLabel!=null)
		{
			LevelLabel.text = doiThu.Level.ToString ();
		}

		//Avatar Dai Dien 1
		if(Avatar1!=null && doiThu.NhanVatDaiDien.Count>0)
		{
			Avatar1.Set(doiThu.NhanVatDaiDien[0], false, -1, -1, 0);
		}

		//Avatar Dai Dien 2
		if(Avatar2!=null && doiThu.NhanVatDaiDien.Count>1)
		{
			Avatar2.Set(doiThu.NhanVatDaiDien[1], false, -1, -1, 0);
		}

		//Avatar Dai Dien 3
		if(Avatar3!=null && doiThu.NhanVatDaiDien.Count>2)
		{
			Avatar3.Set(doiThu.NhanVatDaiDien[2], false, -1, -1, 0);
		}

		//Enemy Id
		enemyId = doiThu.EnemyId;
		botId = doiThu.BotId;
	}

	public void OnDoatBtnClick()
	{
		// With no subscriber the click is ignored.
		if(TranhDoatBtnClick!=null)
		{
			TranhDoatBtnClick(enemyId, botId);
		}
	}


}
