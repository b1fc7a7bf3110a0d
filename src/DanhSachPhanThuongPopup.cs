/*
 * Lists reward entries in a scrolling column under a title and a description. Create replaces any
 * open list, and Set clears the item root before adding one PhanThuongItem per entry. Closing the
 * list also advances TutorialPopup when one is open.
 */
using UnityEngine;
using System.Collections.Generic;

public class DanhSachPhanThuongPopup : MonoBehaviour
{
	#region MonoBehaviour functions
	public static DanhSachPhanThuongPopup instance = null;
    [SerializeField] public GameObject ItemRoot;
    [SerializeField] public GameObject ItemPrefab;
    [SerializeField] public UILabel popupLabel;
    [SerializeField] public UILabel descLabel;
	void Start()
	{
		
	}
	void Update()
	{
	}
	#endregion
	#region OnClick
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
        if (TutorialPopup.instance != null)
        {
            TutorialPopup.instance.ShowNextTutorial();
        }
	}
	#endregion
	
    
	public static void Create(string popuptext, string desctext, List<HTTPDanhSachPhanThuongResponse.PhanThuong> listPT)
	{
		Release();
		instance = ((GameObject)Instantiate(Resources.Load("Prefab/GUI/DanhSachPhanThuongPopup"))).GetComponent<DanhSachPhanThuongPopup>();
		instance.transform.parent = GameManager.Instance.popupRoot.transform;
		instance.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		instance.transform.localPosition = new Vector3(0.0f, 0.0f, 30.0f);
        instance.Set(popuptext, desctext, listPT);
	}
    /// <summary>
    /// Shortcut that passes the response's PhanThuongList.
    /// </summary>
    public static void Create(string popuptext, string desctext, HTTPDanhSachPhanThuongResponse res)
    {
        Create(popuptext, desctext, res.PhanThuongList);
    }

    public void Set(string popuptext, string desctext, List<HTTPDanhSachPhanThuongResponse.PhanThuong> listPT)
    {
        this.popupLabel.text = popuptext;
        this.descLabel.text = desctext;

        // Removes children left from the prefab or a previous Set. Destroy takes effect at the end
        // of the frame.
        foreach (Transform child in ItemRoot.transform)
        {
            Destroy(child.gameObject);
        }
        // Items stack downward from y=180 in steps of 115, so the third item sits at 180-230 =
        // -50.
        Vector3 cur_pos = new Vector3(0.0f, 180.0f, 0.0f);
        Vector3 Interval_pos = new Vector3(0.0f, -115.0f, 0.0f);
        foreach (HTTPDanhSachPhanThuongResponse.PhanThuong pt in listPT)
        {
            PhanThuongItem item = ((GameObject)Instantiate(ItemPrefab)).GetComponent<PhanThuongItem>();
            item.transform.parent = ItemRoot.transform;
            item.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            item.transform.localPosition = cur_pos;
            cur_pos += Interval_pos;

            // Each item is attached to the root's draggable panel, so dragging an item scrolls the
            // list.
            UIDragPanelContents icon_dpc = item.gameObject.GetComponent<UIDragPanelContents>();
            icon_dpc.draggablePanel = ItemRoot.gameObject.GetComponent<UIDraggablePanel>();

            item.Set(pt);
        }
    }
}
