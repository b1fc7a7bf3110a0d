/*
 * Part of the stand-in for the game's server: the adventure events of the second part that it
 * serves: the level-110 adventures (the eight trigrams, the Thạch Sanh chest, Nhất tâm nhị dụng,
 * the Độc Cô Cầu Bại challenge fought by the one fight), their state for each account and their
 * once-only rewards, the guild-hall exchange, the arena tournament (the platform's holder, whom
 * a challenger fights with the one fight), and the smile of Vương Ngữ Yên (each account's flowers
 * and their ranking). The
 * rewards are in data/kyngo2.json; the events' windows, and the exchange's offers, are the
 * ServerInfo fields of the accounts' data, which the client reads too.
 */
using System.Collections.Generic;
using System.IO;
using LitJson;

namespace GameServer
{
    // data/kyngo2.json
    public class KyNgo2Data
    {
        // One reward for each of the eight trigrams, by its bit of the account's TanThuFlag.
        public List<HTTPDanhSachPhanThuongResponse.PhanThuong> BatQuai = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
        public List<HTTPDanhSachPhanThuongResponse.PhanThuong> RuongThachSanh = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
        public List<HTTPDanhSachPhanThuongResponse.PhanThuong> NhatTamNhiDung = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
        // The Độc Cô Cầu Bại challenge: the boss's level, the gold a paid challenge takes (one a day is
        // free), the points and rewards of a win, and the rewards of sealing it.
        public int DocCoLevel;
        public int DocCoVang;
        public int DocCoTichLuy;
        public List<HTTPDanhSachPhanThuongResponse.PhanThuong> DocCoThang = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
        public List<HTTPDanhSachPhanThuongResponse.PhanThuong> DocCoTranAp = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
        // The arena tournament: the account holding the platform at the start, how many wins a day
        // are rewarded, and a rewarded win's prize.
        public string TyVoVoDich;
        public int TyVoFreeCount;
        public List<HTTPDanhSachPhanThuongResponse.PhanThuong> TyVoThang = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
        // The smile of Vương Ngữ Yên: the flowers each account gave on the event's three days.
        public Dictionary<string, List<int>> CuoiVNYHoaTra = new Dictionary<string, List<int>>();
    }

    public partial class World
    {
        private KyNgo2Data kyNgo2;
        // The level-110 adventures' state, by account id.
        private Dictionary<int, HTTPKyNgo110Response> kyNgo110 = new Dictionary<int, HTTPKyNgo110Response>();
        // The accounts whose last win over Độc Cô Cầu Bại is not sealed yet.
        private HashSet<int> docCoWins = new HashSet<int>();
        // The platform's holder (an account's user name), and the rewarded wins each account has used.
        private string tyVoVoDich;
        private Dictionary<int, int> tyVoWins = new Dictionary<int, int>();

        private KyNgo2Data KyNgo2
        {
            get { return Load(ref kyNgo2, "kyngo2.json"); }
        }

        private HTTPKyNgo110Response KyNgo110Of(Account account)
        {
            HTTPKyNgo110Response info;
            if (!kyNgo110.TryGetValue(account.Aid, out info))
            {
                info = new HTTPKyNgo110Response();
                info.RuongThachSanhLevel = 1;
                kyNgo110[account.Aid] = info;
            }
            info.ErrorCode = HTTP_ERROR_CODE.OK;
            return info;
        }

        private string GetKyNgo110Info(Account account, string json)
        {
            return JsonMapper.ToJson(KyNgo110Of(account));
        }

