/*
 * Part of the stand-in for the game's server: the maze of the adventure events (KyNgoForm's
 * MeCungPage), each account's 6x6 maze from level 20: its start, the moves over tiles that give a
 * chest, take or give blood, give turns or start a battle fought by the one fight, healing, turns
 * and the fast finish bought for gold, and the finish's nine cards of which three are given. The
 * maze's layout, turns, prices and prizes are in data/mecung.json.
 */
using System.Collections.Generic;
using System.IO;
using LitJson;

namespace GameServer
{
    // data/mecung.json
    public class MeCungData
    {
        // The maze's 36 tiles (flags by KyNgoForm.TILE_STYLE), row by row from the start (0) to the end (35).
        public int[] MeCung = new int[0];
        // The turns a start gives; the gold a heal, a bought turn and a fast finish take, the turns
        // one buys, and what a paid start takes.
        public int SoLuotDi;
        public int GiaHoiPhuc;
        public int GiaMuaLuotDi;
        public int SoLuotMua;
        public int GiaFastEnd;
        public int GiaMuaLuotStartMeCung;
        // The maze's fighters (one by ambush size) and their level.
        public List<string> MeCungQuai = new List<string>();
        public int MeCungQuaiLevel;
        // A chest's rewards by its size, and the finish's nine cards.
        public List<List<HTTPDanhSachPhanThuongResponse.PhanThuong>> MeCungRuong = new List<List<HTTPDanhSachPhanThuongResponse.PhanThuong>>();
        public List<HTTPDanhSachPhanThuongResponse.PhanThuong> MeCungThuong = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
    }

    public partial class World
    {
        private MeCungData meCungData;
        private Dictionary<int, HTTPMeCungInfo> meCung = new Dictionary<int, HTTPMeCungInfo>();

        private MeCungData MeCungCfg
        {
            get { return Load(ref meCungData, "mecung.json"); }
        }

        public HTTPMeCungInfo MeCungOf(Account account)
        {
            HTTPMeCungInfo info;
            if (!meCung.TryGetValue(account.Aid, out info))
            {
                info = new HTTPMeCungInfo(account.Aid);
                info.State = HTTPMeCungInfo.MeCungState.UNREGISTERED;
                info.GiaHoiPhuc = MeCungCfg.GiaHoiPhuc;
                info.GiaMuaLuotDi = MeCungCfg.GiaMuaLuotDi;
                info.GiaFastEnd = MeCungCfg.GiaFastEnd;
                meCung[account.Aid] = info;
            }
            info.GiaMuaLuotStartMeCung = info.SoLuotBatDauMeCungConLai > 0 ? 0 : MeCungCfg.GiaMuaLuotStartMeCung;
            return info;
        }

        // The maze's answer; a gold change goes back in ErrorMsg, which the client reads as the gold left.
        private string MeCungAnswer(Account account, HTTPMeCungInfo info, bool vang)
        {
            HTTPMeCungInfoResponse response = new HTTPMeCungInfoResponse();
            response.MeCungInfo = MeCungOf(account);
            response.ErrorMsg = vang ? account.Data.Account.Vang.ToString() : string.Empty;
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            return JsonMapper.ToJson(response);
        }

