/*
 * Part of the stand-in for the game's server: the item bag, item use and the shop. Buying takes
 * gold (never money); using an item takes it from the bag and gives what data/items.json lists
 * for it, spins a wheel to the prize it draws, invites a friend to drink, refills turns, or
 * renames the sect; the shop's goods and packs are the config texts the client also reads
 * (VatPhamTieuThu.txt, GoiVatPham.txt), and the Thần Long Lệnh exchange is the account's
 * ServerInfo.ThanLongDaoVatPham.
 */
using System;
using System.Collections.Generic;
using System.IO;
using LitJson;

namespace GameServer
{
    // data/items.json: what using or opening an item gives, by item code; the prizes of each
    // wheel, by the chest that spins it (one drawn a spin).
    public class ItemsData
    {
        public Dictionary<string, List<HTTPDanhSachPhanThuongResponse.PhanThuong>> Rewards = new Dictionary<string, List<HTTPDanhSachPhanThuongResponse.PhanThuong>>();
        public Dictionary<string, List<HTTPDanhSachPhanThuongResponse.PhanThuong>> Wheels = new Dictionary<string, List<HTTPDanhSachPhanThuongResponse.PhanThuong>>();
    }

    public partial class World
    {
        private ItemsData itemsData;

        private ItemsData ItemsData
        {
            get { return Load(ref itemsData, "items.json"); }
        }

        private string ConfigText(string name)
        {
            return File.ReadAllText(Path.Combine(DataDir, "config", name + ".txt"));
        }

        private VatPhamTieuThuCfg ItemCfg(string code)
        {
            Dictionary<string, VatPhamTieuThuCfg> cfgs = JsonMapper.ToObject<Dictionary<string, VatPhamTieuThuCfg>>(ConfigText("VatPhamTieuThu"));
            VatPhamTieuThuCfg cfg;
            return code != null && cfgs.TryGetValue(code, out cfg) ? cfg : null;
        }

        private static HTTPGetUserInfoResponse.vatphamtieuthu Item(Account account, Predicate<HTTPGetUserInfoResponse.vatphamtieuthu> match)
        {
            HTTPGetUserInfoResponse.vatphamtieuthu item = account.Data.VatPhamTieuThu.Find(match);
            return item != null && item.Quantity > 0 ? item : null;
        }

        // Gives each reward, count times over; the list the player is shown.
        private List<HTTPDanhSachPhanThuongResponse.PhanThuong> GiveAll(Account account, List<HTTPDanhSachPhanThuongResponse.PhanThuong> rewards, int times)
        {
            List<HTTPDanhSachPhanThuongResponse.PhanThuong> given = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
            foreach (HTTPDanhSachPhanThuongResponse.PhanThuong reward in rewards)
            {
                HTTPDanhSachPhanThuongResponse.PhanThuong one = JsonMapper.ToObject<HTTPDanhSachPhanThuongResponse.PhanThuong>(JsonMapper.ToJson(reward));
                one.Count *= times;
                Give(account, one);
                given.Add(one);
            }
            return given;
        }

        private string RewardList(Account account, List<HTTPDanhSachPhanThuongResponse.PhanThuong> rewards, string errorMsg)
        {
            HTTPDanhSachPhanThuongResponse response = new HTTPDanhSachPhanThuongResponse();
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.ErrorMsg = errorMsg;
            response.PhanThuongList = rewards;
            response.UpdateUserInfo = CurrentData(account);
            return JsonMapper.ToJson(response);
        }

