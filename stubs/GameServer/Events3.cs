/*
 * Part of the stand-in for the game's server: the adventure events of KyNgoForm, third part
 * (cold jade bed, Tết gifts, World Cup bets, fireworks, merchant, masters' guidance, palace
 * agent; the naval battle and the island lord have files of their own). Which events run, and
 * their windows, are in the account data's ServerInfo; their turns, prizes and prices in
 * data/events3.json; what each account did is kept here, the masters in Account.CaoNhan.
 */
using System;
using System.Collections.Generic;
using System.IO;
using LitJson;

namespace GameServer
{
    // data/events3.json
    public class Events3Data
    {
        public class HanNgocData
        {
            public int LuotMax;
            public int Knb;
            public int PhutCho;
            public int Exp;
            public int ExpCaoCap;
        }
        public HanNgocData HanNgoc = new HanNgocData();
        // What a visit to the merchant gives.
        public List<HTTPDanhSachPhanThuongResponse.PhanThuong> QuaThamQuan = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
        // What one firework gives.
        public List<HTTPDanhSachPhanThuongResponse.PhanThuong> QuaDotPhao = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
        // The Tết flowers' care item.
        public string VatPhamChamSoc = string.Empty;
        // The palace agent's gold for one adventure, and the prizes of its eight slots.
        public int GiaPhieuLuu;
        public List<HTTPDanhSachPhanThuongResponse.PhanThuong> PhieuLuu = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
        // The hours a master who comes at a level-up takes to guide the line-up.
        public int CaoNhanGio;
    }

    public partial class World
    {
        private Events3Data events3Data;
        // Each account's cold jade bed for the day.
        private Dictionary<string, HTTPHanNgocGetInfoRespone> hanNgoc = new Dictionary<string, HTTPHanNgocGetInfoRespone>();
        // Fireworks lit, by account.
        private Dictionary<string, int> trungThuPhao = new Dictionary<string, int>();
        // The Tết day whose gift each account took last.
        private Dictionary<string, int> thuongTetLinh = new Dictionary<string, int>();

        private Events3Data Events3
        {
            get { return Load(ref events3Data, "events3.json"); }
        }

        private HTTPHanNgocGetInfoRespone HanNgocOf(Account account)
        {
            HTTPHanNgocGetInfoRespone info;
            if (!hanNgoc.TryGetValue(account.User, out info) || info.HanNgocTime.Date < DateTime.Now.Date)
            {
                info = new HTTPHanNgocGetInfoRespone();
                info.HanNgocKnb = Events3.HanNgoc.Knb;
                info.HanNgocTime = DateTime.Now;
                hanNgoc[account.User] = info;
            }
            info.ErrorCode = HTTP_ERROR_CODE.OK;
            return info;
        }

        private string HanNgocGetInfo(Account account, string json)
        {
            return JsonMapper.ToJson(HanNgocOf(account));
        }

