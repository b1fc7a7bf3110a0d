/*
 * One row of the LienMinh search list: SetItemData fills the labels, shows index + 1 as the rank
 * and shows the count as MemberNum/MaxNum.
 */
using UnityEngine;

public class LienMinhItem : MonoBehaviour
{
    public HTTPLienMinh itemData;
    public int index;
    public bool invited = false;
    
    public UILabel rankLabel;
    public UILabel nameLabel;
    public UILabel managerLabel;
    public UILabel levelLabel;
    public UILabel countLabel;
    public UILabel invitedLabel;

    // Use this for initialization
    void Start()
    {
    
    }

    public void SetItemData(HTTPLienMinh itemData, int index) 
    {
        this.itemData = itemData;
        this.index = index;
        rankLabel.text = "" + (index + 1);
        nameLabel.text = "" + itemData.DisplayName;
        managerLabel.text = "" + itemData.TenMinhChu;
        levelLabel.text = "" + itemData.Level;
        // True when the user's status is 0 and its LienMinhID equals this row's Id; LienMinhList
        // reads this to choose the join button's label.
        invited = HTTP.Instance.UserInfo.GetLienMinhData().Status == 0 && HTTP.Instance.UserInfo.GetLienMinhData().LienMinhID == itemData.Id;

        countLabel.text = "" + itemData.MemberNum + "/" + itemData.MaxNum;

        invitedLabel.gameObject.SetActive(invited);
    }

    // Update is called once per frame
    void Update()
    {
    
    }
}
