/*
 * Part of the stand-in for the game's server: the naval battle (Thủy chiến) of KyNgoForm. Each
 * account lays out three ships (three, three and two cabins, a hero of its formation in each) on a
 * 5x5 board; the server draws the enemy's ships of the day's defence line and their places, and the
 * two sides take turns firing at a tile (numbered 1..25, row by row). A hit takes the firing ship's
 * damage (its living heroes' attack and inner force, as the one fight's Fighter gives them) from the
 * hero in that cabin. Sinking the enemy fleet wins the line's prize and points; losing the whole
 * fleet ends the sortie, and a new one takes a turn of the day or, without one, gold. The turns,
 * price, lines, prizes, titles and last season's points are in data/thuychien.json.
 */
using System;
using System.Collections.Generic;
using LitJson;

namespace GameServer
{
    // data/thuychien.json
    public class ThuyChienData
    {
        // Sorties a day, and the gold of one more when they are used up.
        public int LuotMoiNgay;
        public int GiaMuaLuot;
        // A ship's damage is this percent of its living heroes' attack plus inner force; with the
        // firepower supply, HoaLucPhanTram percent of that.
        public int DamePhanTram;
        public int HoaLucPhanTram;
        // The points (chiến tích) a won battle gives; three points of a day move on to the next line.
        public int DiemMoiTran;
        public string HuongDan;
        public List<ThuyChienPhongTuyen> PhongTuyen = new List<ThuyChienPhongTuyen>();
        // The titles by last season's rank: a title goes to the ranks up to Hang.
        public List<ThuyChienDanhHieu> DanhHieu = new List<ThuyChienDanhHieu>();
        // Last season's points of the accounts that fought.
        public Dictionary<string, int> DiemCu = new Dictionary<string, int>();
    }

    // A defence line: its base's name, its three ships' heroes (hero code and level) and a win's prize.
    public class ThuyChienPhongTuyen
    {
        public string TenCuDiem;
        public List<ThuyChienTau> Tau = new List<ThuyChienTau>();
        public List<HTTPDanhSachPhanThuongResponse.PhanThuong> PhanThuong = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
    }

    public class ThuyChienTau
    {
        public List<ThuyChienNhanVat> NhanVat = new List<ThuyChienNhanVat>();
    }

    public class ThuyChienNhanVat
    {
        public string Name;
        public int Level;
    }

    public class ThuyChienDanhHieu
    {
        public int DanhHieu;
        public int Hang;
        public string MoTa;
    }

    public partial class World
    {
        private const int SoO = 25;

        private ThuyChienData thuyChienData;

        // An account's naval battle: the day it is for, its board, and the supplies in force.
        private class ThuyChienTran
        {
            public int Ngay;
            public HTTPBanTauInfo Info = new HTTPBanTauInfo();
            public int DiemMoi;
            public bool HoaLuc;
            public bool HoaMu;
        }

        private Dictionary<int, ThuyChienTran> thuyChien = new Dictionary<int, ThuyChienTran>();

        private ThuyChienData ThuyChien
        {
            get { return Load(ref thuyChienData, "thuychien.json"); }
        }

        private ThuyChienTran ThuyChienOf(Account account)
        {
            ThuyChienTran tran;
            if (!thuyChien.TryGetValue(account.Aid, out tran))
            {
                tran = new ThuyChienTran();
                thuyChien[account.Aid] = tran;
            }
            int today = DateTime.Now.Year * 1000 + DateTime.Now.DayOfYear;
            if (tran.Ngay != today)
            {
                tran.Ngay = today;
                tran.Info = new HTTPBanTauInfo(account.Aid);
                tran.Info.State = HTTPBanTauInfo.BanTauState.NONE;
                tran.Info.SoLuotBanTauConLai = ThuyChien.LuotMoiNgay;
                tran.Info.GiaMuaLuotBanTau = ThuyChien.GiaMuaLuot;
                tran.HoaLuc = false;
                tran.HoaMu = false;
            }
            return tran;
        }

        // The account's board of the day, as the world keeps it.
        public HTTPBanTauInfo ThuyChienInfo(Account account)
        {
            return ThuyChienOf(account).Info;
        }

