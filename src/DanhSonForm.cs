/*
 * Drives a screen that lists one button per DanhSonTamBaoCfg entry and shows either the task panel
 * or the boss panel for the selected entry. OnActive rebuilds the list from config and
 * HTTP.Instance.UserInfo data, hides buttons the user has not unlocked, and re-checks the button
 * at selectedDanhSon. Each button calls OnActivateDanhSon with its config index, which parses the
 * stored task records, totals the counts and hands them to panelQuai or panelBoss. Update
 * separately scrolls four layers of tiled sprites every frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DanhSonForm : BaseForm {

    public EGGUIList listDanhSon;
    public UISprite bkgSprite;

    public DanhSonPanelQuai panelQuai;
    public DanhSonPanelBoss panelBoss;

    /// <summary>
    /// Config index of the button that is checked when the list is rebuilt. OnActivateDanhSon
    /// updates it, so a rebuild selects the entry activated last.
    /// </summary>
    public int selectedDanhSon = 0;

    public UIWidget GameFrame;

    public UISprite[] tilingMayMo;
    public UISprite[] tilingMay1;
    public UISprite[] tilingMay2;
    public UISprite[] tilingMay3;

    void Awake()
    {
        // With no frame assigned in the inspector, falls back to the scene object named GameFrame.
        if(GameFrame == null)
        {
            UIWidget mainGameFrame = GameObject.Find("GameFrame").GetComponent<UIWidget>();
            SetGameFrame(mainGameFrame);
        }
        else
        {
            SetGameFrame(GameFrame);
        }
    }

    public void SetGameFrame(UIWidget gameFrame)
    {
        GameFrame = gameFrame;

        // Passing true includes inactive children, so anchors under hidden panels are also pointed
        // at the frame.
        UIAnchor[] anchors = GetComponentsInChildren<UIAnchor>(true);

        foreach (UIAnchor uia in anchors)
        {
            uia.widgetContainer = gameFrame;
        }
    }

    void Update() {
        // Layer speeds are in local units per second: the first layer moves 15 and the other three
        // move 18. At a deltaTime of 0.02 they step 0.3 and 0.36.
        float time1 = Time.deltaTime * 15f;
        float time2 = Time.deltaTime * 18f;
        bool reset1 = false;
        bool reset2 = false;
        bool reset3 = false;
        bool reset4 = false;

        // Each layer is read as exactly three sprites. A sprite past its layer's limit is moved
        // 1700 units left; for example, 840.2 becomes -859.8 for the first layer. On that frame
        // the whole layer skips its forward step, so wrapping and moving never happen in the same
        // frame.
        for(int i = 0; i< 3; i++) {
            Vector3 lp1 = tilingMayMo[i].transform.localPosition;
            if(lp1.x > 840f) {
                tilingMayMo[i].transform.localPosition = new Vector3(lp1.x - 1700f, lp1.y, lp1.z);
                reset1 = true;
            }

            Vector3 lp2 = tilingMay1[i].transform.localPosition;
            if(lp2.x > 1205f) {
                tilingMay1[i].transform.localPosition = new Vector3(lp2.x - 1700f, lp2.y, lp2.z);
                reset2 = true;
            }

            Vector3 lp3 = tilingMay2[i].transform.localPosition;
            if(lp3.x > 577f) {
                tilingMay2[i].transform.localPosition = new Vector3(lp3.x - 1700f, lp3.y, lp3.z);
                reset3 = true;
            }

            Vector3 lp4 = tilingMay3[i].transform.localPosition;
            if(lp4.x > 875f) {
                tilingMay3[i].transform.localPosition = new Vector3(lp4.x - 1700f, lp4.y, lp4.z);
                reset4 = true;
            }
        }
        if(!reset1){
            for(int i = 0; i< 3; i++) {
                Vector3 lp1 = tilingMayMo[i].transform.localPosition;
                tilingMayMo[i].transform.localPosition = new Vector3(lp1.x + time1, lp1.y, lp1.z);
            }
        }
        if(!reset2){
            for(int i = 0; i< 3; i++) {
                Vector3 lp2 = tilingMay1[i].transform.localPosition;
                tilingMay1[i].transform.localPosition = new Vector3(lp2.x + time2, lp2.y, lp2.z);   
            }
        }
        if(!reset3){
            for(int i = 0; i< 3; i++) {
                Vector3 lp3 = tilingMay2[i].transform.localPosition;
                tilingMay2[i].transform.localPosition = new Vector3(lp3.x + time2, lp3.y, lp3.z);  
            } 
        }
        if(!reset4){
            for(int i = 0; i< 3; i++) {
                Vector3 lp4 = tilingMay3[i].transform.localPosition;
                tilingMay3[i].transform.localPosition = new Vector3(lp4.x + time2, lp4.y, lp4.z); 
            }
        }
    }

    public override void OnActive()
    {
		base.OnActive();
		SynsWithNetworkData();
    }

    public override void OnDeactive()
    {
		base.OnDeactive();
    }

	public void SynsWithNetworkData()
    {
		CreateListDanhSonBtn();
    }

    private void CreateListDanhSonBtn()
    {
        ClearDanhSon();

        int i = 0;
        UICheckbox checkbox = null;
        // i counts config entries and is incremented even when the prefab fails to load, so button
        // indexes always match config indexes.
        foreach(var entry in ConfigManager.instance.danhSonTamBaoCfgs)
        {
            var newObj =  Instantiate(Resources.Load("Prefab/GUI/DanhSon/DanhSonBtn")) as GameObject;
            if(newObj != null)
            {
                newObj.transform.parent = listDanhSon.transform;
                newObj.transform.localPosition = Vector3.zero;
                newObj.transform.localRotation = Quaternion.identity;
                newObj.transform.localScale = Vector3.one;

                DanhSonBtn btn = newObj.GetComponent<DanhSonBtn>();
                btn.SetInfo(i, entry.TenHienThi);
                // Clicking a button reports its config index back to OnActivateDanhSon.
                btn.onActivate = new System.Action<int>(OnActivateDanhSon);

                UICheckbox newChkBox = newObj.GetComponent<UICheckbox>();
                newChkBox.radioButtonRoot = listDanhSon.transform;
                if(i == selectedDanhSon)
                {
                    checkbox = newChkBox;
                }

				// A button is shown when the user already has a DanhSon record with this index. It
				// is also shown when any GiangHo record with HoanThanh above 0 maps to this index
				// through ConfigManager.GetDanhSonIndexFromGiangHoIndex. Otherwise it is created
				// but left inactive.
				bool open = false;

				HTTPGetUserInfoResponse data = HTTP.Instance.UserInfo.Data;

				// check danhson
				for(int j = 0; j < data.DanhSon.Count; j++) {
					
					if(data.DanhSon[j].DanhSonIdx == i) {
						open = true;
						break;
					}

				}

				if(!open) {
					// check giangho

					List<HTTPGetUserInfoResponse.giangho> ggh = HTTP.Instance.UserInfo.Data.GiangHo;

					foreach( var giangho in ggh ) {
						
						if(giangho.HoanThanh > 0) {

							int ds = ConfigManager.GetDanhSonIndexFromGiangHoIndex(giangho.GiangHoIndx);
							if(ds == i) {
								open = true;
								break;
							}

						}

					}
				}

				newObj.gameObject.SetActive(open);
            }
            i++;
        }
		// Repositioning waits one frame. By then the objects passed to Destroy in ClearDanhSon
		// have been removed.
		StartCoroutine(RepositionList());
        if(checkbox != null)
        {
            // This is called to make sure that the first checkbox is checked correctly, and doesn't overwrite wrongly
            // because of 'radioButton' behaviour
            checkbox.isChecked = true;
        }
    }

	private IEnumerator RepositionList() {

		yield return null;
		listDanhSon.Reposition();

	}

    public  void ClearDanhSon()
    {
        // Each old child is deactivated first because Destroy only takes effect at the end of the
        // frame.
        foreach(Transform child in listDanhSon.transform)
        {
            child.gameObject.SetActive(false);
            GameObject.Destroy(child.gameObject);
        }
    }

    public void OnActivateDanhSon(int danhSonIdx)
    {
        selectedDanhSon = danhSonIdx;

        // danhSonIdx comes from the button and indexes the config list directly.
        DanhSonTamBaoCfg cfg = ConfigManager.instance.danhSonTamBaoCfgs[danhSonIdx];

        HTTPGetUserInfoResponse.danhson userDanhSon = null;

        List<HTTPGetUserInfoResponse.danhson> dss = HTTP.Instance.UserInfo.Data.DanhSon;

        for(int i = 0; i < dss.Count; i++)
        {
            if (dss[i].DanhSonIdx == danhSonIdx) {
                userDanhSon = dss[i];
                break;
            }
        }

        List<HTTPNhiemVuDanhSonRecord> nvs = new List<HTTPNhiemVuDanhSonRecord>();
        bool openedDanhSon = false;

        int luot = 0;
        int luotMax = 0;

        // Task records are stored as a JSON string in Nhiemvu. Any record with O above 0 marks the
        // entry as opened, and the R values add up to luot. With no user record, nvs stays empty,
        // openedDanhSon stays false and luot stays 0.
        if (userDanhSon != null) {
            nvs = LitJson.JsonMapper.ToObject<List<HTTPNhiemVuDanhSonRecord>>(userDanhSon.Nhiemvu);

            foreach (HTTPNhiemVuDanhSonRecord nv in nvs)
            {
                if(nv.O > 0) {
                    openedDanhSon = true;
                }

                luot += nv.R;
            }
        }

        for(int m = 0; m < cfg.NhiemVuList.Count; m++) {
            DanhSonTamBaoCfg.NhiemVu nv = cfg.NhiemVuList[m];
            luotMax +=  nv.SoLuot;
        }

        // The boss panel replaces the task panel once the summed R reaches the summed SoLuot. With
        // tasks of 2, 2 and 3 turns, luotMax is 7, and a luot of 7 or more picks the boss page.
        bool onBossPage = luot >= luotMax;

        if(onBossPage) {
            bkgSprite.spriteName = ("danh_son (4)");
            panelQuai.gameObject.SetActive(false);
            panelBoss.gameObject.SetActive(true);

            // A negative RuongTo becomes 0 before the byte cast.
            byte ruongTo = (byte)(userDanhSon.RuongTo > 0 ? userDanhSon.RuongTo : 0);

            panelBoss.SetInfo(cfg, userDanhSon.HangBoss, userDanhSon.LuotBoss, HTTP.Instance.UserInfo.Data.GiaTriThoiGian.LuotNV, HTTP.Instance.UserInfo.Data.GiaTriThoiGian.LuotNVMax, ruongTo, danhSonIdx);
        } else {
            panelQuai.gameObject.SetActive(true);
            panelBoss.gameObject.SetActive(false);
            bkgSprite.spriteName = ("danh_son (3)");
            panelQuai.SetInfo(cfg, nvs, luotMax, luot, openedDanhSon, danhSonIdx);
        }

    }

}
