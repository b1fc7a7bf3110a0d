/*
 * Shows up to eight slots as a horizontally draggable row of avatar items built from server data,
 * and enlarges whichever item sits near the panel's center. SyncWithNetworkData clears the row and
 * rebuilds it, and it fills ListItem. Update scans ListItem each frame, marking an item active and
 * scaling it up when it nears the center, and scaling it back down when it leaves. Clicks on items
 * reach OnNhanVatClick, which acts on the item's NhanVatCode and the active form.
 */
using System.Collections.Generic;
using UnityEngine;

public class BigNhanVatSlider : MonoBehaviour
{
    public GameObject prefab;

    /// <summary>
    /// Local position of the first created item; each later item is shifted by itemOffset.
    /// </summary>
    Vector3 startItemPos = new Vector3(-270f, -115, 0);
    Vector3 itemOffset = new Vector3(140, 0, 0);

    /// <summary>
    /// Holds only items created by SyncWithNetworkData; ClearAvatar empties it.
    /// </summary>
    List<BigNhanVatSliderItem> ListItem = new List<BigNhanVatSliderItem>();

    private void Start()
    {
    }

    void Update()
    {
        var centerY = this.transform.localPosition.x;

        foreach (BigNhanVatSliderItem item in ListItem)
        {
            var posX = item.transform.localPosition.x;

            // The panel's local x plus the item's local x is the item's distance from the panel
            // origin. For example, with the panel at -140 the item at 140 scores 0 and becomes
            // active, while the item at 0 scores 140 and does not.
            if (Mathf.Abs(posX + centerY) < 65)
            {
                if (item.IsActive == false)
                {
                    item.IsActive = true;
                    // An active item moves to z -5 so it draws in front of its neighbours; the
                    // inactive branch puts it back at 0.
                    item.transform.localPosition = new Vector3(item.transform.localPosition.x, item.transform.localPosition.y, -5);
                    var tween = item.GetComponent<TweenScale>();
                    // The tween starts from the current scale, so an item that leaves the center
                    // mid-tween shrinks from wherever it had reached.
                    tween.from = item.transform.localScale;
                    tween.to = new Vector3(1f, 1f, 1f);
                    UITweener.Begin<TweenScale>(tween.gameObject, 0.2f);
                }

            }
            else
            {
                if (item.IsActive == true)
                {
                    item.IsActive = false;
                    var tween = item.GetComponent<TweenScale>();
                    tween.from = item.transform.localScale;
                    tween.to = new Vector3(0.8f, 0.8f, 1f);
                    UITweener.Begin<TweenScale>(tween.gameObject, 0.2f);

                    item.transform.localPosition = new Vector3(item.transform.localPosition.x, item.transform.localPosition.y, 0);
                }
            }


        }
    }


    public void OnNhanVatClick(BigNhanVatSliderItem avatar)
    {
        Debug.Log("OnClick : " + avatar.NhanVatCode);

        if (avatar.NhanVatCode == "lock")
        {
            //Mo khoa
            int nguHanh = HTTP.Instance.UserInfo.Data.Account.Level;
            int slotDoiHinh = ConfigManager.GetMaxSlotDoiHinh(nguHanh);

            if (slotDoiHinh < 8)
            {
                int i = slotDoiHinh;
                // Raises the level until the configured slot count changes, giving the first level
                // that opens another slot. If level 10 and 11 both give 4 slots and level 12 gives
                // 5, the popup shows 12. At 8 slots no popup is shown.
                while (i == slotDoiHinh)
                {
                    nguHanh += 1;
                    i = ConfigManager.GetMaxSlotDoiHinh(nguHanh);
                }

                MessagePopup.Create(string.Format("Môn phái cần đạt tới cấp {0}", nguHanh));
            }
        }
        else if (avatar.NhanVatCode == "empty")
        {
            var view = GameManager.Instance.ActiveForm = FormName.SelectIntoDoiHinhForm;
            var w = (SelectIntoDoiHinhForm)GameManager.Instance.FormDictionary[FormName.SelectIntoDoiHinhForm];

            // Tells the selection form which slot to fill, using the index the item got at
            // creation.
            w.TargetSlotIdx = avatar.SliderIdx;

        }
        else
        {
            // The result depends on the active form; a click with any other form active does
            // nothing.
            if (GameManager.Instance.ActiveForm == FormName.HomeForm)
            {
                //Di chuyen den Dan Tran
                var danTranForm = GameManager.Instance.ActiveForm = FormName.DanTranForm;
                var w = (DanTranForm)GameManager.Instance.FormDictionary[FormName.DanTranForm];
                w.DelayMoveToPage(avatar.SliderIdx);

            }
            else if (GameManager.Instance.ActiveForm == FormName.DanTranForm)
            {
                //Di chuyen tren Dan Tran
                var danTranForm = (DanTranForm)GameManager.Instance.FormDictionary[FormName.DanTranForm];
                danTranForm.ChangeTo(avatar.SliderIdx);
            }
        }
    }

