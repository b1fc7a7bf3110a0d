/*
 * Each cabin's hero id and blood live in parallel arrays indexed by cabin and are mirrored on the
 * avatars and labels. Board rules are left to the enclosing ThuyChienPage, which the item finds by
 * walking up the hierarchy. Set must run first, because it fixes the index that decides the cabin
 * count and clears every cabin. While in line-up mode, drag, release and rotate only report to the
 * page through CheckDatTau, DatTau and RotateTau. Blood never drops below zero, and damage is
 * subtracted through UpdateMauNhanVatTheoKhoang.
 */
using UnityEngine;

/// <summary>
/// One ship of the naval battle (Thủy chiến). Ships 0 and 1 have three cabins, ship 2 has two;
/// each cabin carries one hero with his blood. TilePos is the ship's first tile on the 5x5 board
/// (-1, -1 when not placed) and the direction says where the other cabins lie.
/// On the line-up board (set with xepDoiHinh) the player drags the ship, turns it and picks its
/// heroes; in battle a click on a cabin of the player's own ship applies the chosen healing item.
/// </summary>
public class TauChienItem : MonoBehaviour
{
    public UISprite m_tauSprite;
    /// <summary>
    /// The arrays are sized for three cabins; on a two-cabin ship Set hides the third avatar.
    /// </summary>
    public NhanVatAvatar[] m_nhanVatAvatar = new NhanVatAvatar[3];
    public UILabel[] m_mauLabel = new UILabel[3];
    public GameObject[] m_oBiBan = new GameObject[3];

    public Vector2 TilePos = new Vector2(-1, -1);

    private int m_index;
    private bool m_xepDoiHinh;
    private bool m_isShowTau;
    private EDirectionTC m_direction = EDirectionTC.ED_RIGHT;
    /// <summary>
    /// Hero id per cabin; 0 or less means the cabin is empty.
    /// </summary>
    private int[] m_nhanVatID = new int[3];
    private int[] m_mau = new int[3];

    ThuyChienPage Page
    {
        get
        {
            // Searches from the parent upward, so the ship can sit at any depth under the page.
            // Returns null when no ancestor has a ThuyChienPage.
            for (Transform t = transform.parent; t != null; t = t.parent)
            {
                ThuyChienPage page = t.GetComponent<ThuyChienPage>();
                if (page != null)
                    return page;
            }
            return null;
        }
    }

    public void Set(int index, Vector2 tilePos, bool xepDoiHinh = false)
    {
        m_index = index;
        TilePos = tilePos;
        m_xepDoiHinh = xepDoiHinh;
        // Every cabin is cleared, including the unused third one on a two-cabin ship.
        for (int i = 0; i < 3; ++i)
        {
            m_nhanVatID[i] = 0;
            m_mau[i] = 0;
            m_oBiBan[i].SetActive(false);
            m_nhanVatAvatar[i].Set("empty", true);
            m_mauLabel[i].text = string.Empty;
            // m_index is assigned above, so GetSoKhoang already reflects this ship.
            m_nhanVatAvatar[i].gameObject.SetActive(i < GetSoKhoang());
        }
        SetDirection(EDirectionTC.ED_RIGHT);
        ShowTau(xepDoiHinh);
    }

    public int GetSoKhoang()
    {
        // Ships 0 and 1 get 3 cabins; every other index gets 2.
        return m_index < 2 ? 3 : 2;
    }

    public EDirectionTC GetDirection()
    {
        return m_direction;
    }

    public void SetDirection(EDirectionTC direction)
    {
        m_direction = direction;
        float angle = 0f;
        // Rotation about z: right 0, down -90, left 180, up 90 degrees.
        if (direction == EDirectionTC.ED_DOWN)
            angle = -90f;
        else if (direction == EDirectionTC.ED_LEFT)
            angle = 180f;
        else if (direction == EDirectionTC.ED_UP)
            angle = 90f;
        m_tauSprite.transform.localRotation = Quaternion.Euler(0f, 0f, angle);
    }