        // One training of the hero on the bed: free once the ice has thawed (then it freezes again),
        // at once for gold, or premium for three times the gold and more exp.
        private string EventGiuongHanNgoc(Account account, string json)
        {
            HTTPEventGiuongHanNgocRequest request = JsonMapper.ToObject<HTTPEventGiuongHanNgocRequest>(json);
            HTTPHanNgocGetInfoRespone info = HanNgocOf(account);
            HTTPGetUserInfoResponse.nhanvat nv = account.Data.NhanVat.Find(n => n.Id == request.NhanVatID);
            if (nv == null)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Đệ tử không tồn tại.");
            }
            if (info.HanNgocCount >= Events3.HanNgoc.LuotMax)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Đã hết lượt tu luyện trong ngày.");
            }
            int vang = 0;
            if (request.HanNgocType == HTTPEventGiuongHanNgocRequest.HanNgocEnum.luyenFree && info.HanNgocTime > DateTime.Now)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Giường hàn ngọc chưa giải băng.");
            }
            if (request.HanNgocType == HTTPEventGiuongHanNgocRequest.HanNgocEnum.luyenNgay)
            {
                vang = info.HanNgocKnb;
            }
            if (request.HanNgocType == HTTPEventGiuongHanNgocRequest.HanNgocEnum.luyenCaoCap)
            {
                vang = info.HanNgocKnb * 3;
            }
            if (account.Data.Account.Vang < vang)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Không đủ vàng.");
            }
            account.Data.Account.Vang -= vang;
            if (vang > 0)
            {
                info.HanNgocVangCount++;
            }
            info.HanNgocCount++;
            if (request.HanNgocType != HTTPEventGiuongHanNgocRequest.HanNgocEnum.luyenCaoCap)
            {
                info.HanNgocTime = DateTime.Now.AddMinutes(Events3.HanNgoc.PhutCho);
            }
            GiveNhanVatExp(nv, request.HanNgocType == HTTPEventGiuongHanNgocRequest.HanNgocEnum.luyenCaoCap ? Events3.HanNgoc.ExpCaoCap : Events3.HanNgoc.Exp);

            HTTPEventGiuongHanNgocResponse response = new HTTPEventGiuongHanNgocResponse();
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.HanNgocCount = info.HanNgocCount;
            response.HanNgocKnb = info.HanNgocKnb;
            response.HanNgocTime = info.HanNgocTime;
            response.HanNgocVangCount = info.HanNgocVangCount;
            response.UserInfo = account.Data;
            return JsonMapper.ToJson(response);
        }

        // Exp past the level's need raises the hero's level (Other.txt's NhanVatMaxExp).
        private void GiveNhanVatExp(HTTPGetUserInfoResponse.nhanvat nv, int exp)
        {
            List<float> maxExp = Config.otherCfg.NhanVatMaxExp;
            nv.Exp += exp;
            while (nv.ExpMax > 0 && nv.Exp >= nv.ExpMax && nv.Level < maxExp.Count)
            {
                nv.Exp -= nv.ExpMax;
                nv.Level++;
                nv.ExpMax = (int)maxExp[nv.Level - 1];
            }
        }
   
        // Gives the rewards and lists them for DanhSachPhanThuongPopup.
        private HTTPDanhSachPhanThuongResponse GiveAll(Account account, List<HTTPDanhSachPhanThuongResponse.PhanThuong> rewards)
        {
            HTTPDanhSachPhanThuongResponse dspt = new HTTPDanhSachPhanThuongResponse();
            dspt.PhanThuongList = GiveAll(account, rewards, 1);
            dspt.ErrorCode = HTTP_ERROR_CODE.OK;
            dspt.UpdateUserInfo = CurrentData(account);
            return dspt;
        }

        // The merchant of Account.ThuongNhanThanBi, while his visit lasts.
        private ThuongNhanInfo ThuongNhanOf(Account account)
        {
            if (account.Data.Account.ThuongNhanThanBi.Length < 5)
            {
                return null;
            }
            ThuongNhanInfo info = JsonMapper.ToObject<ThuongNhanInfo>(account.Data.Account.ThuongNhanThanBi);
            return DateTime.Parse(info.ThoiGianKetThuc, System.Globalization.CultureInfo.InvariantCulture) > DateTime.Now ? info : null;
        }

        // A look at the merchant's goods, with a small gift; then he leaves.
        private string ThamQuanThuongNhan(Account account, string json)
        {
            if (ThuongNhanOf(account) == null)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Thương nhân thần bí đã rời đi.");
            }
            account.Data.Account.ThuongNhanThanBi = string.Empty;
            HTTPThuongNhanResponse response = new HTTPThuongNhanResponse();
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.DSPT = GiveAll(account, Events3.QuaThamQuan);
            return JsonMapper.ToJson(response);
        }

        // The merchant's one piece of goods, for his price in gold; then he leaves.
        private string MuaDoThuongNhan(Account account, string json)
        {
            ThuongNhanInfo info = ThuongNhanOf(account);
            if (info == null)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Thương nhân thần bí đã rời đi.");
            }
            if (account.Data.Account.Vang < info.GiaKNB)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Không đủ vàng.");
            }
            account.Data.Account.Vang -= info.GiaKNB;
            account.Data.Account.ThuongNhanThanBi = string.Empty;
            HTTPThuongNhanResponse response = new HTTPThuongNhanResponse();
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.DSPT = GiveAll(account, new List<HTTPDanhSachPhanThuongResponse.PhanThuong> { info.PhanThuong });
            return JsonMapper.ToJson(response);
        }

        private int TongPhao()
        {
            int tong = 0;
            foreach (int count in trungThuPhao.Values)
            {
                tong += count;
            }
            return tong;
        }

        private string TrungThuGetInfo(Account account, string json)
        {
            int count;
            trungThuPhao.TryGetValue(account.User, out count);
            HTTPTrungThuGetInfoResponse response = new HTTPTrungThuGetInfoResponse();
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.CaNhanPhaoCount = count;
            response.LienSVPhaoCount = TongPhao();
            return JsonMapper.ToJson(response);
        }

        // One firework takes a shell, a powder and a fuse, counts for the account and the server, and gives the prize.
        private string TrungThuDotPhao(Account account, string json)
        {
            HTTPTrungThuDotPhaoRequest request = JsonMapper.ToObject<HTTPTrungThuDotPhaoRequest>(json);
            List<HTTPGetUserInfoResponse.vatphamtieuthu> parts = new List<HTTPGetUserInfoResponse.vatphamtieuthu>();
            int[] ids = { request.VoPhaoID, request.ThuocPhaoID, request.NgoiPhaoID };
            string[] names = { "VP_VoPhao", "VP_ThuocPhao", "VP_NgoiPhao" };
            for (int i = 0; i < ids.Length; i++)
            {
                HTTPGetUserInfoResponse.vatphamtieuthu vp = account.Data.VatPhamTieuThu.Find(v => v.ID == ids[i] && v.Name == names[i]);
                if (vp == null || vp.Quantity < 1)
                {
                    return Error(HTTP_ERROR_CODE.INVALID_INFO, "Chưởng môn không đủ nguyên liệu đốt pháo.");
                }
                parts.Add(vp);
            }
            foreach (HTTPGetUserInfoResponse.vatphamtieuthu vp in parts)
            {
                Take(account, vp, 1);
            }
            int count;
            trungThuPhao.TryGetValue(account.User, out count);
            trungThuPhao[account.User] = count + 1;
            HTTPTrungThuDotPhaoResponse response = new HTTPTrungThuDotPhaoResponse();
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.CaNhanPhaoCount = count + 1;
            response.LienSVPhaoCount = TongPhao();
            response.DSPT = GiveAll(account, Events3.QuaDotPhao);
            return JsonMapper.ToJson(response);
        }

        // The accounts that lit the most fireworks.
        private string GetTopTrungThu(Account account, string json)
        {
            HTTPGetTopTrungThuResponse response = new HTTPGetTopTrungThuResponse();
            foreach (KeyValuePair<string, int> phao in trungThuPhao)
            {
                Account a = FindAccount(phao.Key);
                HTTPGetTopTrungThuResponse.treEm row = new HTTPGetTopTrungThuResponse.treEm();
                row.Aid = a.Aid;
                row.Server = ServerOf(a);
                row.Name = a.Data.Account.DisplayName;
                row.PhaoCount = phao.Value;
                response.ListTreEm.Add(row);
            }
            response.ListTreEm.Sort((x, y) => y.PhaoCount.CompareTo(x.PhaoCount));
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            return JsonMapper.ToJson(response);
        }

        // The Tết event's day, counted as ThuongTetPage counts it (the first day is 1).
        private int ThuongTetDay(Account account, out EventNhanThuongTet tet)
        {
            tet = account.Data.ServerInfo.EventThuongTet.Length < 5 ? null : JsonMapper.ToObject<EventNhanThuongTet>(account.Data.ServerInfo.EventThuongTet);
            if (tet == null || tet.ThoiGianBatDau > DateTime.Now || tet.ThoiGianKetThuc < DateTime.Now)
            {
                return 0;
            }
            return (DateTime.Now - tet.ThoiGianBatDau).Days + 1;
        }

        private NhanThuongTetInfo ThuongTetOf(Account account)
        {
            NhanThuongTetInfo info = new NhanThuongTetInfo();
            int linh;
            thuongTetLinh.TryGetValue(account.User, out linh);
            info.LinhThuong = linh;
            info.VatPhamNhiemVu = Events3.VatPhamChamSoc;
            return info;
        }

        private string GetNhanThuongTetInfo(Account account, string json)
        {
            HTTPGetNhanThuongTetInfoResponse response = new HTTPGetNhanThuongTetInfoResponse();
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.NhanThuongTet = ThuongTetOf(account);
            return JsonMapper.ToJson(response);
        }

        // Caring for the flowers takes one care item and gives the day's gift, once a day.
        private string NhanThuongTet(Account account, string json)
        {
            HTTPNhanThuongTetRequest request = JsonMapper.ToObject<HTTPNhanThuongTetRequest>(json);
            EventNhanThuongTet tet;
            int day = ThuongTetDay(account, out tet);
            if (day <= 0 || tet.ListPhanThuongTet.Count == 0)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Sự kiện Thưởng Tết không diễn ra.");
            }
            if (ThuongTetOf(account).LinhThuong >= day)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Hôm nay chưởng môn đã nhận thưởng rồi.");
            }
            HTTPGetUserInfoResponse.vatphamtieuthu vp = account.Data.VatPhamTieuThu.Find(v => v.ID == request.VatPhamID && v.Name == Events3.VatPhamChamSoc);
            if (vp == null || vp.Quantity < 1)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Chưởng môn chưa đủ vật phẩm để chăm sóc đào.");
            }
            Take(account, vp, 1);
            thuongTetLinh[account.User] = day;
            HTTPNhanThuongTetResponse response = new HTTPNhanThuongTetResponse();
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.NhanThuongTet = ThuongTetOf(account);
            response.DSPT = GiveAll(account, tet.ListPhanThuongTet[Math.Min(day, tet.ListPhanThuongTet.Count) - 1].DSPhanThuong);
            return JsonMapper.ToJson(response);
        }

        // A stake of gold on one result of a match not yet played, one stake a match.
        private string DatCuocWorldCup(Account account, string json)
        {
            HTTPDatCuocWorldCupRequest request = JsonMapper.ToObject<HTTPDatCuocWorldCupRequest>(json);
            if (account.Data.ServerInfo.EventWorldCup.Length < 4)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Sự kiện World Cup không diễn ra.");
            }
            WorldCupEvent cup = JsonMapper.ToObject<WorldCupEvent>(account.Data.ServerInfo.EventWorldCup);
            CapDauWorldCup match = cup.DanhSachCapDau.Find(c => c.Id == request.CapDauId);
            if (match == null || match.ThoiGian < DateTime.Now || request.DatCua < 1 || request.DatCua > 3)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Trận đấu không nhận đặt cược.");
            }
            if (account.Data.Account.DanhSachDatCuocWorldCup.Exists(d => d.CapDau == match.Id))
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Bạn đã đặt cược trận đấu này rồi!");
            }
            if (request.GiaTriDat < cup.MinDatCuoc || request.GiaTriDat > cup.MaxDatCuoc)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Số KNB đặt cược phải từ " + cup.MinDatCuoc + " đến " + cup.MaxDatCuoc + " KNB");
            }
            if (account.Data.Account.Vang < request.GiaTriDat)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Không đủ vàng để đặt cược.");
            }
            account.Data.Account.Vang -= request.GiaTriDat;
            DatCuocWorldCup datCuoc = new DatCuocWorldCup();
            datCuoc.Id = account.Data.Account.DanhSachDatCuocWorldCup.Count + 1;
            datCuoc.Aid = account.Aid;
            datCuoc.CapDau = match.Id;
            datCuoc.DatCua = request.DatCua;
            datCuoc.DatCuoc = request.GiaTriDat;
            account.Data.Account.DanhSachDatCuocWorldCup.Add(datCuoc);
            HTTPDatCuocWorldCupResponse response = new HTTPDatCuocWorldCupResponse();
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.UpdateInfo = CurrentData(account);
            return JsonMapper.ToJson(response);
        }

        // One or five adventures with Đoàn Dự: each costs gold and draws one of the eight slots;
        // the count passing a milestone of ServerInfo.PhieuLuuDoanDu adds that milestone's prize.
        private string EventPhieuLuuCungDoanDu(Account account, string json)
        {
            HTTPPhieuLuuCungDoanDuRequest request = JsonMapper.ToObject<HTTPPhieuLuuCungDoanDuRequest>(json);
            if (account.Data.ServerInfo.PhieuLuuDoanDu.Length < 5)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Sự kiện Đại lý hoàng cung không diễn ra.");
            }
            HTTPDanhSachPhanThuongDoanDuDatMoc moc = JsonMapper.ToObject<HTTPDanhSachPhanThuongDoanDuDatMoc>(account.Data.ServerInfo.PhieuLuuDoanDu);
            int soLan = request.SoLanLap == 5 ? 5 : 1;
            int vang = Events3.GiaPhieuLuu * soLan;
            if (account.Data.Account.Vang < vang)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Không đủ vàng.");
            }
            account.Data.Account.Vang -= vang;
            HTTPPhieuLuuCungDoanDuResponse response = new HTTPPhieuLuuCungDoanDuResponse();
            List<HTTPDanhSachPhanThuongResponse.PhanThuong> prizes = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
            for (int i = 0; i < soLan; i++)
            {
                int slot = random.Next(Events3.PhieuLuu.Count);
                response.KetQua.Add((HTTPPhieuLuuCungDoanDuResponse.ketQuaEnum)slot);
                prizes.Add(Events3.PhieuLuu[slot]);
            }
            int before = account.Data.Account.DoanDuCount;
            account.Data.Account.DoanDuCount += soLan;
            int[] mocs = { moc.DatMoc1, moc.DatMoc2, moc.DatMoc3 };
            List<HTTPDanhSachPhanThuongResponse.PhanThuong>[] mocPrizes = { moc.PhanThuongMoc1, moc.PhanThuongMoc2, moc.PhanThuongMoc3 };
            for (int i = 0; i < mocs.Length; i++)
            {
                if (before < mocs[i] && account.Data.Account.DoanDuCount >= mocs[i])
                {
                    response.PhanThuongDatMoc = mocPrizes[i];
                    GiveAll(account, mocPrizes[i]);
                }
            }
            response.DanhSachPhanThuong = GiveAll(account, prizes);
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.UserInfo = CurrentData(account);
            return JsonMapper.ToJson(response);
        }


        // The ten accounts of the server with the most adventures with Đoàn Dự.
        private string GetTop10DoanDu(int serverId)
        {
            List<Account> top = Accounts.FindAll(a => a.Servers.Contains(serverId) && a.Data.Account.DoanDuCount > 0);
            top.Sort((x, y) => y.Data.Account.DoanDuCount.CompareTo(x.Data.Account.DoanDuCount));
            HTTPGetTop10DoanDuRespone response = new HTTPGetTop10DoanDuRespone();
            response.UserList = new List<HTTPGetTop10DoanDuRespone.TopDoanDuUser>();
            foreach (Account a in top.GetRange(0, Math.Min(10, top.Count)))
            {
                HTTPGetTop10DoanDuRespone.TopDoanDuUser user = new HTTPGetTop10DoanDuRespone.TopDoanDuUser();
                user.DisplayName = a.Data.Account.DisplayName;
                user.DoanDuCount = a.Data.Account.DoanDuCount;
                response.UserList.Add(user);
            }
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            return JsonMapper.ToJson(response);
        }

        private List<HTTPCaoNhanData> CaoNhanOf(Account account)
        {
            return account.Data.Account.CaoNhan.Length > 5 ? JsonMapper.ToObject<List<HTTPCaoNhanData>>(account.Data.Account.CaoNhan) : new List<HTTPCaoNhanData>();
        }

        // A sect level-up brings a master: one who guides the whole line-up for a while
        // (CaoNhanChiDiemPopup), and one more single guidance of that level for a hero of choice.
        private void CaoNhanDen(Account account)
        {
            List<HTTPCaoNhanData> caoNhan = CaoNhanOf(account);
            HTTPCaoNhanData all = new HTTPCaoNhanData();
            all.T = HTTPCaoNhanData.CaoNhanType.All;
            all.L = account.Data.Account.Level;
            all.A = random.Next(1, 6);
            all.KT = DateTime.Now.AddHours(Events3.CaoNhanGio);
            caoNhan.Add(all);
            HTTPCaoNhanData single = caoNhan.Find(c => c.T == HTTPCaoNhanData.CaoNhanType.Single && c.L == all.L);
            if (single == null)
            {
                single = new HTTPCaoNhanData();
                single.T = HTTPCaoNhanData.CaoNhanType.Single;
                single.L = all.L;
                caoNhan.Add(single);
            }
            single.C++;
            account.Data.Account.CaoNhan = JsonMapper.ToJson(caoNhan);
        }

        // The master's guidance of the line-up ends: once his time is up, or at once for six bottles
        // of wine; each hero of the line-up gets his exp and the master leaves.
        private string FinishCaoNhanChiDiemAll(Account account, string json)
        {
            HTTPCaoNhanTypeAllFinishRequest request = JsonMapper.ToObject<HTTPCaoNhanTypeAllFinishRequest>(json);
            List<HTTPCaoNhanData> caoNhan = CaoNhanOf(account);
            if (request.CaoNhanIdx < 0 || request.CaoNhanIdx >= caoNhan.Count || caoNhan[request.CaoNhanIdx].T != HTTPCaoNhanData.CaoNhanType.All)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Cao nhân không tồn tại.");
            }
            HTTPCaoNhanData note = caoNhan[request.CaoNhanIdx];
            if (request.RuouId >= 0)
            {
                HTTPGetUserInfoResponse.vatphamtieuthu ruou = account.Data.VatPhamTieuThu.Find(v => v.ID == request.RuouId && v.Name == "VP_BinhRuou");
                if (ruou == null || ruou.Quantity < 6)
                {
                    return Error(HTTP_ERROR_CODE.INVALID_INFO, "Không đủ 6 bình nữ nhi hồng!");
                }
                Take(account, ruou, 6);
            }
            else if (note.KT > DateTime.Now)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Cao nhân chưa chỉ điểm xong.");
            }
            int exp = Config.GetCaoNhanExp(note.L);
            int[] slots = Slots(account.Data.DoiHinh);
            foreach (HTTPGetUserInfoResponse.nhanvat nv in account.Data.NhanVat.FindAll(n => Array.IndexOf(slots, n.Id) >= 0))
            {
                GiveNhanVatExp(nv, exp);
            }
            caoNhan.RemoveAt(request.CaoNhanIdx);
            account.Data.Account.CaoNhan = JsonMapper.ToJson(caoNhan);
            account.Data.Account.CaoNhanAllCount++;
            return UserInfo(account, exp.ToString());
        }

        // Single guidances, each for its level's exp, all given to the one hero chosen.
        private string FinishCaoNhanChiDiemSingle(Account account, string json)
        {
            HTTPCaoNhanTypeSingleFinishRequest request = JsonMapper.ToObject<HTTPCaoNhanTypeSingleFinishRequest>(json);
            HTTPGetUserInfoResponse.nhanvat nv = account.Data.NhanVat.Find(n => n.Id == request.DeTuID);
            if (nv == null)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Đệ tử không tồn tại.");
            }
            List<HTTPCaoNhanData> caoNhan = CaoNhanOf(account);
            int exp = 0;
            foreach (HTTPCaoNhanTypeSingleFinishRequest.CaoNhanDataRequest chiDiem in request.ListCaoNhanData)
            {
                HTTPCaoNhanData note = chiDiem.CaoNhanIdx >= 0 && chiDiem.CaoNhanIdx < caoNhan.Count ? caoNhan[chiDiem.CaoNhanIdx] : null;
                if (note == null || note.T != HTTPCaoNhanData.CaoNhanType.Single || chiDiem.CaoNhanData.C < 1 || note.C < chiDiem.CaoNhanData.C)
                {
                    return Error(HTTP_ERROR_CODE.INVALID_INFO, "Cao nhân không tồn tại.");
                }
                note.C -= chiDiem.CaoNhanData.C;
                exp += Config.GetCaoNhanExp(note.L) * chiDiem.CaoNhanData.C;
            }
            GiveNhanVatExp(nv, exp);
            account.Data.Account.CaoNhan = JsonMapper.ToJson(caoNhan);
            return UserInfo(account, nv.Id + "_" + exp);
        }
    }
}