        private string BuyVatPhamTieuThu(Account account, string json)
        {
            HTTPBuyVatPhamTieuThuRequest request = JsonMapper.ToObject<HTTPBuyVatPhamTieuThuRequest>(json);
            VatPhamTieuThuCfg cfg = ItemCfg(request.ItemName);
            if (cfg == null || !cfg.BanTrongShop || request.ItemCount <= 0)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Vật phẩm không bán trong cửa hàng.");
            }
            int cost = cfg.GiaVang * request.ItemCount;
            if (account.Data.Account.Vang < cost)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Chưởng môn không đủ vàng.");
            }
            account.Data.Account.Vang -= cost;
            Give(account, new HTTPDanhSachPhanThuongResponse.PhanThuong { Loai = HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.VAT_PHAM_TIEU_THU, Name = request.ItemName, Count = request.ItemCount });
            return GetUserInfo(account, new HTTPGetUserInfoRequest());
        }

        private string BuyLeBao(Account account, string json)
        {
            HTTPBuyLeBaoRequest request = JsonMapper.ToObject<HTTPBuyLeBaoRequest>(json);
            HTTPLeVat pack = JsonMapper.ToObject<List<HTTPLeVat>>(ConfigText("GoiVatPham")).Find(p => p.CodeName == request.LeBaoCodeName);
            if (pack == null)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Lễ bao không tồn tại.");
            }
            HTTPGetUserInfoResponse.account data = account.Data.Account;
            int vip = 0;
            if (pack.CodeName.StartsWith("GV_VIP") && int.TryParse(pack.CodeName.Substring(6), out vip))
            {
                if (data.Vip < vip)
                {
                    return Error(HTTP_ERROR_CODE.INVALID_INFO, "Cấp độ VIP không đủ");
                }
                if ((data.GoiVipFlag & (1L << vip)) != 0)
                {
                    return Error(HTTP_ERROR_CODE.INVALID_INFO, "Chưởng môn đã mua lễ bao này rồi.");
                }
            }
            if (data.Vang < pack.GiaMua)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Chưởng môn không đủ vàng.");
            }
            data.Vang -= pack.GiaMua;
            if (vip > 0)
            {
                data.GoiVipFlag |= 1L << vip;
            }
            return RewardList(account, GiveAll(account, pack.DanhSachItem, 1), string.Empty);
        }

        // VP_ThanDan, VP_TanDan, VP_BitTat, VP_BaoRuong: used by code, once or ten times; a pill on a hero (Heroes.cs).
        private string UseVatPham(Account account, string json)
        {
            HTTPUseVatPhamRequest request = JsonMapper.ToObject<HTTPUseVatPhamRequest>(json);
            string onHero = UseVatPhamOnNhanVat(account, request);
            if (onHero != null)
            {
                return onHero;
            }
            int times = request.Dung10Lan ? 10 : 1;
            HTTPGetUserInfoResponse.vatphamtieuthu item = Item(account, v => v.Name == request.VatPhamName);
            List<HTTPDanhSachPhanThuongResponse.PhanThuong> rewards;
            if (item == null || item.Quantity < times || !ItemsData.Rewards.TryGetValue(item.Name, out rewards))
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Không đủ vật phẩm.");
            }
            item.Quantity -= times;
            HTTPUseVatPhamResponse response = new HTTPUseVatPhamResponse();
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.MoTa = "Chúc mừng chưởng môn đã nhận được";
            response.DSPT.PhanThuongList = GiveAll(account, rewards, times);
            response.DSPT.UpdateUserInfo = account.Data;
            return JsonMapper.ToJson(response);
        }

        // VP_HopVang/Bac/Sat/Go, each opened with its own key (<code>_Key).
        private string OpenHopDo(Account account, string json)
        {
            HTTPOpenHopDoRequest request = JsonMapper.ToObject<HTTPOpenHopDoRequest>(json);
            int times = request.Dung10Lan ? 10 : 1;
            HTTPGetUserInfoResponse.vatphamtieuthu hop = Item(account, v => v.ID == request.HopID);
            List<HTTPDanhSachPhanThuongResponse.PhanThuong> rewards;
            if (hop == null || hop.Quantity < times || !hop.Name.StartsWith("VP_Hop") || !ItemsData.Rewards.TryGetValue(hop.Name, out rewards))
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Không đủ hộp.");
            }
            HTTPGetUserInfoResponse.vatphamtieuthu key = Item(account, v => v.ID == request.KeyID && v.Name == hop.Name + "_Key");
            if (key == null || key.Quantity < times)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Không đủ chìa khóa");
            }
            hop.Quantity -= times;
            key.Quantity -= times;
            return RewardList(account, GiveAll(account, rewards, times), string.Empty);
        }

        // The custom chests; the client reads the item's code back from ErrorMsg.
        private string UseCustomItem(Account account, string json)
        {
            HTTPUseCustomItem request = JsonMapper.ToObject<HTTPUseCustomItem>(json);
            HTTPGetUserInfoResponse.vatphamtieuthu item = Item(account, v => v.ID == request.HopID);
            List<HTTPDanhSachPhanThuongResponse.PhanThuong> rewards;
            if (item == null || !ItemsData.Rewards.TryGetValue(item.Name, out rewards))
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Không đủ vật phẩm.");
            }
            item.Quantity--;
            return RewardList(account, GiveAll(account, rewards, 1), item.Name);
        }

        // Refills turns with the item, or, with no item (Vp_Id -1), buys one for gold and uses it.
        private string UseVatPhamTangLuot(Account account, string json)
        {
            HTTPUseVatPhamTangLuotRequest request = JsonMapper.ToObject<HTTPUseVatPhamTangLuotRequest>(json);
            HTTPGetUserInfoResponse.giatrithoigian time = account.Data.GiaTriThoiGian;
            HTTPGetUserInfoResponse.vatphamtieuthu item = null;
            string code = request.BuyVatPhamName;
            if (request.Vp_Id >= 0)
            {
                item = Item(account, v => v.ID == request.Vp_Id);
                if (item == null)
                {
                    return Error(HTTP_ERROR_CODE.INVALID_INFO, "Không đủ vật phẩm.");
                }
                code = item.Name;
            }
            int price = 0;
            if (item == null)
            {
                VatPhamTieuThuCfg cfg = ItemCfg(code);
                price = cfg == null ? 0 : cfg.GiaVang;
                // The turn refills bought without the item cost what the client shows: 10 more gold each time today, at most 50.
                if (code == "VP_GaQuay") price = Math.Min(50, 10 + time.PhucHoiTheLucToDay * 5);
                if (code == "VP_KhiDan") price = Math.Min(50, 10 + time.PhucHoiKhiLucToDay * 5);
            }
            if (code != "VP_GaQuay" && code != "VP_BanhChung" && code != "VP_BanhDay" && code != "VP_KhiDan" && code != "VP_LuanKiemLenh")
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Vật phẩm này không tăng lượt.");
            }
            if (item == null && (price <= 0 || account.Data.Account.Vang < price))
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Chưởng môn không đủ vàng.");
            }
            switch (code)
            {
                case "VP_KhiDan":
                    time.LuotTD += 8;
                    if (item == null) time.PhucHoiKhiLucToDay++;
                    break;
                case "VP_LuanKiemLenh":
                    account.Data.LuanKiem.LuotLk += 3;
                    break;
                default:
                    time.LuotNV += 8;
                    if (item == null) time.PhucHoiTheLucToDay++;
                    break;
            }
            if (item != null)
            {
                item.Quantity--;
            }
            account.Data.Account.Vang -= price;
            return GetUserInfo(account, new HTTPGetUserInfoRequest());
        }

        // Renames the sect with a rename card (VP_DoiTenMonPhai).
        private string SetDisplayName(Account account, string json)
        {
            HTTPSetDisplayNameRequest request = JsonMapper.ToObject<HTTPSetDisplayNameRequest>(json);
            string name = (request.TenHienThiMoi ?? string.Empty).Trim();
            if (name.Length == 0)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Tên môn phái không được để trống.");
            }
            foreach (string word in ConfigText("TextFilter").Split('\n'))
            {
                if (word.Trim().Length > 0 && name.ToLower().Contains(word.Trim().ToLower()))
                {
                    return Error(HTTP_ERROR_CODE.INVALID_INFO, "Tên môn phái có từ không được phép dùng.");
                }
            }
            if (Accounts.Exists(a => a != account && a.Data.Account.DisplayName == name))
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Tên môn phái đã có người sử dụng.");
            }
            HTTPGetUserInfoResponse.vatphamtieuthu card = Item(account, v => v.ID == request.LenhBaiID && v.Name == "VP_DoiTenMonPhai");
            if (card == null)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Không đủ lệnh bài đổi tên.");
            }
            card.Quantity--;
            account.Data.Account.DisplayName = name;
            return GetUserInfo(account, new HTTPGetUserInfoRequest());
        }

        // The shop's LongDao tab: Thần Long Lệnh (VP_CuuThienHuyenNgoc) for one of the account's goods.
        private string DoiThanLongLenh(Account account, string json)
        {
            HTTPDoiThanLongLenhRequest request = JsonMapper.ToObject<HTTPDoiThanLongLenhRequest>(json);
            string goodsJson = account.Data.ServerInfo.ThanLongDaoVatPham;
            HTTPLeVat goods = goodsJson.Length > 5 ? JsonMapper.ToObject<List<HTTPLeVat>>(goodsJson).Find(g => g.CodeName == request.LeBaoCodeName) : null;
            if (goods == null)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Vật phẩm không tồn tại.");
            }
            HTTPGetUserInfoResponse.vatphamtieuthu token = Item(account, v => v.ID == request.ThanLongLenhID && v.Name == goods.VPCan.Name);
            if (token == null || token.Quantity < goods.VPCan.Count)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Chưởng môn không đủ thần long lệnh.");
            }
            token.Quantity -= goods.VPCan.Count;
            return RewardList(account, GiveAll(account, goods.DanhSachItem, 1), string.Empty);
        }

        private string GetPTEventRuongMayMan(Account account, string json)
        {
            JsonMapper.ToObject<HTTPRuongMayManGetInfoRequest>(json);
            HTTPRuongMayManGetInforResponse response = new HTTPRuongMayManGetInforResponse();
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.listPt = ItemsData.Wheels["VP_RuongMayMan"];
            return JsonMapper.ToJson(response);
        }

        private string GetPTRuongHaiTac(Account account, string json)
        {
            JsonMapper.ToObject<HTTPGetPTRuongHaiTacRequest>(json);
            HTTPGetPTRuongHaiTacResponse response = new HTTPGetPTRuongHaiTacResponse();
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.ListPhanThuong = ItemsData.Wheels["VP_RuongHaiTac"];
            return JsonMapper.ToJson(response);
        }

        // Takes the chests and gives the prizes drawn; the index of the last one drawn.
        private int Spin(Account account, HTTPGetUserInfoResponse.vatphamtieuthu chest, int times, List<HTTPDanhSachPhanThuongResponse.PhanThuong> won)
        {
            List<HTTPDanhSachPhanThuongResponse.PhanThuong> wheel = ItemsData.Wheels[chest.Name];
            chest.Quantity -= times;
            int index = 0;
            for (int i = 0; i < times; i++)
            {
                index = random.Next(wheel.Count);
                won.AddRange(GiveAll(account, new List<HTTPDanhSachPhanThuongResponse.PhanThuong> { wheel[index] }, 1));
            }
            return index;
        }

        private string UseRuongMayMan(Account account, string json)
        {
            HTTPUseRuongMayManRequest request = JsonMapper.ToObject<HTTPUseRuongMayManRequest>(json);
            HTTPGetUserInfoResponse.vatphamtieuthu chest = Item(account, v => v.ID == request.VatPhamID && v.Name == "VP_RuongMayMan");
            if (chest == null)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Chưởng môn không đủ Rương May Mắn.");
            }
            HTTPUseRuongMayManResponse response = new HTTPUseRuongMayManResponse();
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.IndexPt = Spin(account, chest, 1, new List<HTTPDanhSachPhanThuongResponse.PhanThuong>());
            response.DSPT.PhanThuongList = ItemsData.Wheels[chest.Name];
            response.DSPT.UpdateUserInfo = account.Data;
            return JsonMapper.ToJson(response);
        }

        // One chest spins the wheel (the list is the wheel, IndexPt the prize); ten are opened at
        // once and the list is what they gave.
        private string UseRuongHaiTac(Account account, string json)
        {
            HTTPUseRuongHaiTacRequest request = JsonMapper.ToObject<HTTPUseRuongHaiTacRequest>(json);
            int times = request.IsX10 ? 10 : 1;
            HTTPGetUserInfoResponse.vatphamtieuthu chest = Item(account, v => v.ID == request.VatPhamID && v.Name == "VP_RuongHaiTac");
            if (chest == null || chest.Quantity < times)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Chưởng môn không đủ Rương Hải Tặc.");
            }
            List<HTTPDanhSachPhanThuongResponse.PhanThuong> won = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
            HTTPUseRuongHaiTacResponse response = new HTTPUseRuongHaiTacResponse();
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.IndexPt = Spin(account, chest, times, won);
            response.DSPT.PhanThuongList = request.IsX10 ? won : ItemsData.Wheels[chest.Name];
            response.DSPT.UpdateUserInfo = account.Data;
            return JsonMapper.ToJson(response);
        }

        // The account's friends, for the wine invite.
        private string LayDanhSachUongRuou(Account account, string json)
        {
            JsonMapper.ToObject<HTTPLayDanhSachUongRuouRequest>(json);
            HTTPLayDanhSachUongRuouResponse response = new HTTPLayDanhSachUongRuouResponse();
            foreach (HTTPGetUserInfoResponse.banbe friend in account.Data.BanBe)
            {
                Account other = Accounts.Find(a => a.Aid == friend.FriendId);
                if (friend.IsFriend() && other != null)
                {
                    AccountUongRuou row = new AccountUongRuou();
                    row.Aid = other.Aid;
                    row.DisplayName = other.Data.Account.DisplayName;
                    row.Level = other.Data.Account.Level;
                    row.MoiRuouCount = other.Data.MoiRuou.MoiRuouCount;
                    row.NhanRuouCount = other.Data.MoiRuou.NhanRuouCount;
                    response.ListAccount.Add(row);
                }
            }
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.UpdateUserInfo = account.Data;
            return JsonMapper.ToJson(response);
        }

        // Eight invites a day, eight drinks a friend; each takes one wine and gives its reward.
        private string MoiUongRuou(Account account, string json)
        {
            HTTPMoiUongRuouRequest request = JsonMapper.ToObject<HTTPMoiUongRuouRequest>(json);
            HTTPGetUserInfoResponse.banbe friend = account.Data.BanBe.Find(b => b.FriendId == request.FriendId && b.IsFriend());
            Account other = friend == null ? null : Accounts.Find(a => a.Aid == friend.FriendId);
            if (other == null)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Không phải bằng hữu.");
            }
            HTTPGetUserInfoResponse.vatphamtieuthu wine = Item(account, v => v.ID == request.RuouTrangNguyenID && v.Name == "VP_RuouTrangNguyenHong");
            if (wine == null)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Chưởng môn đã hết rượu, không thể đi mời");
            }
            if (account.Data.MoiRuou.MoiRuouCount >= 8 || other.Data.MoiRuou.NhanRuouCount >= 8)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Đã hết lượt mời rượu.");
            }
            wine.Quantity--;
            account.Data.MoiRuou.MoiRuouCount++;
            other.Data.MoiRuou.NhanRuouCount++;
            return RewardList(account, GiveAll(account, ItemsData.Rewards[wine.Name], 1), string.Empty);
        }
    }
}
