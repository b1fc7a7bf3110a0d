/*
 * Part of the stand-in for the game's server: the shrimp-crab-fish dice of the adventure events
 * (KyNgoForm's TomCuaCaPage) that it serves: stakes of silver on up to three faces, three dice
 * rolled by the server, each staked face paid for each die that shows it or lost, the free plays
 * and then one gold a play, and the ranking of the winnings. The event's window, free plays and
 * ranking prizes are the ServerInfo field BauCua of the account's data, which the client reads too.
 */
using System.Collections.Generic;
using LitJson;

namespace GameServer
{
    public partial class World
    {
        // Each account's dice plays and net winnings.
        private Dictionary<int, HTTPGetInfoBauCuaResponse> bauCua = new Dictionary<int, HTTPGetInfoBauCuaResponse>();

        // Takes the gold, or refuses.
        private bool PayVang(Account account, int vang)
        {
            if (account.Data.Account.Vang < vang)
            {
                return false;
            }
            account.Data.Account.Vang -= vang;
            return true;
        }

        // The account's plays and winnings, with the free plays and ranking prizes of its event data.
        private HTTPGetInfoBauCuaResponse BauCuaOf(Account account)
        {
            HTTPGetInfoBauCuaResponse info;
            if (!bauCua.TryGetValue(account.Aid, out info))
            {
                info = new HTTPGetInfoBauCuaResponse();
                bauCua[account.Aid] = info;
            }
            if (account.Data.ServerInfo.BauCua.Length >= 5)
            {
                HTTPEventBauCua ev = JsonMapper.ToObject<HTTPEventBauCua>(account.Data.ServerInfo.BauCua);
                info.LuotMienPhi = ev.SoLuotMienPhi;
                info.Top1 = ev.Top1;
                info.Top2 = ev.Top2;
                info.Top3 = ev.Top3;
                info.Top4 = ev.Top4;
                info.Top5 = ev.Top5;
            }
            info.ErrorCode = HTTP_ERROR_CODE.OK;
            return info;
        }

        private string GetInfoBauCua(Account account, string json)
        {
            return JsonMapper.ToJson(BauCuaOf(account));
        }

        // The stakes go down, three dice are rolled, and each staked face is paid its stake for each
        // die that shows it, with the stake back, or loses it; the free plays used up, a play takes one gold.
        private string ChoiBauCua(Account account, string json)
        {
            HTTPChoiBauCuaRequest request = JsonMapper.ToObject<HTTPChoiBauCuaRequest>(json);
            HTTPGetInfoBauCuaResponse info = BauCuaOf(account);
            EBauCua[] cua = { request.Cua1, request.Cua2, request.Cua3 };
            int[] bac = { request.Bac1, request.Bac2, request.Bac3 };
            if (account.Data.ServerInfo.BauCua.Length < 5)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Sự kiện Bầu cua không diễn ra.");
            }
            if (bac[0] + bac[1] + bac[2] <= 0 || bac[0] < 0 || bac[1] < 0 || bac[2] < 0)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Chưa đặt cược.");
            }
            if (account.Data.Account.Bac < bac[0] + bac[1] + bac[2])
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Không đủ bạc đặt cược");
            }
            if (info.SoLuotBauCua >= info.LuotMienPhi && !PayVang(account, 1))
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Không đủ vàng.");
            }
            EBauCua[] roll = new EBauCua[3];
            for (int i = 0; i < roll.Length; i++)
            {
                roll[i] = (EBauCua)random.Next((int)EBauCua.EBC_BAU, (int)EBauCua.EBC_TOM + 1);
            }
            int thang = 0;
            for (int i = 0; i < cua.Length; i++)
            {
                int hits = System.Array.FindAll(roll, r => r == cua[i]).Length;
                thang += hits > 0 ? bac[i] * hits : -bac[i];
            }
            account.Data.Account.Bac += thang;
            info.SoLuotBauCua++;
            info.BacThangBauCua += thang;
            HTTPChoiBauCuaResponse response = new HTTPChoiBauCuaResponse();
            response.Cua1 = roll[0];
            response.Cua2 = roll[1];
            response.Cua3 = roll[2];
            response.BacThang = thang;
            response.LuotChoiBauCua = info.SoLuotBauCua;
            response.BacThangBauCua = info.BacThangBauCua;
            response.UserInfo = CurrentData(account);
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            return JsonMapper.ToJson(response);
        }

        // The accounts that played, by winnings.
        private string GetTopBauCua(Account account, string json)
        {
            List<Account> ranked = Accounts.FindAll(a => bauCua.ContainsKey(a.Aid) && bauCua[a.Aid].SoLuotBauCua > 0);
            ranked.Sort((a, b) => bauCua[b.Aid].BacThangBauCua.CompareTo(bauCua[a.Aid].BacThangBauCua));
            HTTPGetTopBauCuaResponse response = new HTTPGetTopBauCuaResponse();
            foreach (Account a in ranked)
            {
                HTTPGetTopBauCuaResponse.nguoichoi row = new HTTPGetTopBauCuaResponse.nguoichoi();
                row.DisplayName = a.Data.Account.DisplayName;
                row.BacThangBauCua = bauCua[a.Aid].BacThangBauCua;
                response.NguoiChoi.Add(row);
            }
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            return JsonMapper.ToJson(response);
        }
    }
}
