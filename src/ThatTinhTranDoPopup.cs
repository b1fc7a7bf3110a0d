/*
 * Shown when the player tries to open a Seven-Emotions formation slot with no formation chart
 * in the bag: it names the chart and its price and offers to buy it in the shop's buy popup.
 */
using UnityEngine;

public class ThatTinhTranDoPopup : MonoBehaviour
{
	public static ThatTinhTranDoPopup instance = null;

	private const string thatTinhTranCode = "VP_ThatTinhTran";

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

	public static void Create()
	{
		Release();
		instance = ((GameObject)Instantiate(Resources.Load("Prefab/GUI/ThatTinhTranDoPopup"))).GetComponent<ThatTinhTranDoPopup>();
		instance.transform.parent = GameManager.Instance.popupRoot.transform;
		instance.transform.localScale = new Vector3(1f, 1f, 1f);
		instance.transform.localPosition = new Vector3(0f, 0f, -100f);

		VatPhamTieuThuCfg cfg = ConfigManager.instance.vatPhamTieuThuCfgs[thatTinhTranCode];
		instance.descLabel.text = string.Format("Cần có {0} để mở vị trí này. Giá {1} vàng.", cfg.TenHienThi, cfg.GiaVang);
	}

	private void OnMuaClick()
	{
		MuaVatPhamPopup.Create("Mua vật phẩm", ConfigManager.instance.vatPhamTieuThuCfgs[thatTinhTranCode]);
		Release();
	}
}
