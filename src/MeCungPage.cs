using UnityEngine;
using System;
using System.Collections.Generic;

public class MeCungPage : MonoBehaviour {

	/***********************************************************
	 * PRIVATE
	 ***********************************************************/
	// Sieu quan trong
	private int ME_CUNG_SIZE = 0;

	/**
	 * GUI
	 **/
	// avatar chiem toan bo cac o trong me cung
	public GameObject m_listAvatarPanel = null;

	// obj object chua goc chieu avatar
	public GameObject m_ngonLuaObj = null;

	// mau quan cua panel
	public GameObject m_gateScene = null;

	// me cung panel
	public GameObject m_meCungScene = null;

	// goc chieu vao start button
	public GameObject m_startPanel = null;

	// version panel cai qua cua chest, key,...
	public GameObject m_itemPanel = null;

	public GameObject m_traPhiObj = null;

	// image qua
	public UISprite m_itemSprite = null;

	// so mau tang thêm
	public UILabel m_mienPhiLabel = null;

	public UILabel m_mauLabel = null;

	// so luot di con lai
	public UILabel m_luotLabel = null;

	// % mau con lai cua avatar chinh
	public UILabel m_sinhLucLabel = null;

	// hoi luot di can bao nhieu vang
	public UILabel m_vangHoiMauLabel = null;

	// ve cuoi can bao nhieu vang (vang dat gap nghin)
	public UILabel m_vangVeDichLabel = null;

	// hoi luot di can bao nhieu vang (vang dat gap nghin)
	public UILabel m_vangMuaLuotLabel = null;

	// vang hien tai cua user
	public UILabel m_vangHienTaiLabel = null;

	// clip avatar
	public UIPanel m_trangTriPanel = null;

	/**
	 * GAME
	 **/
	// thong tin me cung hien tai
	private HTTPMeCungInfo m_meCungInfo = new HTTPMeCungInfo();

	// thong tin tile map
	private int[,] m_mapTile;

	// So luong di con lai cua me cung
	private int m_luotDi;

	private HTTPMoveMeCungResponse m_moveResponse = new HTTPMoveMeCungResponse();

	// setup tu lan dau den gio
	private bool m_firstSetupGUI = false;

	// fire duoc hien thi
	private bool m_enableItem = false;

	// flag kiem tra coi fire da toi muc tieu chua
	private bool m_isMove = false;

	// flag bay avatar
	private bool m_isSetupAnim = false;

	// flag hien thi noti cua item
	private bool m_playAnimItem = false; 

	private bool m_startNewMeCung = false;

	private float m_delayStart = 0f;

	private float m_delayAnimItem = 0f;

	// vi tri hien tai cua ngon lua
	private Vector2 m_currentTile;
	
	// vi tri bat dau game cua ngon lua
	private Vector2 m_startTile; 

	//	 vi tri ket thuc game cua ngon lua
	private Vector2 m_endTile; 

	// vi tri ke tiep cua ngon lua
	private Vector3 m_nextPos; 

	// goc panel trai tren cua me cung
	private Vector3 m_topLeftPos;

	// goc panel phai duoi cua me cung
	private Vector3 m_botRightPos;
	
	// avatar cua map me cung
	private MeCungAvatar[,] m_mapMeCungAvatar;

	/**
	 * INSTANCE
	 **/
	// Public
	public float MAX_SPEED = 500f; // so lan di chuyen global

	public float DELAY_START = 0.3f; // so lan clip anim mac dinh trong global

	public float TILE_SIZE = 100; // size mac dinh cua me cung tile

	public float DELAY_ANIM_ITEM = 1.0f; // so lan clip anim mac dinh trong global

	public Vector3 FIRE_MIN_SIZE = new Vector3(0.5f, 0.5f, 1f); // size mac dinh nhan thuong

	public Vector3 FIRE_MAX_SIZE = new Vector3(2f, 2f, 1f); // size mac dinh nhan thuong

	public Vector3 CENTER_POS = new Vector3(0, 15, 0); // toa do trung tam me cung

	// Private

	// cac avatar co the chen, duoc tong hop tu tile avatar hien tai
	private List<MeCungAvatar> m_listAvatarCanMove = new List<MeCungAvatar>();

	// Use this for initialization
	void Start () {
		if(m_trangTriPanel.clipping == UIDrawCall.Clipping.AlphaClip) {
			Vector4 tmp = m_trangTriPanel.clipRange;
			UIWidget baseRes = GameObject.Find("GameFrame").GetComponent<UIWidget>();
			tmp.z = tmp.z * baseRes.transform.localScale.x / 757f;
			m_trangTriPanel.clipRange = tmp;
		}
		
	}
	
	// Update is called once per frame
	void Update () {
		if(m_isMove) {
			UpdateNgonLua();
		}

		if(m_delayStart > 0) {
			m_delayStart -= Time.deltaTime;

			if(!m_isSetupAnim)
			{
				SetupAnim();
			}

			if(m_delayStart <= 0) {
				StartMeCung();
			}
		}

		if(m_delayAnimItem > 0) {
			m_delayAnimItem -= Time.deltaTime;
			if(m_delayAnimItem <= 0) {
				AnimItemFinish();
			}
		}
	}

