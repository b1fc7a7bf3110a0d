/*
 * Shows which master has trained the disciples, and the experience each fielded disciple gains.
 * Create picks the avatar sprite and the name from data.A, and takes the experience amount from
 * ConfigManager for level data.L. OnGoToKyNgo switches to the KyNgoForm page listing all masters
 * and closes the popup.
 */
using UnityEngine;

public class CaoNhanChiDiemPopup : MonoBehaviour
{
	public static CaoNhanChiDiemPopup instance = null;

    public UISprite caoNhanAvatar;
    public UILabel caoNhanName;
    public UILabel phanThuongLabel;

	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
	}

	public static void Release()
	{
		if (instance != null)
		{
			Destroy(instance.gameObject);
			instance = null;
		}
	}

	void OnCloseClick()
	{
		CaoNhanChiDiemPopup.Release();
	}

	public static void Create(HTTPCaoNhanData data)
	{
		CaoNhanChiDiemPopup.Release();

		instance = ((GameObject)GameObject.Instantiate(Resources.Load("Prefab/GUI/CaoNhanChiDiemPopup"))).GetComponent<CaoNhanChiDiemPopup>();
		instance.transform.parent = GameManager.Instance.popupRoot.transform;
		instance.transform.localScale = new Vector3(1f, 1f, 1f);
		instance.transform.localPosition = new Vector3(0f, 0f, -110f);
        // The sprite name is built from data.A. For example, A = 3 gives "Avatar_CaoNhan3".
        instance.caoNhanAvatar.spriteName = "Avatar_CaoNhan" + data.A;

        // Only values 1 to 5 set a name. Any other value leaves the name label with the prefab's
        // text.
        switch (data.A)
        {
            case 1:
                instance.caoNhanName.text = "Đệ Nhất Kiếm";
                break;
            case 2:
                instance.caoNhanName.text = "Tây Vực Cao Tăng";
                break;
            case 3:
                instance.caoNhanName.text = "Bạch Mi Ma Nữ";
                break;
            case 4:
                instance.caoNhanName.text = "Vô danh lão đầu";
                break;
            case 5:
                instance.caoNhanName.text = "Siêu Cấp Nhẫn giả";
                break;
        }

        instance.phanThuongLabel.text = string.Format("Sau khi được chỉ điểm, đệ tử ra trận sẽ được {0} điểm kinh nghiệm.", ConfigManager.instance.GetCaoNhanExp(data.L));
	}

	/// <summary>
	/// Switches to KyNgoForm, opens its page for all masters, and then closes this popup.
	/// </summary>
	public void OnGoToKyNgo()
	{
		GameManager.Instance.ActiveForm = FormName.KyNgoForm;
		KyNgoForm form = (KyNgoForm)GameManager.Instance.FormDictionary[FormName.KyNgoForm];
		form.GoToPage(KyNgoButton.EKyNgoBtnType.EKN_CAO_NHAN_ALL);
		CaoNhanChiDiemPopup.Release();
	}
}
