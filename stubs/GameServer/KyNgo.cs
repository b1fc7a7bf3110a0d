/*
 * Part of the stand-in for the game's server: the adventure events of KyNgoForm, first part
 * (eat chicken, bean stomping, rock-paper-scissors and its robbery, god of wealth, secluded training,
 * the hero journey, newbie level rewards, tea, wishing, dragon vein). Their turns, hours, prices and
 * prizes are in data/kyngo.json.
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
        // Rock-paper-scissors: the hours of a round, each slot's stake (a level-1 piece of gear or skill)
        // and its win, the account robbed when no other has won a hand, and the silver a won robbery takes.
        public int OanTuTiGio;
        public List<HTTPGetEventOanTuTiResponse.vatpham> OanTuTi = new List<HTTPGetEventOanTuTiResponse.vatpham>();
        public string OanTuTiDanhCuop;
        public int OanTuTiDanhCuopBac;
        // Secluded training: its minutes, and the exp the hero comes out with.
        public int BeQuanPhut;
        public int BeQuanExp;
        // The hero journey's stages: Can is the top-grade (Hang 1) disciples a stage needs.
        public List<KyNgoQua> HiepKhachHanh = new List<KyNgoQua>();
        // Tea: the potential of each tea, the drinks and the free picks of a day, Đại hồng bào's gold,
        // and the trades of Can tea packs for pills.
        public List<int> UongTraDiem = new List<int>();
        public int UongTraLuot;
        public int ChonTraMienPhi;
        public int DaiHongBaoVang;
        public List<KyNgoQua> DoiGoiTra = new List<KyNgoQua>();
        // Wishing: the chosen hero's souls a wish may give; 0 is one soul of the hero wished for.
        public List<int> HuaNguyenHon = new List<int>();
        // Dragon vein: the gold of a dig, the board's squares, their prizes, and the free digs some give.
        public int LongMachVang;
        public List<string> LongMachBanDo = new List<string>();
        public Dictionary<string, HTTPDanhSachPhanThuongResponse.PhanThuong> LongMachPhanThuong = new Dictionary<string, HTTPDanhSachPhanThuongResponse.PhanThuong>();
        public Dictionary<string, int> LongMachSucSac = new Dictionary<string, int>();
    }

    // A god-of-wealth gift, kept by a TanThuFlag bit: the gold paid in, and the multiples one of which is paid back.
    public class KyNgoThanTai
    {
        public int Flag;
        public int Vang;
        public List<int> HeSo = new List<int>();
    }

    // A gift kept by a TanThuFlag bit (Flag), for an account of Level or more, or for Can of what the event counts.
    public class KyNgoQua
    {
        public int Flag;
        public int Level;
        public int Can;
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
            get { return Load(ref kyNgo, "kyngo.json"); }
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

        // The account who last won a hand of rock-paper-scissors, whose winnings the next robbery takes.
        private string oanTuTiThang;
        // Per account: the day the daily counts (wishes, tea) were last set back.
        private Dictionary<int, DateTime> kyNgoDay = new Dictionary<int, DateTime>();
        private Dictionary<int, HTTPLongMachInfo> longMach = new Dictionary<int, HTTPLongMachInfo>();

        // World.Give, and the kinds these events give besides: gold, a level-1 skill, a hero's souls.
        private void GiveKyNgo(Account account, HTTPDanhSachPhanThuongResponse.PhanThuong prize)
        {
            switch (prize.Loai)
            {
                case HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.VANG:
                    account.Data.Account.Vang += prize.Count;
                    break;
                case HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.VO_CONG:
                    HTTPGetUserInfoResponse.vocong voCong = new HTTPGetUserInfoResponse.vocong();
                    account.Data.VoCong.ForEach(v => voCong.ID = Math.Max(voCong.ID, v.ID));
                    voCong.ID++;
                    voCong.Name = prize.Name;
                    voCong.Level = 1;
                    account.Data.VoCong.Add(voCong);
                    break;
                case HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.HON_NHAN_VAT:
                    AddTanHon(account, prize.Name, prize.Count);
                    break;
                default:
                    Give(account, prize);
                    break;
            }
        }

        // Gives the prizes and lists them, with the updated account, for DanhSachPhanThuongPopup.
        private HTTPDanhSachPhanThuongResponse KyNgoRewards(Account account, List<HTTPDanhSachPhanThuongResponse.PhanThuong> prizes)
        {
            prizes.ForEach(p => GiveKyNgo(account, p));
            HTTPDanhSachPhanThuongResponse list = Rewards(account, new List<HTTPDanhSachPhanThuongResponse.PhanThuong>());
            list.PhanThuongList = prizes;
            return list;
        }

        // On a new day the wishes and the tea of the day start again.
        private void KyNgoNewDay(Account account)
        {
            DateTime day;
            if (kyNgoDay.TryGetValue(account.Aid, out day) && day == DateTime.Today)
            {
                return;
            }
            kyNgoDay[account.Aid] = DateTime.Today;
            account.Data.GiaTriThoiGian.HuaNguyen = 0;
            account.Data.Account.SoLuotUongTra = 0;
            account.Data.Account.SoLuotChonTraMienPhi = 0;
        }

        // The account's round of rock-paper-scissors: each round of OanTuTiGio hours starts with a robbery (Status 0),
        // then one hand (Status 1), then waits for the next round (Status 2).
        private HTTPGetEventOanTuTiResponse OanTuTiRound(Account account)
        {
            HTTPGetUserInfoResponse.giatrithoigian time = account.Data.GiaTriThoiGian;
            if (DateTime.Now >= time.EventOanTuTiTime.AddHours(KyNgo.OanTuTiGio))
            {
                time.EventOanTuTiTime = DateTime.Now;
                time.EventOanTuTiStatus = 0;
            }
            HTTPGetEventOanTuTiResponse round = new HTTPGetEventOanTuTiResponse();
            round.ErrorCode = HTTP_ERROR_CODE.OK;
            round.Status = time.EventOanTuTiStatus;
            round.RefreshTime = time.EventOanTuTiTime;
            round.VatPham = KyNgo.OanTuTi;
            return round;
        }

        private string GetEventOanTuTi(Account account, string json)
        {
            return JsonMapper.ToJson(OanTuTiRound(account));
        }

        // The account's line-up against the last winner's (or the data's account): a win takes his silver.
        private string EventOanTuTiDanhCuop(Account account, string json)
        {
            if (OanTuTiRound(account).Status != 0)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Chưởng môn đã đánh cướp trong lượt này rồi.");
            }
            Side side = SideOf(account);
            if (side.Fighters.Count == 0)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Đội hình chưa có đệ tử nào.");
            }
            Account victim = FindAccount(oanTuTiThang != null && oanTuTiThang != account.User ? oanTuTiThang : KyNgo.OanTuTiDanhCuop);
            HTTPEventOanTuTiDanhCuopResponse response = new HTTPEventOanTuTiDanhCuopResponse();
            response.KetQuaTranDau = Fight(side, SideOf(victim), random.Next());
            List<HTTPDanhSachPhanThuongResponse.PhanThuong> prizes = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
            if (response.KetQuaTranDau.DoiThang == KetQuaTranDau.TeamEnum.Team1)
            {
                HTTPDanhSachPhanThuongResponse.PhanThuong bac = new HTTPDanhSachPhanThuongResponse.PhanThuong();
                bac.Loai = HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.BAC;
                bac.Count = (int)Math.Min(KyNgo.OanTuTiDanhCuopBac, victim.Data.Account.Bac);
                victim.Data.Account.Bac -= bac.Count;
                prizes.Add(bac);
            }
            account.Data.GiaTriThoiGian.EventOanTuTiStatus = 1;
            response.PhanThuong = KyNgoRewards(account, prizes);
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            return JsonMapper.ToJson(response);
        }

        // One hand a round against the server's drawn hand: a win pays the slot's prize, a loss takes the stake.
        private string EventOanTuTi(Account account, string json)
        {
            HTTPEventOanTuTiRequest request = JsonMapper.ToObject<HTTPEventOanTuTiRequest>(json);
            HTTPGetEventOanTuTiResponse round = OanTuTiRound(account);
            if (round.Status != 1)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, round.Status == 0 ? "Chưởng môn cần đánh cướp trước khi oẳn tù tì." : "Chưởng môn đã oẳn tù tì trong lượt này rồi.");
            }
            if (request.VatPhamSlot < 0 || request.VatPhamSlot >= KyNgo.OanTuTi.Count)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Ô đặt cược không tồn tại.");
            }
            HTTPGetEventOanTuTiResponse.vatpham slot = KyNgo.OanTuTi[request.VatPhamSlot];
            bool voCong = request.XuXiType == HTTPEventOanTuTiRequest.Loai.VoCong;
            HTTPGetUserInfoResponse.vocong skill = account.Data.VoCong.Find(v => voCong && v.ID == request.VatPhamID && v.Name == slot.VatPhamName && v.Level == 1 && v.EquipNhanVatID == 0);
            HTTPGetUserInfoResponse.trangbi gear = account.Data.TrangBi.Find(t => !voCong && t.ID == request.VatPhamID && t.Name == slot.VatPhamName && t.Level == 1 && t.EquipNhanVatID == 0);
            if (skill == null && gear == null)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Chưởng môn không có vật phẩm để đặt cược.");
            }
            round.XuxiGiaTri = (HTTPGetEventOanTuTiResponse.GiaTriXuXi)random.Next(3);
            // Búa beats kéo, bao beats búa, kéo beats bao: a hand beats the one before it.
            int result = ((int)request.XuxiGiaTri - (int)round.XuxiGiaTri + 3) % 3;
            if (result == 1)
            {
                round.Bac = slot.Bac;
                round.Vang = slot.Vang;
                account.Data.Account.Bac += slot.Bac;
                account.Data.Account.Vang += slot.Vang;
                oanTuTiThang = account.User;
            }
            else if (result == 2)
            {
                account.Data.VoCong.Remove(skill);
                account.Data.TrangBi.Remove(gear);
            }
            account.Data.GiaTriThoiGian.EventOanTuTiStatus = 2;
            round.Status = 2;
            round.UserInfo = account.Data;
            return JsonMapper.ToJson(round);
        }

        // Takes the scrolls of the hero's next level of retreat and starts it for its time.
        private string EventBeQuan(Account account, string json)
        {
            HTTPEventBeQuanRequest request = JsonMapper.ToObject<HTTPEventBeQuanRequest>(json);
            HTTPGetUserInfoResponse.nhanvat hero = account.Data.NhanVat.Find(n => n.Id == request.NhanVatId);
            if (hero == null)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Đệ tử không tồn tại.");
            }
            if (account.Data.GiaTriThoiGian.NhanVatBeQuanID > 0)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Đã có đệ tử đang bế quan.");
            }
            int level = hero.KyNgoCocLevel + 1;
            int count = hero.KyNgoCocLevel > 4 ? level * 2 : level;
            HTTPGetUserInfoResponse.vatphamtieuthu scroll = account.Data.VatPhamTieuThu.Find(v => v.Name == "VP_BeQuanQuyenTruc");
            if (hero.Level < level * 40)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Đệ tử chưa đạt cấp " + level * 40 + ".");
            }
            if (scroll == null || scroll.Quantity < count)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Không đủ " + count + " Bế quan quyển trục.");
            }
            scroll.Quantity -= count;
            account.Data.GiaTriThoiGian.NhanVatBeQuanID = hero.Id;
            account.Data.GiaTriThoiGian.BeQuanTime = DateTime.Now.AddMinutes(KyNgo.BeQuanPhut);
            return UserInfo(account, string.Empty);
        }

        // Once the time is up the hero comes out with the exp, a level of retreat higher.
        private string FinishEventBeQuan(Account account, string json)
        {
            HTTPGetUserInfoResponse.giatrithoigian time = account.Data.GiaTriThoiGian;
            HTTPGetUserInfoResponse.nhanvat hero = account.Data.NhanVat.Find(n => n.Id == time.NhanVatBeQuanID);
            if (hero == null)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Không có đệ tử nào đang bế quan.");
            }
            if (DateTime.Now < time.BeQuanTime)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Chưa hết thời gian bế quan.");
            }
            GiveNhanVatExp(hero, KyNgo.BeQuanExp);
            hero.KyNgoCocLevel++;
            time.NhanVatBeQuanID = 0;
            return UserInfo(account, string.Empty);
        }

        // A stage's reward once, when the account has its number of top-grade disciples.
        private string EventHiepKhachHanh(Account account, string json)
        {
            HTTPEventHiepKhachHanhRequest request = JsonMapper.ToObject<HTTPEventHiepKhachHanhRequest>(json);
            KyNgoQua stage = KyNgo.HiepKhachHanh.Find(q => q.Flag == (int)request.HiepKhachHanhFlag);
            if (stage == null)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Phần thưởng Hiệp khách hành không tồn tại.");
            }
            if (KyNgoForm.CheckFlag(account.Data.Account.TanThuFlag, stage.Flag))
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Chưởng môn đã nhận phần thưởng này rồi.");
            }
            if (account.Data.NhanVat.FindAll(n => Config.nhanVatCfgs[n.Name].Hang == 1).Count < stage.Can)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Chưởng môn chưa có đủ " + stage.Can + " đệ tử giáp cấp.");
            }
            account.Data.Account.TanThuFlag |= 1 << stage.Flag;
            return JsonMapper.ToJson(KyNgoRewards(account, stage.PhanThuong));
        }

        // Picks the next tea (or Đại hồng bào for its gold), which brings a tea pack; the picks past the free ones cost gold.
        private string ChonTra(Account account, string json)
        {
            HTTPChonTraRequest request = JsonMapper.ToObject<HTTPChonTraRequest>(json);
            HTTPGetUserInfoResponse.account sect = account.Data.Account;
            KyNgoNewDay(account);
            int gia = request.DaiHongBao ? KyNgo.DaiHongBaoVang : Math.Max(0, sect.SoLuotChonTraMienPhi - KyNgo.ChonTraMienPhi + 1);
            if ((int)request.LoaiTra <= (int)sect.LoaiTra || (int)request.LoaiTra >= KyNgo.UongTraDiem.Count)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Loại trà không hợp lệ.");
            }
            if (sect.Vang < gia)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Chưởng môn không đủ " + gia + " KNB.");
            }
            sect.Vang -= gia;
            sect.LoaiTra = request.LoaiTra;
            sect.SoLuotChonTraMienPhi++;
            sect.SoGoiTra++;
            return UserInfo(account, string.Empty);
        }

        // Drinking the chosen tea gives the hero its potential; the next cup starts from the first tea.
        private string DoiDiemTiemLucTra(Account account, string json)
        {
            HTTPDoiDiemTiemLucUongTraRequest request = JsonMapper.ToObject<HTTPDoiDiemTiemLucUongTraRequest>(json);
            HTTPGetUserInfoResponse.account sect = account.Data.Account;
            HTTPGetUserInfoResponse.nhanvat hero = account.Data.NhanVat.Find(n => n.Id == request.NhanVatId);
            KyNgoNewDay(account);
            if (hero == null)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Đệ tử không tồn tại.");
            }
            if (sect.SoLuotUongTra >= KyNgo.UongTraLuot)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Hôm nay chưởng môn đã uống hết lượt trà.");
            }
            int diem = KyNgo.UongTraDiem[(int)sect.LoaiTra];
            if (hero.UongTraTiemLuc + diem > Config.GetMaxTiemLucTuLuyenByLevel(hero.Level))
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Tiềm lực trà của đệ tử đã đầy.");
            }
            hero.UongTraTiemLuc += diem;
            sect.SoLuotUongTra++;
            sect.LoaiTra = 0;
            return UserInfo(account, string.Empty);
        }

        // Trades tea packs for training pills.
        private string DoiGoiTraLayBoiDuongDan(Account account, string json)
        {
            HTTPDoiGoiTraLayBoiDuongDanRequest request = JsonMapper.ToObject<HTTPDoiGoiTraLayBoiDuongDanRequest>(json);
            KyNgoQua trade = KyNgo.DoiGoiTra[(int)request.Loai];
            if (account.Data.Account.SoGoiTra < trade.Can)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Chưởng môn không đủ " + trade.Can + " gói trà.");
            }
            account.Data.Account.SoGoiTra -= trade.Can;
            HTTPDoiGoiTraLayBoiDuongDanResponse response = new HTTPDoiGoiTraLayBoiDuongDanResponse();
            response.DanhSachPhanThuong = KyNgoRewards(account, trade.PhanThuong);
            response.UserInfo = account.Data;
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            return JsonMapper.ToJson(response);
        }

        // A wish for the hero's souls, free the first time a day, then for a wishing scroll, up to the VIP's wishes;
        // the answer's ErrorMsg is the scrolls left (-1: none held), as the client reads it.
        private string EventHuaNguyen(Account account, string json)
        {
            HTTPEventHuaNguyenRequest request = JsonMapper.ToObject<HTTPEventHuaNguyenRequest>(json);
            HTTPGetUserInfoResponse.nhanvat hero = account.Data.NhanVat.Find(n => n.Id == request.SourceNhanVatId);
            HTTPGetUserInfoResponse.giatrithoigian time = account.Data.GiaTriThoiGian;
            HTTPGetUserInfoResponse.vatphamtieuthu scroll = account.Data.VatPhamTieuThu.Find(v => v.Name == "VP_HuaNguyenBaoDiep");
            KyNgoNewDay(account);
            if (hero == null || Config.nhanVatCfgs[hero.Name].HuaNguyen.Length == 0)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Đệ tử này không thể hứa nguyện.");
            }
            if (time.HuaNguyen >= Config.GetHuaNguyenByVip(account.Data.Account.Vip))
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Đã hết số lần hứa nguyện trong ngày");
            }
            if (time.HuaNguyen > 0)
            {
                if (scroll == null || scroll.Quantity <= 0)
                {
                    return Error(HTTP_ERROR_CODE.INVALID_INFO, "Đã hết Bảo điệp hứa nguyện");
                }
                scroll.Quantity--;
            }
            time.HuaNguyen++;
            int hon = KyNgo.HuaNguyenHon[random.Next(KyNgo.HuaNguyenHon.Count)];
            HTTPDanhSachPhanThuongResponse.PhanThuong prize = new HTTPDanhSachPhanThuongResponse.PhanThuong();
            prize.Loai = HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.HON_NHAN_VAT;
            prize.Name = hon > 0 ? hero.Name : Config.nhanVatCfgs[hero.Name].HuaNguyen;
            prize.Count = Math.Max(hon, 1);
            HTTPDanhSachPhanThuongResponse response = KyNgoRewards(account, new List<HTTPDanhSachPhanThuongResponse.PhanThuong> { prize });
            response.ErrorMsg = (scroll == null ? -1 : scroll.Quantity).ToString();
            return JsonMapper.ToJson(response);
        }

        public HTTPLongMachInfo LongMachOf(Account account)
        {
            HTTPLongMachInfo info;
            if (!longMach.TryGetValue(account.Aid, out info))
            {
                info = new HTTPLongMachInfo(account.Aid);
                info.BanDoLongMach = KyNgo.LongMachBanDo.ConvertAll(o => (ELongMachAvatar)Enum.Parse(typeof(ELongMachAvatar), o));
                longMach[account.Aid] = info;
            }
            return info;
        }

        private string LongMachGetInfo(Account account, string json)
        {
            HTTPLongMachGetInfoResponse response = new HTTPLongMachGetInfoResponse();
            response.LongMachInfo = LongMachOf(account);
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            return JsonMapper.ToJson(response);
        }

        // One dig (free while free digs last) or ten, each a drawn throw of the die along the board and the prize
        // of the square it lands on; the answer lists the board before and after each throw.
        private string LongMachGo(Account account, string json)
        {
            HTTPLongMachGoRequest request = JsonMapper.ToObject<HTTPLongMachGoRequest>(json);
            HTTPLongMachInfo info = LongMachOf(account);
            int digs = request.Is10X ? 10 : 1;
            bool free = !request.Is10X && info.FreeCount > 0;
            int gia = free ? 0 : digs * KyNgo.LongMachVang;
            if (account.Data.Account.Vang < gia)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Chưởng môn không đủ " + gia + " KNB.");
            }
            account.Data.Account.Vang -= gia;
            info.FreeCount -= free ? 1 : 0;
            HTTPLongMachGoResponse response = new HTTPLongMachGoResponse();
            response.GoInfo = new List<HTTPLongMachGoInfo> { new HTTPLongMachGoInfo { LongMachInfo = new HTTPLongMachInfo(info) } };
            for (int i = 0; i < digs; i++)
            {
                int pos = info.ViTriHienTai + random.Next(1, 7);
                info.ViTriHienTai = pos < info.BanDoLongMach.Count ? pos : 0;
                string square = info.BanDoLongMach[info.ViTriHienTai].ToString();
                HTTPDanhSachPhanThuongResponse.PhanThuong prize;
                if (KyNgo.LongMachPhanThuong.TryGetValue(square, out prize))
                {
                    GiveKyNgo(account, prize);
                }
                int more;
                if (info.ViTriHienTai != 0 && KyNgo.LongMachSucSac.TryGetValue(square, out more))
                {
                    info.FreeCount += more;
                }
                response.GoInfo.Add(new HTTPLongMachGoInfo { LongMachInfo = new HTTPLongMachInfo(info), PhanThuong = prize });
            }
            response.UpdateUserInfo = account.Data;
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            return JsonMapper.ToJson(response);
        }
    }
}
