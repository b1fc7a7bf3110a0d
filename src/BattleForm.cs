/*
 * Runs the battle screen for every game mode listed in EnvironmentBattle. On activation it hides
 * the main menu group, shows a background picked by the current environment, creates or reuses a
 * BattleReplayPanel from a Resources prefab, and restores the saved playback speed into
 * Time.timeScale. PlayGame hands a KetQuaTranDau to that panel, subscribes OnGameFinished and
 * starts playback with PlayGame or PlayGameDongNhan, depending on the mode. When playback ends,
 * OnGameFinished destroys the replay panel, dims the background, and either jumps to another form
 * or shows a result panel owned by this form. Those panels call back into OnCloseResultPanel,
 * OnReplayLastGame and OnXemDoiHinhDich, which read the matching HTTP.Instance response, so that
 * response must be filled before its mode is played.
 */
using System;
using UnityEngine;

public class BattleForm : BaseForm
{
	/// <summary>
	/// Each value's ordinal indexes backgroundName, so adding or reordering members must keep that
	/// array in step. Both have 21 entries now; for example, HuyetChien is ordinal 3 and maps to
	/// "huyet_chien_bkg".
	/// </summary>
	public enum EnvironmentBattle
	{
		GiangHo,
		TranhDoatTanChuong,
		LuanKiem,
		HuyetChien,
		ViTieuBao,
		DongNhan,
		NhiemVuDanhSon,
		BossDanhSon,
		DocCoCauBai,
		MeCung,
		KhaiThongKinhMach,
		KhauTac,
		MiniBoss,
		LienServerCaNhan,
		LienServerTapThe,
		CuopTieu,
		CuopTau,
		TongKimBoss,
		TongKimNguoiChoi,
		BatMon,
		LuanKiemLienCum
	}

	/// <summary>
	/// Shown in OnActive and hidden in OnDeactive. Its color is NormalColor while a battle plays
	/// and ResultColor while results are shown.
	/// </summary>
	public UISprite BackgroundSprite;

	/// <summary>
	/// The live replay child, or null when none exists. It is destroyed and nulled by
	/// OnGameFinished, OnDeactive and DanhNhanhHuyetChien.
	/// </summary>
	public BattleReplayPanel replayPanel;

	/// <summary>
	/// Set only when a Get*ResultPanel method instantiates a new prefab. A result panel found among
	/// existing children and reused is not recorded here.
	/// </summary>
	public UIPanel resultPanel;

	public UILabel SpeedLabel;

	/// <summary>
	/// The last replay data passed to PlayGame. Result handlers read its DoiThang, and
	/// OnReplayLastGame falls back to it for modes without their own cached response.
	/// </summary>
	private KetQuaTranDau _battleReplay;

	/// <summary>
	/// Must be set before OnActive or PlayGame. It chooses the background, the playback call, the
	/// result handler and where closing the result panel navigates.
	/// </summary>
	public BattleForm.EnvironmentBattle environment;

	/// <summary>
	/// Grey tint for the background while a result panel or popup is shown over it.
	/// </summary>
	private readonly Color ResultColor = new Color(0.6f, 0.6f, 0.6f);

	private readonly Color NormalColor = Color.white;

	/// <summary>
	/// Indexed directly by (int)environment with no bounds check, so an enum value past the last
	/// entry would throw IndexOutOfRangeException.
	/// </summary>
	private static readonly string[] backgroundName = new string[]
	{
		"giang_ho_19",
		"giang_ho_19",
		"giang_ho_19",
		"huyet_chien_bkg",
		"giang_ho_19",
		"dong_nhan (9)",
		"danh_son (2)",
		"danh_son (2)",
		"bg_khieu_chien_doc_co",
		"bg_khieu_chien_doc_co",
		"danh_son (2)",
		"lien_minh_bkg",
		"giang_ho_19",
		"giang_ho_19",
		"giang_ho_19",
		"giang_ho_19",
		"giang_ho_19",
		"giang_ho_19",
		"giang_ho_19",
		"giang_ho_19",
		"giang_ho_19"
	};

	/// <summary>
	/// Toggles between 1x and 2x. A stored value of 1 (the default when the key is missing) becomes
	/// 2; any other stored value, such as 2, becomes 1. The new value drives Time.timeScale, is
	/// saved under "battlespeed" and is shown as "2X" or "1X".
	/// </summary>
	public void OnChangeSpeed()
	{
		int @int = PlayerPrefs.GetInt("battlespeed", 1);
		int num = 1;
		if (@int == 1)
		{
			num = 2;
		}
		Time.timeScale = (float)num;
		PlayerPrefs.SetInt("battlespeed", num);
		this.SpeedLabel.text = string.Format("{0}X", num);
	}

	/// <summary>
	/// Prepares the form each time it becomes active. The order is: hide the menu, show the
	/// background, build the replay panel, hide the tutorial popup, then apply the saved speed.
	/// </summary>
	public override void OnActive()
	{
		base.OnActive();
		// The shared menu group stays hidden for the whole battle; OnDeactive turns it back on.
		if (Gm.menuGroup.activeInHierarchy)
		{
			Gm.menuGroup.SetActive(false);
		}
		// The sprite and color are assigned only when the background was inactive. If it was
		// already showing, they stay as they were until PlayGame sets them.
		if (this.BackgroundSprite != null && !this.BackgroundSprite.gameObject.activeInHierarchy)
		{
			this.BackgroundSprite.gameObject.SetActive(true);
			this.BackgroundSprite.spriteName = BattleForm.backgroundName[(int)this.environment];
			this.BackgroundSprite.color = this.NormalColor;
		}
		// Besides creating or reusing the replay panel, this also destroys any result panel left
		// from a previous battle.
		this.InstantiateBattlePanel();
		if (TutorialPopup.instance != null)
		{
			TutorialPopup.instance.Hide();
		}
		// Reapplies the saved speed so each battle starts at the last chosen rate. With nothing
		// saved, it starts at 1, showing "1X".
		int @int = PlayerPrefs.GetInt("battlespeed", 1);
		Time.timeScale = (float)@int;
		this.SpeedLabel.text = string.Format("{0}X", @int);
	}

	/// <summary>
	/// Tears the screen down: hides the background, restores normal time, shows the menu again and
	/// destroys the replay panel.
	/// </summary>
	public override void OnDeactive()
	{
		base.OnDeactive();
		if (this.BackgroundSprite != null)
		{
			this.BackgroundSprite.gameObject.SetActive(false);
		}
		// The speed-up is a global Time.timeScale, so it is put back to 1 here; otherwise every
		// other form would keep running at the battle speed.
		Time.timeScale = 1f;
		Gm.menuGroup.SetActive(true);
		if (this.replayPanel != null)
		{
			UnityEngine.Object.Destroy(this.replayPanel.gameObject);
		}
		this.replayPanel = null;
	}

	/// <summary>
	/// First destroys any tracked result panel, then returns the existing replay panel if there is
	/// one. Otherwise it loads the BattlePanel prefab, parents it under this form with a local
	/// scale of one, no rotation and zero position, and caches its BattleReplayPanel.
	/// </summary>
	private BattleReplayPanel InstantiateBattlePanel()
	{
		this.ReleaseResultPanel();
		if (this.replayPanel != null)
		{
			return this.replayPanel;
		}
		// The loaded asset is cast to GameObject, so the prefab must exist at this path; otherwise
		// the cast or a later access fails.
		GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefab/GUI/Battle/BattlePanel"));
		gameObject.transform.parent = base.transform;
		gameObject.transform.localScale = Vector3.one;
		gameObject.transform.localRotation = Quaternion.identity;
		gameObject.transform.localPosition = Vector3.zero;
		this.replayPanel = gameObject.GetComponent<BattleReplayPanel>();
		return this.replayPanel;
	}

