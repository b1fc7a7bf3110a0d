/*
 * Client calls for a ranked duel board, on the home server and across servers, plus its tiered
 * rank rewards, point refreshes, point exchange and enemy tracking. Each sender method copies AID
 * and the access token into a request, serializes it with LitJson, builds a URL and passes it to
 * SendRequest. Each WaitFor coroutine waits on the WWW, AES-decrypts and parses the reply, and on
 * an OK code updates cached state, refreshes the matching form and calls OnRequestSuccess.
 * Otherwise it routes to one of the three OnRequestFail handlers. Most reward, refresh and
 * exchange handlers write into luanKiemBangResponse or LuanKiemBangLienCumResponse, so the board
 * must be fetched first.
 */
using LitJson;
using System;
using System.Collections;
using UnityEngine;

public partial class HTTP : MonoBehaviour
{
	/// <summary>
	/// Handles the reply to the top-1000 reward claim. It writes into luanKiemBangResponse, so that
	/// field must already hold a board loaded by WaitForLuanKiemBang or WaitForDauLuanKiem.
	/// </summary>
	public IEnumerator WaitForLinhThuongLuanKiemTop1000(WWW www)
	{
		HTTPDanhSachPhanThuongResponse response;
		HTTP.HTTP_REQUEST_CODE requestCode = HTTP.HTTP_REQUEST_CODE.LINH_THUONG_LUAN_KIEM;
		yield return www;
		if (www.error == null)
		{
			// The body arrives AES-encrypted; it is decrypted with the shared aes instance before
			// LitJson maps it onto the response type.
			response = JsonMapper.ToObject<HTTPDanhSachPhanThuongResponse>(this.aes.Decrypt(www.text));
			if (response != null)
			{
				if (response.ErrorCode == HTTP_ERROR_CODE.OK)
				{
					// Marks this tier's claim flag with 2 in the cached board, the same value
					// every tier handler writes for its own flag, so the form reads the claimed
					// state without refetching.
					this.luanKiemBangResponse.GetRewardTop1000 = 2;
					// The dictionary entry is cast to UnityEngine.Object and then through `as`,
					// which yields null instead of throwing if the stored form is not a
					// LuanKiemForm.
					LuanKiemForm item = (UnityEngine.Object)this.GameMg.FormDictionary[FormName.LuanKiemForm] as LuanKiemForm;
					// The reward list is redrawn only while the board form is on screen; otherwise
					// the updated flag is picked up when it is shown again.
					if (this.GameMg.ActiveForm == FormName.LuanKiemForm)
					{
						item.RefreshPhanThuong();
					}
					// The popup is built from the whole reward response, so it lists whatever
					// items the server granted for this tier.
					DanhSachPhanThuongPopup.Create("Nhận được phần thưởng", "Nhận được bồi dưỡng đan.", response);
					// Granted items and currency come back inside UpdateUserInfo and are merged
					// into the local profile before success is reported.
					this.UserInfo.UpdateData(response.UpdateUserInfo);
					this.OnRequestSuccess(requestCode);
				}
				else
				{
					// A readable reply with a non-OK code passes the server's code and message on
					// unchanged.
					this.OnRequestFailByServerResult(requestCode, response.ErrorCode, response.ErrorMsg);
				}
			}
			else
			{
				// Reached when decryption and parsing produce null, meaning the reply could not be
				// turned into a response object.
				this.OnRequestFailByCantReadResult(requestCode, www);
			}
		}
		else
		{
			this.OnRequestFailByNetwork(requestCode, www);
		}
	}

	/// <summary>
	/// Requests the home-server board; the reply is handled by WaitForLuanKiemBang.
	/// </summary>
	public void LuanKiemBang(HTTP.OnRequest waitFunc)
	{
		HTTPLuanKiemBangRequest request = new HTTPLuanKiemBangRequest();
		request.AId = this.UserInfo.AID;
		request.Token = this.UserInfo.AccessToken;
		string json = JsonMapper.ToJson(request);
		string url = string.Concat(this.BattleURL, "/GetAnhHungBang");
		this.SendRequest(url, json, waitFunc, true);
	}

	/// <summary>
	/// Loads the board that the reward, exchange and point-refresh handlers later modify in place.
	/// </summary>
	public IEnumerator WaitForLuanKiemBang(WWW www)
	{
		HTTPLuanKiemBangResponse response;
		HTTP.HTTP_REQUEST_CODE requestCode = HTTP.HTTP_REQUEST_CODE.LUAN_KIEM_BANG;
		yield return www;
		if (www.error == null)
		{
			response = JsonMapper.ToObject<HTTPLuanKiemBangResponse>(this.aes.Decrypt(www.text));
			if (response != null)
			{
				if (response.ErrorCode == HTTP_ERROR_CODE.OK)
				{
					// Replaces the whole cached board; later handlers change fields on this object
					// rather than fetching it again.
					this.luanKiemBangResponse = response;
					// Opening the form happens only after the cache is stored, so the form can
					// read fresh data when it becomes active.
					this.GameMg.ActiveForm = FormName.LuanKiemForm;
					this.OnRequestSuccess(requestCode);
				}
				else
				{
					this.OnRequestFailByServerResult(requestCode, response.ErrorCode, response.ErrorMsg);
				}
			}
			else
			{
				this.OnRequestFailByCantReadResult(requestCode, www);
			}
		}
		else
		{
			this.OnRequestFailByNetwork(requestCode, www);
		}
	}

