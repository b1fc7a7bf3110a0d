/*
 * Fills the boss panel for one DanhSon entry and handles its buttons. SetInfo picks a boss config
 * from hangBoss. It then either shows a closed-box effect and returns, or fills the name,
 * portrait, rank icon, four rank sprites, reward slots and counters. The stored index and turn
 * counts drive OnChienBtnClick and OnRuongBauClick, which send HTTP requests. OpenRuong is a
 * coroutine that plays an opening effect, shows the reward popup, then rebuilds DanhSonForm if it
 * is still active.
 */
using UnityEngine;
using System.Collections;

public class DanhSonPanelBoss : MonoBehaviour {

    public UILabel nameLabel;
    public UILabel theLucLabel;
    public UILabel descLabel;

    public UISprite hangBossSprite;

    public UISprite GiapSprite;  
    public UISprite AtSprite;
    public UISprite BinhSprite ;
    public UISprite DinhSprite;

    public UITexture avatarBoss;
    public OtherAvatar phanThuongAvatar1;
    public UILabel phanThuongLabel1;
    public OtherAvatar phanThuongAvatar2;
    public UILabel phanThuongLabel2;
    public OtherAvatar phanThuongAvatar3;
    public UILabel phanThuongLabel3;
    public GameObject phanThuongGrp;


    public UILabel luotBossLabel;


    public GameObject LevelBoss;
    public GameObject BlackBoard;
    public GameObject AvatarGrp;

    public GameObject closedRuong;
    /// <summary>
    /// Turn count and limit from the last SetInfo that got past the early return; that return
    /// leaves them unchanged.
    /// </summary>
    private int _luotBoss;
    private int _luotBossMax;

    private int _danhSonIdx = -1;

