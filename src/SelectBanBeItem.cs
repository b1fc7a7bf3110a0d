/*
 * Binds one selectable row to a banbe entry and shows either its checkbox or DaGiupLabel,
 * depending on isDaGiup.
 */
using UnityEngine;

public class SelectBanBeItem : MonoBehaviour 
{
	public UILabel NameLabel;
    public UILabel LevelLabel;
	
	public GameObject Checkbox;
	public GameObject DaGiupLabel;
	
	public HTTPGetUserInfoResponse.banbe Info;
	
	public void Set(HTTPGetUserInfoResponse.banbe bbInfo, bool isDaGiup)
	{
		Info = bbInfo;
		
		NameLabel.text = Info.TenHienThi;
		LevelLabel.text = Info.Level.ToString();
		
		// The two objects are toggled opposite to each other, so exactly one of them is active
		// after Set.
		if (isDaGiup)
		{
			Checkbox.SetActive(false);
			DaGiupLabel.SetActive(true);
		}
		else
		{
			Checkbox.SetActive(true);
			DaGiupLabel.SetActive(false);
		}
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
