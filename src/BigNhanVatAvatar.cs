/*
 * Set stores the hero, draws the header, then finds each equipped piece, skill, orb, pearl and
 * hidden weapon by its ID in the matching list of the same user data. An ID of 0 or below, or one
 * not found, shows as an empty slot. Bonds come from the hero's config rather than the user data.
 * SetByName draws only the header and the default skill.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The large hero card of a formation slot: portrait, name, level, the four equipment pieces, the
/// four skills, the eight orbs, the pearl, the hidden weapon and the hero's bonds (duyên phận).
/// SetByDoiHinh fills it from the hero at that formation index of the given user data (the
/// player's own, or another player's in read-only mode); SetByName from a code and values alone.
/// The clicks on its parts are handled by the DanTranItem around it.
/// </summary>
public class BigNhanVatAvatar : MonoBehaviour
{
    public UITexture avatarTo;
    public UILabel nhanVatLabel;
    public UILabel levelLabel;

    public OtherAvatar vuKhi, aoGiap, trangSuc, thoiTrang;
    public OtherAvatar skill1, skill2, skill3, skill4;
    public ChanKhiItem[] chanKhiObj = new ChanKhiItem[8];
    public LongChauItem m_longChauItem;
    public AmKhiItem mAmKhiItem;
    public GameObject duyenPhanRoot;

    /// <summary>
    /// Null for an empty formation slot; SetByName leaves it unchanged.
    /// </summary>
    public HTTPGetUserInfoResponse.nhanvat NhanVatData;

    public void SetByDoiHinh(HTTPGetUserInfoResponse data, int doiHinhIdx, HTTPLienMinh lienMinhInfo)
    {
        // Both formation setters resolve the hero at that index the same way and hand it to Set.
        Set(data, HTTP.HTTPUserInfo.GetNhanVatByDoiHinhIdxFromUserInfo(data, doiHinhIdx));
    }

    public void SetByDoiHinhReadOnlyMode(HTTPGetUserInfoResponse data, int doiHinhIdx, HTTPLienMinh lienMinhInfo)
    {
        Set(data, HTTP.HTTPUserInfo.GetNhanVatByDoiHinhIdxFromUserInfo(data, doiHinhIdx));
    }

    public void SetByName(string code, int level, int voCongLevel, int kyNgoCocLevel, int mau, int cong, int thu, int noiLuc,
        int exp, int expMax, int danDuocTiemLuc, int capHoangKimVoCong, int capHoangKimNhanVat)
    {
        SetHeader(code, level);
        NhanVatCfg cfg;
        if (ConfigManager.instance.nhanVatCfgs.TryGetValue(code, out cfg))
        {
            // The default skill goes at position 0 with no owned-skill ID (-1); an unknown code
            // leaves the skill slot untouched.
            skill1.Set(cfg.VoCongMacDinh, false, voCongLevel, 0, -1, 0, -1, 0, 0, 0, capHoangKimVoCong);
        }
    }

    void SetHeader(string code, int level)
    {
        avatarTo.mainTexture = Resources.Load("Textures/NhanVatAvatarTo/" + code + "_ava_to") as Texture;
        NhanVatCfg cfg;
        nhanVatLabel.text = ConfigManager.instance.nhanVatCfgs.TryGetValue(code, out cfg) ? cfg.TenHienThi : string.Empty;
        // A level of 0 or below shows blank, as for the "empty" header.
        levelLabel.text = level > 0 ? level.ToString() : string.Empty;
    }

    void Set(HTTPGetUserInfoResponse data, HTTPGetUserInfoResponse.nhanvat nv)
    {
        NhanVatData = nv;
        // An empty slot redraws only the header; equipment, skills, orbs, pearl, weapon and bonds
        // keep what the previous Set drew.
        if (nv == null)
        {
            SetHeader("empty", 0);
            return;
        }
        SetHeader(nv.Name, nv.Level);

        SetTrangBi(vuKhi, data, nv, nv.VuKhiID);
        SetTrangBi(aoGiap, data, nv, nv.AoGiapID);
        SetTrangBi(trangSuc, data, nv, nv.TrangSucID);
        SetTrangBi(thoiTrang, data, nv, nv.ThoiTrangID);

        NhanVatCfg cfg;
        if (ConfigManager.instance.nhanVatCfgs.TryGetValue(nv.Name, out cfg))
        {
            // cfg stays null for a code with no config, which also skips the bonds below;
            // positions 1 to 3 are the owned skills.
            skill1.Set(cfg.VoCongMacDinh, false, nv.VoCong1Level, 0, nv.Id, 0, -1, 0, 0, 0, nv.CapHoangKimVoCong);
        }
        SetVoCong(skill2, data, nv, nv.VoCong2ID, 1);
        SetVoCong(skill3, data, nv, nv.VoCong3ID, 2);
        SetVoCong(skill4, data, nv, nv.VoCong4ID, 3);

        int[] orbIds = { nv.Orb1ID, nv.Orb2ID, nv.Orb3ID, nv.Orb4ID, nv.Orb5ID, nv.Orb6ID, nv.Orb7ID, nv.Orb8ID };
        for (int i = 0; i < chanKhiObj.Length && i < orbIds.Length; ++i)
        {
            int id = orbIds[i];
            // A missing orb gives null, which is drawn as empty; false turns off the orb's info
            // popup on click.
            chanKhiObj[i].Set(id > 0 ? data.Orb.Find(e => e.ID == id) : null, false);
        }

        HTTPGetUserInfoResponse.longchau lc = data.LongChau.Find(e => e.ID == nv.LongChauID);
        // An ID of 0 or below counts as no pearl even if the list holds an entry with that ID; a
        // pearl that is not found also clears the slot.
        if (nv.LongChauID > 0 && lc != null)
            m_longChauItem.Set(lc, true);
        else
            m_longChauItem.Clear();

        HTTPGetUserInfoResponse.amkhi ak = data.AmKhi.Find(e => e.ID == nv.AmKhiID);
        if (nv.AmKhiID > 0 && ak != null)
            mAmKhiItem.Set(ak);
        else
            mAmKhiItem.Clear();

        foreach (Transform child in duyenPhanRoot.transform)
        {
            // Destroy runs at the end of the frame, so the old bond labels linger beside the new
            // ones until then.
            Destroy(child.gameObject);
        }
        if (cfg != null)
        {
            foreach (NhanVatCfg.NhanVatDuyenPhanCfg dp in cfg.DuyenPhan)
            {
                GameObject obj = new GameObject(dp.TenHienThi);
                obj.transform.parent = duyenPhanRoot.transform;
                obj.AddComponent<UILabel>().text = dp.TenHienThi;
            }
        }
    }

    void SetTrangBi(OtherAvatar slot, HTTPGetUserInfoResponse data, HTTPGetUserInfoResponse.nhanvat nv, int id)
    {
        HTTPGetUserInfoResponse.trangbi tb = id > 0 ? data.TrangBi.Find(e => e.ID == id) : null;
        if (tb == null)
        {
            // Equipment passes -1 as the position where skills pass 0 to 3; an empty slot still
            // carries the hero's ID.
            slot.Set("empty", false, 0, 0, nv.Id, -1, -1, 0);
            return;
        }
        slot.Set(tb.Name, false, tb.Level, tb.EnhanceLevel, nv.Id, -1, tb.ID, 0, tb.DungLuyen1Level, tb.DungLuyen2Level, tb.CapHoangKim, tb.ChiSoThoiTrang);
    }

    void SetVoCong(OtherAvatar slot, HTTPGetUserInfoResponse data, HTTPGetUserInfoResponse.nhanvat nv, int id, int slotIdx)
    {
        HTTPGetUserInfoResponse.vocong vc = id > 0 ? data.VoCong.Find(e => e.ID == id) : null;
        if (vc == null)
        {
            slot.Set("empty", false, 0, 0, nv.Id, slotIdx, -1, 0);
            return;
        }
        slot.Set(vc.Name, false, vc.Level, 0, nv.Id, slotIdx, vc.ID, 0, 0, 0, vc.CapHoangKim);
    }
}
