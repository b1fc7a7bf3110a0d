/*
 * Drives a Unity form that shows the player's XongPha status for the day. Activation asks HTTP for
 * the data, and SyncWithNetworkData picks one of three layouts from the three scores. In the
 * in-progress layout it rebuilds the team grid and the DuyenPhan labels from prefabs, and scales
 * each member's stats by a buff percent built from the ConfigManager buff list. It also fills the
 * per-run score labels. The click handlers only forward to HTTP requests, each given the matching
 * HTTP wait handler as its callback.
 */
using UnityEngine;
using System.Collections.Generic;

public class ThieuLamForm : BaseForm 
{
    /// <summary>
    /// Panel1 is shown when the run has not started or is finished for the day, and Panel2 holds
    /// the in-progress team view.
    /// </summary>
    public GameObject Panel1;
    public GameObject Panel2;

    public GameObject KetQuaGroup;
    public GameObject StartGroup;
    public UILabel KetQuaLabel;

    public GameObject ThieuLamItemPrefab;
    public GameObject DeTuRoot;

    public GameObject DuyenPhanRoot;
    public GameObject DuyenPhamItemPrefab;
    public UILabel TongChiSoLabel;

    public UILabel Score1Label;
    public UILabel Score2Label;
    public UILabel Score3Label;

    /// <summary>
    /// Last response passed to SyncWithNetworkData, replaced on each call.
    /// </summary>
    HTTXongPhaInfoResponse XongPhaInfo;

    // Use this for initialization
	void Start () 
    {
	
	}

    void Awake()
    {

    }
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    public override void OnActive()
    {
        base.OnActive();       

        // The data is requested again on every activation, so the form is rebuilt from fresh
        // server values each time it opens.
        HTTP.Instance.GetThieuLamInfo(HTTP.Instance.WaitForGetThieuLamInfo);        
    }