	/**
	 * ESSENTIAL
	 **/
	/**
	 * @brief 		Dong bo du lieu voi networkdata
	 * @param
	 * @return		void
	 **/
	public void SyncWithNetworkData(bool fromBattle = false) {
		if(fromBattle && m_firstSetupGUI)	// Neu setup tu lan dau. 
		{
			UpdateGUI(m_meCungInfo);
		}
		else
		{
			HTTP.Instance.RequestMeCungInfo(HTTP.Instance.WaitForRequestMeCungInfo);
		}
	}

	public void UpdateEndBattleMeCung() {
		if(m_moveResponse.KetQuaTranDau.DoiThang != KetQuaTranDau.TeamEnum.Team1) {
			MessagePopup.Create(Localization.instance.Get("KNMeCungTamMaPopup"));
			UpdateGUI(m_meCungInfo);
		} else {
			MessagePopup.Create("Chưởng môn chiến thắng huyễn ảnh, sinh lực còn "+ m_meCungInfo.PhanTramHp.ToString() +" %");
		}
	}

	public void HandleNhanThuong(HTTPMoveMeCungResponse response) {
		UpdateGUI(response.MeCungInfo);
		if(response.DanhSachPhanThuong != null)
		{
			MeCungLatTheBaiPopup.instance.UpdateDSPT(response.DanhSachPhanThuong.PhanThuongList);
		}
	}

	public void HandleMove(HTTPMoveMeCungResponse response) {
		m_enableItem = true;
		m_meCungInfo = response.MeCungInfo;
		m_moveResponse = response;

		m_luotDi = m_meCungInfo.SoLuotDiConLai;
		m_luotLabel.text = "Lượt: " + m_luotDi.ToString();

		m_currentTile = new Vector2(m_meCungInfo.ViTriHienTai % ME_CUNG_SIZE, ME_CUNG_SIZE - (1 + Mathf.Floor((float)m_meCungInfo.ViTriHienTai / (float)ME_CUNG_SIZE)));
		m_mapTile[(int)m_currentTile.x, (int)m_currentTile.y] = m_meCungInfo.MeCungData[m_meCungInfo.ViTriHienTai];

		MoveFire();
	}

	/**
	* @brief 		Noti item o tile vua di vao
	* @param 
	* @return			
	*/ 
	private void AnimItemFinish() {

		int tileStyle = m_mapTile[(int)m_currentTile.x, (int)m_currentTile.y];

		if((KyNgoForm.CheckFlag(tileStyle, 14) || KyNgoForm.CheckFlag(tileStyle, 15) || KyNgoForm.CheckFlag(tileStyle, 16)) && m_moveResponse.KetQuaTranDau != null) {
			BattleForm battleform = GameManager.Instance.FormDictionary[FormName.BattleForm] as BattleForm;
			battleform.environment = BattleForm.EnvironmentBattle.MeCung;
			GameManager.Instance.ActiveForm = FormName.BattleForm;
			battleform.PlayGame(m_moveResponse.KetQuaTranDau);
		} else if( (KyNgoForm.CheckFlag(tileStyle, 5) ||
					KyNgoForm.CheckFlag(tileStyle, 6) ||
					KyNgoForm.CheckFlag(tileStyle, 7)) && m_moveResponse.DanhSachPhanThuong != null) {
			DanhSachPhanThuongPopup.Create (Localization.instance.Get ("KNDSPTRuongMeCungLabel"), Localization.instance.Get ("KNDSPTRuongMeCungDesc"), m_moveResponse.DanhSachPhanThuong);
		} else if( KyNgoForm.CheckFlag(tileStyle, 11) ||
					KyNgoForm.CheckFlag(tileStyle, 12) ||
					KyNgoForm.CheckFlag(tileStyle, 13)) {
			if(m_moveResponse.MeCungInfo.State == HTTPMeCungInfo.MeCungState.UNREGISTERED && m_moveResponse.MeCungInfo.PhanTramHp == 0) {
				MessagePopup.Create(Localization.instance.Get("KNMeCungBayPopup"));
				UpdateGUI(m_meCungInfo);
			} else {
				string noti = string.Empty;
				if(KyNgoForm.CheckFlag(tileStyle, 11)) {
					noti = "Chưởng môn dẫm phải bẫy, sinh lực còn "+ m_meCungInfo.PhanTramHp.ToString() +" %";
				} else if(KyNgoForm.CheckFlag(tileStyle, 12)) {
					noti = "Chưởng môn dẫm phải bẫy, sinh lực còn "+ m_meCungInfo.PhanTramHp.ToString() +" %";
				} else {
					noti = "Chưởng môn dẫm phải bẫy, sinh lực còn "+ m_meCungInfo.PhanTramHp.ToString() +" %";
				}
				MessagePopup.Create(noti);
			}
		} else if( KyNgoForm.CheckFlag(tileStyle, 8)) {
			MessagePopup.Create("Chưởng môn được hồi phục sinh lực, sinh lực còn "+ m_meCungInfo.PhanTramHp.ToString() +" %");
		} else if( KyNgoForm.CheckFlag(tileStyle, 9)) {
			MessagePopup.Create("Chưởng môn được hồi phục sinh lực, sinh lực còn "+ m_meCungInfo.PhanTramHp.ToString() +" %");
		} else if( KyNgoForm.CheckFlag(tileStyle, 10)) {
			MessagePopup.Create("Chưởng môn được hồi phục sinh lực, sinh lực còn "+ m_meCungInfo.PhanTramHp.ToString() +" %");
		} else if( KyNgoForm.CheckFlag(tileStyle, 17)) {
			MessagePopup.Create("Chưởng môn được tặng 1 lượt di chuyển");
		} else if( KyNgoForm.CheckFlag(tileStyle, 18)) {
			MessagePopup.Create("Chưởng môn được tặng 2 lượt di chuyển");
		}

		if(m_meCungInfo.SoLuotDiConLai <= 0) {
			MessagePopup.Create("Chưởng môn đã hết lượt di chuyển");
		}

		m_playAnimItem = false;
		m_sinhLucLabel.text = "Sinh lực đệ tử hiện tại: [FF2211]" + m_meCungInfo.PhanTramHp + "%[-]";
	}

