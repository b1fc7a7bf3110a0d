/*
 * Client-side calls for a group of lobby and battle server actions. Each Request method puts the
 * account id and access token onto a request object, serializes it with LitJson, appends an
 * endpoint path to LobbyURL or BattleURL, and passes it to SendRequest along with the caller's
 * reply handler. Every WaitFor coroutine yields on the WWW download, decrypts the body with the
 * shared aes instance and parses it into a typed response. It then either applies the result to
 * UserInfo and the forms or popups and calls OnRequestSuccess, or reports a server error code, an
 * unreadable body or a network error. Several handlers treat INVALID_DAOBANTAU specially: they
 * show a notice and chain RequestChuaDaoInfo so the island data is reloaded.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;

using LitJson;
using UnityEngine;

public partial class HTTP : MonoBehaviour
{
	/// <summary>
	/// Handles the LUYEN_KHI reply. request_code is used only to tag the success or failure
	/// callbacks, so it must match the request this coroutine is paired with.
	/// </summary>
	public IEnumerator WaitForLuyenKhi(WWW www)
	{
		HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.LUYEN_KHI;
		// Yielding the WWW suspends the coroutine until the download finishes. A null error
		// afterwards only means the transport worked; the server's own verdict comes from
		// ErrorCode below.
		yield return www;
		if (www.error == null)
		{
			// The body arrives encrypted, so it must be decrypted before LitJson can parse it.
			string json = aes.Decrypt(www.text);		
			HTTPLuyenKhiResponse response = JsonMapper.ToObject<HTTPLuyenKhiResponse> (json);
			// A null result means the decrypted text gave no object, which is reported as an
			// unreadable reply rather than a server error.
			if (response != null)
			{
				if (response.ErrorCode == HTTP_ERROR_CODE.OK)
				{
					// The new user data is applied before any view is refreshed below.
					UserInfo.UpdateData(response.UpdateUserInfo);
					// Only the form on screen is refreshed. VatPhamTieuThuForm gets the lighter
					// MiniSync, DanTranForm and AmKhiForm are re-activated through
					// ForceActiveForm, and any other active form is left as it is.
					if (GameMg.ActiveForm == FormName.VatPhamTieuThuForm)
                    {
						VatPhamTieuThuForm form = (VatPhamTieuThuForm) GameMg.FormDictionary[FormName.VatPhamTieuThuForm];
						form.MiniSync ();
					}
					else if (GameMg.ActiveForm == FormName.DanTranForm)
					{
                        GameMg.ForceActiveForm(FormName.DanTranForm);
                    }
					else if (GameMg.ActiveForm == FormName.AmKhiForm)
					{
                        GameMg.ForceActiveForm(FormName.AmKhiForm);
                    }
                    // LuyenAmKhiPopup.instance is used without a null check, so the popup must
                    // still exist when the reply arrives. TiemLucAdd is handed to it unchanged.
                    LuyenAmKhiPopup.instance.UpdateLuyenKhi(response.TiemLucAdd);
					OnRequestSuccess(request_code);
				}
				else
				{
					OnRequestFailByServerResult(request_code, response.ErrorCode, response.ErrorMsg);
				}
			}
			else
			{
				OnRequestFailByCantReadResult(request_code, www);
			}
		}
		else
		{
			OnRequestFailByNetwork(request_code, www);
		}
	}

	/// <summary>
	/// Request methods all follow one shape. The caller builds the request body, the server path is
	/// fixed here, and the reply handler is whatever waitFunc the caller passes, so the caller must
	/// pair it with the matching WaitFor coroutine (here WaitForThangKhi).
	/// </summary>
	public void RequestThangKhi(HTTPThangKhiRequest request, 
                                OnRequest waitFunc)
	{
		// Aid and Token are overwritten from UserInfo on every call, so callers need not set them,
		// and any values they did set are replaced.
		request.Aid = UserInfo.AID;
		request.Token = UserInfo.AccessToken;
		string json = JsonMapper.ToJson(request);
		string urlRequest = LobbyURL + "/ThangKhi";
		SendRequest (urlRequest, json, waitFunc);
	}

	public IEnumerator WaitForThangKhi (WWW www)
	{
		HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.THANG_KHI;
		yield return www;
		if (www.error == null)
		{
			string json = aes.Decrypt(www.text);		
			// This reply is a whole user-info object, so it is passed straight to UpdateData
			// rather than through a nested field.
			HTTPGetUserInfoResponse response = JsonMapper.ToObject<HTTPGetUserInfoResponse> (json);
			if (response != null)
			{
				if (response.ErrorCode == HTTP_ERROR_CODE.OK)
				{
					UserInfo.UpdateData (response);
					// The `as` cast yields null if the dictionary entry is not a ThangKhiForm, and
					// the next line dereferences it, so the form must be registered under that
					// name with that type.
					ThangKhiForm form = GameMg.FormDictionary [FormName.ThangKhiForm] as ThangKhiForm;
					// The GUI is redrawn and a fixed message popup is shown before the form is
					// re-activated.
					form.UpdateGUI (true);
					MessagePopup.Create ("Chúc mừng chưởng môn thăng hạng Ám khí thành công");
					// This goes through GameManager.Instance, while most handlers in this class
					// use GameMg.
					GameManager.Instance.ForceActiveForm (FormName.ThangKhiForm);
					OnRequestSuccess (request_code);
				}
				else
				{
					OnRequestFailByServerResult (request_code, response.ErrorCode, response.ErrorMsg);
				}
			}
			else
			{
				OnRequestFailByCantReadResult (request_code, www);
			}
		}
		else
		{
			OnRequestFailByNetwork (request_code, www);
		}
	}

	public void RequestEquipAmKhi (HTTPEquipAmKhiRequest request, 
                                 OnRequest waitFunc)
	{
		request.Aid = UserInfo.AID;
		request.Token = UserInfo.AccessToken;
		string json = JsonMapper.ToJson(request);
		string urlRequest = LobbyURL + "/EquipAmKhi";
		SendRequest (urlRequest, json, waitFunc);
	}

	public IEnumerator WaitForEquipAmKhi (WWW www)
	{
		HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.EQUIP_AM_KHI;
		yield return www;
		if (www.error == null)
		{
			string json = aes.Decrypt(www.text);		
			// Like ThangKhi, the reply is a full user-info object applied directly.
			HTTPGetUserInfoResponse response = JsonMapper.ToObject<HTTPGetUserInfoResponse> (json);
			if (response != null)
			{
				if (response.ErrorCode == HTTP_ERROR_CODE.OK)
				{
                    UserInfo.UpdateData (response);
                    // After equipping, DanTranForm is always re-activated, whichever form is on
                    // screen.
                    GameMg.ForceActiveForm(FormName.DanTranForm);
					OnRequestSuccess (request_code);
				}
				else
				{
					OnRequestFailByServerResult (request_code, response.ErrorCode, response.ErrorMsg);
				}
			}
			else
			{
				OnRequestFailByCantReadResult (request_code, www);
			}
		}
		else
		{
			OnRequestFailByNetwork (request_code, www);
		}
	}

	public void RequestEndBoiDuongAK (HTTPEndBoiDuongAKRequest request, 
								   OnRequest waitFunc)
	{
		request.Aid = UserInfo.AID;
		request.Token = UserInfo.AccessToken;
		string json = JsonMapper.ToJson(request);
		string urlRequest = LobbyURL + "/EndBoiDuongAmKhi";
		SendRequest (urlRequest, json, waitFunc);
	}

	public IEnumerator WaitForEndBoiDuongAK (WWW www)
	{
		HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.END_BOI_DUONG_AK;
		yield return www;
		if (www.error == null)
		{
			string json = aes.Decrypt(www.text);		
			// The end reply also uses HTTPGetUserInfoResponse; on success AmKhiBoiDuongForm is
			// forced active so it redraws from the updated UserInfo.
			HTTPGetUserInfoResponse response = JsonMapper.ToObject<HTTPGetUserInfoResponse> (json);
			if (response != null)
			{
				if (response.ErrorCode == HTTP_ERROR_CODE.OK)
				{
					UserInfo.UpdateData (response);
                    GameManager.Instance.ForceActiveForm(FormName.AmKhiBoiDuongForm);
					OnRequestSuccess (request_code);
				}
				else
				{
					OnRequestFailByServerResult (request_code, response.ErrorCode, response.ErrorMsg);
				}
			}
			else
			{
				OnRequestFailByCantReadResult (request_code, www);
			}
		}
		else
		{
			OnRequestFailByNetwork (request_code, www);
		}
	}

	public void RequestStartBoiDuongAK (HTTPStartBoiDuongAKRequest request, 
									 OnRequest waitFunc)
	{
		request.Aid = UserInfo.AID;
		request.Token = UserInfo.AccessToken;
		string json = JsonMapper.ToJson(request);
		string urlRequest = LobbyURL + "/StartBoiDuongAmKhi";
		SendRequest (urlRequest, json, waitFunc);
	}

	public IEnumerator WaitForStartBoiDuongAK (WWW www)
	{
		HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.START_BOI_DUONG_AK;
		yield return www;
		if (www.error == null)
		{
			string json = aes.Decrypt(www.text);		
			// Unlike the end reply, the start reply nests the user data in UpdateInfo and carries
			// extra fields that SetEndGUI reads.
			HTTPStartBoiDuongAKResponse response = JsonMapper.ToObject<HTTPStartBoiDuongAKResponse> (json);
			if (response != null)
			{
				if (response.ErrorCode == HTTP_ERROR_CODE.OK)
				{
					UserInfo.UpdateData (response.UpdateInfo);
					// A direct cast, so a missing or wrongly typed AmKhiBoiDuongForm entry throws
					// instead of being skipped.
					AmKhiBoiDuongForm form = (AmKhiBoiDuongForm) GameMg.FormDictionary[FormName.AmKhiBoiDuongForm];
					form.SetEndGUI (response);
					OnRequestSuccess (request_code);
				}
				else
				{
					OnRequestFailByServerResult (request_code, response.ErrorCode, response.ErrorMsg);
				}
			}
			else
			{
				OnRequestFailByCantReadResult (request_code, www);
			}
		}
		else
		{
			OnRequestFailByNetwork (request_code, www);
		}
	}

	public void RequestTopHaiTac(OnRequest waitFunc)
	{
		// HTTPGetDaiHaiTrinhInfoRequest is reused here as a body that only carries the credentials
		// set below.
		HTTPGetDaiHaiTrinhInfoRequest request = new HTTPGetDaiHaiTrinhInfoRequest ();
		request.Aid = UserInfo.AID;
		request.Token = UserInfo.AccessToken;
		string json = JsonMapper.ToJson(request);
		string urlRequest = LobbyURL + "/GetTopHaiTac";
		SendRequest (urlRequest, json, waitFunc);
	}

	public IEnumerator WaitForTopHaiTac (WWW www)
	{
		HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.CHUA_DAO_TOP_HAI_TAC;
		yield return www;
		if (www.error == null)
		{
			string json = aes.Decrypt(www.text);		
			HTTPGetTopHaiTacResponse response = JsonMapper.ToObject<HTTPGetTopHaiTacResponse> (json);
			if (response != null)
			{
				if (response.ErrorCode == HTTP_ERROR_CODE.OK)
				{
					// The ranking is only displayed in a new popup; no user data changes on this
					// path.
					XepHangChuaDaoPopup.Create (response);
					OnRequestSuccess (request_code);
				}
				else
				{
					OnRequestFailByServerResult (request_code, response.ErrorCode, response.ErrorMsg);
				}
			}
			else
			{
				OnRequestFailByCantReadResult (request_code, www);
			}
		}
		else
		{
			OnRequestFailByNetwork (request_code, www);
		}
	}

	public void RequestCuopTau(HTTPCuopTauRequest request, 
							 OnRequest waitFunc)
	{
		request.Aid = UserInfo.AID;
		request.Token = UserInfo.AccessToken;
		string json = JsonMapper.ToJson(request);
		// This call goes to BattleURL instead of LobbyURL, because its reply contains a battle
		// result to play.
		string urlRequest = BattleURL + "/CuopTau";
		SendRequest (urlRequest, json, waitFunc);
	}

	public IEnumerator WaitForCuopTau (WWW www)
	{
		HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.CHUA_DAO_CUOP_TAU;
		yield return www;
		if (www.error == null)
		{
			string json = aes.Decrypt(www.text);		
			HTTPCuopTauResponse response = JsonMapper.ToObject<HTTPCuopTauResponse> (json);
			if (response != null)
			{
				if (response.ErrorCode == HTTP_ERROR_CODE.OK)
				{
					// The user info in the reply is applied first, then the island page and the
					// battle form are driven from the same response.
					UserInfo.UpdateData (response.UserInfo);
					KyNgoForm knForm = (KyNgoForm) GameMg.FormDictionary[FormName.KyNgoForm];
					// A UnityEngine.Object converts to false when null or destroyed. If the
					// KyNgoForm or its island page is gone, the page update is skipped quietly and
					// the battle still plays.
					if (knForm) {
						GameObject objChuaDaoPage = knForm.GetObjPage (KyNgoButton.EKyNgoBtnType.EKN_CHUA_DAO);
						if (objChuaDaoPage)
						{
							ChuaDaoPage chuaDaoPage = objChuaDaoPage.GetComponent<ChuaDaoPage> ();
							chuaDaoPage.HandleCuopTau (response);
						}
					}

					// The environment is set before PlayGame and the active form is switched, so
					// the battle runs in CuopTau mode on screen. KetQuaTranDau is the server's
					// battle result; the second argument is always false here.
					BattleForm bform = GameMg.FormDictionary[FormName.BattleForm] as BattleForm;
					bform.environment = BattleForm.EnvironmentBattle.CuopTau;
					GameMg.ActiveForm = FormName.BattleForm;
					bform.PlayGame(response.KetQuaTranDau, false);
						
					OnRequestSuccess (request_code);
				}
                else if (response.ErrorCode == HTTP_ERROR_CODE.INVALID_DAOBANTAU)
                {
                    MessagePopup.Create("Cập nhật lại thông tin chúa đảo");
                    // Passing WaitForChuaDaoInfo means the follow-up reply refreshes KyNgoForm
                    // through UpdateDHTInfo.
                    RequestChuaDaoInfo(WaitForChuaDaoInfo);                    
                }
                else
				{
					OnRequestFailByServerResult (request_code, response.ErrorCode, response.ErrorMsg);
				}
			}
			else
			{
				OnRequestFailByCantReadResult (request_code, www);
			}
		}
		else
		{
			OnRequestFailByNetwork (request_code, www);
		}
	}

	/// <summary>
	/// showLoading is passed through to SendRequest unchanged, so a caller can fetch this data
	/// without the default loading indicator.
	/// </summary>
	public void RequestHaiTac(OnRequest waitFunc, bool showLoading = true)
	{		
		HTTPGetDaiHaiTrinhInfoRequest request = new HTTPGetDaiHaiTrinhInfoRequest();
		request.Aid = UserInfo.AID;
		request.Token = UserInfo.AccessToken;
		string json = JsonMapper.ToJson(request);
		string urlRequest = LobbyURL + "/HaiTac";
		SendRequest (urlRequest, json, waitFunc, showLoading);
	}

	public IEnumerator WaitForHaiTac (WWW www)
	{
		HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.CHUA_DAO_HAI_TAC;
		yield return www;
		if (www.error == null)
		{
			string json = aes.Decrypt(www.text);		
			HTTPHaiTacResponse response = JsonMapper.ToObject<HTTPHaiTacResponse> (json);
			if (response != null)
			{
				if (response.ErrorCode == HTTP_ERROR_CODE.OK)
				{
					KyNgoForm knForm = (KyNgoForm) GameMg.FormDictionary[FormName.KyNgoForm];
					if (knForm) {
						GameObject objChuaDaoPage = knForm.GetObjPage (KyNgoButton.EKyNgoBtnType.EKN_CHUA_DAO);
						if (objChuaDaoPage)
						{
							ChuaDaoPage chuaDaoPage = objChuaDaoPage.GetComponent<ChuaDaoPage> ();
							// The parsed reply goes only to the island page's HandleCuopTauClick;
							// UserInfo is not touched on this path.
							chuaDaoPage.HandleCuopTauClick (response);
						}
					}
					OnRequestSuccess (request_code);
				}
                else if (response.ErrorCode == HTTP_ERROR_CODE.INVALID_DAOBANTAU)
                {
                    MessagePopup.Create("Cập nhật lại thông tin chúa đảo");
                    RequestChuaDaoInfo(WaitForChuaDaoInfo);
                }
                else
				{
					OnRequestFailByServerResult (request_code, response.ErrorCode, response.ErrorMsg);
				}
			}
			else
			{
				OnRequestFailByCantReadResult (request_code, www);
			}
		}
		else
		{
			OnRequestFailByNetwork (request_code, www);
		}
	}

	public void RequestSetDaoName(HTTPSetDaoNameRequest request, OnRequest waitFunc)
	{
		request.Aid = UserInfo.AID;
		request.Token = UserInfo.AccessToken;
		string json = JsonMapper.ToJson(request);
		string urlRequest = LobbyURL + "/SetDaoName";
		SendRequest (urlRequest, json, waitFunc);
	}

	public IEnumerator WaitForSetDaoName (WWW www)
	{
		HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.CHUA_DAO_SET_NAME;
		yield return www;
		if (www.error == null)
		{
			string json = aes.Decrypt(www.text);		
			// On success the reply goes only to the island page; if KyNgoForm or the page is gone,
			// the rename still reports success without updating any view.
			HTTPSetDaoNameResponse response = JsonMapper.ToObject<HTTPSetDaoNameResponse> (json);
			if (response != null)
			{
				if (response.ErrorCode == HTTP_ERROR_CODE.OK)
				{
					KyNgoForm knForm = (KyNgoForm) GameMg.FormDictionary[FormName.KyNgoForm];
					if (knForm) {
						GameObject objChuaDaoPage = knForm.GetObjPage (KyNgoButton.EKyNgoBtnType.EKN_CHUA_DAO);
						if (objChuaDaoPage)
						{
							ChuaDaoPage chuaDaoPage = objChuaDaoPage.GetComponent<ChuaDaoPage> ();
							chuaDaoPage.HandleSuaDaoName (response);
						}
					}
					OnRequestSuccess (request_code);
				}
                else if (response.ErrorCode == HTTP_ERROR_CODE.INVALID_DAOBANTAU)
                {
                    MessagePopup.Create("Cập nhật lại thông tin chúa đảo");
                    RequestChuaDaoInfo(WaitForChuaDaoInfo);
                }
                else
				{
					OnRequestFailByServerResult (request_code, response.ErrorCode, response.ErrorMsg);
				}
			}
			else
			{
				OnRequestFailByCantReadResult (request_code, www);
			}
		}
		else
		{
			OnRequestFailByNetwork (request_code, www);
		}
	}

	public void RequestRoiDao(OnRequest waitFunc)
	{
		HTTPGetDaiHaiTrinhInfoRequest request = new HTTPGetDaiHaiTrinhInfoRequest ();
		request.Aid = UserInfo.AID;
		request.Token = UserInfo.AccessToken;
		string json = JsonMapper.ToJson(request);
		string urlRequest = LobbyURL + "/RoiDao";
		SendRequest (urlRequest, json, waitFunc);
	}

	public IEnumerator WaitForRoiDao (WWW www)
	{
		HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.CHUA_DAO_ROI_DAO;
		yield return www;
		if (www.error == null)
		{
			string json = aes.Decrypt(www.text);		
			// The leave reply is parsed as the same type as the info reply, so both refresh
			// KyNgoForm the same way through UpdateDHTInfo.
			HTTPGetDaiHaiTrinhInfoResponse response = JsonMapper.ToObject<HTTPGetDaiHaiTrinhInfoResponse> (json);
			if (response != null)
			{
				if (response.ErrorCode == HTTP_ERROR_CODE.OK)
				{
					KyNgoForm form = (KyNgoForm) GameMg.FormDictionary[FormName.KyNgoForm];
					form.UpdateDHTInfo (response);
					OnRequestSuccess (request_code);
				}
				else
				{
					OnRequestFailByServerResult (request_code, response.ErrorCode, response.ErrorMsg);
				}
			}
			else
			{
				OnRequestFailByCantReadResult (request_code, www);
			}
		}
		else
		{
			OnRequestFailByNetwork (request_code, www);
		}
	}

	public void RequestKhaiThacChuaDao(HTTPKhaiThacRequest request, OnRequest waitFunc)
	{
		request.Aid = UserInfo.AID;
		request.Token = UserInfo.AccessToken;
		string json = JsonMapper.ToJson(request);
		string urlRequest = LobbyURL + "/KhaiThac";
		SendRequest (urlRequest, json, waitFunc);
	}

	public IEnumerator WaitForKhaiThacChuaDao (WWW www)
	{
		HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.CHUA_DAO_KHAI_THAC;
		yield return www;
		if (www.error == null)
		{
			string json = aes.Decrypt(www.text);		
			HTTPKhaiThacResponse response = JsonMapper.ToObject<HTTPKhaiThacResponse> (json);
			if (response != null)
			{
				if (response.ErrorCode == HTTP_ERROR_CODE.OK)
				{
					// The rewards list also carries the user update, so it is applied first. Then
					// the rewards popup opens with an empty subtitle and KyNgoForm handles the
					// rest of the reply.
					UserInfo.UpdateData (response.DSPT.UpdateUserInfo);
					DanhSachPhanThuongPopup.Create ("Phần thưởng khai thác", string.Empty, response.DSPT);
					KyNgoForm form = (KyNgoForm) GameMg.FormDictionary[FormName.KyNgoForm];
					form.HandleKhaiThac (response);
					OnRequestSuccess (request_code);
				}
                else if (response.ErrorCode == HTTP_ERROR_CODE.INVALID_DAOBANTAU)
                {
                    MessagePopup.Create("Cập nhật lại thông tin chúa đảo");
                    RequestChuaDaoInfo(WaitForChuaDaoInfo);
                }
                else
				{
					OnRequestFailByServerResult (request_code, response.ErrorCode, response.ErrorMsg);
				}
			}
			else
			{
				OnRequestFailByCantReadResult (request_code, www);
			}
		}
		else
		{
			OnRequestFailByNetwork (request_code, www);
		}
	}

	public void RequestLenDao(HTTPLenDaoRequest request, OnRequest waitFunc)
	{
		request.Aid = UserInfo.AID;
		request.Token = UserInfo.AccessToken;
		string json = JsonMapper.ToJson(request);
		string urlRequest = LobbyURL + "/LenDao";
		SendRequest (urlRequest, json, waitFunc);
	}

	public IEnumerator WaitForLenDao (WWW www)
	{
		HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.CHUA_DAO_LEN_DAO;
		yield return www;
		if (www.error == null)
		{
			string json = aes.Decrypt(www.text);		
			HTTPLenDaoResponse response = JsonMapper.ToObject<HTTPLenDaoResponse> (json);
			if (response != null)
			{
				if (response.ErrorCode == HTTP_ERROR_CODE.OK)
				{
					KyNgoForm form = (KyNgoForm) GameMg.FormDictionary[FormName.KyNgoForm];
					// Only KyNgoForm.HandleLenDao consumes this reply; INVALID_DAOBANTAU is not
					// special-cased here and goes to the generic server-failure path.
					form.HandleLenDao (response);
					OnRequestSuccess (request_code);
				}
				else
				{
					OnRequestFailByServerResult (request_code, response.ErrorCode, response.ErrorMsg);
				}
			}
			else
			{
				OnRequestFailByCantReadResult (request_code, www);
			}
		}
		else
		{
			OnRequestFailByNetwork (request_code, www);
		}
	}

	public void RequestChuaDaoInfo(OnRequest waitFunc)
	{
		HTTPGetDaiHaiTrinhInfoRequest request = new HTTPGetDaiHaiTrinhInfoRequest ();
		request.Aid = UserInfo.AID;
		request.Token = UserInfo.AccessToken;
		string json = JsonMapper.ToJson(request);
		string urlRequest = LobbyURL + "/GetDaiHaiTrinhInfo";
		SendRequest (urlRequest, json, waitFunc);
	}

	/// <summary>
	/// Shared reload handler; the INVALID_DAOBANTAU branches above also chain into it. Its success
	/// path overwrites KyNgoForm's DHT data with the server's copy.
	/// </summary>
	public IEnumerator WaitForChuaDaoInfo (WWW www)
	{
		HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.CHUA_DAO_GET_INFO_DHT;
		yield return www;
		if (www.error == null)
		{
			string json = aes.Decrypt(www.text);		
			HTTPGetDaiHaiTrinhInfoResponse response = JsonMapper.ToObject<HTTPGetDaiHaiTrinhInfoResponse> (json);
			if (response != null)
			{
				if (response.ErrorCode == HTTP_ERROR_CODE.OK)
				{
					KyNgoForm form = (KyNgoForm) GameMg.FormDictionary[FormName.KyNgoForm];
					form.UpdateDHTInfo (response);
					OnRequestSuccess (request_code);
				}
				else
				{
					OnRequestFailByServerResult (request_code, response.ErrorCode, response.ErrorMsg);
				}
			}
			else
			{
				OnRequestFailByCantReadResult (request_code, www);
			}
		}
		else
		{
			OnRequestFailByNetwork (request_code, www);
		}
	}

	public void RequestUseRuongHaiTac(HTTPUseRuongHaiTacRequest request, OnRequest waitFunc)
	{
		request.Aid = UserInfo.AID;
		request.Token = UserInfo.AccessToken;
		string json = JsonMapper.ToJson(request);
		string urlRequest = LobbyURL + "/UseRuongHaiTac";
		SendRequest (urlRequest, json, waitFunc);
	}

	public IEnumerator WaitForUseRuongHaiTac (WWW www)
	{
		HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.USE_RUONG_HAI_TAC;
		yield return www;
		if (www.error == null)
		{
			string json = aes.Decrypt(www.text);		
			HTTPUseRuongHaiTacResponse response = JsonMapper.ToObject<HTTPUseRuongHaiTacResponse> (json);
			if (response != null)
			{
				if (response.ErrorCode == HTTP_ERROR_CODE.OK)
				{
					// User data from the reward list is applied and the item form re-synced before
					// either popup is shown.
					UserInfo.UpdateData (response.DSPT.UpdateUserInfo);
                    VatPhamTieuThuForm form = (VatPhamTieuThuForm)GameMg.FormDictionary[FormName.VatPhamTieuThuForm];
                    form.MiniSync();
                    // If the chest popup is open it shows the result itself; otherwise a generic
                    // reward list popup is created from the same DSPT.
                    if (VongQuayBaoRuongPopup.instance != null)
                    {
                        VongQuayBaoRuongPopup.instance.HandleQuayThuong(response);
                    }
                    else
                    {
                        DanhSachPhanThuongPopup.Create ("Phần thưởng bảo rương", "Chúc mừng chưởng môn đã nhận được phần thưởng:", response.DSPT);
                    }
					OnRequestSuccess (request_code);
				}
				else
				{
					OnRequestFailByServerResult (request_code, response.ErrorCode, response.ErrorMsg);
				}
			}
			else
			{
				OnRequestFailByCantReadResult (request_code, www);
			}
		}
		else
		{
			OnRequestFailByNetwork (request_code, www);
		}
	}

	public void RequestGetPTRuongHaiTac (OnRequest waitFunc)
	{
		HTTPGetPTRuongHaiTacRequest request = new HTTPGetPTRuongHaiTacRequest();
		request.Aid = UserInfo.AID;
		request.Token = UserInfo.AccessToken;
		string json = JsonMapper.ToJson(request);
		string urlRequest = LobbyURL + "/GetPTRuongHaiTac";
		SendRequest (urlRequest, json, waitFunc);
	}

	public void RequestGetPTEventRuongMayMan(OnRequest waitFunc)
	{
		// This method reads the account id and token from userInfo, not from UserInfo as the other
		// request methods do.
		HTTPRuongMayManGetInfoRequest request = new HTTPRuongMayManGetInfoRequest();
		request.Aid = userInfo.AID;
		request.Token = userInfo.AccessToken;
		string json = JsonMapper.ToJson(request);
		string urlRequest = LobbyURL + "/GetPTEventRuongMayMan";
		SendRequest (urlRequest, json, waitFunc);
	}

	public IEnumerator WaitForGetPTEventRuongMayMan (WWW www)
	{
		HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.GET_PT_RUONG_MAY_MAN;
		yield return www;
		if (www.error == null)
		{
			string json = aes.Decrypt(www.text);		
			HTTPRuongMayManGetInforResponse response = JsonMapper.ToObject<HTTPRuongMayManGetInforResponse> (json);
			if (response != null)
			{
				if (response.ErrorCode == HTTP_ERROR_CODE.OK)
				{
                    // VongQuayPopup.instance is used without a null check, so that popup must be
                    // open when the reply lands; it is filled from listPt.
                    VongQuayPopup.instance.SetupGUI(response.listPt);
					OnRequestSuccess (request_code);
				}
				else
				{
					OnRequestFailByServerResult (request_code, response.ErrorCode, response.ErrorMsg);
				}
			}
			else
			{
				OnRequestFailByCantReadResult (request_code, www);
			}
		}
		else
		{
			OnRequestFailByNetwork (request_code, www);
		}
	}

	public void RequestUseRuongMayMan(HTTPUseRuongMayManRequest request, OnRequest waitFunc)
	{
		request.Aid = UserInfo.AID;
		request.Token = UserInfo.AccessToken;
		string json = JsonMapper.ToJson(request);
		string urlRequest = LobbyURL + "/UseRuongMayMan";
		SendRequest (urlRequest, json, waitFunc);
	}

	public IEnumerator WaitForUseRuongMayMan (WWW www)
	{
		HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.USE_RUONG_MAY_MAN;
		yield return www;
		if (www.error == null)
		{
			string json = aes.Decrypt(www.text);		
			HTTPUseRuongMayManResponse response = JsonMapper.ToObject<HTTPUseRuongMayManResponse> (json);
			if (response != null)
			{
				if (response.ErrorCode == HTTP_ERROR_CODE.OK)
				{
					// Same order as the pirate chest: user data, then item form MiniSync, then the
					// popup. Here VongQuayPopup.instance is not null-checked.
					UserInfo.UpdateData (response.DSPT.UpdateUserInfo);
                    VatPhamTieuThuForm form = (VatPhamTieuThuForm)GameMg.FormDictionary[FormName.VatPhamTieuThuForm];
                    form.MiniSync();
                    VongQuayPopup.instance.HandleQuayThuong(response);
					OnRequestSuccess (request_code);
				}
				else
				{
					OnRequestFailByServerResult (request_code, response.ErrorCode, response.ErrorMsg);
				}
			}
			else
			{
				OnRequestFailByCantReadResult (request_code, www);
			}
		}
		else
		{
			OnRequestFailByNetwork (request_code, www);
		}
	}

	public IEnumerator WaitForGetPTRuongHaiTac (WWW www)
	{
		HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.GET_PT_RUONG_HAI_TAC;
		yield return www;
		if (www.error == null)
		{
			string json = aes.Decrypt(www.text);		
			HTTPGetPTRuongHaiTacResponse response = JsonMapper.ToObject<HTTPGetPTRuongHaiTacResponse> (json);
			if (response != null)
			{
				if (response.ErrorCode == HTTP_ERROR_CODE.OK)
				{
					// VongQuayBaoRuongPopup.instance is used without a null check here, unlike in
					// WaitForUseRuongHaiTac, so the popup must be open before this request is
					// sent.
					VongQuayBaoRuongPopup.instance.SetupGUI (response.ListPhanThuong);
					OnRequestSuccess (request_code);
				}
				else
				{
					OnRequestFailByServerResult (request_code, response.ErrorCode, response.ErrorMsg);
				}
			}
			else
			{
				OnRequestFailByCantReadResult (request_code, www);
			}
		}
		else
		{
			OnRequestFailByNetwork (request_code, www);
		}
	}

	/// <summary>
	/// Sends an HTTPMoVPQuanLuongRequest to UseVPQuanLuong on BattleURL; WaitForUseVPThuyChien is
	/// the handler that reads its reply.
	/// </summary>
	public void RequestUseVPThuyChien(HTTPMoVPQuanLuongRequest request, OnRequest waitFunc)
	{
		request.Aid = UserInfo.AID;
		request.Token = UserInfo.AccessToken;
		string json = JsonMapper.ToJson(request);
		string urlRequest = BattleURL + "/UseVPQuanLuong";
		SendRequest (urlRequest, json, waitFunc);
	}

	public IEnumerator WaitForUseVPThuyChien (WWW www)
	{
		HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.USE_VP_THUY_CHIEN;
		yield return www;
		if (www.error == null)
		{
			string json = aes.Decrypt(www.text);		
			// The reply type is HTTPBanTauFireResponse, whose DSPT carries the user update applied
			// below.
			HTTPBanTauFireResponse response = JsonMapper.ToObject<HTTPBanTauFireResponse> (json);
			if (response != null)
			{
				if (response.ErrorCode == HTTP_ERROR_CODE.OK)
				{
					UserInfo.UpdateData (response.DSPT.UpdateUserInfo);
                    VatPhamTieuThuForm form = (VatPhamTieuThuForm)GameMg.FormDictionary[FormName.VatPhamTieuThuForm];
                    form.MiniSync();

					// On this success path ErrorMsg is used as a payload. A numeric value is the
					// new durability and routes the update to the island page; anything else
					// routes to the ThuyChien page.
					bool isUpdateDoBen = false;
					// For example, ErrorMsg "35" parses, shows the durability popup and sets the
					// flag. An empty string skips parsing, and text such as "abc" makes
					// Int32.Parse throw; in both cases the flag stays false.
					if (response.ErrorMsg.Length > 0) {
						try {
							int doBen = Int32.Parse (response.ErrorMsg);
							MessagePopup.Create ("Hồi độ bền thành công, chưởng môn đang có " + response.ErrorMsg + " độ bền");
							isUpdateDoBen = true;
						} catch (Exception){
							Debug.Log ("WaitForUseVPThuyChien: hồi độ bền lỗi, ErrorMsg = " + response.ErrorMsg);
						}		
					}

					// Only one page is updated per reply. ThuyChienPage gets the whole response
					// when no durability value came back, and ChuaDaoPage gets just the number
					// when one did.
					if (!isUpdateDoBen) {
						KyNgoForm knForm = (KyNgoForm) GameMg.FormDictionary[FormName.KyNgoForm];
						if (knForm) {
							GameObject objThuyChienPage = knForm.GetObjPage (KyNgoButton.EKyNgoBtnType.EKN_THUY_CHIEN);
							if (objThuyChienPage)
							{
								ThuyChienPage thuyChienPage = objThuyChienPage.GetComponent<ThuyChienPage> ();
								thuyChienPage.HandleUseVPThuyChien (response);
							}
						}
					} else {
						KyNgoForm knForm = (KyNgoForm) GameMg.FormDictionary[FormName.KyNgoForm];
						if (knForm) {
							GameObject objChuaDao = knForm.GetObjPage (KyNgoButton.EKyNgoBtnType.EKN_CHUA_DAO);
							if (objChuaDao)
							{
								// Parsing again here cannot throw, because the flag is only true
								// after this same string has already parsed.
								int doBen = Int32.Parse (response.ErrorMsg);	
                                ChuaDaoPage chuaDaoPagePage = objChuaDao.GetComponent<ChuaDaoPage> ();
                                chuaDaoPagePage.UpdateDoBen(doBen);
							}
						}
					}

					OnRequestSuccess (request_code);
				}
				else
				{
					OnRequestFailByServerResult (request_code, response.ErrorCode, response.ErrorMsg);
				}
			}
			else
			{
				OnRequestFailByCantReadResult (request_code, www);
			}
		}
		else
		{
			OnRequestFailByNetwork (request_code, www);
		}
	}

	/// <summary>
	/// Sends the request to UseBoHuyetDan on LobbyURL; the reply is handled by whichever waitFunc
	/// the caller supplies.
	/// </summary>
	public void RequestUseBoHuyetDan(HTTPUseBoHuyetDanRequest request, OnRequest waitFunc)
	{
		request.Aid = UserInfo.AID;
		request.Token = UserInfo.AccessToken;
		string json = JsonMapper.ToJson(request);
		string urlRequest = LobbyURL + "/UseBoHuyetDan";
		SendRequest (urlRequest, json, waitFunc);
	}
}
