/*
 * Stand-in for the game's server: the story campaign (Giang Hồ). It serves fighting a chapter's
 * stage (GiangHo), quick-fighting a stage already won (DanhNhanhGiangHo), eating the chapter's
 * chicken to restore stamina (AnGaGiangHo) and resetting a stage's turns (ResetTurnNhiemVuGH).
 * The chapters' stages, their enemies and rewards are in data/campaign.json; chapter names come
 * from data/config/GiangHo.txt, which the client also downloads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using LitJson;

namespace GameServer
{
    // data/campaign.json
    public class CampaignData
    {
        // The hours of the day at which a meal window starts; the chicken may be eaten once a window.
        public List<int> AnGaGio = new List<int>();
        // Turns a stage may be fought before its turns are reset.
        public int LuotMoiNhiemVu;
        public List<Chapter> GiangHo = new List<Chapter>();

        public class Chapter
        {
            public List<Stage> NhiemVu = new List<Stage>();
        }

        public class Stage
        {
            public List<Enemy> KeDich = new List<Enemy>();
            public BattleReward Reward = new BattleReward();
        }

        public class Enemy
        {
            public string NhanVatCode;
            public int Level;
        }
    }

    public partial class World
    {
        private CampaignData campaign;
        // When each account last ate the campaign's chicken.
        private Dictionary<string, DateTime> anGaTime = new Dictionary<string, DateTime>();

        private CampaignData Campaign
        {
            get { return Load(ref campaign, "campaign.json"); }
        }

        // Fights a stage: a win gives its rewards, records its stars and opens the next; any fight takes a turn.
        private string GiangHo(Account account, string json)
        {
            HTTPBattleGiangHoRequest request = JsonMapper.ToObject<HTTPBattleGiangHoRequest>(json);
            RegainLuotNV(account);
            string refusal = CheckStage(account, request.giangHoIdx, request.nhiemVuIdx);
            if (refusal != null)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, refusal);
            }
            Side side = SideOf(account);
            if (side.Fighters.Count == 0)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Đội hình chưa có đệ tử nào.");
            }

            KetQuaTranDau kq = Fight(side, StageSide(request.giangHoIdx, request.nhiemVuIdx), random.Next());
            byte star = 0;
            if (kq.DoiThang == KetQuaTranDau.TeamEnum.Team1)
            {
                // Won in the first round: three stars; in the second: two; in the third: one.
                star = (byte)(kq.Hiep3 != null ? 1 : kq.Hiep2 != null ? 2 : 3);
            }
            BattleReward reward = TakeTurn(account, request.giangHoIdx, request.nhiemVuIdx, star);

            HTTPBattleGiangHoResponse response = new HTTPBattleGiangHoResponse();
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.giangHoIdx = request.giangHoIdx;
            response.nhiemVuIdx = request.nhiemVuIdx;
            response.star = star;
            response.BattleReplay = kq;
            response.Reward = reward;
            response.UpdateUserInfo = CurrentData(account);
            return JsonMapper.ToJson(response);
        }

        // Fights a stage already won as many times as turns allow, up to the client's limit, without replays.
        private string DanhNhanhGiangHo(Account account, string json)
        {
            HTTPNhiemVuGiangHoRequest request = JsonMapper.ToObject<HTTPNhiemVuGiangHoRequest>(json);
            HTTPGetUserInfoResponse.giatrithoigian time = account.Data.GiaTriThoiGian;
            RegainLuotNV(account);
            string refusal = CheckStage(account, request.GiangHoIdx, request.NhiemVuIdx);
            if (refusal != null)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, refusal);
            }
            List<HTTPNhiemVuGiangHoRecord> records = NhiemVuOf(account, request.GiangHoIdx);
            if (request.NhiemVuIdx >= records.Count || records[request.NhiemVuIdx].S == 0)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Chỉ đánh nhanh được nhiệm vụ đã chiến thắng.");
            }
            int cost = ConfigManager.GetCostDanhNhanhGiangHo(account.Data.Account.Vip, DateTime.Now - time.LastTimeDanhNhanhGH);
            if (cost > 0 && account.Data.Account.Vang < cost)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Không đủ vàng để đánh nhanh.");
            }
            account.Data.Account.Vang -= Math.Max(0, cost);
            time.LastTimeDanhNhanhGH = DateTime.Now;

            HTTPDanhNhanhGiangHoResponse response = new HTTPDanhNhanhGiangHoResponse();
            byte star = records[request.NhiemVuIdx].S;
            for (int i = 0; i < ConfigManager.GetMaxLuotDanhNhanhGiangHo() && CheckStage(account, request.GiangHoIdx, request.NhiemVuIdx) == null; i++)
            {
                response.Rewards.Add(TakeTurn(account, request.GiangHoIdx, request.NhiemVuIdx, star));
            }
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.GiangHoIdx = request.GiangHoIdx;
            response.NhiemVuIdx = request.NhiemVuIdx;
            response.UpdateUserInfo = CurrentData(account);
            return JsonMapper.ToJson(response);
        }

        // Eating the chicken fills the stamina turns, once a meal window.
        private string AnGaGiangHo(Account account, string json)
        {
            HTTPAnGaGiangHoRequest request = JsonMapper.ToObject<HTTPAnGaGiangHoRequest>(json);
            if (request.GiangHoIdx < 0 || request.GiangHoIdx >= OpenChapters(account))
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Giang hồ chưa mở.");
            }
            DateTime last;
            if (anGaTime.TryGetValue(account.User, out last) && MealWindow(last) == MealWindow(DateTime.Now))
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Chưởng môn đã ăn gà trong bữa này rồi, hãy chờ bữa sau.");
            }
            anGaTime[account.User] = DateTime.Now;
            HTTPGetUserInfoResponse.giatrithoigian time = account.Data.GiaTriThoiGian;
            time.LuotNV = Math.Max(time.LuotNV, time.LuotNVMax);
            time.AnGaCount++;
            return GetUserInfo(account, new HTTPGetUserInfoRequest());
        }

        // Resetting a stage's turns costs gold.
        private string ResetTurnNhiemVuGH(Account account, string json)
        {
            HTTPNhiemVuGiangHoRequest request = JsonMapper.ToObject<HTTPNhiemVuGiangHoRequest>(json);
            List<HTTPNhiemVuGiangHoRecord> records = NhiemVuOf(account, request.GiangHoIdx);
            if (request.GiangHoIdx < 0 || request.GiangHoIdx >= OpenChapters(account) || request.NhiemVuIdx < 0 || request.NhiemVuIdx >= records.Count)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Nhiệm vụ chưa được đánh lượt nào.");
            }
            if (account.Data.Account.Vip < ConfigManager.GetVipEnableResetTurnNhiemVuGiangHoByVang())
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "VIP" + ConfigManager.GetVipEnableResetTurnNhiemVuGiangHoByVang() + " trở lên mới có thể reset lượt nhiệm vụ.");
            }
            int cost = ConfigManager.GetCostResetTurnNhiemVuGH();
            if (account.Data.Account.Vang < cost)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Không đủ vàng để reset lượt nhiệm vụ.");
            }
            account.Data.Account.Vang -= cost;
            records[request.NhiemVuIdx].T = 0;
            SetNhiemVu(account, request.GiangHoIdx, records);
            return GetUserInfo(account, new HTTPGetUserInfoRequest());
        }

        // Why the stage can't be fought now, or null: chapter or stage not open, no stamina, no turns left on it.
        private string CheckStage(Account account, int giangHoIdx, int nhiemVuIdx)
        {
            if (giangHoIdx < 0 || giangHoIdx >= OpenChapters(account))
            {
                return "Giang hồ chưa mở.";
            }
            List<HTTPNhiemVuGiangHoRecord> records = NhiemVuOf(account, giangHoIdx);
            int open = records.FindIndex(r => r.S == 0);
            if (open < 0)
            {
                open = records.Count;
            }
            if (nhiemVuIdx < 0 || nhiemVuIdx > open || nhiemVuIdx >= Campaign.GiangHo[giangHoIdx].NhiemVu.Count)
            {
                return "Nhiệm vụ chưa mở, hãy thắng nhiệm vụ trước đó.";
            }
            if (account.Data.GiaTriThoiGian.LuotNV <= 0)
            {
                return "Đã hết điểm thể lực.";
            }
            if (nhiemVuIdx < records.Count && records[nhiemVuIdx].T >= Campaign.LuotMoiNhiemVu)
            {
                return "Nhiệm vụ đã hết lượt đánh.";
            }
            return null;
        }

        // Chapters come from the client's config as far as the campaign data has stages for them;
        // each further one opens when the one before it is completed.
        private int OpenChapters(Account account)
        {
            int total = Math.Min(Config.giangHoCfgs.Count, Campaign.GiangHo.Count);
            int count = 1;
            while (count < total)
            {
                HTTPGetUserInfoResponse.giangho prev = account.Data.GiangHo.Find(g => g.GiangHoIndx == count - 1);
                if (prev == null || prev.HoanThanh <= 0)
                {
                    break;
                }
                count++;
            }
            return count;
        }

        private Side StageSide(int giangHoIdx, int nhiemVuIdx)
        {
            Side side = new Side();
            side.Name = Config.giangHoCfgs[giangHoIdx].TenHienThi;
            side.AccountID = string.Empty;
            foreach (CampaignData.Enemy enemy in Campaign.GiangHo[giangHoIdx].NhiemVu[nhiemVuIdx].KeDich)
            {
                side.Fighters.Add(FighterOf(enemy.NhanVatCode, enemy.Level));
            }
            return side;
        }

        // One fight of the stage: takes a stamina point and a stage turn, and with stars gives the
        // stage's rewards and keeps the best stars. Returns what was given.
        private BattleReward TakeTurn(Account account, int giangHoIdx, int nhiemVuIdx, byte star)
        {
            HTTPGetUserInfoResponse.giatrithoigian time = account.Data.GiaTriThoiGian;
            if (time.LuotNV >= time.LuotNVMax)
            {
                // The half-hour count starts with the first point spent.
                time.LastTimeGetLuotNV = DateTime.Now;
            }
            time.LuotNV--;
            List<HTTPNhiemVuGiangHoRecord> records = NhiemVuOf(account, giangHoIdx);
            if (nhiemVuIdx == records.Count)
            {
                records.Add(new HTTPNhiemVuGiangHoRecord());
            }
            records[nhiemVuIdx].T++;
            BattleReward reward = new BattleReward();
            reward.Items = new List<BattleReward.ItemReward>();
            if (star > 0)
            {
                records[nhiemVuIdx].S = Math.Max(records[nhiemVuIdx].S, star);
                BattleReward stage = Campaign.GiangHo[giangHoIdx].NhiemVu[nhiemVuIdx].Reward;
                reward.Bac = stage.Bac;
                reward.ExpMonPhai = stage.ExpMonPhai;
                reward.ExpNhanVat = stage.ExpNhanVat;
                reward.Items = stage.Items ?? reward.Items;
                GiveReward(account, reward);
            }
            SetNhiemVu(account, giangHoIdx, records);
            return reward;
        }

        // Silver, the sect's exp (its level-ups pay as the lantern's do), the formation heroes' exp
        // (per the config's exp table) and the items.
        private void GiveReward(Account account, BattleReward reward)
        {
            account.Data.Account.Bac += reward.Bac;
            GiveExp(account, (int)reward.ExpMonPhai);
            int[] slots = Slots(account.Data.DoiHinh);
            List<float> maxExp = Config.otherCfg.NhanVatMaxExp;
            foreach (HTTPGetUserInfoResponse.nhanvat nv in account.Data.NhanVat)
            {
                if (Array.IndexOf(slots, nv.Id) < 0)
                {
                    continue;
                }
                nv.Exp += reward.ExpNhanVat;
                while (nv.ExpMax > 0 && nv.Exp >= nv.ExpMax && nv.Level < maxExp.Count)
                {
                    nv.Exp -= nv.ExpMax;
                    nv.Level++;
                    nv.ExpMax = (long)(maxExp[nv.Level - 1] * Config.nhanVatCfgs[nv.Name].HeSoExp);
                }
            }
            foreach (BattleReward.ItemReward item in reward.Items)
            {
                HTTPDanhSachPhanThuongResponse.PhanThuong phanThuong = new HTTPDanhSachPhanThuongResponse.PhanThuong();
                phanThuong.Loai = HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.VAT_PHAM_TIEU_THU;
                phanThuong.Name = item.Name;
                phanThuong.Count = item.SoLuong;
                Give(account, phanThuong);
            }
        }

        // A stamina point comes back each half hour below the maximum, as the client counts it
        // (HTTPUserInfo.UpdateGiaTriThoiGian).
        private static void RegainLuotNV(Account account)
        {
            HTTPGetUserInfoResponse.giatrithoigian time = account.Data.GiaTriThoiGian;
            TimeSpan step = new TimeSpan(0, 30, 0);
            while (time.LuotNV < time.LuotNVMax && time.LastTimeGetLuotNV + step <= DateTime.Now)
            {
                time.LuotNV++;
                time.LastTimeGetLuotNV += step;
            }
        }

        private static List<HTTPNhiemVuGiangHoRecord> NhiemVuOf(Account account, int giangHoIdx)
        {
            HTTPGetUserInfoResponse.giangho giangho = account.Data.GiangHo.Find(g => g.GiangHoIndx == giangHoIdx);
            if (giangho == null || string.IsNullOrEmpty(giangho.Nhiemvu))
            {
                return new List<HTTPNhiemVuGiangHoRecord>();
            }
            return JsonMapper.ToObject<List<HTTPNhiemVuGiangHoRecord>>(giangho.Nhiemvu);
        }

        // Keeps the chapter's records; the chapter is completed once every stage is won.
        private void SetNhiemVu(Account account, int giangHoIdx, List<HTTPNhiemVuGiangHoRecord> records)
        {
            HTTPGetUserInfoResponse.giangho giangho = account.Data.GiangHo.Find(g => g.GiangHoIndx == giangHoIdx);
            if (giangho == null)
            {
                giangho = new HTTPGetUserInfoResponse.giangho();
                giangho.GiangHoIndx = giangHoIdx;
                account.Data.GiangHo.Add(giangho);
            }
            giangho.Nhiemvu = JsonMapper.ToJson(records);
            int won = records.FindAll(r => r.S > 0).Count;
            giangho.HoanThanh = won >= Campaign.GiangHo[giangHoIdx].NhiemVu.Count ? 1 : 0;
        }

        // The window of the day (by AnGaGio's start hours) a time falls in.
        private int MealWindow(DateTime time)
        {
            int window = 0;
            for (int i = 0; i < Campaign.AnGaGio.Count; i++)
            {
                if (time.Hour >= Campaign.AnGaGio[i])
                {
                    window = i;
                }
            }
            return time.DayOfYear * 100 + time.Year * 100000 + window;
        }

        private HTTPGetUserInfoResponse CurrentData(Account account)
        {
            account.Data.GiaTriThoiGian.TimeServer = DateTime.Now;
            return account.Data;
        }
    }
}