	/**
	* @brief 		Hien thi fire o tile vua den
	* @param 
	* @return			
	*/ 
	private void SetItem(Vector2 tile) {

		int tileStyle = m_mapTile[(int)tile.x, (int)tile.y];

		if(m_mapMeCungAvatar[(int)tile.x, (int)tile.y] != null)
		{
			m_mapMeCungAvatar[(int)tile.x, (int)tile.y].Set(tileStyle, tile, false, false);
		}
		
		if(KyNgoForm.CheckFlag(tileStyle, 8) || KyNgoForm.CheckFlag(tileStyle, 9) || KyNgoForm.CheckFlag(tileStyle, 10)) {
			// Mau
			m_mauLabel.gameObject.SetActive(true);
		} else {
			m_mauLabel.gameObject.SetActive(false);
		}

		if(KyNgoForm.CheckFlag(tileStyle, 5)) {
			// Chet
			m_itemSprite.spriteName = "ruong dong";
		} else if( KyNgoForm.CheckFlag(tileStyle, 6)) {
			// Chet
			m_itemSprite.spriteName = "ruong bac";
		} else if( KyNgoForm.CheckFlag(tileStyle, 7)) {
			// Chet
			m_itemSprite.spriteName = "ruong vang";
		} else if( KyNgoForm.CheckFlag(tileStyle, 8)) {
			// Mau
			m_mauLabel.text = "+10%";
			m_itemSprite.spriteName = "hoi phuc";
		} else if( KyNgoForm.CheckFlag(tileStyle, 9)) {
			// Mau
			m_mauLabel.text = "+20%";
			m_itemSprite.spriteName = "hoi phuc";
		} else if( KyNgoForm.CheckFlag(tileStyle, 10)) {
			// Mau
			m_mauLabel.text = "+30%";
			m_itemSprite.spriteName = "hoi phuc";
		} else if( KyNgoForm.CheckFlag(tileStyle, 11)) {
			// Bay
			m_itemSprite.spriteName = "bay"; //no mau
		} else if( KyNgoForm.CheckFlag(tileStyle, 12)) {
			// Bay
			m_itemSprite.spriteName = "bay2"; //no nua mau
		} else if( KyNgoForm.CheckFlag(tileStyle, 13)) {
			// Bay
			m_itemSprite.spriteName = "bay3"; //die
		} else if( KyNgoForm.CheckFlag(tileStyle, 14)) {
			// Quai
			m_itemSprite.spriteName = "matquy1";
		} else if( KyNgoForm.CheckFlag(tileStyle, 15)) {
			// Quai
			m_itemSprite.spriteName = "matquy2";
		} else if( KyNgoForm.CheckFlag(tileStyle, 16)) {
			// Quai
			m_itemSprite.spriteName = "matquy3";
		} else if( KyNgoForm.CheckFlag(tileStyle, 17)) {
			// Luot
			m_itemSprite.spriteName = "1 lan di";
		} else if( KyNgoForm.CheckFlag(tileStyle, 18)) {
			// Luot
			m_itemSprite.spriteName = "2 lan di";
		} else {
			m_itemPanel.SetActive(false);
			return;
		}

		// Vi tri than tho
		float tileSizeX = (m_botRightPos.x - m_topLeftPos.x) / (ME_CUNG_SIZE - 1);
		float tileSizeY = (m_botRightPos.y - m_topLeftPos.y) / (ME_CUNG_SIZE - 1);
		Vector3 newPos = m_ngonLuaObj.transform.localPosition;
		newPos.x = tileSizeX * m_currentTile.x + m_topLeftPos.x;
		newPos.y = tileSizeY * m_currentTile.y + m_topLeftPos.y;
		newPos.z = -10;

		m_itemPanel.SetActive(true);
		m_itemPanel.transform.localPosition = newPos;

		TweenScale tweenScale = m_itemPanel.GetComponent<TweenScale>();
		tweenScale.from = FIRE_MIN_SIZE;
		tweenScale.to = FIRE_MAX_SIZE * 1.5f;
		m_itemPanel.transform.localScale = tweenScale.from;
		
		TweenScale.Begin(m_itemPanel, DELAY_ANIM_ITEM, tweenScale.to);
		
		TweenAlpha tweenAlpha = m_itemPanel.GetComponent<TweenAlpha>();
		tweenAlpha.from = 1f;  //Start alpha (current value)
		tweenAlpha.alpha = 1f;  //Start alpha (current value)
		tweenAlpha.to = 0f; //to alpha
		tweenAlpha.delay = DELAY_ANIM_ITEM / 2;
		TweenAlpha.Begin(m_itemPanel, DELAY_ANIM_ITEM / 2, 0f);
		
		TweenPosition tweenPosition = m_itemPanel.GetComponent<TweenPosition>();
		tweenPosition.from = newPos;
		tweenPosition.to = new Vector3(0, 0, -10);
		TweenPosition.Begin(m_itemPanel, DELAY_ANIM_ITEM, tweenPosition.to);

		m_playAnimItem = true;
		
		m_delayAnimItem = DELAY_ANIM_ITEM;

	}

