/*
 * One row of the join-request list: SetItemData stores the account and its index, fills the rank,
 * name and level labels, and shows the accept and ignore buttons only when isMinhChu is true.
 */
using UnityEngine;

public class LienMinhGiaNhapItem : MonoBehaviour
{
    public HTTPLienMinhAccount itemData;
    public int index;
    public UILabel rankLabel;
    public UILabel nameLabel;
    public UILabel levelLabel;
    public GameObject acceptButton;
    public GameObject ignoreButton;

    // Use this for initialization
    void Start()
    {
    
    }

    public void SetItemData(HTTPLienMinhAccount itemData, int index, bool isMinhChu) 
    {
        this.itemData = itemData;
        this.index = index;
        rankLabel.text = "" + itemData.HangLuanKiem;
        nameLabel.text = "" + itemData.DisPlayName;
        levelLabel.text = "" + itemData.Level;
        acceptButton.SetActive(isMinhChu);
        // Both buttons message the row's parent, which is the list object, and the list reads the
        // row back through button.transform.parent.
        acceptButton.GetComponent<UIButtonMessage>().target = transform.parent.gameObject;
        ignoreButton.SetActive(isMinhChu);
        ignoreButton.GetComponent<UIButtonMessage>().target = transform.parent.gameObject;
    }
}
