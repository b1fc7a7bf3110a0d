/*
 * Part of the stand-in for the game's server: the second half of the training hub (Luyện công):
 * the Eight Gates (Bát môn) and the daily missions (Nhiệm vụ hàng ngày). The gates' guardians and
 * the missions' rewards are in data/training2.json.
 */
using System.Collections.Generic;
using System.IO;
using LitJson;

namespace GameServer
{
    // data/training2.json
    public class Training2Settings
    {
        // The guardian (tâm ma) of each gate, from the first (Khai) to the eighth, and its level.
        public List<string> BatMonGuardian = new List<string>();
        public List<int> BatMonGuardianLevel = new List<int>();
        // What a finished daily mission gives, and the gold "xong ngay" takes to finish one at once.
        public List<HTTPDanhSachPhanThuongResponse.PhanThuong> NhiemVuThuong = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
        public int NhiemVuXongNgayVang;
    }

    public partial class World
    {
        // KhaiMonState of Account.DanhHieuBatMon: the gate being opened has had its guardian beaten.
        private const int BatMonBeaten = 1;

        private Training2Settings training2;

        public Training2Settings Training2
        {
            get
            {
                if (training2 == null)
                {
                    training2 = JsonMapper.ToObject<Training2Settings>(File.ReadAllText(Path.Combine(DataDir, "training2.json")));
                }
                return training2;
            }
        }

        // Account.DanhHieuBatMon as the client reads it: empty (or short) is a new BatMonInfo.
        private static BatMonInfo BatMonOf(Account account)
        {
            string json = account.Data.Account.DanhHieuBatMon;
            return json.Length > 5 ? JsonMapper.ToObject<BatMonInfo>(json) : new BatMonInfo();
        }

        // Fights the guardian of the gate being opened; a win marks it beaten.
        private string BatMonTamMa(Account account, string json)
        {
            BatMonInfo info = BatMonOf(account);
            int gate = (int)info.MonKhai - 1;
            if (gate < 0 || gate >= Training2.BatMonGuardian.Count)
            {
                return Refuse("Đã khai mở hết bát môn.");
            }
            Side side = SideOf(account);
            if (side.Fighters.Count == 0)
            {
                return Refuse("Đội hình chưa có đệ tử nào.");
            }
            Side guardian = new Side();
            guardian.Name = "Tâm ma " + ConfigManager.BatMonGetName(info.MonKhai) + " môn";
            guardian.Fighters.Add(FighterOf(Training2.BatMonGuardian[gate], Training2.BatMonGuardianLevel[gate]));
            KetQuaTranDau kq = Fight(side, guardian, random.Next());
            if (kq.DoiThang == KetQuaTranDau.TeamEnum.Team1)
            {
                info.KhaiMonState = (KhaiMonState)BatMonBeaten;
                account.Data.Account.DanhHieuBatMon = JsonMapper.ToJson(info);
            }

            HTTPBatMonTamMaResponse response = new HTTPBatMonTamMaResponse();
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.KetQuaTranDau = kq;
            response.UpdateUserInfo = UserData(account);
            return JsonMapper.ToJson(response);
        }

        // With a key, a beaten gate opens: its title is the account's, and the next gate is the one to open.
        private string BatMonMoKhoa(Account account, string json)
        {
            HTTPBatMonMoKhoaRequest request = JsonMapper.ToObject<HTTPBatMonMoKhoaRequest>(json);
            HTTPGetUserInfoResponse.vatphamtieuthu key = account.Data.VatPhamTieuThu.Find(v => v.ID == request.VatPhamID && v.Name == "VP_ChiaKhoaBatMon" && v.Quantity > 0);
            if (key == null)
            {
                return Refuse("Không đủ chìa khóa bát môn.");
            }
            BatMonInfo info = BatMonOf(account);
            if ((int)info.KhaiMonState != BatMonBeaten)
            {
                return Refuse("Cần đánh bại tâm ma của " + ConfigManager.BatMonGetName(info.MonKhai) + " môn trước.");
            }
            key.Quantity--;
            info.DanhHieuHienTai = info.MonKhai;
            info.MonKhai = info.MonKhai < EBatMon.BM_TuMon ? info.MonKhai + 1 : EBatMon.BM_Default;
            info.KhaiMonState = (KhaiMonState)0;
            account.Data.Account.DanhHieuBatMon = JsonMapper.ToJson(info);

            HTTPBatMonMoKhoaResponse response = new HTTPBatMonMoKhoaResponse();
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.UpdateUserInfo = UserData(account);
            return JsonMapper.ToJson(response);
        }

        // Claims a daily mission of Account.NhiemVuHangNgay once its turns are done (or at once for
        // gold with XongNgay): its rewards are given and it leaves the day's list.
        private string HoanThanhNhiemVu(Account account, string json)
        {
            HTTPNhiemVuHangNgayRequest request = JsonMapper.ToObject<HTTPNhiemVuHangNgayRequest>(json);
            string missions = account.Data.Account.NhiemVuHangNgay;
            List<NhiemVuInfo> list = missions.Length > 5 ? JsonMapper.ToObject<List<NhiemVuInfo>>(missions) : new List<NhiemVuInfo>();
            NhiemVuInfo mission = list.Find(n => n.LoaiNhiemVu == request.LoaiNhiemVu);
            if (mission == null)
            {
                return Refuse("Nhiệm vụ không tồn tại.");
            }
            if (request.XongNgay)
            {
                if (account.Data.Account.Vang < Training2.NhiemVuXongNgayVang)
                {
                    return Refuse("Không đủ vàng, cần " + Training2.NhiemVuXongNgayVang + " vàng.");
                }
                account.Data.Account.Vang -= Training2.NhiemVuXongNgayVang;
            }
            else if (mission.SoLuot < mission.SoLuotMax)
            {
                return Refuse("Chưởng môn chưa hoàn thành nhiệm vụ.");
            }
            list.Remove(mission);
            account.Data.Account.NhiemVuHangNgay = JsonMapper.ToJson(list);
            foreach (HTTPDanhSachPhanThuongResponse.PhanThuong reward in Training2.NhiemVuThuong)
            {
                Give(account, reward);
            }

            HTTPNhiemVuHangNgayResponse response = new HTTPNhiemVuHangNgayResponse();
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.DSPT.ErrorCode = HTTP_ERROR_CODE.OK;
            response.DSPT.PhanThuongList = Training2.NhiemVuThuong;
            response.DSPT.UpdateUserInfo = UserData(account);
            return JsonMapper.ToJson(response);
        }
    }
}
