using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public partial class HTTP
	:
	MonoBehaviour
{
	
	
	
	
	#region private variables
	/// <summary>
	/// Set to 30 each time SendRequest shows the loading popup; requests sent without the popup
	/// leave it unchanged.
	/// </summary>
	private float m_ConnectTimeOut;
	public HTTPLienMinh lienMinhInfo = new HTTPLienMinh();
    private static HTTP instance;
    /// <summary>
    /// Default login service endpoint; every login and register call appends a method name such as
    /// "/Login" to it.
    /// </summary>
    private string loginURL = "http://login.game.example/Server/Webservice/User.asmx";
    /// <summary>
    /// Empty until CheckUser assigns it through LobbyURL, so lobby requests sent before CheckUser
    /// post to a bare method path.
    /// </summary>
    private string lobbyURL = string.Empty;
    /// <summary>
    /// A single instance both encrypts every outgoing payload in SendRequest and decrypts every
    /// reply in the WaitFor coroutines, so both directions share its key setup.
    /// </summary>
    private Aes aes = new Aes();
    /// <summary>
    /// Normally derived from lobbyURL by the LobbyURL setter rather than assigned on its own.
    /// </summary>
    private string battleURL = string.Empty;

    /// <summary>
    /// Chat lists and the highlight list are public and start empty; nothing in the code shown here
    /// fills or clears them.
    /// </summary>
    public List<HTTPChatUnit> ChatList = new List<HTTPChatUnit>();
    public List<HTTPChatUnit> LienMinhChatList = new List<HTTPChatUnit>();
    public List<HTTPChatUnit> LienSVChatList = new List<HTTPChatUnit>();
    public List<HTTPHighLightUnit> SystemHighLightList = new List<HTTPHighLightUnit>();
	
	/// <summary>
	/// Snapshot of the most recent SendRequest call (URL, plaintext JSON, coroutine factory). Each
	/// send overwrites it, including the follow-up requests that WaitForGetUserInfo fires.
	/// </summary>
	private string m_LastURL = string.Empty;
	private string m_LastJsonData = string.Empty;
	private string m_LastOrderID = string.Empty;
	private OnRequest m_LastOnRequest;


	private HTTPUpGradeTrangBiRequest upgradeTrangBiRequest = new HTTPUpGradeTrangBiRequest();

    
	/// <summary>
	/// Cached replies: each WaitFor handler replaces its field with the whole parsed response on an
	/// OK result, and leaves the previous value in place on any failure.
	/// </summary>
	private HTTPLoginResponse loginResponse = new HTTPLoginResponse();
	private HTTPCheckUserResponse checkUserResponse = new HTTPCheckUserResponse();
    private HTTPGetUserInfoResponse getUserInfoResponse = new HTTPGetUserInfoResponse();
	private HTTPBattleGiangHoResponse battleGiangHoResponse = new HTTPBattleGiangHoResponse();
	

    private HTTPGetUserInfoResponse setDoiHinhResponse = new HTTPGetUserInfoResponse();
    /// <summary>
    /// Written by both WaitForEquipTrangBi and WaitForEquipVoCong, so it holds whichever of the two
    /// succeeded last.
    /// </summary>
    private HTTPGetUserInfoResponse equipTrangBiResponse = new HTTPGetUserInfoResponse();

	private HTTPTanChuongEnemyResponse tanChuongEnemyResponse = new HTTPTanChuongEnemyResponse();
	private HTTPBattleTranhCuopTanChuongResponse tranhDoatTanChuongResponse = new HTTPBattleTranhCuopTanChuongResponse();
	
	/// <summary>
	/// Luan kiem vs KnB
	/// </summary>
	private HTTPLuanKiemBangResponse luanKiemBangResponse = new HTTPLuanKiemBangResponse();
	/// <summary>
	/// Luan kiem vs KnB lien cum
	/// </summary>
	private HTTPLuanKiemBangResponse luanKiemBangLienCumResponse = new HTTPLuanKiemBangResponse();
	/// <summary>
	/// Luan kiem Boss
	/// </summary>
	private HTTPLuanKiemResponse luanKiemResponse = new HTTPLuanKiemResponse();
	/// <summary>
	/// Luan kiem Boss Lien Cum
	/// </summary>
	private HTTPLuanKiemResponse luanKiemLienCumResponse = new HTTPLuanKiemResponse();
	
	private HTTPGetHuyetChienInfoResponse getHuyetChienInfoResponse = new HTTPGetHuyetChienInfoResponse();
	private HTTPDauHuyetChienResponse dauHuyetChienResponse = new HTTPDauHuyetChienResponse();
	private HTTPTopHuyetChienResponse topHuyetChienResponse = new HTTPTopHuyetChienResponse();
	
	private HTTPDongNhanResponse dongNhanResponse = new HTTPDongNhanResponse();
	private HTTPDanhDongNhanResponse danhDongNhanResponse = new HTTPDanhDongNhanResponse();
	private HTTPNienThuResponse nienThuResponse = new HTTPNienThuResponse();
	private HTTPDanhNienThuResponse danhNienThuResponse = new HTTPDanhNienThuResponse();
	private HTTPDanhNhiemVuDanhSonResponse nhiemVuDanhSonResponse = new HTTPDanhNhiemVuDanhSonResponse();
	private HTTPDanhBossDanhSonResponse bossDanhSonResponse = new HTTPDanhBossDanhSonResponse();
	
	public int m_danhNhanhHuyetChien = 0;
	public bool getDongNhanInfo = false;
	public bool getNienThuInfo = false;
	public bool getMiniBossInfo = false;
	public bool getHuyetChienInfo = false;
	
	/// <summary>
	/// Khẩu tắc
	/// </summary>
	private HTTPDietKhauTacResponse _dietKhauTacResponse = new HTTPDietKhauTacResponse();

	/// <summary>
	/// Tóong kim
	/// </summary>
	private HTTPStartTongKimResponse _tongKimStartInfo = new HTTPStartTongKimResponse();
	/// <summary>
	/// Starts as the default DateTime value until other code assigns it.
	/// </summary>
	public System.DateTime TongKimNextBattleTime = new System.DateTime();
	/// <summary>
	/// Thông báo Tống Kim
	/// </summary>
	private HTTPGetTongKimResponse _tongKimInfo = new HTTPGetTongKimResponse();
	
	private HTTPMiniBossResponse miniBossResponse = new HTTPMiniBossResponse();
	private HTTPDanhMiniBossResponse danhMiniBossResponse = new HTTPDanhMiniBossResponse();
	private HTTPGetDanhSachLeVatResponse danhSachLeVatResponse = new HTTPGetDanhSachLeVatResponse();
	
	private CaoNhanAllPage activeCaoNhanAllPage;
	private HTTPTimBanBeResponse timBanResponse = new HTTPTimBanBeResponse();

    /// <summary>
    /// Session state built up across the login chain: User is set when a login request is sent,
    /// AccessToken by WaitForLogin, AID by WaitForCheckUser, and Data by WaitForGetUserInfo.
    /// </summary>
    private HTTPUserInfo userInfo = new HTTPUserInfo();
	
	#endregion
	
	#region accessors
	public string LoginURL 
	{
		get
		{
			return loginURL;
		}
		set
		{
			loginURL = value;
		}
	}
	
	public string LobbyURL 
	{
		get
		{
			return lobbyURL;
		}
		// Setting the lobby URL also overwrites BattleURL, so a BattleURL assigned earlier is
		// lost. A null value throws at Replace after lobbyURL is already set.
		set 
		{
			lobbyURL = value;
            // Battle endpoint sits beside the lobby one: "x/User.asmx" becomes "x/Battle.asmx". If
            // "User.asmx" does not occur in the value, battleURL is an exact copy of lobbyURL.
            battleURL = lobbyURL.Replace("User.asmx", "Battle.asmx");
		}
	}
	
	public string BattleURL
	{
		get
		{
			return battleURL;
		}
		set
		{
			battleURL = value;
		}
	}

    /// <summary>
    /// Destroy is deferred by Unity to the end of the frame, but instance is cleared at once, so
    /// the next Instance access builds a fresh component with every cached response and UserInfo
    /// reset.
    /// </summary>
    public static void Logout()
    {
        if (instance != null)
            Destroy(instance.gameObject);
        instance = null;
    }
	
    /// <summary>
    /// Lazy singleton: the first access creates a hidden GameObject marked DontDestroyOnLoad and
    /// attaches this component, so it survives scene loads until Logout.
    /// </summary>
    public static HTTP Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject obj = new GameObject("__EG_HTTP");
                DontDestroyOnLoad(obj);
                instance = obj.AddComponent<HTTP>();
            }

            return instance;
        }
    }
	
	private GameManager gameMg;
	/// <summary>
	/// Looks up the scene object named "GameManager" once and caches the component. If no such
	/// object exists, Find returns null and GetComponent throws.
	/// </summary>
	public GameManager GameMg
	{
		get
		{
			if(gameMg == null)
			{
				gameMg = GameObject.Find("GameManager").GetComponent("GameManager") as GameManager;
			}
			
			return gameMg;
		}
	}
	
	public HTTPGetInfoGiaiDauResponse GiaiDauInfoResponse
	{
		get;
		set;
	}
	
	public HTTPTranDauCaNhanResponse TranDauCaNhanResponse
	{
		get;
		set;
	}
	
	public HTTPTranDauTapTheResponse TranDauTapTheResponse
	{
		get;
		set;
	}
	
	public HTTPFlappyDieuStartResponse FlappyDieuStartResponse
	{
		get;
		set;
	}
	
	public HTTPFlappyDieuResponse FlappyDieuResponse 
	{
		get;
		set;
	}
	
	public HTTPDongNhanResponse DongNhanResponse
	{
		get
		{
			return dongNhanResponse;
		}
		set
		{
			dongNhanResponse = value;
		}
	}
	
	public HTTPDanhDongNhanResponse DanhDongNhanResponse
	{
		get
		{
			return danhDongNhanResponse;
		}
		set
		{
			danhDongNhanResponse = value;
		}
	}
	
	public HTTPNienThuResponse NienThuResponse
	{
		get
		{
			return nienThuResponse;
		}
		set
		{
			nienThuResponse = value;
		}
	}
	
	public HTTPDanhNienThuResponse DanhNienThuResponse
	{
		get
		{
			return danhNienThuResponse;
		}
		set
		{
			danhNienThuResponse = value;
		}
	}
	
	/// <summary>
	/// Read-only accessors such as this one expose a cache that only this class replaces.
	/// </summary>
	public HTTPDanhNhiemVuDanhSonResponse NhiemVuDanhSonResponse
	{
		get
		{
			return nhiemVuDanhSonResponse;
		}
	}
	
	public HTTPDanhBossDanhSonResponse BossDanhSonResponse
	{
		get
		{
			return bossDanhSonResponse;
		}
	}
	
	public HTTPHacMocNhaiInfoResponse HacMocNhaiInfoResponse
	{
		get;
		set;
	}
	
	public HTTPKhauTacResponse KhauTacResponse
	{
		get;
		set;
	}
	
	public HTTPDietKhauTacResponse DietKhauTacResponse
	{
		get
		{
			return _dietKhauTacResponse;
		}
		set
		{
			_dietKhauTacResponse = value;
		}
	}
	
	public HTTPStartTongKimResponse TongKimStartInfoResponse
	{
		get
		{
			return _tongKimStartInfo;
		}
		set
		{
			_tongKimStartInfo = value;
		}
	}
	
	public HTTPGetTongKimResponse TongKimInfoResponse
	{
		get
		{
			return _tongKimInfo;
		}
		set
		{
			_tongKimInfo = value;
		}
	}
	
	public HTTPMiniBossResponse MiniBossResponse
	{
		get
		{
			return miniBossResponse;
		}
		set
		{
			miniBossResponse = value;
		}
	}
	
	public HTTPDanhMiniBossResponse DanhMiniBossResponse
	{
		get
		{
			return danhMiniBossResponse;
		}
		set
		{
			danhMiniBossResponse = value;
		}
	}
	
	public HTTPGetDanhSachLeVatResponse DanhSachLeVatResponse
	{
		get
		{
			return danhSachLeVatResponse;
		}
	}
	
	public CaoNhanAllPage ActiveCaoNhanAllPage {
		get {
			return activeCaoNhanAllPage;
		}
		set {
			activeCaoNhanAllPage = value;
		}
	}
	
	public HTTPTimBanBeResponse TimBanResponse
	{
		get
		{
			return timBanResponse;
		}
	}
	
	public HTTPTopHuyetChienResponse TopHuyetChienResponse
	{
		get
		{
			return topHuyetChienResponse;
		}
	}
	
	
	public HTTPDauHuyetChienResponse DauHuyetChienResponse
	{
		get
		{
			return dauHuyetChienResponse;
		}
		set
		{
			dauHuyetChienResponse = value;
		}
	}
	
	public HTTPGetHuyetChienInfoResponse GetHuyetChienInfoResponse
	{
		get
		{
			return getHuyetChienInfoResponse;
		}
		set
		{
			getHuyetChienInfoResponse = value;
		}
	}
	
	public HTTPLuanKiemResponse LuanKiemResponse
	{
		get
		{
			return luanKiemResponse;
		}
		set
		{
			luanKiemResponse = value;
		}
	}
	
	public HTTPLuanKiemResponse LuanKiemLienCumResponse
	{
		get
		{
			return luanKiemLienCumResponse;
		}
		set
		{
			luanKiemLienCumResponse = value;
		}
	}
	
	/// <summary>
	/// LuanKiem KnB
	/// </summary>
	/// <value>
	/// The luan kiem bang response.
	/// </value>
	public HTTPLuanKiemBangResponse LuanKiemBangResponse
	{
		get
		{
			return luanKiemBangResponse;
		}
		set
		{
			luanKiemBangResponse = value;
		}
	}
	
	/// <summary>
	/// LuanKiem KnB
	/// </summary>
	/// <value>
	/// The luan kiem bang response.
	/// </value>
	public HTTPLuanKiemBangResponse LuanKiemBangLienCumResponse
	{
		get
		{
			return luanKiemBangLienCumResponse;
		}
		set
		{
			luanKiemBangLienCumResponse = value;
		}
	}
	public HTTPBXHLuanKiemResponse BXHLuanKiemLienCum { get; set; }
	
	public HTTPBattleTranhCuopTanChuongResponse TranhDoatTanChuongResponse
	{
		get
		{
			return tranhDoatTanChuongResponse;
		}
		set
		{
			tranhDoatTanChuongResponse = value;
		}
	}
	
		
	public HTTPTanChuongEnemyResponse TanChuongEnemyResponse
	{
		get
		{
			return tanChuongEnemyResponse;
		}
		set
		{
			tanChuongEnemyResponse = value;
		}
	}
	
	public HTTPBattleGiangHoResponse BattleGiangHoResponse
	{
		get
		{
			return battleGiangHoResponse;
		}
		set
		{
			battleGiangHoResponse = value;
		}
	}
	
	public HTTPLoginResponse LoginResponse
	{
		get
		{
			return loginResponse;
		}
		set
		{
			loginResponse = value;
		}
	}
	
	public HTTPCheckUserResponse CheckUserResponse
	{
		get
		{
			return checkUserResponse;
		}
		set
		{
			checkUserResponse = value;
		}
	}
	
	public HTTPGetUserInfoResponse GetUserInfoResponse
	{
		get
		{
			return getUserInfoResponse;
		}
		set
		{
			getUserInfoResponse = value;
		}
	}
	
	public HTTPUserInfo UserInfo
	{
		get
		{
			return userInfo;
		}
		set
		{
			userInfo = value;
		}
	}
	#endregion
	
	
	
	
		
	/// <summary>
	/// Every request goes through here. The JSON is encrypted, URL-escaped, wrapped as a form field
	/// "data=..." and sent as UTF-8 bytes, which makes WWW issue a POST. The request callback is
	/// invoked with that WWW and run as a coroutine that awaits the reply.
	/// </summary>
	private void SendRequest(string url, string json, OnRequest request, bool showLoadingPopup = true)
	{
		// Recorded before sending, so the snapshot always describes the latest attempt even if its
		// coroutine has not finished.
		m_LastURL = url;
		m_LastJsonData = json;
		m_LastOnRequest = request;

		string base64Json = this.aes.Encrypt(json);
		// Escaping is needed because the encrypted text is carried inside a form-encoded body,
		// where characters such as '+', '/' and '=' would otherwise be altered.
		string base64EscapeJson = WWW.EscapeURL(base64Json);
		string postParams = "data=" + base64EscapeJson;
		byte[] byteArray = System.Text.Encoding.UTF8.GetBytes(postParams);

        // Constructing a WWW starts the transfer at once; the coroutine started below only waits
        // on it.
        WWW www = new WWW(url, byteArray);
		
		// Callers that pass false get no popup and no timeout reset, for background requests.
		if(showLoadingPopup)
		{
			m_ConnectTimeOut = 30f;
			
			NetworkLoadingPopup.Create("Đang kết nối");
		}
		
		// request is a factory such as WaitForLogin; calling it only creates the iterator, and
		// StartCoroutine runs it on this component, so destroying the component through Logout
		// stops pending handlers.
		StartCoroutine(request(www));
	}
	
	
	/// <summary>
	/// Username/password login against the login service; pair it with WaitForLogin as waitFunc.
	/// </summary>
	public void Login(OnRequest waitFunc, string user, string pass) 
	{
		HTTPLoginRequest request							= new HTTPLoginRequest();
		request.User										= user;
		request.Pass										= pass;
		request.Version										= GameManager.Instance.VERSION;
		string json                                         = JsonMapper.ToJson(request);
        string url                                          = LoginURL +"/Login";

        // User is recorded before the reply arrives, so it keeps the attempted name even if the
        // login fails.
        UserInfo.User                                       = user;

        SendRequest(url, json, waitFunc);

        
	}

    /// <summary>
    /// Two-step login: a GET to an external auth endpoint, then, on success, the normal game login
    /// carrying the returned access token instead of a password. The password's UTF-8 bytes are
    /// Base64 encoded and both credentials are URL-escaped into the query string.
    /// </summary>
    IEnumerator DirectLoginDranetec(string userName, string password, OnRequest waitFunc)
    {
        string login_url = string.Format("https://auth.game.example/api/a/GET/auth/login?app_id=YOUR_APP_ID&email={0}&password={1}&gver=2.0.0&sdkver=0.0.0&clientname=gameclient", WWW.EscapeURL(userName), WWW.EscapeURL(System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(password))));
        
        EGDebug.Log("login user: " + userName);
        NetworkLoadingPopup.Create("Đang kết nối");
        // No post data is given, so WWW performs a GET.
        WWW www = new WWW(login_url);

        yield return www;

        // Released before the result is checked, so the popup closes on every path; a successful
        // path then reopens it through SendRequest.
        NetworkLoadingPopup.Release();

        if (www.error == null)
        {
            DranetecLoginResponse loginResponse = JsonMapper.ToObject<DranetecLoginResponse>(www.text);
            EGDebug.Log("login status: " + loginResponse.status);
            // Only the exact status "success" proceeds; any other value shows the server message
            // in a popup and sends nothing more.
            if (loginResponse.status == "success")
            {
                // Token and user id are persisted in PlayerPrefs under the keys "shtoken" and
                // "shuser".
                PlayerPrefs.SetString("shtoken", loginResponse.access_token);
                PlayerPrefs.SetString("shuser", loginResponse.user_info.id);

                string json = JsonMapper.ToJson(new HTTPLoginRequest()
                {
                    User = loginResponse.user_info.id,
                    AccessToken = loginResponse.access_token,
                    Version = GameManager.Instance.VERSION
                });
                string url = LoginURL + "/Login";

                UserInfo.User = loginResponse.user_info.id;

                SendRequest(url, json, waitFunc);
            }
            else
            {
                if (loginResponse != null && loginResponse.message != null)
                {
                    EGDebug.Log("login message: " + loginResponse.message);
                }
                // Messages containing "Sai email" get extra guidance appended; all other failures
                // show the raw message with a prefix.
                if (loginResponse.message != null && loginResponse.message.Contains("Sai email"))
                {
                    MessagePopup.Create(loginResponse.message + ".Vui lòng vào taikhoan.game.example để lấy mật khẩu cấp 2");
                }
                else
                {
                    MessagePopup.Create("Lỗi đăng nhập: " + loginResponse.message);
                }
            }
        }
        else
        {
            // Transport errors are reported under the LOGIN code, the same as a failed direct
            // login.
            OnRequestFailByNetwork(HTTP_REQUEST_CODE.LOGIN, www);
        }
    }
	
	/// <summary>
	/// Token-based variant of Login: sends an access token instead of a password and always reports
	/// the platform as "Android".
	/// </summary>
	public void LoginDranetec(OnRequest waitFunc, string user, string accessToken) 
	{
		HTTPLoginRequest request							= new HTTPLoginRequest();
		EGDebug.LogWarning("Dev - start login dranetec");
		request.User										= user;
		request.AccessToken									= accessToken;
		
		request.Platform									= "Android";
		request.Version										= GameManager.Instance.VERSION;
		string json                                         = JsonMapper.ToJson(request);
        string url                                          = LoginURL +"/Login";

        UserInfo.User                                       = user;

        SendRequest(url, json, waitFunc);

        
	}
	/// <summary>
	/// Posts to the login service's "/Register" method; pair with WaitForRegister, which notifies
	/// RegisterForm on success.
	/// </summary>
	public void Register(OnRequest waitFunc, string user, string pass)
	{
		HTTPRegisterRequest request							= new HTTPRegisterRequest();
		request.Username									= user;
		request.Password									= pass;
		string json											= JsonMapper.ToJson(request);
		string url											= loginURL + "/Register";
		
		SendRequest(url, json, waitFunc);
	}
	
	/// <summary>
	/// Same flow as Register but targets "/RegisterDranetec" and also sends the client version.
	/// </summary>
	public void RegisterDranetec(OnRequest waitFunc, string user, string pass) 
	{
		HTTPRegisterDranetecRequest request						= new HTTPRegisterDranetecRequest();
		request.Username									= user;
		request.Password									= pass;
		request.Version										= GameManager.Instance.VERSION;
		string json											= JsonMapper.ToJson(request);
		string url											= loginURL +"/RegisterDranetec";

		SendRequest(url, json, waitFunc);
	}

    /// <summary>
    /// The lobby URL chosen by the caller is stored first, which also derives BattleURL for later
    /// battle calls. Sends User and AccessToken, so it needs a completed WaitForLogin.
    /// </summary>
    public void CheckUser(OnRequest waitFunc, string lURL)
	{
        LobbyURL                                          = lURL;
		HTTPCheckUserRequest request                        = new HTTPCheckUserRequest();
		request.User										= UserInfo.User;
		request.Token                                       = UserInfo.AccessToken;
		string json                                         = JsonMapper.ToJson(request);
		string url                                          = LobbyURL +"/CheckUser";

        SendRequest(url, json, waitFunc);
	}

	/// <summary>
	/// Requests selected account properties by name; each string becomes one property entry. An
	/// empty array sends an empty list, and a null array throws in the foreach. Needs the AID set
	/// by WaitForCheckUser.
	/// </summary>
	public void GetUserInfo(OnRequest waitFunc, string[] properties)
	{
		HTTPGetUserInfoRequest request						= new HTTPGetUserInfoRequest();
		request.Aid											= UserInfo.AID;
		request.Token										= UserInfo.AccessToken;
		foreach(string v in properties)
		{
			HTTPGetUserInfoRequest.property p 				= new HTTPGetUserInfoRequest.property();
			p.Name											= v;
			request.Property.Add(p);
		}
		string json											= JsonMapper.ToJson(request);
		string url											= LobbyURL + "/GetUserInfo";
		SendRequest(url, json, waitFunc);
	}

    /// <summary>
    /// Sends a full eight-slot lineup in one request, slot1_id through slot8_id mapping to Slot1_ID
    /// through Slot8_ID; isSwapTrangBi is passed through as SwapTrangbi.
    /// </summary>
    public void SetDoiHinh(OnRequest waitFunc, bool isSwapTrangBi, int slot1_id, int slot2_id, int slot3_id, int slot4_id, int slot5_id,int slot6_id, int slot7_id, int slot8_id)
	{
		HTTPSetDoiHinhRequest request						= new HTTPSetDoiHinhRequest();
		request.Aid											= UserInfo.AID;
		request.Token										= UserInfo.AccessToken;
        request.SwapTrangbi                                 = isSwapTrangBi;
		request.DoiHinh.Slot1_ID							= slot1_id;
		request.DoiHinh.Slot2_ID							= slot2_id;
		request.DoiHinh.Slot3_ID							= slot3_id;
		request.DoiHinh.Slot4_ID							= slot4_id;
		request.DoiHinh.Slot5_ID							= slot5_id;
		request.DoiHinh.Slot6_ID							= slot6_id;
		request.DoiHinh.Slot7_ID							= slot7_id;
        request.DoiHinh.Slot8_ID = slot8_id;
		string json											= JsonMapper.ToJson(request);
		string url											= LobbyURL + "/SetDoiHinh";
		SendRequest(url, json, waitFunc);
	}

    /// <summary>
    /// Handlers follow one shape: network error, then decrypt and parse, then null check, then
    /// ErrorCode check, and each branch ends in exactly one report call.
    /// </summary>
    public IEnumerator WaitForSetDoiHinh(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.SET_DOI_HINH;
        yield return www;



        if (www.error == null)
        {
            string cipherText = www.text;

            string json = aes.Decrypt(cipherText);
            HTTPGetUserInfoResponse response = JsonMapper.ToObject<HTTPGetUserInfoResponse>(json);

            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    setDoiHinhResponse = response;

                    // UpdateData merges the reply into the existing data rather than replacing it
                    // as WaitForGetUserInfo does.
                    UserInfo.UpdateData(response);

                    // The lineup form is forced active only after UserInfo holds the new data,
                    // then the swap popup is closed before success is reported.
                    GameMg.ForceActiveForm(FormName.DanTranForm);

                    SwapDoiHinhPopup.Release();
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
    /// Equips up to four item slots on one character identified by nhanVatID; the reply is handled
    /// by WaitForEquipTrangBi.
    /// </summary>
    public void EquipTrangBi(OnRequest waitFunc, int nhanVatID, int vuKhiID, int aoGiapID, int trangSucID, int thoiTrangID)
    {
        HttpEquipTrangBiRequest request = new HttpEquipTrangBiRequest();
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;
        request.NhanVatID = nhanVatID;
        request.VuKhiID = vuKhiID;
        request.AoGiapId = aoGiapID;
        request.TrangSucID = trangSucID;
        request.ThoiTrangID = thoiTrangID;
        
        string json = JsonMapper.ToJson(request);
        string url = LobbyURL + "/EquipTrangBi";
        SendRequest(url, json, waitFunc);
    }
    /// <summary>
    /// Same shape as WaitForSetDoiHinh but leaves SwapDoiHinhPopup open.
    /// </summary>
    public IEnumerator WaitForEquipTrangBi(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.EQUIP_TRANG_BI;
        yield return www;

        if (www.error == null)
        {
            string cipherText = www.text;

            string json = aes.Decrypt(cipherText);

            HTTPGetUserInfoResponse response = JsonMapper.ToObject<HTTPGetUserInfoResponse>(json);

            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    equipTrangBiResponse = response;

                    UserInfo.UpdateData(response);


                    GameMg.ForceActiveForm(FormName.DanTranForm);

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
    /// Sets the three martial-art slots 2, 3 and 4 of one character; the reply is handled by
    /// WaitForEquipVoCong.
    /// </summary>
    public void EquipVoCong(OnRequest waitFunc, int nhanVatID, int voCong2ID, int voCong3ID, int voCong4ID)
    {
        HTTPEquipVoCongRequest request = new HTTPEquipVoCongRequest();
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;
        request.NhanVatId = nhanVatID;
        request.VoCong2ID = voCong2ID;
        request.VoCong3ID = voCong3ID;
        request.VoCong4ID = voCong4ID;

        string json = JsonMapper.ToJson(request);
        string url = LobbyURL + "/EquipVoCong";
        SendRequest(url, json, waitFunc);
    }
    /// <summary>
    /// The reply is parsed as a full user-info response and merged into UserInfo, like the
    /// equipment handler.
    /// </summary>
    public IEnumerator WaitForEquipVoCong(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.EQUIP_VO_CONG;
        yield return www;

        if (www.error == null)
        {
            string cipherText = www.text;

            string json = aes.Decrypt(cipherText);

            HTTPGetUserInfoResponse response = JsonMapper.ToObject<HTTPGetUserInfoResponse>(json);

            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    equipTrangBiResponse = response;

                    UserInfo.UpdateData(response);


                    GameMg.ForceActiveForm(FormName.DanTranForm);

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
	/// Completes a login sent by Login, LoginDranetec or DirectLoginDranetec. An OK reply stores
	/// the session token, downloads configuration, and only then reports success.
	/// </summary>
	public IEnumerator WaitForLogin(WWW www)
	{
		HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.LOGIN;
        // Logged before the reply is awaited, so it appears even when the login later fails.
        EGDebug.Log("dev login success");
		yield return www;
        if (www.error == null)
		{
			string cipherText = www.text;
			
			string json = aes.Decrypt(cipherText);

            HTTPLoginResponse response = JsonMapper.ToObject<HTTPLoginResponse>(json);
			
			if(response != null)
			{
				if (response.ErrorCode == HTTP_ERROR_CODE.OK)
				{
					// The token stored here is what every later lobby request sends.
					loginResponse = response;
					//update access token;
					UserInfo.AccessToken = response.Token;
                    // On success the server's ErrorMsg field is stored as the publisher display
                    // name.
                    UserInfo.PublisherUserDisplayName = response.ErrorMsg;

                    // Runs the config download as a nested coroutine and waits for it to finish,
                    // so success listeners see cached config already in place.
                    yield return StartCoroutine(GameMg.DownloadConfigAndCache());

                    OnRequestSuccess(request_code);
				}
                else if (response.ErrorCode == HTTP_ERROR_CODE.VERSION_KHONG_DU)
				{
					// A too-old client gets the update popup with per-platform store URLs. No
					// success or failure handler runs on this path, so the loading popup is
					// released here directly.
					NewVersionPopup.Create(response.ErrorMsg, response.UrlUpdateAndroid,
                        response.UrlIphoneAppstore, response.UrlIphoneJb, response.UrlWPJb);
					NetworkLoadingPopup.Release();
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
	/// On OK the registration form is told directly, looked up from GameMg.FormDictionary by name,
	/// before the generic success report.
	/// </summary>
	public IEnumerator WaitForRegister(WWW www)
	{
		HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.REGISTER_USER;
		yield return www;
		
		if (www.error == null)
		{
			string cipherText = www.text;
			
			string json = aes.Decrypt(cipherText);
			
			HTTPRegisterRespone response = JsonMapper.ToObject<HTTPRegisterRespone>(json);
			
			if(response != null)
			{
				if (response.ErrorCode == HTTP_ERROR_CODE.OK)
				{
					RegisterForm form = GameMg.FormDictionary[FormName.RegisterForm] as RegisterForm;
					
					form.OnRegisterSuccess();
					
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
	/// Completes CheckUser: stores the reply, records the AID that later lobby requests need, and
	/// notifies the server selection form.
	/// </summary>
	public IEnumerator WaitForCheckUser(WWW www)
	{
		HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.CHECK_USER;
		yield return www;
		
		if (www.error == null)
		{
			string cipherText = www.text;
			
			string json = aes.Decrypt(cipherText);
			
			HTTPCheckUserResponse response = JsonMapper.ToObject<HTTPCheckUserResponse>(json);
			
			if(response != null)
			{
				if (response.ErrorCode == HTTP_ERROR_CODE.OK)
				{
					checkUserResponse = response;
					UserInfo.AID = response.Aid;
					SelectServerForm form = GameMg.FormDictionary[FormName.SelectServerForm] as SelectServerForm;
					
					// The form is notified before OnRequestSuccess runs.
					form.OnLobbyLoginSuccess();
					
					Debug.Log("WaitForCheckUser done");


                    OnRequestSuccess(request_code);

                    // The login message is copied only after the success report has run.
                    LoginMessagePopup.loginMessage = checkUserResponse.LoginMessage;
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
    /// Refreshes mailbox data by merging a user-info reply; the mail form is redrawn only if it is
    /// the active form, and is skipped if the dictionary entry is not a MailForm.
    /// </summary>
    public IEnumerator WaitForGetMail(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.GET_USER_INFO;
        yield return www;

        if (www.error == null)
        {
            string cipherText = www.text;

            string json = aes.Decrypt(cipherText);

            HTTPGetUserInfoResponse response = JsonMapper.ToObject<HTTPGetUserInfoResponse>(json);

            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    // update login data
                    UserInfo.UpdateData(response);

                    if(GameMg.ActiveForm == FormName.MailForm)
                    {
                        MailForm form = GameMg.FormDictionary[FormName.MailForm] as MailForm;

                        if(form != null)
                        {
                            form.SyncWithNetworkData(true);
                        }
                    }
                    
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
    /// Finishes the login chain: replaces all user data, syncs the server clock, reports account
    /// details to the SDK manager, then routes to the home form or the intro cutscene.
    /// </summary>
    public IEnumerator WaitForGetUserInfo(WWW www)
    {
        HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.GET_USER_INFO;
        yield return www;

        if (www.error == null)
        {
            string cipherText = www.text;

            string json = aes.Decrypt(cipherText);

            HTTPGetUserInfoResponse response = JsonMapper.ToObject<HTTPGetUserInfoResponse>(json);

            if (response != null)
            {
                if (response.ErrorCode == HTTP_ERROR_CODE.OK)
                {
                    // Unlike the merge in the other handlers, Data is replaced outright here.
                    getUserInfoResponse = response;
                    // update login data
                    UserInfo.Data = response;
                    UserInfo.SetServerTime(response.GiaTriThoiGian.TimeServer);

                    // Server name is found by matching the checked-user ServerID against the
                    // server list from the login reply. The loop does not break, so the last match
                    // wins, and with no match the name stays empty.
                    string serverName = string.Empty;
                    if (loginResponse != null && loginResponse.Servers != null)
                    {
                        for (int i = 0; i < loginResponse.Servers.Count; i++)
                        {
                            if (loginResponse.Servers[i].ServerID == this.CheckUserResponse.ServerID)
                            {
                                serverName = loginResponse.Servers[i].Name;
                            }
                        }
                    }
                    DranetecSDKManager.instance.SetUserInfo(this.CheckUserResponse.ServerID.ToString(),
                        serverName, UserInfo.User, UserInfo.Data.Account.DisplayName,
                        UserInfo.Data.Account.Level.ToString());
                    // An account with at least one character goes to the home form; an account
                    // with none gets the opening cutscene and none of the follow-up requests.
                    if (UserInfo.Data.NhanVat != null && UserInfo.Data.NhanVat.Count > 0)
                    {
                        GameMg.ActiveForm = FormName.HomeForm;
                        // The card-flip request needs both conditions: for example Level 1 with
                        // LatTheBai 3 sends nothing, while Level 2 with LatTheBai 1 sends it.
                        if (UserInfo.Data.Account.Level >= 2 && UserInfo.Data.GiaTriThoiGian.LatTheBai > 0)
                        {
                            // Follow-up requests go through SendRequest and replace the
                            // last-request snapshot before this handler reports success.
                            Instance.LatTheBai(new OnRequest(Instance.WaitForLatTheBai));
                        }

                        if (ThuongTetPopup.CheckNhanThuongTet())
                            ThuongTetPopup.Create();

                        // Alliance info is requested only when the user belongs to one; its id
                        // comes from the freshly stored data.
                        if (UserInfo.GetLienMinhData() != null)
                        {
                            Instance.GetInfoLienMinh(new OnRequest(Instance.WaitForGetInfoLienMinh),
                                Instance.UserInfo.GetLienMinhData().LienMinhID);
                        }
                    }
                    else
                    {
                        GameMg.ActiveForm = FormName.BeginCutsceneForm;
                    }

                    // Reported after the active form is chosen and the follow-up requests are
                    // started.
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
    /// Separate from LienSVChatList above; both are public and start empty.
    /// </summary>
    public List<HTTPChatUnit> ChatLienSvList = new List<HTTPChatUnit>();
    


    #region Cuop Tieu
    /// <summary>
    /// Public field, assigned a new response object when the component is created, with no accessor
    /// wrapping it.
    /// </summary>
    public HTTPCuopTieuResponse CuopTieuResponse = new HTTPCuopTieuResponse();
    #endregion
    
}
