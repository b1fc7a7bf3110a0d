/*
 * Part of the stand-in for the game's server: the rest of the training hub (Luyện công): escorts and
 * their robbery (Vận tiêu, Cướp tiêu). Turns, costs, the escort's time and cargo, and the escorts
 * other accounts have on the road when the world starts, are in data/training3.json.
 */
using System;
using System.Collections.Generic;
using System.IO;
using LitJson;

namespace GameServer
{
    // data/training3.json
    public class Training3Settings
    {
        // Escorts: free and most turns a day, the gold a turn past the free ones costs, how long one
        // is on the road (seconds), the text the page shows of it, and the cargo it brings home.
        public int VanTieuMienPhi;
        public int VanTieuMax;
        public int VanTieuVang;
        public int VanTieuGiay;
        public string VanTieuThoiGian;
        public string NguyenLieu;
        public int NguyenLieuCount;
        // Robbery: free and most turns a day, the gold a turn past the free ones costs, the share (percent)
        // of the cargo a won robbery takes, and the text the page shows.
        public int CuopTieuMienPhi;
        public int CuopTieuMax;
        public int CuopTieuVang;
        public int CuopTieuPhanTram;
        public string CuopTieuThoiGian;
        // The accounts with an escort on the road when the world starts.
        public List<string> TieuCuop = new List<string>();
    }

    // An account's escorts on the road and what robbers did to them.
    public class VanTieuState
    {
        public List<HTTPGetVanTieuInfoResponse.vantieu> VanTieu = new List<HTTPGetVanTieuInfoResponse.vantieu>();
        public List<HTTPGetVanTieuInfoResponse.cuoptieulog> CuopTieuLog = new List<HTTPGetVanTieuInfoResponse.cuoptieulog>();
    }

    public partial class World
    {
        private Training3Settings training3;
        private Dictionary<string, VanTieuState> vanTieu;
        private int nextVanTieuId = 20001;

        public Training3Settings Training3
        {
            get
            {
                if (training3 == null)
                {
                    training3 = JsonMapper.ToObject<Training3Settings>(File.ReadAllText(Path.Combine(DataDir, "training3.json")));
                }
                return training3;
            }
        }

        // The account's escorts; on first sight the world's seeded escorts set out.
        public VanTieuState VanTieuOf(Account account)
        {
            if (vanTieu == null)
            {
                vanTieu = new Dictionary<string, VanTieuState>();
                foreach (string user in Training3.TieuCuop)
                {
                    NewVanTieu(FindAccount(user));
                }
            }
            VanTieuState state;
            if (!vanTieu.TryGetValue(account.User, out state))
            {
                state = new VanTieuState();
                vanTieu[account.User] = state;
            }
            return state;
        }

        private HTTPGetVanTieuInfoResponse.vantieu NewVanTieu(Account account)
        {
            HTTPGetVanTieuInfoResponse.vantieu tieu = new HTTPGetVanTieuInfoResponse.vantieu();
            tieu.Id = nextVanTieuId++;
            tieu.MonPhaiLevel = account.Data.Account.Level;
            tieu.NguyenLieuCount = Training3.NguyenLieuCount;
            tieu.HoanThanhTime = DateTime.Now.AddSeconds(Training3.VanTieuGiay);
            VanTieuOf(account).VanTieu.Add(tieu);
            return tieu;
        }

        // The gold the next turn costs: nothing while free turns are left.
        private static int TurnCost(int used, int free, int gold)
        {
            return used < free ? 0 : gold;
        }

        private string GetVanTieuInfo(Account account, string json)
        {
            VanTieuState state = VanTieuOf(account);
            HTTPGetVanTieuInfoResponse response = new HTTPGetVanTieuInfoResponse();
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.ThoiGian = Training3.VanTieuThoiGian;
            response.MaxVanTieu = Training3.VanTieuMax;
            response.SoLuotMienPhi = Training3.VanTieuMienPhi;
            response.Knb = TurnCost(account.Data.Account.SoLuotVanTieu, Training3.VanTieuMienPhi, Training3.VanTieuVang);
            response.VanTieu = state.VanTieu;
            response.CuopTieuLog = state.CuopTieuLog;
            return JsonMapper.ToJson(response);
        }

