/*
 * Drives one event button. Awake finds its child sprites by name and hooks the checkbox, so a
 * state change is reported through OnActivateEvent together with ButtonIdx. Setting Type picks the
 * name and background sprites for that event from two arrays indexed by the enum's number. The
 * class also runs in edit mode, so this wiring happens in the editor as well.
 */
using UnityEngine;
using System;

[ExecuteInEditMode]
public class EventButton : MonoBehaviour
{
    private UICheckbox _cb;

    /// <summary>
    /// The order of these values is the index into namesprites and backgroundSprites, so a new
    /// value needs an entry at the same place in both arrays.
    /// </summary>
    public enum EventBtnType
    {
        TanChuong,
        HuyetChien,
        DongNhan,
        DanhSonTamBao,
        MiniBoss,
        VanTieu,
        FlappyBird,
        NienThu,
        NhiemVuHangNgay,
        TongKim,
        BatMon,
        NguNhac,
    }

    /// <summary>
    /// Do not call this directly
    /// </summary>
    private EventBtnType _type;

    /// <summary>
    /// Sprites of active area
    /// </summary>
    UISprite OutlineSprite;

    /// <summary>
    /// Sprites of background
    /// </summary>
    UISprite Background;

    /// <summary>
    /// Active area outline
    /// </summary>
    UISprite ActiveSprite;

    /// <summary>
    /// Name sprite
    /// </summary>
    UISprite NameSprite;

    public Action<int, bool> OnActivateEvent;
    public int ButtonIdx = -1;

    /// <summary>
    /// Parallel to EventBtnType: entry i is the name sprite for the value numbered i.
    /// </summary>
    readonly string[] namesprites =
    {
        "lc_tan_chuong_name",
        "luyen_cong (123)",
        "luyen_cong (124)",
        "luyen_cong (122)",
        "lc_miniboss_name",
        "lc_van_tieu_name",
        "lc_luyen_dieu_name",
        "luyen_cong_tu_linh",
        "ava_nhiemvu",
        "ava_tongkim",
        "ava_batmon",
        "ava_ngunhac"
    };

    readonly string[] backgroundSprites = 
    {
        "lc_tranh_doat_bkg",
        "lc_huyen_chien_bkg",
        "lc_dong_nhan_bkg",
        "lc_long_mach_tam_bao_bkg",
        "lc_miniboss_bkg",
        "lc_van_tieu_bkg",
        "lc_luyen_dieu_bkg",
        "lc_tu_linh_bkb",
        "bg_nhiemvu",
        "bg_tongkim",
        "bg_batmon",
        "bg_ngunhac"
    };

    void Awake()
    {
        ActiveSprite = transform.FindChild("ActiveOutline").GetComponent<UISprite>();
        NameSprite = transform.FindChild("NameSprite").GetComponent<UISprite>();
        Background = transform.FindChild("Background").GetComponent<UISprite>();
        OutlineSprite = transform.FindChild("Outline").GetComponent<UISprite>();

        // The checkbox is optional; without one the button never raises OnActivateEvent.
        _cb = GetComponent<UICheckbox>();
        if (_cb != null)
        {
            _cb.onStateChange = OnStateChange;
        }
    }

    /// <summary>
    /// Climbs the parents one at a time and returns the first UIPanel on an ancestor, not on go
    /// itself, or null once the root is passed.
    /// </summary>
    UIPanel FindPanelInParent(GameObject go)
    {
        Transform parent = go.transform.parent;
        if (parent == null)
        {
            return null;
        }

        UIPanel uiPanel = parent.GetComponent<UIPanel>();
        if (uiPanel == null)
        {
            return FindPanelInParent(parent.gameObject);
        }

        return uiPanel;
    }

    /// <summary>
    /// Passes ButtonIdx along so one handler can serve many buttons.
    /// </summary>
    void OnStateChange(bool isActivate)
    {
        if (OnActivateEvent != null)
        {
            OnActivateEvent(ButtonIdx, isActivate);
        }
    }

    private void SetType(EventBtnType type)
    {
        _type = type;
        int typeidx = (int)type;

        if (NameSprite != null)
        {
            // A type past the end of an array leaves that sprite as it is.
            if (typeidx < namesprites.Length)
            {
                // Assigns only when the name differs.
                if (NameSprite.spriteName != namesprites[typeidx])
                {
                    NameSprite.spriteName = namesprites[typeidx];
                }
            }
        }

        if (Background != null)
        {
            if (typeidx < backgroundSprites.Length)
            {
                if (Background.spriteName != backgroundSprites[typeidx])
                {
                    Background.spriteName = backgroundSprites[typeidx];
                }
            }
        }
    }

    public EventBtnType Type
    {
        get { return _type; }
        // The setter goes through SetType so the sprites follow the type; writing _type directly
        // would leave them unchanged.
        set { SetType(value); }
    }
}
