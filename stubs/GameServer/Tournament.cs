/*
 * Part of the stand-in for the game's server: the cross-server tournament, served by the
 * cross-server service (the login address with Battle.asmx) except the bets and the respects.
 * The personal bracket's matches (data/tournament.json, by account) are fought by the server's
 * fight when first shown; the team bracket's matches (by server) wait to be fought, so they take
 * bets. Paying respects to the champion gives silver once a day.
 */
using System;
using System.Collections.Generic;
using System.IO;
using LitJson;

namespace GameServer
{
    // data/tournament.json
    public class TournamentSettings
    {
        // Rounds of matches: two account names each (personal), two server ids each (team).
        public List<List<List<string>>> CaNhan = new List<List<List<string>>>();
        public List<List<List<int>>> TapThe = new List<List<List<int>>>();
        public int TienCuoc;
        public int ThuongThamBai;
    }

    public partial class World
    {
        private HTTPGetInfoGiaiDauResponse giaiDau;
        private Dictionary<int, KetQuaTranDau> tranDau = new Dictionary<int, KetQuaTranDau>();
        private TournamentSettings tournament;
        // Bets by account and match: the side chosen.
        private Dictionary<string, int> datCuoc = new Dictionary<string, int>();
        private Dictionary<Account, DateTime> thamBai = new Dictionary<Account, DateTime>();

        private HTTPGetInfoGiaiDauResponse GiaiDau()
        {
            if (giaiDau != null)
            {
                return giaiDau;
            }
            tournament = JsonMapper.ToObject<TournamentSettings>(File.ReadAllText(Path.Combine(DataDir, "tournament.json")));
            giaiDau = new HTTPGetInfoGiaiDauResponse();
            giaiDau.GiaiCaNhan = new HTTPGiaiDauCaNhanInfo();
            giaiDau.GiaiCaNhan.ThongTinTiepTheo = "Thiên Hạ Đệ Nhất đã kết thúc.";
            giaiDau.GiaiCaNhan.TheLe = "Các chưởng môn đấu loại trực tiếp, thắng 1 trận đi tiếp.";
            int id = 0;
            foreach (List<List<string>> round in tournament.CaNhan)
            {
                HTTPVongDauCaNhan vong = new HTTPVongDauCaNhan();
                foreach (List<string> pair in round)
                {
                    Account p1 = FindAccount(pair[0]), p2 = FindAccount(pair[1]);
                    HTTPTranDauCaNhan tran = new HTTPTranDauCaNhan();
                    tran.ID = ++id;
                    tran.player1AID = p1.Aid;
                    tran.player1Name = p1.Data.Account.DisplayName;
                    tran.player1Server = p1.Servers[0];
                    tran.player2AID = p2.Aid;
                    tran.player2Name = p2.Data.Account.DisplayName;
                    tran.player2Server = p2.Servers[0];
                    tranDau[tran.ID] = Fight(SideOf(p1), SideOf(p2), tran.ID);
                    tran.Status = tranDau[tran.ID].DoiThang == KetQuaTranDau.TeamEnum.Team1 ? KetQuaTranDauLienServer.PLAYER1_WIN : KetQuaTranDauLienServer.PLAYER2_WIN;
                    vong.ListTranDau.Add(tran);
                }
                giaiDau.GiaiCaNhan.ListVongDau.Add(vong);
            }
            giaiDau.GiaiTapThe = new HTTPGiaiDauTapTheInfo();
            giaiDau.GiaiTapThe.ThongTinTiepTheo = "Quần Anh Chiến đang nhận đặt cược.";
            giaiDau.GiaiTapThe.TheLe = "Các máy chủ đấu với nhau, đội thắng đi tiếp.";
            foreach (List<List<int>> round in tournament.TapThe)
            {
                HTTPVongDauTapThe vong = new HTTPVongDauTapThe();
                foreach (List<int> pair in round)
                {
                    HTTPTranDauTapThe tran = new HTTPTranDauTapThe();
                    tran.ID = ++id;
                    tran.Server1 = pair[0];
                    tran.Server1Name = Settings.Servers.Find(s => s.ServerID == pair[0]).Name;
                    tran.Server2 = pair[1];
                    tran.Server2Name = Settings.Servers.Find(s => s.ServerID == pair[1]).Name;
                    tran.Status = KetQuaTranDauLienServer.WAIT_FOR_FIGHT;
                    vong.ListTranDau.Add(tran);
                }
                giaiDau.GiaiTapThe.ListVongDau.Add(vong);
            }
            giaiDau.ErrorCode = HTTP_ERROR_CODE.OK;
            return giaiDau;
        }

