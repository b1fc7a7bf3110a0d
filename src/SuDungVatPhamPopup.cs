/*
 * Offers to refill turns with an item when they run out. With one in the bag (an id of 0 or
 * more) Yes uses it; without one (id -1) Yes buys it with gold at the given price and uses it at
 * once. The extra line tells how many times it was used today.
 */
using UnityEngine;

public class SuDungVatPhamPopup : MonoBehaviour
{
	public static SuDungVatPhamPopup instance = null;

	public UILabel messageLabel;
	public UILabel giaVangLabel;
	public UILabel soLanLabel;

	private string m_vpCode;
	private int m_vpId;
	private int m_giaVang;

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

	public static void Create(string msg, string vpCode, int vpId, int giaVang, string soLan)
	{
		Release();
		instance = ((GameObject)Instantiate(Resources.Load("Prefab/GUI/SuDungVatPhamPopup"))).GetComponent<SuDungVatPhamPopup>();
		instance.transform.parent = GameManager.Instance.popupRoot.transform;
		instance.transform.localScale = new Vector3(1f, 1f, 1f);
		instance.transform.localPosition = new Vector3(0f, 0f, -100f);

		instance.m_vpCode = vpCode;
		instance.m_vpId = vpId;
		instance.m_giaVang = giaVang;

		instance.messageLabel.text = msg;
		instance.giaVangLabel.text = vpId >= 0 ? string.Empty : giaVang.ToString();
		instance.soLanLabel.text = soLan;
	}

	private void OnYesClick()
	{
		if (m_vpId >= 0)
		{
			HTTP.Instance.UseVatPhamTangLuot(HTTP.Instance.WaitForUseVatPhamTangLuot, m_vpId, string.Empty);
		}
		else if (HTTP.Instance.UserInfo.CheckVang(m_giaVang))
		{
			HTTP.Instance.UseVatPhamTangLuot(HTTP.Instance.WaitForUseVatPhamTangLuot, m_vpId, m_vpCode);
		}
		Release();
	}
}
