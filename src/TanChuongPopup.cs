/*
 * Tells the player a battle won them a fragment of a skill book, with the skill's name and
 * description.
 */
using UnityEngine;

public class TanChuongPopup : MonoBehaviour
{
	public static TanChuongPopup instance = null;

	public UILabel nameLabel;
	public UILabel descLabel;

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

	public static void CreateByName(string name)
	{
		Release();
		instance = ((GameObject)Instantiate(Resources.Load("Prefab/GUI/TanChuongPopup"))).GetComponent<TanChuongPopup>();
		instance.transform.parent = GameManager.Instance.popupRoot.transform;
		instance.transform.localScale = new Vector3(1f, 1f, 1f);
		instance.transform.localPosition = new Vector3(0f, 0f, -150f);

		VoCongCfg cfg = ConfigManager.instance.voCongCfgs[name];
		instance.nameLabel.text = string.Format("Chúc mừng chưởng môn nhận được tàn chương {0}", cfg.TenHienThi);
		instance.descLabel.text = cfg.MoTa;
	}
}