    public void SetNhanVatThamChien(int nhanVatID, int khoang = -1, int mau = -1)
    {
        // With no cabin given, the hero goes into the first empty cabin. Example: ids [5,0,0] puts
        // it in cabin 1. If every cabin is filled the call changes nothing.
        if (khoang < 0)
        {
            for (int i = 0; i < GetSoKhoang(); ++i)
            {
                if (m_nhanVatID[i] <= 0)
                {
                    khoang = i;
                    break;
                }
            }
            if (khoang < 0)
                return;
        }

        m_nhanVatID[khoang] = nhanVatID;
        // The name comes from the player's hero list. An id that is not found still gets stored,
        // but shows the "empty" avatar.
        HTTPGetUserInfoResponse.nhanvat nv = HTTP.Instance.UserInfo.Data.NhanVat.Find(e => e.Id == nhanVatID);
        m_nhanVatAvatar[khoang].Set(nv != null ? nv.Name : "empty", true);
        // A negative mau leaves that cabin's blood untouched.
        if (mau >= 0)
            UpdateMauNhanVat(khoang, mau);
    }

    public void CheckAndClearNhanVatThamChien(int nhanVatID)
    {
        // All three cabins are checked, and every cabin holding the id is cleared. Blood is left
        // as it was.
        for (int i = 0; i < 3; ++i)
        {
            if (m_nhanVatID[i] == nhanVatID)
            {
                m_nhanVatID[i] = 0;
                m_nhanVatAvatar[i].Set("empty", true);
            }
        }
    }

    public bool CheckFullNhanVatThamChien()
    {
        for (int i = 0; i < GetSoKhoang(); ++i)
        {
            if (m_nhanVatID[i] <= 0)
                return false;
        }
        return true;
    }

    public int[] GetNhanVatThamChien()
    {
        // Returns a copy, so callers cannot change the ship's array. It always has three entries,
        // even on a two-cabin ship.
        return (int[])m_nhanVatID.Clone();
    }

    public void UpdateMauNhanVat(int khoang, int mau)
    {
        // Clamped at 0.
        m_mau[khoang] = mau < 0 ? 0 : mau;
        m_mauLabel[khoang].text = m_mau[khoang].ToString();
    }

    public void UpdateMauNhanVatTheoKhoang(int khoang, int dame)
    {
        // Example: blood 120 and dame 150 leave 0, not -30.
        UpdateMauNhanVat(khoang, m_mau[khoang] - dame);
    }

    public void ShowO(int khoang)
    {
        m_oBiBan[khoang].SetActive(true);
    }

    public void ShowTau(bool isShow)
    {
        m_isShowTau = isShow;
        m_tauSprite.gameObject.SetActive(isShow);
    }

    /// <summary>
    /// invisible: the ship is still hidden. True when it is hidden and still has a cabin alive.
    /// </summary>
    public bool IsInvisible(out bool invisible)
    {
        // A shown ship returns false. A hidden ship returns true only while some cabin has blood
        // above 0.
        invisible = !m_isShowTau;
        if (!invisible)
            return false;
        for (int i = 0; i < GetSoKhoang(); ++i)
        {
            if (m_mau[i] > 0)
                return true;
        }
        return false;
    }

    void OnDrag(Vector2 delta)
    {
        if (!m_xepDoiHinh)
            return;
        // Moves by the raw drag delta in local units, and the page rechecks placement on every
        // step.
        transform.localPosition += new Vector3(delta.x, delta.y, 0f);
        Page.CheckDatTau(m_index);
    }

    void OnPress(bool isPressed)
    {
        if (m_xepDoiHinh && !isPressed)
            Page.DatTau(m_index);
    }

    public void OnRotateClick()
    {
        if (!m_xepDoiHinh)
            return;
        // Turns through right, down, left, up and back to right. The page receives the previous
        // direction along with the index.
        EDirectionTC old = m_direction;
        if (old == EDirectionTC.ED_RIGHT)
            SetDirection(EDirectionTC.ED_DOWN);
        else if (old == EDirectionTC.ED_DOWN)
            SetDirection(EDirectionTC.ED_LEFT);
        else if (old == EDirectionTC.ED_LEFT)
            SetDirection(EDirectionTC.ED_UP);
        else
            SetDirection(EDirectionTC.ED_RIGHT);
        Page.RotateTau(m_index, old);
    }

    public void OnChonNhanVatClick()
    {
        if (m_xepDoiHinh)
            Page.ChonNhanVatThamChien(m_index);
    }

    public void OnKhoangClick(int khoang)
    {
        ThuyChienPage page = Page;
        // Only in battle, and only for ships in the page's own list.
        if (!m_xepDoiHinh && page.m_listTauChienTa.Contains(this))
            page.BuffTauTaClick(khoang, m_index);
    }

    public void OnKhoang1Click() { OnKhoangClick(0); }
    public void OnKhoang2Click() { OnKhoangClick(1); }
    public void OnKhoang3Click() { OnKhoangClick(2); }
}
