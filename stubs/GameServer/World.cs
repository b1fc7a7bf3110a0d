/*
 * Stand-in for the game's server: the one in-memory world, seeded from the JSON files in data/
 * (settings.json, accounts.json, newaccount.json), and the endpoints it serves. Requests and
 * answers are the game's own request and response classes; nothing outlives the process.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using LitJson;

namespace GameServer
{
    // An account: its sign-in, the servers it has played, and its data as GetUserInfo returns it.
    public class Account
    {
        public string User;
        public string Pass;
        public List<int> Servers = new List<int>();
        public HTTPGetUserInfoResponse Data;

        public int Aid;
        public string Token = string.Empty;
    }

    // data/settings.json
    public class Settings
    {
        // A client whose Version is below this gets VERSION_KHONG_DU at Login.
        public int MinVersion;
        public List<HTTPLoginResponse.ServerInfo> Servers = new List<HTTPLoginResponse.ServerInfo>();
        // The heroes SelectStartNhanVat may give, and the data a given hero starts with.
        public List<string> StarterNhanVat = new List<string>();
        public HTTPGetUserInfoResponse.nhanvat NewNhanVat = new HTTPGetUserInfoResponse.nhanvat();
        // The nine cards of the daily flip.
        public List<HTTPDanhSachPhanThuongResponse.PhanThuong> LatTheBai = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
    }

    public partial class World
    {
        public Settings Settings;
        public List<Account> Accounts;
        // The data/ folder the world was seeded from.
        public string DataDir;

        private string newAccountJson;
        private Random random = new Random(1);

        public World(string dataDir, int port)
        {
            DataDir = dataDir;
            Settings = JsonMapper.ToObject<Settings>(File.ReadAllText(Path.Combine(dataDir, "settings.json")));
            Accounts = JsonMapper.ToObject<List<Account>>(File.ReadAllText(Path.Combine(dataDir, "accounts.json")));
            newAccountJson = File.ReadAllText(Path.Combine(dataDir, "newaccount.json"));
            for (int i = 0; i < Accounts.Count; i++)
            {
                Accounts[i].Aid = i + 1;
                GuildDataOf(Accounts[i]);
                OpenSlots(Accounts[i]);
            }
            SeedSocial();
            // Every server of the list is this stand-in.
            foreach (HTTPLoginResponse.ServerInfo server in Settings.Servers)
            {
                server.Url = "http://127.0.0.1:" + port + "/S" + server.ServerID + "/User.asmx";
            }
        }

        public Account FindAccount(string user)
        {
            return Accounts.Find(a => a.User == user);
        }

        // A job group's file in the data folder, read the first time it is asked for.
        private T Load<T>(ref T field, string file) where T : class
        {
            if (field == null)
            {
                field = JsonMapper.ToObject<T>(File.ReadAllText(Path.Combine(DataDir, file)));
            }
            return field;
        }

        // Answers one request: the JSON of the endpoint's response. serverId is 0 for the login service.
        public string Handle(string name, string json, int serverId)
        {
            if (serverId == 0)
            {
                switch (name)
                {
                    case "Login": return Login(JsonMapper.ToObject<HTTPLoginRequest>(json));
                    case "Register": return Register(JsonMapper.ToObject<HTTPRegisterRequest>(json));
                    case "UserAppendServer": return UserAppendServer(JsonMapper.ToObject<HTTPUserAppedServerRequest>(json));
                }
                // Anything else on the login service is the cross-server battle service (G/), served below.
            }

            if (name == "CheckUser")
            {
                return CheckUser(JsonMapper.ToObject<HTTPCheckUserRequest>(json), serverId);
            }

            // The chat polls carry no session: the lobby's world chat, or the login service's cross-server chat.
            if (name == "ChatGet")
            {
                return ChatGet(serverId);
            }
            // Nor does the palace agent's top ten.
            if (name == "GetTop10DoanDu")
            {
                return GetTop10DoanDu(serverId);
            }

            // Every lobby call carries the session's Aid and Token (some requests spell them aid, AId, token).
            JsonData request = JsonMapper.ToObject(json);
            Account account = null;
            // Some requests spell them AId or aid/token.
            string aidKey = request.IsObject ? new List<string>(request.Keys).Find(k => k.ToLower() == "aid") : null;
            string tokenKey = request.IsObject ? new List<string>(request.Keys).Find(k => k.ToLower() == "token") : null;
            if (tokenKey != null)
            {
                int aid = aidKey != null && request[aidKey].IsInt ? (int)request[aidKey] : 0;
                string token = request[tokenKey] != null && request[tokenKey].IsString ? (string)request[tokenKey] : string.Empty;
                account = Accounts.Find(a => a.Aid == aid);
                if (!HasSession(account, token))
                {
                    return Error(HTTP_ERROR_CODE.INVALID_TOKEN, "Token không chính xác");
                }
            }
            else if (serverId == 0 && aidKey != null && request[aidKey].IsInt)
            {
                // Some cross-server calls (Tống Kim) carry the Aid alone: the account signed in under it.
                account = Accounts.Find(a => a.Aid == (int)request[aidKey] && a.Token.Length > 0);
            }
            if (account == null)
            {
                return NotOffered(name);
            }

            switch (name)
            {
                case "GetUserInfo": return GetUserInfo(account, JsonMapper.ToObject<HTTPGetUserInfoRequest>(json));
                case "SelectStartNhanVat": return SelectStartNhanVat(account, JsonMapper.ToObject<HTTPSelectStartNVRequest>(json));
                case "LatTheBai": return LatTheBai(account);
            }
            // A job group's endpoint: a method of that name, string Name(Account, string json), in its own file.
            MethodInfo endpoint = typeof(World).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic, null, new Type[] { typeof(Account), typeof(string) }, null);
            if (endpoint != null)
            {
                int vang = account.Data.Account.Vang;
                string answer = (string)endpoint.Invoke(this, new object[] { account, json });
                CountSpent(account, vang);
                return answer;
            }
            return NotOffered(name);
        }

        private string Login(HTTPLoginRequest request)
        {
            if (request.Version < Settings.MinVersion)
            {
                HTTPLoginResponse old = new HTTPLoginResponse();
                old.ErrorCode = HTTP_ERROR_CODE.VERSION_KHONG_DU;
                old.ErrorMsg = "Phiên bản của bạn đã cũ, vui lòng cập nhật phiên bản mới.";
                return JsonMapper.ToJson(old);
            }
            Account account = FindAccount(request.User);
            if (account == null)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Tài khoản không tồn tại.");
            }
            if (account.Pass != request.Pass)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Sai mật khẩu.");
            }

            // A new login ends the account's older session.
            account.Token = Guid.NewGuid().ToString("N");

            // The daily card flip, the lanterns and the day's count of bought refills come back once a day.
            HTTPGetUserInfoResponse.giatrithoigian time = account.Data.GiaTriThoiGian;
            if (time.LastTimeLogin.Date < DateTime.Now.Date)
            {
                time.LatTheBai = 1;
                time.DenLongCount = Home.DenLongMoiNgay;
                time.PhucHoiTheLucToDay = 0;
                time.PhucHoiKhiLucToDay = 0;
            }
            time.LastTimeLogin = DateTime.Now;

            HTTPLoginResponse response = new HTTPLoginResponse();
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            // On success the message field carries the publisher's display name.
            response.ErrorMsg = account.User;
            response.Token = account.Token;
            response.UserId = account.User;
            response.Servers = Settings.Servers;
            response.ListUserServer = account.Servers;
            return JsonMapper.ToJson(response);
        }

        private string Register(HTTPRegisterRequest request)
        {
            if (string.IsNullOrEmpty(request.Username) || string.IsNullOrEmpty(request.Password))
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Tên tài khoản và mật khẩu không được để trống.");
            }
            if (FindAccount(request.Username) != null)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Tên tài khoản đã có người sử dụng.");
            }
            Account account = new Account();
            account.User = request.Username;
            account.Pass = request.Password;
            account.Aid = Accounts.Count + 1;
            account.Data = JsonMapper.ToObject<HTTPGetUserInfoResponse>(newAccountJson);
            account.Data.Account.DisplayName = request.Username;
            account.Data.Account.RegisterTime = DateTime.Now;
            Accounts.Add(account);
            GuildDataOf(account);
            OpenSlots(account);

            HTTPRegisterRespone response = new HTTPRegisterRespone();
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            return JsonMapper.ToJson(response);
        }

        private string UserAppendServer(HTTPUserAppedServerRequest request)
        {
            Account account = FindAccount(request.Username);
            if (account == null)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Tài khoản không tồn tại.");
            }
            if (!Settings.Servers.Exists(s => s.ServerID == request.ServerID))
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Máy chủ không tồn tại.");
            }
            if (!account.Servers.Contains(request.ServerID))
            {
                account.Servers.Add(request.ServerID);
            }
            HTTPUserAppendServerResponse response = new HTTPUserAppendServerResponse();
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            return JsonMapper.ToJson(response);
        }

        // The token is the one the account's latest login issued.
        private static bool HasSession(Account account, string token)
        {
            return account != null && account.Token.Length > 0 && account.Token == token;
        }

        private string CheckUser(HTTPCheckUserRequest request, int serverId)
        {
            Account account = FindAccount(request.User);
            if (!HasSession(account, request.Token))
            {
                return Error(HTTP_ERROR_CODE.INVALID_TOKEN, "Token không chính xác");
            }
            if (!Settings.Servers.Exists(s => s.ServerID == serverId))
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Máy chủ không tồn tại.");
            }
            HTTPCheckUserResponse response = new HTTPCheckUserResponse();
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.Aid = account.Aid;
            response.ServerID = serverId;
            response.LoginMessage = Home.LoginMessage;
            return JsonMapper.ToJson(response);
        }

        // The parts of the account the request names (all of them when it names none). A part it
        // leaves out keeps the response's own empty value, which the client's UpdateData skips.
        private string GetUserInfo(Account account, HTTPGetUserInfoRequest request)
        {
            account.Data.GiaTriThoiGian.TimeServer = DateTime.Now;
            HTTPGetUserInfoResponse response = new HTTPGetUserInfoResponse();
            foreach (PropertyInfo property in typeof(HTTPGetUserInfoResponse).GetProperties())
            {
                if (property.Name == "ErrorCode" || property.Name == "ErrorMsg")
                {
                    continue;
                }
                if (request.Property.Count == 0 || request.Property.Exists(p => p.Name.ToLower() == property.Name.ToLower()))
                {
                    property.SetValue(response, property.GetValue(account.Data));
                }
            }
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            return JsonMapper.ToJson(response);
        }

        // The whole account, as the handlers that merge it with UpdateData read it.
        private string UserData(Account account)
        {
            return GetUserInfo(account, new HTTPGetUserInfoRequest());
        }

        private string SelectStartNhanVat(Account account, HTTPSelectStartNVRequest request)
        {
            if (account.Data.NhanVat.Count > 0)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Bạn đã chọn nhân vật khởi đầu rồi.");
            }
            if (!Settings.StarterNhanVat.Contains(request.NhanVatCode))
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Nhân vật không tồn tại.");
            }
            HTTPGetUserInfoResponse.nhanvat nhanVat = new HTTPGetUserInfoResponse.nhanvat(Settings.NewNhanVat);
            nhanVat.Id = 1;
            nhanVat.Name = request.NhanVatCode;
            account.Data.NhanVat.Add(nhanVat);
            account.Data.DoiHinh.Slot1 = nhanVat.Id;
            return GetUserInfo(account, new HTTPGetUserInfoRequest());
        }

        // Opens the line-up slots the sect's level allows (a locked slot is -1, an open empty one 0).
        private static void OpenSlots(Account account)
        {
            for (int i = 1; i <= ConfigManager.GetMaxSlotDoiHinh(account.Data.Account.Level); i++)
            {
                if ((int)Slot("Slot" + i).GetValue(account.Data.DoiHinh) < 0)
                {
                    Slot("Slot" + i).SetValue(account.Data.DoiHinh, 0);
                }
            }
        }

        // Shuffles the nine cards; the player gets the first three, the rest are shown as missed.
        private string LatTheBai(Account account)
        {
            if (account.Data.GiaTriThoiGian.LatTheBai <= 0)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Hôm nay bạn đã lật thẻ rồi.");
            }
            account.Data.GiaTriThoiGian.LatTheBai--;

            List<HTTPDanhSachPhanThuongResponse.PhanThuong> cards = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>(Settings.LatTheBai);
            for (int i = cards.Count - 1; i > 0; i--)
            {
                int j = random.Next(i + 1);
                HTTPDanhSachPhanThuongResponse.PhanThuong card = cards[i];
                cards[i] = cards[j];
                cards[j] = card;
            }
            for (int i = 0; i < 3 && i < cards.Count; i++)
            {
                Give(account, cards[i]);
            }

            HTTPDanhSachPhanThuongResponse response = new HTTPDanhSachPhanThuongResponse();
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.PhanThuongList = cards;
            account.Data.GiaTriThoiGian.TimeServer = DateTime.Now;
            response.UpdateUserInfo = account.Data;
            return JsonMapper.ToJson(response);
        }

        // Silver and consumables are the only rewards the stand-in hands out.
        private void Give(Account account, HTTPDanhSachPhanThuongResponse.PhanThuong reward)
        {
            switch (reward.Loai)
            {
                case HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.BAC:
                    account.Data.Account.Bac += reward.Count;
                    break;
                case HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.VAT_PHAM_TIEU_THU:
                    HTTPGetUserInfoResponse.vatphamtieuthu item = account.Data.VatPhamTieuThu.Find(v => v.Name == reward.Name);
                    if (item == null)
                    {
                        item = new HTTPGetUserInfoResponse.vatphamtieuthu();
                        item.ID = NextVatPhamId(account);
                        item.Name = reward.Name;
                        account.Data.VatPhamTieuThu.Add(item);
                    }
                    item.Quantity += reward.Count;
                    break;
                default:
                    throw new NotSupportedException("reward " + reward.Loai);
            }
        }

        private static int NextVatPhamId(Account account)
        {
            int id = 0;
            foreach (HTTPGetUserInfoResponse.vatphamtieuthu item in account.Data.VatPhamTieuThu)
            {
                id = Math.Max(id, item.ID);
            }
            return id + 1;
        }

        private static string NotOffered(string name)
        {
            return Error(HTTP_ERROR_CODE.INVALID_INFO, "Máy chủ chưa hỗ trợ chức năng này (" + name + ").");
        }

        // Every response class reads ErrorCode and ErrorMsg; an error carries nothing else.
        private static string Error(HTTP_ERROR_CODE code, string message)
        {
            JsonData error = new JsonData();
            error["ErrorCode"] = (int)code;
            error["ErrorMsg"] = message;
            return error.ToJson();
        }
    }
}