    /// <summary>
    /// A Score1 of -1 shows the start group, and all three scores above zero show the results text.
    /// Any other mix, such as 850, 0, 0, shows the in-progress team view.
    /// </summary>
    public void SyncWithNetworkData(HTTXongPhaInfoResponse data)
    {
        XongPhaInfo = data;

        if (XongPhaInfo.Score1 == -1) // Xong Pha chua choi 
        {
            NGUITools.SetActive(Panel1, true);
            NGUITools.SetActive(Panel2, false);      
            
            NGUITools.SetActive(KetQuaGroup, false);
            NGUITools.SetActive(StartGroup, true);   
        }
        else if (XongPhaInfo.Score1 > 0 && XongPhaInfo.Score2 > 0 && XongPhaInfo.Score3 > 0) // Xong Pha da choi xong hom nay
        {
            NGUITools.SetActive(Panel1, true);
            NGUITools.SetActive(Panel2, false);
            
            NGUITools.SetActive(KetQuaGroup, true);
            NGUITools.SetActive(StartGroup, false);

            KetQuaLabel.text = string.Format("Kết quả ngày hôm nay :\n" +
                                            "                              Xông phá lần 1 - [ffee00]{0}[-]\n" +
                                            "                              Xông phá lần 2 - [ffee00]{1}[-]\n" +
                                            "                              Xông phá lần 3 - [ffee00]{2}[-]\n" +
                                            "                              Tổng : [ffee00]{3} điểm[-]", XongPhaInfo.Score1, XongPhaInfo.Score2, XongPhaInfo.Score3, XongPhaInfo.TotalScore);
        }
        else // Xong Pha chua choi xong hom nay
        {
            NGUITools.SetActive(Panel1, false);
            NGUITools.SetActive(Panel2, true);         
            
            // The order of DoiHinh fixes both the grid slot of each member and the index passed to
            // the stat lookup.
            List<string> DoiHinh = XongPhaInfo.DoiHinhInfo.DoiHinh;

            // Old slots are cleared before the rebuild so repeated syncs do not stack duplicates.
            foreach(Transform child in DeTuRoot.transform)
            {               
                Object.Destroy(child.gameObject);
            }
          
            // The grid has two columns: slot i sits at StartPosition plus 323*(i%2) in x and
            // -140*(i/2) in y, so slot 3 lands at (163, -300, -5).
            Vector3 StartPosition = new Vector3(-160f, -160f, -5f);
            Vector3 OffSetX = new Vector3(323f, 0, 0);
            Vector3 OffSetY = new Vector3(0, -140f, 0);

            // The buff percent is the buff count times the per-buff percent from the response, so
            // 3 entries with BuffPerDuyenPhan 5 give 15.
            List<string> bufs = ConfigManager.instance.GetBuffThieuLam(DoiHinh);
            float DuyenPhanBufPercent = (float)bufs.Count*data.BuffPerDuyenPhan;

            // The whole list is built before any slot so that GetChiSoNhanVat receives every
            // member together with the index i.
            List<NhanVat> nhanViens = new List<NhanVat>();
            for (int i = 0; i < DoiHinh.Count; ++i)
            {
                NhanVat nvCT = new NhanVat(DoiHinh[i], 100, 0);
                nhanViens.Add(nvCT);
            }

            for (int i = 0; i < DoiHinh.Count; ++i)
            {
                SelectNhanVatThieuLam instance = ((GameObject)Instantiate(ThieuLamItemPrefab)).GetComponent<SelectNhanVatThieuLam>();
                instance.transform.parent = DeTuRoot.transform;
                Vector3 myPos = StartPosition + OffSetX * (i % 2) + OffSetY * (i / 2) ;
                instance.transform.localScale = new Vector3(1, 1, 1);
                instance.transform.localPosition = myPos;

                #region Tinh chi so
                // resitantPercent is overwritten by each call and not read afterwards.
                float resitantPercent;
                int Maxhp = (int)(NhanVat.GetChiSoNhanVat(ChiSoCoBan.Mau, nhanViens, i, 0, out resitantPercent, null, null, null, null, null, null));
                int Atk = (int)(NhanVat.GetChiSoNhanVat(ChiSoCoBan.Cong, nhanViens, i, 0, out resitantPercent, null, null, null, null, null, null));
                int Spd = (int)(NhanVat.GetChiSoNhanVat(ChiSoCoBan.Thu, nhanViens, i, 0, out resitantPercent, null, null, null, null, null, null));
                int Nl = (int)(NhanVat.GetChiSoNhanVat(ChiSoCoBan.NoiLuc, nhanViens, i, 0, out resitantPercent, null, null, null, null, null, null));

                // Each stat grows by the buff percent and is truncated to int. At 15%, Maxhp 1000
                // becomes 1150, and Atk 333 becomes 333 + 49 = 382.
                Maxhp += (int)(Maxhp * DuyenPhanBufPercent/100.0f);
                Atk += (int)(Atk * DuyenPhanBufPercent / 100.0f);
                Spd += (int)(Spd * DuyenPhanBufPercent / 100.0f);
                Nl += (int)(Nl * DuyenPhanBufPercent / 100.0f);

                #endregion



                instance.Set(DoiHinh[i], Maxhp, Atk, Spd, Nl);
            }

            // Adds one empty slot after the last member. It is not added when the team reaches 4
            // while Score1 is 0, 6 while Score2 is 0, or 8 at any time.
            if (DoiHinh.Count < 8)
            {
                bool NeedShowPreview = true;
                if (data.Score1 == 0 && DoiHinh.Count >= 4)
                {
                    NeedShowPreview = false;
                }
                if (data.Score2 == 0 && DoiHinh.Count >= 6)
                {
                    NeedShowPreview = false;
                }

                if (NeedShowPreview)
                {
                    SelectNhanVatThieuLam instance = ((GameObject)Instantiate(ThieuLamItemPrefab)).GetComponent<SelectNhanVatThieuLam>();
                    instance.transform.parent = DeTuRoot.transform;
                    Vector3 myPos = StartPosition + OffSetX * (DoiHinh.Count % 2) + OffSetY * (DoiHinh.Count / 2); ;
                    instance.transform.localScale = new Vector3(1, 1, 1);
                    instance.transform.localPosition = myPos;
                    instance.Set(string.Empty,0,0,0,0);
                }
            }

            foreach (Transform child in DuyenPhanRoot.transform)
            {
                Object.Destroy(child.gameObject);
            }

            // DuyenPhanOffsetX acts as the origin and DuyenPhanStartPos as the column step. This
            // gives three columns 215 apart, with rows 30 lower each, so label 4 sits at (-100,
            // 0).
            Vector3 DuyenPhanStartPos = new Vector3(215f, 0, 0);
            Vector3 DuyenPhanOffsetY = new Vector3(0, -30f, 0);
            Vector3 DuyenPhanOffsetX = new Vector3(-315f, 30f, 0);


            for (int i = 0; i < bufs.Count; ++i)
            {
                UILabel instance = ((GameObject)Instantiate(DuyenPhamItemPrefab)).GetComponent<UILabel>();
                instance.transform.parent = DuyenPhanRoot.transform;
                Vector3 myPos = DuyenPhanOffsetX + DuyenPhanStartPos * (i % 3) + DuyenPhanOffsetY * (i / 3); ;
                instance.transform.localScale = new Vector3(32, 32, 1);
                instance.transform.localPosition = myPos;
                instance.text = bufs[i];
            }


            // Shows the same product that was applied to the stats above.
            TongChiSoLabel.text = string.Format("Toàn bộ chỉ số đệ tử được gia tăng : {0}%", bufs.Count * data.BuffPerDuyenPhan);

            // A score of zero or below leaves its label blank, so only runs with a positive score
            // are listed.
            if (data.Score1 > 0)
            {
                Score1Label.text = string.Format("Xông quan lần 1 : {0}", data.Score1.ToString());
            }
            else
            {
                Score1Label.text = string.Empty;
            }

            if (data.Score2 > 0)
            {
                Score2Label.text = string.Format("Xông quan lần 2 : {0}", data.Score2.ToString());
            }
            else
            {
                Score2Label.text = string.Empty;
            }

            if (data.Score3 > 0)
            {
                Score3Label.text = string.Format("Xông quan lần 3 : {0}", data.Score3.ToString());
            }
            else
            {
                Score3Label.text = string.Empty;
            }            
        }
    }

    public void OnThongTinClick()
    {
        HTTP.Instance.GetHuongDanThieuLam(HTTP.Instance.WaitForGetHuongDanThieuLam);             
    }

    public void OnGetTopClick()
    {
        HTTP.Instance.GetTopXongPha(HTTP.Instance.WaitForGetTopXongPha);     
    }

    /// <summary>
    /// Only sends the start request; any follow-up depends on the HTTP callback.
    /// </summary>
    public void OnStartThieuLam()
    {
        HTTP.Instance.StartThieuLam(HTTP.Instance.WaitForStartThieuLam);      
    }

    public void OnDanhClick()
    {
        HTTP.Instance.DanhThieuLam(HTTP.Instance.WaitForDanhThieuLam);
    }   

    public override void OnDeactive()
    {
        base.OnDeactive();
    }
}
