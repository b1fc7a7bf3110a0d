/*
 * Part of the stand-in for the game's server: the team and formation calls of the Đan trận screen
 * (line-up, the side formations Thất tình, Thiên âm, Thiên long and Hậu cung and their slots, gear
 * and skills worn by a hero, the meridian trial). Costs and the trial's guardians are in data/team.json.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using LitJson;

namespace GameServer
{
    // data/team.json
    public class TeamSettings
    {
        // Silver a Thất tình slot's upgrade costs per level it has, besides one VP_ThatTinhTran.
        public int UpgradeThatTinhBac;
        // The guardian a meridian point's trial is fought against, one a point.
        public List<string> KinhMachGuardian = new List<string>();
        public int KinhMachGuardianLevel;
    }

    public partial class World
    {
        private TeamSettings team;

        public TeamSettings Team
        {
            get { return Load(ref team, "team.json"); }
        }

        private string Refuse(string message)
        {
            return Error(HTTP_ERROR_CODE.INVALID_INFO, message);
        }

        private string UserInfo(Account account)
        {
            return GetUserInfo(account, new HTTPGetUserInfoRequest());
        }

        private static HTTPGetUserInfoResponse.nhanvat NhanVatOf(Account account, int id)
        {
            return account.Data.NhanVat.Find(n => n.Id == id);
        }

        // A formation slot by its property name on doihinh: Slot1..8, Thattinh1..10, AmTran1..10, ...
        private static PropertyInfo Slot(string name)
        {
            return typeof(HTTPGetUserInfoResponse.doihinh).GetProperty(name);
        }

        // The line-up as sent, slot by slot; a locked slot stays locked. With SwapTrangbi the one slot
        // sent replaces its hero, and the two heroes trade their gear.
        private string SetDoiHinh(Account account, string json)
        {
            HTTPSetDoiHinhRequest request = JsonMapper.ToObject<HTTPSetDoiHinhRequest>(json);
            HTTPGetUserInfoResponse.doihinh doiHinh = account.Data.DoiHinh;
            List<int> ids = new List<int>();
            for (int i = 1; i <= 8; i++)
            {
                int id = (int)typeof(HTTPSetDoiHinhRequest.doihinh).GetProperty("Slot" + i + "_ID").GetValue(request.DoiHinh);
                ids.Add(id);
                if (id > 0 && (NhanVatOf(account, id) == null || ids.IndexOf(id) < i - 1))
                {
                    return Refuse("Đệ tử không thuộc môn phái của bạn.");
                }
                if (id > 0 && (int)Slot("Slot" + i).GetValue(doiHinh) < 0)
                {
                    return Refuse("Vị trí này chưa được mở.");
                }
            }
            for (int i = 1; i <= 8; i++)
            {
                PropertyInfo slot = Slot("Slot" + i);
                int old = (int)slot.GetValue(doiHinh);
                if (old < 0 || (request.SwapTrangbi && ids[i - 1] <= 0))
                {
                    continue;
                }
                if (request.SwapTrangbi && old > 0)
                {
                    SwapTrangBi(account, NhanVatOf(account, old), NhanVatOf(account, ids[i - 1]));
                }
                slot.SetValue(doiHinh, System.Math.Max(ids[i - 1], 0));
            }
            return UserInfo(account);
        }

        private static void SwapTrangBi(Account account, HTTPGetUserInfoResponse.nhanvat a, HTTPGetUserInfoResponse.nhanvat b)
        {
            foreach (string name in new string[] { "VuKhiID", "AoGiapID", "TrangSucID", "ThoiTrangID" })
            {
                PropertyInfo slot = typeof(HTTPGetUserInfoResponse.nhanvat).GetProperty(name);
                object worn = slot.GetValue(a);
                slot.SetValue(a, slot.GetValue(b));
                slot.SetValue(b, worn);
            }
            foreach (HTTPGetUserInfoResponse.trangbi item in account.Data.TrangBi)
            {
                if (item.EquipNhanVatID == a.Id || item.EquipNhanVatID == b.Id)
                {
                    item.EquipNhanVatID = item.EquipNhanVatID == a.Id ? b.Id : a.Id;
                }
            }
        }

        // A hero into an open slot of a side formation (slot counted from 0).
        private string SetSideSlot(Account account, string json, string formation, int slots)
        {
            HTTPSetThatTinhTranRequest request = JsonMapper.ToObject<HTTPSetThatTinhTranRequest>(json);
            if (NhanVatOf(account, request.NhanVatIdx) == null)
            {
                return Refuse("Đệ tử không thuộc môn phái của bạn.");
            }
            if (request.ThatTinhSlot < 0 || request.ThatTinhSlot >= slots)
            {
                return Refuse("Vị trí không tồn tại.");
            }
            PropertyInfo slot = Slot(formation + (request.ThatTinhSlot + 1));
            if ((int)slot.GetValue(account.Data.DoiHinh) < 0)
            {
                return Refuse("Vị trí này chưa được mở.");
            }
            slot.SetValue(account.Data.DoiHinh, request.NhanVatIdx);
            return UserInfo(account);
        }

        private string SetThatTinhTran(Account account, string json)
        {
            return SetSideSlot(account, json, "Thattinh", 10);
        }

        private string SetAmTran(Account account, string json)
        {
            return SetSideSlot(account, json, "AmTran", 10);
        }

        private string SetNhanVatLongTran(Account account, string json)
        {
            return SetSideSlot(account, json, "NVLongTran", 5);
        }

        private string SetHauCungTran(Account account, string json)
        {
            return SetSideSlot(account, json, "HauCung", 8);
        }

        // The account's VP_ThatTinhTran scroll the request names, or null.
        private static HTTPGetUserInfoResponse.vatphamtieuthu Scroll(Account account, int id)
        {
            return account.Data.VatPhamTieuThu.Find(v => v.ID == id && v.Name == "VP_ThatTinhTran" && v.Quantity > 0);
        }

        // Opens the first locked slot of a side formation for one scroll.
        private string OpenSideSlot(Account account, string json, string formation, int slots)
        {
            HTTPOpenThatTinhTranSlot request = JsonMapper.ToObject<HTTPOpenThatTinhTranSlot>(json);
            HTTPGetUserInfoResponse.vatphamtieuthu scroll = Scroll(account, request.Vp_Id);
            if (scroll == null)
            {
                return Refuse("Bạn không có Thất tình trận đồ.");
            }
            for (int i = 1; i <= slots; i++)
            {
                PropertyInfo slot = Slot(formation + i);
                if ((int)slot.GetValue(account.Data.DoiHinh) < 0)
                {
                    slot.SetValue(account.Data.DoiHinh, 0);
                    scroll.Quantity--;
                    return UserInfo(account);
                }
            }
            return Refuse("Đã mở hết các vị trí.");
        }

        private string OpenThatTinhTranSlot(Account account, string json)
        {
            return OpenSideSlot(account, json, "Thattinh", 10);
        }

        private string OpenAmTranSlot(Account account, string json)
        {
            return OpenSideSlot(account, json, "AmTran", 10);
        }

        private string OpenNhanVatLongTranSlot(Account account, string json)
        {
            return OpenSideSlot(account, json, "NVLongTran", 5);
        }

        private string OpenHauCungSlot(Account account, string json)
        {
            return OpenSideSlot(account, json, "HauCung", 8);
        }

        // Raises an open Thất tình slot one level for a scroll and its silver.
        private string UpgradeThatTinhTranSlot(Account account, string json)
        {
            HTTPUpgradeThatTinhTranSlot request = JsonMapper.ToObject<HTTPUpgradeThatTinhTranSlot>(json);
            HTTPGetUserInfoResponse.vatphamtieuthu scroll = Scroll(account, request.Vp_Id);
            if (scroll == null)
            {
                return Refuse("Bạn không có Thất tình trận đồ.");
            }
            if (request.Slot < 0 || request.Slot >= 10 || (int)Slot("Thattinh" + (request.Slot + 1)).GetValue(account.Data.DoiHinh) < 0)
            {
                return Refuse("Vị trí này chưa được mở.");
            }
            PropertyInfo level = Slot("LevelThatTinh" + (request.Slot + 1));
            int cost = Team.UpgradeThatTinhBac * (int)level.GetValue(account.Data.DoiHinh);
            if (account.Data.Account.Bac < cost)
            {
                return Refuse("Không đủ bạc, cần " + cost + " bạc.");
            }
            account.Data.Account.Bac -= cost;
            scroll.Quantity--;
            level.SetValue(account.Data.DoiHinh, (int)level.GetValue(account.Data.DoiHinh) + 1);
            return UserInfo(account);
        }

        // Puts each item id sent (not 0) on the hero's slot of that name; what it wore there goes back
        // to the bag, and an item another hero wore leaves that hero.
        private string Wear<T>(Account account, int nhanVatId, List<T> items, Dictionary<string, int> sent)
        {
            HTTPGetUserInfoResponse.nhanvat nhanVat = NhanVatOf(account, nhanVatId);
            if (nhanVat == null)
            {
                return Refuse("Đệ tử không thuộc môn phái của bạn.");
            }
            PropertyInfo itemId = typeof(T).GetProperty("ID");
            PropertyInfo wornBy = typeof(T).GetProperty("EquipNhanVatID");
            foreach (KeyValuePair<string, int> pair in sent)
            {
                if (pair.Value != 0 && items.Find(i => (int)itemId.GetValue(i) == pair.Value) == null)
                {
                    return Refuse("Vật phẩm không tồn tại.");
                }
            }
            foreach (KeyValuePair<string, int> pair in sent)
            {
                if (pair.Value == 0)
                {
                    continue;
                }
                PropertyInfo slot = typeof(HTTPGetUserInfoResponse.nhanvat).GetProperty(pair.Key);
                T item = items.Find(i => (int)itemId.GetValue(i) == pair.Value);
                T old = items.Find(i => (int)itemId.GetValue(i) == (int)slot.GetValue(nhanVat));
                if (old != null)
                {
                    wornBy.SetValue(old, 0);
                }
                HTTPGetUserInfoResponse.nhanvat other = NhanVatOf(account, (int)wornBy.GetValue(item));
                if (other != null && (int)slot.GetValue(other) == pair.Value)
                {
                    slot.SetValue(other, 0);
                }
                slot.SetValue(nhanVat, pair.Value);
                wornBy.SetValue(item, nhanVat.Id);
            }
            return UserInfo(account);
        }

        private string EquipTrangBi(Account account, string json)
        {
            HttpEquipTrangBiRequest request = JsonMapper.ToObject<HttpEquipTrangBiRequest>(json);
            return Wear(account, request.NhanVatID, account.Data.TrangBi, new Dictionary<string, int> {
                { "VuKhiID", request.VuKhiID }, { "AoGiapID", request.AoGiapId },
                { "TrangSucID", request.TrangSucID }, { "ThoiTrangID", request.ThoiTrangID } });
        }

        private string EquipVoCong(Account account, string json)
        {
            HTTPEquipVoCongRequest request = JsonMapper.ToObject<HTTPEquipVoCongRequest>(json);
            return Wear(account, request.NhanVatId, account.Data.VoCong, new Dictionary<string, int> {
                { "VoCong2ID", request.VoCong2ID }, { "VoCong3ID", request.VoCong3ID }, { "VoCong4ID", request.VoCong4ID } });
        }

        // A closed meridian point (below 0) of a hero: the hero alone fights the point's guardian, and
        // a win opens the point (0, open and empty).
        private string KhaiThongHuyetDao(Account account, string json)
        {
            HTTPKhaiThongHuyetDaoRequest request = JsonMapper.ToObject<HTTPKhaiThongHuyetDaoRequest>(json);
            HTTPGetUserInfoResponse.nhanvat nhanVat = NhanVatOf(account, request.NhanVatId);
            int point = (int)request.HuyetDao;
            if (nhanVat == null)
            {
                return Refuse("Đệ tử không thuộc môn phái của bạn.");
            }
            if (point < 0 || point >= 8)
            {
                return Refuse("Huyệt đạo không tồn tại.");
            }
            PropertyInfo kimCham = typeof(HTTPGetUserInfoResponse.nhanvat).GetProperty("KimCham" + (point + 1) + "ID");
            if ((int)kimCham.GetValue(nhanVat) >= 0)
            {
                return Refuse("Huyệt đạo này đã được khai thông.");
            }

            Side side = SideOf(account);
            side.Fighters.RemoveAll(f => f.Name != nhanVat.Name);
            if (side.Fighters.Count == 0)
            {
                side.Fighters.Add(FighterOf(nhanVat.Name, nhanVat.Level));
            }
            Side guardian = new Side();
            guardian.Name = "Thủ hộ kinh mạch";
            guardian.Fighters.Add(FighterOf(Team.KinhMachGuardian[point], Team.KinhMachGuardianLevel));
            KetQuaTranDau kq = Fight(side, guardian, random.Next());
            if (kq.DoiThang == KetQuaTranDau.TeamEnum.Team1)
            {
                kimCham.SetValue(nhanVat, 0);
            }

            HTTPKhaiThongHuyetDaoRespone response = new HTTPKhaiThongHuyetDaoRespone();
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.UserInfo = CurrentData(account);
            response.KetQuaTranDau = kq;
            return JsonMapper.ToJson(response);
        }
    }
}