	/// <summary>
	/// Claims the top-500 tier reward; the sender for each tier differs only in the endpoint path.
	/// </summary>
	public void LinhThuongLuanKiemTop500(HTTP.OnRequest waitFunc)
	{
		HTTPLinhThuongLuanKiemRequest request = new HTTPLinhThuongLuanKiemRequest();
		request.AId = this.UserInfo.AID;
		request.Token = this.UserInfo.AccessToken;
		string json = JsonMapper.ToJson(request);
		// string.Format with no arguments returns the path unchanged, because it contains no
		// placeholders.
		string[] parts = new string[] { this.BattleURL, string.Format("/LinhThuongLuanKiemTop500", new object[0]) };
		string url = string.Concat(parts);
		this.SendRequest(url, json, waitFunc, true);
	}

	/// <summary>
	/// Same flow as the top-1000 handler, except that it flags the top-500 tier.
	/// </summary>
	public IEnumerator WaitForLinhThuongLuanKiemTop500(WWW www)
	{
		HTTPDanhSachPhanThuongResponse response;
		HTTP.HTTP_REQUEST_CODE requestCode = HTTP.HTTP_REQUEST_CODE.LINH_THUONG_LUAN_KIEM;
		yield return www;
		if (www.error == null)
		{
			response = JsonMapper.ToObject<HTTPDanhSachPhanThuongResponse>(this.aes.Decrypt(www.text));
			if (response != null)
			{
				if (response.ErrorCode == HTTP_ERROR_CODE.OK)
				{
					// All tier handlers share the LINH_THUONG_LUAN_KIEM request code, so this
					// field is the only place the tier is told apart.
					this.luanKiemBangResponse.GetRewardTop500 = 2;
					LuanKiemForm item = (UnityEngine.Object)this.GameMg.FormDictionary[FormName.LuanKiemForm] as LuanKiemForm;
					if (this.GameMg.ActiveForm == FormName.LuanKiemForm)
					{
						item.RefreshPhanThuong();
					}
					DanhSachPhanThuongPopup.Create("Nhận được phần thưởng", "Nhận được bồi dưỡng đan.", response);
					this.UserInfo.UpdateData(response.UpdateUserInfo);
					this.OnRequestSuccess(requestCode);
				}
				else
				{
					this.OnRequestFailByServerResult(requestCode, response.ErrorCode, response.ErrorMsg);
				}
			}
			else
			{
				this.OnRequestFailByCantReadResult(requestCode, www);
			}
		}
		else
		{
			this.OnRequestFailByNetwork(requestCode, www);
		}
	}

	/// <summary>
	/// Claims the top-200 tier reward through the LinhThuongLuanKiemTop200 endpoint.
	/// </summary>
	public void LinhThuongLuanKiemTop200(HTTP.OnRequest waitFunc)
	{
		HTTPLinhThuongLuanKiemRequest request = new HTTPLinhThuongLuanKiemRequest();
		request.AId = this.UserInfo.AID;
		request.Token = this.UserInfo.AccessToken;
		string json = JsonMapper.ToJson(request);
		string[] parts = new string[] { this.BattleURL, string.Format("/LinhThuongLuanKiemTop200", new object[0]) };
		string url = string.Concat(parts);
		this.SendRequest(url, json, waitFunc, true);
	}

	/// <summary>
	/// Same flow as the other tier handlers; it flags GetRewardTop200.
	/// </summary>
	public IEnumerator WaitForLinhThuongLuanKiemTop200(WWW www)
	{
		HTTPDanhSachPhanThuongResponse response;
		HTTP.HTTP_REQUEST_CODE requestCode = HTTP.HTTP_REQUEST_CODE.LINH_THUONG_LUAN_KIEM;
		yield return www;
		if (www.error == null)
		{
			response = JsonMapper.ToObject<HTTPDanhSachPhanThuongResponse>(this.aes.Decrypt(www.text));
			if (response != null)
			{
				if (response.ErrorCode == HTTP_ERROR_CODE.OK)
				{
					// Requires luanKiemBangResponse to be non-null, like every tier handler.
					this.luanKiemBangResponse.GetRewardTop200 = 2;
					LuanKiemForm item = (UnityEngine.Object)this.GameMg.FormDictionary[FormName.LuanKiemForm] as LuanKiemForm;
					if (this.GameMg.ActiveForm == FormName.LuanKiemForm)
					{
						item.RefreshPhanThuong();
					}
					DanhSachPhanThuongPopup.Create("Nhận được phần thưởng", "Nhận được bồi dưỡng đan.", response);
					this.UserInfo.UpdateData(response.UpdateUserInfo);
					this.OnRequestSuccess(requestCode);
				}
				else
				{
					this.OnRequestFailByServerResult(requestCode, response.ErrorCode, response.ErrorMsg);
				}
			}
			else
			{
				this.OnRequestFailByCantReadResult(requestCode, www);
			}
		}
		else
		{
			this.OnRequestFailByNetwork(requestCode, www);
		}
	}

	/// <summary>
	/// Claims the top-100 tier reward through the LinhThuongLuanKiemTop100 endpoint.
	/// </summary>
	public void LinhThuongLuanKiemTop100(HTTP.OnRequest waitFunc)
	{
		HTTPLinhThuongLuanKiemRequest request = new HTTPLinhThuongLuanKiemRequest();
		request.AId = this.UserInfo.AID;
		request.Token = this.UserInfo.AccessToken;
		string json = JsonMapper.ToJson(request);
		string[] parts = new string[] { this.BattleURL, string.Format("/LinhThuongLuanKiemTop100", new object[0]) };
		string url = string.Concat(parts);
		this.SendRequest(url, json, waitFunc, true);
	}

