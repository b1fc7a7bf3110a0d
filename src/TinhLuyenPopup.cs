/*
 * Shows the result of raising an item's enhancement level, with the old value beside the new one.
 * Create replaces any open instance, places the prefab under the popup root and calls Set with the
 * item before and after. Set builds two TrangBi objects that differ in enhancement level and, in
 * the second branch, in ChiSoThoiTrang. It shows one stat line for names starting with VK_, AG_ or
 * TS_, and two stat lines for all other names.
 */
using UnityEngine;
using System;

public class TinhLuyenPopup : MonoBehaviour 
{
    public OtherAvatar trangBiAvatar = null;
    public UILabel descLabel = null;
    public UILabel trangbiName = null;
    public UISprite tinhLuyenIcon = null;
    public UISprite chiSoIcon = null;
    public UILabel oldChiSoLabel = null;
    public UILabel newChiSoLabel = null;

    // Thánh khí 
    public UISprite m_chiSo2Icon = null;
    public UILabel m_oldChiSo2Label = null;
    public UILabel m_newChiSo2Label = null;
    public GameObject m_chiSo2Group = null;
    public static TinhLuyenPopup instance = null;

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

    public static void Create(HTTPGetUserInfoResponse.trangbi old_tb, HTTPGetUserInfoResponse.trangbi new_tb)
    {
        Release();
        instance = ((GameObject)Instantiate(Resources.Load("Prefab/GUI/TinhLuyenPopup"))).GetComponent<TinhLuyenPopup>();
        instance.transform.parent = GameManager.Instance.popupRoot.transform;
        instance.transform.localScale = new Vector3(1,1,1);
        instance.transform.localPosition = new Vector3(0, 0, 0);
       
        instance.Set(old_tb, new_tb);
    }

    public void Set(HTTPGetUserInfoResponse.trangbi old_tb, HTTPGetUserInfoResponse.trangbi new_tb)
    { 
        // Without a config entry for the item, the popup keeps its prefab contents.
        if (!ConfigManager.instance.trangBiCfgs.ContainsKey(new_tb.Name))
        {
            return;
        }

        TrangBiCfg trangBiCfg = ConfigManager.instance.trangBiCfgs[new_tb.Name];
        trangBiAvatar.Set(new_tb.Name, false, new_tb.Level, new_tb.EnhanceLevel, -1, -1, -1, 0,0,0, old_tb.CapHoangKim, old_tb.ChiSoThoiTrang);

        // Both objects use new_tb's name and level and old_tb's CapHoangKim, so in the first
        // branch the before and after values differ only through CapTinhLuyen.
        TrangBi oldTrangBi = new TrangBi(new_tb.Name, new_tb.Level, old_tb.CapHoangKim);
        oldTrangBi.CapTinhLuyen = old_tb.EnhanceLevel;

        TrangBi newTrangBi = new TrangBi(new_tb.Name, new_tb.Level, old_tb.CapHoangKim);
        newTrangBi.CapTinhLuyen = new_tb.EnhanceLevel;

        if(new_tb.Name.StartsWith("VK_") || new_tb.Name.StartsWith("AG_") || new_tb.Name.StartsWith("TS_"))
        {
            m_chiSo2Group.SetActive(false);

			string text = Localization.instance.Get("TinhLuyenSuccess");
            // The growth shown is the level gain times TinhLuyenTangTruong times ten, cut to an
            // int. Example: going from 3 to 5 with TinhLuyenTangTruong 0.25 gives 2 * 0.25 * 10 =
            // 5.
            int cap = new_tb.EnhanceLevel - old_tb.EnhanceLevel;
            int tang_truong = (int)(cap * trangBiCfg.TinhLuyenTangTruong * 10f);
            text = string.Format(text, trangBiCfg.TenHienThi, tang_truong);
            descLabel.text = text;

            // A Loai other than these three leaves chiSoIcon's sprite unchanged.
            switch (trangBiCfg.Loai)
            {
               
                case LoaiTrangBi.VuKhi:
                    {
                        chiSoIcon.spriteName = "icon_Cong_plus";
                    }
                    break;
                case LoaiTrangBi.AoGiap:
                    {
                        chiSoIcon.spriteName = "icon_Thu_plus";
                    }
                    break;
                case LoaiTrangBi.TrangSuc:
                    {
                        chiSoIcon.spriteName = "icon_Mau_plus";
                    }
                    break;
            }
            oldChiSoLabel.text = ((int)oldTrangBi.ChiSoTrangBi()).ToString();
            newChiSoLabel.text = ((int)newTrangBi.ChiSoTrangBi()).ToString();
        }
        else
        {
            m_chiSo2Group.SetActive(true);

            string text = Localization.instance.Get("TinhLuyenThanKhiSuccess");
            text = string.Format(text, trangBiCfg.TenHienThi);
            descLabel.text = text;
            
            // Only this branch gives each object its own ChiSoThoiTrang values, which feed both
            // stat lines.
            oldTrangBi.SetChiSoThoiTrang(old_tb.ChiSoThoiTrang);
            newTrangBi.SetChiSoThoiTrang(new_tb.ChiSoThoiTrang);

            // Both icons come from the new item's stat types.
            chiSoIcon.spriteName = DongThoiTrangItem.GetNameIconLoaiChiSo(newTrangBi.ChiSoThoiTrang1);
            m_chiSo2Icon.spriteName = DongThoiTrangItem.GetNameIconLoaiChiSo(newTrangBi.ChiSoThoiTrang2);

            oldChiSoLabel.text = ((int)oldTrangBi.GetChiSoThoiTrangDong1()).ToString();
            newChiSoLabel.text = ((int)newTrangBi.GetChiSoThoiTrangDong1()).ToString();

            m_oldChiSo2Label.text = ((int)oldTrangBi.GetChiSoThoiTrangDong2()).ToString();
            m_newChiSo2Label.text = ((int)newTrangBi.GetChiSoThoiTrangDong2()).ToString();
        }

        trangbiName.text = trangBiCfg.TenHienThi;
        // Example: EnhanceLevel 7 gives the sprite icon_enhance7.
        string tinhLuyenIconName = string.Format("icon_enhance{0}", new_tb.EnhanceLevel);
        tinhLuyenIcon.spriteName = tinhLuyenIconName;         
    }
}
