/*
 * Runs the screen that raises one character's gold tier (CapHoangKimNhanVat) by one step.
 * SetNhanVatID picks the character, and activation calls SyncWithNetworkData. That method reads
 * the character from HTTP.Instance.UserInfo, takes the tier config indexed by the current tier,
 * and fills the ListNL slots. For each required entry it records one chosen item ID in
 * mListVPNeedID, in the same order as the config's ListVatPhamNeed. Long chau and am khi slots are
 * filled by opening their own forms in select mode, whose callbacks write the picked ID at
 * mSelectedIndex. OnHoangKimBtnClick sends the request only when every recorded ID is positive.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class HoangKimNhanVatForm : BaseForm
{
    /// <summary>
    /// Side-by-side avatars: the character at its current tier and a preview at the next tier.
    /// </summary>
    public NhanVatAvatar NVAvatarCu;
    public NhanVatAvatar NVAvatarMoi;
    /// <summary>
    /// One slot per required item, matched by index to mHKCfg.ListVatPhamNeed; entries past the end
    /// of this list get no slot and no recorded ID.
    /// </summary>
    public List<AvatarStar> ListNL;
    public UITexture VNYTex;
    /// <summary>
    /// NormalGroup is shown while a next tier exists in the config; MaxGroup is shown once the
    /// character has reached the last one.
    /// </summary>
    public GameObject NormalGroup;
    public GameObject MaxGroup;

    /// <summary>
    /// Refetched from UserInfo on every sync and cleared on deactivation, so it reflects the latest
    /// server data only while the form is active.
    /// </summary>
    private HTTPGetUserInfoResponse.nhanvat mNhanVatData;
    private int mNhanVatID;
    /// <summary>
    /// Requirements for the step from the current tier; it is looked up at index CapHoangKimNhanVat
    /// and is null until a sync finds a next tier.
    /// </summary>
    private OtherCfg.HoangKimNhanVatConfig mHKCfg;

    /// <summary>
    /// Parallel to ListVatPhamNeed: position i holds the item ID chosen for requirement i; zero or
    /// negative means nothing usable was found.
    /// </summary>
    private List<int> mListVPNeedID = new List<int>();

    /// <summary>
    /// Mirrors of the last long chau / am khi ID picked or auto-filled; they are reset to 0 when a
    /// data reset is requested.
    /// </summary>
    public int LongChauSelectedID;
    public int AmKhiSelectedID;

    /// <summary>
    /// Index in mListVPNeedID that the next OnSelectedLongChau/OnSelectedAmKhi call overwrites; -1
    /// until an item-click handler sets it.
    /// </summary>
    private int mSelectedIndex = -1;

    /// <summary>
    /// One-shot flag: when true, the next SyncWithNetworkData discards all selections and then
    /// clears the flag.
    /// </summary>
    public bool ResetData = false;

    /// <summary>
    /// Callback from the am khi picker; it relies on OnAmKhiItemClick having set mSelectedIndex and
    /// on a prior sync having sized mListVPNeedID.
    /// </summary>
    public void OnSelectedAmKhi( int akID )
    {
        AmKhiSelectedID = akID;
        // The slot is changed only if the ID is one the player owns; an unknown ID updates
        // AmKhiSelectedID alone.
        HTTPGetUserInfoResponse.amkhi ak = 
            HTTP.Instance.UserInfo.Data.AmKhi.Find( e => { return e.ID == akID; } );
        if (ak != null)
        {
            mListVPNeedID[mSelectedIndex] = AmKhiSelectedID;
        }
    }

    /// <summary>
    /// Finds the first am khi requirement, remembers its index for the callback, and opens
    /// AmKhiForm limited to that requirement's rank.
    /// </summary>
    public void OnAmKhiItemClick()
    {
        if (mHKCfg != null)
        {
            HTTPDanhSachPhanThuongResponse.PhanThuong ak = null;
            for (int i = 0; i < mHKCfg.ListVatPhamNeed.Count; i++)
            {
                if (mHKCfg.ListVatPhamNeed[i].Loai == HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.AM_KHI)
                {
                    ak = mHKCfg.ListVatPhamNeed[i];
                    mSelectedIndex = i;
                    break;
                }
            }

            if (ak != null)
            {
                // The `as` cast yields null for a wrong form type, and Unity's bool test also
                // fails for a destroyed form, so nothing opens in either case.
                AmKhiForm akForm = GameManager.Instance.FormDictionary[FormName.AmKhiForm] as AmKhiForm;
                if (akForm)
                {
                    // These are set before ActiveForm is switched so the picker is already in
                    // select mode, filtered by the required rank, when it becomes active.
                    akForm.SelectStyle = AmKhiForm.ESelectStyle.ES_THEO_HANG;
                    akForm.IsSelect = true;
                    akForm.HangSelect = ak.Level;
                    GameManager.Instance.ActiveForm = FormName.AmKhiForm;
                }
            }
        }
    }

    /// <summary>
    /// Same as OnSelectedAmKhi, for long chau: it writes into mListVPNeedID at the index chosen by
    /// OnLongChauItemClick.
    /// </summary>
    public void OnSelectedLongChau(int lcID)
    {
        LongChauSelectedID = lcID;
        HTTPGetUserInfoResponse.longchau lc =
            HTTP.Instance.UserInfo.Data.LongChau.Find( e => { return e.ID == lcID; } );
        if (lc != null)
        {
            mListVPNeedID[mSelectedIndex] = LongChauSelectedID;
        }
    }

    /// <summary>
    /// Only the first LONG_CHAU entry in ListVatPhamNeed can be chosen this way, because the loop
    /// stops at the first match.
    /// </summary>
    public void OnLongChauItemClick()
    {
        if (mHKCfg != null)
        {
            HTTPDanhSachPhanThuongResponse.PhanThuong lc = null;
            for (int i = 0; i < mHKCfg.ListVatPhamNeed.Count; i++)
            {
                if (mHKCfg.ListVatPhamNeed[i].Loai == HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.LONG_CHAU)
                {
                    lc = mHKCfg.ListVatPhamNeed[i];
                    mSelectedIndex = i;
                    break;
                }
            }

            if (lc != null)
            {
                LongChauForm lcForm = GameManager.Instance.FormDictionary[FormName.LongChauForm] as LongChauForm;
                if (lcForm)
                {
                    lcForm.SelectStyle = LongChauForm.ESelectStyle.ES_THEO_HANG;
                    lcForm.IsSelect = true;
                    lcForm.HangSelect = lc.Level;
                    GameManager.Instance.ActiveForm = FormName.LongChauForm;
                }
            }
        }
    }

    /// <summary>
    /// The popup gets a separate nhanvat built from mNhanVatData with the tier raised by one, so it
    /// shows the stats after promotion.
    /// </summary>
    public void OnNhanVatMoiClick()
    {
        HTTPGetUserInfoResponse.nhanvat nv = new HTTPGetUserInfoResponse.nhanvat(mNhanVatData);
        nv.CapHoangKimNhanVat++;
        NhanVatPopup.CreateByNhanVat(nv);
    }

    public void OnNhanVatCuClick()
    {
        NhanVatPopup.CreateByNhanVat(mNhanVatData);
    }

    /// <summary>
    /// Validates the gathered IDs and sends the promotion request; the server reply is handled by
    /// HTTP.Instance.WaitForHoangKimNhanVat.
    /// </summary>
    public void OnHoangKimBtnClick()
    {
        // A count mismatch happens when ListNL has fewer slots than requirements or before any
        // sync has run, because no IDs are recorded then.
        if (mHKCfg == null || mListVPNeedID.Count != mHKCfg.ListVatPhamNeed.Count)
        {
            MessagePopup.Create("Chưởng môn chưa có đủ vật phẩm để Hoàng kim đệ tử");
            return;
        }

        // Every requirement must have a positive ID; for example, IDs [12, 0, 7] fail at index 1
        // and show the same message.
        for(int i = 0;i < mListVPNeedID.Count;i++)
        {
            if (mListVPNeedID[i] <= 0)
            {
                MessagePopup.Create("Chưởng môn chưa có đủ vật phẩm để Hoàng kim đệ tử");
                return;
            }
        }

        HTTPHoangKimNhanVatRequest req = new HTTPHoangKimNhanVatRequest();
        req.NhanVatId = mNhanVatID;
        req.ListVPId = mListVPNeedID;

        HTTP.Instance.RequestHoangKimNhanVat(req, HTTP.Instance.WaitForHoangKimNhanVat);
    }

    public void OnBackClick()
    {
        GameManager.Instance.ActiveForm = FormName.DanTranForm;
    }

    /// <summary>
    /// Must be called before the form is activated, because SyncWithNetworkData looks the character
    /// up by this ID.
    /// </summary>
    public void SetNhanVatID(int nvID)
    {
        mNhanVatID = nvID;
    }

    /// <summary>
    /// Rebuilds the whole view from network data; resetDT or the ResetData flag first drops all
    /// previous selections so the slots are filled from scratch.
    /// </summary>
    public void SyncWithNetworkData(bool resetDT = false)
    {
        // Refreshes the shared account header component on this GameObject before the form's own
        // content.
        AccountInfoGUI ai = gameObject.GetComponent<AccountInfoGUI>();
        ai.SyncWithNetworkData();

        if (resetDT || ResetData)
        {
            mListVPNeedID = new List<int>();
            LongChauSelectedID = 0;
            AmKhiSelectedID = 0;
            mSelectedIndex = -1;
            mHKCfg = null;
            ResetData = false;
        }

        // If no character has mNhanVatID, nothing below runs and the widgets keep their previous
        // content.
        mNhanVatData = HTTP.Instance.UserInfo.Data.NhanVat.Find(e => { return e.Id == mNhanVatID; });
        if (mNhanVatData != null)
        {
            NVAvatarCu.Set(mNhanVatData.Name, false, -1, mNhanVatData.Level, mNhanVatData.CapHoangKimNhanVat);

            // With a config list of 5 tiers, a character at tier 2 uses config index 2 and
            // previews tier 3; at tier 5 the max view is shown instead.
            if (mNhanVatData.CapHoangKimNhanVat < ConfigManager.instance.otherCfg.ListHoangKimNVCfg.Count)
            {
                NormalGroup.SetActive(true);
                MaxGroup.SetActive(false);

                NVAvatarMoi.Set(mNhanVatData.Name, false, -1, mNhanVatData.Level, mNhanVatData.CapHoangKimNhanVat + 1);

                int index = 0;
                mHKCfg = ConfigManager.instance.otherCfg.ListHoangKimNVCfg[mNhanVatData.CapHoangKimNhanVat];

                for (int i = 0; i < mHKCfg.ListVatPhamNeed.Count; i++)
                {
                    // Requirements without a matching ListNL slot are skipped entirely and leave
                    // mListVPNeedID shorter than the config.
                    if (i < ListNL.Count)
                    {
                        string need = string.Empty;
                        // Hon nhan vat, vang and ngoc requirements show no count suffix; others
                        // show " x" plus Count, for example " x3".
                        if (mHKCfg.ListVatPhamNeed[i].Loai != HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.HON_NHAN_VAT &&
                            mHKCfg.ListVatPhamNeed[i].Loai != HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.VANG &&
                            mHKCfg.ListVatPhamNeed[i].Loai != HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.NGOC)
                        {
                            need = " x" + mHKCfg.ListVatPhamNeed[i].Count;
                        }
                        else
                        {
                            need = " ";
                        }

                        if (mHKCfg.ListVatPhamNeed[i].Loai == HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.LONG_CHAU ||
                            mHKCfg.ListVatPhamNeed[i].Loai == HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.AM_KHI)
                        {
                            // An earlier pick for a long chau or am khi slot is kept across syncs
                            // instead of being auto-filled again.
                            if (mListVPNeedID.Count > i && mListVPNeedID[i] > 0)
                            {
                                HTTPDanhSachPhanThuongResponse.PhanThuong phanThuong = null;
                                if (mHKCfg.ListVatPhamNeed[i].Loai == HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.LONG_CHAU)
                                {
                                    HTTPGetUserInfoResponse.longchau longChau =
                                        HTTP.Instance.UserInfo.Data.LongChau.Find(e => { return e.ID == mListVPNeedID[i]; });
                                    if (longChau != null)
                                    {
                                        phanThuong = new HTTPDanhSachPhanThuongResponse.PhanThuong();
                                        phanThuong.Name = longChau.Name;
                                        phanThuong.Level = longChau.Hang;
                                        phanThuong.Loai = HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.LONG_CHAU;
                                    }
                                }
                                else
                                {
                                    HTTPGetUserInfoResponse.amkhi amKhi =
                                        HTTP.Instance.UserInfo.Data.AmKhi.Find( e => { return e.ID == mListVPNeedID[i]; });
                                    if (amKhi != null)
                                    {
                                        phanThuong = new HTTPDanhSachPhanThuongResponse.PhanThuong();
                                        phanThuong.Name = amKhi.Name;
                                        phanThuong.Level = amKhi.Hang;
                                        phanThuong.Loai = HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.AM_KHI;
                                    }
                                }

                                // If the previously picked item is no longer owned, the lookup
                                // fails and SetNeed fills the slot again, overwriting the stale
                                // ID.
                                if (phanThuong != null)
                                {
                                    ListNL[i].Set(phanThuong, string.Empty);
                                }
                                else
                                {
                                    int vpID = ListNL[i].SetNeed(mHKCfg.ListVatPhamNeed[i], need);
                                    if (i < mListVPNeedID.Count)
                                    {
                                        mListVPNeedID[i] = vpID;
                                    }
                                    else
                                    {
                                        mListVPNeedID.Add(vpID);
                                    }

                                    if (vpID > 0)
                                    {
                                        if (mHKCfg.ListVatPhamNeed[i].Loai == HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.LONG_CHAU)
                                        {
                                            LongChauSelectedID = vpID;
                                        }
                                        else if (mHKCfg.ListVatPhamNeed[i].Loai == HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.AM_KHI)
                                        {
                                            AmKhiSelectedID = vpID;
                                        }
                                    }
                                }
                                index++;
                                continue;
                            }
                        }

                        // SetNeed shows the requirement in the slot and returns the ID recorded
                        // for it, which feeds the validation in OnHoangKimBtnClick.
                        int ID = ListNL[i].SetNeed(mHKCfg.ListVatPhamNeed[i], need);
                        // Positions stay aligned with the config: the first sync appends in order,
                        // and later syncs overwrite in place.
                        if (i < mListVPNeedID.Count)
                        {
                            mListVPNeedID[i] = ID;
                        }
                        else
                        {
                            mListVPNeedID.Add(ID);
                        }

                        // A positive auto-filled ID for a long chau or am khi requirement also
                        // becomes the current selection mirror.
                        if (ID > 0)
                        {
                            if (mHKCfg.ListVatPhamNeed[i].Loai == HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.LONG_CHAU)
                            {
                                LongChauSelectedID = ID;
                            }
                            else if (mHKCfg.ListVatPhamNeed[i].Loai == HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.AM_KHI)
                            {
                                AmKhiSelectedID = ID;
                            }
                        }
                        index++;
                    }
                }
            }
            else
            {
                NormalGroup.SetActive(false);
                MaxGroup.SetActive(true);

                // The max-tier view always shows this one fixed texture, whichever character is
                // open.
                string resName = "Textures/NhanVatAvatarTo/NV_VuongNguYen_ava_to";
                VNYTex.mainTexture = Resources.Load(resName) as Texture;
            }
        }
    }

    /// <summary>
    /// Every activation re-syncs, so a promotion reply or item changes made in the picker forms are
    /// reflected when returning here.
    /// </summary>
    public override void OnActive()
    {
        base.OnActive();
        SyncWithNetworkData();
    }

    /// <summary>
    /// Dropping the character data forces the next activation to look it up again by mNhanVatID.
    /// </summary>
    public override void OnDeactive()
    {
        base.OnDeactive();
        mNhanVatData = null;
    }

	// Use this for initialization
	void Start () 
    {
	    
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}
}
