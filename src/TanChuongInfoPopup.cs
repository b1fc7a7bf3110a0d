/*
 * Describes a skill book whose fragments the player collects: its name and description, how
 * many fragments they hold against the number a book needs, and how many copies of the skill
 * they own.
 */
using UnityEngine;

public class TanChuongInfoPopup : MonoBehaviour
{
	public static TanChuongInfoPopup instance = null;

	public UILabel nameLabel;
	public UILabel descLabel;
	public UILabel tanChuongLabel;
	public UILabel voCongLabel;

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

	public static void CreateByName(string name, int soVoCong, int soTanChuong)
	{
		Release();
		instance = ((GameObject)Instantiate(Resources.Load("Prefab/GUI/TanChuongInfoPopup"))).GetComponent<TanChuongInfoPopup>();
		instance.transform.parent = GameManager.Instance.popupRoot.transform;
		instance.transform.localScale = new Vector3(1f, 1f, 1f);
		instance.transform.localPosition = new Vector3(0f, 0f, -150f);

		VoCongCfg cfg = ConfigManager.instance.voCongCfgs[name];
		instance.nameLabel.text = cfg.TenHienThi;
		instance.descLabel.text = cfg.MoTa;
		instance.tanChuongLabel.text = string.Format("Tàn chương: {0}/{1}", soTanChuong, cfg.SoTanChuong);
		instance.voCongLabel.text = string.Format("Đang có: {0}", soVoCong);
	}
}