        // One trigram a day: the first whose bit is still clear gives its reward and sets the bit.
        private string NhanThuongBatQuai(Account account, string json)
        {
            HTTPKyNgo110Response info = KyNgo110Of(account);
            if (info.ThuongBatQuaiCount > 0)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Đã nhận thưởng của ngày hôm nay");
            }
            int bit = 0;
            while (bit < KyNgo2.BatQuai.Count && KyNgoForm.CheckFlag(account.Data.Account.TanThuFlag, bit))
            {
                bit++;
            }
            if (bit >= KyNgo2.BatQuai.Count)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Đã nhận hết thưởng bát quái.");
            }
            account.Data.Account.TanThuFlag |= 1 << bit;
            info.ThuongBatQuaiCount++;
            return Claimed<HTTPNhanThuongBatQuaiResponse>(account, info, new List<HTTPDanhSachPhanThuongResponse.PhanThuong> { KyNgo2.BatQuai[bit] });
        }

        private string NhanThuongRuongThachSanh(Account account, string json)
        {
            HTTPKyNgo110Response info = KyNgo110Of(account);
            if (info.ThuongRuongThachSanhCount > 0)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Chưởng môn đã nhận rương Thạch Sanh rồi.");
            }
            info.ThuongRuongThachSanhCount++;
            return Claimed<HTTPNhanThuongRuongThachSanhResponse>(account, info, KyNgo2.RuongThachSanh);
        }

        private string NhanThuongNhatTamNhiDung(Account account, string json)
        {
            HTTPKyNgo110Response info = KyNgo110Of(account);
            if (info.NhatTamNhiDungCount > 0)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Chưởng môn đã nhận thưởng Nhất tâm nhị dụng rồi.");
            }
            info.NhatTamNhiDungCount++;
            return Claimed<HTTPNhanThuongNhatTamNhiDungResponse>(account, info, KyNgo2.NhatTamNhiDung);
        }

        // A challenge of the event's boss: the account's line-up against him, free once, then for gold.
        private string DanhDocCoCauBai(Account account, string json)
        {
            HTTPDanhDocCoCauBaiRequest request = JsonMapper.ToObject<HTTPDanhDocCoCauBaiRequest>(json);
            HTTPKyNgo110Response info = KyNgo110Of(account);
            if (request.IsFree && info.DanhDocCoCauBai > 0)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Chưởng môn đã dùng lượt khiêu chiến miễn phí.");
            }
            if (!request.IsFree && account.Data.Account.Vang < KyNgo2.DocCoVang)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Không đủ vàng.");
            }
            Side side = SideOf(account);
            if (side.Fighters.Count == 0)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Đội hình chưa có đệ tử nào.");
            }
            if (!request.IsFree)
            {
                account.Data.Account.Vang -= KyNgo2.DocCoVang;
            }
            HTTPEventKhieuChienInfo boss = JsonMapper.ToObject<HTTPEventKhieuChienInfo>(account.Data.ServerInfo.EventKhieuChienInfo);
            Side bossSide = new Side();
            bossSide.Name = Config.nhanVatCfgs[boss.CodeName].TenHienThi;
            bossSide.Fighters.Add(FighterOf(boss.CodeName, KyNgo2.DocCoLevel));
            KetQuaTranDau kq = Fight(side, bossSide, random.Next());
            info.DanhDocCoCauBai++;

            List<HTTPDanhSachPhanThuongResponse.PhanThuong> rewards = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
            if (kq.DoiThang == KetQuaTranDau.TeamEnum.Team1)
            {
                docCoWins.Add(account.Aid);
                info.TichLuyDocCo += KyNgo2.DocCoTichLuy;
                rewards = KyNgo2.DocCoThang;
            }
            HTTPDanhDocCoCauBaiResponse response = new HTTPDanhDocCoCauBaiResponse();
            response.KetQuaTranDau = kq;
            response.DanhSachPhanThuong = Rewards(account, rewards);
            response.UpdateKyNgo110Info = info;
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            return JsonMapper.ToJson(response);
        }

        // Sealing the boss after a win gives its rewards; without a win it is refused.
        private string TranApDocCoCauBai(Account account, string json)
        {
            if (!docCoWins.Remove(account.Aid))
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Chưởng môn chưa thắng Độc Cô Cầu Bại, chưa thể trấn áp.");
            }
            HTTPTranApDocCoCauBaiResponse response = new HTTPTranApDocCoCauBaiResponse();
            response.UpdateUserInfo = Rewards(account, KyNgo2.DocCoTranAp).UpdateUserInfo;
            response.UpdateKyNgo110Info = KyNgo110Of(account);
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            return JsonMapper.ToJson(response);
        }

        private Account TyVoVoDich()
        {
            return FindAccount(tyVoVoDich ?? KyNgo2.TyVoVoDich);
        }

        private int TyVoFreeCount(Account account)
        {
            int used;
            tyVoWins.TryGetValue(account.Aid, out used);
            return KyNgo2.TyVoFreeCount - used;
        }

        private string GetTyVoInfo(Account account, string json)
        {
            HTTPTyVoGetInfoResponse response = new HTTPTyVoGetInfoResponse();
            response.VoDichName = TyVoVoDich().Data.Account.DisplayName;
            response.FreeCount = TyVoFreeCount(account);
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            return JsonMapper.ToJson(response);
        }

        // The challenger's line-up against the holder's: a win makes the challenger the holder, with
        // a prize while the day's rewarded wins last.
        private string TyVoLoiDai(Account account, string json)
        {
            Account voDich = TyVoVoDich();
            if (voDich == account)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Chưởng môn đang giữ lôi đài.");
            }
            Side side = SideOf(account);
            if (side.Fighters.Count == 0)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Đội hình chưa có đệ tử nào.");
            }
            KetQuaTranDau kq = Fight(side, SideOf(voDich), random.Next());
            List<HTTPDanhSachPhanThuongResponse.PhanThuong> rewards = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
            if (kq.DoiThang == KetQuaTranDau.TeamEnum.Team1)
            {
                tyVoVoDich = account.User;
                if (TyVoFreeCount(account) > 0)
                {
                    tyVoWins[account.Aid] = KyNgo2.TyVoFreeCount - TyVoFreeCount(account) + 1;
                    rewards = KyNgo2.TyVoThang;
                }
            }
            HTTPTyVoResponse response = new HTTPTyVoResponse();
            response.ListBattleReplay.Add(kq);
            response.DanhSachPhanThuong = Rewards(account, rewards);
            response.VoDichName = TyVoVoDich().Data.Account.DisplayName;
            response.FreeCount = TyVoFreeCount(account);
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            return JsonMapper.ToJson(response);
        }

        private List<int> HoaTra(Account account)
        {
            List<int> hoaTra;
            if (!KyNgo2.CuoiVNYHoaTra.TryGetValue(account.User, out hoaTra))
            {
                hoaTra = new List<int> { 0, 0, 0 };
                KyNgo2.CuoiVNYHoaTra[account.User] = hoaTra;
            }
            return hoaTra;
        }

        private string GetCuoiVuongNguYenInfo(Account account, string json)
        {
            List<int> hoaTra = HoaTra(account);
            HTTPGetCuoiVuongNguYenResponse response = new HTTPGetCuoiVuongNguYenResponse();
            response.HoaTra1 = hoaTra[0];
            response.HoaTra2 = hoaTra[1];
            response.HoaTra3 = hoaTra[2];
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            return JsonMapper.ToJson(response);
        }

        // Each day's ranking by flowers given (10, 5 and 3 places), with the prizes and rules the
        // client's event data lists.
        private string GetTopCuoiVuongNguYen(Account account, string json)
        {
            HTTPCuoiVuongNguYen info = JsonMapper.ToObject<HTTPCuoiVuongNguYen>(account.Data.ServerInfo.VuongNguYen);
            HTTPGetTopCuoiVuongNguYenResponse response = new HTTPGetTopCuoiVuongNguYenResponse();
            response.QuyTacNgay1 = info.QuyTacNgay1;
            response.QuyTacNgay2 = info.QuyTacNgay2;
            response.QuyTacNgay3 = info.QuyTacNgay3;
            int[] places = { 10, 5, 3 };
            for (int day = 0; day < places.Length; day++)
            {
                List<Account> ranked = Accounts.FindAll(a => HoaTra(a)[day] > 0);
                ranked.Sort((a, b) => HoaTra(b)[day].CompareTo(HoaTra(a)[day]));
                for (int i = 0; i < places[day] && i < ranked.Count; i++)
                {
                    HTTPGetTopCuoiVuongNguYenResponse.account top = new HTTPGetTopCuoiVuongNguYenResponse.account();
                    top.DisplayName = ranked[i].Data.Account.DisplayName;
                    top.SoHoaTra = HoaTra(ranked[i])[day];
                    typeof(HTTPGetTopCuoiVuongNguYenResponse).GetProperty("AccountTop" + (i + 1) + "Ngay" + (day + 1)).SetValue(response, top);
                    // The event data lists fewer prizes than places on the first day.
                    string prize = "PtTop" + (i + 1) + "Ngay" + (day + 1);
                    System.Reflection.PropertyInfo listed = typeof(HTTPCuoiVuongNguYen).GetProperty(prize);
                    if (listed != null)
                    {
                        typeof(HTTPGetTopCuoiVuongNguYenResponse).GetProperty(prize).SetValue(response, listed.GetValue(info));
                    }
                }
            }
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            return JsonMapper.ToJson(response);
        }

        // The guild-hall exchange: the offer's items for its goods, up to its number of times.
        private string KyNgoDoiVatPham2(Account account, string json)
        {
            HTTPDoiVatPhamRequest2 request = JsonMapper.ToObject<HTTPDoiVatPhamRequest2>(json);
            HTTPKyNgoDoiVatPham2 offers = JsonMapper.ToObject<HTTPKyNgoDoiVatPham2>(account.Data.ServerInfo.KyNgoDoiVatPham);
            HTTPGetUserInfoResponse.moiruou done = account.Data.MoiRuou;
            List<HTTPDanhSachPhanThuongResponse.PhanThuong>[] gives = { offers.Ds1, offers.Ds2, offers.Ds3, offers.Ds4 };
            List<HTTPDanhSachPhanThuongResponse.PhanThuong>[] gets = { offers.Pt1, offers.Pt2, offers.Pt3, offers.Pt4 };
            int[] max = { offers.Max1, offers.Max2, offers.Max3, offers.Max4 };
            int[] used = { done.DoiVp1, done.DoiVp2, done.DoiVp3, done.DoiVp4 };
            int i = request.Index - 1;
            if (i < 0 || i >= gives.Length || gives[i].Count == 0)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Món đổi không tồn tại.");
            }
            if (used[i] >= max[i])
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Đã hết lượt đổi món này.");
            }
            foreach (HTTPDanhSachPhanThuongResponse.PhanThuong pt in gives[i])
            {
                HTTPGetUserInfoResponse.vatphamtieuthu item = account.Data.VatPhamTieuThu.Find(v => v.Name == pt.Name);
                if (item == null || item.Quantity < pt.Count)
                {
                    return Error(HTTP_ERROR_CODE.INVALID_INFO, "Chưởng môn không đủ vật phẩm để đổi.");
                }
            }
            foreach (HTTPDanhSachPhanThuongResponse.PhanThuong pt in gives[i])
            {
                account.Data.VatPhamTieuThu.Find(v => v.Name == pt.Name).Quantity -= pt.Count;
            }
            switch (i)
            {
                case 0: done.DoiVp1++; break;
                case 1: done.DoiVp2++; break;
                case 2: done.DoiVp3++; break;
                default: done.DoiVp4++; break;
            }
            return JsonMapper.ToJson(Rewards(account, gets[i]));
        }

        // A claim's answer (the three claim responses read the same fields): the rewards given and the
        // adventures' state.
        private string Claimed<T>(Account account, HTTPKyNgo110Response info, List<HTTPDanhSachPhanThuongResponse.PhanThuong> rewards) where T : new()
        {
            dynamic response = new T();
            response.DanhSachPhanThuong = Rewards(account, rewards);
            response.UpdateKyNgo110Info = info;
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            return JsonMapper.ToJson((T)response);
        }

        // Gives the rewards (silver and items only) and lists them with the updated account.
        private HTTPDanhSachPhanThuongResponse Rewards(Account account, List<HTTPDanhSachPhanThuongResponse.PhanThuong> rewards)
        {
            foreach (HTTPDanhSachPhanThuongResponse.PhanThuong reward in rewards)
            {
                Give(account, reward);
            }
            HTTPDanhSachPhanThuongResponse list = new HTTPDanhSachPhanThuongResponse();
            list.ErrorCode = HTTP_ERROR_CODE.OK;
            list.PhanThuongList = rewards;
            account.Data.GiaTriThoiGian.TimeServer = System.DateTime.Now;
            list.UpdateUserInfo = account.Data;
            return list;
        }
    }
}
