/*
 * Offers a fight to take back a skill page. Create stores the enemy id, bot id and skill code
 * name, and shows the localized text with the enemy's display name. The fight button sends these
 * to TranhDoatTanChuong only when CheckLuotTD passes, then closes the pop-up; otherwise the pop-up
 * stays open.
 */
using UnityEngine;

public class DoatLaiTanChuongPopup : MonoBehaviour
{
	public static DoatLaiTanChuongPopup instance = null;

	public UILabel label;

	/// <summary>
	/// These -1 and empty defaults are replaced by Set inside Create, before any click can read
	/// them.
	/// </summary>
	private int _enemyId = -1;
	private int _botId = -1;
	private string _voCongCodeName = string.Empty;

	
	public static void Release()
	{
		if( instance != null )
		{
			GameObject.Destroy(instance.gameObject);
			instance = null;
		}
	}

	private void OnCloseClick()
	{
		DoatLaiTanChuongPopup.Release();
	}

	public static void Create(int enemyId, int botId, string tenHienThi, string vocong_codename, string voCongName)
	{
		Release();
		
		instance = (Instantiate(Resources.Load("Prefab/GUI/DoatLaiTanChuongPopup")) as GameObject).GetComponent<DoatLaiTanChuongPopup>();
		instance.transform.parent = GameManager.Instance.popupRoot.transform;
		instance.transform.localScale = new Vector3(1f, 1f, 1f);
		instance.transform.localPosition = new Vector3(0f, 0f, -10f);
		instance.Set(enemyId, botId, tenHienThi, vocong_codename, voCongName);
	}

	private void Set(int enemyId, int botId, string tenHienThi, string vocong_codename, string voCongName)
	{
		_enemyId = enemyId;
		_botId = botId;
		_voCongCodeName = vocong_codename;
		label.text = string.Format(Localization.instance.Get("DoatLaiTanChuongPopupText"), tenHienThi);
	}

	private void OnChienBtnClick()
	{
		if (HTTP.Instance.UserInfo.CheckLuotTD())
		{
			HTTP.Instance.TranhDoatTanChuong(HTTP.Instance.WaitForTranhDoatTanChuong, _voCongCodeName, _enemyId, _botId);
			Release();
		}
	}
}