	/// <summary>
	/// Same flow as the other tier handlers; it flags GetRewardTop100.
	/// </summary>
	public IEnumerator WaitForLinhThuongLuanKiemTop100(WWW www)
	{
		HTTPDanhSachPhanThuongResponse response;
		HTTP.HTTP_REQUEST_CODE requestCode = HTTP.HTTP_REQUEST_CODE.LINH_THUONG_LUAN_KIEM;
		yield return www;
		if (www.error == null)
		{
			response = JsonMapper.ToObject<HTTPDanhSachPhanThuongResponse>(this.aes.Decrypt(www.text));
			if (response != null)
			{
				if (response.ErrorCode == HTTP_ERROR_CODE.OK)
				{
					// Only this tier's flag changes; the other tiers' flags keep their cached
					// values.
					this.luanKiemBangResponse.GetRewardTop100 = 2;
					LuanKiemForm item = (UnityEngine.Object)this.GameMg.FormDictionary[FormName.LuanKiemForm] as LuanKiemForm;
					if (this.GameMg.ActiveForm == FormName.LuanKiemForm)
					{
						item.RefreshPhanThuong();
					}
					DanhSachPhanThuongPopup.Create("Nhận được phần thưởng", "Nhận được bồi dưỡng đan.", response);
					this.UserInfo.UpdateData(response.UpdateUserInfo);
					this.OnRequestSuccess(requestCode);
				}
				else
				{
					this.OnRequestFailByServerResult(requestCode, response.ErrorCode, response.ErrorMsg);
				}
			}
			else
			{
				this.OnRequestFailByCantReadResult(requestCode, www);
			}
		}
		else
		{
			this.OnRequestFailByNetwork(requestCode, www);
		}
	}

	/// <summary>
	/// Claims the top-50 tier reward through the LinhThuongLuanKiemTop50 endpoint.
	/// </summary>
	public void LinhThuongLuanKiemTop50(HTTP.OnRequest waitFunc)
	{
		HTTPLinhThuongLuanKiemRequest request = new HTTPLinhThuongLuanKiemRequest();
		request.AId = this.UserInfo.AID;
		request.Token = this.UserInfo.AccessToken;
		string json = JsonMapper.ToJson(request);
		string[] parts = new string[] { this.BattleURL, string.Format("/LinhThuongLuanKiemTop50", new object[0]) };
		string url = string.Concat(parts);
		this.SendRequest(url, json, waitFunc, true);
	}

	/// <summary>
	/// Same flow as the other tier handlers; it flags GetRewardTop50.
	/// </summary>
	public IEnumerator WaitForLinhThuongLuanKiemTop50(WWW www)
	{
		HTTPDanhSachPhanThuongResponse response;
		HTTP.HTTP_REQUEST_CODE requestCode = HTTP.HTTP_REQUEST_CODE.LINH_THUONG_LUAN_KIEM;
		yield return www;
		if (www.error == null)
		{
			response = JsonMapper.ToObject<HTTPDanhSachPhanThuongResponse>(this.aes.Decrypt(www.text));
			if (response != null)
			{
				if (response.ErrorCode == HTTP_ERROR_CODE.OK)
				{
					// The popup below appears whether or not the board form is active, so the
					// player sees the reward in either case.
					this.luanKiemBangResponse.GetRewardTop50 = 2;
					LuanKiemForm item = (UnityEngine.Object)this.GameMg.FormDictionary[FormName.LuanKiemForm] as LuanKiemForm;
					if (this.GameMg.ActiveForm == FormName.LuanKiemForm)
					{
						item.RefreshPhanThuong();
					}
					DanhSachPhanThuongPopup.Create("Nhận được phần thưởng", "Nhận được bồi dưỡng đan.", response);
					this.UserInfo.UpdateData(response.UpdateUserInfo);
					this.OnRequestSuccess(requestCode);
				}
				else
				{
					this.OnRequestFailByServerResult(requestCode, response.ErrorCode, response.ErrorMsg);
				}
			}
			else
			{
				this.OnRequestFailByCantReadResult(requestCode, www);
			}
		}
		else
		{
			this.OnRequestFailByNetwork(requestCode, www);
		}
	}

	/// <summary>
	/// Claims the top-10 tier reward through the LinhThuongLuanKiemTop10 endpoint.
	/// </summary>
	public void LinhThuongLuanKiemTop10(HTTP.OnRequest waitFunc)
	{
		HTTPLinhThuongLuanKiemRequest request = new HTTPLinhThuongLuanKiemRequest();
		request.AId = this.UserInfo.AID;
		request.Token = this.UserInfo.AccessToken;
		string json = JsonMapper.ToJson(request);
		string[] parts = new string[] { this.BattleURL, string.Format("/LinhThuongLuanKiemTop10", new object[0]) };
		string url = string.Concat(parts);
		this.SendRequest(url, json, waitFunc, true);
	}