	public void SetInfo(DanhSonTamBaoCfg cfg, int hangBoss, int luotBoss, int theLuc, int maxTheLuc, byte ruongTo, int danhSonIdx) {
        _danhSonIdx = danhSonIdx;

        DanhSonTamBaoCfg.Boss boss = null;

        // hangBoss 0 to 3 selects BossCap1 to BossCap4; any other value, including a negative,
        // uses BossCap4.
        if(hangBoss == 0) {
            boss = cfg.BossCap1;
        } else if (hangBoss == 1) {
            boss = cfg.BossCap2;
        } else if (hangBoss == 2) {
            boss = cfg.BossCap3;
        } else if (hangBoss == 3) {
            boss = cfg.BossCap4;
        } else {
            boss = cfg.BossCap4;

        }

        // Above rank 3 with RuongTo of 0, the avatar, level and board groups are hidden. A fresh
        // MoHop_A prefab replaces whatever was under closedRuong, and nothing else in the panel is
        // updated.
        if(hangBoss > 3 && ruongTo == 0) {
            AvatarGrp.gameObject.SetActive(false);
            LevelBoss.gameObject.SetActive(false);
            BlackBoard.gameObject.SetActive(false);
            closedRuong.SetActive(true);
            foreach(Transform child in closedRuong.transform) {
                GameObject.Destroy(child.gameObject);
            }
            GameObject ruongbla = Instantiate(Resources.Load("FX/Prefabs/GUI/MoHop_A")) as GameObject;
            ruongbla.transform.parent = closedRuong.transform;
            ruongbla.transform.localScale = Vector3.one;
            ruongbla.transform.localRotation = Quaternion.identity;
            ruongbla.transform.localPosition = Vector3.zero;
            return;
        }     
        closedRuong.SetActive(false);
        AvatarGrp.gameObject.SetActive(true);
        LevelBoss.gameObject.SetActive(true);
        BlackBoard.gameObject.SetActive(true);



        nameLabel.text = boss.TenHienThi;
        // The portrait path is built from the boss's NhanVatDaiDienCode: a code C loads
        // Textures/NhanVatAvatarTo/C_ava_to.
        avatarBoss.mainTexture = Resources.Load(string.Format("Textures/NhanVatAvatarTo/{0}_ava_to", boss.NhanVatDaiDienCode)) as Texture;

        // The icon number runs opposite to the rank: hangBoss 0 shows icon_hang4 and 3 shows
        // icon_hang1. Higher ranks stay at icon_hang1.
        if(hangBoss < 4) {
            hangBossSprite.spriteName = string.Format("icon_hang{0}", 4 - hangBoss);
        } else {
            hangBossSprite.spriteName = "icon_hang1";
        }

        // The sprites switch on cumulatively, so hangBoss 2 shows Dinh, Binh and At and hides
        // Giap. A negative value hides all four.
        DinhSprite.gameObject.SetActive(hangBoss >= 0);
        BinhSprite.gameObject.SetActive(hangBoss >= 1 );
        AtSprite.gameObject.SetActive(hangBoss >= 2 );
        GiapSprite.gameObject.SetActive(hangBoss >= 3);

        _luotBoss = luotBoss;
        _luotBossMax = boss.SoLuot;
        
        // From rank 3 on, the turn counter and the reward group replace the description.
        if (hangBoss >= 3) {
            luotBossLabel.gameObject.SetActive(true);
            luotBossLabel.text =  string.Format("{0} / {1}", luotBoss, boss.SoLuot);
            descLabel.gameObject.SetActive(false);
            phanThuongGrp.gameObject.SetActive(true);


            // Each of the three reward slots shows the matching KhoBau entry, or hides itself when
            // the list is shorter. The label uses the configured TenHienThi for codes that start
            // with VP_ and are found in vatPhamTieuThuCfgs, and shows the raw code otherwise.
            if(cfg.KhoBau.Count > 0) {
                string vatpham = cfg.KhoBau[0].PhanThuongCode;

                phanThuongAvatar1.gameObject.SetActive(true);
                phanThuongLabel1.gameObject.SetActive(true);
                phanThuongAvatar1.Set(vatpham, false, -1, -1, -1, -1, -1, -1, 0, 0, 0, 0);

                VatPhamTieuThuCfg vpCfg = null;

                if(vatpham.StartsWith("VP_")) {
                    if(ConfigManager.instance.vatPhamTieuThuCfgs.TryGetValue(vatpham, out vpCfg)) {
                        phanThuongLabel1.text = vpCfg.TenHienThi;
                    } else {
                        phanThuongLabel1.text = vatpham;  
                    }
                } else {
                    phanThuongLabel1.text = vatpham;
                }
            } else {
                phanThuongAvatar1.gameObject.SetActive(false);
                phanThuongLabel1.gameObject.SetActive(false);
            }

            if(cfg.KhoBau.Count > 1) {
                string vatpham = cfg.KhoBau[1].PhanThuongCode;

                phanThuongAvatar2.gameObject.SetActive(true);
                phanThuongLabel2.gameObject.SetActive(true);
                phanThuongAvatar2.Set(vatpham, false, -1, -1, -1, -1, -1, -1, 0, 0, 0, 0);

                VatPhamTieuThuCfg vpCfg = null;

                if(vatpham.StartsWith("VP_")) {
                    if(ConfigManager.instance.vatPhamTieuThuCfgs.TryGetValue(vatpham, out vpCfg)) {
                        phanThuongLabel2.text = vpCfg.TenHienThi;
                    } else {
                        phanThuongLabel2.text = vatpham;  
                    }
                } else {
                    phanThuongLabel2.text = vatpham;
                }
            } else {
                phanThuongAvatar2.gameObject.SetActive(false);
                phanThuongLabel2.gameObject.SetActive(false);
            }

            if(cfg.KhoBau.Count > 2) {
                string vatpham = cfg.KhoBau[2].PhanThuongCode;


                phanThuongAvatar3.gameObject.SetActive(true);
                phanThuongLabel3.gameObject.SetActive(true);
                phanThuongAvatar3.Set(vatpham, false, -1, -1, -1, -1, -1, -1, 0, 0, 0, 0);

                VatPhamTieuThuCfg vpCfg = null;

                if(vatpham.StartsWith("VP_")) {
                    if(ConfigManager.instance.vatPhamTieuThuCfgs.TryGetValue(vatpham, out vpCfg)) {
                        phanThuongLabel3.text = vpCfg.TenHienThi;
                    } else {
                        phanThuongLabel3.text = vatpham;  
                    }
                } else {
                    phanThuongLabel3.text = vatpham;
                }
            } else {
                phanThuongAvatar3.gameObject.SetActive(false);
                phanThuongLabel3.gameObject.SetActive(false);

            }
            
        } else {
            luotBossLabel.gameObject.SetActive(false);
            descLabel.gameObject.SetActive(true);
            phanThuongGrp.gameObject.SetActive(false);
        }

        // Set from the values passed in, whichever rank branch ran above.
        theLucLabel.text = string.Format("{0} / {1}",theLuc, maxTheLuc);

    }

