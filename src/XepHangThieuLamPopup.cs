/*
 * Shows two boards for one event: a top list of alliances with a reward per place, and the user's
 * own alliance members with their scores. Create builds the popup only when the game manager and
 * its popup root exist. CreateGUI first clears both boards and then fills them from one server
 * reply.
 */
using UnityEngine;

public class XepHangThieuLamPopup : MonoBehaviour
{
    public static XepHangThieuLamPopup instance = null;
    public GameObject RootLienMinh;
    public ThieuLamLienMinhItem LienMinhItem;

    public GameObject RootThanhVien;
    public ThieuLamThanhVienItem ThanhVienItem;

    public UILabel LienMinhScoreLabel;

    // Use this for initialization
    void Start ()
    {

    }
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    public static void Release()
    {
        if(instance != null)
        {
            Destroy(instance.gameObject);
            instance = null;
        }
    }

    void OnCloseClick()
    {
        Release();
    }

    public static void Create(HTTPTopXongPhaResponse data)
    {
        // Without a game manager or popup root, nothing is opened and any open popup stays as it
        // is.
        if (GameManager.Instance != null && GameManager.Instance.popupRoot != null)
        {
            Release();
            instance = ((GameObject)Instantiate(Resources.Load("Prefab/GUI/XepHangThieuLamPopup"))).GetComponent<XepHangThieuLamPopup>();
            instance.transform.parent = GameManager.Instance.popupRoot.transform;
            instance.transform.localScale = new Vector3(1, 1, 1);
            instance.transform.localPosition = new Vector3(0, 0, 80);

            instance.CreateGUI(data);
        }
    }

    public void CreateGUI(HTTPTopXongPhaResponse data)
    {
        //  Xoa item cua Bxh lien minh
        foreach (Transform item in RootLienMinh.transform)
        {
            // Unity destroys objects at the end of the frame, so old rows stay until then while
            // the new ones are added.
            Destroy(item.gameObject);
        }

        //  Add item cho bxh lien minh
        Vector3 pos = new Vector3(0f, 90f, -5f);
        // Alliance rows start at y 90 and step down by 80, giving 90, 10, -70 for the first three.
        Vector3 offset = new Vector3(0f, -80f, 0f);
        int pos1 = 0;
        foreach (ThieuLamLienMinhScore item in data.DanhSachTop)
        {
            ThieuLamLienMinhItem newItem = ((ThieuLamLienMinhItem)Instantiate(LienMinhItem)).GetComponent<ThieuLamLienMinhItem>();
            newItem.transform.parent = RootLienMinh.transform;
            newItem.transform.localScale = new Vector3(1f, 1f, 1f);
            newItem.transform.localPosition = pos;
            pos += offset;

            // Place N uses reward entry N-1, so DanhSachPhanThuong needs at least as many entries
            // as DanhSachTop.
            newItem.Set(pos1 + 1, item.LienMinhName, item.Score, data.DanhSachPhanThuong[pos1]);
            ++pos1;
        }

        // Shows the user's alliance score inside NGUI color tags.
        LienMinhScoreLabel.text = string.Format("Thành tích của bản minh : [ffffff]{0}[-] ( tổng điểm Top10)", data.MyLienMinhScore.Score);

        //  Xoa item cua Bxh thanh vien
        foreach (Transform item in RootThanhVien.transform)
        {
            Destroy(item.gameObject);
        }

        //  Add item Bxh thanh vien
        Vector3 pos2 = new Vector3(0f, 40f, -5f);
        // Member rows start at y 40 and step down by 45, giving 40, -5, -50.
        Vector3 offset2 = new Vector3(0f, -45f, 0f);
        int pos3 = 0;
        foreach (ThieuLamThanhVienScore item in data.MyLienMinhScore.DanhSach)
        {
            ThieuLamThanhVienItem newItem = ((ThieuLamThanhVienItem)Instantiate(ThanhVienItem)).GetComponent<ThieuLamThanhVienItem>();
            newItem.transform.parent = RootThanhVien.transform;
            newItem.transform.localScale = new Vector3(1f, 1f, 1f);
            newItem.transform.localPosition = pos2;
            pos2 += offset2;

            // Places are numbered from 1 in the order the reply lists the members.
            newItem.Set(pos3 + 1, item.Name, item.Score);
            ++pos3;
        }
    }
}
