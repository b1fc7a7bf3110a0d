/*
 * Lets the player pick one friend to help with a challenge and sends that choice to the server.
 * Create replaces any open popup, and CreateUI then lists the friends as a vertical column of
 * items. Clicks are wired only on friends not yet in the helped list. Each click updates the
 * chosen friend ID from the item's checkbox, and OnXongPhaBtnClick sends the challenge index with
 * that ID before closing.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class NguNhacSelectBanBePopup : MonoBehaviour
{
    public GameObject ItemRoot;

    private int mNguNhacIndex;
    public UILabel PopupName;
    /// <summary>
    /// Holds the friend chosen for the request: 0 until an item is checked, and 0 again after an
    /// item is unchecked.
    /// </summary>
    private int mFriendID = 0;
    
	public static NguNhacSelectBanBePopup instance = null;
    public void OnXongPhaBtnClick()
    {
        HTTP.Instance.RequestNguNhacVuotAi(mNguNhacIndex, mFriendID, false, HTTP.Instance.WaitForNguNhacVuotAi);
        Release();
    }

    public void OnSelectBanBe(GameObject go)
    {
        UICheckbox check = go.GetComponent<UICheckbox>();
        var item = go.GetComponent<SelectBanBeItem>();
        if (check.isChecked)
        {
            mFriendID = item.Info.FriendId;
        }
        else
        {
            mFriendID = 0;
        }
    }

    public void CreateUI(int nguNhacIndex, List<HTTPGetUserInfoResponse.banbe> listBB, List<int> listDaGiup)
    {
        mNguNhacIndex = nguNhacIndex;
        var pos = new Vector3(0, 130, 0);
        var offset = new Vector3(0, -110, 0);
        // Entries that are not friends are skipped and take no slot, so the column has no gaps.
        // For example, the third friend listed sits at y = 130 - 2 × 110 = -90.
        for (int i = 0; i < listBB.Count; i ++ )
        {
            if (listBB[i].IsFriend())
            {
                var isDaGiup = listDaGiup.Contains(listBB[i].FriendId);
                var item = ((GameObject)Instantiate(Resources.Load("Prefab/GUI/SelectBanBeItem"))).GetComponent<SelectBanBeItem>();
                item.gameObject.transform.parent = ItemRoot.transform;
                item.gameObject.transform.localScale = Vector3.one;
                item.gameObject.transform.localRotation = Quaternion.identity;
                item.gameObject.transform.localPosition = pos;
                item.Set(listBB[i], isDaGiup);
                // Friends already in the helped list are shown but get no click handler, so they
                // can never be selected.
                if (!isDaGiup)
                {
                    UIEventListener.Get(item.gameObject).onClick = OnSelectBanBe;
                }
                pos += offset;
            }
        }
        var dragPanel = ItemRoot.GetComponent<UIDraggablePanel>();
        // This runs only after every item exists, so the panel resets against the full list.
        dragPanel.ResetPosition();        
    }

    public static void Create(int nguNhacIndex, List<HTTPGetUserInfoResponse.banbe> listBB, List<int> listDaGiup)
    {
		Release();
		
        instance = ((GameObject) Instantiate(Resources.Load("Prefab/GUI/Popup/NguNhacSelectBanBePopup"))).GetComponent<NguNhacSelectBanBePopup>();
        instance.transform.parent = GameManager.Instance.popupRoot.transform;		
        instance.transform.localScale = Vector3.one;
        instance.transform.localPosition = Vector3.zero;
        instance.CreateUI(nguNhacIndex, listBB, listDaGiup);		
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
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
