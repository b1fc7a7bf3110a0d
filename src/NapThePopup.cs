/*
 * Shows the phone-card top-up popup with the same VIP progress line as NapScoinPopup. The player
 * picks a card type from a popup list and enters a pin and serial. Nap checks only the input
 * lengths and then sends the three values for card verification. The two select handlers hide and
 * restore the inputs around the card-type list.
 */
using UnityEngine;

public class NapThePopup : MonoBehaviour {
	
	public static NapThePopup instance = null;

	public UILabel vipLabel;
	public GameObject TiGiaGroup;
	public UIPopupList cardType;
	public UIInput pin;
	public UIInput serial;
	
	private void Start()
	{
		
	}
	
	private void Update()
	{
	}
	
	public static void Release()
	{
		if (instance != null)
		{
			UnityEngine.GameObject.Destroy(instance.gameObject);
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
		instance = ((GameObject)GameObject.Instantiate(Resources.Load("Prefab/GUI/NapThePopup"))).GetComponent<NapThePopup>();
 		instance.transform.parent = GameManager.Instance.popupRoot.transform;
		instance.transform.localScale = new Vector3(1f, 1f, 1f);
		instance.transform.localPosition = new Vector3( 0, 0, 60);

		instance.CreateUI();
	}

	public void CreateUI()
	{
		int vip = HTTP.Instance.UserInfo.Data.Account.Vip;
		string viptxt = string.Empty;
		if (vip < 15)
		{
			// Same rule as the in-app popup: the amount for the next level minus the deposited
			// total, floored at 0; VIP15 shows the maximum text.
			long needVang = ConfigManager.instance.GetSoVangNapLenVip(vip+1);
			long currNap = HTTP.Instance.UserInfo.Data.Account.SoTienDaNap;
			long remainder = needVang - currNap;
			if (remainder < 0) remainder = 0;
			viptxt = string.Format("Đang là VIP{0} - nạp thêm {1} Kim nguyên bảo nữa sẽ lên VIP{2}", vip, remainder, vip + 1);
		}
		else
		{
			viptxt = "Đã đạt cấp VIP cao nhất - VIP15!";
		}
		vipLabel.text = viptxt;
	}

	public static bool CheckFlag(int giatri, int flag_idx)
	{
		return (giatri & (1 << flag_idx)) != 0;
	}

	public void OnNapClick()
	{
        // Both pin and serial need at least 6 characters; a 5-character value is rejected, and the
        // content is not checked.
        if (pin.text.Length > 5 && serial.text.Length > 5)
        {
            // The card type sent is the text shown on the list's label.
            HTTP.Instance.VerifyCardDranetec(HTTP.Instance.WaitForPaymentConfirm, cardType.textLabel.text, pin.text, serial.text, string.Empty);
        }
        else
        {
            MessagePopup.Create("Thông tin thẻ nhập vào không đúng!");
        }
	}

	public void OnShowQuyenLoiVip()
	{
		QuyenLoiVipPopup.Create();
	}

	public void OnSelectCardType()
	{
		// These lines flip each input's visibility, so two calls in a row bring them back;
		// OnSelectCardTypeEnd always shows both.
		pin.gameObject.SetActive(!pin.gameObject.activeSelf);
		serial.gameObject.SetActive(!serial.gameObject.activeSelf);
	}
	public void OnSelectCardTypeEnd()
	{
		pin.gameObject.SetActive(true);
		serial.gameObject.SetActive(true);
	}
}
