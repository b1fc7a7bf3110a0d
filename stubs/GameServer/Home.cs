/*
 * Part of the stand-in for the game's server: the main screen and general jobs. It serves the
 * lantern (ChemDenLong), the news ticker (GetSystemHighLight), gift codes (KichHoatGiftCode) and
 * the share reward (NhanThuongShareFB); it holds the login announcements that CheckUser carries,
 * and the sect's exp and level-up. Its lists are in data/home.json.
 */
using System;
using System.Collections.Generic;
using System.IO;
using LitJson;

namespace GameServer
{
    // data/home.json
    public class HomeData
    {
        public class GiftCode
        {
            public string Code;
            public List<HTTPDanhSachPhanThuongResponse.PhanThuong> PhanThuong = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
        }

        // The announcements CheckUser sends.
        public List<string> LoginMessage = new List<string>();
        // The news the world starts with, oldest first.
        public List<HTTPHighLightUnit> HighLight = new List<HTTPHighLightUnit>();
        // What one slash of the lantern gives, and the sect exp it brings.
        public List<HTTPDanhSachPhanThuongResponse.PhanThuong> DenLong = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
        public int DenLongExp;
        // Lanterns a day.
        public int DenLongMoiNgay;
        public List<GiftCode> GiftCodes = new List<GiftCode>();
        // The reward of the day's share.
        public List<HTTPDanhSachPhanThuongResponse.PhanThuong> ShareFB = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
    }

    public partial class World
    {
        // The ticker sends the newest lines, at most this many.
        private const int HighLightCount = 10;

        private HomeData home;
        // The gift codes each account has used, and the day it last claimed the share reward.
        private Dictionary<string, List<string>> usedGiftCodes = new Dictionary<string, List<string>>();
        private Dictionary<string, DateTime> shareFBDay = new Dictionary<string, DateTime>();

        public HomeData Home
        {
            get { return Load(ref home, "home.json"); }
        }

        // A line for the news ticker, after the newest one.
        public void AddHighLight(string msg)
        {
            HTTPHighLightUnit unit = new HTTPHighLightUnit();
            unit.Index = Home.HighLight.Count > 0 ? Home.HighLight[Home.HighLight.Count - 1].Index + 1 : 1;
            unit.Msg = msg;
            Home.HighLight.Add(unit);
        }

        // Sect exp; each full bar is a level, with the gold and silver LenLevelPopup shows for it and the
        // line-up slots it opens.
        public void GiveExp(Account account, int exp)
        {
            HTTPGetUserInfoResponse.account sect = account.Data.Account;
            sect.Exp += exp;
            while (sect.ExpMax > 0 && sect.Exp >= sect.ExpMax)
            {
                sect.Exp -= sect.ExpMax;
                sect.Level++;
                sect.ExpMax = 100 * sect.Level;
                sect.Vang += 10;
                sect.Bac += (sect.Level + 4) * (sect.Level + 4) * (sect.Level + 4) * 10;
                AddHighLight(sect.DisplayName + " vừa đạt cấp " + sect.Level + ".");
                CaoNhanDen(account);
                OpenSlots(account);
            }
        }

        private string ChemDenLong(Account account, string json)
        {
            if (account.Data.GiaTriThoiGian.DenLongCount <= 0)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Hôm nay chưởng môn đã chém hết đèn lồng.");
            }
            account.Data.GiaTriThoiGian.DenLongCount--;
            account.Data.GiaTriThoiGian.DenLongTime = DateTime.Now;
            GiveExp(account, Home.DenLongExp);
            return RewardList(account, GiveAll(account, Home.DenLong, 1), string.Empty);
        }

        private string GetSystemHighLight(Account account, string json)
        {
            HTTPSystemHighLightRespone response = new HTTPSystemHighLightRespone();
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            int from = Math.Max(0, Home.HighLight.Count - HighLightCount);
            response.HighLightQuery = Home.HighLight.GetRange(from, Home.HighLight.Count - from);
            return JsonMapper.ToJson(response);
        }

        private string KichHoatGiftCode(Account account, string json)
        {
            HTTPKichhoatGiftCode request = JsonMapper.ToObject<HTTPKichhoatGiftCode>(json);
            HomeData.GiftCode giftCode = Home.GiftCodes.Find(g => g.Code == request.GiftCode);
            if (giftCode == null)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Giftcode không tồn tại.");
            }
            if (!usedGiftCodes.ContainsKey(account.User))
            {
                usedGiftCodes[account.User] = new List<string>();
            }
            if (usedGiftCodes[account.User].Contains(giftCode.Code))
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Chưởng môn đã dùng giftcode này rồi.");
            }
            usedGiftCodes[account.User].Add(giftCode.Code);
            return RewardList(account, GiveAll(account, giftCode.PhanThuong, 1), string.Empty);
        }

        private string NhanThuongShareFB(Account account, string json)
        {
            DateTime day;
            if (shareFBDay.TryGetValue(account.User, out day) && day == DateTime.Now.Date)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Hôm nay chưởng môn đã nhận thưởng chia sẻ rồi.");
            }
            shareFBDay[account.User] = DateTime.Now.Date;
            account.Data.MoiRuou.ShareFB = 1;
            return RewardList(account, GiveAll(account, Home.ShareFB, 1), string.Empty);
        }
    }
}
