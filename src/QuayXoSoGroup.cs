/*
 * Runs the two-card draw. OnStartButtonClick checks the item cost and closes both cards,
 * OnCloseCardFinish counts the two closings before switching, and once switching is complete a
 * card click sends the draw request. OnQuayXoSoSuccess stores the result, assigns the prize side
 * to each card and opens the picked one. OnOpenCardFinish then waits a second, shows the prize or
 * the receiver, and calls Reset to return to the start state.
 */
using UnityEngine;
using System.Collections;

public class QuayXoSoGroup : MonoBehaviour {
	public LienMinhForm lienMinhForm;
	public XoSoCard card1;
	public XoSoCard card2;
	public GameObject startButton;
	public UILabel description;
    public GameObject m_phiLatTheGroup;
    public UILabel m_phiLatTheLabel;
    public UILabel m_chanNguyenLabel;
	/// <summary>
	/// When true, the cards play a position tween before they can be picked; it is set through
	/// OnActivateHieuUng.
	/// </summary>
	private bool m_hieuUngEnable = false;
	/// <summary>
	/// Gate for OnCardOpenClick; set once switching ends and cleared by Reset.
	/// </summary>
	private bool swithComplete = false;
	private GameObject selectedCard;

	/// <summary>
	/// Name used to find the cost item among the user's consumables.
	/// </summary>
	private string CHAN_NGUYEN_NAME = "VP_ChanNguyen";

	// ket qua
	private KetQuaXoSoLienMinh ketqua;
	private string nguoinhan;
	private HTTPDanhSachPhanThuongResponse phanthuong;


	void Start () 
	{
		Reset ();
	}

	void Update () {
	
	}
	public void OnStartButtonClick(GameObject obj)
	{
        // From an XoSoLienMinh count of 2 upward, a draw costs GiaXoSoLienMinh of the item, and a
        // missing item counts as not enough. E.g. price 5 with quantity 3 shows the popup and
        // nothing starts.
        if (HTTP.Instance.UserInfo.GetLienMinhData().XoSoLienMinh >= 2)
        {
            HTTPGetUserInfoResponse.vatphamtieuthu vatphamthanyen = HTTP.Instance.UserInfo.Data.VatPhamTieuThu.Find(delegate(HTTPGetUserInfoResponse.vatphamtieuthu e)
            {
                return e.Name == CHAN_NGUYEN_NAME;
            });
            if (vatphamthanyen != null)
            {
                if (vatphamthanyen.Quantity < HTTP.Instance.UserInfo.GetLienMinhData().GiaXoSoLienMinh)
                {
                    MessagePopup.Create("Chưởng môn không đủ chân nguyên quay thưởng");
                    return;
                }
            }
            else
            {
                MessagePopup.Create("Chưởng môn không đủ chân nguyên quay thưởng");
                return;
            }
        }
		
		// Re-armed before closing, so OnCloseCardFinish switches the cards only after two closings
		// are reported.
		cardCount = 2;
		card1.CloseCard ();
		card2.CloseCard ();
		startButton.SetActive (false);
	}



	int cardCount = 2;
	public void OnCloseCardFinish()
	{
		cardCount--;
		if (cardCount == 0) {
			StartSwitchCards();
			
		}
	}

	public void OnOpenCardFinish()
	{
		StartCoroutine (ShowPhanThuongPopup ());
	}
	
	IEnumerator ShowPhanThuongPopup()
	{
		yield return new WaitForSeconds(1.0f);
		// On success the stored prize list is shown; otherwise the message names nguoinhan, or
		// uses a generic text when nguoinhan is null or empty.
		if (ketqua == KetQuaXoSoLienMinh.QuaySuccess) {
			DanhSachPhanThuongPopup.Create("Phần thưởng quay xổ số", string.Empty, phanthuong);
		} else{
			if(string.IsNullOrEmpty(nguoinhan)){
				MessagePopup.Create("Phần thưởng đã không thuộc về chưởng môn");
			}else{
				MessagePopup.Create("Phần thưởng đã thuộc về " + nguoinhan);
			}
		} 
		// The result fields are cleared before Reset, so the next draw starts without the old
		// prize.
		nguoinhan = null;
		phanthuong = null;
		
		Reset ();
	}