        private ThuyChienPhongTuyen PhongTuyenOf(ThuyChienTran tran)
        {
            int line = tran.Info.DiemDatDuocTrongNgay / 3;
            return ThuyChien.PhongTuyen[Math.Min(line, ThuyChien.PhongTuyen.Count - 1)];
        }

        private static Ship[] Tau(doiHinhBanTau doiHinh)
        {
            return new Ship[] { doiHinh.Tau1, doiHinh.Tau2, doiHinh.Tau3 };
        }

        // The cabins of a ship (the third ship has two).
        private static nhanVatBanTau[] Khoang(Ship ship, int index)
        {
            return index < 2 ? new nhanVatBanTau[] { ship.Nv1, ship.Nv2, ship.Nv3 } : new nhanVatBanTau[] { ship.Nv1, ship.Nv2 };
        }

        private static int[] ViTri(Ship ship, int index)
        {
            return index < 2 ? new int[] { ship.Vitri1, ship.Vitri2, ship.Vitri3 } : new int[] { ship.Vitri1, ship.Vitri2 };
        }

        private static bool TauSong(Ship ship, int index)
        {
            return Array.Exists(Khoang(ship, index), nv => nv.Mau > 0);
        }

        private static bool DoiHinhSong(doiHinhBanTau doiHinh)
        {
            Ship[] tau = Tau(doiHinh);
            return TauSong(tau[0], 0) || TauSong(tau[1], 1) || TauSong(tau[2], 2);
        }

        // The damage a ship's shot does: its living heroes' attack and inner force.
        private float Dame(Ship ship, int index, bool hoaLuc)
        {
            float dame = 0;
            foreach (nhanVatBanTau nv in Khoang(ship, index))
            {
                if (nv.Mau > 0)
                {
                    dame += nv.Cong + nv.Noi;
                }
            }
            dame = dame * ThuyChien.DamePhanTram / 100;
            return hoaLuc ? dame * ThuyChien.HoaLucPhanTram / 100 : dame;
        }

        private void SetDame(doiHinhBanTau doiHinh, bool hoaLuc)
        {
            Ship[] tau = Tau(doiHinh);
            for (int i = 0; i < 3; i++)
            {
                tau[i].Dame = Dame(tau[i], i, hoaLuc);
            }
        }

        // The tiles of a ship laid in a straight line on the board, or null when they are not.
        private static int[] TileLine(int[] viTri)
        {
            int step = viTri[1] - viTri[0];
            for (int i = 0; i < viTri.Length; i++)
            {
                if (viTri[i] < 1 || viTri[i] > SoO)
                {
                    return null;
                }
                if (i > 0 && (viTri[i] - viTri[i - 1] != step || (Math.Abs(step) == 1 && (viTri[i] - 1) / 5 != (viTri[0] - 1) / 5)))
                {
                    return null;
                }
            }
            return Math.Abs(step) == 1 || Math.Abs(step) == 5 ? viTri : null;
        }

        // The enemy's three ships of the line, placed where the draw puts them.
        private doiHinhBanTau DrawMay(ThuyChienPhongTuyen phongTuyen)
        {
            doiHinhBanTau may = new doiHinhBanTau();
            Ship[] tau = Tau(may);
            List<int> used = new List<int>();
            for (int i = 0; i < 3; i++)
            {
                int len = i < 2 ? 3 : 2;
                int[] viTri;
                do
                {
                    int start = random.Next(SoO) + 1;
                    int step = new int[] { 1, -1, 5, -5 }[random.Next(4)];
                    viTri = new int[len];
                    for (int k = 0; k < len; k++)
                    {
                        viTri[k] = start + k * step;
                    }
                } while (TileLine(viTri) == null || Array.Exists(viTri, v => used.Contains(v)));
                used.AddRange(viTri);
                tau[i].Vitri1 = viTri[0];
                tau[i].Vitri2 = viTri[1];
                tau[i].Vitri3 = len > 2 ? viTri[2] : 0;
                nhanVatBanTau[] khoang = Khoang(tau[i], i);
                for (int k = 0; k < len; k++)
                {
                    ThuyChienNhanVat nv = phongTuyen.Tau[i].NhanVat[k];
                    Fighter fighter = FighterOf(nv.Name, nv.Level);
                    khoang[k].Name = nv.Name;
                    khoang[k].Mau = khoang[k].MaxMau = fighter.Mau;
                    khoang[k].Cong = fighter.Cong;
                    khoang[k].Noi = fighter.NoiLuc;
                }
            }
            SetDame(may, false);
            return may;
        }

