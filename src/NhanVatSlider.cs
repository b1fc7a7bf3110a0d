/*
 * Rebuilds a horizontal row of avatar buttons under this object from the server's formation data,
 * and routes their clicks to DanTranForm, SelectIntoDoiHinhForm or DoiHinhMonPhaiPopup.
 * SyncWithNetworkData clears the old children and lays out avatars for the eight formation slots,
 * starting at startItemPos and stepping by itemOffset. For DAN_TRAN_TYPE it then appends extra
 * avatars with fixed SliderIdx values 1000 to 1004, each shown only when server flags allow it.
 * Slot clicks pass their slot index onward, while the extra avatars pass GetDanTranItemCount()
 * plus an offset from 0 to 4. IsDoiHinhPopup decides whether the popup instance or the form
 * receives that index.
 */
using UnityEngine;
using System;

public class NhanVatSlider : MonoBehaviour 
{
    public GameObject prefab;

    /// <summary>
    /// Selects the layout SyncWithNetworkData builds. HOME_TYPE shows the first -1 slot as a lock
    /// and resets the panel, while DAN_TRAN_TYPE hides every -1 slot and appends the extra avatars.
    /// </summary>
    public enum NhanVatSliderType
    {
        HOME_TYPE = 0,
        DAN_TRAN_TYPE = 1
    }
    public NhanVatSliderType type;

    /// <summary>
    /// When true, the extra-avatar handlers send their index to DoiHinhMonPhaiPopup.instance and do
    /// nothing if it is null. When false, they send it to the DanTranForm entry in FormDictionary.
    /// </summary>
    public bool IsDoiHinhPopup = false;

    /// <summary>
    /// Local position of the first avatar created. Each later avatar adds itemOffset, so with the
    /// defaults the third avatar sits at (-30, 0, 0).
    /// </summary>
    public Vector3 startItemPos = new Vector3(-270, 0, 0);
    public Vector3 itemOffset = new Vector3(120, 0, 0);

    void Start () 
    {
    }
    
    void Update () 
    {

    }

    /// <summary>
    /// Targets the page just after the slot pages. If GetDanTranItemCount returns 5, DanhHieu goes
    /// to 5, ThatTinh to 6, AmTran to 7, LongTran to 8 and HauCung to 9.
    /// </summary>
    public void OnThatTinhClick(NhanVatAvatar avatar)
    {
        if (IsDoiHinhPopup)
        {
            if (DoiHinhMonPhaiPopup.instance != null)
                DoiHinhMonPhaiPopup.instance.ChangeTo(DoiHinhMonPhaiPopup.instance.GetDanTranItemCount() + 1);
        }
        else
        {
            DanTranForm danTran = GameManager.Instance.FormDictionary[FormName.DanTranForm] as DanTranForm;
            danTran.ChangeTo(danTran.GetDanTranItemCount() + 1);
        }
    }

    public void OnAmTranClick(NhanVatAvatar avatar)
    {
        if (IsDoiHinhPopup)
        {
            if (DoiHinhMonPhaiPopup.instance != null)
                DoiHinhMonPhaiPopup.instance.ChangeTo(DoiHinhMonPhaiPopup.instance.GetDanTranItemCount() + 2);
        }
        else
        {
            DanTranForm danTran = GameManager.Instance.FormDictionary[FormName.DanTranForm] as DanTranForm;
            danTran.ChangeTo(danTran.GetDanTranItemCount() + 2);
        }
    }

    public void OnLongTranClick(NhanVatAvatar avatar)
    {
        if (IsDoiHinhPopup)
        {
            if (DoiHinhMonPhaiPopup.instance != null)
                DoiHinhMonPhaiPopup.instance.ChangeTo(DoiHinhMonPhaiPopup.instance.GetDanTranItemCount() + 3);
        }
        else
        {
            DanTranForm danTran = GameManager.Instance.FormDictionary[FormName.DanTranForm] as DanTranForm;
            danTran.ChangeTo(danTran.GetDanTranItemCount() + 3);
        }
    }

    public void OnHauCungClick(NhanVatAvatar avatar)
    {
        if (IsDoiHinhPopup)
        {
            if (DoiHinhMonPhaiPopup.instance != null)
                DoiHinhMonPhaiPopup.instance.ChangeTo(DoiHinhMonPhaiPopup.instance.GetDanTranItemCount() + 4);
        }
        else
        {
            DanTranForm danTran = GameManager.Instance.FormDictionary[FormName.DanTranForm] as DanTranForm;
            danTran.ChangeTo(danTran.GetDanTranItemCount() + 4);
        }
    }