    /// <summary>
    /// Activates LuyenCongForm first, then fetches it from the dictionary and opens its DanhSon
    /// page.
    /// </summary>
    void OnBackBtnClick() {
		GameManager.Instance.ActiveForm = FormName.LuyenCongForm;
		LuyenCongForm lForm = GameManager.Instance.FormDictionary[FormName.LuyenCongForm] as LuyenCongForm;
		lForm.GoToDanhSonPage();
	}

    void OnChienBtnClick() {

        // A request is sent only while turns remain and HTTP.Instance.UserInfo.CheckLuotNV passes.
        if(_luotBoss < _luotBossMax) {
           if(HTTP.Instance.UserInfo.CheckLuotNV()) {
                 HTTP.Instance.DanhBossDanhSon(new HTTP.OnRequest(HTTP.Instance.WaitForDanhBossDanhSon), _danhSonIdx);
           }
        }
    }

    void OnRuongBauClick() {
        HTTP.Instance.MoRuongToDanhSon(new HTTP.OnRequest(HTTP.Instance.WaitForMoRuongToDanhSon), _danhSonIdx);

    }

    /// <summary>
    /// Must be run through StartCoroutine; the response passed in is what the popup displays.
    /// </summary>
    public IEnumerator OpenRuong(HTTPDanhSachPhanThuongResponse response) {


        // destroy others
        foreach(Transform child in closedRuong.transform) {
            // Old effects are stopped and deactivated before Destroy, so they disappear this frame
            // rather than at frame end.
            if(child.particleSystem != null) {
                child.particleSystem.Stop();
            }
            child.gameObject.SetActive(false);
            GameObject.Destroy(child.gameObject);
        }

        GameObject ruong = Instantiate(Resources.Load("FX/Prefabs/GUI/MoHop_B")) as GameObject;
        ruong.transform.parent = closedRuong.transform;
        ruong.transform.localScale = Vector3.one;
        ruong.transform.localRotation = Quaternion.identity;
        ruong.transform.localPosition = Vector3.zero;

        // The full run takes about five seconds: 4.5 for the effect before the popup, then 0.5
        // more before the effect object is removed.
        yield return new WaitForSeconds(4.5f);

         DanhSachPhanThuongPopup.Create(Localization.instance.Get("KhoBauPopupTitle"),
             Localization.instance.Get("KhoBauPopupDesc"), response);

        yield return new WaitForSeconds(0.5f);
        ruong.particleSystem.Stop();
        ruong.SetActive(false);
        GameObject.Destroy(ruong);

        // Rebuilds the form only if it is still the active one, which re-reads user data for the
        // list and panels.
        if(GameManager.Instance.ActiveForm == FormName.DanhSonForm) {
            DanhSonForm form = (GameManager.Instance.FormDictionary[FormName.DanhSonForm] as DanhSonForm);
            if(form != null) {
                form.SynsWithNetworkData();
            }
        }

    }

}