    public void ClearAvatar()
    {
        foreach (Transform item in this.transform)
        {
            // Removes every child of this object, not only the items held in ListItem.
            GameObject.Destroy(item.gameObject);
        }

        ListItem.Clear();
    }

    public void SyncWithNetworkData(HTTPGetUserInfoResponse userInfo)
    {
        this.ClearAvatar();

        // Slots not filled from the server data stay -1 and are skipped below.
        var doihinh = new int[] { -1, -1, -1, -1, -1, -1, -1, -1 };

        var doihinh_from_server = userInfo.DoiHinh;

        doihinh[0] = doihinh_from_server.Slot1;
        doihinh[1] = doihinh_from_server.Slot2;
        doihinh[2] = doihinh_from_server.Slot3;
        doihinh[3] = doihinh_from_server.Slot4;
        doihinh[4] = doihinh_from_server.Slot5;
        doihinh[5] = doihinh_from_server.Slot6;
        doihinh[6] = doihinh_from_server.Slot7;
        doihinh[7] = doihinh_from_server.Slot8;

        //Sap xep lai data
        Vector3 pos = startItemPos;


        //Add 
        for (int i = 0; i < 8; i++)
        {
            var nhanVatId = doihinh[i];

            if (nhanVatId == -1)
            {
                //Lock avatar
                continue;
            }
            else
            {
                //Unlock avatar
                GameObject obj = (GameObject)Instantiate(prefab);
                var avatar = obj.GetComponent<BigNhanVatSliderItem>();
                avatar.SliderIdx = i;
                // Lets a drag on the item move the surrounding draggable panel.
                var com = avatar.gameObject.AddComponent(typeof(UIDragPanelContents)) as UIDragPanelContents;

                avatar.name = "NhanVatAvatar" + i;
                avatar.transform.parent = this.transform;
                // Items start at the inactive scale so that Update grows the one near the center.
                avatar.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
                avatar.transform.localPosition = pos;
                pos += itemOffset;

                if (nhanVatId == 0)
                {
                    avatar.Set("empty");
                }
                else
                {
                    var nhanvat = HTTP.HTTPUserInfo.GetNhanVatByID(userInfo, nhanVatId);

                    // If the ID is not found, Set is never called for that item.
                    if (nhanvat != null)
                    {
                        avatar.Set(nhanvat.Name);
                    }
                }


                avatar.OnClick += OnNhanVatClick;
                ListItem.Add(avatar);

            }

        }


        var draggable = this.GetComponent<UIDraggablePanel>();
        // Rebuilding changes the content, so the panel scroll is reset before the clip range y is
        // zeroed.
        draggable.ResetPosition();

        var panel = GetComponent<UIPanel>();
        panel.clipRange = new Vector4(panel.clipRange.x, 0, panel.clipRange.z, panel.clipRange.w);
    }

}