        private string MeCungRefusal(Account account, HTTPMeCungInfo.MeCungState state)
        {
            if (account.Data.Account.Level < (int)FunctionLevel.MeCung)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Mê cung mở từ cấp " + (int)FunctionLevel.MeCung + ".");
            }
            if (MeCungOf(account).State != state)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, state == HTTPMeCungInfo.MeCungState.FINISH ? "Chưởng môn chưa đến đích mê cung." : "Chưởng môn chưa vào mê cung.");
            }
            return null;
        }

        private string GetMeCung(Account account, string json)
        {
            return MeCungRefusal(account, MeCungOf(account).State) ?? MeCungAnswer(account, MeCungOf(account), false);
        }

        private string StartMeCung(Account account, string json)
        {
            HTTPMeCungInfo info = MeCungOf(account);
            string refusal = MeCungRefusal(account, HTTPMeCungInfo.MeCungState.UNREGISTERED);
            if (refusal != null)
            {
                return refusal;
            }
            if (!PayVang(account, info.GiaMuaLuotStartMeCung))
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Không đủ vàng.");
            }
            if (info.SoLuotBatDauMeCungConLai > 0)
            {
                info.SoLuotBatDauMeCungConLai--;
            }
            info.MeCungData = (int[])MeCungCfg.MeCung.Clone();
            info.RaiseFlag(0, ETileStyle.ETS_OPEN);
            info.ViTriHienTai = 0;
            info.SoLuotDiConLai = MeCungCfg.SoLuotDi;
            info.PhanTramHp = 100;
            info.State = HTTPMeCungInfo.MeCungState.STARTED;
            return MeCungAnswer(account, info, true);
        }

        // One step onto a closed tile beside an open one; what lies on it acts at once.
        private string MoveMeCung(Account account, string json)
        {
            HTTPMoveMeCungRequest request = JsonMapper.ToObject<HTTPMoveMeCungRequest>(json);
            HTTPMeCungInfo info = MeCungOf(account);
            string refusal = MeCungRefusal(account, HTTPMeCungInfo.MeCungState.STARTED);
            if (refusal != null)
            {
                return refusal;
            }
            if (info.SoLuotDiConLai <= 0)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Đã hết lượt đi, mua thêm lượt để khám phá tiếp");
            }
            if (info.PhanTramHp <= 0)
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Đệ tử đã cạn sinh lực, hồi phục sinh lực để đi tiếp");
            }
            int to = request.ViTriCanDen;
            if (!info.CanMoveTo(to))
            {
                return Error(HTTP_ERROR_CODE.INVALID_INFO, "Không đi được đến ô này.");
            }
            info.RaiseFlag(to, ETileStyle.ETS_OPEN);
            info.ViTriHienTai = to;
            info.SoLuotDiConLai--;
            HTTPMoveMeCungResponse response = new HTTPMoveMeCungResponse();
            for (int size = 0; size < 3; size++)
            {
                if (KyNgoForm.CheckFlag(info.MeCungData[to], (int)KyNgoForm.TILE_STYLE.S_GIFT + size))
                {
                    response.DanhSachPhanThuong = Rewards(account, MeCungCfg.MeCungRuong[size]);
                }
                if (KyNgoForm.CheckFlag(info.MeCungData[to], (int)KyNgoForm.TILE_STYLE.HP_S_CUP + size))
                {
                    info.PhanTramHp = System.Math.Min(100, info.PhanTramHp + 10 * (size + 1));
                }
                // The traps take a fifth of the blood, half of it, or all of it (which ends the maze).
                if (KyNgoForm.CheckFlag(info.MeCungData[to], (int)KyNgoForm.TILE_STYLE.S_TRAP + size))
                {
                    info.PhanTramHp = size == 0 ? System.Math.Max(0, info.PhanTramHp - 20) : size == 1 ? info.PhanTramHp / 2 : 0;
                    if (size == 2)
                    {
                        info.State = HTTPMeCungInfo.MeCungState.UNREGISTERED;
                    }
                }
                // An ambush is a fight; a loss takes half the blood.
                if (KyNgoForm.CheckFlag(info.MeCungData[to], (int)KyNgoForm.TILE_STYLE.AMBUSH_S + size))
                {
                    Side quai = new Side();
                    quai.Name = Config.nhanVatCfgs[MeCungCfg.MeCungQuai[size]].TenHienThi;
                    quai.Fighters.Add(FighterOf(MeCungCfg.MeCungQuai[size], MeCungCfg.MeCungQuaiLevel));
                    response.KetQuaTranDau = Fight(SideOf(account), quai, random.Next());
                    if (response.KetQuaTranDau.DoiThang != KetQuaTranDau.TeamEnum.Team1)
                    {
                        info.PhanTramHp /= 2;
                    }
                }
                if (size < 2 && KyNgoForm.CheckFlag(info.MeCungData[to], (int)KyNgoForm.TILE_STYLE.STEP_S_CUP + size))
                {
                    info.SoLuotDiConLai += size + 1;
                }
            }
            if (to == HTTPMeCungInfo.Mecungsize - 1 && info.State == HTTPMeCungInfo.MeCungState.STARTED)
            {
                info.State = HTTPMeCungInfo.MeCungState.FINISH;
            }
            response.MeCungInfo = info;
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            return JsonMapper.ToJson(response);
        }

        private string HoiMauMeCung(Account account, string json)
        {
            HTTPMeCungInfo info = MeCungOf(account);
            string refusal = MeCungRefusal(account, HTTPMeCungInfo.MeCungState.STARTED);
            if (refusal != null || !PayVang(account, info.GiaHoiPhuc))
            {
                return refusal ?? Error(HTTP_ERROR_CODE.INVALID_INFO, "Không đủ vàng.");
            }
            info.PhanTramHp = 100;
            return MeCungAnswer(account, info, true);
        }

        private string MuaLuotMeCung(Account account, string json)
        {
            HTTPMeCungInfo info = MeCungOf(account);
            string refusal = MeCungRefusal(account, HTTPMeCungInfo.MeCungState.STARTED);
            if (refusal != null || !PayVang(account, info.GiaMuaLuotDi))
            {
                return refusal ?? Error(HTTP_ERROR_CODE.INVALID_INFO, "Không đủ vàng.");
            }
            info.SoLuotDiConLai += MeCungCfg.SoLuotMua;
            return MeCungAnswer(account, info, true);
        }

        private string FastEndMeCung(Account account, string json)
        {
            HTTPMeCungInfo info = MeCungOf(account);
            string refusal = MeCungRefusal(account, HTTPMeCungInfo.MeCungState.STARTED);
            if (refusal != null || !PayVang(account, info.GiaFastEnd))
            {
                return refusal ?? Error(HTTP_ERROR_CODE.INVALID_INFO, "Không đủ vàng.");
            }
            info.ViTriHienTai = HTTPMeCungInfo.Mecungsize - 1;
            info.RaiseFlag(info.ViTriHienTai, ETileStyle.ETS_OPEN);
            info.State = HTTPMeCungInfo.MeCungState.FINISH;
            return MeCungAnswer(account, info, true);
        }

        // The finish's reward; the maze is then left.
        private string NhanThuongMeCung(Account account, string json)
        {
            HTTPMeCungInfo info = MeCungOf(account);
            string refusal = MeCungRefusal(account, HTTPMeCungInfo.MeCungState.FINISH);
            if (refusal != null)
            {
                return refusal;
            }
            info.State = HTTPMeCungInfo.MeCungState.UNREGISTERED;
            // The nine cards in a drawn order: the three turned are given, the rest shown grey.
            List<HTTPDanhSachPhanThuongResponse.PhanThuong> cards = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>(MeCungCfg.MeCungThuong);
            for (int i = cards.Count - 1; i > 0; i--)
            {
                int j = random.Next(i + 1);
                HTTPDanhSachPhanThuongResponse.PhanThuong card = cards[i];
                cards[i] = cards[j];
                cards[j] = card;
            }
            HTTPMoveMeCungResponse response = new HTTPMoveMeCungResponse();
            response.DanhSachPhanThuong = Rewards(account, cards.GetRange(0, 3));
            response.DanhSachPhanThuong.PhanThuongList = cards;
            response.MeCungInfo = MeCungOf(account);
            response.ErrorCode = HTTP_ERROR_CODE.OK;
            return JsonMapper.ToJson(response);
        }

        // The account's plays and winnings, with the free plays and ranking prizes of its event data.
    }
}