	public void OnQuayXoSoSuccess(KetQuaXoSoLienMinh ketqua, string nguoinhan, HTTPDanhSachPhanThuongResponse phanthuong) 
	{
		this.ketqua = ketqua;
		this.nguoinhan = nguoinhan;
		this.phanthuong = phanthuong;

		// Cards are told which side holds the prize. On success the picked card gets true and the
		// other shows nguoinhan; on any other result the picked card shows nguoinhan and the other
		// gets true.
		if (ketqua == KetQuaXoSoLienMinh.QuaySuccess) {
			selectedCard.GetComponent<XoSoCard>().SetId(true, null);
			XoSoCard otherCard = card1.gameObject == selectedCard ? card2 : card1;
			otherCard.SetId(false, nguoinhan);
		} else {
			selectedCard.GetComponent<XoSoCard>().SetId(false, nguoinhan);
			XoSoCard otherCard = card1.gameObject == selectedCard ? card2 : card1;
			otherCard.SetId(true, null);
		}
		
		
		
		// Only the picked card is opened here.
		selectedCard.GetComponent<XoSoCard>().OpenCard(true);
		
		description.gameObject.SetActive (false);
		
		// Refreshes the cost and item-count labels from the current user data after the result.
		SetupGUI ();
		
	}
	
	
	private void StartSwitchCards()
	{
		// Without the effect the switch counts as done at once; with it, completion waits for
		// OnSwitchCardComplete from card2.
		if (m_hieuUngEnable) 
		{
			card1.StartTweenPosition ();
			card2.StartTweenPosition ();
		} else 
		{
			description.gameObject.SetActive(true);
			swithComplete = true;
		}
	}
	public void OnSwitchCardComplete(XoSoCard card)
	{
		// Only card2's completion counts; a report from card1 is ignored.
		if (card == card2) {
			description.gameObject.SetActive(true);
			swithComplete = true;
		}
	}

	public void OnCardOpenClick(GameObject obj)
	{
		// Clicks are ignored until switching is done, and while NetworkLoadingPopup.instance is
		// set.
		if (!swithComplete || NetworkLoadingPopup.instance != null) 
		{
			return;
		}
		selectedCard = obj;
		int vatphanthanyen = 0;
		HTTPGetUserInfoResponse.vatphamtieuthu vatphamthanyen = HTTP.Instance.UserInfo.Data.VatPhamTieuThu.Find(delegate(HTTPGetUserInfoResponse.vatphamtieuthu e) 
		                                                                                                         {
			return e.Name== CHAN_NGUYEN_NAME;
		});
		
		// The request carries the item's ID, not its quantity, and 0 when the user holds none.
		if (vatphamthanyen != null)
			vatphanthanyen = vatphamthanyen.ID;
		
		HTTP.Instance.QuayXoSoLienMinh(new HTTP.OnRequest(HTTP.Instance.WaitForQuayXoSoLienMinh), HTTP.Instance.UserInfo.GetLienMinhData ().LienMinhID, vatphanthanyen);
	}

	public void Reset()
	{
		// Start state: start button shown, description hidden, both cards with status true, card1
		// holding true and card2 false, and card picks blocked.
		description.gameObject.SetActive (false);
		startButton.gameObject.SetActive (true);
		swithComplete = false;
		card1.SetStatus (true);
		card1.SetId(true, null);
		card2.SetStatus (true);
		card2.SetId(false, null);
	}

	public void OnBackButtonClick()
	{
		lienMinhForm.activeGroup = lienMinhForm.managerGroup;
	}

	public void OnActivateHieuUng(bool isActive)
	{
		this.m_hieuUngEnable = isActive;
	}

	public void SetupGUI()
	{
		int vatphanthanyen = 0;
		HTTPGetUserInfoResponse.vatphamtieuthu vatphamthanyen = HTTP.Instance.UserInfo.Data.VatPhamTieuThu.Find(delegate(HTTPGetUserInfoResponse.vatphamtieuthu e) 
		                                                                                                         {
			return e.Name== CHAN_NGUYEN_NAME;
		});
		
		// The item count shows 0 when the user holds none. The cost group is shown only from an
		// XoSoLienMinh count of 2, the same point where OnStartButtonClick starts checking cost.
		if (vatphamthanyen != null)
			vatphanthanyen = vatphamthanyen.Quantity;

		m_phiLatTheLabel.text = HTTP.Instance.UserInfo.GetLienMinhData().GiaXoSoLienMinh.ToString();
		m_chanNguyenLabel.text = vatphanthanyen.ToString();

		if (HTTP.Instance.UserInfo.GetLienMinhData().XoSoLienMinh >= 2)
		{
			m_phiLatTheGroup.SetActive(true);
		} 
		else
		{
			m_phiLatTheGroup.SetActive(false);
		}
	}
}
