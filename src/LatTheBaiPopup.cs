/*
 * Runs a nine-card flip: the player flips three cards, and each gets the next reward in list
 * order. After that, the remaining cards are revealed grayed out and the home form is resynced.
 * Create needs at least nine rewards and keeps the list. Cards are flipped through the nine button
 * handlers, which map to a 0-based card index.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LatTheBaiPopup : MonoBehaviour
{
    public static LatTheBaiPopup instance = null;
    public LatTheBaiItem[] theBai;
    public UILabel popupLabel;

    /// <summary>
    /// Counts flips since ResetThe and picks which reward the next flipped card gets.
    /// </summary>
    private int currentLatCount = 0;
    private List<HTTPDanhSachPhanThuongResponse.PhanThuong> phanThuongList = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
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

    public static void Create(string popuptext, List<HTTPDanhSachPhanThuongResponse.PhanThuong> _phanThuongList)
    {
        // With fewer than nine rewards, nothing opens and any open copy stays.
        if (_phanThuongList.Count < 9)
            return;

        Release();

        instance = ((GameObject)(GameObject.Instantiate(Resources.Load("Prefab/GUI/LatTheBaiPopup")))).GetComponent<LatTheBaiPopup>();
        instance.transform.parent = GameManager.Instance.popupRoot.transform;
        instance.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        instance.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        instance.popupLabel.text = popuptext;
        instance.phanThuongList = _phanThuongList;
        instance.ResetThe();
    }

    public void ResetThe()
    {
        for (int i=0; i < 9; ++i)
        {
            theBai[i].Reset();
        }
        currentLatCount = 0;
    }

    public void OnLatThe(int itemIdx)
    {
        int idx = (itemIdx - 1);
        // The first three flips show rewards 0, 1 and 2, and the third also starts the reveal of
        // the rest. Later flips only raise the count.
        if (currentLatCount == 0)
        {
            theBai[idx].Set(phanThuongList[0]);
            theBai[idx].ShowContent();
        }
        else if (currentLatCount == 1)
        {
            theBai[idx].Set(phanThuongList[1]);
            theBai[idx].ShowContent();
        }
        else if (currentLatCount == 2)
        {
            theBai[idx].Set(phanThuongList[2]);
            theBai[idx].ShowContent();
            StartCoroutine(giaVoConnect());
        }
        currentLatCount++;
    }

    IEnumerator giaVoConnect()
    {
        // A loading popup shows for one second before the remaining cards are revealed.
        NetworkLoadingPopup.Create(string.Empty);
        yield return new WaitForSeconds(1.0f);
        NetworkLoadingPopup.Release();

        // Cards still face down get rewards 3 onward in card order. With six such cards they take
        // rewards 3 to 8 exactly, and the clamp keeps the index at 8 if more cards remain.
        int pt_count = 3;
        for (int i = 0; i < 9; ++i)
        {
            if (theBai[i].showContentState == 0)
            {
                theBai[i].Set(phanThuongList[pt_count]);
                theBai[i].ShowContent();
                theBai[i].MakeGray();
                pt_count++;
                if (pt_count > 8)
                    pt_count = 8;
            }
        }

        HomeForm form = (HomeForm)GameManager.Instance.FormDictionary[FormName.HomeForm];
        form.SyncWithNetworkData();
    }

    //New button listener
    public void OnLatThe1() { OnLatThe(1); }
    public void OnLatThe2() { OnLatThe(2); }
    public void OnLatThe3() { OnLatThe(3); }
    public void OnLatThe4() { OnLatThe(4); }
    public void OnLatThe5() { OnLatThe(5); }
    public void OnLatThe6() { OnLatThe(6); }
    public void OnLatThe7() { OnLatThe(7); }
    public void OnLatThe8() { OnLatThe(8); }
    public void OnLatThe9() { OnLatThe(9); }
}