        // The player's ships as sent, with their heroes' blood and stats from the formation; null
        // when a ship is laid wrong or a hero is not one of the formation's, or twice.
        private doiHinhBanTau NguoiChoiOf(Account account, HTTPBanTauStartRequest request)
        {
            Side side = SideOf(account);
            Dictionary<int, Fighter> fighters = new Dictionary<int, Fighter>();
            foreach (int id in Slots(account.Data.DoiHinh))
            {
                if (id > 0 && account.Data.NhanVat.Exists(n => n.Id == id))
                {
                    fighters[id] = side.Fighters[fighters.Count];
                }
            }
            doiHinhBanTau doiHinh = new doiHinhBanTau();
            Ship[] sent = { request.Tau1, request.Tau2, request.Tau3 };
            Ship[] tau = Tau(doiHinh);
            List<int> used = new List<int>();
            List<int> heroes = new List<int>();
            for (int i = 0; i < 3; i++)
            {
                if (sent[i] == null)
                {
                    return null;
                }
                int[] viTri = TileLine(ViTri(sent[i], i));
                if (viTri == null || Array.Exists(viTri, v => used.Contains(v)))
                {
                    return null;
                }
                used.AddRange(viTri);
                tau[i].Vitri1 = sent[i].Vitri1;
                tau[i].Vitri2 = sent[i].Vitri2;
                tau[i].Vitri3 = i < 2 ? sent[i].Vitri3 : 0;
                nhanVatBanTau[] from = Khoang(sent[i], i);
                nhanVatBanTau[] khoang = Khoang(tau[i], i);
                for (int k = 0; k < khoang.Length; k++)
                {
                    Fighter fighter;
                    if (from[k] == null || heroes.Contains(from[k].NvID) || !fighters.TryGetValue(from[k].NvID, out fighter))
                    {
                        return null;
                    }
                    heroes.Add(from[k].NvID);
                    khoang[k].NvID = from[k].NvID;
                    khoang[k].Name = fighter.Name;
                    khoang[k].Mau = khoang[k].MaxMau = fighter.Mau;
                    khoang[k].Cong = fighter.Cong;
                    khoang[k].Noi = fighter.NoiLuc;
                }
            }
            return doiHinh;
        }

        // A tile may be fired at when it was never fired at, or a living hero's cabin is there.
        private static bool BanDuoc(doiHinhBanTau doiHinh, int flag, int viTri)
        {
            return (flag & (1 << viTri)) == 0 || KhoangTai(doiHinh, viTri) != null;
        }

        // The living hero whose cabin is on the tile, if any.
        private static nhanVatBanTau KhoangTai(doiHinhBanTau doiHinh, int viTri)
        {
            Ship[] tau = Tau(doiHinh);
            for (int i = 0; i < 3; i++)
            {
                int[] o = ViTri(tau[i], i);
                nhanVatBanTau[] khoang = Khoang(tau[i], i);
                int k = Array.IndexOf(o, viTri);
                if (k >= 0 && khoang[k].Mau > 0)
                {
                    return khoang[k];
                }
            }
            return null;
        }

        // One shot: marks the tile and takes the damage from the hero hit; the damage done.
        private static float Ban(doiHinhBanTau target, ref int flag, int viTri, float dame)
        {
            flag |= 1 << viTri;
            nhanVatBanTau nv = KhoangTai(target, viTri);
            if (nv == null)
            {
                return 0;
            }
            float done = Math.Min(dame, nv.Mau);
            nv.Mau -= done;
            return done;
        }

