/*
 * Composes a short message to one friend. Create replaces any open composer, places it under the
 * popup root and stores the receiver ID and display name. The send button checks the typed length
 * and shows a warning popup for empty or overlong text; otherwise it sends the text to the server
 * and closes.
 */
using UnityEngine;

public class NhanTinPopup : MonoBehaviour
{
	public static NhanTinPopup instance = null;
    //TEN NGUOI NHAN
    public UILabel nameLabel;
    //NOI DUNG NHAN
    public UIInput composerInput;
    //NGUOI NHAN
    private int receiverId;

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

    public static void Create(int friendId, string tenHienThi)
    {
		Release();
		
        instance = ((GameObject) Instantiate(Resources.Load("Prefab/GUI/NhanTinPopup"))).GetComponent<NhanTinPopup>();
        instance.transform.parent = GameManager.Instance.popupRoot.transform;
        instance.transform.localScale = new Vector3(1, 1, 1);
        instance.transform.localPosition = new Vector3(0, 0, -100);
        instance.Set(friendId, tenHienThi);
    }

    public void Set(int receiver, string tenHienThi)
    {
        receiverId = receiver;
        nameLabel.text = tenHienThi;
    }

    //SU KIEN ONCLICK BUTTON GUI TIN
    private void GuiTinBtnClick()
    {
        string text = this.composerInput.text;

        // The limit of 180 is inclusive: 180 characters are sent, while 181 are refused, with the
        // limit inserted into the localized warning.
        if (text.Length > 180)
        {
            MessagePopup.Create(string.Format(Localization.instance.Get("TinNhanQuaDaiPopup"), 180));
        }
        else if (text.Length <= 0)
        {
            MessagePopup.Create(string.Format(Localization.instance.Get("TinNhanRongPopup")));
        }
        else
        {
            HTTP.Instance.NhanTin(HTTP.Instance.WaitForNhanTin, receiverId, this.composerInput.text);
            OnCloseClick();
        }
    }
}