    /// <summary>
    /// Uses the count itself with no offset, so this page comes directly before the ThatTinh page.
    /// </summary>
    public void OnDanhHieuClick(NhanVatAvatar avatar)
    {
        if (IsDoiHinhPopup)
        {
            if (DoiHinhMonPhaiPopup.instance != null)
                DoiHinhMonPhaiPopup.instance.ChangeTo(DoiHinhMonPhaiPopup.instance.GetDanTranItemCount());
        }
        else
        {
            DanTranForm danTran = GameManager.Instance.FormDictionary[FormName.DanTranForm] as DanTranForm;
            danTran.ChangeTo(danTran.GetDanTranItemCount());
        }
    }

    /// <summary>
    /// Dispatches on the avatar's NhanVatCode first and only then on the active form, so "lock" and
    /// "empty" avatars never reach DanTranForm.
    /// </summary>
    public void OnNhanVatClick(NhanVatAvatar avatar)
    {
        Debug.Log("OnClick : " + avatar.NhanVatCode);
        if (avatar.NhanVatCode == "lock")
        {
            // Starting from the account level, searches upward for the first level where
            // GetMaxSlotDoiHinh returns a different slot count. For example, if levels 10 and 11
            // give 4 slots and level 12 gives 5, the message shows 12. The loop ends only when the
            // config eventually returns a new value.
            int level = HTTP.Instance.UserInfo.Data.Account.Level;
            int maxSlot = ConfigManager.GetMaxSlotDoiHinh(level);
            // At 8 or more slots no message is shown, since the loop would have no larger slot
            // count to find.
            if (maxSlot < 8)
            {
                int currMaxSlot = maxSlot;
                while (currMaxSlot == maxSlot)
                {
                    ++level;
                    currMaxSlot = ConfigManager.GetMaxSlotDoiHinh(level);
                }
                MessagePopup.Create(string.Format("Môn phái cần đạt tới cấp {0}", level));
            }
        }
        else if (avatar.NhanVatCode == "empty")
        {
            // Switches the active form before fetching it. TargetSlotIdx then tells the selection
            // form which slot index to fill.
            GameManager.Instance.ActiveForm = FormName.SelectIntoDoiHinhForm;
            SelectIntoDoiHinhForm form = GameManager.Instance.FormDictionary[FormName.SelectIntoDoiHinhForm] as SelectIntoDoiHinhForm;
            form.TargetSlotIdx = avatar.SliderIdx;
        }
        else if (GameManager.Instance.ActiveForm == FormName.HomeForm)
        {
            // From the home screen, opens DanTranForm and moves it to the clicked slot's page
            // through the delayed call. If DanTranForm is already active, the next branch changes
            // page immediately instead.
            GameManager.Instance.ActiveForm = FormName.DanTranForm;
            DanTranForm form = GameManager.Instance.FormDictionary[FormName.DanTranForm] as DanTranForm;
            form.DelayMoveToPage(avatar.SliderIdx);
        }
        else if (GameManager.Instance.ActiveForm == FormName.DanTranForm)
        {
            DanTranForm form = GameManager.Instance.FormDictionary[FormName.DanTranForm] as DanTranForm;
            form.ChangeTo(avatar.SliderIdx);
        }

        // Runs after whichever branch above was taken, including "lock" and "empty", so the popup
        // also switches to the slot index in those cases.
        if (IsDoiHinhPopup && DoiHinhMonPhaiPopup.instance != null)
            DoiHinhMonPhaiPopup.instance.ChangeTo(avatar.SliderIdx);
    }