        private int RandomSong(doiHinhBanTau doiHinh)
        {
            List<int> song = new List<int>();
            Ship[] tau = Tau(doiHinh);
            for (int i = 0; i < 3; i++)
            {
                if (TauSong(tau[i], i))
                {
                    song.Add(i + 1);
                }
            }
            return song[random.Next(song.Count)];
        }

        // The tile a side aims at: a hurt cabin it has found, else a tile it never fired at.
        private int Aim(doiHinhBanTau target, int flag)
        {
            List<int> tiles = new List<int>();
            for (int v = 1; v <= SoO; v++)
            {
                if ((flag & (1 << v)) != 0 && KhoangTai(target, v) != null)
                {
                    return v;
                }
                if ((flag & (1 << v)) == 0)
                {
                    tiles.Add(v);
                }
            }
            return tiles[random.Next(tiles.Count)];
        }

        // The enemy's answer: a ship of its fires at the player's board, unless smoke blinds it.
        // Returns the tile (0 when it did not fire), with the ship and the damage done.
        private int MayBan(ThuyChienTran tran, out int tauBan, out float done)
        {
            tauBan = 0;
            done = 0;
            HTTPBanTauInfo info = tran.Info;
            if (tran.HoaMu)
            {
                tran.HoaMu = false;
                return 0;
            }
            tauBan = RandomSong(info.May);
            int viTri = Aim(info.NguoiChoi, info.MayFlag);
            int flag = info.MayFlag;
            done = Ban(info.NguoiChoi, ref flag, viTri, Tau(info.May)[tauBan - 1].Dame);
            info.MayFlag = flag;
            return viTri;
        }

        // After a shot: a sunk fleet ends the battle; a win moves the day's points on and gives the line's prize.
        private HTTPDanhSachPhanThuongResponse KetThuc(Account account, ThuyChienTran tran, out bool thang)
        {
            HTTPBanTauInfo info = tran.Info;
            thang = !DoiHinhSong(info.May);
            HTTPDanhSachPhanThuongResponse dspt = new HTTPDanhSachPhanThuongResponse();
            dspt.ErrorCode = HTTP_ERROR_CODE.OK;
            if (thang || !DoiHinhSong(info.NguoiChoi))
            {
                info.State = HTTPBanTauInfo.BanTauState.FINISH;
                tran.HoaLuc = false;
                tran.HoaMu = false;
                if (thang)
                {
                    foreach (HTTPDanhSachPhanThuongResponse.PhanThuong prize in PhongTuyenOf(tran).PhanThuong)
                    {
                        Give(account, prize);
                        dspt.PhanThuongList.Add(prize);
                    }
                    info.DiemDatDuocTrongNgay += ThuyChien.DiemMoiTran;
                    tran.DiemMoi += ThuyChien.DiemMoiTran;
                }
            }
            SetDame(info.NguoiChoi, tran.HoaLuc);
            dspt.UpdateUserInfo = CurrentData(account);
            return dspt;
        }

        private int DiemCuOf(Account account)
        {
            int diem;
            return ThuyChien.DiemCu.TryGetValue(account.User, out diem) ? diem : 0;
        }

        // Last season's rank among the accounts that scored gives the title; none without points.
        private DanhHieuBanTau DanhHieuOf(Account account)
        {
            int diem = DiemCuOf(account);
            if (diem <= 0)
            {
                return DanhHieuBanTau.None;
            }
            int hang = 1;
            foreach (KeyValuePair<string, int> other in ThuyChien.DiemCu)
            {
                if (other.Value > diem)
                {
                    hang++;
                }
            }
            ThuyChienDanhHieu danhHieu = ThuyChien.DanhHieu.Find(d => hang <= d.Hang);
            return danhHieu != null ? (DanhHieuBanTau)danhHieu.DanhHieu : DanhHieuBanTau.None;
        }

