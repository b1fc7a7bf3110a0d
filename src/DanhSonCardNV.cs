/*
 * Shows one task card in one of three states chosen by the opened code, and handles its click.
 * SetInfo stores the indexes, code and counts that OnNhiemVuClick later reads, so a click acts on
 * the last state shown. Code 1 shows the name, avatar and a row of marker sprites. Code 0 shows a
 * cover background, and any other value shows a third background; both of these hide the markers,
 * label and avatar.
 */
using UnityEngine;

public class DanhSonCardNV : MonoBehaviour {

    public UISprite bkgSprite;

    public UILabel nameLabel;
    public NhanVatAvatar avatar;
    public UISprite[] listRangNanh;

    private byte _openedCode;
    private int _luot;
    private int _luotMax;
    private EGGUIList rangNanhList;

    private int _danhSonIdx = -1;
    private int _danhSonNVIdx = -1;


    private string coverSpriteName = "danh_son (1)";
    private string quai1SpriteName = "danh_son (35)";
    private string quai2SpriteName = "danh_son (32)";
    private string quai3SpriteName = "danh_son (33)";
    private string ruongSpriteName = "danh_son (34)";

    void Awake()
    {
        // May be null, in which case SetInfo skips the reposition step.
        rangNanhList = GetComponentInChildren<EGGUIList>();
    }

    public void SetInfo(string codeName, string tenHienThi, int rangNum, int luot , byte opened, int danhSonIdx, int danhSonNVIdx)
    {
        _danhSonIdx = danhSonIdx;
        _danhSonNVIdx = danhSonNVIdx;
        _openedCode = opened;
        _luotMax = rangNum;
        _luot = luot;

        if (opened == 1) {
            // The background depends on rangNum: 1, 2 and 3 each pick their own sprite, and any
            // other value, including 0 or a negative, uses the third one.
            if (rangNum == 1) {
                bkgSprite.spriteName = quai1SpriteName;
            } else if (rangNum == 2) {
                bkgSprite.spriteName = quai2SpriteName;
            } else if (rangNum == 3) {
                bkgSprite.spriteName = quai3SpriteName;
            } else {
                bkgSprite.spriteName = quai3SpriteName;
            }

            nameLabel.gameObject.SetActive(true);
            nameLabel.text = tenHienThi;
            avatar.gameObject.SetActive(true);
            avatar.Set(codeName,true);

            // Marker i is shown only when i < rangNum, and it uses rang_nanh_vang when i < luot as
            // well. With rangNum 3 and luot 1, marker 0 gets rang_nanh_vang, markers 1 and 2 get
            // rang_nanh, and the rest are hidden.
            for (int i = 0; i < listRangNanh.Length; i++) {
                if (i < rangNum) {
                    listRangNanh[i].gameObject.SetActive(true);
                    if (i < luot) {
                        listRangNanh[i].spriteName = "rang_nanh_vang";
                    } else {
                        listRangNanh[i].spriteName = "rang_nanh";

                    }
                } else {
                    listRangNanh[i].gameObject.SetActive(false);
                }
            }

        } else if (opened == 0) {
            foreach (UISprite sprite in listRangNanh)
            {
                sprite.gameObject.SetActive(false);
            }

            bkgSprite.spriteName = coverSpriteName;
            nameLabel.gameObject.SetActive(false);
            avatar.gameObject.SetActive(false);
        } else {
            foreach (UISprite sprite in listRangNanh)
            {
                sprite.gameObject.SetActive(false);
            }

            bkgSprite.spriteName = ruongSpriteName;
            nameLabel.gameObject.SetActive(false);
            avatar.gameObject.SetActive(false);
        }

        if(rangNanhList != null) {
            rangNanhList.Reposition();
        }
    }

    /// <summary>
    /// An opened card sends a request only while _luot is below _luotMax. Any code other than 0 or
    /// 1 sends the MoRuongNhoDanhSon request with no count check.
    /// </summary>
    void OnNhiemVuClick() {
        if (_openedCode == 1) {
            if (_luot < _luotMax) {
                HTTP.Instance.DanhNhiemVuDanhSon(new HTTP.OnRequest(HTTP.Instance.WaitForDanhNVDanhSon), _danhSonIdx, _danhSonNVIdx);
            }
            
        } else if (_openedCode == 0) {
           // not opened nothing happens
        } else {
            HTTP.Instance.MoRuongNhoDanhSon(new HTTP.OnRequest(HTTP.Instance.WaitForMoRuongNhoDanhSon), _danhSonIdx, _danhSonNVIdx);
        }
    }
}