	/**
	* @brief 			Di chuyen vi tri ngon lua
	* @param 
	* @return			
	*/ 
	private void UpdateNgonLua() {
		Vector3 tmp;
		Vector3 direction = m_nextPos - m_ngonLuaObj.transform.localPosition;
		direction = (direction / direction.magnitude) * MAX_SPEED * Time.deltaTime;
		tmp = m_ngonLuaObj.transform.localPosition + direction;
		if(m_nextPos != tmp && Vector3.Dot(m_nextPos - m_ngonLuaObj.transform.localPosition, m_nextPos - tmp) > 0) {
			m_ngonLuaObj.transform.localPosition = tmp;
		} else {
			m_ngonLuaObj.transform.localPosition = m_nextPos;
			m_isMove = false;

			if(m_meCungInfo.State == HTTPMeCungInfo.MeCungState.FINISH) {
				UpdateGUI(m_meCungInfo);
			} else {
				if(m_enableItem && m_mapTile[(int)m_currentTile.x, (int)m_currentTile.y] > 0) {
					SetItem(new Vector2(m_currentTile.x, m_currentTile.y));
				}
			}
		}
	}

	private void BackClick() {
		m_gateScene.SetActive(true);
		m_meCungScene.SetActive(false);
	}

	/**
	* @brief 		Replate avatar khi setup
	* @param
	* @return		void
	**/
	private void ReplateAvatar() {
		MeCungAvatar avatarControl;
		Vector3 newPos;
				
		float tileSizeX = (m_botRightPos.x - m_topLeftPos.x) / (ME_CUNG_SIZE - 1);
		float tileSizeY = (m_botRightPos.y - m_topLeftPos.y) / (ME_CUNG_SIZE - 1);

		for(int j = 0; j < ME_CUNG_SIZE; j++) {
			for(int i = 0; i < ME_CUNG_SIZE; i++) {
				avatarControl = m_mapMeCungAvatar[i, j];
				if(avatarControl) {
					newPos = new Vector3(m_topLeftPos.x + i * tileSizeX, m_topLeftPos.y + j * tileSizeY, -1);
					avatarControl.gameObject.transform.localPosition = newPos;
				}
			}
		}
	}

	/**
	* @brief 		Hien thi cac vi tri co the chen
	* @param
	* @return		void
	**/
	private void TurnLight() {
		MeCungAvatar avatarControl;
		Vector2 tile;

		for(int i = 0; i < ME_CUNG_SIZE; i++) { 
			for(int j = 0; j < ME_CUNG_SIZE; j++) {
				avatarControl = m_mapMeCungAvatar[i, j];
				if(avatarControl) {
					tile = new Vector2(i, j);

					if(tile != m_endTile && KyNgoForm.CheckFlag(m_mapTile[(int)tile.x, (int)tile.y], 0)){
						avatarControl.TurnLight();
					}
				}
			}
		}
	}
	
	/**
	* @brief 		Ve dich luon
	* @param 
	* @return	void
	*/ 
	private void VeDichClick() {
		if(m_isMove || m_playAnimItem) {
			return;
		}

		if(HTTP.Instance.UserInfo.CheckVang(m_meCungInfo.GiaFastEnd)) {
			HTTP.Instance.RequestFastEndMeCung(HTTP.Instance.WaitForRequestFastEndMeCung);
		}
	}

	/**
	* @brief 		Hoi sinh luc
	* @param
	* @return	void
	*/ 
	private void HoiMauClick() {
		if(m_isMove || m_playAnimItem) {
			return;
		}

		if(HTTP.Instance.UserInfo.CheckVang(m_meCungInfo.GiaHoiPhuc)) {
			HTTP.Instance.RequestHoiMauMeCung(HTTP.Instance.WaitForRequestHoiMauMeCung);
		}
	}

	/**
	* @brief 		Mua luot di
	* @param
	* @return	void
	*/ 
	private void MuaLuotClick() {
		if(m_isMove || m_playAnimItem) {
			return;
		}

		if(HTTP.Instance.UserInfo.CheckVang(m_meCungInfo.GiaMuaLuotDi)) {
			HTTP.Instance.RequestMuaLuotMeCung(HTTP.Instance.WaitForRequestMuaLuotMeCung);
		}
	}