	/// <summary>
	/// Same flow as the other tier handlers; it flags GetRewardTop10.
	/// </summary>
	public IEnumerator WaitForLinhThuongLuanKiemTop10(WWW www)
	{
		HTTPDanhSachPhanThuongResponse response;
		HTTP.HTTP_REQUEST_CODE requestCode = HTTP.HTTP_REQUEST_CODE.LINH_THUONG_LUAN_KIEM;
		yield return www;
		if (www.error == null)
		{
			response = JsonMapper.ToObject<HTTPDanhSachPhanThuongResponse>(this.aes.Decrypt(www.text));
			if (response != null)
			{
				if (response.ErrorCode == HTTP_ERROR_CODE.OK)
				{
					// Writes the tier flag before the form refresh on the next lines, so
					// RefreshPhanThuong sees the claimed state.
					this.luanKiemBangResponse.GetRewardTop10 = 2;
					LuanKiemForm item = (UnityEngine.Object)this.GameMg.FormDictionary[FormName.LuanKiemForm] as LuanKiemForm;
					if (this.GameMg.ActiveForm == FormName.LuanKiemForm)
					{
						item.RefreshPhanThuong();
					}
					DanhSachPhanThuongPopup.Create("Nhận được phần thưởng", "Nhận được bồi dưỡng đan.", response);
					this.UserInfo.UpdateData(response.UpdateUserInfo);
					this.OnRequestSuccess(requestCode);
				}
				else
				{
					this.OnRequestFailByServerResult(requestCode, response.ErrorCode, response.ErrorMsg);
				}
			}
			else
			{
				this.OnRequestFailByCantReadResult(requestCode, www);
			}
		}
		else
		{
			this.OnRequestFailByNetwork(requestCode, www);
		}
	}

	/// <summary>
	/// Claims the top-1 tier reward through the LinhThuongLuanKiemTop1 endpoint.
	/// </summary>
	public void LinhThuongLuanKiemTop1(HTTP.OnRequest waitFunc)
	{
		HTTPLinhThuongLuanKiemRequest request = new HTTPLinhThuongLuanKiemRequest();
		request.AId = this.UserInfo.AID;
		request.Token = this.UserInfo.AccessToken;
		string json = JsonMapper.ToJson(request);
		string[] parts = new string[] { this.BattleURL, string.Format("/LinhThuongLuanKiemTop1", new object[0]) };
		string url = string.Concat(parts);
		this.SendRequest(url, json, waitFunc, true);
	}

	/// <summary>
	/// Same flow as the other tier handlers; it flags GetRewardTop1.
	/// </summary>
	public IEnumerator WaitForLinhThuongLuanKiemTop1(WWW www)
	{
		HTTPDanhSachPhanThuongResponse response;
		HTTP.HTTP_REQUEST_CODE requestCode = HTTP.HTTP_REQUEST_CODE.LINH_THUONG_LUAN_KIEM;
		yield return www;
		if (www.error == null)
		{
			response = JsonMapper.ToObject<HTTPDanhSachPhanThuongResponse>(this.aes.Decrypt(www.text));
			if (response != null)
			{
				if (response.ErrorCode == HTTP_ERROR_CODE.OK)
				{
					// Flag update for the single top rank; the rest of the branch matches the
					// other tiers.
					this.luanKiemBangResponse.GetRewardTop1 = 2;
					LuanKiemForm item = (UnityEngine.Object)this.GameMg.FormDictionary[FormName.LuanKiemForm] as LuanKiemForm;
					if (this.GameMg.ActiveForm == FormName.LuanKiemForm)
					{
						item.RefreshPhanThuong();
					}
					DanhSachPhanThuongPopup.Create("Nhận được phần thưởng", "Nhận được bồi dưỡng đan.", response);
					this.UserInfo.UpdateData(response.UpdateUserInfo);
					this.OnRequestSuccess(requestCode);
				}
				else
				{
					this.OnRequestFailByServerResult(requestCode, response.ErrorCode, response.ErrorMsg);
				}
			}
			else
			{
				this.OnRequestFailByCantReadResult(requestCode, www);
			}
		}
		else
		{
			this.OnRequestFailByNetwork(requestCode, www);
		}
	}

	/// <summary>
	/// Starts a home-server duel. botId and enemyId are sent as given; the server decides whether
	/// the fight is valid.
	/// </summary>
	public void DauLuanKiem(HTTP.OnRequest waitFunc, int botId, int enemyId)
	{
		HTTPLuanKiemRequest request = new HTTPLuanKiemRequest();
		request.AId = this.UserInfo.AID;
		request.Token = this.UserInfo.AccessToken;
		request.BotId = botId;
		request.EnemyId = enemyId;
		string json = JsonMapper.ToJson(request);
		string url = string.Concat(this.BattleURL, "/DauLuanKiem");
		this.SendRequest(url, json, waitFunc, true);
	}

	/// <summary>
	/// Handles the duel result by storing it, switching to the battle form and playing back the
	/// replay the server sent.
	/// </summary>
	public IEnumerator WaitForDauLuanKiem(WWW www)
	{
		HTTPLuanKiemResponse response;
		HTTP.HTTP_REQUEST_CODE requestCode = HTTP.HTTP_REQUEST_CODE.DAU_LUAN_KIEM;
		yield return www;
		if (www.error == null)
		{
			response = JsonMapper.ToObject<HTTPLuanKiemResponse>(this.aes.Decrypt(www.text));
			if (response != null)
			{
				if (response.ErrorCode == HTTP_ERROR_CODE.OK)
				{
					// The board is replaced only when the reply carries an updated one; a null
					// UpdateBangLuanKiemInfo keeps the cached board.
					if (response.UpdateBangLuanKiemInfo != null)
					{
						this.luanKiemBangResponse = response.UpdateBangLuanKiemInfo;
					}
					// The full duel response is kept in luanKiemResponse, apart from the board.
					this.luanKiemResponse = response;
					BattleForm item = (UnityEngine.Object)this.GameMg.FormDictionary[FormName.BattleForm] as BattleForm;
					// The environment is set before the form is activated and the replay starts,
					// so the battle form knows it is a home-server duel.
					item.environment = BattleForm.EnvironmentBattle.LuanKiem;
					this.GameMg.ActiveForm = FormName.BattleForm;
					// Plays the server-computed replay; the client only shows it and does not
					// simulate the fight.
					item.PlayGame(response.BattleReplay, false);
					this.OnRequestSuccess(requestCode);
				}
				else
				{
					this.OnRequestFailByServerResult(requestCode, response.ErrorCode, response.ErrorMsg);
				}
			}
			else
			{
				this.OnRequestFailByCantReadResult(requestCode, www);
			}
		}
		else
		{
			this.OnRequestFailByNetwork(requestCode, www);
		}
	}

