/*
 * Lists the player's characters for picking, and which characters appear depends on the form that
 * opened this one. OnActive clears the pick and calls SyncWithNetworkData, which refreshes the
 * account widget and then calls CreateNhanVatList to filter characters into listNhanVat and build
 * at most 15 rows. Update reuses those rows as the panel scrolls, so a 15-row window moves over
 * listNhanVat. OnOkClick reads ActiveNhanVatId and TargetSlotIdx and sends the pick to the server
 * or back to the calling form.
 */
using UnityEngine;
using System.Collections.Generic;

public class SelectIntoDoiHinhForm : BaseForm
{
    /// <summary>
    /// This is the number of row objects ever created. They show listNhanVat from startItemGUI_Idx
    /// through startItemGUI_Idx + 14.
    /// </summary>
    const int maxItemCount=15;
    /// <summary>
    /// -1 means nothing is picked, and OnOkClick treats -1 as cancel in most branches.
    /// </summary>
    private int activeNhanVatId = -1;
    /// <summary>
    /// Holds a band and a position: below 1000 it is a formation slot index 0 to 7, and the 1000,
    /// 2000, 3000 and 4000-and-up bands each select another placement, with the position being what
    /// remains after subtracting the band base.
    /// </summary>
    private int targetSlotIdx=-1;
    public GameObject selectNhanVatItem;
    public GameObject itemRoot;

    private UIDraggablePanel dragPanel=null;
    private UIPanel dragClipPanel = null;
    /// <summary>
    /// Index in listNhanVat of the data shown by itemList[0].
    /// </summary>
    private int startItemGUI_Idx = 0;
    List<HTTPGetUserInfoResponse.nhanvat> listNhanVat = new List<HTTPGetUserInfoResponse.nhanvat>();
    /// <summary>
    /// Rows are kept in top-to-bottom screen order, and the swap methods keep that order when they
    /// move rows.
    /// </summary>
    private List<SelectNhanVatItem> itemList = new List<SelectNhanVatItem>();

    public int ActiveNhanVatId {
        get {
            return activeNhanVatId;
        }
        set {
            activeNhanVatId = value;
        }
    }
    public int TargetSlotIdx {
        get {
            return targetSlotIdx;
        }
        set {
            targetSlotIdx = value;
        }
    }

    void Start() {
        dragPanel = itemRoot.GetComponent<UIDraggablePanel>();
        dragClipPanel = itemRoot.GetComponent<UIPanel>();
    }

    void Awake() {
    }

    void Update() {
        // At most one row is recycled per frame. Rows are measured against the clip centre y. When
        // the bottom row comes within 700 units below it, the top row moves to the bottom.
        // Otherwise, when the top row comes within 700 units above it, the bottom row moves to the
        // top.
        if ( itemList.Count > 0 ) {
            Vector4 clipRange = dragClipPanel.clipRange;
            SelectNhanVatItem lastItem = itemList[itemList.Count - 1];
            float lastY = lastItem.transform.localPosition.y;
            SelectNhanVatItem firstItem = itemList[0];
            float firstY = firstItem.transform.localPosition.y;
            if ( (lastY - clipRange.y) > -700 ) {
                SwapDragListDown();
            } else if ( (firstY - clipRange.y) < 700 ) {
                SwapDragListUp();
            }
        }
    }

    public void SwapDragListDown() {
        // Index of the data for the new bottom row. For example, start 0 gives 15, the first item
        // after the initial 15 rows. Nothing happens at the end of the list.
        int nextIdx = startItemGUI_Idx + maxItemCount;
        if ( nextIdx >= listNhanVat.Count )
            return ;

        var localPos = new Vector3( 0, 300, 0 );
        var posDelta = new Vector3( 0, -155, 0 );

        // The top row goes 155 units below the current bottom row and is appended.
        SelectNhanVatItem itemSwap = itemList[0];
        SelectNhanVatItem itemReplace = itemList[itemList.Count - 1];
        itemList.RemoveAt(0);
        itemList.Add(itemSwap);
        itemSwap.transform.localPosition = itemReplace.transform.localPosition + posDelta;

        itemSwap.Set(listNhanVat[nextIdx]);
        // Rows are reused, so the checkbox is set both ways to match ActiveNhanVatId instead of
        // keeping the state from its previous data.
        UICheckbox theCheck = itemSwap.GetComponentInChildren<UICheckbox>();
        if ( listNhanVat[nextIdx].Id == ActiveNhanVatId ) {
            theCheck.isChecked = true;
        } else {
            theCheck.isChecked = false;
        }

        startItemGUI_Idx++;
    }