	/**
	* @brief 		Kiem tra co the di chuyen duoc k ?
	* @param 
	* @return		bool
	*/ 
	private bool CanMove(Vector2 newTile, ref int tuong) {

		// Ô mớa mở, end game can move field
		if(KyNgoForm.CheckFlag(m_mapTile[(int)newTile.x, (int)newTile.y], 0) == false || (newTile == m_endTile)) {
			// Da co trong list, ko lien quan toi tuong
			foreach(MeCungAvatar avatar in m_listAvatarCanMove) {

				// Ô chưa di, neu nra thi chac chan co the di chuyen, ko quan tam den tuong
				if(avatar.GetCurrentTile() == newTile) {
					return true;
				}
			}

			// Kiem tra xem co phai la ke? ngon lua k ?
			Vector2 test = new Vector2(Mathf.Abs(m_currentTile.x - newTile.x), Mathf.Abs(m_currentTile.y - newTile.y));
			if(test == new Vector2(0, 1) || test == new Vector2(1, 0)) {
				if((m_currentTile.x - newTile.x) == 1) {
					tuong = 2;
					if(KyNgoForm.CheckFlag(m_mapTile[(int)m_currentTile.x, (int)m_currentTile.y], 1)) {
						MessagePopup.Create("Bên trái có tường, không đi được");
						return false;
					}					
				}
				else
				if((m_currentTile.x - newTile.x) == -1) {
					tuong = 1;
					if(KyNgoForm.CheckFlag(m_mapTile[(int)m_currentTile.x, (int)m_currentTile.y], 2)) {
						MessagePopup.Create("Bên phải có tường, không đi được");
						return false;
					}
				}
				else
				if((m_currentTile.y - newTile.y) == 1) {
					tuong = 4;
					if(KyNgoForm.CheckFlag(m_mapTile[(int)m_currentTile.x, (int)m_currentTile.y], 3)) {
						MessagePopup.Create("Bên trên có tường, không đi được");
						return false;
					}
				}
				else
				if((m_currentTile.y - newTile.y) == -1) {
					tuong = 3;
					if(KyNgoForm.CheckFlag(m_mapTile[(int)m_currentTile.x, (int)m_currentTile.y], 4)) {
						MessagePopup.Create("Bên dưới có tường, không đi được");
						return false;
					}
				}
			} else {
				MessagePopup.Create("Chỉ có thể mở ô liền kề ô đã mở");
			}
		} else {
			MessagePopup.Create("Ô này đã được mở");
		}
		return false;
	}

	/**
	* @brief 		Di chuyen ngon lua toi vi tri tiep theo
	* @param 
	* @return		void
	*/ 
	private void MoveFire() {
		float tileSizeX = (m_botRightPos.x - m_topLeftPos.x) / (ME_CUNG_SIZE - 1);
		float tileSizeY = (m_botRightPos.y - m_topLeftPos.y) / (ME_CUNG_SIZE - 1);
		Vector3 newPos = m_ngonLuaObj.transform.localPosition;
		newPos.x = tileSizeX * m_currentTile.x + m_topLeftPos.x;
		newPos.y = tileSizeY * m_currentTile.y + m_topLeftPos.y;
		newPos.z = -5;

		// check xem co vi tri nao da bi ngon lua khac den, insert vao va tat active
		CheckLightListAvatar(m_listAvatarCanMove);

		if(m_currentTile != m_endTile)
		{
			GetCanMoveAvatar(m_listAvatarCanMove, m_currentTile);
			SetLightAvatar(m_listAvatarCanMove, true);
		}
		
		m_nextPos = newPos;
		m_isMove = true;
	}

	/**
	* @brief 		Hien thi vi tri o tiep theo trong mang
	* @param 
	* @return		void
	*/ 
	private void OpenTile(Vector2 tile) {
		if(m_isMove || m_playAnimItem) {
			return;
		}
		
		int tmp = 0;
		if(CanMove(tile, ref tmp)) {
			MeCungAvatar avatarControl;
			avatarControl = m_mapMeCungAvatar[(int)tile.x, (int)tile.y];

			if(avatarControl) {
				if(m_luotDi > 0) {

					HTTPMoveMeCungRequest moveRequest = new HTTPMoveMeCungRequest();
					moveRequest.ViTriCanDen = ((ME_CUNG_SIZE  - 1 - (int)tile.y) * ME_CUNG_SIZE + (int)tile.x);
					HTTP.Instance.RequestMoveMeCung(moveRequest, HTTP.Instance.WaitForRequestMoveMeCung);
				} else {
					MessagePopup.Create("Đã hết lượt đi, mua thêm lượt để khám phá tiếp");
				}
			}
		}
	}

	/**
	* @brief 		Check xem co vi tri nao trong list co the duoc di chuyen hay bi avatar khac che mat
	* @param
	* @return	void
	**/
	private void CheckLightListAvatar(List<MeCungAvatar> listAvatar) {
		for(int i = 0; i < listAvatar.Count; i++) {
			if( listAvatar[i] != null && 
				listAvatar[i].GetCurrentTile() != m_endTile && 
				KyNgoForm.CheckFlag(listAvatar[i].GetTileStyle(), 0)) {
				listAvatar[i].SetLight(false);
				listAvatar.RemoveAt(i);
				--i;
			}
		}
	}

	/**
	* @brief 		Hien thi tat ca avatar trong list
	* @param
	* @return	void
	**/
	private void SetLightAvatar(List<MeCungAvatar> listAvatar, bool isVisible) {
		// Hien thi avatar
		for(int i = 0; i < listAvatar.Count; i++) {
			if(listAvatar[i] != null ) {
				listAvatar[i].SetLight(isVisible);
			}
		}
	}

