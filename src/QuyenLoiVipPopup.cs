/*
 * Lists what each VIP level gives, starting at the player's own level; the arrows step through
 * levels 1 to 15. Each page shows the deposit the level needs, what is still to deposit for it,
 * and the VIP-dependent limits the config sets.
 */
using UnityEngine;

public class QuyenLoiVipPopup : MonoBehaviour
{
	public static QuyenLoiVipPopup instance = null;

	private const int maxVip = 15;

	public UILabel vipLabel;
	public UILabel napLabel;
	public UILabel quyenLoiLabel;

	private int m_vip;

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
		instance = ((GameObject)Instantiate(Resources.Load("Prefab/GUI/QuyenLoiVipPopup"))).GetComponent<QuyenLoiVipPopup>();
		instance.transform.parent = GameManager.Instance.popupRoot.transform;
		instance.transform.localScale = new Vector3(1f, 1f, 1f);
		instance.transform.localPosition = new Vector3(0f, 0f, -50f);
		instance.SetVip(System.Math.Max(1, System.Math.Min(HTTP.Instance.UserInfo.Data.Account.Vip, maxVip)));
	}

	private void SetVip(int vip)
	{
		m_vip = vip;
		vipLabel.text = "VIP" + vip;
		long need = ConfigManager.instance.GetSoVangNapLenVip(vip);
		napLabel.text = string.Format("Tổng nạp {0} Kim nguyên bảo - còn {1} nữa", need, System.Math.Max(0, need - HTTP.Instance.UserInfo.Data.Account.SoTienDaNap));
		quyenLoiLabel.text = string.Format(
			"Bằng hữu tối đa: {0}\nChú ý kẻ thù tối đa: {1}\nLượt luận kiếm mỗi ngày: {2}\nLượt hứa nguyện: {3}\nChờ đánh nhanh giang hồ: {4} phút",
			ConfigManager.GetMaxBangHuuByVip(vip),
			ConfigManager.GetMaxChuYByVip(vip),
			ConfigManager.GetLuotLuanKiemByVip(vip),
			ConfigManager.instance.GetHuaNguyenByVip(vip),
			(int)ConfigManager.GetTimeWaitForResetLuotDanhNhanhByVip(vip).TotalMinutes);
	}

	private void OnPrevClick()
	{
		if (m_vip > 1)
		{
			SetVip(m_vip - 1);
		}
	}

	private void OnNextClick()
	{
		if (m_vip < maxVip)
		{
			SetVip(m_vip + 1);
		}
	}
}
