/*
 * Shows both sides before a battle. Create builds the player's and the enemy's battle teams with
 * HTTPUserInfo helpers and applies the LongChau and AmKhi effects to each. SetData then fills in
 * the names, the levels and one NhanVatBattleInfo per member. Clicking one of your own avatars
 * opens DoiHinhMonPhaiPopup with the player's data, and clicking an enemy avatar opens it with the
 * stored enemy data.
 */
using UnityEngine;
using System.Collections.Generic;

public class DoiHinhTranDauPopUp : MonoBehaviour
{
	public static DoiHinhTranDauPopUp instance = null;

	public GameObject team1;
	public GameObject team2;
	
	public UILabel team1Name;
	public UILabel team2Name;
	
	public UILabel team1Level;
	public UILabel team2Level;

	/// <summary>
	/// Stored by SetData so enemy avatar clicks can open the enemy's line-up; a null _enemyInfo
	/// makes those clicks do nothing.
	/// </summary>
	private HTTPGetUserInfoResponse _enemyInfo;
	private HTTPLienMinh _lienMinhEnemyInfo;
	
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
		DoiHinhTranDauPopUp.Release();
	}
	
	public static void CreateByEnemyInfo(string doiThuName, int doiThuLevel
	                                     , HTTPGetUserInfoResponse enemyInfo, HTTPLienMinh lienMinhEnemyInfo)
	{
		Release();
		
		// Loads the DoiHinhPopup prefab, whose root must carry this component.
		instance = (Instantiate(Resources.Load("Prefab/GUI/DoiHinhPopup")) as GameObject).GetComponent<DoiHinhTranDauPopUp>();
		instance.transform.parent = GameManager.Instance.popupRoot.transform;
		instance.transform.localScale = new Vector3(1f, 1f, 1f);
		instance.transform.localPosition = new Vector3(0f, 0f, -10);
		
		string selfName = HTTP.Instance.UserInfo.Data.Account.DisplayName;
		int selfLevel = HTTP.Instance.UserInfo.Data.Account.Level;
		List<NhanVat> selfTeam = HTTP.HTTPUserInfo.BuildDoiHinhBattle(HTTP.Instance.UserInfo.Data);
        // Both effect calls run on each team list before that list is passed to SetData.
        HTTP.HTTPUserInfo.GetEffectFromNguHanhLongChau(selfTeam);
        HTTP.HTTPUserInfo.GetEffectFromNguHeAmKhi(selfTeam);
		
		List<NhanVat> enemyTeam = HTTP.HTTPUserInfo.BuildDoiHinhBattle(enemyInfo);
        HTTP.HTTPUserInfo.GetEffectFromNguHanhLongChau(enemyTeam);
        HTTP.HTTPUserInfo.GetEffectFromNguHeAmKhi(enemyTeam);

		
		instance.SetData(selfName, selfLevel, selfTeam, doiThuName, doiThuLevel, enemyTeam, enemyInfo, lienMinhEnemyInfo);
	}
	
	public void SetData(string name1, int level1, List<NhanVat> team1, string name2, int level2, List<NhanVat> team2, HTTPGetUserInfoResponse enemyInfo, HTTPLienMinh lienMinhEnemyInfo)
	{
		_enemyInfo = enemyInfo;
		_lienMinhEnemyInfo = lienMinhEnemyInfo;
		
		// Every UI reference is checked for null, so a prefab missing one of these labels or team
		// roots simply skips that part.
		if(team1Name != null)
			team1Name.text = name1;
		if(team2Name != null)
			team2Name.text = name2;
		
		if(team1Level != null)
			team1Level.text = level1.ToString();
		if(team2Level != null)
			team2Level.text = level2.ToString();
		
		if(this.team1 != null)
		{
			foreach(NhanVat nv in team1)
			{
				// Own members use the NhanVatBattleInfo prefab and enemy members use
				// NhanVatBattleInfoPhai. Both are placed at the origin and laid out by the
				// EGGUIList Reposition call after the loop.
				GameObject obj = (GameObject)Instantiate(Resources.Load("Prefab/GUI/NhanVatBattleInfo"));
				obj.transform.parent = this.team1.transform;
				obj.transform.localPosition = Vector3.zero;
				obj.transform.localScale = Vector3.one;
				NhanVatBattleInfo info = obj.GetComponent<NhanVatBattleInfo>();
				if(info != null)
				{			
					info.SetInfo(nv.CodeName, nv.Level, nv.CapHoangKimNhanVat);
					info.Avatar.OnClick += OnNhanVatClick;
				}
			}
			// The team root must carry an EGGUIList, since list is used without a null check.
			EGGUIList list = this.team1.GetComponent<EGGUIList>();
			list.Reposition();
		}
		if(this.team2 != null)
		{
			foreach(NhanVat nv in team2)
			{
				GameObject obj = (GameObject)Instantiate(Resources.Load("Prefab/GUI/NhanVatBattleInfoPhai"));
				obj.transform.parent = this.team2.transform;
				obj.transform.localPosition = Vector3.zero;
				obj.transform.localScale = Vector3.one;
				NhanVatBattleInfo info = obj.GetComponent<NhanVatBattleInfo>();
				if(info != null)
				{			
					info.SetInfo(nv.CodeName, nv.Level, nv.CapHoangKimNhanVat);
					info.Avatar.OnClick += OnEnemyNhanVatAvatarClick;
				}
			}
			EGGUIList list = this.team2.GetComponent<EGGUIList>();
			list.Reposition();
		}
	}

	private void OnEnemyNhanVatAvatarClick(NhanVatAvatar avatar)
	{
		if (_enemyInfo != null)
		{
			// Opens the enemy line-up; its Create replaces any DoiHinhMonPhaiPopup already open.
			DoiHinhMonPhaiPopup.Create(string.Empty, string.Empty, _enemyInfo, _lienMinhEnemyInfo);
		}
	}

	private void OnNhanVatClick(NhanVatAvatar avatar)
	{
		DoiHinhMonPhaiPopup.Create(string.Empty, string.Empty, HTTP.Instance.UserInfo.Data, HTTP.Instance.lienMinhInfo);
	}
}