        private HTTPTranDauCaNhan TranDauCaNhan(int id)
        {
            foreach (HTTPVongDauCaNhan vong in GiaiDau().GiaiCaNhan.ListVongDau)
            {
                HTTPTranDauCaNhan tran = vong.ListTranDau.Find(t => t.ID == id);
                if (tran != null)
                {
                    return tran;
                }
            }
            return null;
        }

        private HTTPTranDauTapThe TranDauTapThe(int id)
        {
            foreach (HTTPVongDauTapThe vong in GiaiDau().GiaiTapThe.ListVongDau)
            {
                HTTPTranDauTapThe tran = vong.ListTranDau.Find(t => t.ID == id);
                if (tran != null)
                {
                    return tran;
                }
            }
            return null;
        }

        private string GetGiaiDauInfo(Account account, string json)
        {
            return JsonMapper.ToJson(GiaiDau());
        }

        // A decided personal match, for playback.
        private string GetTranDauCaNhan(Account account, string json)
        {
            HTTPTranDauRequest request = JsonMapper.ToObject<HTTPTranDauRequest>(json);
            HTTPTranDauCaNhan tran = TranDauCaNhan(request.TranDauID);
            if (tran == null)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Trận đấu không tồn tại.");
            }
            HTTPTranDauCaNhanResponse response = new HTTPTranDauCaNhanResponse();
            response.TranDauID = tran.ID;
            response.Battle1 = tranDau[tran.ID];
            response.Player1ID = tran.player1AID;
            response.Player1Name = tran.player1Name;
            response.Server1ID = tran.player1Server;
            response.Player2ID = tran.player2AID;
            response.Player2Name = tran.player2Name;
            response.Server2ID = tran.player2Server;
            response.DoiThang = tran.Status == KetQuaTranDauLienServer.PLAYER1_WIN ? 1 : 2;
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            return JsonMapper.ToJson(response);
        }