        private HTTPBanTauInfoResponse BanTauInfo(Account account, ThuyChienTran tran)
        {
            HTTPBanTauInfoResponse response = new HTTPBanTauInfoResponse();
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.Info = tran.Info;
            response.DanhHieu = DanhHieuOf(account);
            response.DiemCu = DiemCuOf(account);
            response.DiemMoi = tran.DiemMoi;
            response.TenCuDiem = PhongTuyenOf(tran).TenCuDiem;
            response.SoTauConLai = tran.Info.State == HTTPBanTauInfo.BanTauState.STARTED
                ? Array.FindAll(new int[] { 0, 1, 2 }, i => TauSong(Tau(tran.Info.May)[i], i)).Length : 3;
            response.HuongDan = ThuyChien.HuongDan;
            return response;
        }

        private string GetBanTau(Account account, string json)
        {
            return JsonMapper.ToJson(BanTauInfo(account, ThuyChienOf(account)));
        }

        // Lays out a new line-up (the ships and heroes come with BanTauStart).
        private string BuildDHBanTau(Account account, string json)
        {
            ThuyChienTran tran = ThuyChienOf(account);
            if (tran.Info.State == HTTPBanTauInfo.BanTauState.STARTED)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Chưởng môn đang trong trận thủy chiến.");
            }
            tran.Info.State = HTTPBanTauInfo.BanTauState.BUILD_DH;
            return JsonMapper.ToJson(BanTauInfo(account, tran));
        }