	/**
	* @brief 		Lay vi tri avatar co the di chuyen duoc
	* @param
	* @return	void
	**/
	private void GetCanMoveAvatar(List<MeCungAvatar> listAvatar, Vector2 tile) {
		// hien thi ben trai, buoc sang ok
		if(tile.x - 1 >= 0) {

			if(	KyNgoForm.CheckFlag(m_mapTile[(int)tile.x - 1, (int)tile.y], 0) == false ||
				(new Vector2(tile.x - 1, tile.y)) == m_endTile) {
				if(KyNgoForm.CheckFlag(m_mapTile[(int)tile.x, (int)tile.y], 1) == false) {
					listAvatar.Add(m_mapMeCungAvatar[(int)tile.x - 1, (int)tile.y]);
				}
			}
		}
		// hien thi ben phai, buoc sang ok
		if(tile.x + 1 < ME_CUNG_SIZE) {

			if( KyNgoForm.CheckFlag(m_mapTile[(int)tile.x + 1, (int)tile.y], 0) == false ||
				(new Vector2(tile.x + 1, tile.y)) == m_endTile) {
				if(KyNgoForm.CheckFlag(m_mapTile[(int)tile.x, (int)tile.y], 2) == false) {
					listAvatar.Add(m_mapMeCungAvatar[(int)tile.x + 1, (int)tile.y]);
				}
			}
		}
		// hien thi ben tren, buoc sang ok
		if(tile.y - 1 >= 0) {

			if(	KyNgoForm.CheckFlag(m_mapTile[(int)tile.x, (int)tile.y - 1], 0) == false ||
				(new Vector2(tile.x, tile.y - 1)) == m_endTile) {
				if(KyNgoForm.CheckFlag(m_mapTile[(int)tile.x, (int)tile.y], 3) == false) {
					listAvatar.Add(m_mapMeCungAvatar[(int)tile.x, (int)tile.y - 1]);
				}
			}
		}
		// hien thi ben duoi, buoc sang ok
		if(tile.y + 1 < ME_CUNG_SIZE) {

			if(	KyNgoForm.CheckFlag(m_mapTile[(int)tile.x, (int)tile.y + 1], 0) == false ||
				(new Vector2(tile.x, tile.y + 1)) == m_endTile) {
				if(KyNgoForm.CheckFlag(m_mapTile[(int)tile.x, (int)tile.y], 4) == false) {
					listAvatar.Add(m_mapMeCungAvatar[(int)tile.x, (int)tile.y + 1]);
				}
			}
		}
	}

	/**
	* @brief 		Lay vi tri cua tat ca avatar
	* @param
	* @return	void
	**/
	private void GetAllCanMoveAvatar(List<MeCungAvatar> listAvatar) {
		for(int i = 0; i < ME_CUNG_SIZE; i++) {
			for(int j = 0; j < ME_CUNG_SIZE; j++) {
				Vector2 tmp = new Vector2(i, j);
				if(tmp != m_endTile && KyNgoForm.CheckFlag(m_mapTile[i, j], 0))
				{	
					GetCanMoveAvatar(listAvatar, tmp);
				}
			}
		}
	}

	/**
	 * PUBLIC
	 **/

	/**
	* @brief 		Active gui ve vi tri cua me cung
	* @param 
	* @return	void
	*/ 
	public void UpdateGUI(HTTPMeCungInfo meCungInfo) {
		m_meCungInfo = meCungInfo;

		if(m_meCungInfo.State == HTTPMeCungInfo.MeCungState.STARTED) {
			// Kiem tra xem da setup lan dau chua
			if(!m_firstSetupGUI || m_startNewMeCung) {
				m_delayStart = DELAY_START;
				m_isSetupAnim = false;
			}

			// Hien me cung tile
			m_gateScene.SetActive(false);
			m_meCungScene.SetActive(true);

			// Hien tai dang o mac dinh
			m_itemPanel.SetActive(false);

			SetupGUI();
		} else {
			if(m_meCungInfo.GiaMuaLuotStartMeCung > 0) {			
				// Tra phi
				UILabel tmp = m_traPhiObj.GetComponentInChildren<UILabel>();
				if(tmp != null) {
					tmp.text = "Phí khám phá  " + m_meCungInfo.GiaMuaLuotStartMeCung.ToString();
				}
				m_mienPhiLabel.gameObject.SetActive(false);
				m_traPhiObj.SetActive(true);
			} else {
				// Mien phi
				m_mienPhiLabel.text = "Còn " + m_meCungInfo.SoLuotBatDauMeCungConLai.ToString() + " lượt khám phá";
				m_mienPhiLabel.gameObject.SetActive(true);
				m_traPhiObj.SetActive(false);
			}

			// De chon gate tu the bai. flag nay khi answer tinh sau
			m_startNewMeCung = true;

			// Hien gate
			m_gateScene.SetActive(true);
			m_meCungScene.SetActive(false);

			// Tat
			m_startPanel.SetActive(false);

			// Tat di item
			m_itemPanel.SetActive(false);

			// Neu la state finish thi hien thi nhan thuong sau khi hoan thanh me cung
			// Chu y trigger tran danh cung la state finish
			if(m_meCungInfo.State == HTTPMeCungInfo.MeCungState.FINISH) {
				MeCungLatTheBaiPopup.Create("Phần thưởng mê cung");
			}
		}
	}

