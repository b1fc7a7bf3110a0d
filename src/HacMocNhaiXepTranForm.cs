/*
 * Line-up editor for the guild event, working on doiHinh, an ordered list of member Aids copied
 * from the response. SetList rebuilds every card from that list and records each card in
 * monPhaiDic under its Aid, which the swap and cancel callbacks use to reach the right card.
 * selected holds the first picked Aid, or -1 when nothing is picked; a second pick swaps the two
 * Aids and redraws. OnConfirmBtnClick sends the reordered list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HacMocNhaiXepTranForm : BaseForm
{
    public UIPanel dragPanel;

    public UnityEngine.Object hacMocNhaiMonPhaiPrefab;

    private bool isReadonly;

    private List<int> doiHinh = new List<int>();

    private Dictionary<int, HacMocNhaiMonPhai> monPhaiDic = new Dictionary<int, HacMocNhaiMonPhai>();

    private int selected = -1;

    public UIWidget GameFrame;

    public GameObject xepTranBtn;
    private void Awake()
    {
        if (this.GameFrame == null)
        {
            UIWidget value = GameObject.Find("GameFrame").GetComponent<UIWidget>();
            this.SetGameFrame(value);
        }
        else
        {
            this.SetGameFrame(this.GameFrame);
        }
    }

    public void SetGameFrame(UIWidget gameFrame)
    {
        this.GameFrame = gameFrame;
        UIAnchor[] componentsInChildren = base.GetComponentsInChildren<UIAnchor>(true);
        UIAnchor[] array = componentsInChildren;
        for (int i = 0; i < array.Length; i++)
        {
            UIAnchor uIAnchor = array[i];
            uIAnchor.widgetContainer = gameFrame;
        }
    }

    public override void OnActive()
    {
        base.OnActive();
        SyncWithNetworkData();
    }

    public override void OnDeactive()
    {
        base.OnDeactive();
    }

    public void SetList(List<int> tranHinh)
    {
        foreach (Transform item in dragPanel.transform)
        {
            UnityEngine.Object.Destroy(item.gameObject);
        }
        monPhaiDic.Clear();
        // Only the guild leader can edit, and nobody can edit after the line-up time. In read-only
        // mode the confirm button is hidden and the cards show no buttons.
        isReadonly = HTTP.Instance.UserInfo.AID != HTTP.Instance.lienMinhInfo.MinhChuId;
        if (HTTP.Instance.UserInfo.GetServerTimeNow() > HTTP.Instance.HacMocNhaiInfoResponse.TimeBoTranHacMocNhai)
        {
            isReadonly = true;
        }
        xepTranBtn.SetActive(!isReadonly);
        int num = 0;
        Vector3 vector = new Vector3(0f, 350f, 0f);
        Vector3 vector2 = new Vector3(0f, 135f, 0f);
        // Aids that are missing from DanhSachDangKy are skipped and take no slot. Cards stack from
        // y = 350 in 135 steps, so the third card sits at 80.
        foreach (int item in tranHinh)
        {
            int aid = item;
            ThanhVienHacMocNhai thanhVienHacMocNhai = HTTP.Instance.HacMocNhaiInfoResponse.DanhSachDangKy.Find((ThanhVienHacMocNhai e) => e.Aid == aid);
            if (thanhVienHacMocNhai != null)
            {
                GameObject gameObject = UnityEngine.Object.Instantiate(hacMocNhaiMonPhaiPrefab) as GameObject;
                gameObject.transform.parent = dragPanel.transform;
                gameObject.transform.localScale = Vector3.one;
                gameObject.transform.localRotation = Quaternion.identity;
                gameObject.transform.localPosition = vector - vector2 * num;
                HacMocNhaiMonPhai component = gameObject.GetComponent<HacMocNhaiMonPhai>();
                if (thanhVienHacMocNhai.Aid == selected)
                {
                    component.SetInfo(thanhVienHacMocNhai, isReadonly, true);
                }
                else
                {
                    component.SetInfo(thanhVienHacMocNhai, isReadonly, false);
                }
                monPhaiDic[thanhVienHacMocNhai.Aid] = component;
                component.OnDaoBtnClick = OnSwapClick;
                component.OnCancelBtnClick = OnCancelClick;
                num++;
            }
        }
    }

    public void SyncWithNetworkData()
    {
        // Copies the list so that swaps don't change the response until they are confirmed.
        doiHinh = new List<int>(HTTP.Instance.HacMocNhaiInfoResponse.TranHinh);
        SetList(doiHinh);
    }

    private void OnSwapClick(int aid)
    {
        // An Aid of zero or below counts as "nothing picked". The first pick only marks its card;
        // the list is not redrawn.
        if (selected <= 0)
        {
            selected = aid;
            monPhaiDic[selected].BeChoosen = true;
            monPhaiDic[selected].cancelBtn.SetActive(true);
            monPhaiDic[selected].daoBtn.SetActive(false);
        }
        else if (selected != aid)
        {
            // Swaps the two Aids in place. For example, [5, 7, 9] with 5 picked and 9 clicked
            // becomes [9, 7, 5]. Clicking the picked card's own Swap does nothing.
            for (int i = 0; i < doiHinh.Count; i++)
            {
                if (doiHinh[i] == selected)
                {
                    doiHinh[i] = aid;
                }
                else if (doiHinh[i] == aid)
                {
                    doiHinh[i] = selected;
                }
            }
            selected = -1;
            SetList(doiHinh);
        }
    }

    private void OnCancelClick(int aid)
    {
        if (aid > 0)
        {
            monPhaiDic[aid].BeChoosen = false;
            monPhaiDic[aid].cancelBtn.SetActive(false);
            // The Swap button comes back only when editing is allowed.
            monPhaiDic[aid].daoBtn.SetActive(!isReadonly);
        }
        selected = -1;
    }

    private void OnConfirmBtnClick()
    {
        HTTP.Instance.UpdateDoiHinhHacMocNhai(new HTTP.OnRequest(HTTP.Instance.WaitForUpdateDoiHinhHacMocNhai), doiHinh);
    }

    private void OnBackBtnClick()
    {
        Gm.ActiveForm = FormName.HacMocNhaiForm;
    }
}
