using System;
using UnityEngine;

/// <summary>
/// One of the eight slots of the Bát quái wheel. Set places it on the wheel around the given
/// centre and shows its reward face up (EBQS_RECEIVE: taken, EBQS_OPEN: still to win) or its back
/// (EBQS_CLOSE). StartAnim turns it face down for the player to pick; a click on a face-down slot
/// raises OnClickAvatar with the slot.
/// </summary>
public class BatQuaiAvatar : MonoBehaviour
{
    public enum EBQStatus
    {
        EBQS_CLOSE,
        EBQS_RECEIVE,
        EBQS_OPEN,
    }

    public enum EBatQuaiAvatar
    {
        EBQ_VANG_1 = 0,
        EBQ_VANG_2,
        EBQ_VANG_3,
        EBQ_VANG_4,
        EBQ_VANG_5,
        EBQ_VANG_10,
        EBQ_VIEN_THUA_CHI,
        EBQ_CHAN_VU_KIEM,
    }

    private const float BAN_KINH = 180f;

    public UISprite avatar;
    public GameObject matSau;
    public GameObject daNhan;

    public Action<int> OnClickAvatar;

    private int m_slot;
    private EBQStatus m_status;

    public void Set(int slot, EBatQuaiAvatar type, EBQStatus status, Vector3 pos)
    {
        m_slot = slot;
        avatar.spriteName = "BatQuai_" + type;

        // eight slots evenly around the wheel, slot 0 at the top
        double angle = Math.PI / 2 - slot * Math.PI / 4;
        transform.localPosition = new Vector3(pos.x + BAN_KINH * (float)Math.Cos(angle), pos.y + BAN_KINH * (float)Math.Sin(angle), pos.z - 1f);

        SetStatus(status);
    }

    void SetStatus(EBQStatus status)
    {
        m_status = status;
        matSau.SetActive(status == EBQStatus.EBQS_CLOSE);
        daNhan.SetActive(status == EBQStatus.EBQS_RECEIVE);
    }

    public void StartAnim()
    {
        SetStatus(EBQStatus.EBQS_CLOSE);
    }

    public void OnBtnClick()
    {
        if (m_status == EBQStatus.EBQS_CLOSE && OnClickAvatar != null)
        {
            OnClickAvatar(m_slot);
        }
    }
}