        // An account's line-up, as the line-up popup reads it.
        private string DoiHinhAccountLienServer(Account account, string json)
        {
            HTTPDoiHinhAccountLienServerRequest request = JsonMapper.ToObject<HTTPDoiHinhAccountLienServerRequest>(json);
            Account target = Accounts.Find(a => a.Aid == request.TargetAID && a.Data != null);
            if (target == null)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Môn phái không tồn tại.");
            }
            HTTPDoiHinhDoiThuResponse response = new HTTPDoiHinhDoiThuResponse();
            response.DoiHinhInfo = target.Data;
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            return JsonMapper.ToJson(response);
        }

        // A team match is shown once fought; the stand-in's wait to be.
        private string GetTranDauTapThe(Account account, string json)
        {
            HTTPTranDauTapThe tran = TranDauTapThe(JsonMapper.ToObject<HTTPTranDauRequest>(json).TranDauID);
            return Error(HTTP_ERROR_CODE.INVALID_INFO, tran == null ? "Trận đấu không tồn tại." : "Trận đấu chưa diễn ra.");
        }

        // The line-ups of a server's accounts.
        private string DoiHinhTapTheLienServer(Account account, string json)
        {
            HTTPDoiHinhTapTheLienServerRequest request = JsonMapper.ToObject<HTTPDoiHinhTapTheLienServerRequest>(json);
            HTTPDoiHinhTapTheLienServerResponse response = new HTTPDoiHinhTapTheLienServerResponse();
            response.DanhSachDoiHinh = new List<HTTPDoiHinhDoiThuResponse>();
            foreach (Account a in Accounts.FindAll(a => a.Data != null && a.Servers.Contains(request.ServerID)))
            {
                HTTPDoiHinhDoiThuResponse doiHinh = new HTTPDoiHinhDoiThuResponse();
                doiHinh.DoiHinhInfo = a.Data;
                doiHinh.ErrorCode = HTTP_ERROR_CODE.OK;
                response.DanhSachDoiHinh.Add(doiHinh);
            }
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            // On success the client reads the server's id from the message field.
            response.ErrorMsg = request.ServerID.ToString();
            return JsonMapper.ToJson(response);
        }

        private string InfoDatCuoc(Account account, string json)
        {
            HTTPGetInfoDatCuocRequest request = JsonMapper.ToObject<HTTPGetInfoDatCuocRequest>(json);
            int cua;
            datCuoc.TryGetValue(account.User + "/" + request.TranDauID, out cua);
            HTTPGetInfoDatCuocResponse response = new HTTPGetInfoDatCuocResponse();
            response.TranDauID = request.TranDauID;
            response.VongDauID = request.VongDauID;
            response.Cua = cua;
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            return JsonMapper.ToJson(response);
        }

        // The stake leaves the account at once; only a match still to be fought takes one.
        private string DatCuoc(Account account, string json, bool open)
        {
            HTTPDatCuocRequest request = JsonMapper.ToObject<HTTPDatCuocRequest>(json);
            if (!open)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Trận đấu đã có kết quả, không thể đặt cược.");
            }
            string key = account.User + "/" + request.TranDauID;
            if (datCuoc.ContainsKey(key) || (request.Cua != 1 && request.Cua != 2))
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Bạn đã đặt cược trận này rồi.");
            }
            if (account.Data.Account.Bac < tournament.TienCuoc)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Không đủ bạc để đặt cược.");
            }
            account.Data.Account.Bac -= tournament.TienCuoc;
            datCuoc[key] = request.Cua;
            return UserData(account);
        }

        private string GetInfoDatCuocTranDauCaNhan(Account account, string json) { return InfoDatCuoc(account, json); }
        private string GetInfoDatCuocTranDauTapThe(Account account, string json) { return InfoDatCuoc(account, json); }

        private string RequestDatCuocTranDauCaNhan(Account account, string json)
        {
            HTTPTranDauCaNhan tran = TranDauCaNhan(JsonMapper.ToObject<HTTPDatCuocRequest>(json).TranDauID);
            return tran == null ? Error(HTTP_ERROR_CODE.INVALID_INFO, "Trận đấu không tồn tại.")
                : DatCuoc(account, json, tran.Status == KetQuaTranDauLienServer.WAIT_FOR_FIGHT || tran.Status == KetQuaTranDauLienServer.CHUA_DAU);
        }

        private string RequestDatCuocTranDauTapThe(Account account, string json)
        {
            HTTPTranDauTapThe tran = TranDauTapThe(JsonMapper.ToObject<HTTPDatCuocRequest>(json).TranDauID);
            return tran == null ? Error(HTTP_ERROR_CODE.INVALID_INFO, "Trận đấu không tồn tại.")
                : DatCuoc(account, json, tran.Status == KetQuaTranDauLienServer.WAIT_FOR_FIGHT || tran.Status == KetQuaTranDauLienServer.CHUA_DAU);
        }

        // Respects to the champion: silver, once a day.
        private string ThamBaiDeNhat(Account account, string json)
        {
            GiaiDau();
            DateTime last;
            if (thamBai.TryGetValue(account, out last) && last.Date == DateTime.Now.Date)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Hôm nay chưởng môn đã tham bái rồi.");
            }
            thamBai[account] = DateTime.Now;
            return JsonMapper.ToJson(PhanThuong(account, HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.BAC, "Bac", tournament.ThuongThamBai));
        }
    }
}
