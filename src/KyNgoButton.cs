/*
 * Drives one event menu button. Its EKyNgoBtnType picks its name and background sprites from two
 * arrays indexed by the type's value. Both a checkbox state change and a click are forwarded to
 * OnActivateEvent with the button's index. Awake must find the child sprites before SetType can
 * update them; setting Type earlier only stores the type.
 */
using UnityEngine;

public class KyNgoButton : MonoBehaviour
{
    /// <summary>
    /// Each value is an index into namesprites and backgroundSprites, so a new type needs an entry
    /// at the same position in both arrays. Each array now holds 31 entries, one per value.
    /// </summary>
    public enum EKyNgoBtnType
    {
        EKN_DAP_DAU = 0,
        EKN_AN_GA,
        EKN_OAN_TU_TY,
        EKN_TAN_THU,
        EKN_THAN_TAI,
        EKN_BE_QUAN,
        EKN_HIEP_KHACH,
        EKN_UONG_TRA,
        EKN_HUA_NGUYEN,
        EKN_CAO_NHAN_ALL,
        EKN_CAO_NHAN_SINGLE,
        EKN_DAI_LY_HOANG_CUNG,
        EKN_LONG_MACH,
        EKN_BAT_QUAI,
        EKN_THU_LOI,
        EKN_NHAT_TAM_NHI_DUNG,
        EKN_DOC_CO,
        EKN_ME_CUNG,
        EKN_TOM_CUA_CA,
        EKN_CUOI_VNY,
        EKN_THUONG_HOI,
        EKN_TY_VO,
        EKN_GIUONG_HAN_NGOC,
        EKN_WORLDCUP,
        EKN_THUY_CHIEN,
        EKN_TICH_LUY,
        EKN_CHUA_DAO,
        EKN_TRUNG_THU,
        EKN_THUONG_NHAN,
        EKN_THUONG_TET,
        EKN_TICH_TIEU
    };

    /// <summary>
    /// Name sprite per type, in enum order; EKN_CAO_NHAN_ALL and EKN_CAO_NHAN_SINGLE use the same
    /// name.
    /// </summary>
    readonly string[] namesprites = {
                                        "luyen_cong (141)",
                                        "luyen_cong (127)",
                                        "luyen_cong (125)",
                                        "luyen_cong (139)",
                                        "luyen_cong (134)",
                                        "luyen_cong (140)",
                                        "luyen_cong (142)",
                                        "luyen_cong (130)",
                                        "luyen_cong (120)", "luyen_cong (109)", "luyen_cong (109)", 
                                        "luyen_cong-(143)", 
                                        "luyen_cong (131)", 
                                        "luyen_cong-(144)", 
                                        "luyen_cong-(145)", 
                                        "luyen_cong-(146)", 
                                        "luyen_cong-(147)", 
                                        "luyen_cong-(148)", 
                                        "luyen_cong-(149)", 
                                        "luyen_cong-(150)", 
                                        "dang le",
                                        "luyen_cong-(151)",
                                        "luyen_cong-(152)",
                                        "world_cup",
                                        "thuy_chien",
                                        "tich_luy",
                                        "chua_dao",
                                        "ava_dotphao",
                                        "ava_thuongnhan",
                                        "dao_tet_name",
                                        "ava_thuongtieu"
                                    };
    /// <summary>
    /// Background sprite per type, in the same order; the two CAO_NHAN types again use the same
    /// name.
    /// </summary>
    readonly string[] backgroundSprites = {
                                        "dapdaubt", 
                                        "angabt", 
                                        "oantutybt", 
                                        "lencapbt",
                                        "thantaibt", 
                                        "bequanbt", 
                                        "hiepkhachbt", 
                                        "uongtrabt", 
                                        "huanguyenbt", 
                                        "btnBeQuan", "btnBeQuan",
                                        "dai_ly_hoang_cung16",
                                        "longmachbt",
                                        "batquaibt",
                                        "naptienbt",
                                        "nhattambt",
                                        "DocCoCauBai_icon",
                                        "mecungbt",
                                        "icon",
                                        "yen_tu_o_ava",
                                        "thuong_quan",
                                        "loi_dai_icon",
                                        "giuong_han_ngoc_icon",
                                        "worldcup_btn",
                                        "thuychien_btn",
                                        "icon_tichluy",
                                        "icon_chuadao",
                                        "ava_trungthu",
                                        "bg_thuongnhan",
                                        "hoadao_ava",
                                        "bg_thuongtieu"
                                        };

    UICheckbox _cb;
    EKyNgoBtnType _type;

    UISprite Background;
    UISprite NameSprite;

    /// <summary>
    /// Index reported to OnActivateEvent; it stays -1 until the owner assigns it.
    /// </summary>
    public int ButtonIdx = -1;                                           

    /// <summary>
    /// The listener receives the index, whether a click caused the call, and whether it came from
    /// the UI. A checkbox change reports false for both flags, and a click reports true for both.
    /// </summary>
    public System.Action<int, bool /*byClick*/, bool
        /*fromUI*/> OnActivateEvent;

    /// <summary>
    /// Finds the sprites under the child names NameSprite and Background, and hooks state changes
    /// only when a UICheckbox sits on the same object.
    /// </summary>
    void Awake()
    {
        NameSprite = transform.FindChild("NameSprite").GetComponent<UISprite>();
        Background = transform.FindChild("Background").GetComponent<UISprite>();
        _cb = GetComponent<UICheckbox>();
        if (_cb != null)
        {
            _cb.onStateChange = OnStateChange;
        }
    }

    void Start()
    {
    }

    /// <summary>
    /// Walks up from the parent, not from go itself, and returns the nearest UIPanel, or null once
    /// the root has been passed.
    /// </summary>
    UIPanel FindPanelInParent(GameObject go)
    {
        Transform tr = go.transform.parent;

        if (tr == null) return null;

        UIPanel panel = tr.GetComponent<UIPanel>();

        if (panel == null) return FindPanelInParent(tr.gameObject);
        else return panel;
    }

    void OnStateChange(bool isActive)
    {
        if (OnActivateEvent != null)
        {
            OnActivateEvent(ButtonIdx, 
            false /*byClick*/, 
            false
            /*fromUI*/);
        }
    }

    /// <summary>
    /// NGUI sends OnClick to the clicked object. On a checkbox button the click may also change its
    /// state, so a listener can get both calls and tell them apart by the flags.
    /// </summary>
    void OnClick()
    {
        if (OnActivateEvent != null)
        {
            OnActivateEvent(ButtonIdx, 
            true /*byClick*/, 
            true
            /*fromUI*/);
        }
    }

    /// <summary>
    /// Stores the type, then copies each sprite name only if the sprite exists, the index is inside
    /// that array and the name differs. A type outside the arrays leaves the current sprites as
    /// they are.
    /// </summary>
    void SetType(EKyNgoBtnType type)
    {
        _type = type;
        int sidx = (int)type;
        if (NameSprite != null && sidx < namesprites.Length && NameSprite.spriteName != namesprites[sidx])
        {
            NameSprite.spriteName = namesprites[sidx];
        }

        if (Background != null && sidx < backgroundSprites.Length && Background.spriteName != backgroundSprites[sidx])
        {
            Background.spriteName = backgroundSprites[sidx];
        }
    }

    /// <summary>
    /// Setting goes through SetType so the sprites follow the type.
    /// </summary>
    public EKyNgoBtnType Type
    {
        get { return _type; }
        set { SetType(value); }
    }
}
