/*
 * Part of the stand-in for the game's server: the adventure events of KyNgoForm, first part
 * (eat chicken, bean stomping, god of wealth, newbie level rewards). Their turns, hours and prizes are in
 * data/kyngo.json.
 */
using System;
using System.Collections.Generic;
using System.IO;
using LitJson;

namespace GameServer
{
    // data/kyngo.json
    public class KyNgoSettings
    {
        // The meal windows of a day, as hours: a window runs from one hour to the next.
        public int AnGaTheLuc;
        public int DapDauLuot;
        public List<HTTPDanhSachPhanThuongResponse.PhanThuong> DapDauPhanThuong = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
        public List<KyNgoQua> TanThuLenCap = new List<KyNgoQua>();
        public List<KyNgoThanTai> ThanTai = new List<KyNgoThanTai>();
    }

    // A god-of-wealth gift, kept by a TanThuFlag bit: the gold paid in, and the multiples one of which is paid back.
    public class KyNgoThanTai
    {
        public int Flag;
        public int Vang;
        public List<int> HeSo = new List<int>();
    }

    // A gift kept by a TanThuFlag bit (Flag), for an account of Level or more.
    public class KyNgoQua
    {
        public int Flag;
        public int Level;
        public List<HTTPDanhSachPhanThuongResponse.PhanThuong> PhanThuong = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
    }

    public partial class World
    {
        private KyNgoSettings kyNgo;
        // Per account: when it last ate, and the day and stomps of the bean board.
        private Dictionary<string, HTTPGetEventDapDauRespone> dapDau = new Dictionary<string, HTTPGetEventDapDauRespone>();
        // The god of wealth's recent payouts, newest first, for every account to see.
        private List<HTTPEventThanTaiUnit> thanTaiQuery = new List<HTTPEventThanTaiUnit>();

        private KyNgoSettings KyNgo
        {
            get
            {
                if (kyNgo == null)
                {
                    kyNgo = JsonMapper.ToObject<KyNgoSettings>(File.ReadAllText(Path.Combine(DataDir, "kyngo.json")));
                }
                return kyNgo;
            }
        }

        // A meal refills stamina (the story campaign's turns), once a meal window, the one the campaign's meal keeps (Campaign.cs).
        private string EventAnGa(Account account, string json)
        {
            DateTime now = DateTime.Now;
            DateTime last;
            if (anGaTime.TryGetValue(account.User, out last) && MealWindow(last) == MealWindow(now))
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Chưởng môn đã ăn gà trong bữa này rồi.");
            }
            anGaTime[account.User] = now;
            HTTPGetUserInfoResponse.giatrithoigian time = account.Data.GiaTriThoiGian;
            time.LuotNV += KyNgo.AnGaTheLuc;
            time.AnGaCount++;

            HTTPEventAnGaRespone response = new HTTPEventAnGaRespone();
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.LuotGiangHoCount = time.LuotNV;
            response.GiaTriThoiGian = account.Data;
            return JsonMapper.ToJson(response);
        }

        // The account's bean board for today: stomps left of the day's turns.
        private HTTPGetEventDapDauRespone DapDauBoard(Account account)
        {
            HTTPGetEventDapDauRespone board;
            if (!dapDau.TryGetValue(account.User, out board) || board.GetRewardCount != DateTime.Now.DayOfYear)
            {
                board = new HTTPGetEventDapDauRespone();
                board.Count = KyNgo.DapDauLuot;
                board.Max = KyNgo.DapDauLuot;
                board.GetRewardCount = DateTime.Now.DayOfYear;
                dapDau[account.User] = board;
            }
            board.ErrorCode = HTTP_ERROR_CODE.OK;
            return board;
        }

        private string GetEventDapDau(Account account, string json)
        {
            return JsonMapper.ToJson(DapDauBoard(account));
        }

