/*
 * Drives a page with two modes built from server responses: one lists the player's own VanTieu
 * entries with a log, the other lays out CuopTieu targets beside a cross-server chat feed.
 * m_vanTieuState picks the mode. The GoTo methods set it and send a request, and the public Update
 * methods store returned data and call SetupUI, which destroys and re-creates every item object
 * for the active mode. SynChat appends only chat entries newer than m_lastChatIdx. Update
 * re-requests chat every ten seconds and counts down the cooldown that RequestDoiTieu enforces,
 * both only while LuyenCongForm reports the page as open.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class VanTieuPage : MonoBehaviour
{
	public enum EVanTieuState
	{
		EVT_VAN_TIEU,
		EVT_CUOP_TIEU
	}

	public GameObject m_vanTieuPage;

	public GameObject m_cuopTieuPage;

	public GameObject m_vanTieuItemRoot;

	public GameObject m_cuopTieuItemRoot;

	public GameObject m_chatItemRoot;

	public GameObject m_logItemRoot;

	public GameObject m_logItemPrefab;

	public GameObject m_topLeft;

	public GameObject m_botRight;

	public GameObject m_traPhiCuopTieuObj;

	public GameObject m_traPhiThemTieuObj;

	public GameObject m_themTieuBt;

	public GameObject m_chatLienServerItem;

	public UILabel m_traPhiCuopTieuLabel;

	public UILabel m_mienPhiCuopTieuLabel;

	public UILabel m_loaLabel;

	public UILabel m_mienPhiThemTieuLabel;

	public UILabel m_traPhiThemTieuLabel;

	public UILabel m_timeVanTieuLabel;

	public UILabel m_timeCuopTieuLabel;

	/// <summary>
	/// Starts at EVT_VAN_TIEU, the enum's first value, so SetupUI draws the VanTieu mode until a
	/// GoTo or ShowDSPTCuopTieu changes it.
	/// </summary>
	private VanTieuPage.EVanTieuState m_vanTieuState;

	/// <summary>
	/// Highest chat Index already drawn; SynChat only adds entries above it.
	/// </summary>
	private int m_lastChatIdx;

	private float m_lastTimeRequestUpdate;

	private float DELAY_REQUEST_DOI_TIEU = 1f;

	private float m_delayRequestDoiTieu;

	private HTTPGetVanTieuInfoResponse m_vanTieuInfo = new HTTPGetVanTieuInfoResponse();

	private HTTPGetListTieuDeCuopResponse m_cuopTieuInfo = new HTTPGetListTieuDeCuopResponse();

	private List<VanTieuItem> m_listVanTieuItem = new List<VanTieuItem>();

	private List<CuopTieuItem> m_listCuopTieuItem = new List<CuopTieuItem>();

	/// <summary>
	/// Local position where the next chat item is placed; each added item moves it down by that
	/// item's height.
	/// </summary>
	private Vector3 m_chatItemPos = new Vector3(0f, 120f, -3f);

	private void Start()
	{
		UIPanel component = this.m_cuopTieuItemRoot.GetComponent<UIPanel>();
		// The clip width is only rescaled when the panel uses alpha clipping.
		bool flag = component != null && component.clipping == UIDrawCall.Clipping.AlphaClip;
		if (flag)
		{
			Vector4 clipRange = component.clipRange;
			UIWidget component2 = GameObject.Find("GameFrame").GetComponent<UIWidget>();
			// Scales the clip width by the GameFrame widget's x scale divided by 757, so an x
			// scale of 757 leaves it unchanged.
			clipRange.z *= component2.transform.localScale.x / 757f;
			component.clipRange = clipRange;
		}
		// Clears leftover chat and target objects and resets the chat index and position, so the
		// first SynChat rebuilds the feed from index zero at y = 120.
		foreach (Transform obj in this.m_chatItemRoot.transform)
		{
			Destroy(obj.gameObject);
		}
		foreach (Transform obj2 in this.m_cuopTieuItemRoot.transform)
		{
			Destroy(obj2.gameObject);
		}
		this.m_listVanTieuItem.Clear();
		this.m_listCuopTieuItem.Clear();
		this.m_lastChatIdx = 0;
		this.m_chatItemPos.y = 120f;
		// The VP_Loa quantity is written into m_loaLabel because OnSendChatClick later parses that
		// label to decide whether chat can be sent; a missing entry shows 0.
		HTTPGetUserInfoResponse.vatphamtieuthu vatphamtieuthu = HTTP.Instance.UserInfo.Data.VatPhamTieuThu.Find((HTTPGetUserInfoResponse.vatphamtieuthu e) => e.Name == "VP_Loa");
		bool flag2 = vatphamtieuthu != null;
		if (flag2)
		{
			this.m_loaLabel.text = vatphamtieuthu.Quantity.ToString();
		}
		else
		{
			this.m_loaLabel.text = "0";
		}
		HTTP.Instance.ChatGetLienSv(new HTTP.OnRequest(HTTP.Instance.WaitForChatLienSv), false);
		this.m_lastTimeRequestUpdate = Time.time;
	}

	private void Update()
	{
		LuyenCongForm luyenCongForm = GameManager.Instance.FormDictionary[FormName.LuyenCongForm] as LuyenCongForm;
		bool flag = luyenCongForm.IsOnVanTieuPage();
		if (flag)
		{
			// Re-requests chat once more than ten seconds have passed since the last request made
			// here or in Start.
			bool flag2 = Time.time - this.m_lastTimeRequestUpdate > 10f;
			if (flag2)
			{
				HTTP.Instance.ChatGetLienSv(new HTTP.OnRequest(HTTP.Instance.WaitForChatLienSv), false);
				this.m_lastTimeRequestUpdate = Time.time;
			}
			// The RequestDoiTieu cooldown only counts down while the page is open, so time spent
			// elsewhere does not shorten it.
			bool flag3 = this.m_delayRequestDoiTieu > 0f;
			if (flag3)
			{
				this.m_delayRequestDoiTieu -= Time.deltaTime;
			}
		}
	}

	public void SyncWithNetworkData()
	{
		HTTP.Instance.GetVanTieuInfo(new HTTP.OnRequest(HTTP.Instance.WaitForGetVanTieuInfo));
	}

	/// <summary>
	/// Rebuilds only the mode chosen by m_vanTieuState, so the state must be set before the
	/// matching response is stored.
	/// </summary>
	private void SetupUI()
	{
		bool flag = this.m_vanTieuState == VanTieuPage.EVanTieuState.EVT_VAN_TIEU;
		if (flag)
		{
			this.m_vanTieuPage.SetActive(true);
			this.m_cuopTieuPage.SetActive(false);
			float num = 110f;
			foreach (Transform obj in this.m_vanTieuItemRoot.transform)
			{
				Destroy(obj.gameObject);
			}
			this.m_listVanTieuItem.Clear();
			for (int i = 0; i < this.m_vanTieuInfo.VanTieu.Count; i++)
			{
				VanTieuItem component = ((GameObject)Instantiate(Resources.Load("Prefab/GUI/VanTieuItem"))).GetComponent<VanTieuItem>();
				component.gameObject.transform.parent = this.m_vanTieuItemRoot.transform;
				component.gameObject.transform.localScale = Vector3.one;
				component.gameObject.transform.localRotation = Quaternion.identity;
				// Entries stack downward 110 units apart, so entry 2 sits at y = -220.
				component.gameObject.transform.localPosition = new Vector3(0f, (float)(-(float)i) * num, -1f);
				component.Set(this.m_vanTieuInfo.VanTieu[i].HoanThanhTime, this.m_vanTieuInfo.VanTieu[i].Id, this.m_vanTieuInfo.VanTieu[i].NguyenLieuCount);
				this.m_listVanTieuItem.Add(component);
			}
			UIDraggablePanel component2 = this.m_vanTieuItemRoot.GetComponent<UIDraggablePanel>();
			component2.ResetPosition();
			foreach (Transform obj2 in this.m_logItemRoot.transform)
			{
				Destroy(obj2.gameObject);
			}
			num = 32f;
			for (int j = 0; j < this.m_vanTieuInfo.CuopTieuLog.Count; j++)
			{
				LogVanTieuItem component3 = ((GameObject)Instantiate(this.m_logItemPrefab)).GetComponent<LogVanTieuItem>();
				component3.gameObject.transform.parent = this.m_logItemRoot.transform;
				component3.gameObject.transform.localScale = Vector3.one;
				component3.gameObject.transform.localRotation = Quaternion.identity;
				// Log rows are 32 units apart, so row 3 sits at y = -96.
				component3.gameObject.transform.localPosition = new Vector3(0f, (float)(-(float)j) * num, -1f);
				// A positive SoLuong gives the message that includes the amount; zero or less
				// gives the shorter message with only the server and name.
				bool flag2 = this.m_vanTieuInfo.CuopTieuLog[j].SoLuong > 0;
				if (flag2)
				{
					component3.Set(string.Concat(new object[]
					{
						"Chưởng môn đã bị S",
						this.m_vanTieuInfo.CuopTieuLog[j].ServerId,
						".",
						this.m_vanTieuInfo.CuopTieuLog[j].CuopName,
						" cướp ",
						this.m_vanTieuInfo.CuopTieuLog[j].SoLuong,
						" nguyên liệu"
					}));
				}
				else
				{
					component3.Set(string.Concat(new object[]
					{
						"Đẩy lùi tiêu tặc S",
						this.m_vanTieuInfo.CuopTieuLog[j].ServerId,
						".",
						this.m_vanTieuInfo.CuopTieuLog[j].CuopName
					}));
				}
			}
			UIDraggablePanel component4 = this.m_logItemRoot.GetComponent<UIDraggablePanel>();
			component4.ResetPosition();
			int soLuotVanTieu = HTTP.Instance.UserInfo.Data.Account.SoLuotVanTieu;
			// The add button only shows while the account's used count is below MaxVanTieu.
			bool flag3 = soLuotVanTieu < this.m_vanTieuInfo.MaxVanTieu;
			if (flag3)
			{
				this.m_themTieuBt.SetActive(true);
				// Knb of zero selects the free wording, where the remaining free count is
				// SoLuotMienPhi minus used, e.g. 3 free with 1 used shows 2.
				bool flag4 = this.m_vanTieuInfo.Knb == 0;
				if (flag4)
				{
					this.m_mienPhiThemTieuLabel.text = "Còn " + (this.m_vanTieuInfo.SoLuotMienPhi - soLuotVanTieu) + " lượt vận tiêu miễn phí";
					this.m_mienPhiThemTieuLabel.gameObject.SetActive(true);
					this.m_traPhiThemTieuObj.SetActive(false);
				}
				else
				{
					UILabel uilabel = this.m_traPhiThemTieuLabel;
					int knb = this.m_vanTieuInfo.Knb;
					uilabel.text = knb.ToString();
					this.m_mienPhiThemTieuLabel.gameObject.SetActive(false);
					this.m_traPhiThemTieuObj.SetActive(true);
				}
			}
			else
			{
				this.m_mienPhiThemTieuLabel.text = "Chưởng môn đã hết lượt vận tiêu trong ngày";
				this.m_mienPhiThemTieuLabel.gameObject.SetActive(true);
				this.m_traPhiThemTieuObj.SetActive(false);
				this.m_themTieuBt.SetActive(false);
			}
			this.m_timeVanTieuLabel.text = this.m_vanTieuInfo.ThoiGian;
		}
		else
		{
			this.m_vanTieuPage.SetActive(false);
			this.m_cuopTieuPage.SetActive(true);
			Vector3 localPosition = Vector3.zero;
			float num2 = 0f;
			// The count passed to each item is entries plus one, with a floor of 12: 5 entries
			// give 12, 20 entries give 21.
			float num3 = (float)(this.m_cuopTieuInfo.DanhSach.Count + 1);
			float num4 = 0f;
			num3 = ((num3 < 12f) ? 12f : num3);
			foreach (Transform obj3 in this.m_cuopTieuItemRoot.transform)
			{
				Destroy(obj3.gameObject);
			}
			this.m_listCuopTieuItem.Clear();
			for (int k = 0; k < this.m_cuopTieuInfo.DanhSach.Count; k++)
			{
				CuopTieuItem component5 = ((GameObject)Instantiate(Resources.Load("Prefab/GUI/CuopTieuItem"))).GetComponent<CuopTieuItem>();
				component5.gameObject.transform.parent = this.m_cuopTieuItemRoot.transform;
				component5.gameObject.transform.localScale = Vector3.one;
				component5.gameObject.transform.localRotation = Quaternion.identity;
				// Every target starts 100 units left of m_topLeft.
				localPosition.x = this.m_topLeft.transform.localPosition.x - 100f;
				// k % 3 picks one of three rows: the top at m_topLeft's y, the midpoint, and
				// m_botRight's y. With tops of 100 and -100, k = 0, 1, 2, 3 give y = 100, 0, -100,
				// 100.
				localPosition.y = this.m_topLeft.transform.localPosition.y - (float)(k % 3) * (this.m_topLeft.transform.localPosition.y - this.m_botRight.transform.localPosition.y) * 0.5f;
				localPosition.z = -3f;
				// Each group of three shares a base of floor(k / 3) * 3 plus up to 0.5 of jitter:
				// k = 0 to 2 get 0 to 0.5, and k = 3 to 5 get 3 to 3.5.
				num2 = Mathf.Floor((float)((float)k / 3f)) * 3f + UnityEngine.Random.Range(0f, 0.5f);
				num4 = UnityEngine.Random.Range(80f, 120f);
				component5.Set(localPosition, this.m_botRight.transform.localPosition.x + 150f, num2, num3, num4, this.m_cuopTieuInfo.DanhSach[k]);
				this.m_listCuopTieuItem.Add(component5);
			}
			int soLuotCuopTieu = HTTP.Instance.UserInfo.Data.Account.SoLuotCuopTieu;
			bool flag5 = soLuotCuopTieu < this.m_cuopTieuInfo.MaxCuopTieu;
			if (flag5)
			{
				bool flag6 = this.m_cuopTieuInfo.Knb == 0;
				if (flag6)
				{
					this.m_mienPhiCuopTieuLabel.gameObject.SetActive(true);
					this.m_traPhiCuopTieuObj.SetActive(false);
					this.m_mienPhiCuopTieuLabel.text = "Còn " + (this.m_cuopTieuInfo.SoLuotMienPhi - soLuotCuopTieu) + " lượt cướp tiêu miễn phí";
				}
				else
				{
					this.m_mienPhiCuopTieuLabel.gameObject.SetActive(false);
					this.m_traPhiCuopTieuObj.SetActive(true);
					this.m_traPhiCuopTieuLabel.text = this.m_cuopTieuInfo.Knb.ToString();
				}
			}
			else
			{
				this.m_mienPhiCuopTieuLabel.text = "Chưởng môn đã hết lượt cướp tiêu trong ngày";
				this.m_mienPhiCuopTieuLabel.gameObject.SetActive(true);
				this.m_traPhiCuopTieuObj.SetActive(false);
			}
			this.m_timeCuopTieuLabel.text = this.m_cuopTieuInfo.ThoiGian;
			// Chat is only drawn in this mode, after the targets are rebuilt.
			this.SynChat();
		}
	}

	public void SynChat()
	{
		// Does nothing in VanTieu mode; new chat entries stay above m_lastChatIdx and are picked
		// up on a later call in CuopTieu mode.
		bool flag = this.m_vanTieuState != VanTieuPage.EVanTieuState.EVT_CUOP_TIEU;
		if (!flag)
		{
			Vector3 chatOffset = new Vector3(0f, -155f, 0f);
			// The highest index seen is collected in num while each comparison uses the old
			// m_lastChatIdx, so every newer entry is added whatever the list order. With a last
			// index of 5 and entries 4, 6 and 7, entries 6 and 7 are added and the last index
			// becomes 7.
			int num = this.m_lastChatIdx;
			bool flag2 = false;
			foreach (HTTPChatUnit httpchatUnit in HTTP.Instance.ChatLienSvList)
			{
				bool flag3 = httpchatUnit.Index > this.m_lastChatIdx;
				if (flag3)
				{
					flag2 = true;
					TroTruyenItem component = ((GameObject)Instantiate(this.m_chatLienServerItem)).GetComponent<TroTruyenItem>();
					component.transform.parent = this.m_chatItemRoot.transform;
					component.transform.localScale = new Vector3(1f, 1f, 1f);
					component.transform.localPosition = this.m_chatItemPos;
					// Used as the age in seconds when SendTime is five characters or fewer;
					// otherwise the age is server time now minus SendTime, parsed with en-US
					// rules.
					int delayShowSecond = 10000000;
					bool flag4 = httpchatUnit.SendTime.Length > 5;
					if (flag4)
					{
						Debug.Log(httpchatUnit.SendTime);
						DateTime dateTime = Convert.ToDateTime(httpchatUnit.SendTime, new CultureInfo("en-US"));
						TimeSpan timeSpan = HTTP.Instance.UserInfo.GetServerTimeNow() - dateTime;
						delayShowSecond = (int)timeSpan.TotalSeconds;
					}
					int y = component.Set(httpchatUnit.DisplayName, httpchatUnit.Vip, httpchatUnit.Content, delayShowSecond);
					// Set returns the item's height, which is subtracted from the y of the next
					// item's position.
					chatOffset.y = (float)(-(float)y);
					this.m_chatItemPos += chatOffset;
					bool flag5 = num < httpchatUnit.Index;
					if (flag5)
					{
						num = httpchatUnit.Index;
					}
				}
			}
			bool flag6 = flag2;
			if (flag6)
			{
				// The scroll position is only reset when something was added, so an idle poll
				// keeps the user's scroll.
				UIDraggablePanel component2 = this.m_chatItemRoot.GetComponent<UIDraggablePanel>();
				component2.ResetPosition();
			}
			this.m_lastChatIdx = num;
			// Refreshes the VP_Loa count, since sending chat may have changed it.
			HTTPGetUserInfoResponse.vatphamtieuthu vatphamtieuthu = HTTP.Instance.UserInfo.Data.VatPhamTieuThu.Find((HTTPGetUserInfoResponse.vatphamtieuthu e) => e.Name == "VP_Loa");
			bool flag7 = vatphamtieuthu != null;
			if (flag7)
			{
				this.m_loaLabel.text = vatphamtieuthu.Quantity.ToString();
			}
			else
			{
				this.m_loaLabel.text = "0";
			}
		}
	}

	/// <summary>
	/// The state is set before the request so that the later SetupUI draws the VanTieu mode.
	/// </summary>
	private void GoToVanTieuPage()
	{
		this.m_vanTieuState = VanTieuPage.EVanTieuState.EVT_VAN_TIEU;
		HTTP.Instance.GetVanTieuInfo(new HTTP.OnRequest(HTTP.Instance.WaitForGetVanTieuInfo));
	}

	public void UpdateVanTieuPage(HTTPGetVanTieuInfoResponse response)
	{
		this.m_vanTieuInfo = response;
		this.SetupUI();
	}

	private void GoToCuopTieuPage()
	{
		this.m_vanTieuState = VanTieuPage.EVanTieuState.EVT_CUOP_TIEU;
		HTTP.Instance.GetListTieuDeCuop(new HTTP.OnRequest(HTTP.Instance.WaitForGetListTieuDeCuop));
	}

	public void UpdateCuopTieuPage(HTTPGetListTieuDeCuopResponse response)
	{
		this.m_cuopTieuInfo = response;
		this.SetupUI();
	}

	/// <summary>
	/// Checks run in order: the daily limit, then the concurrent limit for the player's Vip, then
	/// CheckVang on the Knb cost. The start request is only sent when all three pass.
	/// </summary>
	private void RequestVanTieu()
	{
		int soLuotVanTieu = HTTP.Instance.UserInfo.Data.Account.SoLuotVanTieu;
		int vip = HTTP.Instance.UserInfo.Data.Account.Vip;
		bool flag = soLuotVanTieu >= this.m_vanTieuInfo.MaxVanTieu;
		if (flag)
		{
			MessagePopup.Create("Chưởng môn đã hết lượt vận tiêu trong ngày");
		}
		else
		{
			bool flag2 = this.m_listVanTieuItem.Count >= ConfigManager.instance.GetVanTieuCungLuc(vip);
			if (flag2)
			{
				int vanTieuCungLuc = ConfigManager.instance.GetVanTieuCungLuc(vip);
				int num = vanTieuCungLuc;
				int num2;
				// Scans Vip levels from the current one up to 15 for the first with a higher
				// concurrent limit, e.g. Vip 2 allowing 2 and Vip 4 allowing 3 gives a hint to
				// reach Vip4 for 3.
				for (num2 = vip; num2 <= 15; num2++)
				{
					bool flag3 = num < ConfigManager.instance.GetVanTieuCungLuc(num2);
					if (flag3)
					{
						num = ConfigManager.instance.GetVanTieuCungLuc(num2);
						break;
					}
				}
				bool flag4 = num > vanTieuCungLuc;
				if (flag4)
				{
					MessageOKPopup.Create("Chưởng môn chỉ được vận " + vanTieuCungLuc + " tiêu cùng lúc.\nLên Vip" + num2 + " để được vận " + num + " tiêu cùng lúc", null, string.Empty);
				}
				else
				{
					MessageOKPopup.Create("Chưởng môn chỉ được vận " + vanTieuCungLuc + " tiêu cùng lúc", null, string.Empty);
				}
			}
			else
			{
				bool flag5 = HTTP.Instance.UserInfo.CheckVang(this.m_vanTieuInfo.Knb);
				if (flag5)
				{
					HTTP.Instance.StartVanTieu(new HTTP.OnRequest(HTTP.Instance.WaitForStartVanTieu));
				}
			}
		}
	}

	public void UpdateVanTieu(HTTPStartVanTieuResponse response)
	{
		// Only these three fields are replaced; MaxVanTieu, SoLuotMienPhi and ThoiGian keep their
		// earlier values.
		this.m_vanTieuInfo.VanTieu = response.VanTieu;
		this.m_vanTieuInfo.CuopTieuLog = response.CuopTieuLog;
		this.m_vanTieuInfo.Knb = response.Knb;
		this.SetupUI();
	}

	private void RequestFinishTieu(int tieuID)
	{
		HTTPFinishVanTieuRequest httpfinishVanTieuRequest = new HTTPFinishVanTieuRequest();
		httpfinishVanTieuRequest.VantieuID = tieuID;
		HTTP.Instance.FinishVanTieu(httpfinishVanTieuRequest, new HTTP.OnRequest(HTTP.Instance.WaitForFinishVanTieu));
	}

	public void UpdateFinishTieu(HTTPFinishVanTieuResponse response)
	{
		// Knb is left as it was, unlike in UpdateVanTieu.
		this.m_vanTieuInfo.VanTieu = response.VanTieu;
		this.m_vanTieuInfo.CuopTieuLog = response.CuopTieuLog;
		this.SetupUI();
	}

	/// <summary>
	/// Checks the daily limit before CheckVang, then sends the target's BotId and VanTieuId.
	/// </summary>
	private void RequestCuopTieu(HTTPGetListTieuDeCuopResponse.danhsach info)
	{
		int soLuotCuopTieu = HTTP.Instance.UserInfo.Data.Account.SoLuotCuopTieu;
		bool flag = soLuotCuopTieu >= this.m_cuopTieuInfo.MaxCuopTieu;
		if (flag)
		{
			MessagePopup.Create("Chưởng môn đã hết lượt cướp tiêu trong ngày");
		}
		else
		{
			bool flag2 = HTTP.Instance.UserInfo.CheckVang(this.m_cuopTieuInfo.Knb);
			if (flag2)
			{
				HTTPCuopTieuRequest httpcuopTieuRequest = new HTTPCuopTieuRequest();
				httpcuopTieuRequest.BotId = info.BotId;
				httpcuopTieuRequest.VanTieuId = info.VanTieuId;
				Debug.Log("bot id= " + info.BotId + " tieu id = " + info.VanTieuId);
				HTTP.Instance.RequestCuopTieu(httpcuopTieuRequest, new HTTP.OnRequest(HTTP.Instance.WaitForRequestCuopTieu));
			}
		}
	}

	public void ShowDSPTCuopTieu(bool isWin)
	{
		// A reward list is shown only when PhanThuong exists and holds items; otherwise a plain
		// message is chosen by isWin.
		bool flag = HTTP.Instance.CuopTieuResponse.PhanThuong != null && HTTP.Instance.CuopTieuResponse.PhanThuong.PhanThuongList.Count > 0;
		if (flag)
		{
			bool flag2 = isWin;
			if (flag2)
			{
				DanhSachPhanThuongPopup.Create("Chiến lợi phẩm cướp tiêu", "Chúc mừng chưởng môn cướp tiêu thành công thu được", HTTP.Instance.CuopTieuResponse.PhanThuong);
			}
			else
			{
				DanhSachPhanThuongPopup.Create("Phần thưởng may mắn", "Chúc mừng chưởng môn may mắn thu được vật phẩm", HTTP.Instance.CuopTieuResponse.PhanThuong);
			}
		}
		else
		{
			bool flag3 = isWin;
			if (flag3)
			{
				MessagePopup.Create("Tiêu xa đã bỏ chạy, mau đuổi theo");
			}
			else
			{
				MessagePopup.Create("Chưởng môn bị đánh trọng thương, cướp tiêu thất bại");
			}
		}
		// Whatever the result, switches to CuopTieu mode and asks for a new target list, subject
		// to the cooldown.
		this.m_vanTieuState = VanTieuPage.EVanTieuState.EVT_CUOP_TIEU;
		this.RequestDoiTieu();
	}

	private void RequestDoiTieu()
	{
		// Allows one list request per DELAY_REQUEST_DOI_TIEU seconds; Update lowers
		// m_delayRequestDoiTieu, and a call made before it reaches zero only shows a message.
		bool flag = this.m_delayRequestDoiTieu <= 0f;
		if (flag)
		{
			this.m_delayRequestDoiTieu = this.DELAY_REQUEST_DOI_TIEU;
			HTTP.Instance.GetListTieuDeCuop(new HTTP.OnRequest(HTTP.Instance.WaitForGetListTieuDeCuop));
		}
		else
		{
			MessagePopup.Create("Không thể săn tìm tiêu liên tục. Thử lại sau " + this.DELAY_REQUEST_DOI_TIEU + " giây");
		}
	}

	public void OnSendChatClick()
	{
		// Reads the count back from the label set in Start and SynChat, so it depends on that text
		// being a number.
		bool flag = int.Parse(this.m_loaLabel.text) <= 0;
		if (flag)
		{
			MessagePopup.Create($"Không có {ConfigManager.instance.vatPhamTieuThuCfgs["VP_Loa"].TenHienThi}");
		}
		else
		{
			ChatSendPopup.Create(ChatType.VanTieu);
		}
	}
}
