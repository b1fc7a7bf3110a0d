/*
 * Shows the first three entries of a ranking list and, when a button is clicked, the reward list
 * for each of those places. Create stores the reward config in m_serverConfig before CreateUI
 * fills the labels. The three click handlers read only that stored config, so the popup must be
 * opened through Create.
 */
using UnityEngine;

public class TopHoangCungPopup : MonoBehaviour
{
    public UILabel top1Name = null;
    public UILabel top1TamBaoCount = null;

    public UILabel top2Name = null;
    public UILabel top2TamBaoCount = null;

    public UILabel top3Name = null;
    public UILabel top3TamBaoCount = null;    

    private HTTPDanhSachPhanThuongDoanDuDatMoc m_serverConfig;

    public static TopHoangCungPopup instance = null;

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

    public static void Create(HTTPGetTop10DoanDuRespone topData, HTTPDanhSachPhanThuongDoanDuDatMoc config)
    {
        Release();
        instance = ((GameObject)Instantiate(Resources.Load("Prefab/GUI/TopHoangCungPopup"))).GetComponent<TopHoangCungPopup>();
        instance.transform.parent = GameManager.Instance.popupRoot.transform;
        instance.transform.localScale = new Vector3(1,1,1);
        instance.transform.localPosition = new Vector3(0,0,80);
        instance.m_serverConfig = config;
        instance.CreateUI(topData);
    }

    /// <summary>
    /// Entries are shown in list order, with index 0 as first place. When the list has fewer than
    /// three entries, each missing place shows "---" and an empty count; an empty list shows this
    /// for all three places.
    /// </summary>
    public void CreateUI(HTTPGetTop10DoanDuRespone topData)
    {
        if (topData.UserList.Count >= 1)
        {
            top1Name.text = topData.UserList[0].DisplayName;
            top1TamBaoCount.text = topData.UserList[0].DoanDuCount.ToString();
        }
        else
        {
            top1Name.text = "---";
            top1TamBaoCount.text = string.Empty;
        }

        if (topData.UserList.Count >= 2)
        {
            top2Name.text = topData.UserList[1].DisplayName;
            top2TamBaoCount.text = topData.UserList[1].DoanDuCount.ToString();
        }
        else
        {
            top2Name.text = "---";
            top2TamBaoCount.text = string.Empty;
        }

        if (topData.UserList.Count >= 3)
        {
            top3Name.text = topData.UserList[2].DisplayName;
            top3TamBaoCount.text = topData.UserList[2].DoanDuCount.ToString();
        }
        else
        {
            top3Name.text = "---";
            top3TamBaoCount.text = string.Empty;
        }
    }

    /// <summary>
    /// Wraps the first-place rewards in a fresh response so DanhSachPhanThuongPopup can list them.
    /// The other two handlers do the same for second and third place.
    /// </summary>
    public void OnPhanThuongTop1Click()
    {
        HTTPDanhSachPhanThuongResponse response = new HTTPDanhSachPhanThuongResponse();
        response.PhanThuongList = m_serverConfig.PhanThuongTop1;

        DanhSachPhanThuongPopup.Create("Phần thưởng cho Top1", "Top1 sẽ nhận được :", response);
    }

    public void OnPhanThuongTop2Click()
    {
        HTTPDanhSachPhanThuongResponse response = new HTTPDanhSachPhanThuongResponse();
        response.PhanThuongList = m_serverConfig.PhanThuongTop2;

        DanhSachPhanThuongPopup.Create("Phần thưởng cho Top2", "Top2 sẽ nhận được :", response);
    }

    public void OnPhanThuongTop3Click()
    {
        HTTPDanhSachPhanThuongResponse response = new HTTPDanhSachPhanThuongResponse();
        response.PhanThuongList = m_serverConfig.PhanThuongTop3;

        DanhSachPhanThuongPopup.Create("Phần thưởng cho Top3", "Top3 sẽ nhận được :", response);
    }
}
