/*
 * Part of the stand-in for the game's server: payment, VIP and top-up. Every payment path answers
 * unpaid: no card is accepted, no payment is found, and nothing here adds gold for money. It also
 * serves the first top-up reward (refused to an account that never topped up) and the count the
 * cumulative top-up and spend event pages show (data/payment.json holds the first top-up reward).
 */
using System;
using System.Collections.Generic;
using System.IO;
using LitJson;

namespace GameServer
{
    // data/payment.json
    public class PaymentData
    {
        public List<HTTPDanhSachPhanThuongResponse.PhanThuong> NapLanDau = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
    }

    public partial class World
    {
        // TanThuFlag bit set once the first top-up reward is claimed (NapScoinPopup reads it).
        private const int NapLanDauFlag = 11;

        private PaymentData paymentData;
        // The gold each account has spent in this world, on any job.
        private Dictionary<Account, long> vangDaTieu = new Dictionary<Account, long>();

        private PaymentData PaymentData
        {
            get { return Load(ref paymentData, "payment.json"); }
        }

        private string VerifyCardDranetec(Account account, string json)
        {
            JsonMapper.ToObject<HTTPVerifyCardRequest>(json);
            return Error(HTTP_ERROR_CODE.INVALID_INFO, "Thẻ không hợp lệ, giao dịch không thành công.");
        }

        private string GetPaymentLog(Account account, string json)
        {
            JsonMapper.ToObject<HTTPPaymentConfirmRequest>(json);
            return Error(HTTP_ERROR_CODE.INVALID_INFO, "Không tìm thấy giao dịch nạp tiền nào.");
        }

        private string NhanThuongNapTienLanDau(Account account, string json)
        {
            HTTPGetUserInfoResponse.account data = account.Data.Account;
            if (data.SoTienDaNap <= 0)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Chưởng môn chưa nạp tiền lần nào.");
            }
            if ((data.TanThuFlag & (1 << NapLanDauFlag)) != 0)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Chưởng môn đã nhận thưởng nạp tiền lần đầu rồi.");
            }
            data.TanThuFlag |= 1 << NapLanDauFlag;
            foreach (HTTPDanhSachPhanThuongResponse.PhanThuong reward in PaymentData.NapLanDau)
            {
                Give(account, reward);
            }
            HTTPDanhSachPhanThuongResponse response = new HTTPDanhSachPhanThuongResponse();
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.PhanThuongList = PaymentData.NapLanDau;
            response.UpdateUserInfo = account.Data;
            return JsonMapper.ToJson(response);
        }

        // The client shows one count on both event pages: the gold spent while the spend event
        // runs, otherwise the amount topped up (which no payment here ever raises).
        private string TichLuyGetInfo(Account account, string json)
        {
            JsonMapper.ToObject<HTTPGetUserInfoRequest>(json);
            long count = account.Data.Account.SoTienDaNap;
            if (IsRunning(account.Data.ServerInfo.TichLuyTieu))
            {
                vangDaTieu.TryGetValue(account, out count);
            }
            account.Data.MoiRuou.TichLuyNapKNB = (int)count;
            return GetUserInfo(account, new HTTPGetUserInfoRequest());
        }

        private static bool IsRunning(string eventJson)
        {
            if (string.IsNullOrEmpty(eventJson))
            {
                return false;
            }
            HTTPEventTieuVang info = JsonMapper.ToObject<HTTPEventTieuVang>(eventJson);
            return info.ThoiGianBatDau <= DateTime.Now && DateTime.Now < info.ThoiGianKetThuc;
        }

        // Called after each endpoint with the gold the account held before it.
        private void CountSpent(Account account, int vangBefore)
        {
            int spent = vangBefore - account.Data.Account.Vang;
            if (spent > 0)
            {
                vangDaTieu.TryGetValue(account, out long total);
                vangDaTieu[account] = total + spent;
            }
        }
    }
}