        // Sets sail against the line's enemy. A new sortie (from the line-up, or after the fleet was
        // sunk) takes a turn of the day, or the gold of one; after a win the fleet sails on as it is.
        private string BanTauStart(Account account, string json)
        {
            HTTPBanTauStartRequest request = JsonMapper.ToObject<HTTPBanTauStartRequest>(json);
            ThuyChienTran tran = ThuyChienOf(account);
            HTTPBanTauInfo info = tran.Info;
            if (info.State != HTTPBanTauInfo.BanTauState.BUILD_DH && info.State != HTTPBanTauInfo.BanTauState.FINISH)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, info.State == HTTPBanTauInfo.BanTauState.STARTED
                    ? "Chưởng môn đang trong trận thủy chiến." : "Chưởng môn chưa xếp đội hình thủy chiến.");
            }
            bool sortie = info.State == HTTPBanTauInfo.BanTauState.BUILD_DH || !DoiHinhSong(info.NguoiChoi);
            doiHinhBanTau nguoiChoi = info.NguoiChoi;
            if (sortie)
            {
                nguoiChoi = NguoiChoiOf(account, request);
                if (nguoiChoi == null)
                {
                    return Error(HTTP_ERROR_CODE.INVALID_INFO, "Đội hình thủy chiến không hợp lệ.");
                }
                if (info.SoLuotBanTauConLai > 0)
                {
                    info.SoLuotBanTauConLai--;
                }
                else if (account.Data.Account.Vang >= info.GiaMuaLuotBanTau)
                {
                    account.Data.Account.Vang -= info.GiaMuaLuotBanTau;
                }
                else
                {
                    return Error(HTTP_ERROR_CODE.INVALID_INFO, "Chưởng môn đã hết lượt thủy chiến hôm nay và không đủ " + info.GiaMuaLuotBanTau + " vàng để mua thêm lượt.");
                }
            }
            info.NguoiChoi = nguoiChoi;
            info.May = DrawMay(PhongTuyenOf(tran));
            info.NguoiChoiFlag = 0;
            info.MayFlag = 0;
            info.PhongTuyen = PhongTuyenOf(tran).TenCuDiem;
            info.State = HTTPBanTauInfo.BanTauState.STARTED;
            SetDame(info.NguoiChoi, tran.HoaLuc);

            HTTPBanTauInfoResponse response = BanTauInfo(account, tran);
            response.User_info = CurrentData(account);
            return JsonMapper.ToJson(response);
        }

        private string ChuaBatDau()
        {
            return Error(HTTP_ERROR_CODE.INVALID_INFO, "Trận thủy chiến chưa bắt đầu.");
        }

        // The player's ship fires at a tile of the enemy's board, and the enemy answers.
        private string BanTau(Account account, string json)
        {
            HTTPBanTauFireRequest request = JsonMapper.ToObject<HTTPBanTauFireRequest>(json);
            ThuyChienTran tran = ThuyChienOf(account);
            HTTPBanTauInfo info = tran.Info;
            if (info.State != HTTPBanTauInfo.BanTauState.STARTED)
            {
                return ChuaBatDau();
            }
            if (request.Vitri < 1 || request.Vitri > SoO || request.TauNo < 1 || request.TauNo > 3 || !TauSong(Tau(info.NguoiChoi)[request.TauNo - 1], request.TauNo - 1))
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Sai thông tin bắn tàu.");
            }
            if (!BanDuoc(info.May, info.NguoiChoiFlag, request.Vitri))
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Vị trí này đã bắn rồi.");
            }
            int flag = info.NguoiChoiFlag;
            Ban(info.May, ref flag, request.Vitri, Tau(info.NguoiChoi)[request.TauNo - 1].Dame);
            info.NguoiChoiFlag = flag;
            SetDame(info.May, false);

            HTTPBanTauFireResponse response = new HTTPBanTauFireResponse();
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.TauBan = request.TauNo;
            response.ViTriNguoiChoiBan = request.Vitri;
            if (DoiHinhSong(info.May))
            {
                int tauBan;
                float done;
                response.AI_Vitri = MayBan(tran, out tauBan, out done);
            }
            bool thang;
            response.DSPT = KetThuc(account, tran, out thang);
            response.TrangThai = thang ? HTTPBanTauFireResponse.trangThaiNguoiChoi.thang : HTTPBanTauFireResponse.trangThaiNguoiChoi.thua;
            response.Info = info;
            return JsonMapper.ToJson(response);
        }

        // Fights the battle out, shot by shot, as BanTau would.
        private string AutoBanTau(Account account, string json)
        {
            ThuyChienTran tran = ThuyChienOf(account);
            HTTPBanTauInfo info = tran.Info;
            if (info.State != HTTPBanTauInfo.BanTauState.STARTED)
            {
                return ChuaBatDau();
            }
            HTTPAutoBanTauResponse response = new HTTPAutoBanTauResponse();
            // Each side has at most a shot per tile and per blow a hero takes: a bound the battle stays under.
            for (int luot = 0; luot < 500 && DoiHinhSong(info.May) && DoiHinhSong(info.NguoiChoi); luot++)
            {
                AutoBanTauInfo shot = new AutoBanTauInfo();
                shot.EAutoAction = EAutoBanTauAction.EABT_PLAYER_FIRE;
                shot.TauBan = RandomSong(info.NguoiChoi);
                shot.ViTriNguoiChoiban = Aim(info.May, info.NguoiChoiFlag);
                int flag = info.NguoiChoiFlag;
                shot.Dame = Ban(info.May, ref flag, shot.ViTriNguoiChoiban, Tau(info.NguoiChoi)[shot.TauBan - 1].Dame);
                info.NguoiChoiFlag = flag;
                SetDame(info.May, false);
                response.ListAutoBanTau.Add(shot);
                if (!DoiHinhSong(info.May))
                {
                    break;
                }
                AutoBanTauInfo answer = new AutoBanTauInfo();
                answer.EAutoAction = EAutoBanTauAction.EABT_AI_FIRE;
                answer.VitriAIBan = MayBan(tran, out answer.TauBan, out answer.Dame);
                if (answer.VitriAIBan > 0)
                {
                    response.ListAutoBanTau.Add(answer);
                }
                SetDame(info.NguoiChoi, tran.HoaLuc);
            }
            bool thang;
            response.DSPT = KetThuc(account, tran, out thang);
            response.IsWin = thang;
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.Info = info;
            return JsonMapper.ToJson(response);
        }

        // A supply of the battle: heal a hero or a ship, raise the fleet's firepower, blind the
        // enemy's next shot with smoke, or scout an enemy ship (its tiles are shown on the board).
        private string UseVPQuanLuong(Account account, string json)
        {
            HTTPMoVPQuanLuongRequest request = JsonMapper.ToObject<HTTPMoVPQuanLuongRequest>(json);
            HTTPGetUserInfoResponse.vatphamtieuthu vp = account.Data.VatPhamTieuThu.Find(v => v.ID == request.VpId && v.Quantity > 0);
            if (vp == null)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Chưởng môn không có vật phẩm này.");
            }
            if (vp.Name == "VP_HoiDoBen")
            {
                return HoiDoBen(account, request);
            }
            ThuyChienTran tran = ThuyChienOf(account);
            HTTPBanTauInfo info = tran.Info;
            if (info.State != HTTPBanTauInfo.BanTauState.STARTED)
            {
                return ChuaBatDau();
            }
            if (request.TauIndex < 0 || request.TauIndex > 2 || request.NVIndex < 0 || request.NVIndex >= Khoang(Tau(info.NguoiChoi)[request.TauIndex], request.TauIndex).Length)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Sai thông tin tàu.");
            }
            Ship tau = Tau(info.NguoiChoi)[request.TauIndex];
            switch (vp.Name)
            {
                case "VP_ThuyChien_HoiMauOne":
                    nhanVatBanTau nv = Khoang(tau, request.TauIndex)[request.NVIndex];
                    nv.Mau = nv.MaxMau;
                    break;
                case "VP_ThuyChien_HoiMauAll":
                    foreach (nhanVatBanTau khoang in Khoang(tau, request.TauIndex))
                    {
                        khoang.Mau = khoang.MaxMau;
                    }
                    break;
                case "VP_ThuyChien_TangHoaLuc":
                    tran.HoaLuc = true;
                    break;
                case "VP_ThuyChien_HoaMu":
                    tran.HoaMu = true;
                    break;
                case "VP_ThuyChien_DoTham":
                    Ship dich = Tau(info.May)[request.TauIndex];
                    foreach (int o in ViTri(dich, request.TauIndex))
                    {
                        info.NguoiChoiFlag |= 1 << o;
                    }
                    break;
                default:
                    return Error(HTTP_ERROR_CODE.INVALID_INFO, "Vật phẩm này không dùng trong thủy chiến.");
            }
            Take(account, vp, 1);
            SetDame(info.NguoiChoi, tran.HoaLuc);

            HTTPBanTauFireResponse response = new HTTPBanTauFireResponse();
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.Info = info;
            response.DSPT = new HTTPDanhSachPhanThuongResponse();
            response.DSPT.ErrorCode = HTTP_ERROR_CODE.OK;
            response.DSPT.UpdateUserInfo = CurrentData(account);
            return JsonMapper.ToJson(response);
        }

        // The holders of a title, best first by last season's points, with the title's description.
        private string GetBXHBanTau(Account account, string json)
        {
            HTTPGetBXHBanTauRequest request = JsonMapper.ToObject<HTTPGetBXHBanTauRequest>(json);
            ThuyChienDanhHieu danhHieu = ThuyChien.DanhHieu.Find(d => d.DanhHieu == (int)request.DanhHieuBanTau);
            if (danhHieu == null)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Danh hiệu thủy chiến không tồn tại.");
            }
            HTTPGetBXHBanTauResponse response = new HTTPGetBXHBanTauResponse();
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            response.Mota = danhHieu.MoTa;
            foreach (Account other in Accounts)
            {
                if (DanhHieuOf(other) == request.DanhHieuBanTau)
                {
                    HTTPGetBXHBanTauResponse.nguoichoi nguoiChoi = new HTTPGetBXHBanTauResponse.nguoichoi();
                    nguoiChoi.Aid = other.Aid;
                    nguoiChoi.Name = other.Data.Account.DisplayName;
                    nguoiChoi.Server = ServerOf(other);
                    nguoiChoi.DiemCu = DiemCuOf(other);
                    nguoiChoi.DiemMoi = thuyChien.ContainsKey(other.Aid) ? thuyChien[other.Aid].DiemMoi : 0;
                    response.NguoiChoi.Add(nguoiChoi);
                }
            }
            response.NguoiChoi.Sort((a, b) => b.DiemCu.CompareTo(a.DiemCu));
            return JsonMapper.ToJson(response);
        }
    }
}