    public void SwapDragListUp() {
        if ( startItemGUI_Idx == 0 ) 
            return ;

        // The index is decremented first, so the recycled row shows the new window start. For
        // example, start 3 becomes 2 and the row gets listNhanVat[2].
        startItemGUI_Idx--;
        int firstItemIdx = startItemGUI_Idx ;
        if ( firstItemIdx < 0 )
            return ;

        var localPos = new Vector3( 0, 300, 0 );
        var posDelta = new Vector3( 0, -155, 0 );

        // The bottom row goes 155 units above the current top row and is inserted at the front.
        SelectNhanVatItem itemSwap = itemList[0];
        SelectNhanVatItem itemReplace = itemList[itemList.Count - 1];
        itemList.RemoveAt(itemList.Count - 1);
        itemList.Insert(0, itemReplace);
        itemReplace.transform.localPosition = itemSwap.transform.localPosition - posDelta;
        
        itemReplace.Set(listNhanVat[firstItemIdx]);
        UICheckbox theCheck = itemReplace.GetComponentInChildren<UICheckbox>();
        if ( listNhanVat[firstItemIdx].Id == ActiveNhanVatId ) {
            theCheck.isChecked = true;
        } else {
            theCheck.isChecked = false;
        }
    }
    
    public override void OnActive() {
        base.OnActive();
        // Clears the previous pick so no row starts checked. TargetSlotIdx is kept as the caller
        // set it.
        activeNhanVatId = -1;
        SyncWithNetworkData();
    }

    public override void OnDeactive() {
        base.OnDeactive();
    }

