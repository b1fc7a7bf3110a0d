/*
 * Runs the wish screen. SyncWithNetworkData picks and checks the character to wish for. SetupGUI
 * fills in the big avatar, the wish-target avatar, the cost labels and the used/max counter from
 * HTTP.Instance.UserInfo, and HuaNguyenClick sends the wish request. UpdateHuaNguyen takes the
 * server's reward list, maps it to one of four outcomes, lays four avatars around an ellipse and
 * starts the spin. Update then drives the spin through DoElip until a tracker point has gone
 * m_numRound turns, flies a fireball onto the result, waits DELAY_END_ANIM seconds and calls
 * EndAnim, which switches scenes back and opens the reward popup with the stored response.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HuaNguyenPage : MonoBehaviour
{
	//----------------------- Common ---------------------
	private const string BAO_DIEP_NAME = "VP_HuaNguyenBaoDiep";

	/// <summary>
	/// Half height of the spin ellipse in local units; avatar y stays within ±120 and drives both
	/// their scale and their base speed.
	/// </summary>
	private const float BAN_TRUC_NHO = 120f;
	/// <summary>
	/// Base speed in units per second; DoElip uses 0.8 to 1.0 times this, the most at the top and
	/// bottom of the ellipse.
	/// </summary>
	private const float MAX_SPEED = 500f;
	/// <summary>
	/// DoElip rescales each step so a point moves about this many units per call, whatever the
	/// frame time.
	/// </summary>
	private const float SPEED_RATE = 37f;
	private const float DELAY_END_ANIM = 1f;

	public GameObject m_huaNguyenScene;
	public GameObject m_animScene;

	public UITexture m_avatarTo;
	public NhanVatAvatar m_nhanVatAvatar;
	public OtherAvatar m_otherAvatar;
	public UILabel m_soLanHuaNguyen;
	public UILabel m_mienPhiLabel;
	public UILabel m_baoDiepLabel;
	public UILabel m_duocHuaNguyenLabel;

	public GameObject m_popup;
	public NhanVatAvatar m_popupAvatar;
	public UILabel m_popupDesc;
	public UILabel m_nhanvatDesc;

	public UILabel m_pageDescLabel;

	private int m_nhanVatHuaNguyenID;
	private HTTPGetUserInfoResponse.nhanvat m_nhanVatHuaNguyen = new HTTPGetUserInfoResponse.nhanvat();
	private int m_maxHuaNguyen;
	private string m_duocHuaNguyenName;
	private HTTPDanhSachPhanThuongResponse m_response = new HTTPDanhSachPhanThuongResponse();


	/// <summary>
	/// Half width of the spin ellipse; Start rescales it by GameFrame's x scale over 750, so a
	/// scale of 750 keeps 250 and 375 gives 125.
	/// </summary>
	float BAN_TRUC_LON = 250f;
	
	/// <summary>
	/// The spin outcome. Its value indexes both m_animAvatar and ROUNDS, so the order must match
	/// the avatar setup in UpdateHuaNguyen.
	/// </summary>
	public enum EKetQuaHN
	{
		EKQ_1HON = 0,
		EKQ_5HON = 1,
		EKQ_10HON = 2,
		EKQ_HON_MOI = 3,
	};
	
	/// <summary>
	/// Local position the fireball starts from when the last quarter turn begins.
	/// </summary>
	Vector3 START_POS = new Vector3(480f, 370f, 0f);
	
	/// <summary>
	/// Turns to spin per outcome: two full turns plus the quarter turns that carry that outcome's
	/// avatar from its start slot to the bottom slot. For example, 2.5 for avatar 0, which starts
	/// at the top and needs half a turn, and 2.0 for avatar 2, which starts at the bottom.
	/// </summary>
	float[] ROUNDS = {2.5f, 2.25f, 2.0f, 2.75f};

	//-------------- Anim control ---------------------
	public GameObject m_hightLightSprite;
	public GameObject m_fireballSprite;
	public List<NhanVatAvatar> m_animAvatar;

	float m_numRound; // so vong quay
	/// <summary>
	/// Turns completed by the tracker point, raised in steps of 0.25 by DoElip; the spin runs while
	/// it is below m_numRound.
	/// </summary>
	float m_currentRound;
	/// <summary>
	/// Tracker point on the ellipse (m_banTrucLon is x, m_banTrucNho is y) that only counts turns
	/// and is never drawn.
	/// </summary>
	float m_banTrucNho;
	float m_banTrucLon;
	float m_currentSpeed;

	/// <summary>
	/// Seconds left before EndAnim; a positive value means the countdown is running.
	/// </summary>
	float m_delayEndAnim;

	/// <summary>
	/// While true, Update moves the fireball toward the result avatar each frame.
	/// </summary>
	bool m_enableFireBall = false;

	private EKetQuaHN m_ketQuaHuaNguyen;
	
	// Use this for initialization
	void Start () 
	{
		GameObject gf = GameObject.Find("GameFrame");
		if (gf)
		{
			BAN_TRUC_LON = gf.transform.localScale.x * BAN_TRUC_LON / 750f;
		}

		m_pageDescLabel.text = Localization.instance.Get("KNHuaNguyenDesc");
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Spins only while the tracker is short of the target turn count; UpdateHuaNguyen resets
		// both to start a new spin.
		if (m_numRound > m_currentRound)
		{
			// calc speed
			m_currentSpeed += SPEED_RATE * Time.deltaTime;

			// calc pos
			float px, py;
			float scale = 1f;
			foreach(NhanVatAvatar a in m_animAvatar)
			{
				px = a.gameObject.transform.localPosition.x;
				py = a.gameObject.transform.localPosition.y;
				// Avatars are stepped without round counting; only the tracker call below changes
				// m_currentRound.
				DoElip(ref px, ref py);
				
				a.gameObject.transform.localPosition = new Vector3(px, py, a.gameObject.transform.localPosition.z);
				
				// Scale grows toward the bottom for depth: y = 120 gives 0.6, y = 0 gives 0.8, y =
				// -120 gives 1.0.
				scale = 0.6f + 0.4f * ((BAN_TRUC_NHO - py) / (BAN_TRUC_NHO * 2f));
				a.gameObject.transform.localScale = new Vector3(scale, scale, 1f);
			}
			// Stepped after the avatars, so the end and fireball checks in DoElip react to this
			// frame's quarter events.
			DoElip(ref m_banTrucLon, ref m_banTrucNho, true);
		}

		// Counts down the pause after the highlight appears, then calls EndAnim once when it
		// reaches zero.
		if (m_delayEndAnim > 0)
		{
			m_delayEndAnim -= Time.deltaTime;
			if (m_delayEndAnim <= 0f)
			{
				EndAnim();
			}
		}

		if (m_enableFireBall)
		{
			// move fireball to target -> finish
			Vector3 target = m_animAvatar[(int)m_ketQuaHuaNguyen].transform.localPosition;
			Vector3 move = target - m_fireballSprite.transform.localPosition;
			// Turns the offset into a step of 1500 units per second along it.
			move = (move / move.magnitude) * Time.deltaTime * 1500f;
			Vector3 v = m_fireballSprite.transform.localPosition + move;
			// Steps forward only while the new point stays short of the target; a non-positive dot
			// product means the step would pass it, so the fireball snaps onto the target instead.
			if (target != v && Vector3.Dot(target - m_fireballSprite.transform.localPosition, target-v) > 0f)
			{
				m_fireballSprite.transform.localPosition = v;
			}
			else
			{
				m_fireballSprite.transform.localPosition = target;
			}
		}
	}

	/// <summary>
	/// Moves one point along the ellipse x²/BAN_TRUC_LON² + y²/BAN_TRUC_NHO² = 1. In the upper half
	/// x grows and in the lower half it shrinks; an overshoot past either end is reflected back and
	/// moved to the other half. It takes a trial step, measures the straight distance covered, then
	/// redoes the step from the saved position with the x change scaled so that distance comes out
	/// near SPEED_RATE. With increaseRound set, it adds 0.25 turns at each end and at each crossing
	/// of x = 0.
	/// </summary>
	private void DoElip(ref float trucLon, ref float trucNho, bool increaseRound = false)
	{
		float sign = 0f;
		float save = trucLon;
		float Round = m_currentRound;

		// 400 units per second at y = 0, rising to 500 at the top and bottom.
		float eEE = (0.8f + Mathf.Abs(0.2f * trucNho / BAN_TRUC_NHO)) * MAX_SPEED;
		float speed = eEE * Time.deltaTime;

		Vector2 prePos = new Vector2(trucLon, trucNho);

		if (trucNho > 0f)
		{
			sign = 1f;

			trucLon += speed;
			// Keeps x off zero so the crossing test, which multiplies old and new x, always sees a
			// sign.
			trucLon = (trucLon == 0f) ? 0.1f : trucLon;
			
			if (trucLon > BAN_TRUC_LON)
			{
				trucLon = BAN_TRUC_LON - (trucLon - BAN_TRUC_LON);
				sign = -1f;
			}
		}
		else if (trucNho <= 0f)
		{
			sign = -1f;
			trucLon -= speed;
			trucLon = (trucLon == 0f) ? -0.1f : trucLon;

			if (trucLon < -BAN_TRUC_LON)
			{
				trucLon = -BAN_TRUC_LON - (trucLon + BAN_TRUC_LON);
				sign = 1f;
			}
		}

		// Puts the trial point back on the ellipse from its x, in the half chosen by sign.
		trucNho = sign * (float)Math.Sqrt(BAN_TRUC_NHO*BAN_TRUC_NHO * (1f - (trucLon*trucLon)/(BAN_TRUC_LON*BAN_TRUC_LON)));

		Vector2 newPos = new Vector2(trucLon, trucNho);
		// Example: with a frame time of 0.02 at the top, the trial step is 10 units and the point
		// moves about 10, so the real x step becomes 10 × 37 / 10 = 37. Near the ends, where y
		// changes fast, the same trial covers more distance and the x step shrinks.
		speed *= SPEED_RATE / (newPos - prePos).magnitude;

		trucLon = prePos.x;
		trucNho = prePos.y;

		if (trucNho > 0f)
		{
			sign = 1f;
			
			trucLon += speed;
			trucLon = (trucLon == 0f) ? 0.1f : trucLon;
			
			if (trucLon > BAN_TRUC_LON)
			{
				trucLon = BAN_TRUC_LON - (trucLon - BAN_TRUC_LON);
				sign = -1f;

				if (increaseRound)
				{
					m_currentRound += 0.25f;
				}
			}
		}
		else if (trucNho <= 0f)
		{
			sign = -1f;
			trucLon -= speed;
			trucLon = (trucLon == 0f) ? -0.1f : trucLon;
			
			if (trucLon < -BAN_TRUC_LON)
			{
				trucLon = -BAN_TRUC_LON - (trucLon + BAN_TRUC_LON);
				sign = 1f;

				if (increaseRound)
				{
					m_currentRound += 0.25f;
				}
			}
		}

		// Old and new x of opposite sign means the point crossed the top or bottom of the ellipse.
		if (increaseRound && (save*trucLon) < 0f)
		{
			m_currentRound += 0.25f;
		}

		// Target reached: place the highlight on the result avatar and start the end delay. Update
		// stops stepping from the next frame, because the spin condition no longer holds.
		if (m_currentRound >= m_numRound)
		{
			// HightLight

			m_delayEndAnim = DELAY_END_ANIM;
			m_hightLightSprite.transform.localPosition = m_animAvatar[(int)m_ketQuaHuaNguyen].transform.localPosition;
			m_hightLightSprite.SetActive(true);
		}
		else if (m_numRound - m_currentRound == 0.25f && Round != m_currentRound)
		{
			// Only the tracker call can change the round count during a call, so this fires on the
			// quarter event that leaves exactly 0.25 turns; the flag keeps the fireball from being
			// restarted.
			if (!m_enableFireBall)
			{
				m_fireballSprite.SetActive(true);
				m_fireballSprite.transform.localPosition = START_POS;
				m_enableFireBall = true;
			}
		}

		// Final y from the scaled step; the caller gets both coordinates back through the ref
		// parameters.
		trucNho = sign * (float)Math.Sqrt(BAN_TRUC_NHO*BAN_TRUC_NHO * (1f - (trucLon*trucLon)/(BAN_TRUC_LON*BAN_TRUC_LON)));
	}

	/// <summary>
	/// Runs once when the end delay runs out; the popup shows the response UpdateHuaNguyen stored.
	/// </summary>
	private void EndAnim()
	{
		m_enableFireBall = false;
		m_animScene.SetActive(false);
		m_huaNguyenScene.SetActive(true);

		DanhSachPhanThuongPopup.Create(Localization.instance.Get("KNHuaNguyenDSPTLabel"), 
		                               Localization.instance.Get("KNHuaNguyenDSPTDesc"), 
		                               m_response);
	}

	/// <summary>
	/// A zero id means no character was passed, so the id saved under NhanVatHuaNguyenID is reused
	/// if it still names an owned character whose config has a non-empty wish target. Otherwise the
	/// screen is set up with no character. A null config logs and returns without any setup.
	/// </summary>
	public void SyncWithNetworkData(int deTuID)
	{
		if (deTuID == 0)
		{
			deTuID = PlayerPrefs.GetInt("NhanVatHuaNguyenID", 0);

			if (deTuID > 0)
			{
				m_nhanVatHuaNguyen = HTTP.Instance.UserInfo.Data.NhanVat.Find(e => e.Id == deTuID);

				if (m_nhanVatHuaNguyen != null)
				{
					NhanVatCfg nvCfg = ConfigManager.instance.nhanVatCfgs[m_nhanVatHuaNguyen.Name];

					if (nvCfg == null)
					{
						Debug.Log("ERROR HuaNguyenPage:SyncWithNetworkData() khong tim duoc cfg name = " + m_nhanVatHuaNguyen.Name);
						return;
					}

					if (nvCfg.HuaNguyen.Length == 0)
					{
						deTuID = 0;
					}
				}
				else
				{
					deTuID = 0;
				}
			}
		}

		SetupGUI(deTuID);
	}

	/// <summary>
	/// With a positive id, shows that character's large avatar and the avatar of its configured
	/// wish target; with zero, hides them. In both cases it refreshes the cost display, token count
	/// and used/max counter, and shows the main scene.
	/// </summary>
	private void SetupGUI(int nhanVatHuaNguyenID)
	{
		if (nhanVatHuaNguyenID > 0)
		{
			m_nhanVatHuaNguyenID = nhanVatHuaNguyenID;
			
			m_nhanVatHuaNguyen = HTTP.Instance.UserInfo.Data.NhanVat.Find(e => e.Id == m_nhanVatHuaNguyenID);
			
			string fileName = "Textures/NhanVatAvatarTo/" + m_nhanVatHuaNguyen.Name + "_ava_to";
			// Loads the texture from Resources by character name, and MakePixelPerfect sizes it to
			// the texture. Tall ones (scale y of 510 or more) are then enlarged by 10% and others
			// by 25%.
			m_avatarTo.mainTexture = Resources.Load(fileName) as Texture;
			m_avatarTo.MakePixelPerfect();
			Vector3 scale = m_avatarTo.cachedTransform.localScale;
			if (scale.y >= 510f)
			{
				m_avatarTo.transform.localScale = new Vector3(scale.x * 1.10f, scale.y * 1.10f, scale.z);
			}
			else
			{
				m_avatarTo.transform.localScale = new Vector3(scale.x * 1.25f, scale.y * 1.25f, scale.z);
			}
			
			NhanVatCfg nvCfg = ConfigManager.instance.nhanVatCfgs[m_nhanVatHuaNguyen.Name];
			
			if (nvCfg == null)
			{
				Debug.Log("ERROR HuaNguyenPage:SyncWithNetworkData() khong tim duoc cfg name = " + m_nhanVatHuaNguyen.Name);
				return;
			}
			
			m_duocHuaNguyenName = nvCfg.HuaNguyen;
			
			m_nhanVatAvatar.Set(m_duocHuaNguyenName, false);

			m_avatarTo.gameObject.SetActive(true);
			m_nhanVatAvatar.gameObject.SetActive(true);
			m_duocHuaNguyenLabel.gameObject.SetActive(true);
		}
		else
		{
			m_nhanVatHuaNguyenID = 0;
			m_avatarTo.gameObject.SetActive(false);
			m_nhanVatAvatar.gameObject.SetActive(false);
			m_duocHuaNguyenLabel.gameObject.SetActive(false);
		}

		// A positive wish count means the next wish costs a token, so the token avatar and label
		// replace the free label.
		if (HTTP.Instance.UserInfo.Data.GiaTriThoiGian.HuaNguyen > 0)
		{
			m_otherAvatar.gameObject.SetActive(true);
			m_mienPhiLabel.gameObject.SetActive(false);
			m_baoDiepLabel.gameObject.SetActive(true);
		}
		else
		{
			m_otherAvatar.gameObject.SetActive(false);
			m_mienPhiLabel.gameObject.SetActive(true);
			m_baoDiepLabel.gameObject.SetActive(false);
		}

		HTTPGetUserInfoResponse.vatphamtieuthu vpTmp = HTTP.Instance.UserInfo.Data.VatPhamTieuThu.Find(e => e.Name == BAO_DIEP_NAME);
		if (vpTmp != null)
		{
			// Passes the token quantity, or -1 when the player holds no token.
			m_otherAvatar.Set(BAO_DIEP_NAME, false, 0, 0, -1, -1, -1, vpTmp.Quantity);
		}
		else
		{
			m_otherAvatar.Set(BAO_DIEP_NAME, false, 0, 0, -1, -1, -1, -1);
		}

		// The maximum wish count depends on the account's VIP level.
		m_maxHuaNguyen = ConfigManager.instance.GetHuaNguyenByVip(HTTP.Instance.UserInfo.Data.Account.Vip);
		m_soLanHuaNguyen.text = HTTP.Instance.UserInfo.Data.GiaTriThoiGian.HuaNguyen.ToString() + "/" + m_maxHuaNguyen.ToString();

		m_huaNguyenScene.SetActive(true);
		m_animScene.SetActive(false);
	}

	/// <summary>
	/// Checks, in order, that a character is chosen, that the wish count is below the maximum, and
	/// that a token exists once the count is above zero. A wish at count zero sends token id 0. The
	/// reply goes to HTTP.Instance.WaitForHuaNguyen.
	/// </summary>
	private void HuaNguyenClick()
	{
		if (m_nhanVatHuaNguyenID > 0)
		{
			if (HTTP.Instance.UserInfo.Data.GiaTriThoiGian.HuaNguyen < m_maxHuaNguyen)
			{
				int baoDiepID = 0;
				HTTPGetUserInfoResponse.vatphamtieuthu vpTmp = HTTP.Instance.UserInfo.Data.VatPhamTieuThu.Find(e => e.Name == BAO_DIEP_NAME);
				if (vpTmp != null)
				{
					baoDiepID = vpTmp.ID;
				}

				if (HTTP.Instance.UserInfo.Data.GiaTriThoiGian.HuaNguyen > 0 && baoDiepID == 0)
				{
					MessagePopup.Create("Đã hết Bảo điệp hứa nguyện");
					return;
				}

				HTTPEventHuaNguyenRequest r = new HTTPEventHuaNguyenRequest();
				r.SourceNhanVatId = m_nhanVatHuaNguyenID;
				r.BaoDiepId = baoDiepID;
				HTTP.Instance.HuaNguyen(r, HTTP.Instance.WaitForHuaNguyen);
			}
			else
			{
				MessagePopup.Create("Đã hết số lần hứa nguyện trong ngày");
			}
		}
		else
		{
			MessagePopup.Create("Chưa chọn nhân vật hứa nguyện");
		}
	}

	/// <summary>
	/// Takes the wish result, refreshes the counter and token display from the current user info,
	/// then starts the spin.
	/// </summary>
	public void UpdateHuaNguyen(HTTPDanhSachPhanThuongResponse response)
	{
		m_response = response;

		m_soLanHuaNguyen.text = HTTP.Instance.UserInfo.Data.GiaTriThoiGian.HuaNguyen.ToString() + "/" + m_maxHuaNguyen.ToString();

		HTTPGetUserInfoResponse.vatphamtieuthu vpTmp = HTTP.Instance.UserInfo.Data.VatPhamTieuThu.Find(e => e.Name == BAO_DIEP_NAME);
		if (vpTmp != null)
		{
			m_otherAvatar.Set(BAO_DIEP_NAME, false, 0, 0, -1, -1, -1, vpTmp.Quantity);
		}
		else
		{
			m_otherAvatar.Set(BAO_DIEP_NAME, false, 0, 0, -1, -1, -1, -1);
		}

		if (HTTP.Instance.UserInfo.Data.GiaTriThoiGian.HuaNguyen > 0)
		{
			m_otherAvatar.gameObject.SetActive(true);
			m_mienPhiLabel.gameObject.SetActive(false);
			m_baoDiepLabel.gameObject.SetActive(true);
		}
		else
		{
			m_otherAvatar.gameObject.SetActive(false);
			m_mienPhiLabel.gameObject.SetActive(true);
			m_baoDiepLabel.gameObject.SetActive(false);
		}

		//
		// Anim controller
		//
		m_ketQuaHuaNguyen = EKetQuaHN.EKQ_1HON;
		// Only the first HON_NHAN_VAT reward decides the outcome. A reward named after the wish
		// target gives EKQ_HON_MOI, and a count of 5 or 10 gives those outcomes. Any other reward,
		// or no such reward at all, keeps EKQ_1HON.
		foreach(HTTPDanhSachPhanThuongResponse.PhanThuong pt in response.PhanThuongList)
		{
			if (pt.Loai == HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.HON_NHAN_VAT)
			{
				if (pt.Name == m_duocHuaNguyenName) m_ketQuaHuaNguyen = EKetQuaHN.EKQ_HON_MOI;
				else if (pt.Count == 5) m_ketQuaHuaNguyen = EKetQuaHN.EKQ_5HON;
				else if (pt.Count == 10) m_ketQuaHuaNguyen = EKetQuaHN.EKQ_10HON;
				break;
			}
		}

		// Slot order must follow EKetQuaHN: the chosen character with counts 1, 5 and 10, then the
		// wish target.
		m_animAvatar[0].Set(m_nhanVatHuaNguyen.Name, false, 1);
		m_animAvatar[1].Set(m_nhanVatHuaNguyen.Name, false, 5);
		m_animAvatar[2].Set(m_nhanVatHuaNguyen.Name, false, 10);
		m_animAvatar[3].Set(m_duocHuaNguyenName, false, 1);

		// Avatars start a quarter turn apart at top, right, bottom and left; the 0.1 values keep x
		// or y off zero so each starts on a definite half.
		m_animAvatar[0].gameObject.transform.localPosition = new Vector3(0.1f, BAN_TRUC_NHO, -1f);
		m_animAvatar[1].gameObject.transform.localPosition = new Vector3(BAN_TRUC_LON, 0.1f, -1f);
		m_animAvatar[2].gameObject.transform.localPosition = new Vector3(0.1f, -120f, -1f);
		m_animAvatar[3].gameObject.transform.localPosition = new Vector3(-BAN_TRUC_LON, 0.1f, -1f);

		m_numRound = ROUNDS[(int)m_ketQuaHuaNguyen];
		m_currentRound = 0f;
		m_currentSpeed = 0f;

		// The tracker starts at the top with avatar 0, so its turn count measures how far the ring
		// has turned.
		m_banTrucLon = 0.1f;
		m_banTrucNho = BAN_TRUC_NHO;

		m_hightLightSprite.SetActive(false);
		m_fireballSprite.SetActive(false);

		m_animScene.SetActive(true);
		m_huaNguyenScene.SetActive(false);
	}

	/// <summary>
	/// Opens team selection only if some owned character has a config with a wish target, and
	/// records this page on KyNgoForm first. A null config logs and returns without a message.
	/// </summary>
	private void ChonDeTuClick()
	{
		bool found = false;
		foreach(HTTPGetUserInfoResponse.nhanvat nv in HTTP.Instance.UserInfo.Data.NhanVat)
		{
			NhanVatCfg nvCfg = ConfigManager.instance.nhanVatCfgs[nv.Name];
			
			if (nvCfg == null)
			{
				Debug.Log("ERROR HuaNguyenPage:ChonDeTuClick() khong tim duoc cfg name = " + nv.Name);
				return;
			}
			
			if (nvCfg.HuaNguyen.Length > 0)
			{
				found = true;
				break;
			}
		}

		if (found)
		{
			KyNgoForm form = (KyNgoForm)GameManager.Instance.FormDictionary[FormName.KyNgoForm];
			form.LastActivePage = KyNgoButton.EKyNgoBtnType.EKN_HUA_NGUYEN;
			GameManager.Instance.ActiveForm = FormName.SelectIntoDoiHinhForm;
		}
		else
		{
			MessagePopup.Create(Localization.instance.Get("KNHuaNguyenKhongCoDeTu"));
		}
	}
}