        // Each stomp uses a turn and wins a drawn prize; the list shows what this stomp won.
        private string EventDapDau(Account account, string json)
        {
            HTTPGetEventDapDauRespone board = DapDauBoard(account);
            if (board.Count <= 0)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Hôm nay chưởng môn đã hết lượt đạp đậu.");
            }
            board.Count--;
            board.TodayCount++;
            HTTPDanhSachPhanThuongResponse.PhanThuong prize = KyNgo.DapDauPhanThuong[random.Next(KyNgo.DapDauPhanThuong.Count)];
            Give(account, prize);

            HTTPEventDapDauRespone response = new HTTPEventDapDauRespone();
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.DapDau.Count = board.Count;
            response.DapDau.TodayCount = board.TodayCount;
            response.DapDau.Max = board.Max;
            response.DanhSachPhanThuong.ErrorCode = HTTP_ERROR_CODE.OK;
            response.DanhSachPhanThuong.PhanThuongList.Add(prize);
            response.DanhSachPhanThuong.UpdateUserInfo = account.Data;
            return JsonMapper.ToJson(response);
        }

        // The gift of a newbie level the account has reached, once: its flag bit in TanThuFlag.
        private string EventTanThuLenCap(Account account, string json)
        {
            HTTPEventTanThuLenCapRequest request = JsonMapper.ToObject<HTTPEventTanThuLenCapRequest>(json);
            KyNgoQua gift = KyNgo.TanThuLenCap.Find(q => q.Flag == (int)request.TanThuFlag);
            if (gift == null)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Quà tân thủ không tồn tại.");
            }
            if (account.Data.Account.Level < gift.Level)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Chưởng môn chưa đạt cấp " + gift.Level + ".");
            }
            int bit = 1 << gift.Flag;
            if ((account.Data.Account.TanThuFlag & bit) != 0)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Chưởng môn đã nhận quà này rồi.");
            }
            account.Data.Account.TanThuFlag |= bit;
            foreach (HTTPDanhSachPhanThuongResponse.PhanThuong prize in gift.PhanThuong)
            {
                Give(account, prize);
            }

            HTTPEventTanThuLenCapRespone response = new HTTPEventTanThuLenCapRespone();
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.LoaiQua = request.TanThuFlag;
            response.UserInfo = account.Data;
            return JsonMapper.ToJson(response);
        }

        private string GetEventThanTai(Account account, string json)
        {
            HTTPGetEventThanTaiResponse response = new HTTPGetEventThanTaiResponse();
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.ThanTaiQuery = thanTaiQuery;
            return JsonMapper.ToJson(response);
        }

        // Each gift once: the gold goes in and a drawn multiple of it comes back.
        private string EventThanTai(Account account, string json)
        {
            HTTPEventTanThuLenCapRequest request = JsonMapper.ToObject<HTTPEventTanThuLenCapRequest>(json);
            KyNgoThanTai gift = KyNgo.ThanTai.Find(t => t.Flag == (int)request.TanThuFlag);
            if (gift == null)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Quà Thần tài không tồn tại.");
            }
            if ((account.Data.Account.TanThuFlag & (1 << gift.Flag)) != 0)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Chưởng môn đã nhận quà này rồi.");
            }
            if (account.Data.Account.Vang < gift.Vang)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Chưởng môn không đủ " + gift.Vang + " KNB.");
            }
            HTTPEventThanTaiUnit unit = new HTTPEventThanTaiUnit();
            unit.Index = gift.Flag;
            unit.DisplayName = account.Data.Account.DisplayName;
            unit.Vang_ban_dau = gift.Vang;
            unit.Vang_duoc_thuong = gift.Vang * gift.HeSo[random.Next(gift.HeSo.Count)];
            account.Data.Account.Vang += unit.Vang_duoc_thuong - unit.Vang_ban_dau;
            account.Data.Account.TanThuFlag |= 1 << gift.Flag;
            thanTaiQuery.Insert(0, unit);

            HTTPEventTanThuLenCapRespone response = new HTTPEventTanThuLenCapRespone();
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.LoaiQua = request.TanThuFlag;
            response.UserInfo = account.Data;
            return JsonMapper.ToJson(response);
        }
    }
}