	/// <summary>
	/// Requests the cross-server board. It sends the player's ServerID and targets the login host's
	/// battle service, not BattleURL.
	/// </summary>
	public void LuanKiemBangLienCum(HTTP.OnRequest waitFunc)
	{
		HTTPLuanKiemBangRequest request = new HTTPLuanKiemBangRequest();
		request.AId = this.UserInfo.AID;
		request.Token = this.UserInfo.AccessToken;
		// ServerID comes from CheckUserResponse, so that login check must have completed before
		// this call.
		request.ServerID = this.CheckUserResponse.ServerID;
		string json = JsonMapper.ToJson(request);
		string battleServiceUrl = this.LoginURL.Replace("User.asmx", "Battle.asmx");
		string url = string.Concat(battleServiceUrl, "/GetAnhHungBangLienCum");
		this.SendRequest(url, json, waitFunc, true);
	}

	/// <summary>
	/// Stores the cross-server board separately from the home-server one and opens the cross-server
	/// form.
	/// </summary>
	public IEnumerator WaitForLuanKiemBangLienCum(WWW www)
	{
		HTTPLuanKiemBangResponse response;
		HTTP.HTTP_REQUEST_CODE requestCode = HTTP.HTTP_REQUEST_CODE.LUAN_KIEM_BANG_LIEN_CUM;
		yield return www;
		if (www.error == null)
		{
			response = JsonMapper.ToObject<HTTPLuanKiemBangResponse>(this.aes.Decrypt(www.text));
			if (response != null)
			{
				if (response.ErrorCode == HTTP_ERROR_CODE.OK)
				{
					// Kept in LuanKiemBangLienCumResponse so that the home-server board in
					// luanKiemBangResponse is untouched.
					this.LuanKiemBangLienCumResponse = response;
					this.GameMg.ActiveForm = FormName.LuanKiemLienCumForm;
					this.OnRequestSuccess(requestCode);
				}
				else
				{
					this.OnRequestFailByServerResult(requestCode, response.ErrorCode, response.ErrorMsg);
				}
			}
			else
			{
				this.OnRequestFailByCantReadResult(requestCode, www);
			}
		}
		else
		{
			this.OnRequestFailByNetwork(requestCode, www);
		}
	}

	/// <summary>
	/// Starts a cross-server duel. Along with the bot and enemy ids it sends the player's own
	/// ServerID and the enemy's server id, so the server can locate both sides.
	/// </summary>
	public void DauLuanKiemLienCum(HTTP.OnRequest waitFunc, int botId, int enemyId, int enemyServerId)
	{
		HTTPLuanKiemRequest request = new HTTPLuanKiemRequest();
		request.AId = this.UserInfo.AID;
		request.Token = this.UserInfo.AccessToken;
		request.ServerID = this.CheckUserResponse.ServerID;
		request.BotId = botId;
		request.EnemyId = enemyId;
		// enemyServerId is passed through unchanged from the caller.
		request.EnemyServerID = enemyServerId;
		string json = JsonMapper.ToJson(request);
		string battleServiceUrl = this.LoginURL.Replace("User.asmx", "Battle.asmx");
		string url = string.Concat(battleServiceUrl, "/DauLuanKiemLienCum");
		this.SendRequest(url, json, waitFunc, true);
	}

	/// <summary>
	/// Mirrors WaitForDauLuanKiem but writes the cross-server caches and battle environment.
	/// </summary>
	public IEnumerator WaitForDauLuanKiemLienCum(WWW www)
	{
		HTTPLuanKiemResponse response;
		HTTP.HTTP_REQUEST_CODE requestCode = HTTP.HTTP_REQUEST_CODE.DAU_LUAN_KIEM_LIEN_CUM;
		yield return www;
		if (www.error == null)
		{
			response = JsonMapper.ToObject<HTTPLuanKiemResponse>(this.aes.Decrypt(www.text));
			if (response != null)
			{
				if (response.ErrorCode == HTTP_ERROR_CODE.OK)
				{
					// A non-null updated board replaces the cross-server cache; a null one leaves
					// it as it is.
					if (response.UpdateBangLuanKiemInfo != null)
					{
						this.LuanKiemBangLienCumResponse = response.UpdateBangLuanKiemInfo;
					}
					this.LuanKiemLienCumResponse = response;
					BattleForm item = (UnityEngine.Object)this.GameMg.FormDictionary[FormName.BattleForm] as BattleForm;
					// The LuanKiemLienCum environment tells the shared BattleForm that this replay
					// belongs to the cross-server mode.
					item.environment = BattleForm.EnvironmentBattle.LuanKiemLienCum;
					this.GameMg.ActiveForm = FormName.BattleForm;
					item.PlayGame(response.BattleReplay, false);
					this.OnRequestSuccess(requestCode);
				}
				else
				{
					this.OnRequestFailByServerResult(requestCode, response.ErrorCode, response.ErrorMsg);
				}
			}
			else
			{
				this.OnRequestFailByCantReadResult(requestCode, www);
			}
		}
		else
		{
			this.OnRequestFailByNetwork(requestCode, www);
		}
	}