    public void CreateNhanVatList() {
        //Remove all childs of ItemGrid
        foreach(Transform child in itemRoot.transform){
            // Destroy happens at frame end, but itemList is cleared at once so Update stops
            // touching old rows.
            Object.Destroy(child.gameObject);
        }
        itemList.Clear();
        listNhanVat.Clear();
        startItemGUI_Idx = 0;

        //Sort list NhanVat
        HTTP.Instance.UserInfo.Data.NhanVat.Sort(delegate(HTTPGetUserInfoResponse.nhanvat x, HTTPGetUserInfoResponse.nhanvat y)
        {
            // The sort runs in place on the shared user-info list, so its order changes for every
            // reader, and listNhanVat inherits that order.
            return ConfigManager.instance.CompareNhanVat(x.Name, x.Level, x.CapHoangKimNhanVat, y.Name, y.Level, y.CapHoangKimNhanVat);
        });

        Vector3 localPos = new Vector3(0, 315, 0);
        Vector3 posDelta = new Vector3( 0, -155, 0);

        int itemCount = 0;
        foreach (HTTPGetUserInfoResponse.nhanvat nv in HTTP.Instance.UserInfo.Data.NhanVat) {
            // Branches are tested in order, so the popup branch, which lists every character,
            // comes after the side-activity and transfer forms but before the item-use form.
            if ( GameManager.Instance.LastForm == FormName.KyNgoForm ) {
                KyNgoForm theKyNgo = (KyNgoForm)(GameManager.Instance.FormDictionary[FormName.KyNgoForm]);
                if ( theKyNgo.LastActivePage == KyNgoButton.EKyNgoBtnType.EKN_BE_QUAN ) {
                    //Khong dua cac nv cap thap len be quan
                    if ( nv.Level < 40 ) {
                        continue ;
                    }
                    NhanVatCfg theCfg = ConfigManager.instance.nhanVatCfgs[nv.Name];
                    // A null config ends the build early: no rows are created and the panel is not
                    // reset.
                    if ( null == theCfg ) {
                        Debug.Log("ERROR SelectIntoDoiHinhForm:CreateNhanVatList() khong tim duoc cfg name = " + nv.Name);
                        return ;
                    }
                    //Chi cho nv Hang 1, 2 thuong benh
                    if ( theCfg.Hang > 2 ) {
                        continue ;
                    }
                } else if ( theKyNgo.LastActivePage == KyNgoButton.EKyNgoBtnType.EKN_HUA_NGUYEN ) {
                    NhanVatCfg theCfg = ConfigManager.instance.nhanVatCfgs[nv.Name];
                    if ( null == theCfg ) {
                        Debug.Log("ERROR SelectIntoDoiHinhForm:CreateNhanVatList() khong tim duoc cfg name = " + nv.Name);
                        return ;
                    }
                    // Only characters whose config has a non-empty HuaNguyen entry are listed.
                    if ( theCfg.HuaNguyen.Length == 0 ) {
                        continue ;
                    }
                } else if ( theKyNgo.LastActivePage == KyNgoButton.EKyNgoBtnType.EKN_THUY_CHIEN ) {
                    // This page lists only characters already in the formation, the opposite of
                    // the default rule.
                    if (HTTP.Instance.UserInfo.IsInDoiHinh (nv.Id) == false) {
                        continue ;
                    }
                }
            } else if ( GameManager.Instance.LastForm == FormName.TruyenCongLucForm ) {
                // Uses the default exclusions and also skips the transfer form's own target
                // character.
                if ( HTTP.Instance.UserInfo.IsInDoiHinh (nv.Id) ||
                    HTTP.Instance.UserInfo.IsInThatTinhTran(nv.Id) ||
                    HTTP.Instance.UserInfo.IsNVInThienLongTran(nv.Id) ||
                    HTTP.Instance.UserInfo.IsInHauCung(nv.Id)) {
                    continue ;
                } else {
                    TruyenCongLucForm theHisinhForm = (TruyenCongLucForm)(GameManager.Instance.FormDictionary[FormName.TruyenCongLucForm]);
                    if ( nv.Id == theHisinhForm.TargetNhanVat.Id ) {
                        continue ;
                    }
                }
            } else if ( null != UseBoHuyetDanPopup.instance ) {
                
            } else if ( GameManager.Instance.LastForm == FormName.VatPhamTieuThuForm ) {
                // Only levels below 150 are listed, so 149 passes and 150 is skipped.
                if ( nv.Level >= 150 ) {
                    continue ;
                }
            } else  {
                //Cac truong hop khong phai Ky ngo, nv nao da o doi hinh, o that tinh tran, o thien long am tran thi khong hien thi
                if ( HTTP.Instance.UserInfo.IsInDoiHinh (nv.Id) ||
                    HTTP.Instance.UserInfo.IsInThatTinhTran(nv.Id) ||
                    HTTP.Instance.UserInfo.IsNVInThienLongTran(nv.Id) ||
                    HTTP.Instance.UserInfo.IsInHauCung(nv.Id)) {
                    continue ;
                }
            }

            listNhanVat.Add(nv);
        }

        //Add item to Display
        foreach (HTTPGetUserInfoResponse.nhanvat nv in listNhanVat) {
            // Rows are placed at y 315, 160, 5, -150 and so on, and no more than 15 are built
            // however many characters passed the filter.
            SelectNhanVatItem theItem = ((GameObject)Instantiate(selectNhanVatItem)).GetComponent<SelectNhanVatItem>();
            theItem.transform.parent = itemRoot.transform;
            theItem.transform.localScale = new Vector3(1, 1, 1);
            theItem.transform.localPosition = localPos;
            localPos += posDelta;
            theItem.Set(nv);
            itemList.Add(theItem);
            
            itemCount ++;
            if ( itemCount >= maxItemCount ) {
                break;
            }
        }

        UIDraggablePanel theScrollVew = itemRoot.GetComponent<UIDraggablePanel>();
        theScrollVew.ResetPosition();
    }

    public void SyncWithNetworkData()
    {
        // Needs an AccountInfoGUI on this object.
        AccountInfoGUI theWidget = gameObject.GetComponent<AccountInfoGUI>();
        theWidget.SyncWithNetworkData();
        CreateNhanVatList();
    }

