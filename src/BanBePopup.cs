/*
 * Shows one popup for a single banbe entry. Create first calls Release to destroy the previous
 * instance, then loads the prefab from Resources and parents it under the game's popup root. It
 * then calls Set, which stores the entry and shows one of three button groups chosen by type. Each
 * button handler either sends one HTTP request or opens NhanTinPopup using the stored FriendId,
 * and then destroys the popup.
 */
using UnityEngine;

public class BanBePopup : MonoBehaviour
{
	/// <summary>
	/// Create calls Release on this before replacing it, so an earlier popup is destroyed first.
	/// </summary>
	public static BanBePopup instance = null;
	public GameObject BangHuuBtnGrp;
    public GameObject KeThuBtnGrp;
    public GameObject ChuYBtnGrp;
	public UILabel nameLabel;
	public GameObject ChuYGrp_ChuYBtn;
	
	private HTTPGetUserInfoResponse.banbe banInfo;
	
	private void OnCloseClick()
    {
        Destroy(gameObject);
    }
	
	public static void Release()
    {
		if (instance != null)
        {
			Destroy(instance.gameObject);
        }
    }
	
	public static void Create(HTTPGetUserInfoResponse.banbe info, int type)
	{
		Release();
		
		instance = ((GameObject)Instantiate(Resources.Load("Prefab/GUI/BanBePopup"))).GetComponent<BanBePopup>();
		instance.transform.parent = GameManager.Instance.popupRoot.transform;
        // Scale and local position are set after reparenting because assigning transform.parent
        // keeps the world transform.
        instance.transform.localScale = new Vector3(1f, 1f, 1f);
        instance.transform.localPosition = new Vector3(0f, 0f, -50f);
		
		instance.Set(info, type);
	}
	
	public void Set(HTTPGetUserInfoResponse.banbe info, int type)
	{
		banInfo = info;
		nameLabel.text = info.TenHienThi;
		
		// Types 1, 2 and 3 each show one group; any other value hides all three.
		BangHuuBtnGrp.SetActive((type == 1));
		KeThuBtnGrp.SetActive((type == 2));
        ChuYBtnGrp.SetActive((type == 3));
		
		// activeInHierarchy is false unless the whole popup is active, so only type 2 on an active
		// popup updates the collider; the button is clickable only when ChuY is 0.
		if ((KeThuBtnGrp.activeInHierarchy) && (ChuYGrp_ChuYBtn != null))
		{
			ChuYGrp_ChuYBtn.collider.enabled = (banInfo.ChuY == 0);
		}
	}
	
	private void DeLaiLoiNhanBtnClick()
	{		
		NhanTinPopup.Create(banInfo.FriendId, banInfo.TenHienThi);
		
		OnCloseClick();
	}
	
	private void HuyBoChuYBtnClick()
	{
		HTTP.Instance.BoChuY(HTTP.Instance.WaitForBoChuY, banInfo.FriendId);
		
		OnCloseClick();
	}
	
	private void XemDoiHinhBtnClick()
	{
		HTTP.Instance.DoiHinhDoiThu(HTTP.Instance.WaitForDoiHinhDoiThu, banInfo.FriendId, -1);
		
		OnCloseClick();
	}
	
	private void BoKetGiaoBtnClick()
	{
		HTTP.Instance.XoaBanBe(HTTP.Instance.WaitForXoaBanBe, banInfo.FriendId);
		
		OnCloseClick();
	}
	
    private void ChuYBtnClick()
    {
        HTTP.Instance.ChuYKeThu(HTTP.Instance.WaitForChuYKeThu, banInfo.FriendId);
		
		OnCloseClick();
    }
	
	private void PhanKichBtnClick()
	{
		HTTP.Instance.LuanKiemBang(HTTP.Instance.WaitForLuanKiemBang);
		
		OnCloseClick();
	}
}