	/// <summary>
	/// Exchanges accumulated points with the named NPC; the npc string is sent as given.
	/// </summary>
	public void DoiThuongNPC(HTTP.OnRequest waitFunc, string npc)
	{
		HTTPDoiThuongLuanKiemRequest request = new HTTPDoiThuongLuanKiemRequest();
		request.AId = this.UserInfo.AID;
		request.Token = this.UserInfo.AccessToken;
		request.NPC = npc;
		string json = JsonMapper.ToJson(request);
		string url = string.Concat(this.BattleURL, "/DoiThuongLuanKiemNPC");
		this.SendRequest(url, json, waitFunc, true);
	}

	/// <summary>
	/// Applies an exchange by updating cached points, notifying the board form and showing any
	/// reward.
	/// </summary>
	public IEnumerator WaitForDoiThuongNPC(WWW www)
	{
		HTTPDoiThuongLuanKiemResponse response;
		HTTP.HTTP_REQUEST_CODE requestCode = HTTP.HTTP_REQUEST_CODE.DOI_THUONG_LUAN_KIEM_NPC;
		yield return www;
		if (www.error == null)
		{
			response = JsonMapper.ToObject<HTTPDoiThuongLuanKiemResponse>(this.aes.Decrypt(www.text));
			if (response != null)
			{
				if (response.ErrorCode == HTTP_ERROR_CODE.OK)
				{
					// Only the point total is taken from this reply; lastTimeGetDiem stays as
					// cached.
					this.luanKiemBangResponse.DiemTichLuy = response.DiemTichLuy;
					LuanKiemForm item = (UnityEngine.Object)this.GameMg.FormDictionary[FormName.LuanKiemForm] as LuanKiemForm;
					// Called whether or not the board form is active, unlike the point redraw
					// below.
					item.OnDoiBoiDuongDanSuccess();
					// The redraw passes the cached lastTimeGetDiem, because the exchange reply
					// gives only the new total.
					if (this.GameMg.ActiveForm == FormName.LuanKiemForm)
					{
						item.RefreshDiemTichLuy(response.DiemTichLuy, this.luanKiemBangResponse.lastTimeGetDiem);
					}
					// PhanThuong is optional. When it is null, no popup is shown and the profile
					// is not updated, but the request still counts as a success.
					if (response.PhanThuong != null)
					{
						DanhSachPhanThuongPopup.Create("Chúc mừng chưởng môn", "Xong rồi! Bồi dưỡng đan của ngươi đây.", response.PhanThuong);
						this.UserInfo.UpdateData(response.PhanThuong.UpdateUserInfo);
					}
					this.OnRequestSuccess(requestCode);
				}
				else
				{
					this.OnRequestFailByServerResult(requestCode, response.ErrorCode, response.ErrorMsg);
				}
			}
			else
			{
				this.OnRequestFailByCantReadResult(requestCode, www);
			}
		}
		else
		{
			this.OnRequestFailByNetwork(requestCode, www);
		}
	}

	/// <summary>
	/// Asks the server to recompute the player's home-server board points; handled by
	/// WaitForRefreshDiemLuanKiem.
	/// </summary>
	public void RefreshDiemLuanKiem(HTTP.OnRequest waitFunc)
	{
		HTTPRefreshDiemLuanKiemRequest request = new HTTPRefreshDiemLuanKiemRequest();
		request.AId = this.UserInfo.AID;
		request.Token = this.UserInfo.AccessToken;
		string json = JsonMapper.ToJson(request);
		string url = string.Concat(this.BattleURL, "/RefreshDiemLuanKiem");
		this.SendRequest(url, json, waitFunc, true);
	}

	/// <summary>
	/// Writes the refreshed points and their timestamp into the cached home-server board and
	/// redraws them if the form is showing.
	/// </summary>
	public IEnumerator WaitForRefreshDiemLuanKiem(WWW www)
	{
		HTTPRefreshDiemLuanKiemResponse response;
		HTTP.HTTP_REQUEST_CODE requestCode = HTTP.HTTP_REQUEST_CODE.REFRESH_DIEM_LUAN_KIEM;
		yield return www;
		if (www.error == null)
		{
			response = JsonMapper.ToObject<HTTPRefreshDiemLuanKiemResponse>(this.aes.Decrypt(www.text));
			if (response != null)
			{
				if (response.ErrorCode == HTTP_ERROR_CODE.OK)
				{
					// Both the total and the last-collection time are replaced together, so the
					// form's point display stays consistent.
					this.luanKiemBangResponse.DiemTichLuy = response.DiemTichLuy;
					this.luanKiemBangResponse.lastTimeGetDiem = response.LastTimeGetDiem;
					LuanKiemForm item = (UnityEngine.Object)this.GameMg.FormDictionary[FormName.LuanKiemForm] as LuanKiemForm;
					if (this.GameMg.ActiveForm == FormName.LuanKiemForm)
					{
						item.RefreshDiemTichLuy(response.DiemTichLuy, response.LastTimeGetDiem);
					}
					this.OnRequestSuccess(requestCode);
				}
				else
				{
					this.OnRequestFailByServerResult(requestCode, response.ErrorCode, response.ErrorMsg);
				}
			}
			else
			{
				this.OnRequestFailByCantReadResult(requestCode, www);
			}
		}
		else
		{
			this.OnRequestFailByNetwork(requestCode, www);
		}
	}