        // Sends an escort on the road, for a turn of the day (and gold past the free ones).
        private string StartVanTieu(Account account, string json)
        {
            HTTPGetUserInfoResponse.account acc = account.Data.Account;
            if (acc.SoLuotVanTieu >= Training3.VanTieuMax)
            {
                return Refuse("Chưởng môn đã hết lượt vận tiêu trong ngày");
            }
            int cost = TurnCost(acc.SoLuotVanTieu, Training3.VanTieuMienPhi, Training3.VanTieuVang);
            if (acc.Vang < cost)
            {
                return Refuse("Không đủ vàng, cần " + cost + " vàng.");
            }
            acc.Vang -= cost;
            acc.SoLuotVanTieu++;
            NewVanTieu(account);

            VanTieuState state = VanTieuOf(account);
            HTTPStartVanTieuResponse response = new HTTPStartVanTieuResponse();
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.Knb = TurnCost(acc.SoLuotVanTieu, Training3.VanTieuMienPhi, Training3.VanTieuVang);
            response.VanTieu = state.VanTieu;
            response.CuopTieuLog = state.CuopTieuLog;
            response.UserInfo = CurrentData(account);
            return JsonMapper.ToJson(response);
        }

        // An escort home brings its cargo (what robbers left of it).
        private string FinishVanTieu(Account account, string json)
        {
            HTTPFinishVanTieuRequest request = JsonMapper.ToObject<HTTPFinishVanTieuRequest>(json);
            VanTieuState state = VanTieuOf(account);
            HTTPGetVanTieuInfoResponse.vantieu tieu = state.VanTieu.Find(t => t.Id == request.VantieuID);
            if (tieu == null)
            {
                return Refuse("Tiêu xa không tồn tại.");
            }
            if (tieu.HoanThanhTime > DateTime.Now)
            {
                return Refuse("Tiêu xa chưa về đích.");
            }
            state.VanTieu.Remove(tieu);
            HTTPDanhSachPhanThuongResponse.PhanThuong cargo = NguyenLieu(tieu.NguyenLieuCount);
            Give(account, cargo);

            HTTPFinishVanTieuResponse response = new HTTPFinishVanTieuResponse();
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.VanTieu = state.VanTieu;
            response.CuopTieuLog = state.CuopTieuLog;
            response.NguyenLieu.ErrorCode = HTTP_ERROR_CODE.OK;
            response.NguyenLieu.PhanThuongList = new List<HTTPDanhSachPhanThuongResponse.PhanThuong> { cargo };
            response.NguyenLieu.UpdateUserInfo = CurrentData(account);
            return JsonMapper.ToJson(response);
        }

        private HTTPDanhSachPhanThuongResponse.PhanThuong NguyenLieu(int count)
        {
            HTTPDanhSachPhanThuongResponse.PhanThuong cargo = new HTTPDanhSachPhanThuongResponse.PhanThuong();
            cargo.Loai = HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.VAT_PHAM_TIEU_THU;
            cargo.Name = Training3.NguyenLieu;
            cargo.Count = count;
            cargo.Level = 1;
            return cargo;
        }

