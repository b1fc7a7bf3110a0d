/*
 * Lets the player mark several martial skills for ThamNgoForm to consume. SyncWithNetworkData
 * rebuilds a filtered list, and at most 15 rows are recycled while scrolling, in the same way as
 * the character picker. Chosen ids go into listSelected, and OnSubmitClick hands control back to
 * ThamNgoForm.
 */
using UnityEngine;
using System.Collections.Generic;

public class SelectThamNgoVoCongForm : BaseForm
{
    private const int maxItemCount = 15;
    public GameObject itemPrefab;
    public GameObject itemRoot;
    /// <summary>
    /// The selection is not cleared on activation, so picks persist across visits until removed.
    /// </summary>
    public List<int> listSelected;

    private UIDraggablePanel dragPanel=null;
    private UIPanel dragClipPanel = null;
    private int startItemGUI_Idx = 0;
    List<HTTPGetUserInfoResponse.vocong> listVoCongData = new List<HTTPGetUserInfoResponse.vocong>();
    private List<SelectVoCongItem> itemList = new List<SelectVoCongItem>();

    void Start() {
        dragPanel = itemRoot.GetComponent<UIDraggablePanel>();
        dragClipPanel = itemRoot.GetComponent<UIPanel>();
    }

    void Awake() {
    }

    void Update() {
        if ( itemList.Count > 0 ) {
            Vector4 clipRange = dragClipPanel.clipRange;
            SelectVoCongItem lastItem = itemList[itemList.Count - 1];
            float lastY = lastItem.transform.localPosition.y;
            SelectVoCongItem firstItem = itemList[0];
            float firstY = firstItem.transform.localPosition.y;
            // Recycles at most one row per frame once the last or first row comes within 700 units
            // of the clip centre.
            if ( (lastY - clipRange.y) > -700 ) {
                SwapDragListDown();
            } else if ( (firstY - clipRange.y) < 700 ) {
                SwapDragListUp();
            }
        }
    }

    public void SwapDragListDown() {
        int nextIdx = startItemGUI_Idx + maxItemCount;
        if ( nextIdx >= listVoCongData.Count )
            return ;

        var localPos = new Vector3( 0, 300, 0 );
        var posDelta = new Vector3( 0, -155, 0 );

        SelectVoCongItem itemSwap = itemList[0];
        SelectVoCongItem itemReplace = itemList[itemList.Count - 1];
        itemList.RemoveAt(0);
        itemList.Add(itemSwap);
        itemSwap.transform.localPosition = itemReplace.transform.localPosition + posDelta;

        itemSwap.Set(listVoCongData[nextIdx], false);
        // Reused rows are set selected or unselected to match listSelected.
        if ( listSelected.Contains(listVoCongData[nextIdx].ID) ) {
            itemSwap.SetSelected(true);
        } else {
            itemSwap.SetSelected(false);
        }

        startItemGUI_Idx++;
    }

    public void SwapDragListUp() {
        if ( startItemGUI_Idx == 0 ) 
            return ;

        startItemGUI_Idx--;
        int firstItemIdx = startItemGUI_Idx ;
        if ( firstItemIdx < 0 )
            return ;

        var localPos = new Vector3( 0, 300, 0 );
        var posDelta = new Vector3( 0, -155, 0 );

        SelectVoCongItem itemSwap = itemList[0];
        SelectVoCongItem itemReplace = itemList[itemList.Count - 1];
        itemList.RemoveAt(itemList.Count - 1);
        itemList.Insert(0, itemReplace);
        itemReplace.transform.localPosition = itemSwap.transform.localPosition - posDelta;
        
        itemReplace.Set(listVoCongData[firstItemIdx], false);
        if ( listSelected.Contains(listVoCongData[firstItemIdx].ID) ) {
            itemReplace.SetSelected(true);
        } else {
            itemReplace.SetSelected(false);
        }
    }

    public override void OnActive() {
        base.OnActive();
        SyncWithNetworkData();
    }

    public void AddToSelectList(int id) {
        // Prevents duplicates, so a single Remove always clears an id.
        if ( listSelected.Contains(id) == false ) {
            listSelected.Add(id);
        }
    }

    public void RemoveFromSelectList(int id) {
        listSelected.Remove(id);
    }

    public void OnSubmitClick() {
        // ThamNgoForm reads listSelected itself, so nothing is passed to it here.
        GameManager.Instance.ActiveForm = FormName.ThamNgoForm;
        ThamNgoForm theThamNgoForm = (ThamNgoForm)(GameManager.Instance.FormDictionary[FormName.ThamNgoForm]);
        theThamNgoForm.UpdateThamNgoVC();
    }

    public override void OnDeactive() {
        base.OnDeactive();
    }

    public void CreateVoCongList() {
        //Remove all childs of ItemGrid
        foreach(Transform child in itemRoot.transform){
            Object.Destroy(child.gameObject);
        }
        itemList.Clear();
        listVoCongData.Clear();
        startItemGUI_Idx = 0;

        //Sort list VoCong
        HTTP.Instance.UserInfo.Data.VoCong.Sort(delegate(HTTPGetUserInfoResponse.vocong x, HTTPGetUserInfoResponse.vocong y)
        {
            // x and y are swapped, so skills come out in the reverse of CompareVoCong's order, and
            // the shared list is reordered in place.
            return ConfigManager.instance.CompareVoCong(y.Name, y.Level, x.Name, x.Level);
        });

        Vector3 localPos = new Vector3(0, 315, 0);
        Vector3 posDelta = new Vector3( 0, -155, 0);
        
        ThamNgoForm theThamNgoForm = (ThamNgoForm)(GameManager.Instance.FormDictionary[FormName.ThamNgoForm]);
        int targetVoCongId = -1;
        
        // With no target, the id stays -1 and excludes nothing.
        if ( null != theThamNgoForm.TargetVoCong ) {
            targetVoCongId = theThamNgoForm.TargetVoCong.ID;
        } 

        foreach (HTTPGetUserInfoResponse.vocong vo in HTTP.Instance.UserInfo.Data.VoCong) {
            // Skills without a config entry are never listed.
            if ( !ConfigManager.instance.voCongCfgs.ContainsKey(vo.Name) ) {
                continue ;
            }
 
            // Skips skills equipped on a character and the skill being upgraded.
            if ( vo.EquipNhanVatID > 0 || vo.ID == targetVoCongId ) {
                continue ;
            }

            listVoCongData.Add(vo);
        }

        int itemCount = 0;
        foreach (HTTPGetUserInfoResponse.vocong vo in listVoCongData) {
            SelectVoCongItem theItem = ((GameObject)Instantiate(itemPrefab)).GetComponent<SelectVoCongItem>();
            theItem.transform.parent = itemRoot.transform;
            theItem.transform.localScale = new Vector3(1, 1, 1);
            theItem.transform.localPosition = localPos;
            localPos += posDelta;
            theItem.Set(vo, false);
            // Fresh rows only need marking when selected.
            if ( listSelected.Contains(vo.ID) ) {
                theItem.SetSelected(true);
            }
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
        AccountInfoGUI theWidget = gameObject.GetComponent<AccountInfoGUI>();
        theWidget.SyncWithNetworkData();
        CreateVoCongList();
    }

    public void OnOkClick()
    {
    }
}
