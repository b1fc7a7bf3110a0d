/*
 * Tracks the timeout for requests in flight and holds the player's session state. Each frame
 * Update counts the connection timer down. When the timer runs out, Update cancels every coroutine
 * on this component and reports the failure, then lets the nested user-info object refill its turn
 * counters. HTTPUserInfo holds the login identity, the last user-info response and a client–server
 * clock offset, and derives combat power, line-ups and gold checks from that response. Request
 * senders turn a request object into JSON and pass it with waitFunc to SendRequest. Each WaitFor
 * coroutine waits for the WWW, decrypts and parses the reply, and ends in one of the OnRequest
 * handlers, which set the timer to zero and release the loading popup.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using LitJson;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

public partial class HTTP : MonoBehaviour 
{
    /// <summary>
    /// Runs once per frame. The timer counts down only while it is positive, so a handler that sets
    /// it to 0 turns it off. The first frame that takes it to 0 or below is the only frame that
    /// runs the timeout branch, because later frames fail the greater-than-zero check.
    /// </summary>
    void Update()
    {
        if (m_ConnectTimeOut > 0)
        {
            m_ConnectTimeOut -= Time.deltaTime;
            if (m_ConnectTimeOut <= 0)
            {
                NetworkLoadingPopup.Release();
                StopAllCoroutines();
                MessagePopup.Create("Không kết nối được với server ( quá 30s ) - Vui lòng xem lại mạng");

				// If the last URL contains /GetPaymentLog, a yes/no popup is also shown. Both of
				// its buttons call ReSendPayment.
				if ( m_LastURL.Contains("/GetPaymentLog") )
				{
					MessageYNPopup.Create("Lỗi mạng - giao dịch không thành công, vui lòng xem lại kết nối mạng",  "Thử lại", "Đóng" , 
					                      new Action(ReSendPayment) , new Action(ReSendPayment));
				}
            }
        }

        // tu check thoi gian update
        if (UserInfo.Data != null && UserInfo.Data.GiaTriThoiGian.LuotNV >= 0)
        {
            // The guard above skips the refill until user data has loaded and while LuotNV is
            // negative. UpdateGiaTriThoiGian reads Data and the server clock on every call.
            UserInfo.UpdateGiaTriThoiGian();
        }
    }

    public partial class HTTPUserInfo // thong tin nguoi choi duoc gui den server
    {
        /// <summary>
        /// Login identity copied into each request. These fields stay empty, or 0 for aID, until
        /// the properties below set them.
        /// </summary>
        string accessToken = string.Empty;
        string user = string.Empty;
        string dranetecToken = string.Empty;
        int aID = 0;
        string publisherUserDisplayName = string.Empty;
        /// <summary>
        /// The last user-info response. The instance combat-power methods, UpdateGiaTriThoiGian and
        /// CheckVang all read it without a null check, so they need it loaded first.
        /// </summary>
        HTTPGetUserInfoResponse data = null;
        /// <summary>
        /// The client clock minus the server clock, written by SetServerTime. It is a zero TimeSpan
        /// until that call.
        /// </summary>
        TimeSpan offSetTimeClientServer;

        public string AccessToken
        {
            set
            {
                accessToken = value;
            }
            get
            {
                return accessToken;
            }
        }


        public string User
        {
            set
            {
                user = value;
            }
            get
            {
                return user;
            }
        }

        public string DranetecToken
        {
            set
            {
                dranetecToken = value;
            }
            
            get
            {
                return dranetecToken;
            }
        }

        public int AID
        {
            get
            {
                return aID;
            }

            set
            {
                aID = value;
            }
        }

        public string PublisherUserDisplayName
        {
            get
            {
                return publisherUserDisplayName;
            }

            set
            {
                publisherUserDisplayName = value;
            }
        }

        public HTTPGetUserInfoResponse Data
        {
            get
            {
                return data;
            }

            set
            {
                data = value;
            }
        }

       /// <summary>
       /// Static version that works on any response passed in, not only this user's Data.
       /// GetNhanVatByDoiHinhIdxFromUserInfo turns the formation index into a character, and a null
       /// character gives a power of 0.
       /// </summary>
       public static int GetChienLucForDoiHinh(HTTPGetUserInfoResponse userInfo ,int doi_hinh_idx)
       {
           HTTPGetUserInfoResponse.nhanvat nhanVatCur = GetNhanVatByDoiHinhIdxFromUserInfo(userInfo, doi_hinh_idx);
           return GetChienLucForNhanVat(userInfo, nhanVatCur);
       }

       /// <summary>
       /// Adds up config-based scores: the character's base score from its level and stats, plus
       /// one score for each skill found in slots VoCong2ID to VoCong4ID and each item found in
       /// VuKhiID, AoGiapID, TrangSucID and ThoiTrangID. A slot id of 0 or less, or an id with no
       /// match in userInfo.VoCong or userInfo.TrangBi, adds nothing. For example, base 1000, a
       /// VoCong2 worth 200, a VuKhi worth 300 and all other slots empty gives 1500. The VoCong1
       /// slot is not looked up here.
       /// </summary>
       public static int GetChienLucForNhanVat(HTTPGetUserInfoResponse userInfo, HTTPGetUserInfoResponse.nhanvat nv)
       {
           if (nv == null)
           {
               return 0;
           }
           int chienLuc = ConfigManager.instance.GetDiemChienLucNhanVat(nv.Name, nv.Level, nv.Cong, nv.Thu, nv.Mau, nv.Noicong, nv.KyNgoCocLevel);
           if (nv.VoCong2ID > 0)
           {
               HTTPGetUserInfoResponse.vocong vocong2 = userInfo.VoCong.Find(e => e.ID == nv.VoCong2ID);
               if (vocong2 != null)
               {
                   int vocongChienLuc = ConfigManager.instance.GetDiemChienLucVoCong(vocong2.Name, vocong2.Level);
                   chienLuc += vocongChienLuc;
               }
           }

           if (nv.VoCong3ID > 0)
           {
               HTTPGetUserInfoResponse.vocong vocong3 = userInfo.VoCong.Find(e => e.ID == nv.VoCong3ID);
               if (vocong3 != null)
               {
                   int vocongChienLuc = ConfigManager.instance.GetDiemChienLucVoCong(vocong3.Name, vocong3.Level);
                   chienLuc += vocongChienLuc;
               }
           }


           if (nv.VoCong4ID > 0)
           {
               HTTPGetUserInfoResponse.vocong vocong4 = userInfo.VoCong.Find(e => e.ID == nv.VoCong4ID);
               if (vocong4 != null)
               {
                   int vocongChienLuc = ConfigManager.instance.GetDiemChienLucVoCong(vocong4.Name, vocong4.Level);
                   chienLuc += vocongChienLuc;
               }
           }

           if (nv.VuKhiID > 0)
           {
               HTTPGetUserInfoResponse.trangbi vukhi = userInfo.TrangBi.Find(e => e.ID == nv.VuKhiID);
               if (vukhi != null)
               {
                   int vukhiChienLuc = ConfigManager.instance.GetDiemChienLucTrangBi(vukhi.Name, vukhi.Level, vukhi.EnhanceLevel, 0, 0);
                   chienLuc += vukhiChienLuc;
               }
           }

           if (nv.AoGiapID > 0)
           {
               HTTPGetUserInfoResponse.trangbi aogiap = userInfo.TrangBi.Find(e => e.ID == nv.AoGiapID);
               if (aogiap != null)
               {
                   int aogiapChienLuc = ConfigManager.instance.GetDiemChienLucTrangBi(aogiap.Name, aogiap.Level, aogiap.EnhanceLevel, 0, 0);
                   chienLuc += aogiapChienLuc;
               }
           }

           if (nv.TrangSucID > 0)
           {
               HTTPGetUserInfoResponse.trangbi trangsuc = userInfo.TrangBi.Find(e => e.ID == nv.TrangSucID);
               if (trangsuc != null)
               {
                   int trangsucChienLuc = ConfigManager.instance.GetDiemChienLucTrangBi(trangsuc.Name, trangsuc.Level, trangsuc.EnhanceLevel, 0, 0);
                   chienLuc += trangsucChienLuc;
               }
           }

           if (nv.ThoiTrangID > 0)
           {
               HTTPGetUserInfoResponse.trangbi thoitrang = userInfo.TrangBi.Find(e => e.ID == nv.ThoiTrangID);
               if (thoitrang != null)
               {
                   // Only the ThoiTrangID item passes its ChiSoThoiTrang as the last argument to
                   // GetDiemChienLucTrangBi. The VuKhi, AoGiap and TrangSuc items pass 0 there.
                   int thoitrangChienLuc = ConfigManager.instance.GetDiemChienLucTrangBi(thoitrang.Name, thoitrang.Level, thoitrang.EnhanceLevel, 0, thoitrang.ChiSoThoiTrang);
                   chienLuc += thoitrangChienLuc;
               }
           }

           return chienLuc;
       }

       /// <summary>
       /// Same computation as the static pair, but it resolves the index through
       /// GetNhanVatByDoiHinhIdx and scores against this object's Data.
       /// </summary>
       public int GetChienLucForDoiHinh(int doi_hinh_idx)
       {
           HTTPGetUserInfoResponse.nhanvat nhanVatCur = GetNhanVatByDoiHinhIdx(doi_hinh_idx);
           return GetChienLucForNhanVat(nhanVatCur);
       }

       /// <summary>
       /// Follows the static GetChienLucForNhanVat step for step, but reads skills and items from
       /// Data instead of a passed response. A change to the scoring rules has to be made in both
       /// methods, or the two results will differ for the same character.
       /// </summary>
       public int GetChienLucForNhanVat(HTTPGetUserInfoResponse.nhanvat nv)
       {
           if (nv == null)
           {
               return 0 ;
           }
           int chienLuc = ConfigManager.instance.GetDiemChienLucNhanVat(nv.Name, nv.Level, nv.Cong, nv.Thu, nv.Mau, nv.Noicong, nv.KyNgoCocLevel);
           if (nv.VoCong2ID > 0)
           {
               HTTPGetUserInfoResponse.vocong vocong2 = Data.VoCong.Find(e => e.ID == nv.VoCong2ID);
               if (vocong2 != null)
               {
                   int vocongChienLuc = ConfigManager.instance.GetDiemChienLucVoCong(vocong2.Name, vocong2.Level);
                   chienLuc += vocongChienLuc;
               }
           }

           if (nv.VoCong3ID > 0)
           {
               HTTPGetUserInfoResponse.vocong vocong3 = Data.VoCong.Find(e => e.ID == nv.VoCong3ID);
               if (vocong3 != null)
               {
                   int vocongChienLuc = ConfigManager.instance.GetDiemChienLucVoCong(vocong3.Name, vocong3.Level);
                   chienLuc += vocongChienLuc;
               }
           }


           if (nv.VoCong4ID > 0)
           {
               HTTPGetUserInfoResponse.vocong vocong4 = Data.VoCong.Find(e => e.ID == nv.VoCong4ID);
               if (vocong4 != null)
               {
                   int vocongChienLuc = ConfigManager.instance.GetDiemChienLucVoCong(vocong4.Name, vocong4.Level);
                   chienLuc += vocongChienLuc;
               }
           }

           if (nv.VuKhiID > 0)
           {
               HTTPGetUserInfoResponse.trangbi vukhi = Data.TrangBi.Find(e => e.ID == nv.VuKhiID);
               if (vukhi != null)
               {
                   int vukhiChienLuc = ConfigManager.instance.GetDiemChienLucTrangBi(vukhi.Name, vukhi.Level, vukhi.EnhanceLevel, 0, 0);
                   chienLuc += vukhiChienLuc;
               }
           }

           if (nv.AoGiapID > 0)
           {
               HTTPGetUserInfoResponse.trangbi aogiap = Data.TrangBi.Find(e => e.ID == nv.AoGiapID);
               if (aogiap != null)
               {
                   int aogiapChienLuc = ConfigManager.instance.GetDiemChienLucTrangBi(aogiap.Name, aogiap.Level, aogiap.EnhanceLevel, 0, 0);
                   chienLuc += aogiapChienLuc;
               }
           }

           if (nv.TrangSucID > 0)
           {
               HTTPGetUserInfoResponse.trangbi trangsuc = Data.TrangBi.Find(e => e.ID == nv.TrangSucID);
               if (trangsuc != null)
               {
                   int trangsucChienLuc = ConfigManager.instance.GetDiemChienLucTrangBi(trangsuc.Name, trangsuc.Level, trangsuc.EnhanceLevel, 0, 0);
                   chienLuc += trangsucChienLuc;
               }
           }

           if (nv.ThoiTrangID > 0)
           {
               HTTPGetUserInfoResponse.trangbi thoitrang = Data.TrangBi.Find(e => e.ID == nv.ThoiTrangID);
               if (thoitrang != null)
               {
                   int thoitrangChienLuc = ConfigManager.instance.GetDiemChienLucTrangBi(thoitrang.Name, thoitrang.Level, thoitrang.EnhanceLevel, 0, thoitrang.ChiSoThoiTrang);
                   chienLuc += thoitrangChienLuc;
               }
           }

           return chienLuc;
       }

       /// <summary>
       /// Refills LuotNV and LuotTD separately, each by at most one per call. A counter gains a
       /// turn only while it is below its max and 30 minutes have passed since its last refill
       /// time. The last time moves forward by exactly 30 minutes, not to now, so repeated calls
       /// from Update catch up over several frames. For example, last refill 10:00, server time
       /// 11:05 and LuotNV at 3 of 5: the first call gives 4 with last 10:30, the next gives 5 with
       /// last 11:00, then the max stops it. While a counter sits at its max, its last time is left
       /// unchanged.
       /// </summary>
       public void UpdateGiaTriThoiGian()
       {
           HTTPGetUserInfoResponse.giatrithoigian tgianTD = Data.GiaTriThoiGian;
           DateTime dtNow = GetServerTimeNow();

           // nhiem vu
           if (tgianTD.LuotNV < tgianTD.LuotNVMax)
           {
               DateTime dtNext = tgianTD.LastTimeGetLuotNV + new TimeSpan(0, 30, 0);
               TimeSpan tsSpan = dtNext - dtNow;
               // A negative span means dtNext is already in the past. A span of exactly zero does
               // not refill yet.
               if (tsSpan.TotalSeconds < 0)
               {
                   tgianTD.LuotNV = tgianTD.LuotNV + 1;
                   tgianTD.LastTimeGetLuotNV = dtNext;
               }           
           }

           // tieu dao dao
           if (tgianTD.LuotTD < tgianTD.LuotTDMax)
           {
               DateTime dtNext = tgianTD.LastTimeGetLuotTD + new TimeSpan(0 , 30 , 0);
               TimeSpan tsSpan = dtNext - dtNow;
               if (tsSpan.TotalSeconds < 0)
               {
                   tgianTD.LuotTD = tgianTD.LuotTD + 1;                
                   tgianTD.LastTimeGetLuotTD = dtNext;
               }
           }
       }

        /// <summary>
        /// Maps ThatTinh slot viTri 1 to 10 to the matching DoiHinh.ThattinhN id. Another viTri, an
        /// id of 0 or less, or an id not found in userInfo.NhanVat returns null. Otherwise it
        /// returns a new NhanVat carrying the response's bonus stats and a default skill.
        /// </summary>
        public static NhanVat GetNhanVatFromUserInfoThatTinhTran(HTTPGetUserInfoResponse userInfo, int viTri)
        {
            int idNhanVat = 0;
            switch (viTri)
            {
                case 1:
                    idNhanVat = userInfo.DoiHinh.Thattinh1;
                    break;
                case 2:
                    idNhanVat = userInfo.DoiHinh.Thattinh2;
                    break;
                case 3:
                    idNhanVat = userInfo.DoiHinh.Thattinh3;
                    break;
                case 4:
                    idNhanVat = userInfo.DoiHinh.Thattinh4;
                    break;
                case 5:
                    idNhanVat = userInfo.DoiHinh.Thattinh5;
                    break;
                case 6:
                    idNhanVat = userInfo.DoiHinh.Thattinh6;
                    break;
                case 7:
                    idNhanVat = userInfo.DoiHinh.Thattinh7;
                    break;
                case 8:
                    idNhanVat = userInfo.DoiHinh.Thattinh8;
                    break;
                case 9:
                    idNhanVat = userInfo.DoiHinh.Thattinh9;
                    break;
                case 10:
                    idNhanVat = userInfo.DoiHinh.Thattinh10;
                    break;
                default:
                    idNhanVat = 0;
                    break;
            }

            if (idNhanVat <= 0)
            {
                return null;
            }

            NhanVat ttnhanvat = null;

            HTTPGetUserInfoResponse.nhanvat thatTinhNhanVat = userInfo.NhanVat.Find(e => e.Id == idNhanVat);
            if (thatTinhNhanVat != null)
            {
                ttnhanvat = new NhanVat(thatTinhNhanVat.Name, thatTinhNhanVat.Level, thatTinhNhanVat.KyNgoCocLevel);
                ttnhanvat.BoTroCong = thatTinhNhanVat.Cong;
                ttnhanvat.BoTroThu = thatTinhNhanVat.Thu;
                // This builder and the NVLongTran builder add DanDuocTiemLuc to Mau for BoTroMau.
                // The AmTran builder uses Mau alone.
                ttnhanvat.BoTroMau = thatTinhNhanVat.Mau + thatTinhNhanVat.DanDuocTiemLuc;
                ttnhanvat.BoTroNoiLuc = thatTinhNhanVat.Noicong;
                ttnhanvat.CapHoangKimNhanVat = thatTinhNhanVat.CapHoangKimNhanVat;


                // The character's default skill from its config entry goes into DanhSachVoCong[0].
                // Its level is raised by CapHoangKimNhanVat, so VoCong1Level 5 with
                // CapHoangKimNhanVat 2 gives level 7. The config entry is looked up by the
                // CodeName of the NhanVat just built.
                VoCong ttvocong = new VoCong(ConfigManager.instance.nhanVatCfgs[ttnhanvat.CodeName].VoCongMacDinh,
                                                        thatTinhNhanVat.VoCong1Level + thatTinhNhanVat.CapHoangKimNhanVat,
                                                        thatTinhNhanVat.CapHoangKimVoCong);
                ttnhanvat.DanhSachVoCong[0] = ttvocong;
            }
            return ttnhanvat;

        }

        /// <summary>
        /// Same steps as the ThatTinh builder, but over the five NVLongTran slots. Any viTri
        /// outside 1 to 5 returns null.
        /// </summary>
        public static NhanVat GetNhanVatFromUserInfoThienLongTran(HTTPGetUserInfoResponse userInfo, int viTri)
        {
            int idNhanVat = 0;
            switch (viTri)
            {
                case 1:
                    idNhanVat = userInfo.DoiHinh.NVLongTran1;
                    break;
                case 2:
                    idNhanVat = userInfo.DoiHinh.NVLongTran2;
                    break;
                case 3:
                    idNhanVat = userInfo.DoiHinh.NVLongTran3;
                    break;
                case 4:
                    idNhanVat = userInfo.DoiHinh.NVLongTran4;
                    break;
                case 5:
                    idNhanVat = userInfo.DoiHinh.NVLongTran5;
                    break;
                default:
                    idNhanVat = 0;
                    break;
            }

            if (idNhanVat <= 0)
            {
                return null;
            }

            NhanVat ttnhanvat = null;

            HTTPGetUserInfoResponse.nhanvat thatTinhNhanVat = userInfo.NhanVat.Find(e => e.Id == idNhanVat);
            if (thatTinhNhanVat != null)
            {
                ttnhanvat = new NhanVat(thatTinhNhanVat.Name, thatTinhNhanVat.Level, thatTinhNhanVat.KyNgoCocLevel);
                ttnhanvat.BoTroCong = thatTinhNhanVat.Cong;
                ttnhanvat.BoTroThu = thatTinhNhanVat.Thu;
                ttnhanvat.BoTroMau = thatTinhNhanVat.Mau + thatTinhNhanVat.DanDuocTiemLuc;
                ttnhanvat.BoTroNoiLuc = thatTinhNhanVat.Noicong;
                ttnhanvat.CapHoangKimNhanVat = thatTinhNhanVat.CapHoangKimNhanVat;


                VoCong ttvocong = new VoCong(ConfigManager.instance.nhanVatCfgs[ttnhanvat.CodeName].VoCongMacDinh,
                                                        thatTinhNhanVat.VoCong1Level + thatTinhNhanVat.CapHoangKimNhanVat,
                                                        thatTinhNhanVat.CapHoangKimVoCong);
                ttnhanvat.DanhSachVoCong[0] = ttvocong;
            }
            return ttnhanvat;
        }

        /// <summary>
        /// Resolves LCLongTranN for viTri 1 to 5 against userInfo.LongChau by ID. A 0 or unmatched
        /// id gives null. A match gives a new LongChau built from the response entry.
        /// </summary>
        public static LongChau GetLongChauFromUserInfoThienLongTran(HTTPGetUserInfoResponse userInfo, int viTri)
        {
            int idLongChau = 0;
            switch (viTri)
            {
                case 1:
                    idLongChau = userInfo.DoiHinh.LCLongTran1;
                    break;
                case 2:
                    idLongChau = userInfo.DoiHinh.LCLongTran2;
                    break;
                case 3:
                    idLongChau = userInfo.DoiHinh.LCLongTran3;
                    break;
                case 4:
                    idLongChau = userInfo.DoiHinh.LCLongTran4;
                    break;
                case 5:
                    idLongChau = userInfo.DoiHinh.LCLongTran5;
                    break;
                default:
                    idLongChau = 0;
                    break;
            }

            if (idLongChau <= 0)
            {
                return null;
            }

            LongChau longChau = null;

            HTTPGetUserInfoResponse.longchau longchau = userInfo.LongChau.Find(e => e.ID == idLongChau);
            if (longchau != null)
            {
                longChau = new LongChau(longchau);
            }
            return longChau;
        }


        /// <summary>
        /// Covers AmTran slots 1 to 10. It differs from the ThatTinh builder only in leaving
        /// DanDuocTiemLuc out of BoTroMau.
        /// </summary>
        public static NhanVat GetNhanVatFromUserInfoAmTran(HTTPGetUserInfoResponse userInfo, int viTri)
        {
            int idNhanVat = 0;
            switch (viTri)
            {
                case 1:
                    idNhanVat = userInfo.DoiHinh.AmTran1;
                    break;
                case 2:
                    idNhanVat = userInfo.DoiHinh.AmTran2;
                    break;
                case 3:
                    idNhanVat = userInfo.DoiHinh.AmTran3;
                    break;
                case 4:
                    idNhanVat = userInfo.DoiHinh.AmTran4;
                    break;
                case 5:
                    idNhanVat = userInfo.DoiHinh.AmTran5;
                    break;
                case 6:
                    idNhanVat = userInfo.DoiHinh.AmTran6;
                    break;
                case 7:
                    idNhanVat = userInfo.DoiHinh.AmTran7;
                    break;
                case 8:
                    idNhanVat = userInfo.DoiHinh.AmTran8;
                    break;
                case 9:
                    idNhanVat = userInfo.DoiHinh.AmTran9;
                    break;
                case 10:
                    idNhanVat = userInfo.DoiHinh.AmTran10;
                    break;
                default:
                    idNhanVat = 0;
                    break;
            }
            
            if (idNhanVat <= 0)
            {
                return null;
            }        

            NhanVat ttnhanvat = null;

            HTTPGetUserInfoResponse.nhanvat thatTinhNhanVat = userInfo.NhanVat.Find(e => e.Id == idNhanVat);
            if (thatTinhNhanVat != null)            
            {
                ttnhanvat = new NhanVat(thatTinhNhanVat.Name, thatTinhNhanVat.Level, thatTinhNhanVat.KyNgoCocLevel);                
                ttnhanvat.BoTroCong = thatTinhNhanVat.Cong;
                ttnhanvat.BoTroThu = thatTinhNhanVat.Thu;
                ttnhanvat.BoTroMau = thatTinhNhanVat.Mau;
                ttnhanvat.BoTroNoiLuc = thatTinhNhanVat.Noicong;
                ttnhanvat.CapHoangKimNhanVat = thatTinhNhanVat.CapHoangKimNhanVat;


                VoCong ttvocong = new VoCong(ConfigManager.instance.nhanVatCfgs[ttnhanvat.CodeName].VoCongMacDinh,
                                                        thatTinhNhanVat.VoCong1Level + thatTinhNhanVat.CapHoangKimNhanVat,
                                                        thatTinhNhanVat.CapHoangKimVoCong);
                ttnhanvat.DanhSachVoCong[0] = ttvocong;
            }   
            return ttnhanvat;
        }

        /// <summary>
        /// Unlike the id lookups, which fall back to 0, an out-of-range viTri here yields level 1.
        /// </summary>
        public static int GetLevelThatTinhTranFromViTri(HTTPGetUserInfoResponse userInfo, int viTri)
        {
            int levelToReturn;
            switch (viTri)
            {
                case 1:
                    levelToReturn = userInfo.DoiHinh.LevelThatTinh1;
                    break;
                case 2:
                    levelToReturn = userInfo.DoiHinh.LevelThatTinh2;
                    break;
                case 3:
                    levelToReturn = userInfo.DoiHinh.LevelThatTinh3;
                    break;
                case 4:
                    levelToReturn = userInfo.DoiHinh.LevelThatTinh4;
                    break;
                case 5:
                    levelToReturn = userInfo.DoiHinh.LevelThatTinh5;
                    break;
                case 6:
                    levelToReturn = userInfo.DoiHinh.LevelThatTinh6;
                    break;
                case 7:
                    levelToReturn = userInfo.DoiHinh.LevelThatTinh7;
                    break;
                case 8:
                    levelToReturn = userInfo.DoiHinh.LevelThatTinh8;
                    break;
                case 9:
                    levelToReturn = userInfo.DoiHinh.LevelThatTinh9;
                    break;
                case 10:
                    levelToReturn = userInfo.DoiHinh.LevelThatTinh10;
                    break;
                default:
                    levelToReturn = 1;
                    break;
            }
            return levelToReturn;
        }

        /// <summary>
        /// Slot i is stored at index i - 1, so slot 1 is element 0 and slot 10 is element 9.
        /// </summary>
        public static int[] GetLevelThatTinhFromUserInfo(HTTPGetUserInfoResponse userInfo)
        {            
            int[] levelthattinh = new int[10];
            for (int i = 1; i <= 10; i++)
            {
                levelthattinh[i - 1] = GetLevelThatTinhTranFromViTri(userInfo, i);
            }
            return levelthattinh;
        }

        /// <summary>
        /// HauCung slots 1 to 8. The character is built by GetNhanVatFromId rather than inline, so
        /// the stat rules for this line-up come from that method.
        /// </summary>
        public static NhanVat GetNhanVatFromUserInfoHauCungTran(HTTPGetUserInfoResponse userInfo, int viTri)
        {
            int idNhanVat = 0;
            switch (viTri)
            {
                case 1:
                    idNhanVat = userInfo.DoiHinh.HauCung1;
                    break;
                case 2:
                    idNhanVat = userInfo.DoiHinh.HauCung2;
                    break;
                case 3:
                    idNhanVat = userInfo.DoiHinh.HauCung3; break;
                case 4:
                    idNhanVat = userInfo.DoiHinh.HauCung4;
                    break;
                case 5:
                    idNhanVat = userInfo.DoiHinh.HauCung5;
                    break;
                case 6:
                    idNhanVat = userInfo.DoiHinh.HauCung6;
                    break;
                case 7:
                    idNhanVat = userInfo.DoiHinh.HauCung7;
                    break;
                case 8:
                    idNhanVat = userInfo.DoiHinh.HauCung8;
                    break;
                
                default:
                    idNhanVat = 0;
                    break;
            }

            if (idNhanVat <= 0)
            {
                return null;
            }

            return GetNhanVatFromId(userInfo, idNhanVat);
        }


        /// <summary>
        /// True only when all eight HauCung slots hold a character and every one has
        /// CapHoangKimNhanVat above 0. The first empty slot, or the first value of 0 or less, ends
        /// the loop with false.
        /// </summary>
        public static bool IsHauCungHoangKim(HTTPGetUserInfoResponse userInfo)
        {
            bool isHoangKim = true;

            for (int i = 1; i <= 8; i++)
            {
                NhanVat nv = GetNhanVatFromUserInfoHauCungTran(userInfo, i);
                if (nv != null && nv.CapHoangKimNhanVat <= 0)
                {
                    isHoangKim = false;
                    break;
                }
                else if (nv == null)
                {
                    isHoangKim = false;
                    break;
                }
            }
            return isHoangKim;
        }


        /// <summary>
        /// Builds the eight-slot HauCung array with empty slots left null. It runs the same
        /// all-filled, all-above-zero test as IsHauCungHoangKim, but does not stop early, so every
        /// slot is still filled in.
        /// </summary>
        public static NhanVat[] BuildHauCungTranFromUserInfo(HTTPGetUserInfoResponse userInfo)
        {
            NhanVat[] tmp = new NhanVat[8];

            bool isHC_HK = true;
            for (int i = 1; i <= 8; i++)
            {
                NhanVat nv = GetNhanVatFromUserInfoHauCungTran(userInfo, i);
                tmp[i - 1] = nv;

                if (nv != null && nv.CapHoangKimNhanVat <= 0)
                {
                    isHC_HK = false;
                }
                else if (nv == null)
                {
                    isHC_HK = false;
                }
            }


            // Only when every slot passes does each character's first skill gain one level, so a
            // level 7 skill becomes 8. If any slot is empty or has CapHoangKimNhanVat of 0 or
            // less, no skill is raised.
            if (isHC_HK)
            {
                for (int i = 0; i < tmp.Length; i++)
                {
                    if (tmp[i] != null && tmp[i].DanhSachVoCong != null && tmp[i].DanhSachVoCong.Length > 0)
                    {
                        tmp[i].DanhSachVoCong[0].Level ++;
                    }
                }
            }

            return tmp;
        }



        /// <summary>
        /// Slot i goes to index i - 1. Unfilled slots stay null, so callers must allow null
        /// entries.
        /// </summary>
        public static NhanVat[] BuildThatTinhTranFromUserInfo(HTTPGetUserInfoResponse userInfo)
        {
            NhanVat[] tmp = new NhanVat[10];


            for (int i = 1; i <= 10; i++)
            {
                NhanVat nv = GetNhanVatFromUserInfoThatTinhTran(userInfo, i);
                tmp[i - 1] = nv;
            }

            return tmp;
        }


        /// <summary>
        /// Five LCLongTran slots, slot i at index i - 1. An empty or unmatched slot leaves null.
        /// </summary>
        public static LongChau[] BuildLCThienLongTranFromUserInfo(HTTPGetUserInfoResponse userInfo)
        {
            LongChau[] tmp = new LongChau[5];


            for (int i = 1; i <= 5; i++)
            {
                LongChau nv = GetLongChauFromUserInfoThienLongTran(userInfo, i);
                tmp[i - 1] = nv;
            }

            return tmp;
        }
        /// <summary>
        /// Five NVLongTran slots, slot i at index i - 1. An empty or unmatched slot leaves null.
        /// </summary>
        public static NhanVat[] BuildNVThienLongTranFromUserInfo(HTTPGetUserInfoResponse userInfo)
        {
            NhanVat[] tmp = new NhanVat[5];


            for (int i = 1; i <= 5; i++)
            {
                NhanVat nv = GetNhanVatFromUserInfoThienLongTran(userInfo, i);
                tmp[i - 1] = nv;
            }

            return tmp;
        }

        /// <summary>
        /// Ten AmTran slots, slot i at index i - 1. An empty or unmatched slot leaves null.
        /// </summary>
        public static NhanVat[] BuildAmTranTranFromUserInfo(HTTPGetUserInfoResponse userInfo)
        {
            NhanVat[] tmp = new NhanVat[10];


            for (int i = 1; i <= 10; i++)
            {
                NhanVat nv = GetNhanVatFromUserInfoAmTran(userInfo, i);
                tmp[i - 1] = nv;
            }

            return tmp;
        }






        /// <summary>
        /// Stores the local clock minus the given server time. A client time of 10:00:05 against a
        /// server time of 10:00:00 gives +5 seconds, and a client running behind gives a negative
        /// offset.
        /// </summary>
        public void SetServerTime(DateTime serverTime)
        {            
            this.offSetTimeClientServer = (DateTime.Now - serverTime);
        }

        /// <summary>
        /// Equal is enough: 100 Vang against a cost of 100 returns true. When the gold is short, it
        /// opens NapXuPopup and returns false, so a caller only needs to stop on false. It reads
        /// data directly and needs user data loaded.
        /// </summary>
        public bool CheckVang(int soLuong)
        {
            if (data.Account.Vang >= soLuong)
            {               
                return true;
            }
            else
            {
                NapXuPopup.Create();
                return false;
            }
        }

    }



   /// <summary>
   /// Coroutine that suspends on the WWW until the download ends. A null error means the body is
   /// decrypted with aes and parsed into HTTPTopXongPhaResponse. A null parse, a non-OK ErrorCode
   /// or a network error each goes to its own failure handler.
   /// </summary>
   public System.Collections.IEnumerator WaitForGetTopXongPha(WWW www)
   {

       HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.GET_TOP_THIEU_LAM;
       yield return www;

       if (www.error == null)
       {
           string json = aes.Decrypt(www.text);
           HTTPTopXongPhaResponse response = JsonMapper.ToObject<HTTPTopXongPhaResponse>(json);
           if (response != null)
           {
               if (response.ErrorCode == HTTP_ERROR_CODE.OK)
               {
                   // On OK, the ranking popup is created from the whole response before the
                   // success handler closes the loading popup.
                   XepHangThieuLamPopup.Create(response);

                   OnRequestSuccess(request_code);
               }
               else
               {
                   OnRequestFailByServerResult(request_code, response.ErrorCode, response.ErrorMsg);
               }
           }
           else
           {
               OnRequestFailByCantReadResult(request_code, www);
           }
       }
       else
       {
           OnRequestFailByNetwork(request_code, www);
       }
   }


   /// <summary>
   /// Sends this user's AID and token with the alliance id and the member id. The JSON is posted to
   /// LobbyURL + "/ChuyenMinhChu", and waitFunc is passed to SendRequest unchanged.
   /// </summary>
   public void ChuyenMinhChu(OnRequest waitFunc, int lienMinhId, int memberId)
   {
       HTTPDuoiRaKhoiLienMinhRequest request = new HTTPDuoiRaKhoiLienMinhRequest();
       request.Aid = UserInfo.AID;
       request.Token = UserInfo.AccessToken;
       request.Id = lienMinhId;
       request.MemberId = memberId;

       string requestString = JsonMapper.ToJson(request);


       string HTTPRequest = LobbyURL + "/ChuyenMinhChu";
       SendRequest(HTTPRequest, requestString, waitFunc, true);
   }

   /// <summary>
   /// Parses the reply as HTTPGetThanhVienLienMinhResponse. The returned member list reaches
   /// LienMinhForm only if that form is active. Otherwise only the success handler runs.
   /// </summary>
   public System.Collections.IEnumerator WaitForChuyenMinhChu(WWW www)
   {
       HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.DUOI_RA_KHOI_LIENMINH;
       yield return www;

       if (www.error == null)
       {
           string json = aes.Decrypt(www.text);
           HTTPGetThanhVienLienMinhResponse response = JsonMapper.ToObject<HTTPGetThanhVienLienMinhResponse>(json);
           if (response != null)
           {
               if (response.ErrorCode == HTTP_ERROR_CODE.OK)
               {                  
                   if (gameMg.ActiveForm == FormName.LienMinhForm)
                   {
                       LienMinhForm popup = (LienMinhForm)gameMg.FormDictionary[FormName.LienMinhForm];                       
                       popup.OnDuoiRaKhoiLienMinhLienMinhSuccess(response.DanhSachThanhVien);
                   }
                   OnRequestSuccess(request_code);
               }
               else
               {
                   OnRequestFailByServerResult(request_code, response.ErrorCode, response.ErrorMsg);
               }
           }
           else
           {
               OnRequestFailByCantReadResult(request_code, www);
           }
       }
       else
       {
           OnRequestFailByNetwork(request_code, www);
       }
   }


   /// <summary>
   /// Sends capDauId, datCua and datCuoc as CapDauId, DatCua and GiaTriDat, along with this user's
   /// AID and token.
   /// </summary>
   public void DatCuocWorldCup(OnRequest waitFunc, int capDauId, int datCua, int datCuoc)
   {
       HTTPDatCuocWorldCupRequest request = new HTTPDatCuocWorldCupRequest();
       request.Aid = UserInfo.AID;
       request.Token = UserInfo.AccessToken;
       request.CapDauId = capDauId;
       request.DatCua = datCua;
       request.GiaTriDat = datCuoc;

       string requestString = JsonMapper.ToJson(request);


       string HTTPRequest = LobbyURL + "/DatCuocWorldCup";
       SendRequest(HTTPRequest, requestString, waitFunc, true);
   }

   /// <summary>
   /// On OK, the UpdateInfo in the response is applied first, then the bet popup is closed. After
   /// that, KyNgoForm's WorldCup is refreshed from FormDictionary whatever form is active. The cast
   /// expects that entry to exist and to be a KyNgoForm.
   /// </summary>
   public System.Collections.IEnumerator WaitForDatCuocWorldCup(WWW www)
   {
       HTTP_REQUEST_CODE request_code = HTTP_REQUEST_CODE.DAT_CUOC_CA_NHAN;
       yield return www;

       if (www.error == null)
       {
           string json = aes.Decrypt(www.text);
           HTTPDatCuocWorldCupResponse response = JsonMapper.ToObject<HTTPDatCuocWorldCupResponse>(json);
           if (response != null)
           {
               if (response.ErrorCode == HTTP_ERROR_CODE.OK)
               {
                   UserInfo.UpdateData(response.UpdateInfo);
                   DatCuocWorldCupPopup.Release();

                   KyNgoForm popup = (KyNgoForm)GameMg.FormDictionary[FormName.KyNgoForm];                   
                   popup.WorldCup.SyncWithNetworkData();

                   OnRequestSuccess(request_code);
               }
               else
               {
                   OnRequestFailByServerResult(request_code, response.ErrorCode, response.ErrorMsg);
               }
           }
           else
           {
               OnRequestFailByCantReadResult(request_code, www);
           }
       }
       else
       {
           OnRequestFailByNetwork(request_code, www);
       }
   }









    /// <summary>
    /// Sends the card type, pin, serial and phone number. It carries both the publisher identity
    /// (User and DranetecToken) and the game session (AID and AccessToken).
    /// </summary>
    public void VerifyCardDranetec(OnRequest waitFunc  , string cardType , string pin, 
                                string serial , string phoneNo )
    {
        HTTPVerifyCardRequest request = new HTTPVerifyCardRequest();
        request.PublisherId = UserInfo.User;
        request.DranetecToken = UserInfo.DranetecToken;
        request.Aid = UserInfo.AID;
        request.Token = UserInfo.AccessToken;
        request.CardType = cardType;
        request.CardCode = pin;
        request.CardSerial = serial;
        request.PhoneNum = phoneNo;

        string requestString = JsonMapper.ToJson(request);


        string HTTPRequest = LobbyURL + "/VerifyCardDranetec";
        SendRequest(HTTPRequest, requestString, waitFunc, true);
    }




    /// <summary>
    /// Setting the timer to zero stops Update from also running its timeout branch for this
    /// request. An error whose text contains "Server" is shown as it is. Any other error gets the
    /// network-check prefix, and the message is logged.
    /// </summary>
    public void OnRequestFailByNetwork(HTTP_REQUEST_CODE code ,WWW www)
    {
        m_ConnectTimeOut = 0f;

        string caption = www.error;

        if (!caption.Contains("Server"))
        {
			caption = "Lỗi mạng - vui lòng kiểm tra wifi hoặc 3G: " + www.error;
        }
        MessagePopup.Create(caption);

        
        Debug.Log(caption);
        

        NetworkLoadingPopup.Release();
    }

    public void OnRequestFailByCantReadResult(HTTP_REQUEST_CODE code , WWW www)
    {
        m_ConnectTimeOut = 0f;

		string caption = "Không đọc dược dữ liệu trả về:" + www.text;

		MessagePopup.Create( caption );


        Debug.Log(caption);

        NetworkLoadingPopup.Release();
    }

    /// <summary>
    /// Named by string in the OK popup of OnRequestFailByServerResult. It shows a loading popup and
    /// then logs out through GameManager.
    /// </summary>
    public void OnTokenInvalid()
    {
        NetworkLoadingPopup.Create("Đăng xuất");
        GameManager.Instance.Logout();
    }

    /// <summary>
    /// Named by string in the same way. It only switches the active form to LoginForm and does not
    /// log out.
    /// </summary>
    public void OnTokenInvalidSelectServer()
    {
        GameManager.Instance.ActiveForm = FormName.LoginForm;
    }

    /// <summary>
    /// Either the exact message text or INVALID_TOKEN counts as an invalid token. On
    /// SelectServerForm, the OK popup then calls OnTokenInvalidSelectServer; on any other form, it
    /// calls OnTokenInvalid. Both method names are passed as strings with this.gameObject, so
    /// renaming either method must change the matching string. Other errors are shown and logged,
    /// and the loading popup is released in every case.
    /// </summary>
    public void OnRequestFailByServerResult(HTTP_REQUEST_CODE code, HTTP_ERROR_CODE error_code, string error_msg)
    {
        if (error_msg == "Token không chính xác" || error_code == HTTP_ERROR_CODE.INVALID_TOKEN)
        {
            m_ConnectTimeOut = 0f;
            if (GameManager.Instance.ActiveForm == FormName.SelectServerForm)
            {
                MessageOKPopup.Create("Token hết hạn, bạn cần đăng nhập lại!", this.gameObject, "OnTokenInvalidSelectServer");
            }
            else
            {
                MessageOKPopup.Create("Có người khác đăng nhập vào tài khoản của bạn!", this.gameObject, "OnTokenInvalid");
            }
            
           
        }
        else
        {
            m_ConnectTimeOut = 0f;
            string caption = error_msg;
            MessagePopup.Create(caption);

            Debug.Log(caption);
        }

        NetworkLoadingPopup.Release();
    }

    /// <summary>
    /// Only clears the timer and the loading popup. Any handling of the result happens in the
    /// WaitFor coroutine before this call.
    /// </summary>
    public void OnRequestSuccess(HTTP_REQUEST_CODE code)
    {
        m_ConnectTimeOut = 0f;

        NetworkLoadingPopup.Release();
    }
}