        // Other accounts' escorts on the road.
        private string GetListTieuCuop(Account account, string json)
        {
            VanTieuOf(account);
            HTTPGetListTieuDeCuopResponse response = new HTTPGetListTieuDeCuopResponse();
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.ThoiGian = Training3.CuopTieuThoiGian;
            response.SoLuotMienPhi = Training3.CuopTieuMienPhi;
            response.MaxCuopTieu = Training3.CuopTieuMax;
            response.Knb = TurnCost(account.Data.Account.SoLuotCuopTieu, Training3.CuopTieuMienPhi, Training3.CuopTieuVang);
            foreach (KeyValuePair<string, VanTieuState> owner in vanTieu)
            {
                Account other = FindAccount(owner.Key);
                if (other == account)
                {
                    continue;
                }
                foreach (HTTPGetVanTieuInfoResponse.vantieu tieu in owner.Value.VanTieu)
                {
                    HTTPGetListTieuDeCuopResponse.danhsach row = new HTTPGetListTieuDeCuopResponse.danhsach();
                    row.VanTieuId = tieu.Id;
                    row.Userid = other.Aid;
                    row.Serverid = other.Servers.Count > 0 ? other.Servers[0] : 0;
                    row.Level = tieu.MonPhaiLevel;
                    response.DanhSach.Add(row);
                }
            }
            return JsonMapper.ToJson(response);
        }

        // The account's line-up fights the escort owner's; a win takes a share of the cargo. Either way
        // the owner's log keeps the robbery.
        private string CuopTieu(Account account, string json)
        {
            HTTPCuopTieuRequest request = JsonMapper.ToObject<HTTPCuopTieuRequest>(json);
            HTTPGetUserInfoResponse.account acc = account.Data.Account;
            VanTieuOf(account);
            Account owner = null;
            HTTPGetVanTieuInfoResponse.vantieu tieu = null;
            foreach (KeyValuePair<string, VanTieuState> escorts in vanTieu)
            {
                HTTPGetVanTieuInfoResponse.vantieu found = escorts.Value.VanTieu.Find(t => t.Id == request.VanTieuId);
                if (found != null && escorts.Key != account.User)
                {
                    owner = FindAccount(escorts.Key);
                    tieu = found;
                }
            }
            if (tieu == null)
            {
                return Refuse("Tiêu xa không tồn tại.");
            }
            if (acc.SoLuotCuopTieu >= Training3.CuopTieuMax)
            {
                return Refuse("Chưởng môn đã hết lượt cướp tiêu trong ngày");
            }
            int cost = TurnCost(acc.SoLuotCuopTieu, Training3.CuopTieuMienPhi, Training3.CuopTieuVang);
            if (acc.Vang < cost)
            {
                return Refuse("Không đủ vàng, cần " + cost + " vàng.");
            }
            Side side = SideOf(account);
            if (side.Fighters.Count == 0)
            {
                return Refuse("Đội hình chưa có đệ tử nào.");
            }
            acc.Vang -= cost;
            acc.SoLuotCuopTieu++;
            KetQuaTranDau kq = Fight(side, SideOf(owner), random.Next());

            HTTPCuopTieuResponse response = new HTTPCuopTieuResponse();
            HTTPGetVanTieuInfoResponse.cuoptieulog log = new HTTPGetVanTieuInfoResponse.cuoptieulog();
            log.Id = VanTieuOf(owner).CuopTieuLog.Count + 1;
            log.Aid = account.Aid;
            log.ServerId = request.ServerId;
            log.VanTieuId = tieu.Id;
            log.CuopName = acc.DisplayName;
            if (kq.DoiThang == KetQuaTranDau.TeamEnum.Team1)
            {
                log.SoLuong = Math.Max(1, tieu.NguyenLieuCount * Training3.CuopTieuPhanTram / 100);
                tieu.NguyenLieuCount -= log.SoLuong;
                HTTPDanhSachPhanThuongResponse.PhanThuong loot = NguyenLieu(log.SoLuong);
                Give(account, loot);
                response.PhanThuong.PhanThuongList.Add(loot);
            }
            VanTieuOf(owner).CuopTieuLog.Insert(0, log);

            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.Knb = TurnCost(acc.SoLuotCuopTieu, Training3.CuopTieuMienPhi, Training3.CuopTieuVang);
            response.KetQuaTranDau = kq;
            response.UserInfo = CurrentData(account);
            response.PhanThuong.ErrorCode = HTTP_ERROR_CODE.OK;
            response.PhanThuong.UpdateUserInfo = response.UserInfo;
            return JsonMapper.ToJson(response);
        }
    }
}
