/*
 * Shows a single orb item in a popup, with a caption, an optional note label and one of three
 * button sets, and can send the player on to the equip form for a slot. Both Create overloads
 * close any open popup, instantiate the prefab under the shared popup root and fill it. They
 * differ in that one receives the orb data and the other looks it up by id in the cached user
 * info. The slot stored at creation is what OnDoiClick hands to EquipChanKhiForm, so a popup
 * created with the default slot of -1 never opens that form.
 */
using UnityEngine;

public class ChanKhiPopup : MonoBehaviour
{
    [SerializeField] public UILabel label;
    [SerializeField] public UILabel m_ghiChuLabel;
    [SerializeField] public ChanKhiItem chanKhiItem;
    [SerializeField] public GameObject
        type1Button;
	[SerializeField] public GameObject
		type2Button;
	[SerializeField] public GameObject
		type3Button;
    #region MonoBehaviour functions
    /// <summary>
    /// Slot index recorded by Create. A value of -1 means no slot: it selects the first button set
    /// and makes OnDoiClick return early.
    /// </summary>
    private int m_ChanKhiSlot = -1;
    /// <summary>
    /// Only one popup exists at a time, and Create and Release keep this reference in step with the
    /// live object.
    /// </summary>
    public static ChanKhiPopup instance = null;
    void Start()
    {
    }
    void Update()
    {
    }
    #endregion
    #region OnClick
    /// <summary>
    /// Destroys the current popup if there is one and clears the reference, so it can be called
    /// repeatedly and before every Create.
    /// </summary>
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
        Release();
    }
    #endregion

    /// <summary>
    /// Fills the popup from orb data the caller already has. The note label appears only for the
    /// name "CK_SongThuocTinh". An id above zero with readOnly false shows type1 when slot is -1
    /// and type3 otherwise. Every other case, including readOnly true, shows type2.
    /// </summary>
    public static void Create(string str, HTTPGetUserInfoResponse.orb orbData, int slot = -1, bool readOnly = true)
    {
        Release();
        instance = ((GameObject)Instantiate(Resources.Load("Prefab/GUI/ChanKhiPopup"))).GetComponent<ChanKhiPopup>();
        instance.transform.parent = GameManager.Instance.popupRoot.transform;
        instance.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        instance.transform.localPosition = new Vector3(0.0f, 0.0f, -150.0f);
        instance.label.text = str;
        instance.m_ChanKhiSlot = slot;

        if (orbData.Name == "CK_SongThuocTinh")
        {
            instance.m_ghiChuLabel.gameObject.SetActive(true);
        }
        else
        {
            instance.m_ghiChuLabel.gameObject.SetActive(false);
        }
        // An id of zero or below has no owned orb behind it, so the item is drawn from name and
        // level alone.
        if (orbData.ID <= 0)
        {
            instance.chanKhiItem.Set(orbData.Name, orbData.Level);
        }
        else
        {
            if (orbData != null)
            {
                instance.chanKhiItem.Set(orbData, false);
            }
        }
        if (orbData.ID > 0 && !readOnly)
        {
            if (slot == -1)
            {
                NGUITools.SetActive(instance.type1Button.gameObject, true);
                NGUITools.SetActive(instance.type2Button.gameObject, false);
                NGUITools.SetActive(instance.type3Button.gameObject, false);
            }
            else
            {
                NGUITools.SetActive(instance.type1Button.gameObject, false);
                NGUITools.SetActive(instance.type2Button.gameObject, false);
                NGUITools.SetActive(instance.type3Button.gameObject, true);
            }
        }
        else
        {
            NGUITools.SetActive(instance.type1Button.gameObject, false);
            NGUITools.SetActive(instance.type2Button.gameObject, true);
            NGUITools.SetActive(instance.type3Button.gameObject, false);
        }
    }


    /// <summary>
    /// Same layout as the other overload but with no read-only flag, so any id above zero picks
    /// type1 or type3 by slot. The full orb is looked up by id in the user's cached orb list, and
    /// if nothing matches the item is left unset.
    /// </summary>
    public static void Create(string str, string name, int level, int id, int slot = -1)
    {
        Release();
        instance = ((GameObject)Instantiate(Resources.Load("Prefab/GUI/ChanKhiPopup"))).GetComponent<ChanKhiPopup>();
        instance.transform.parent = GameManager.Instance.popupRoot.transform;
        instance.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        instance.transform.localPosition = new Vector3(0.0f, 0.0f, -150.0f);
        instance.label.text = str;
        instance.m_ChanKhiSlot = slot;
		
		if (name == "CK_SongThuocTinh")
		{
			instance.m_ghiChuLabel.gameObject.SetActive(true);
		}
		else
		{
			instance.m_ghiChuLabel.gameObject.SetActive(false);
		}
        if (id <= 0)
        {
            instance.chanKhiItem.Set(name, level);
        }
        else
        {
            HTTPGetUserInfoResponse.orb orbData = HTTP.Instance.UserInfo.Data.Orb.Find(e => { return e.ID == id; });
            if (orbData != null)
            {
                instance.chanKhiItem.Set(orbData, false);
            }
        }
		if (id > 0)
		{
            if (slot == -1)
            {
                NGUITools.SetActive(instance.type1Button.gameObject, true);
                NGUITools.SetActive(instance.type2Button.gameObject, false);
                NGUITools.SetActive(instance.type3Button.gameObject, false);
            }
            else
            {
                NGUITools.SetActive(instance.type1Button.gameObject, false);
                NGUITools.SetActive(instance.type2Button.gameObject, false);
                NGUITools.SetActive(instance.type3Button.gameObject, true);
            } 
		}
        else
        {
            NGUITools.SetActive(instance.type1Button.gameObject, false);
            NGUITools.SetActive(instance.type2Button.gameObject, true);
            NGUITools.SetActive(instance.type3Button.gameObject, false);
        }
    }
	
	/// <summary>
	/// Works only when the shown orb is equipped on a character (EquipNhanVatID above zero) and a
	/// slot was given. It passes that character and slot to EquipChanKhiForm before activating the
	/// form, then closes the popup.
	/// </summary>
	public void OnDoiClick()
	{
        if (chanKhiItem.ChanKhiData == null || chanKhiItem.ChanKhiData.EquipNhanVatID <= 0 || m_ChanKhiSlot < 0)
        {
            return;
        }
		EquipChanKhiForm form = (EquipChanKhiForm)GameManager.Instance.FormDictionary[FormName.EquipChanKhiForm];
		form.TargetNhanVatId = chanKhiItem.ChanKhiData.EquipNhanVatID;
		form.ChanKhiSlot = m_ChanKhiSlot;
		GameManager.Instance.ActiveForm = FormName.EquipChanKhiForm;
		Release();
	}
}
