/*
 * Shows the player's sect at a glance: name, id, level and experience, VIP level, number of
 * heroes and the fighting strength of the line-up (the sum over its eight slots).
 */
using UnityEngine;

public class ThongTinMonPhaiPopup : MonoBehaviour
{
	/// <summary>
	/// The open popup, or null; Create releases any previous one first.
	/// </summary>
	public static ThongTinMonPhaiPopup instance = null;

	public UILabel nameLabel;
	public UILabel idLabel;
	public UILabel levelLabel;
	public UILabel expLabel;
	public UILabel vipLabel;
	public UILabel soDeTuLabel;
	public UILabel chienLucLabel;

	public static void Release()
	{
		if (instance != null)
		{
			Destroy(instance.gameObject);
			instance = null;
		}
	}

	private void OnCloseClick()
	{
		Release();
	}

	public static void Create()
	{
		Release();
		instance = ((GameObject)Instantiate(Resources.Load("Prefab/GUI/ThongTinMonPhaiPopup"))).GetComponent<ThongTinMonPhaiPopup>();
		instance.transform.parent = GameManager.Instance.popupRoot.transform;
		instance.transform.localScale = new Vector3(1f, 1f, 1f);
		instance.transform.localPosition = new Vector3(0f, 0f, -100f);
		instance.Set();
	}

	private void Set()
	{
		HTTP.HTTPUserInfo userInfo = HTTP.Instance.UserInfo;
		HTTPGetUserInfoResponse.account account = userInfo.Data.Account;

		// The strength is the sum of GetChienLucForDoiHinh over line-up indexes 0 to 7. Example:
		// slot values 1000, 1500 and 2000, with 0 for the rest, give 4500.
		int chienLuc = 0;
		for (int i = 0; i < 8; i++)
		{
			chienLuc += userInfo.GetChienLucForDoiHinh(i);
		}

		nameLabel.text = account.DisplayName;
		// The id shown is the user info's AID, not a field of the account.
		idLabel.text = userInfo.AID.ToString();
		levelLabel.text = account.Level.ToString();
		expLabel.text = string.Format("{0}/{1}", account.Exp, account.ExpMax);
		vipLabel.text = "VIP" + account.Vip;
		// Counts every hero the player owns, not only those in the line-up.
		soDeTuLabel.text = userInfo.Data.NhanVat.Count.ToString();
		chienLucLabel.text = chienLuc.ToString();
	}
}