    public void SyncWithNetworkData(HTTPGetUserInfoResponse userInfo)
    {
        // Unity's Destroy takes effect at the end of the frame, so the old children still exist
        // while the new ones are added.
        foreach (Transform tr in transform)
            Destroy(tr.gameObject);

        // All eight entries are overwritten just below, so a -1 remains only if the server sends
        // -1. Later code treats -1 as a locked slot, 0 as an empty slot and any other value as a
        // character ID.
        int[] doiHinhSlotIds = new int[8] 
        { 
            -1, -1, -1, -1, -1, -1, -1, -1 
        };
        HTTPGetUserInfoResponse.doihinh doiHinh = userInfo.DoiHinh;
        doiHinhSlotIds[0] = doiHinh.Slot1;
        doiHinhSlotIds[1] = doiHinh.Slot2;
        doiHinhSlotIds[2] = doiHinh.Slot3;
        doiHinhSlotIds[3] = doiHinh.Slot4;
        doiHinhSlotIds[4] = doiHinh.Slot5;
        doiHinhSlotIds[5] = doiHinh.Slot6;
        doiHinhSlotIds[6] = doiHinh.Slot7;
        doiHinhSlotIds[7] = doiHinh.Slot8;

        // Lets exactly one -1 slot through in HOME_TYPE, shown as a lock. For slots [3, 0, -1, -1,
        // ...], HOME_TYPE creates avatars 0, 1 and 2, while DAN_TRAN_TYPE creates only 0 and 1.
        bool needAdd = true;
        if (type == NhanVatSliderType.DAN_TRAN_TYPE)
            needAdd = false;

        // itemPos advances only when an avatar is created, so skipped slots leave no gap in the
        // row.
        Vector3 itemPos = startItemPos;
        for (int i = 0; i < 8; ++i)
        {
            int nvId = doiHinhSlotIds[i];
            if (nvId == -1)
            {
                if (needAdd == false)
                    continue;
                else
                    needAdd = false;
            }

            GameObject itemInstance = Instantiate(prefab) as GameObject;
            NhanVatAvatar itemAvatar = itemInstance.GetComponent<NhanVatAvatar>();
            // The slot index stored here is what OnNhanVatClick later passes to ChangeTo,
            // DelayMoveToPage or TargetSlotIdx.
            itemAvatar.SliderIdx = i;
            // Lets drags that start on the avatar scroll the enclosing NGUI draggable panel.
            UIDragPanelContents itemDragBind = itemInstance.gameObject.AddComponent(typeof(UIDragPanelContents)) as UIDragPanelContents;
            itemInstance.name = "NhanVatAvatar" + i;
            // Setting parent keeps the world transform, so scale and position are reset in local
            // space right after.
            itemInstance.transform.parent = transform;
            itemInstance.transform.localScale = new Vector3(1, 1, 1);
            itemInstance.transform.localPosition = itemPos;
            itemPos += itemOffset;

            if (nvId == -1)
            {
                itemAvatar.Set("lock", false, -1, -1, 0);
            }
            else if (nvId == 0)
            {
                itemAvatar.Set("empty", false, -1, -1, 0);
            }
            else
            {
                // If no character matches the ID, Set is never called for this avatar, but it
                // still gets the click handler below.
                HTTPGetUserInfoResponse.nhanvat nv = HTTP.HTTPUserInfo.GetNhanVatByID(userInfo, nvId);
                if (nv != null)
                {
                    itemAvatar.Set(nv.Name, false, -1, -1, nv.CapHoangKimNhanVat);
                }
            }
            
            // Each sync creates new avatar objects, so every handler is subscribed exactly once
            // per avatar.
            itemAvatar.OnClick += OnNhanVatClick;
        }

        // The extra avatars continue from the same itemPos, so they follow the last slot avatar
        // created.
        if (type == NhanVatSliderType.DAN_TRAN_TYPE)
        {
            // danh hieu
            GameObject danhHieuInstance = Instantiate(prefab) as GameObject;
            NhanVatAvatar danhHieuAvatar = danhHieuInstance.GetComponent<NhanVatAvatar>();
            // Fixed indices keep these avatars apart from slot indices 0 to 7. Their click
            // handlers ignore SliderIdx and compute a page from GetDanTranItemCount instead.
            danhHieuAvatar.SliderIdx = 1000;
            UIDragPanelContents danhHieuDragBind = danhHieuInstance.gameObject.AddComponent(typeof(UIDragPanelContents)) as UIDragPanelContents;
            danhHieuInstance.name = "NhanVatAvatar1000";
            danhHieuInstance.transform.parent = transform;
            danhHieuInstance.transform.localScale = new Vector3(1, 1, 1);
            danhHieuInstance.transform.localPosition = itemPos;
            itemPos += itemOffset;
            danhHieuAvatar.Set("danhhieu", false, -1, -1, 0);
            danhHieuAvatar.OnClick += OnDanhHieuClick;

            // that tinh
            if(!HTTP.Instance.UserInfo.Data.ServerInfo.LockTinhNang.Contains("ThatTinhTran"))
            {
                // Added only when the server's LockTinhNang list does not contain "ThatTinhTran".
                // This avatar does not add to clickEnable, so the later avatars do not depend on
                // it.
                GameObject thatTinhInstance = Instantiate(prefab) as GameObject;
                NhanVatAvatar thatTinhAvatar = thatTinhInstance.GetComponent<NhanVatAvatar>();
                thatTinhAvatar.SliderIdx = 1001;
                UIDragPanelContents thatTinhDragBind = thatTinhInstance.gameObject.AddComponent(typeof(UIDragPanelContents)) as UIDragPanelContents;
                thatTinhInstance.name = "NhanVatAvatar1001";
                thatTinhInstance.transform.parent = transform;
                thatTinhInstance.transform.localScale = new Vector3(1, 1, 1);
                thatTinhInstance.transform.localPosition = itemPos;
                itemPos += itemOffset;
                thatTinhAvatar.Set("thattinh", false, -1, -1, 0);
                thatTinhAvatar.OnClick += OnThatTinhClick;
            }
            // am tran
            int clickEnable = 0;
            // The AmTran avatar appears only when all ten Thattinh values are zero or more.
            // clickEnable then gates the LongTran and HauCung avatars below.
            if (doiHinh.Thattinh1 >= 0 &&
                doiHinh.Thattinh2 >= 0 &&
                doiHinh.Thattinh3 >= 0 &&
                doiHinh.Thattinh4 >= 0 &&
                doiHinh.Thattinh5 >= 0 &&
                doiHinh.Thattinh6 >= 0 &&
                doiHinh.Thattinh7 >= 0 &&
                doiHinh.Thattinh8 >= 0 &&
                doiHinh.Thattinh9 >= 0 &&
                doiHinh.Thattinh10 >= 0)
            {
                GameObject amThatInstance = Instantiate(prefab) as GameObject;
                NhanVatAvatar amThatAvatar = amThatInstance.GetComponent<NhanVatAvatar>();
                amThatAvatar.SliderIdx = 1002;
                UIDragPanelContents amThatDragBind = amThatInstance.gameObject.AddComponent(typeof(UIDragPanelContents)) as UIDragPanelContents;
                amThatInstance.name = "NhanVatAvatar1002";
                amThatInstance.transform.parent = transform;
                amThatInstance.transform.localScale = new Vector3(1, 1, 1);
                amThatInstance.transform.localPosition = itemPos;
                itemPos += itemOffset;
                amThatAvatar.Set("am_tran_ava", false, -1, -1, 0);
                amThatAvatar.OnClick += OnAmTranClick;

                clickEnable++;
            }

            // long tran
            if (userInfo.LongChau.Count > 0 && clickEnable >= 1)
            {
                // Requires at least one LongChau entry and that the AmTran avatar was added.
                GameObject longTranInstance = Instantiate(prefab) as GameObject;
                NhanVatAvatar longTranAvatar = longTranInstance.GetComponent<NhanVatAvatar>();
                longTranAvatar.SliderIdx = 1003;
                UIDragPanelContents longTranDragBind = longTranInstance.gameObject.AddComponent(typeof(UIDragPanelContents)) as UIDragPanelContents;
                longTranInstance.name = "NhanVatAvatar1003";
                longTranInstance.transform.parent = transform;
                longTranInstance.transform.localScale = new Vector3(1, 1, 1);
                longTranInstance.transform.localPosition = itemPos;
                itemPos += itemOffset;
                longTranAvatar.Set("Thien_Long_Tran", false, -1, -1, 0);
                longTranAvatar.OnClick += OnLongTranClick;

                clickEnable++;
            }

            // hau cung
            if (clickEnable >= 2)
            {
                // clickEnable reaches 2 only when both AmTran and LongTran were added, so HauCung
                // appears only after both of them.
                GameObject haucungInstance = Instantiate(prefab) as GameObject;
                NhanVatAvatar haucungAvatar = haucungInstance.GetComponent<NhanVatAvatar>();
                haucungAvatar.SliderIdx = 1004;
                UIDragPanelContents haucungDragBind = haucungInstance.gameObject.AddComponent(typeof(UIDragPanelContents)) as UIDragPanelContents;
                haucungInstance.name = "NhanVatAvatar1004";
                haucungInstance.transform.parent = transform;
                haucungInstance.transform.localScale = new Vector3(1, 1, 1);
                haucungInstance.transform.localPosition = itemPos;
                itemPos += itemOffset;
                haucungAvatar.Set("haucung", false, -1, -1, 0);
                haucungAvatar.OnClick += OnHauCungClick;
            }
        }
        else if (type == NhanVatSliderType.HOME_TYPE)
        {
            // Moves the home row's scroll panel back to its start position after the avatars are
            // rebuilt.
            UIDraggablePanel panel = GetComponent<UIDraggablePanel>();
            panel.ResetPosition();
        }
    }
}