	/**
	* @brief 		Active gui ve vi tri hien tai me cung
	* @param 
	* @return	void
	*/
	private void SetupGUI() {

		// Luot di
		m_luotDi = m_meCungInfo.SoLuotDiConLai;
		m_luotLabel.text = "Lượt: " + m_luotDi.ToString();

		// Sinh luc
		m_sinhLucLabel.text = "Sinh lực đệ tử hiện tại: [FF2211]" + m_meCungInfo.PhanTramHp + "%[-]";

		// Gia vang cac chuc nang
		m_vangVeDichLabel.text = m_meCungInfo.GiaFastEnd.ToString();
		m_vangMuaLuotLabel.text = m_meCungInfo.GiaMuaLuotDi.ToString();
		m_vangHoiMauLabel.text = m_meCungInfo.GiaHoiPhuc.ToString();
		m_vangHienTaiLabel.text = HTTP.Instance.UserInfo.Data.Account.Vang.ToString();

		ME_CUNG_SIZE = (int)Mathf.Sqrt((float)m_meCungInfo.MeCungData.Length);

		// Toa do hien tai
		Vector2 currentTile = new Vector2(m_meCungInfo.ViTriHienTai % ME_CUNG_SIZE, ME_CUNG_SIZE - (1 + Mathf.Floor((float)m_meCungInfo.ViTriHienTai / (float)ME_CUNG_SIZE)));

		// Kiem tra su khac nhau ve vi tri hien tai
		if(currentTile != m_currentTile) {
			m_delayStart = DELAY_START;
			m_isSetupAnim = false;
		}

		// Neu bat dau game hoac setup lan dau hoac vi tri hien tai khac nhau thi setup lai me cung
		if(!m_firstSetupGUI || m_startNewMeCung || currentTile != m_currentTile) {
			int tileStyle = 0;
			Vector3 pos = Vector3.zero;

			// Size me cung
			ME_CUNG_SIZE = (int)Mathf.Sqrt((float)m_meCungInfo.MeCungData.Length);
			m_mapTile = new int[ME_CUNG_SIZE, ME_CUNG_SIZE];

			if(!m_firstSetupGUI) {
				m_mapMeCungAvatar = new MeCungAvatar[ME_CUNG_SIZE, ME_CUNG_SIZE];
			}

			// Toa do bat dau, ket thuc
			m_endTile = new Vector2(ME_CUNG_SIZE - 1, 0);
			m_startTile = new Vector2(0, ME_CUNG_SIZE - 1);

			m_topLeftPos = new Vector3(	CENTER_POS.x - TILE_SIZE * (ME_CUNG_SIZE -1) / 2 + (ME_CUNG_SIZE + 1) / 2f,	// x
										CENTER_POS.y + TILE_SIZE * (ME_CUNG_SIZE -1) / 2 - (ME_CUNG_SIZE + 1) / 2f,	// y
										0);																			// z
			m_botRightPos = new Vector3(CENTER_POS.x + TILE_SIZE * (ME_CUNG_SIZE -1) / 2 - (ME_CUNG_SIZE + 1) / 2f,	// x
										CENTER_POS.y - TILE_SIZE * (ME_CUNG_SIZE -1) / 2 + (ME_CUNG_SIZE + 1) / 2f,	// y
										0);																			// z

			GameObject itemObj;
			MeCungAvatar avatarControl;
			
			float tileSizeX = (m_botRightPos.x - m_topLeftPos.x) / (ME_CUNG_SIZE - 1);
			float tileSizeY = (m_botRightPos.y - m_topLeftPos.y) / (ME_CUNG_SIZE - 1);

			// Avatar yet to move
			m_enableItem = false;
			m_isMove = false;
			m_playAnimItem = false;

			int index = 0;
			for(int j = ME_CUNG_SIZE - 1; j >= 0; j--) {
				for(int i = 0; i < ME_CUNG_SIZE; i++) {
					
					// Append tile chang mua cung map
					tileStyle = m_meCungInfo.MeCungData[index];
					
					Debug.Log(string.Format("{0}-{1}:{2}", i, j, tileStyle));
										
					// Tao avatar
					if(m_firstSetupGUI) {
						avatarControl = m_mapMeCungAvatar[i, j];
					} else {
						itemObj = (GameObject)Instantiate(Resources.Load("Prefab/GUI/MeCungAvatar"));
						avatarControl = itemObj.GetComponent<MeCungAvatar>();
						m_mapMeCungAvatar[i,j] = avatarControl;
					}
							
					// Start or end tile default, which has different
					if(new Vector2(i, j) == m_startTile) {
						// Change the tile style flag so that the tile generator can load correct texture
						tileStyle |= 1;
						avatarControl.Set(tileStyle, new Vector2(i, j), true, false);
					} else if(new Vector2(i, j) == m_endTile) {
						tileStyle |= 1;
						avatarControl.Set(tileStyle, new Vector2(i, j), false, true);
					} else {
						avatarControl.Set(tileStyle, new Vector2(i, j), false, false);
					}
					

					m_mapTile[i, j] = tileStyle;

					pos = new Vector3(	m_topLeftPos.x + i * tileSizeX,		// x
										m_topLeftPos.y + j * tileSizeY,		// y
										0);									// z

					avatarControl.gameObject.transform.parent = m_listAvatarPanel.transform;
					avatarControl.gameObject.transform.localScale = new Vector3(TILE_SIZE / 80, TILE_SIZE / 80, 1);
					avatarControl.gameObject.transform.localRotation = Quaternion.identity;
					avatarControl.gameObject.transform.localPosition = pos;
					avatarControl.gameObject.SetActive(false);
					avatarControl.OnClickAvatar = OpenTile;

					index++;
				}
			}

			m_currentTile = new Vector2(m_meCungInfo.ViTriHienTai % ME_CUNG_SIZE, ME_CUNG_SIZE - (1 + Mathf.Floor((float)m_meCungInfo.ViTriHienTai / (float)ME_CUNG_SIZE)));
			
			
			
			m_ngonLuaObj.SetActive(true);
			if(!m_firstSetupGUI || m_startNewMeCung) {
				m_startPanel.SetActive(true);
				m_ngonLuaObj.transform.localScale = FIRE_MAX_SIZE;
				m_ngonLuaObj.transform.localPosition = new Vector3(1, 1, -5);
			}

			m_listAvatarCanMove.Clear();
			GetAllCanMoveAvatar(m_listAvatarCanMove);

			m_firstSetupGUI = true;
			
			// Set lai flag start new mecung
			if(m_startNewMeCung) {
				m_startNewMeCung = false;
			}
		}		
	}
		