	/// <summary>
	/// Cross-server point refresh: same request type as the home-server one, plus ServerID, sent to
	/// the login host's battle service.
	/// </summary>
	public void RefreshDiemLuanKiemLienCum(HTTP.OnRequest waitFunc)
	{
		HTTPRefreshDiemLuanKiemRequest request = new HTTPRefreshDiemLuanKiemRequest();
		request.AId = this.UserInfo.AID;
		request.Token = this.UserInfo.AccessToken;
		request.ServerID = this.CheckUserResponse.ServerID;
		string json = JsonMapper.ToJson(request);
		string battleServiceUrl = this.LoginURL.Replace("User.asmx", "Battle.asmx");
		string url = string.Concat(battleServiceUrl, "/RefreshDiemLuanKiemLienCum");
		this.SendRequest(url, json, waitFunc, true);
	}

	/// <summary>
	/// Same as WaitForRefreshDiemLuanKiem, but against LuanKiemBangLienCumResponse and
	/// LuanKiemLienCumForm.
	/// </summary>
	public IEnumerator WaitForRefreshDiemLuanKiemLienCum(WWW www)
	{
		HTTPRefreshDiemLuanKiemResponse response;
		HTTP.HTTP_REQUEST_CODE requestCode = HTTP.HTTP_REQUEST_CODE.REFRESH_DIEM_LUAN_KIEM_LIEN_CUM;
		yield return www;
		if (www.error == null)
		{
			response = JsonMapper.ToObject<HTTPRefreshDiemLuanKiemResponse>(this.aes.Decrypt(www.text));
			if (response != null)
			{
				if (response.ErrorCode == HTTP_ERROR_CODE.OK)
				{
					// Requires the cross-server board to be loaded first by
					// WaitForLuanKiemBangLienCum or WaitForDauLuanKiemLienCum.
					this.LuanKiemBangLienCumResponse.DiemTichLuy = response.DiemTichLuy;
					this.LuanKiemBangLienCumResponse.lastTimeGetDiem = response.LastTimeGetDiem;
					LuanKiemLienCumForm item = (UnityEngine.Object)this.GameMg.FormDictionary[FormName.LuanKiemLienCumForm] as LuanKiemLienCumForm;
					if (this.GameMg.ActiveForm == FormName.LuanKiemLienCumForm)
					{
						item.RefreshDiemTichLuy(response.DiemTichLuy, response.LastTimeGetDiem);
					}
					this.OnRequestSuccess(requestCode);
				}
				else
				{
					this.OnRequestFailByServerResult(requestCode, response.ErrorCode, response.ErrorMsg);
				}
			}
			else
			{
				this.OnRequestFailByCantReadResult(requestCode, www);
			}
		}
		else
		{
			this.OnRequestFailByNetwork(requestCode, www);
		}
	}

	/// <summary>
	/// Fetches the cross-server ranking list. Its request has the same fields as the point refresh,
	/// so that request type is reused.
	/// </summary>
	public void GetTopLuanKiemLienCum(HTTP.OnRequest waitFunc)
	{
		// The reused request type carries AID, token and ServerID, which are the only fields this
		// call needs.
		HTTPRefreshDiemLuanKiemRequest request = new HTTPRefreshDiemLuanKiemRequest();
		request.AId = this.UserInfo.AID;
		request.Token = this.UserInfo.AccessToken;
		request.ServerID = this.CheckUserResponse.ServerID;
		string json = JsonMapper.ToJson(request);
		string battleServiceUrl = this.LoginURL.Replace("User.asmx", "Battle.asmx");
		string url = string.Concat(battleServiceUrl, "/GetTopLuanKiemLienCum");
		this.SendRequest(url, json, waitFunc, true);
	}

	/// <summary>
	/// Stores the ranking in BXHLuanKiemLienCum and asks the cross-server form to redraw it.
	/// </summary>
	public IEnumerator WaitForGetTopLuanKiemLienCum(WWW www)
	{
		HTTPBXHLuanKiemResponse response;
		HTTP.HTTP_REQUEST_CODE requestCode = HTTP.HTTP_REQUEST_CODE.GET_TOP_LUAN_KIEM_LIEN_CUM;
		yield return www;
		if (www.error == null)
		{
			response = JsonMapper.ToObject<HTTPBXHLuanKiemResponse>(this.aes.Decrypt(www.text));
			if (response != null)
			{
				if (response.ErrorCode == HTTP_ERROR_CODE.OK)
				{
					this.BXHLuanKiemLienCum = response;
					LuanKiemLienCumForm item = (UnityEngine.Object)this.GameMg.FormDictionary[FormName.LuanKiemLienCumForm] as LuanKiemLienCumForm;
					// UpdateBXH is called without checking which form is active, so the redraw
					// also runs when that form is hidden.
					item.UpdateBXH();
					this.OnRequestSuccess(requestCode);
				}
				else
				{
					this.OnRequestFailByServerResult(requestCode, response.ErrorCode, response.ErrorMsg);
				}
			}
			else
			{
				this.OnRequestFailByCantReadResult(requestCode, www);
			}
		}
		else
		{
			this.OnRequestFailByNetwork(requestCode, www);
		}
	}

	/// <summary>
	/// Marks a player as a tracked enemy; the reply is a full user-info snapshot handled by
	/// WaitForChuYKeThu.
	/// </summary>
	public void ChuYKeThu(HTTP.OnRequest waitFunc, int enemyId)
	{
		HTTPChuYKeThuRequest request = new HTTPChuYKeThuRequest();
		request.aid = this.UserInfo.AID;
		request.token = this.UserInfo.AccessToken;
		request.enemyId = enemyId;
		string json = JsonMapper.ToJson(request);
		string[] parts = new string[] { this.BattleURL, string.Format("/ChuYKeThu", new object[0]) };
		string url = string.Concat(parts);
		this.SendRequest(url, json, waitFunc, true);
	}

