/*
 * Part of the stand-in for the game's server: the cross-server tournament, served by the
 * cross-server service (the login address with Battle.asmx) except the bets and the respects.
 * The personal bracket's matches (data/tournament.json, by account) are fought by the server's
 * fight when first shown; the team bracket's matches (by server) take bets until their time
 * (TapTheSauGiay after the first listing), then are fought as a relay of each server's team
 * (DoiTapThe), the winner of each pair staying on; a won bet then pays twice its stake. Paying
 * respects to the champion gives silver once a day.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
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
        // Each server's team, by server id, in the order they fight.
        public Dictionary<string, List<string>> DoiTapThe = new Dictionary<string, List<string>>();
        public int TapTheSauGiay;
    }

    public partial class World
    {
        private HTTPGetInfoGiaiDauResponse giaiDau;
        private Dictionary<int, KetQuaTranDau> tranDau = new Dictionary<int, KetQuaTranDau>();
        private TournamentSettings tournament;
        // Bets by account and match: the side chosen.
        private Dictionary<string, int> datCuoc = new Dictionary<string, int>();
        private Dictionary<Account, DateTime> thamBai = new Dictionary<Account, DateTime>();
        // When the waiting team matches are fought; set at the first listing unless set before.
        public DateTime GioDauTapThe;
        private Dictionary<int, HTTPTranDauTapTheResponse> tranDauTapThe = new Dictionary<int, HTTPTranDauTapTheResponse>();

        private HTTPGetInfoGiaiDauResponse GiaiDau()
        {
            if (giaiDau == null)
            {
                LoadGiaiDau();
            }
            DauTapThe();
            return giaiDau;
        }

        private void LoadGiaiDau()
        {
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
            if (GioDauTapThe == default(DateTime))
            {
                GioDauTapThe = DateTime.Now.AddSeconds(tournament.TapTheSauGiay);
            }
        }

        private List<Account> DoiTapThe(int serverId)
        {
            List<string> users;
            return tournament.DoiTapThe.TryGetValue(serverId.ToString(), out users) ? users.ConvertAll(FindAccount) : new List<Account>();
        }

        // Once their time has come, the waiting team matches are fought and their won bets paid.
        private void DauTapThe()
        {
            bool cho = DateTime.Now < GioDauTapThe;
            giaiDau.GiaiTapThe.ThongTinTiepTheo = cho ? "Quần Anh Chiến bắt đầu lúc " + GioDauTapThe.ToString("HH:mm") + ", đang nhận đặt cược." : "Quần Anh Chiến đã có kết quả.";
            for (int v = 0; v < giaiDau.GiaiTapThe.ListVongDau.Count && !cho; v++)
            {
                foreach (HTTPTranDauTapThe tran in giaiDau.GiaiTapThe.ListVongDau[v].ListTranDau.FindAll(t => t.Status == KetQuaTranDauLienServer.WAIT_FOR_FIGHT))
                {
                    HTTPTranDauTapTheResponse ketQua = TiepSuc(tran, DoiTapThe(tran.Server1), DoiTapThe(tran.Server2));
                    ketQua.VongDau = v + 1;
                    tranDauTapThe[tran.ID] = ketQua;
                    tran.Status = ketQua.DoiThang == 1 ? KetQuaTranDauLienServer.PLAYER1_WIN : KetQuaTranDauLienServer.PLAYER2_WIN;
                    foreach (string key in datCuoc.Keys.Where(k => k.EndsWith("/" + tran.ID) && datCuoc[k] == ketQua.DoiThang))
                    {
                        Account thang = FindAccount(key.Substring(0, key.LastIndexOf('/')));
                        thang.Data.Account.Bac += 2 * tournament.TienCuoc;
                        SendMail(thang, HTTPMail.MAIL_TYPE.TinNhanHeThong, new HTTPMailTinNhanContent { Nd = "Cược trận " + tran.Server1Name + " - " + tran.Server2Name + " thắng " + 2 * tournament.TienCuoc + " bạc." });
                    }
                }
            }
        }

        // A relay: the first of each team fight, the winner stays on against the other's next.
        private HTTPTranDauTapTheResponse TiepSuc(HTTPTranDauTapThe tran, List<Account> doi1, List<Account> doi2)
        {
            HTTPTranDauTapTheResponse ketQua = new HTTPTranDauTapTheResponse();
            ketQua.ListKetQua = new List<CapDauTapThe>();
            int i = 0, j = 0;
            while (i < doi1.Count && j < doi2.Count)
            {
                KetQuaTranDau kq = Fight(SideOf(doi1[i]), SideOf(doi2[j]), tran.ID * 100 + ketQua.ListKetQua.Count);
                CapDauTapThe cap = new CapDauTapThe { DoiThang = kq.DoiThang, Team1 = kq.Team1, Team2 = kq.Team2, Hiep1 = kq.Hiep1, Hiep2 = kq.Hiep2, Hiep3 = kq.Hiep3,
                    BuaChuBiThuatMP1 = kq.BuaChuBiThuatMP1, BuaChuBiThuatMP2 = kq.BuaChuBiThuatMP2, WaitDoiHinh1 = Cho(doi1, i + 1), WaitDoiHinh2 = Cho(doi2, j + 1) };
                ketQua.ListKetQua.Add(cap);
                if (kq.DoiThang == KetQuaTranDau.TeamEnum.Team1) j++; else i++;
            }
            ketQua.TranDauID = tran.ID;
            ketQua.Server1ID = tran.Server1;
            ketQua.Server1Name = tran.Server1Name;
            ketQua.Server2ID = tran.Server2;
            ketQua.Server2Name = tran.Server2Name;
            ketQua.Server1KhiThe = doi1.Count;
            ketQua.Server2KhiThe = doi2.Count;
            ketQua.DoiThang = i < doi1.Count ? 1 : 2;
            ketQua.CumServer = 1;
            ketQua.ErrorCode = HTTP_ERROR_CODE.OK;
            return ketQua;
        }

        // The line-up waiting next in a team, if any.
        private List<KetQuaTranDau.VoGia> Cho(List<Account> doi, int next)
        {
            if (next >= doi.Count)
            {
                return new List<KetQuaTranDau.VoGia>();
            }
            List<Fighter> fighters = SideOf(doi[next]).Fighters;
            return VoGiaOf(fighters, fighters.ToDictionary(f => f, f => f.Mau));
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
            return JsonMapper.ToJson(DoiHinhOf(target));
        }

        // A team match is shown once fought.
        private string GetTranDauTapThe(Account account, string json)
        {
            HTTPTranDauTapThe tran = TranDauTapThe(JsonMapper.ToObject<HTTPTranDauRequest>(json).TranDauID);
            HTTPTranDauTapTheResponse ketQua;
            if (tran == null || !tranDauTapThe.TryGetValue(tran.ID, out ketQua))
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, tran == null ? "Trận đấu không tồn tại." : "Trận đấu chưa diễn ra.");
            }
            return JsonMapper.ToJson(ketQua);
        }

        // The line-ups of a server's team.
        private string DoiHinhTapTheLienServer(Account account, string json)
        {
            HTTPDoiHinhTapTheLienServerRequest request = JsonMapper.ToObject<HTTPDoiHinhTapTheLienServerRequest>(json);
            GiaiDau();
            HTTPDoiHinhTapTheLienServerResponse response = new HTTPDoiHinhTapTheLienServerResponse();
            response.DanhSachDoiHinh = new List<HTTPDoiHinhDoiThuResponse>();
            // The popup numbers the rows from the last, so the first to fight is sent last.
            List<Account> doi = DoiTapThe(request.ServerID);
            doi.Reverse();
            foreach (Account a in doi)
            {
                response.DanhSachDoiHinh.Add(DoiHinhOf(a));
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
