/*
 * Shows one needle item and offers the action buttons that fit it. Create fills the item view
 * either from the player's owned list or from the given name and level. It also records which
 * character and slot the item is equipped in and picks a button set. OnThaoChamClick later sends
 * those stored values to the server.
 */
using UnityEngine;

public class KimChamPopup : MonoBehaviour
{
    public static KimChamPopup instance = null;

    public UILabel label;
	public UILabel rutChamCostLabel;
    public KimChamItem kimChamItem;
	public GameObject type1Button;
	public GameObject type2Button;
	
	/// <summary>
	/// Both stay -1 until Create sets them, and they are the arguments OnThaoChamClick sends.
	/// </summary>
	private int m_EquipedNhanVatID = -1;
	private int m_ItemSlot = -1;
    void Start()
    {
	}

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
		Release();	
	}

    public void OnThaoChamClick()
    {
		HTTP.Instance.ThaoKimCham(HTTP.Instance.WaitForThaoKimCham, m_EquipedNhanVatID, m_ItemSlot);
    }

	//Xem cham
    public static void Create(string name, int level, int id, int equiped_nhanvat, int huyetDao)
    {
        Release();

        instance = ((GameObject)(GameObject.Instantiate(Resources.Load("Prefab/GUI/KimChamPopup")))).GetComponent<KimChamPopup>();
        instance.transform.parent = GameManager.Instance.popupRoot.transform;
        instance.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        instance.transform.localPosition = new Vector3(0.0f, 0.0f, -150.0f);
        
		instance.m_EquipedNhanVatID = equiped_nhanvat;
		instance.m_ItemSlot = huyetDao;

        if (id > 0)
        {
            // A positive id is looked up in the cached user data. If no entry matches, the item
            // view is left as the prefab has it.
            HTTPGetUserInfoResponse.kimcham item = HTTP.Instance.UserInfo.Data.KimCham.Find( (HTTPGetUserInfoResponse.kimcham e) => { return e.Id == id; } );
			
            if (item != null)
            {
                instance.kimChamItem.Set(item, false);
            }
        }
        else
        {
            // Otherwise a temporary item is built from the given name and level and marked as not
            // equipped.
            HTTPGetUserInfoResponse.kimcham item = new HTTPGetUserInfoResponse.kimcham();
            item.Id = id;
            item.Name = name;
            item.Level = level;
            item.EquipNhanVatID = -1;
            instance.kimChamItem.Set(item, false);
        }
		
		// The second button set, with its cost taken from the level, shows only when the character
		// id is positive and the slot is zero or more.
		if (equiped_nhanvat > 0 && huyetDao >= 0)
		{
			NGUITools.SetActive(instance.type1Button.gameObject, false);
			NGUITools.SetActive(instance.type2Button.gameObject, true);
			
			long cost = ConfigManager.instance.GetBacNeedToRutCham(level);
			instance.rutChamCostLabel.text = cost.ToString();
		}
		else
		{
			NGUITools.SetActive(instance.type1Button.gameObject, true);
			NGUITools.SetActive(instance.type2Button.gameObject, false);
		}
    }
}
