/*
 * Offers the heroes the server drew for the next place in the Storm-Shaolin line-up. Pressing a
 * hero sends it as the pick (the reply closes the popup and refreshes ThieuLamForm); the redraw
 * button asks for a new draw at the gold price the server set.
 */
using UnityEngine;

public class SelectDoiHinhThieuLamPopup : MonoBehaviour
{
	public static SelectDoiHinhThieuLamPopup instance = null;

	public GameObject ItemRoot;
	public GameObject ItemPrefab;
	public UILabel doiLabel;

	private int m_giaKNBChuyen;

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

	public static void Create(HTTXongPhaInfoResponse r)
	{
		Release();
		instance = ((GameObject)Instantiate(Resources.Load("Prefab/GUI/SelectDoiHinhThieuLamPopup"))).GetComponent<SelectDoiHinhThieuLamPopup>();
		instance.transform.parent = GameManager.Instance.popupRoot.transform;
		instance.transform.localScale = new Vector3(1f, 1f, 1f);
		instance.transform.localPosition = new Vector3(0f, 0f, -100f);
		instance.Set(r.DoiHinhInfo);
	}

	private void Set(HTTPDoiHinhXongPhaInfo info)
	{
		m_giaKNBChuyen = info.GiaKNBChuyen;
		doiLabel.text = string.Format("Đổi lượt khác ({0} lần) - {1} vàng", info.SoLanChuyen, info.GiaKNBChuyen);

		Vector3 pos = new Vector3(-240f, 0f, 0f);
		Vector3 itemSpace = new Vector3(120f, 0f, 0f);
		foreach (string code in info.RandomSelect)
		{
			NhanVatAvatar avatar = ((GameObject)Instantiate(ItemPrefab)).GetComponent<NhanVatAvatar>();
			avatar.transform.parent = ItemRoot.transform;
			avatar.transform.localScale = new Vector3(1f, 1f, 1f);
			avatar.transform.localPosition = pos;
			pos += itemSpace;
			avatar.Set(code, false);
			avatar.OnClick += OnNhanVatClick;
		}
	}

	private void OnNhanVatClick(NhanVatAvatar avatar)
	{
		HTTP.Instance.SelectXongPhaDoiHinh(HTTP.Instance.WaitForSelectXongPhaDoiHinh, avatar.NhanVatCode);
	}

	private void OnDoiClick()
	{
		if (HTTP.Instance.UserInfo.CheckVang(m_giaKNBChuyen))
		{
			HTTP.Instance.NewXongPhaRandomList(HTTP.Instance.WaitForNewXongPhaRandomList);
		}
	}
}