	/**
	* @brief 		Chon khu me cung
	* @param
	* @return		void
	**/
	private void KhamPhaClick() {
		if(m_meCungInfo.State == HTTPMeCungInfo.MeCungState.UNREGISTERED) {
			HTTP.Instance.RequestStartMeCung(HTTP.Instance.WaitForRequestStartMeCung);
		} else {
			UpdateGUI(m_meCungInfo);
		}
	}

	/**
	* @brief 		Thiet lap anim cho tile
	* @param
	* @return		void
	**/
	private void SetupAnim() {
		// Anim tile is here
		for(int j = 0; j < ME_CUNG_SIZE; j++) {
			for(int i = 0; i < ME_CUNG_SIZE; i++) {
				m_mapMeCungAvatar[i,j].gameObject.SetActive(true);
				m_mapMeCungAvatar[i,j].StartAnim(DELAY_START + i * 0.1f, 0.5f);
			}
		}

		m_isSetupAnim = true;
	}

	/**
	* @brief 		Start game me cung
	* @param
	* @return		void
	**/
	private void StartMeCung() {
		TweenScale tweenScale = m_ngonLuaObj.GetComponent<TweenScale>();
		tweenScale.from = FIRE_MAX_SIZE;
		tweenScale.to = FIRE_MIN_SIZE;
		m_ngonLuaObj.transform.localScale = tweenScale.from;
		TweenScale.Begin(m_ngonLuaObj, 1f, tweenScale.to);

		MoveFire();
		
		m_startPanel.SetActive(false);
	}

	/**
	 * PRIVATE
	 **/
	private int GetRanDomTileStyle(bool isOpen = false, int tuong = 0) {
		int tileStyle = 0;

		// Tile open random
		if(UnityEngine.Random.Range(1, 100) >= 75 || isOpen) {
			tileStyle |= 1;
			if(UnityEngine.Random.Range(1, 100) >= 50) {
				if(UnityEngine.Random.Range(1, 100) <= 25 && tuong != 1) {
					tileStyle |= 2;
				}
				if(UnityEngine.Random.Range(1, 100) <= 25 && tuong != 2) {
					tileStyle |= 4;
				}
				if(UnityEngine.Random.Range(1, 100) <= 25 && tuong != 3) {
					tileStyle |= 8;
				}
				if(UnityEngine.Random.Range(1, 100) <= 25 && tuong != 4) {
					tileStyle |= 16;
				}
			}

			int random = UnityEngine.Random.Range(1, 100);
			int oneInThree = UnityEngine.Random.Range(1, 100);
			if(random <= 20) {
				// Chet
				if(oneInThree <= 55) {
					tileStyle |= 32;
				} else if(oneInThree <= 85) {
					tileStyle |= 64;
				} else {
					tileStyle |= 128;
				}
			} else if(random <= 40) {
				// Mau
				if(oneInThree <= 55) {
					tileStyle |= 256;
				} else if(oneInThree <= 85) {
					tileStyle |= 512;
				} else {
					tileStyle |= 1024;
				}
			} else if(random <= 60) {
				// Bay
				if(oneInThree <= 55) {
					tileStyle |= 2048;
				} else if(oneInThree <= 85) {
					tileStyle |= 4096;
				} else {
					tileStyle |= 8192;
				}
			} else if(random <= 80) {
				// Quai
				if(oneInThree <= 55) {
					tileStyle |= 16384;
				} else if(oneInThree <= 85) {
					tileStyle |= 32768;
				} else {
					tileStyle |= 65536;
				}
			} else if(random <= 100) {
				// Buff luot di
				if(oneInThree <= 65) {
					tileStyle |= 131072;
				} else {
					tileStyle |= 262144;
				}
			}
		}

		return tileStyle;
	}
}