	/// <summary>
	/// Detects which entry became tracked by comparing the new snapshot with the cached profile,
	/// then shows a message naming that entry.
	/// </summary>
	public IEnumerator WaitForChuYKeThu(WWW www)
	{
		HTTPGetUserInfoResponse.banbe enemy;
		HTTPGetUserInfoResponse response;
		HTTP.HTTP_REQUEST_CODE requestCode = HTTP.HTTP_REQUEST_CODE.CHU_Y_KE_THU;
		yield return www;
		if (www.error == null)
		{
			response = JsonMapper.ToObject<HTTPGetUserInfoResponse>(this.aes.Decrypt(www.text));
			if (response != null)
			{
				if (response.ErrorCode == HTTP_ERROR_CODE.OK)
				{
					// Picks the first entry whose ChuY is now non-zero but was zero in the cached
					// list for the same FriendId. Example: cached ChuY 0 and new ChuY 1 gives a
					// match.
					enemy = response.BanBe.Find((HTTPGetUserInfoResponse.banbe e) => (e.ChuY == 0 ? false : this.UserInfo.Data.BanBe.Find((HTTPGetUserInfoResponse.banbe e2) => e2.FriendId == e.FriendId).ChuY == 0));
					// Must run after the comparison above, because UpdateData replaces the cached
					// list that the comparison reads.
					this.UserInfo.UpdateData(response);
					if (enemy != null)
					{
						MessagePopup.Create(string.Format(Localization.instance.Get("ChuYCuuDichMessage"), enemy.TenHienThi));
					}
					this.OnRequestSuccess(requestCode);
				}
				else
				{
					this.OnRequestFailByServerResult(requestCode, response.ErrorCode, response.ErrorMsg);
				}
			}
			else
			{
				this.OnRequestFailByCantReadResult(requestCode, www);
			}
		}
		else
		{
			this.OnRequestFailByNetwork(requestCode, www);
		}
	}

	public void BoChuY(HTTP.OnRequest waitFunc, int enemyId)
	{
		HTTPChuYKeThuRequest request = new HTTPChuYKeThuRequest();
		request.aid = this.UserInfo.AID;
		request.token = this.UserInfo.AccessToken;
		request.enemyId = enemyId;
		string json = JsonMapper.ToJson(request);
		string[] parts = new string[] { this.BattleURL, string.Format("/BoChuY", new object[0]) };
		string url = string.Concat(parts);
		this.SendRequest(url, json, waitFunc, true);
	}

	/// <summary>
	/// Clears tracking of a player. It reuses the CHU_Y_KE_THU request code and also refreshes the
	/// friend list form.
	/// </summary>
	public IEnumerator WaitForBoChuY(WWW www)
	{
		HTTPGetUserInfoResponse.banbe enemy;
		HTTPGetUserInfoResponse response;
		HTTP.HTTP_REQUEST_CODE requestCode = HTTP.HTTP_REQUEST_CODE.CHU_Y_KE_THU;
		yield return www;
		if (www.error == null)
		{
			response = JsonMapper.ToObject<HTTPGetUserInfoResponse>(this.aes.Decrypt(www.text));
			if (response != null)
			{
				if (response.ErrorCode == HTTP_ERROR_CODE.OK)
				{
					// Matches an entry that is not BangHuu, has ChuY 0 now, and had non-zero ChuY
					// in the cache. Exists returns false for entries missing from the cache, so
					// they never match.
					enemy = response.BanBe.Find((HTTPGetUserInfoResponse.banbe e) => (e.Status == HTTPGetUserInfoResponse.banbe.FriendStatus.BangHuu || e.ChuY != 0 ? false : this.UserInfo.Data.BanBe.Exists((HTTPGetUserInfoResponse.banbe e2) => e2.FriendId == e.FriendId && e2.ChuY != 0)));
					this.UserInfo.UpdateData(response);
					if (enemy != null)
					{
						MessagePopup.Create(string.Format(Localization.instance.Get("BoChuYMessage"), enemy.TenHienThi));
					}
					// The `as` cast yields null if the stored form is not a BanBeForm, in which
					// case the refresh is skipped.
					BanBeForm item = (UnityEngine.Object)this.GameMg.FormDictionary[FormName.BanBeForm] as BanBeForm;
					if (item != null)
					{
						item.RefreshList();
					}
					this.OnRequestSuccess(requestCode);
				}
				else
				{
					this.OnRequestFailByServerResult(requestCode, response.ErrorCode, response.ErrorMsg);
				}
			}
			else
			{
				this.OnRequestFailByCantReadResult(requestCode, www);
			}
		}
		else
		{
			this.OnRequestFailByNetwork(requestCode, www);
		}
	}

	/// <summary>
	/// Sends a text message to a friend. Content and friendId are passed unchanged, and waitFunc
	/// receives the reply.
	/// </summary>
	public void NhanTin(HTTP.OnRequest waitFunc, int friendId, string content)
	{
		HTTPBanBeNhanTinRequest request = new HTTPBanBeNhanTinRequest();
		request.Aid = this.UserInfo.AID;
		request.Token = this.UserInfo.AccessToken;
		request.FriendId = friendId;
		request.Content = content;
		string json = JsonMapper.ToJson(request);
		string[] parts = new string[] { this.BattleURL, string.Format("/NhanTin", new object[0]) };
		string url = string.Concat(parts);
		this.SendRequest(url, json, waitFunc, true);
	}
}
