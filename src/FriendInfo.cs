/*
 * Fills one friend-list row from a banbe entry and picks its note and button text from the entry's
 * status. Clicking the row opens BanBePopup with the stored tab as its type, unless the entry is
 * waiting for confirmation. The button deletes a pending invite, opens NhanTinPopup for a friend,
 * or sends LuanKiemBang for LuanKiemCuuDich status.
 */
using UnityEngine;

public class FriendInfo : MonoBehaviour 
{
    public UILabel NameLabel;
    public UILabel LevelLabel;
    public UILabel NoteLabel;
    public UILabel BtnLabel;

    private int _status;
    private HTTPGetUserInfoResponse.banbe _info;
    /// <summary>
    /// Passed unchanged to BanBePopup.Create as its type, which selects one of that popup's three
    /// button groups.
    /// </summary>
    private int _tab;
	
	public void SetInfo(HTTPGetUserInfoResponse.banbe banbeInfo, int tab)
    {
        _info = banbeInfo;
        _tab = tab;
        if (NameLabel != null)
            NameLabel.text = banbeInfo.TenHienThi;

        if (LevelLabel != null)
            LevelLabel.text = banbeInfo.Level.ToString();

        _status = (int)banbeInfo.Status;
        
		if (NoteLabel != null)
        {
			// Pending confirmation is checked first, so its note takes priority. Other statuses
			// that are not BangHuu use the status name plus "Note" as the localization key.
			if (banbeInfo.IsWaitingForConfirmFriend())
            {
                NoteLabel.gameObject.SetActive(true);
                NoteLabel.text = Localization.instance.Get("WaitingForConfirmFriendNote");
            }
            else if (banbeInfo.Status != HTTPGetUserInfoResponse.banbe.FriendStatus.BangHuu)
            {
                NoteLabel.gameObject.SetActive(true);
                NoteLabel.text = Localization.instance.Get(banbeInfo.Status.ToString() + "Note");
            }
            else
            {
				NoteLabel.gameObject.SetActive(false);
            }
        }

        if (BtnLabel != null)
        {
			if (banbeInfo.IsFriend())
            {
                BtnLabel.text = Localization.instance.Get("NhanTinBtnLabel");
            }
            else if (banbeInfo.IsWaitingForConfirmFriend())
            {
                BtnLabel.text = Localization.instance.Get("XoaKetGiaoBtnLabel");
            }
			else if(banbeInfo.Status == HTTPGetUserInfoResponse.banbe.FriendStatus.LuanKiemCuuDich)
			{
				BtnLabel.text = Localization.instance.Get("LuanKiemCuuDichBtnLabel");				
			}
			else
			{
            	BtnLabel.text = Localization.instance.Get("KyNgoCuuDichBtnLabel");				
			}
        }
    }
	
	private void OnFriendClick()
    {
		if (_info.IsWaitingForConfirmFriend())
            return;

        BanBePopup.Create(_info, _tab);
    }
	
    /// <summary>
    /// Rows that fall through to the KyNgoCuuDichBtnLabel text match none of these branches, so
    /// their button does nothing.
    /// </summary>
    private void OnBtnClick()
    {
		if (_info.IsWaitingForConfirmFriend())
        {
			
			HTTP.Instance.XoaLoiMoiKetGiaoBanBe(HTTP.Instance.WaitForXoaLoiMoiKetGiaoBanBe, _info.FriendId);
        }
        else if (_info.IsFriend())
        {
        	NhanTinPopup.Create(_info.FriendId, _info.TenHienThi);
        }
		else if(_info.Status == HTTPGetUserInfoResponse.banbe.FriendStatus.LuanKiemCuuDich)
		{
			HTTP.Instance.LuanKiemBang(HTTP.Instance.WaitForLuanKiemBang);		
		}
    }
}