    public void OnOkClick()
    {
        if ( GameManager.Instance.LastForm == FormName.TruyenCongLucForm ) {
            if ( activeNhanVatId == -1 ) {
                GameManager.Instance.ActiveForm = FormName.TruyenCongLucForm;    
            } else {
                HTTPGetUserInfoResponse.nhanvat theNhanVat = HTTP.Instance.UserInfo.GetNhanVatByID ( activeNhanVatId );
                // An unknown id keeps this form open and skips the tutorial step.
                if ( null == theNhanVat ) {
                    return ;
                }
                GameManager.Instance.ActiveForm = FormName.TruyenCongLucForm;    
                TruyenCongLucForm theHisinhForm = (TruyenCongLucForm)(GameManager.Instance.FormDictionary[FormName.TruyenCongLucForm]);
                theHisinhForm.HisinhNhanVat = theNhanVat;
            }
        } else if ( GameManager.Instance.LastForm == FormName.DanTranForm ||
            GameManager.Instance.LastForm == FormName.HomeForm) {
            // Example: 2003 falls in the 2000 band and sends SetAmTran with position 3.
            if ( TargetSlotIdx < 1000 ) {
                if ( activeNhanVatId == -1 ) {
                    GameManager.Instance.ActiveForm = GameManager.Instance.LastForm;
                } else {
                    // Copies the current eight slots so the request carries the whole formation.
                    int [] doiHinh = new int [8];
                    HTTPGetUserInfoResponse.doihinh doiHinhData = HTTP.Instance.UserInfo.Data.DoiHinh;
                    doiHinh[0] = doiHinhData.Slot1;
                    doiHinh[1] = doiHinhData.Slot2;
                    doiHinh[2] = doiHinhData.Slot3;
                    doiHinh[3] = doiHinhData.Slot4;
                    doiHinh[4] = doiHinhData.Slot5;
                    doiHinh[5] = doiHinhData.Slot6;
                    doiHinh[6] = doiHinhData.Slot7;
                    doiHinh[7] = doiHinhData.Slot8;
                    // Zero marks an empty slot. The pick fills it, and the full formation is sent
                    // with the flag false.
                    if ( doiHinh[TargetSlotIdx] == 0 ) {
                        doiHinh[TargetSlotIdx] = activeNhanVatId;
                        HTTP.Instance.SetDoiHinh(
                            new HTTP.OnRequest(HTTP.Instance.WaitForSetDoiHinh),
                            false,
                            doiHinh[0],
                            doiHinh[1],
                            doiHinh[2],
                            doiHinh[3],
                            doiHinh[4],
                            doiHinh[5],
                            doiHinh[6],
                            doiHinh[7]);
                    } else {
                        // For an occupied slot, every other slot is sent as 0 and the flag is
                        // true.
                        doiHinh[0] = 0;
                        doiHinh[1] = 0;
                        doiHinh[2] = 0;
                        doiHinh[3] = 0;
                        doiHinh[4] = 0;
                        doiHinh[5] = 0;
                        doiHinh[6] = 0;
                        doiHinh[7] = 0;
                        doiHinh[TargetSlotIdx] = activeNhanVatId;
                        HTTP.Instance.SetDoiHinh(
                            new HTTP.OnRequest(HTTP.Instance.WaitForSetDoiHinh),
                            true,
                            doiHinh[0],
                            doiHinh[1],
                            doiHinh[2],
                            doiHinh[3],
                            doiHinh[4],
                            doiHinh[5],
                            doiHinh[6],
                            doiHinh[7]);
                    }
                }
            } else if ( targetSlotIdx < 2000 ) {
                // Cancelling in the placement bands goes to DanTranForm, while the formation band
                // returns to LastForm.
                if ( activeNhanVatId == -1 ) {
                    GameManager.Instance.ActiveForm = FormName.DanTranForm;
                } else {
                    int pos = TargetSlotIdx - 1000;
                    HTTP.Instance.SetThatTinhTran(
                        new HTTP.OnRequest(HTTP.Instance.WaitForSetThatTinhTran),
                        activeNhanVatId,
                        pos);
                }
            } else if ( targetSlotIdx < 3000 ) {
                if ( activeNhanVatId == -1 ) {
                    GameManager.Instance.ActiveForm = FormName.DanTranForm;
                } else {
                    int pos = TargetSlotIdx - 2000;
                    HTTP.Instance.SetAmTran(
                        new HTTP.OnRequest(HTTP.Instance.WaitForSetAmTran),
                        activeNhanVatId,
                        pos);
                }
            } else if ( targetSlotIdx < 4000 ) {
                if ( activeNhanVatId == -1 ) {
                    GameManager.Instance.ActiveForm = FormName.DanTranForm;
                } else {
                    int pos = TargetSlotIdx - 3000;
                    HTTP.Instance.SetNhanVatLongTran(
                        new HTTP.OnRequest(HTTP.Instance.WaitForSetNhanVatLongTran),
                        activeNhanVatId,
                        pos);
                }
            } else {
                if ( activeNhanVatId == -1 ) {
                    GameManager.Instance.ActiveForm = FormName.DanTranForm;
                } else {
                    int pos = TargetSlotIdx - 4000;
                    HTTP.Instance.SetHauCung(
                        new HTTP.OnRequest(HTTP.Instance.WaitForSetHauCung),
                        activeNhanVatId,
                        pos);
                }
            }
        } else if ( GameManager.Instance.LastForm == FormName.KyNgoForm ) {
            // The form is shown again before the pick is handed over. Most pages receive -1 as is,
            // and only EKN_CAO_NHAN_SINGLE skips ids of 0 or less.
            GameManager.Instance.ActiveForm = FormName.KyNgoForm;
            KyNgoForm theKyNgo = (KyNgoForm)(GameManager.Instance.FormDictionary[FormName.KyNgoForm]);
            if ( theKyNgo.LastActivePage == KyNgoButton.EKyNgoBtnType.EKN_BE_QUAN ) {
                theKyNgo.SetNhanVatBeQuanID( activeNhanVatId );
            } else if ( theKyNgo.LastActivePage == KyNgoButton.EKyNgoBtnType.EKN_UONG_TRA ) {
                theKyNgo.SetNhanVatUongTraID( activeNhanVatId );
            } else if ( theKyNgo.LastActivePage == KyNgoButton.EKyNgoBtnType.EKN_HUA_NGUYEN ) {
                theKyNgo.SetNhanVatHuaNguyenID( activeNhanVatId );
            } else if ( theKyNgo.LastActivePage == KyNgoButton.EKyNgoBtnType.EKN_CAO_NHAN_SINGLE ) {
                if ( activeNhanVatId > 0 ) {
                    theKyNgo.OnCaoNhanSingleSelect( activeNhanVatId );
                }
            } else if ( theKyNgo.LastActivePage == KyNgoButton.EKyNgoBtnType.EKN_GIUONG_HAN_NGOC ) {
                theKyNgo.SetNhanVatTrenGiuongID( activeNhanVatId );
            } else if ( theKyNgo.LastActivePage == KyNgoButton.EKyNgoBtnType.EKN_THUY_CHIEN ) {
                theKyNgo.SetNhanVatThamChienID( activeNhanVatId );
            }
        } else if ( null != UseBoHuyetDanPopup.instance ) {
            // The popup gets only a positive id, and the previous form returns either way.
            if ( activeNhanVatId > 0 ) {
                UseBoHuyetDanPopup.instance.CreateUI( activeNhanVatId );
            }
            GameManager.Instance.ActiveForm = GameManager.Instance.LastForm;
        } else if ( GameManager.Instance.LastForm == FormName.VatPhamTieuThuForm ) {
            // The id is sent only when a character is picked, and the previous form returns either way.
            if ( activeNhanVatId != -1 ) {
                HTTP.Instance.RequestUseVatPham("VP_TienDan", activeNhanVatId, false, HTTP.Instance.WaitForUseVatPham);
            }
            GameManager.Instance.ActiveForm = GameManager.Instance.LastForm;
        }

        // Runs after every branch that did not return early.
        if ( null != TutorialPopup.instance ) {
            TutorialPopup.instance.ShowNextTutorial();
        }
    }
}