	/// <summary>
	/// Starts playback of replayData in the current environment. isReplay is true when
	/// OnReplayLastGame calls it, which changes the playback call for DongNhan only.
	/// </summary>
	public void PlayGame(KetQuaTranDau replayData, bool isReplay = false)
	{
		// The panel may have been destroyed by OnGameFinished, so it is rebuilt here before use.
		if (this.replayPanel == null)
		{
			this.replayPanel = this.InstantiateBattlePanel();
		}
		if (this._battleReplay != replayData)
		{
			this._battleReplay = replayData;
		}
		// Resets the background to the current environment and undims it, because OnGameFinished
		// set ResultColor.
		this.BackgroundSprite.spriteName = BattleForm.backgroundName[(int)this.environment];
		this.BackgroundSprite.color = this.NormalColor;
		this.replayPanel.gameObject.SetActive(true);
		// For these six modes SetKetQua also receives a total from the config, looked up by the
		// player's DanhHieu, plus -1. Every other mode uses the one-argument overload.
		if (this.environment == BattleForm.EnvironmentBattle.GiangHo || this.environment == BattleForm.EnvironmentBattle.DongNhan || this.environment == BattleForm.EnvironmentBattle.HuyetChien || this.environment == BattleForm.EnvironmentBattle.BossDanhSon || this.environment == BattleForm.EnvironmentBattle.NhiemVuDanhSon || this.environment == BattleForm.EnvironmentBattle.KhauTac)
		{
			int danhHieuTotalKhiThe = ConfigManager.instance.GetDanhHieuTotalKhiThe(HTTP.Instance.UserInfo.Data.DanhHieu);
			this.replayPanel.SetKetQua(replayData, danhHieuTotalKhiThe, -1);
		}
		else
		{
			this.replayPanel.SetKetQua(replayData);
		}
		// The panel raises onGameFinished when playback ends, and OnGameFinished then destroys
		// that panel.
		this.replayPanel.onGameFinished += new System.Action(this.OnGameFinished);
		// On a replay, DongNhan uses PlayGameDongNhan and every other mode uses PlayGame, both
		// with -1f.
		if (isReplay)
		{
			if (this.environment == BattleForm.EnvironmentBattle.DongNhan)
			{
				this.replayPanel.PlayGameDongNhan(-1f);
			}
			else
			{
				this.replayPanel.PlayGame(-1f);
			}
		}
		else if (this.environment == BattleForm.EnvironmentBattle.DongNhan)
		{
			// The first playback of DongNhan is the only case here that passes 5f; all the other
			// branches pass -1f.
			this.replayPanel.PlayGameDongNhan(5f);
		}
		else if (this.environment == BattleForm.EnvironmentBattle.GiangHo)
		{
			// The mission record is found from the indices stored in BattleGiangHoResponse. A
			// missing record only logs an error, and playback still starts.
			int giangHoIdx = HTTP.Instance.BattleGiangHoResponse.giangHoIdx;
			int nhiemVuIdx = HTTP.Instance.BattleGiangHoResponse.nhiemVuIdx;
			HTTPNhiemVuGiangHoRecord nhiemVuGiangHo = HTTP.Instance.UserInfo.GetNhiemVuGiangHo(giangHoIdx, nhiemVuIdx);
			float timeEnableSkip = -1f;
			if (nhiemVuGiangHo == null)
			{
				EGDebug.LogError(string.Format("Can not get nhiem vu Info from giang ho {0}, nhiem vu {1}", giangHoIdx, nhiemVuIdx));
			}
			else if (nhiemVuGiangHo.S == 0)
			{
				timeEnableSkip = 600f;
			}
			else if (nhiemVuGiangHo.S == 1)
			{
				timeEnableSkip = 30f;
			}
			else if (nhiemVuGiangHo.S == 2)
			{
				timeEnableSkip = 15f;
			}
			this.replayPanel.PlayGame(-1f);
		}
		else if (this.environment == BattleForm.EnvironmentBattle.HuyetChien)
		{
			// The division is floating point and then truncated. For example, LastSao 20 gives 20
			// / 7.5 = 2.67, which becomes 2, and that value is compared with the profile Level.
			int num = (int)(HTTP.Instance.GetHuyetChienInfoResponse.Profile.LastSao / 7.5);
			int level = HTTP.Instance.GetHuyetChienInfoResponse.Profile.Level;
			if (level < num)
			{
				this.replayPanel.PlayGame(-1f);
			}
			else
			{
				this.replayPanel.PlayGame(-1f);
			}
		}
		else if (this.environment == BattleForm.EnvironmentBattle.LuanKiem || this.environment == BattleForm.EnvironmentBattle.TranhDoatTanChuong || this.environment == BattleForm.EnvironmentBattle.LuanKiemLienCum)
		{
			// DanhGiaTranDauToEnableSkip is run over the replay data before playback starts.
			float time = this.replayPanel.DanhGiaTranDauToEnableSkip(replayData);
			this.replayPanel.PlayGame(-1f);
		}
		else if (this.environment == BattleForm.EnvironmentBattle.NhiemVuDanhSon)
		{
			// The record lookup can return null; then timeEnableSkip2 keeps its default of 5f.
			int danhSonIdx = HTTP.Instance.NhiemVuDanhSonResponse.danhSonIdx;
			int nhiemVuIdx2 = HTTP.Instance.NhiemVuDanhSonResponse.nhiemVuIdx;
			HTTPNhiemVuDanhSonRecord nhiemVuDanhSon = HTTP.Instance.UserInfo.GetNhiemVuDanhSon(danhSonIdx, nhiemVuIdx2);
			float timeEnableSkip2 = 5f;
			if (nhiemVuDanhSon != null && nhiemVuDanhSon.R == 0)
			{
				timeEnableSkip2 = 600f;
			}
			this.replayPanel.PlayGame(-1f);
		}
		else if (this.environment == BattleForm.EnvironmentBattle.BossDanhSon)
		{
			// danhSonInfo may be null, in which case the default of 5f remains.
			int danhSonIdx2 = HTTP.Instance.BossDanhSonResponse.danhSonIdx;
			HTTPGetUserInfoResponse.danhson danhSonInfo = HTTP.Instance.UserInfo.GetDanhSonInfo(danhSonIdx2);
			float timeEnableSkip3 = 5f;
			if (danhSonInfo != null && danhSonInfo.HangBoss < 4)
			{
				timeEnableSkip3 = 600f;
			}
			this.replayPanel.PlayGame(-1f);
		}
		else if (this.environment == BattleForm.EnvironmentBattle.KhauTac)
		{
			this.replayPanel.PlayGame(-1f);
		}
		else if (this.environment == BattleForm.EnvironmentBattle.MiniBoss)
		{
			// MiniBoss, like TongKimBoss and DongNhan, plays through PlayGameDongNhan.
			this.replayPanel.PlayGameDongNhan(-1f);
		}
		else if (this.environment == BattleForm.EnvironmentBattle.MeCung)
		{
			this.replayPanel.PlayGame(-1f);
		}
		else if (this.environment == BattleForm.EnvironmentBattle.LienServerCaNhan)
		{
			this.replayPanel.PlayGame(-1f);
		}
		else if (this.environment == BattleForm.EnvironmentBattle.LienServerTapThe)
		{
		}
		else if (this.environment == BattleForm.EnvironmentBattle.CuopTieu)
		{
			this.replayPanel.PlayGame(-1f);
		}
		else if (this.environment == BattleForm.EnvironmentBattle.CuopTau)
		{
			this.replayPanel.PlayGame(-1f);
		}
		else if (this.environment == BattleForm.EnvironmentBattle.TongKimBoss)
		{
			this.replayPanel.PlayGameDongNhan(-1f);
		}
		else if (this.environment == BattleForm.EnvironmentBattle.TongKimNguoiChoi)
		{
			this.replayPanel.PlayGame(-1f);
		}
		else if (this.environment == BattleForm.EnvironmentBattle.BatMon)
		{
			this.replayPanel.PlayGame(-1f);
		}
		else
		{
			// Reached only by ViTieuBao, DocCoCauBai and KhaiThongKinhMach, the modes not named in
			// the branches above.
			float time2 = this.replayPanel.DanhGiaTranDauToEnableSkip(replayData);
			this.replayPanel.PlayGame(-1f);
		}
		// While a tutorial popup exists, the three bottom control groups are hidden. The prefab
		// must contain children with exactly these names, or FindChild returns null and the call
		// throws.
		if (TutorialPopup.instance != null)
		{
			this.replayPanel.transform.FindChild("Bottom").gameObject.SetActive(false);
			this.replayPanel.transform.FindChild("BottomRight").gameObject.SetActive(false);
			this.replayPanel.transform.FindChild("BottomLeft").gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Handler for the replay panel's onGameFinished event. It destroys the panel, dims the
	/// background and dispatches on environment: modes with their own result panel show it here,
	/// others switch forms and show popups, and LienServerTapThe just returns to LienServerForm.
	/// </summary>
	public void OnGameFinished()
	{
		if (this.replayPanel != null)
		{
			UnityEngine.Object.Destroy(this.replayPanel.gameObject);
			this.replayPanel = null;
		}
		// The dimmed background stays until OnCloseResultPanel restores NormalColor or PlayGame
		// runs again.
		this.BackgroundSprite.color = this.ResultColor;
		// Only GiangHo also advances the tutorial, after its result panel is shown.
		if (this.environment == BattleForm.EnvironmentBattle.GiangHo)
		{
			this.ShowGiangHoResult();
			if (TutorialPopup.instance != null)
			{
				TutorialPopup.instance.ShowNextTutorial();
			}
		}
		else if (this.environment == BattleForm.EnvironmentBattle.TranhDoatTanChuong)
		{
			this.ShowTranhDoatTanChuongResult();
		}
		else if (this.environment == BattleForm.EnvironmentBattle.LuanKiem)
		{
			this.ShowLuanKiemResult();
		}
		else if (this.environment == BattleForm.EnvironmentBattle.LuanKiemLienCum)
		{
			this.ShowLuanKiemResult();
		}
		else if (this.environment == BattleForm.EnvironmentBattle.HuyetChien)
		{
			this.ShowHuyetChienResult();
		}
		else if (this.environment == BattleForm.EnvironmentBattle.ViTieuBao)
		{
			this.ShowViTieuBaoResult();
		}
		else if (this.environment == BattleForm.EnvironmentBattle.DongNhan)
		{
			this.ShowDanhDongNhanResult();
		}
		else if (this.environment == BattleForm.EnvironmentBattle.NhiemVuDanhSon)
		{
			this.ShowDanhSonNhiemVuResult();
		}
		else if (this.environment == BattleForm.EnvironmentBattle.BossDanhSon)
		{
			this.ShowDanhSonBossResult();
		}
		else if (this.environment == BattleForm.EnvironmentBattle.DocCoCauBai)
		{
			this.ShowDocCoCauBaiResult();
		}
		else if (this.environment == BattleForm.EnvironmentBattle.MeCung)
		{
			this.ShowMeCungResult();
		}
		else if (this.environment == BattleForm.EnvironmentBattle.KhaiThongKinhMach)
		{
			this.ShowKhaiThongKinhMachResult();
		}
		else if (this.environment == BattleForm.EnvironmentBattle.KhauTac)
		{
			this.ShowDietKhauTacResult();
		}
		else if (this.environment == BattleForm.EnvironmentBattle.MiniBoss)
		{
			this.ShowDanhMiniBossResult();
		}
		else if (this.environment == BattleForm.EnvironmentBattle.LienServerCaNhan)
		{
			// The result popup is created only when the cross-server response is present;
			// otherwise the player is simply sent to LienServerForm.
			Gm.ActiveForm = FormName.LienServerForm;
			if (HTTP.Instance.TranDauCaNhanResponse != null)
			{
				LienServerCaNhanTranDauPopup.Create(HTTP.Instance.TranDauCaNhanResponse);
			}
		}
		else if (this.environment == BattleForm.EnvironmentBattle.LienServerTapThe)
		{
			Gm.ActiveForm = FormName.LienServerForm;
		}
		else if (this.environment == BattleForm.EnvironmentBattle.CuopTieu)
		{
			this.ShowCuopTieuResult();
		}
		else if (this.environment == BattleForm.EnvironmentBattle.CuopTau)
		{
			this.ShowCuopTauResult();
		}
		else if (this.environment == BattleForm.EnvironmentBattle.TongKimBoss || this.environment == BattleForm.EnvironmentBattle.TongKimNguoiChoi)
		{
			this.ShowTongKimResult();
		}
		else if (this.environment == BattleForm.EnvironmentBattle.BatMon)
		{
			this.ShowBatMonResult();
		}
	}

	/// <summary>
	/// Switches to DongNhanForm and resyncs it with network data. It then shows a reward list whose
	/// description is formatted with LastThuongTon from DanhDongNhanResponse.
	/// </summary>
	private void ShowDanhDongNhanResult()
	{
		Gm.ActiveForm = FormName.DongNhanForm;
		DongNhanForm dongNhanForm = Gm.FormDictionary[FormName.DongNhanForm] as DongNhanForm;
		dongNhanForm.SyncWithNetworkData();
		string content = string.Format(Localization.instance.Get("DongNhanThuongPopupDesc"), HTTP.Instance.DanhDongNhanResponse.LastThuongTon);
		DanhSachPhanThuongPopup.Create(Localization.instance.Get("DongNhanThuongPopupLabel"), content, HTTP.Instance.DanhDongNhanResponse.PhanThuong);
	}

	/// <summary>
	/// Uses ForceActiveForm instead of assigning ActiveForm. A DoiThang of 0 takes the success
	/// message; any other value takes the failure message.
	/// </summary>
	private void ShowKhaiThongKinhMachResult()
	{
		HTTP.Instance.GameMg.ForceActiveForm(FormName.DanTranForm);
		if (this._battleReplay.DoiThang == 0)
		{
			MessagePopup.Create("Khai thông huyệt đạo thành công!");
		}
		else
		{
			MessagePopup.Create("Khai thông huyệt đạo thất bại!");
		}
	}

	/// <summary>
	/// sucess is true only when DoiThang is 0. The flag goes to LuyenCongForm after it opens its
	/// VanTieu page.
	/// </summary>
	private void ShowCuopTieuResult()
	{
		bool sucess = false;
		if (this._battleReplay.DoiThang == 0)
		{
			sucess = true;
		}
		Gm.ActiveForm = FormName.LuyenCongForm;
		LuyenCongForm luyenCongForm = Gm.FormDictionary[FormName.LuyenCongForm] as LuyenCongForm;
		luyenCongForm.GoToVanTieuPage();
		luyenCongForm.ShowDSPTCuopTieu(sucess);
	}

	/// <summary>
	/// Shows a message chosen by DoiThang, where 0 is the success text, then returns to
	/// LuyenCongForm. The form reference obtained here is not used.
	/// </summary>
	private void ShowBatMonResult()
	{
		if (this._battleReplay.DoiThang == 0)
		{
			MessagePopup.Create("Khiêu chiến tâm ma thành công");
		}
		else
		{
			MessagePopup.Create("Khiêu chiến tâm ma thất bại");
		}
		Gm.ActiveForm = FormName.LuyenCongForm;
		LuyenCongForm luyenCongForm = Gm.FormDictionary[FormName.LuyenCongForm] as LuyenCongForm;
	}

	/// <summary>
	/// Passes DoiThang == 0 as the outcome to TongKimForm.SetGUI after switching to that form.
	/// </summary>
	private void ShowTongKimResult()
	{
		bool sucess = false;
		if (this._battleReplay.DoiThang == 0)
		{
			sucess = true;
		}
		Gm.ActiveForm = FormName.TongKimForm;
		TongKimForm tongKimForm = Gm.FormDictionary[FormName.TongKimForm] as TongKimForm;
		tongKimForm.SetGUI(sucess);
	}

	/// <summary>
	/// Same outcome rule as above. The ChuaDao page object is looked up on KyNgoForm and only used
	/// when it exists.
	/// </summary>
	private void ShowCuopTauResult()
	{
		bool sucess = false;
		if (this._battleReplay.DoiThang == 0)
		{
			sucess = true;
		}
		Gm.ActiveForm = FormName.KyNgoForm;
		KyNgoForm kyNgoForm = (KyNgoForm)Gm.FormDictionary[FormName.KyNgoForm];
		// Unity's bool conversion on a UnityEngine.Object is false for null and for destroyed
		// objects, so this skips a missing form.
		if (kyNgoForm)
		{
			GameObject objPage = kyNgoForm.GetObjPage(KyNgoButton.EKyNgoBtnType.EKN_CHUA_DAO);
			if (objPage)
			{
				ChuaDaoPage component = objPage.GetComponent<ChuaDaoPage>();
				component.ShowDSPTCuopTau(sucess);
			}
		}
	}

	/// <summary>
	/// Assigns ActiveForm only when it differs; the as-cast result is null-checked before updating
	/// the maze state.
	/// </summary>
	private void ShowMeCungResult()
	{
		if (HTTP.Instance.GameMg.ActiveForm != FormName.KyNgoForm)
		{
			HTTP.Instance.GameMg.ActiveForm = FormName.KyNgoForm;
		}
		KyNgoForm kyNgoForm = HTTP.Instance.GameMg.FormDictionary[FormName.KyNgoForm] as KyNgoForm;
		if (kyNgoForm != null)
		{
			kyNgoForm.UpdateEndBattleMeCung();
		}
	}

	/// <summary>
	/// Opens the MiniBoss page, refreshes it from MiniBossResponse, and shows rewards with
	/// LastThuongTon. The user data from the reward response is applied after the popup is created.
	/// </summary>
	private void ShowDanhMiniBossResult()
	{
		Gm.ActiveForm = FormName.LuyenCongForm;
		LuyenCongForm luyenCongForm = Gm.FormDictionary[FormName.LuyenCongForm] as LuyenCongForm;
		luyenCongForm.GoToMiniBossPage();
		luyenCongForm.UpdateMiniBossPage(HTTP.Instance.MiniBossResponse);
		string content = string.Format("Tổng sát thương {0}.\nChúc mừng chưởng môn nhận được:", HTTP.Instance.DanhMiniBossResponse.LastThuongTon);
		DanhSachPhanThuongPopup.Create("Khen thưởng diệt Boss", content, HTTP.Instance.DanhMiniBossResponse.PhanThuong);
		HTTP.Instance.UserInfo.UpdateData(HTTP.Instance.DanhMiniBossResponse.PhanThuong.UpdateUserInfo);
	}

	/// <summary>
	/// Same navigation pattern as ShowMeCungResult, but ends by showing the DocCo reward display.
	/// </summary>
	private void ShowDocCoCauBaiResult()
	{
		if (HTTP.Instance.GameMg.ActiveForm != FormName.KyNgoForm)
		{
			HTTP.Instance.GameMg.ActiveForm = FormName.KyNgoForm;
		}
		KyNgoForm kyNgoForm = HTTP.Instance.GameMg.FormDictionary[FormName.KyNgoForm] as KyNgoForm;
		if (kyNgoForm != null)
		{
			kyNgoForm.ShowPhanThuongDocCo();
		}
	}

	/// <summary>
	/// Same navigation pattern, ending with the DanhCuop reward display on KyNgoForm.
	/// </summary>
	private void ShowViTieuBaoResult()
	{
		if (HTTP.Instance.GameMg.ActiveForm != FormName.KyNgoForm)
		{
			HTTP.Instance.GameMg.ActiveForm = FormName.KyNgoForm;
		}
		KyNgoForm kyNgoForm = HTTP.Instance.GameMg.FormDictionary[FormName.KyNgoForm] as KyNgoForm;
		if (kyNgoForm != null)
		{
			kyNgoForm.ShowPhanThuongDanhCuop();
		}
	}

	/// <summary>
	/// Destroys the tracked result panel, if any, and clears the reference so the next
	/// Get*ResultPanel starts fresh.
	/// </summary>
	private void ReleaseResultPanel()
	{
		if (this.resultPanel != null)
		{
			UnityEngine.Object.Destroy(this.resultPanel.gameObject);
			this.resultPanel = null;
		}
	}

	/// <summary>
	/// Callback for a result panel's close event. It restores the background, destroys the tracked
	/// panel, then applies the server data for the mode and navigates. Modes not listed only undim
	/// and destroy.
	/// </summary>
	private void OnCloseResultPanel()
	{
		this.BackgroundSprite.color = this.NormalColor;
		if (this.resultPanel != null)
		{
			UnityEngine.Object.Destroy(this.resultPanel.gameObject);
			this.resultPanel = null;
		}
		if (this.environment == BattleForm.EnvironmentBattle.GiangHo)
		{
			this.UpdateGiangHoResult();
			Gm.ActiveForm = FormName.GiangHoForm;
		}
		else if (this.environment == BattleForm.EnvironmentBattle.TranhDoatTanChuong)
		{
			// Rewards and user data are applied before switching. LuyenCongForm then opens the
			// TanChuong page for the tenBiKip of the response.
			this.UpdateTanChuongResult();
			Gm.ActiveForm = FormName.LuyenCongForm;
			LuyenCongForm luyenCongForm = Gm.FormDictionary[FormName.LuyenCongForm] as LuyenCongForm;
			if (luyenCongForm != null)
			{
				luyenCongForm.GoToPageTanChuong(HTTP.Instance.TranhDoatTanChuongResponse.tenBiKip);
			}
		}
		else if (this.environment == BattleForm.EnvironmentBattle.LuanKiem)
		{
			// The same update routine serves both LuanKiem variants; it picks its response by
			// environment.
			this.UpdateLuanKiemResult();
			Gm.ActiveForm = FormName.LuanKiemForm;
		}
		else if (this.environment == BattleForm.EnvironmentBattle.LuanKiemLienCum)
		{
			this.UpdateLuanKiemResult();
			Gm.ActiveForm = FormName.LuanKiemLienCumForm;
		}
		else if (this.environment == BattleForm.EnvironmentBattle.HuyetChien)
		{
			// After applying rewards, the HuyetChien page is opened and refreshed from
			// GetHuyetChienInfoResponse, not from the battle response.
			this.UpdateHuyetChienResult();
			Gm.ActiveForm = FormName.LuyenCongForm;
			LuyenCongForm luyenCongForm2 = Gm.FormDictionary[FormName.LuyenCongForm] as LuyenCongForm;
			if (luyenCongForm2 != null)
			{
				luyenCongForm2.GoToHuyetChienPage();
				luyenCongForm2.UpdateHuyetChienPage(HTTP.Instance.GetHuyetChienInfoResponse);
			}
		}
		else if (this.environment == BattleForm.EnvironmentBattle.NhiemVuDanhSon)
		{
			this.UpdateDanhSonNhiemVuResult();
			Gm.ActiveForm = FormName.DanhSonForm;
		}
		else if (this.environment == BattleForm.EnvironmentBattle.BossDanhSon)
		{
			this.UpdateDanhSonBossResult();
			Gm.ActiveForm = FormName.DanhSonForm;
		}
		else if (this.environment == BattleForm.EnvironmentBattle.KhauTac)
		{
			// When IsKetThuc is set, the final results are requested asynchronously with
			// WaitForGetKetQuaKhauTacPopup as callback and the player goes to KhauTacForm.
			// Otherwise the player goes back to choosing an opponent.
			if (HTTP.Instance.DietKhauTacResponse.IsKetThuc)
			{
				HTTP.Instance.GetKetQuaKhauTac(new HTTP.OnRequest(HTTP.Instance.WaitForGetKetQuaKhauTacPopup));
				Gm.ActiveForm = FormName.KhauTacForm;
			}
			else
			{
				Gm.ActiveForm = FormName.DoiThuKhauTacForm;
			}
		}
	}

	/// <summary>
	/// Callback for the replay button of a result panel. It destroys the panel and replays from the
	/// stored response of the mode; other modes fall back to _battleReplay, and with that also null
	/// nothing plays.
	/// </summary>
	private void OnReplayLastGame()
	{
		UnityEngine.Object.Destroy(this.resultPanel.gameObject);
		this.resultPanel = null;
		if (this.environment == BattleForm.EnvironmentBattle.GiangHo)
		{
			this.PlayGame(HTTP.Instance.BattleGiangHoResponse.BattleReplay, true);
		}
		else if (this.environment == BattleForm.EnvironmentBattle.TranhDoatTanChuong)
		{
			this.PlayGame(HTTP.Instance.TranhDoatTanChuongResponse.BattleReplay, true);
		}
		else if (this.environment == BattleForm.EnvironmentBattle.LuanKiem)
		{
			this.PlayGame(HTTP.Instance.LuanKiemResponse.BattleReplay, true);
		}
		else if (this.environment == BattleForm.EnvironmentBattle.HuyetChien)
		{
			// Takes the last entry of the replay list; for example, a Count of 3 gives index 2. An
			// empty list gives index -1 and the access throws.
			int index = HTTP.Instance.DauHuyetChienResponse.BattleReplay.Count - 1;
			this.PlayGame(HTTP.Instance.DauHuyetChienResponse.BattleReplay[index], true);
		}
		else if (this._battleReplay != null)
		{
			this.PlayGame(this._battleReplay, true);
		}
	}

	/// <summary>
	/// Callback for viewing the enemy lineup. It requests data only when the stored enemy id is
	/// positive, so a zero or negative id does nothing. LuanKiemLienCum uses the cross-server
	/// request with the enemy's server id.
	/// </summary>
	private void OnXemDoiHinhDich()
	{
		if (this.environment == BattleForm.EnvironmentBattle.TranhDoatTanChuong)
		{
			int enemyId = HTTP.Instance.TranhDoatTanChuongResponse.enemyId;
			int botId = HTTP.Instance.TranhDoatTanChuongResponse.botId;
			if (enemyId > 0)
			{
				HTTP.Instance.DoiHinhDoiThu(new HTTP.OnRequest(HTTP.Instance.WaitForDoiHinhDoiThu), enemyId, botId);
			}
		}
		else if (this.environment == BattleForm.EnvironmentBattle.LuanKiem)
		{
			int enemyId2 = HTTP.Instance.LuanKiemResponse.EnemyId;
			int botId2 = HTTP.Instance.LuanKiemResponse.BotId;
			if (enemyId2 > 0)
			{
				HTTP.Instance.DoiHinhDoiThu(new HTTP.OnRequest(HTTP.Instance.WaitForDoiHinhDoiThu), enemyId2, botId2);
			}
		}
		else if (this.environment == BattleForm.EnvironmentBattle.LuanKiemLienCum)
		{
			int enemyId3 = HTTP.Instance.LuanKiemLienCumResponse.EnemyId;
			int botId3 = HTTP.Instance.LuanKiemLienCumResponse.BotId;
			int enemyServerID = HTTP.Instance.LuanKiemLienCumResponse.EnemyServerID;
			if (enemyId3 > 0)
			{
				HTTP.Instance.DoiHinhAccountLienServer(new HTTP.OnRequest(HTTP.Instance.WaitForDoiHinhAccountLienServer), enemyId3, enemyServerID);
			}
		}
	}

	/// <summary>
	/// Applies UpdateUserInfo, then makes one popup per reward item. The item's name is checked
	/// against the config tables in a fixed order, and the first match decides the popup kind.
	/// </summary>
	private void UpdateGiangHoResult()
	{
		HTTPBattleGiangHoResponse battleGiangHoResponse = HTTP.Instance.BattleGiangHoResponse;
		HTTP.Instance.UserInfo.UpdateData(battleGiangHoResponse.UpdateUserInfo);
		if (battleGiangHoResponse.Reward.Items != null)
		{
			for (int i = 0; i < battleGiangHoResponse.Reward.Items.Count; i++)
			{
				string name = battleGiangHoResponse.Reward.Items[i].Name;
				int soLuong = battleGiangHoResponse.Reward.Items[i].SoLuong;
				TrangBiCfg trangBiCfg = null;
				VoCongCfg voCongCfg = null;
				VatPhamTieuThuCfg vatPhamTieuThuCfg = null;
				NhanVatCfg nhanVatCfg = null;
				// A name present in several tables only gets the popup of the first table that
				// matches, in this order: equipment, VoCong, NhanVat, consumable.
				if (ConfigManager.instance.trangBiCfgs.TryGetValue(name, out trangBiCfg))
				{
					TrangBiPopup.CreateByName(Gm.LocalController.Get("RewardLabel"), name, 1, 0, -1, -1, 0, 0, 0, 0);
				}
				else if (ConfigManager.instance.voCongCfgs.TryGetValue(name, out voCongCfg))
				{
					VoCongPopup.CreateByName(Gm.LocalController.Get("RewardLabel"), name, 1, -1, -1, -1, 0);
				}
				else if (ConfigManager.instance.nhanVatCfgs.TryGetValue(name, out nhanVatCfg))
				{
					// NhanVat rewards are wrapped in a one-entry list typed HON_NHAN_VAT so the
					// generic reward popup can show them with SoLuong as the count.
					HTTPDanhSachPhanThuongResponse hTTPDanhSachPhanThuongResponse = new HTTPDanhSachPhanThuongResponse();
					HTTPDanhSachPhanThuongResponse.PhanThuong phanThuong = new HTTPDanhSachPhanThuongResponse.PhanThuong();
					phanThuong.Loai = HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.HON_NHAN_VAT;
					phanThuong.Name = name;
					phanThuong.Count = soLuong;
					hTTPDanhSachPhanThuongResponse.PhanThuongList.Add(phanThuong);
					DanhSachPhanThuongPopup.Create("Tàn hồn nhân vật", "Chúc mừng chưởng môn nhận được mảnh hồn tàn khuyết", hTTPDanhSachPhanThuongResponse);
				}
				else if (ConfigManager.instance.vatPhamTieuThuCfgs.TryGetValue(name, out vatPhamTieuThuCfg))
				{
					VatPhamTieuThuPopup.CreateByName(Gm.LocalController.Get("RewardLabel"), name);
				}
				else if (name.StartsWith("TC"))
				{
					// Replace changes every "TC" in the name, not only the prefix; for example,
					// "TC_05" becomes "VC_05". The popup appears only if that key exists in
					// voCongCfgs.
					string key = name.Replace("TC", "VC");
					VoCongCfg voCongCfg2 = null;
					if (ConfigManager.instance.voCongCfgs.TryGetValue(key, out voCongCfg2))
					{
						TanChuongPopup.CreateByName(key);
					}
				}
				else if (name == "ThuongNhanThanBi")
				{
					// The confirm callback opens KyNgoForm on its ThuongNhan page; the decline
					// action is null.
					MessageYNPopup.Create("Thương nhân thần bí xuất hiện", "Gặp gỡ", "Quay lại", delegate()
					{
						GameManager.Instance.ActiveForm = FormName.KyNgoForm;
						KyNgoForm kyNgoForm = GameManager.Instance.FormDictionary[FormName.KyNgoForm] as KyNgoForm;
						kyNgoForm.GoToPage(KyNgoButton.EKyNgoBtnType.EKN_THUONG_NHAN);
					}, null);
				}
				else
				{
					// Names that match none of the branches only produce a debug log; no popup is
					// shown.
					UnityEngine.Debug.Log("TODO: Khong co Popup cho do: " + name);
				}
			}
		}
	}

	/// <summary>
	/// Gets a GiangHo result panel, fresh or reused, and fills it from BattleGiangHoResponse.
	/// </summary>
	public void ShowGiangHoResult()
	{
		BattleGiangHoResultPanel giangHoResultPanel = this.GetGiangHoResultPanel();
		giangHoResultPanel.SetResult(HTTP.Instance.BattleGiangHoResponse);
	}

	/// <summary>
	/// Shared pattern of all Get*ResultPanel methods. It destroys the tracked panel at once, reuses
	/// a matching component already under this form, or else instantiates the prefab. Either way it
	/// wires the close and replay callbacks.
	/// </summary>
	private BattleGiangHoResultPanel GetGiangHoResultPanel()
	{
		if (this.resultPanel != null)
		{
			// DestroyImmediate is used instead of Destroy so the old panel is gone before
			// GetComponentInChildren searches; Destroy would leave it in place until the end of
			// the frame.
			UnityEngine.Object.DestroyImmediate(this.resultPanel.gameObject);
		}
		BattleGiangHoResultPanel componentInChildren = base.GetComponentInChildren<BattleGiangHoResultPanel>();
		if (componentInChildren != null)
		{
			componentInChildren.gameObject.SetActive(true);
			componentInChildren.onClosePanel += new System.Action(this.OnCloseResultPanel);
			componentInChildren.onReplayLastGame += new System.Action(this.OnReplayLastGame);
			return componentInChildren;
		}
		GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefab/GUI/Battle/GiangHoResultPanel"));
		gameObject.transform.parent = base.transform;
		gameObject.transform.localScale = Vector3.one;
		gameObject.transform.localRotation = Quaternion.identity;
		// A z of -2 offsets the result panel from the replay panel, which sits at local z 0.
		gameObject.transform.localPosition = new Vector3(0f, 0f, -2f);
		componentInChildren = gameObject.GetComponent<BattleGiangHoResultPanel>();
		componentInChildren.onClosePanel += new System.Action(this.OnCloseResultPanel);
		componentInChildren.onReplayLastGame += new System.Action(this.OnReplayLastGame);
		this.resultPanel = gameObject.GetComponent<UIPanel>();
		return componentInChildren;
	}

	/// <summary>
	/// When there are reward items, each VoCong item gets its own TanChuongPopup and consumables
	/// are collected into one list popup; other names are ignored. With no items, the DoatLai popup
	/// is shown with the enemy's data and the display name of the skill, or an empty string if it
	/// is not in the config.
	/// </summary>
	private void UpdateTanChuongResult()
	{
		HTTPBattleTranhCuopTanChuongResponse tranhDoatTanChuongResponse = HTTP.Instance.TranhDoatTanChuongResponse;
		HTTP.Instance.UserInfo.UpdateData(tranhDoatTanChuongResponse.UpdateUserInfo);
		if (tranhDoatTanChuongResponse.Reward.Items != null && tranhDoatTanChuongResponse.Reward.Items.Count > 0)
		{
			HTTPDanhSachPhanThuongResponse hTTPDanhSachPhanThuongResponse = new HTTPDanhSachPhanThuongResponse();
			for (int i = 0; i < tranhDoatTanChuongResponse.Reward.Items.Count; i++)
			{
				string name = tranhDoatTanChuongResponse.Reward.Items[i].Name;
				VoCongCfg voCongCfg = null;
				VatPhamTieuThuCfg vatPhamTieuThuCfg = null;
				if (ConfigManager.instance.voCongCfgs.TryGetValue(name, out voCongCfg))
				{
					TanChuongPopup.CreateByName(name);
				}
				else if (ConfigManager.instance.vatPhamTieuThuCfgs.TryGetValue(name, out vatPhamTieuThuCfg))
				{
					HTTPDanhSachPhanThuongResponse.PhanThuong phanThuong = new HTTPDanhSachPhanThuongResponse.PhanThuong();
					phanThuong.Name = name;
					phanThuong.Count = tranhDoatTanChuongResponse.Reward.Items[i].SoLuong;
					phanThuong.Loai = HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.VAT_PHAM_TIEU_THU;
					hTTPDanhSachPhanThuongResponse.PhanThuongList.Add(phanThuong);
				}
			}
			// The list popup is skipped when no item matched the consumable table, so VoCong-only
			// rewards show no empty list.
			if (hTTPDanhSachPhanThuongResponse.PhanThuongList.Count > 0)
			{
				DanhSachPhanThuongPopup.Create("Phần thưởng", "Chúc mừng chưởng môn may mắn thu được vật phẩm:", hTTPDanhSachPhanThuongResponse);
			}
		}
		else
		{
			VoCongCfg voCongCfg2 = null;
			if (ConfigManager.instance.voCongCfgs.TryGetValue(tranhDoatTanChuongResponse.tenBiKip, out voCongCfg2))
			{
				DoatLaiTanChuongPopup.Create(tranhDoatTanChuongResponse.enemyId, tranhDoatTanChuongResponse.botId, tranhDoatTanChuongResponse.tenHienThi, tranhDoatTanChuongResponse.tenBiKip, voCongCfg2.TenHienThi);
			}
			else
			{
				DoatLaiTanChuongPopup.Create(tranhDoatTanChuongResponse.enemyId, tranhDoatTanChuongResponse.botId, tranhDoatTanChuongResponse.tenHienThi, tranhDoatTanChuongResponse.tenBiKip, string.Empty);
			}
		}
	}

	/// <summary>
	/// Fills a TanChuong result panel from TranhDoatTanChuongResponse.
	/// </summary>
	public void ShowTranhDoatTanChuongResult()
	{
		TanChuongResultPanel tanChuongResultPanel = this.GetTanChuongResultPanel();
		tanChuongResultPanel.SetResult(HTTP.Instance.TranhDoatTanChuongResponse);
	}

	/// <summary>
	/// Same steps as GetGiangHoResultPanel, but also wires onXemDoiHinhDich so the panel can
	/// request the enemy lineup.
	/// </summary>
	private TanChuongResultPanel GetTanChuongResultPanel()
	{
		if (this.resultPanel != null)
		{
			UnityEngine.Object.DestroyImmediate(this.resultPanel.gameObject);
		}
		TanChuongResultPanel componentInChildren = base.GetComponentInChildren<TanChuongResultPanel>();
		if (componentInChildren != null)
		{
			componentInChildren.gameObject.SetActive(true);
			componentInChildren.onClosePanel += new System.Action(this.OnCloseResultPanel);
			componentInChildren.onReplayLastGame += new System.Action(this.OnReplayLastGame);
			componentInChildren.onXemDoiHinhDich += new System.Action(this.OnXemDoiHinhDich);
			return componentInChildren;
		}
		GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefab/GUI/Battle/TanChuongResultPanel"));
		gameObject.transform.parent = base.transform;
		gameObject.transform.localScale = Vector3.one;
		gameObject.transform.localRotation = Quaternion.identity;
		gameObject.transform.localPosition = new Vector3(0f, 0f, -2f);
		componentInChildren = gameObject.GetComponent<TanChuongResultPanel>();
		componentInChildren.onClosePanel += new System.Action(this.OnCloseResultPanel);
		componentInChildren.onReplayLastGame += new System.Action(this.OnReplayLastGame);
		componentInChildren.onXemDoiHinhDich += new System.Action(this.OnXemDoiHinhDich);
		this.resultPanel = gameObject.GetComponent<UIPanel>();
		return componentInChildren;
	}

	/// <summary>
	/// Every environment other than LuanKiem reads LuanKiemLienCumResponse. The user update is
	/// applied only when present. Rewards become a list with consumables by name and "KNB" as VANG
	/// with an empty name; other names are dropped.
	/// </summary>
	private void UpdateLuanKiemResult()
	{
		HTTPLuanKiemResponse hTTPLuanKiemResponse = null;
		if (this.environment == BattleForm.EnvironmentBattle.LuanKiem)
		{
			hTTPLuanKiemResponse = HTTP.Instance.LuanKiemResponse;
		}
		else
		{
			hTTPLuanKiemResponse = HTTP.Instance.LuanKiemLienCumResponse;
		}
		if (hTTPLuanKiemResponse.UpdateUserInfo != null)
		{
			HTTP.Instance.UserInfo.UpdateData(hTTPLuanKiemResponse.UpdateUserInfo);
		}
		if (hTTPLuanKiemResponse.Reward.Items != null && hTTPLuanKiemResponse.Reward.Items.Count > 0)
		{
			HTTPDanhSachPhanThuongResponse hTTPDanhSachPhanThuongResponse = new HTTPDanhSachPhanThuongResponse();
			for (int i = 0; i < hTTPLuanKiemResponse.Reward.Items.Count; i++)
			{
				string name = hTTPLuanKiemResponse.Reward.Items[i].Name;
				VatPhamTieuThuCfg vatPhamTieuThuCfg = null;
				if (ConfigManager.instance.vatPhamTieuThuCfgs.TryGetValue(name, out vatPhamTieuThuCfg))
				{
					HTTPDanhSachPhanThuongResponse.PhanThuong phanThuong = new HTTPDanhSachPhanThuongResponse.PhanThuong();
					phanThuong.Name = name;
					phanThuong.Count = hTTPLuanKiemResponse.Reward.Items[i].SoLuong;
					phanThuong.Loai = HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.VAT_PHAM_TIEU_THU;
					hTTPDanhSachPhanThuongResponse.PhanThuongList.Add(phanThuong);
				}
				else if (name == "KNB")
				{
					HTTPDanhSachPhanThuongResponse.PhanThuong phanThuong2 = new HTTPDanhSachPhanThuongResponse.PhanThuong();
					phanThuong2.Name = string.Empty;
					phanThuong2.Count = hTTPLuanKiemResponse.Reward.Items[i].SoLuong;
					phanThuong2.Loai = HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.VANG;
					hTTPDanhSachPhanThuongResponse.PhanThuongList.Add(phanThuong2);
				}
			}
			// The popup appears only when at least one item was recognised.
			if (hTTPDanhSachPhanThuongResponse.PhanThuongList.Count > 0)
			{
				DanhSachPhanThuongPopup.Create("Phần thưởng", "Chúc mừng chưởng môn may mắn thu được vật phẩm:", hTTPDanhSachPhanThuongResponse);
			}
		}
	}

	/// <summary>
	/// One panel type serves both LuanKiem variants; only the response passed to SetResult differs.
	/// </summary>
	public void ShowLuanKiemResult()
	{
		LuanKiemResultPanel luanKiemResultPanel = this.GetLuanKiemResultPanel();
		if (this.environment == BattleForm.EnvironmentBattle.LuanKiem)
		{
			luanKiemResultPanel.SetResult(HTTP.Instance.LuanKiemResponse);
		}
		else
		{
			luanKiemResultPanel.SetResult(HTTP.Instance.LuanKiemLienCumResponse);
		}
	}

	/// <summary>
	/// Same reuse-or-create steps as the other result panels, including the lineup callback.
	/// </summary>
	private LuanKiemResultPanel GetLuanKiemResultPanel()
	{
		if (this.resultPanel != null)
		{
			UnityEngine.Object.DestroyImmediate(this.resultPanel.gameObject);
		}
		LuanKiemResultPanel componentInChildren = base.GetComponentInChildren<LuanKiemResultPanel>();
		if (componentInChildren != null)
		{
			componentInChildren.gameObject.SetActive(true);
			componentInChildren.onClosePanel += new System.Action(this.OnCloseResultPanel);
			componentInChildren.onReplayLastGame += new System.Action(this.OnReplayLastGame);
			componentInChildren.onXemDoiHinhDich += new System.Action(this.OnXemDoiHinhDich);
			return componentInChildren;
		}
		GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefab/GUI/Battle/LuanKiemResultPanel"));
		gameObject.transform.parent = base.transform;
		gameObject.transform.localScale = Vector3.one;
		gameObject.transform.localRotation = Quaternion.identity;
		gameObject.transform.localPosition = new Vector3(0f, 0f, -2f);
		componentInChildren = gameObject.GetComponent<LuanKiemResultPanel>();
		componentInChildren.onClosePanel += new System.Action(this.OnCloseResultPanel);
		componentInChildren.onReplayLastGame += new System.Action(this.OnReplayLastGame);
		componentInChildren.onXemDoiHinhDich += new System.Action(this.OnXemDoiHinhDich);
		this.resultPanel = gameObject.GetComponent<UIPanel>();
		return componentInChildren;
	}

	/// <summary>
	/// Shows HuyetChien results without playing a replay. It destroys any replay panel, forces
	/// environment to HuyetChien, sets the dimmed HuyetChien background and opens the result panel
	/// from DauHuyetChienResponse.
	/// </summary>
	public void DanhNhanhHuyetChien()
	{
		if (this.replayPanel != null)
		{
			UnityEngine.Object.Destroy(this.replayPanel.gameObject);
			this.replayPanel = null;
		}
		this.environment = BattleForm.EnvironmentBattle.HuyetChien;
		this.BackgroundSprite.color = this.ResultColor;
		this.BackgroundSprite.spriteName = BattleForm.backgroundName[(int)this.environment];
		this.ShowHuyetChienResult();
	}

	/// <summary>
	/// A non-empty Reward string is shown as a consumable popup before the user data update is
	/// applied; a null or empty Reward shows nothing.
	/// </summary>
	private void UpdateHuyetChienResult()
	{
		HTTPDauHuyetChienResponse dauHuyetChienResponse = HTTP.Instance.DauHuyetChienResponse;
		if (!string.IsNullOrEmpty(dauHuyetChienResponse.Reward))
		{
			VatPhamTieuThuPopup.CreateByName(Localization.instance.Get("HuyetChienNhanDuocChiaKhoaPopup"), dauHuyetChienResponse.Reward);
		}
		if (dauHuyetChienResponse.UpdateUserInfo != null)
		{
			HTTP.Instance.UserInfo.UpdateData(dauHuyetChienResponse.UpdateUserInfo);
		}
	}

	public void ShowHuyetChienResult()
	{
		HuyetChienResultPanel huyetChienResultPanel = this.GetHuyetChienResultPanel();
		huyetChienResultPanel.SetResult(HTTP.Instance.DauHuyetChienResponse);
	}

	/// <summary>
	/// Same reuse-or-create steps, with only the close and replay callbacks.
	/// </summary>
	private HuyetChienResultPanel GetHuyetChienResultPanel()
	{
		if (this.resultPanel != null)
		{
			UnityEngine.Object.DestroyImmediate(this.resultPanel.gameObject);
		}
		HuyetChienResultPanel componentInChildren = base.GetComponentInChildren<HuyetChienResultPanel>();
		if (componentInChildren != null)
		{
			componentInChildren.gameObject.SetActive(true);
			componentInChildren.onClosePanel += new System.Action(this.OnCloseResultPanel);
			componentInChildren.onReplayLastGame += new System.Action(this.OnReplayLastGame);
			return componentInChildren;
		}
		GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefab/GUI/Battle/HuyetChienResultPanel"));
		gameObject.transform.parent = base.transform;
		gameObject.transform.localScale = Vector3.one;
		gameObject.transform.localRotation = Quaternion.identity;
		gameObject.transform.localPosition = new Vector3(0f, 0f, -2f);
		componentInChildren = gameObject.GetComponent<HuyetChienResultPanel>();
		componentInChildren.onClosePanel += new System.Action(this.OnCloseResultPanel);
		componentInChildren.onReplayLastGame += new System.Action(this.OnReplayLastGame);
		this.resultPanel = gameObject.GetComponent<UIPanel>();
		return componentInChildren;
	}

	/// <summary>
	/// Only applies UpdateUserInfo when the response carries it; this mode adds no reward popup
	/// here.
	/// </summary>
	private void UpdateDanhSonNhiemVuResult()
	{
		HTTPDanhNhiemVuDanhSonResponse nhiemVuDanhSonResponse = HTTP.Instance.NhiemVuDanhSonResponse;
		if (nhiemVuDanhSonResponse.UpdateUserInfo != null)
		{
			HTTP.Instance.UserInfo.UpdateData(nhiemVuDanhSonResponse.UpdateUserInfo);
		}
	}

	/// <summary>
	/// Applies user data, then lists every reward item. Only names starting with "VP_" are typed
	/// VAT_PHAM_TIEU_THU; other names keep the default Loai of a new PhanThuong.
	/// </summary>
	private void UpdateDanhSonBossResult()
	{
		HTTPDanhBossDanhSonResponse bossDanhSonResponse = HTTP.Instance.BossDanhSonResponse;
		if (bossDanhSonResponse.UpdateUserInfo != null)
		{
			HTTP.Instance.UserInfo.UpdateData(bossDanhSonResponse.UpdateUserInfo);
		}
		if (bossDanhSonResponse.Reward.Items != null && bossDanhSonResponse.Reward.Items.Count > 0)
		{
			HTTPDanhSachPhanThuongResponse hTTPDanhSachPhanThuongResponse = new HTTPDanhSachPhanThuongResponse();
			for (int i = 0; i < bossDanhSonResponse.Reward.Items.Count; i++)
			{
				HTTPDanhSachPhanThuongResponse.PhanThuong phanThuong = new HTTPDanhSachPhanThuongResponse.PhanThuong();
				BattleReward.ItemReward itemReward = bossDanhSonResponse.Reward.Items[i];
				phanThuong.Name = itemReward.Name;
				phanThuong.Count = itemReward.SoLuong;
				if (phanThuong.Name.StartsWith("VP_"))
				{
					phanThuong.Loai = HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.VAT_PHAM_TIEU_THU;
				}
				hTTPDanhSachPhanThuongResponse.PhanThuongList.Add(phanThuong);
			}
			DanhSachPhanThuongPopup.Create("Chúc mừng chưởng môn", "Nhận được phần thưởng", hTTPDanhSachPhanThuongResponse);
		}
	}

	/// <summary>
	/// NhiemVu and Boss results share DanhSonResultPanel; they differ only in the SetResult
	/// overload chosen by response type.
	/// </summary>
	public void ShowDanhSonNhiemVuResult()
	{
		DanhSonResultPanel danhSonResultPanel = this.GetDanhSonResultPanel();
		danhSonResultPanel.SetResult(HTTP.Instance.NhiemVuDanhSonResponse);
	}

	public void ShowDanhSonBossResult()
	{
		DanhSonResultPanel danhSonResultPanel = this.GetDanhSonResultPanel();
		danhSonResultPanel.SetResult(HTTP.Instance.BossDanhSonResponse);
	}

	/// <summary>
	/// Same reuse-or-create steps, with only the close and replay callbacks.
	/// </summary>
	private DanhSonResultPanel GetDanhSonResultPanel()
	{
		if (this.resultPanel != null)
		{
			UnityEngine.Object.DestroyImmediate(this.resultPanel.gameObject);
		}
		DanhSonResultPanel componentInChildren = base.GetComponentInChildren<DanhSonResultPanel>();
		if (componentInChildren != null)
		{
			componentInChildren.gameObject.SetActive(true);
			componentInChildren.onClosePanel += new System.Action(this.OnCloseResultPanel);
			componentInChildren.onReplayLastGame += new System.Action(this.OnReplayLastGame);
			return componentInChildren;
		}
		GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefab/GUI/Battle/DanhSonResultPanel"));
		gameObject.transform.parent = base.transform;
		gameObject.transform.localScale = Vector3.one;
		gameObject.transform.localRotation = Quaternion.identity;
		gameObject.transform.localPosition = new Vector3(0f, 0f, -2f);
		componentInChildren = gameObject.GetComponent<DanhSonResultPanel>();
		componentInChildren.onClosePanel += new System.Action(this.OnCloseResultPanel);
		componentInChildren.onReplayLastGame += new System.Action(this.OnReplayLastGame);
		this.resultPanel = gameObject.GetComponent<UIPanel>();
		return componentInChildren;
	}

	/// <summary>
	/// A panel is shown only when the response carries a replay. Without one, no panel appears and
	/// OnCloseResultPanel's KhauTac navigation is never triggered.
	/// </summary>
	public void ShowDietKhauTacResult()
	{
		if (HTTP.Instance.DietKhauTacResponse.BattleReplay != null)
		{
			KhauTacResultPanel khauTacResultPanel = this.GetKhauTacResultPanel();
			khauTacResultPanel.SetResult(HTTP.Instance.DietKhauTacResponse);
		}
	}

	/// <summary>
	/// Unlike the other result panels, only the close callback is wired, so this panel offers no
	/// replay or lineup action.
	/// </summary>
	private KhauTacResultPanel GetKhauTacResultPanel()
	{
		if (this.resultPanel != null)
		{
			UnityEngine.Object.DestroyImmediate(this.resultPanel.gameObject);
		}
		KhauTacResultPanel componentInChildren = base.GetComponentInChildren<KhauTacResultPanel>();
		if (componentInChildren != null)
		{
			componentInChildren.gameObject.SetActive(true);
			componentInChildren.onClosePanel += new System.Action(this.OnCloseResultPanel);
			return componentInChildren;
		}
		GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefab/GUI/Battle/KhauTacResultPanel"));
		gameObject.transform.parent = base.transform;
		gameObject.transform.localScale = Vector3.one;
		gameObject.transform.localRotation = Quaternion.identity;
		gameObject.transform.localPosition = new Vector3(0f, 0f, -2f);
		componentInChildren = gameObject.GetComponent<KhauTacResultPanel>();
		componentInChildren.onClosePanel += new System.Action(this.OnCloseResultPanel);
		this.resultPanel = gameObject.GetComponent<UIPanel>();
		return componentInChildren;
	}
}
