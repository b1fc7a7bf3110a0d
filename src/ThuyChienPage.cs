/*
 * Runs a three-screen naval battle page built on 5×5 tile grids: a gate screen, a formation screen
 * where ships are placed on tiles and given characters, and a battle screen that shows the
 * player's board and the enemy board. Server state arrives as an HTTPBanTauInfoResponse through
 * SetInfo, XepDHThuyChien or StartThuyChien. The last two first clear m_firstSetupGUI, and
 * SetupGUI then picks the active screen from Info.State and rebuilds the boards only while that
 * flag is false. Tiles are addressed either as (column, row), with row growing downward, or as
 * 1-based numbers row*5+column+1, and PosToTile, TileToPos and GetTileTau convert between these
 * and local positions. Shots, auto-battle replays and item uses are sent through HTTP.Instance,
 * and their results are applied by UpdateBanTau, HandleAutoBanTau and HandleUseVPThuyChien. These
 * run coroutine animations while m_inPlayEffect blocks new shots.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class ThuyChienPage : MonoBehaviour
{
	/// <summary>
	/// Side length of every board. Tile numbers run from 1 to NUM_TILE*NUM_TILE (1..25).
	/// SetupTauChien uses a literal 5 in its modulo, so that literal and this constant must change
	/// together.
	/// </summary>
	private const int NUM_TILE = 5;
	/// <summary>
	/// Distance in local units between neighbouring tile centers. Tile (i, j) sits at (i*105,
	/// -j*105) relative to its board root, so rows go downward on screen.
	/// </summary>
	private const int TILE_SIZE = 105;
	/// <summary>
	/// A bullet's travel time is its distance divided by this value. A 500-unit shot therefore
	/// lasts 0.005 s, and the hit check follows almost at once.
	/// </summary>
	private const float BULLET_SPEED = 100000;
	/// <summary>
	/// The three screens. SetupGUI, XepDoiHinhClick and ThoatThuyChienClick each turn exactly one
	/// of them on.
	/// </summary>
	public GameObject m_gateScene;
	public GameObject m_xepDoiHinhScene;
	public GameObject m_thuyChienScene;
	
	/// <summary>
	/// Board roots. Tiles are parented under them, and their local positions are the origin for
	/// TileToPos. PosToTile measures only against m_itemRootXepDoiHinh, so ship positions on the
	/// formation screen must share that root's space.
	/// </summary>
	public GameObject m_itemRootXepDoiHinh;
	public GameObject m_itemRootDich;
	public GameObject m_itemRootTa;
	public GameObject m_oThuyChienPrefab;

	public GameObject m_thamChienBt;
	public GameObject m_xepDHBt;
	
	public GameObject m_traPhiGroup;
	
	public GameObject m_dragonBullet;
	public GameObject m_dragonBullet2;
	
	public GameObject m_effectNo;
	public GameObject m_effectNo2;
	
	public UILabel m_cuDiemName;
	public UILabel m_chienTichValue;
	public UILabel m_soTauConLaiValue;
	public UILabel m_phongTuyenValue;
	public UILabel m_chienTichTrongNgayValue;
	
	/// <summary>
	/// Ship views for each board. Entry k corresponds to Tau(k+1) in the server data. DatTau,
	/// StartThuyChienClick, UpdateListTauChien and SetupGUI index entries 0..2 directly, so each
	/// list needs at least three ships.
	/// </summary>
	public List<TauChienItem> m_listTauChienXDH = new List<TauChienItem>();
	public List<TauChienItem> m_listTauChienTa = new List<TauChienItem>();
	public List<TauChienItem> m_listTauChienDich = new List<TauChienItem>();
	
	/// <summary>
	/// Item avatars, kept parallel by index to m_listNameVPHoTro.
	/// </summary>
	public List<OtherAvatar> m_vpHoTroAvatar = new List<OtherAvatar>();
	
	/// <summary>
	/// Tile grids indexed [column, row]. The formation grid is recreated on every rebuild, while
	/// the two battle grids keep their tiles once created.
	/// </summary>
	private OThuyChienItem[,] m_mapXepDoiHinh = new OThuyChienItem[NUM_TILE, NUM_TILE];
	private OThuyChienItem[,] m_mapDoiHinhTa = new OThuyChienItem[NUM_TILE, NUM_TILE];
	private OThuyChienItem[,] m_mapDoiHinhDich = new OThuyChienItem[NUM_TILE, NUM_TILE];
	
	private List<Vector2> m_listTileDaCheck = new List<Vector2>();
	
	/// <summary>
	/// Index into m_listTauChienXDH of the ship waiting for a character pick, or -1 when no pick is
	/// pending.
	/// </summary>
	private int m_tauChonNhanVat = -1;
	
	/// <summary>
	/// Latest server state. Shot and item handlers replace only its Info part.
	/// </summary>
	private HTTPBanTauInfoResponse m_thuyChienInfo = new HTTPBanTauInfoResponse();
	
	/// <summary>
	/// While false, the next SetupGUI rebuilds the formation or battle boards. SetupGUI always sets
	/// it back to true at the end.
	/// </summary>
	private bool m_firstSetupGUI = false;
	/// <summary>
	/// True while a shot or auto replay is animating. RequestBanTau and AutoBanTauClick do nothing
	/// while it is set.
	/// </summary>
	private bool m_inPlayEffect = false;
	
	private bool m_isShowTau = false;
	
	/// <summary>
	/// Item names used to look up consumables by Name. Position i here selects m_vpHoTroAvatar[i].
	/// </summary>
	private readonly string[] m_listNameVPHoTro = new string[]{"VP_ThuyChien_DoTham", "VP_ThuyChien_HoaMu", "VP_ThuyChien_HoiMauAll", "VP_ThuyChien_HoiMauOne", "VP_ThuyChien_TangHoaLuc"};
	
	/// <summary>
	/// The Request/Use item methods set at most one of these flags. HandleUseVPThuyChien reads them
	/// to choose its message and ignores a response when none is set. Any path that clears them
	/// before the response arrives suppresses that response.
	/// </summary>
	private bool m_requestUseVPHoiMauOne = false;
	private bool m_requestUseVPHoiMauAll = false;
	private bool m_requestUseVPTangHoaLuc = false;
	private bool m_requestUseVPHoaMu = false;
	private bool m_requestUseVPDoTham = false;
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	public void SyncWithNetworkData()
	{
		// The reply is handled by HTTP.Instance.WaitForThuyChienInfo.
		HTTP.Instance.RequestThuyChienInfo(new HTTP.OnRequest(HTTP.Instance.WaitForThuyChienInfo));
	}
	
	public void SetInfo(HTTPBanTauInfoResponse response)
	{
		// Leaves m_firstSetupGUI as it is, so the boards are only redrawn, not rebuilt, unless a
		// caller cleared the flag first.
		m_thuyChienInfo = response;
		SetupGUI();
	}
	
	public void XepDHThuyChien(HTTPBanTauInfoResponse response)
	{
		// Forces SetupGUI to rebuild the board for the new state.
		m_firstSetupGUI = false;
		SetInfo(response);
	}
	
	private void SetupGUIGate()
	{
		// Fills the gate labels from m_thuyChienInfo. It also decides whether the fee group and
		// its price are shown.
		UILabel label = m_xepDHBt.GetComponentInChildren<UILabel>();
		// Default button text, replaced below in the FINISH case where the summed Mau is zero or
		// less.
		label.text = "Tham chiến";
		m_cuDiemName.text = m_thuyChienInfo.TenCuDiem;
		m_chienTichValue.text = m_thuyChienInfo.DiemMoi.ToString();
		m_soTauConLaiValue.text = m_thuyChienInfo.SoTauConLai.ToString() + " tàu địch";
		// Hides the fee group while attempts remain or a battle is running. In state NONE with no
		// attempts left, the group keeps whatever visibility it had before.
		if(m_thuyChienInfo.Info.SoLuotBanTauConLai > 0 || m_thuyChienInfo.Info.State == HTTPBanTauInfo.BanTauState.STARTED)
		{
			m_traPhiGroup.SetActive(false);
		}
		else
		{
			if(m_thuyChienInfo.Info.State == HTTPBanTauInfo.BanTauState.FINISH)
			{
				// Adds eight of the player's Mau values. When the total is at or below zero, the
				// button text changes and the fee group shows GiaMuaLuotBanTau as its price.
				// Otherwise the group is hidden.
				if((m_thuyChienInfo.Info.NguoiChoi.Tau1.Nv1.Mau + 
				m_thuyChienInfo.Info.NguoiChoi.Tau1.Nv2.Mau + 
				m_thuyChienInfo.Info.NguoiChoi.Tau1.Nv3.Mau +
				m_thuyChienInfo.Info.NguoiChoi.Tau2.Nv1.Mau +
				m_thuyChienInfo.Info.NguoiChoi.Tau2.Nv2.Mau +
				m_thuyChienInfo.Info.NguoiChoi.Tau2.Nv3.Mau +
				m_thuyChienInfo.Info.NguoiChoi.Tau3.Nv1.Mau +
				m_thuyChienInfo.Info.NguoiChoi.Tau3.Nv2.Mau) <= 0)
				{
					label.text = "Hồi sinh";
					m_traPhiGroup.SetActive(true);
					UILabel traPhiLabel = m_traPhiGroup.GetComponentInChildren<UILabel>();
					traPhiLabel.text = m_thuyChienInfo.Info.GiaMuaLuotBanTau.ToString();
				}
				else
				{
					m_traPhiGroup.SetActive(false);
				}
			}
		}
		// Returning to the gate drops any pending item choice.
		m_requestUseVPHoiMauAll = false;
		m_requestUseVPHoiMauOne = false;
		m_requestUseVPTangHoaLuc = false;
		m_requestUseVPHoaMu = false;
		m_requestUseVPDoTham = false;
	}
	
	public void SetupGUI()
	{
		// Chooses the screen from the state. A state outside NONE, FINISH, BUILD_DH and STARTED
		// leaves all three screens as they were.
		if(m_thuyChienInfo.Info.State == HTTPBanTauInfo.BanTauState.NONE ||
			m_thuyChienInfo.Info.State == HTTPBanTauInfo.BanTauState.FINISH)
		{
			m_gateScene.SetActive(true);
			m_xepDoiHinhScene.SetActive(false);
			m_thuyChienScene.SetActive(false);
		}
		else if(m_thuyChienInfo.Info.State == HTTPBanTauInfo.BanTauState.BUILD_DH)
		{
			m_gateScene.SetActive(false);
			m_xepDoiHinhScene.SetActive(true);
			m_thuyChienScene.SetActive(false);
		}
		else if(m_thuyChienInfo.Info.State == HTTPBanTauInfo.BanTauState.STARTED)
		{
			m_gateScene.SetActive(false);
			m_xepDoiHinhScene.SetActive(false);
			m_thuyChienScene.SetActive(true);
			// Entering the battle screen clears any pending item choice.
			m_requestUseVPHoiMauAll = false;
			m_requestUseVPHoiMauOne = false;
			m_requestUseVPTangHoaLuc = false;
			m_requestUseVPHoaMu = false;
			m_requestUseVPDoTham = false;
		}
		
		string vpName = string.Empty;
		
		// Shows, for each item name, the Quantity of the user's consumable with that Name. When
		// the user has none of that item, the shorter Set overload is used instead.
		for(int i = 0; i < m_listNameVPHoTro.Length; ++i)
		{
			vpName = m_listNameVPHoTro[i];
			HTTPGetUserInfoResponse.vatphamtieuthu vp = HTTP.Instance.UserInfo.Data.VatPhamTieuThu.Find(delegate(HTTPGetUserInfoResponse.vatphamtieuthu e)
			{
				return e.Name == vpName;
			});
			if(vp != null)
			{
				m_vpHoTroAvatar[i].Set(vpName, true, 0, 0, -1, -1, -1, vp.Quantity);
			}
			else
			{
				m_vpHoTroAvatar[i].Set(vpName, true, 0);
			}
		}
		
		// activeInHierarchy also requires every parent to be active, so the gate labels are filled
		// only when the page itself is showing.
		if(m_gateScene.activeInHierarchy)
		{
			SetupGUIGate();
		}
		
		if(m_firstSetupGUI == false)
		{
			// Rebuilds the formation screen. All ships go off the board, old tiles are destroyed,
			// and 25 fresh tiles are laid out.
			if(m_thuyChienInfo.Info.State == HTTPBanTauInfo.BanTauState.BUILD_DH)
			{
				for(int i = 0; i < m_listTauChienXDH.Count; ++i)
				{
					// Each formation ship starts with TilePos (-1, -1), which DatTau and
					// StartThuyChienClick treat as "not placed".
					m_listTauChienXDH[i].Set(i, new Vector2(-1, -1), true);
				}
				// Unity's Destroy takes effect at the end of the frame. A fresh array therefore
				// replaces the map at once, so no stale tile is looked up.
				foreach(Transform child in m_itemRootXepDoiHinh.transform)
				{
					Destroy(child.gameObject);
				}
				m_mapXepDoiHinh = new OThuyChienItem[NUM_TILE, NUM_TILE];
				
				for(int i = 0; i < NUM_TILE; ++i)
				{
					for(int j = 0; j < NUM_TILE; ++j)
					{
						OThuyChienItem oItem = ((GameObject)Instantiate(m_oThuyChienPrefab)).GetComponent<OThuyChienItem>();
						oItem.gameObject.transform.parent = m_itemRootXepDoiHinh.transform;
						oItem.gameObject.transform.localScale = Vector3.one;
						oItem.gameObject.transform.localRotation = Quaternion.identity;
						oItem.gameObject.transform.localPosition = new Vector3(i * TILE_SIZE, -j * TILE_SIZE, -1);
						// Tile number j*5+i+1; for example, column 2, row 1 gives 8. The enemy
						// board passes true here instead of false.
						oItem.Set(j * 5 + i + 1, false);
						m_mapXepDoiHinh[i, j] = oItem;
					}
				}
			}
			else if(m_thuyChienInfo.Info.State == HTTPBanTauInfo.BanTauState.STARTED)
			{
				// ta start
				SetupTauChien(m_thuyChienInfo.Info.NguoiChoi.Tau1, m_listTauChienTa[0], 0, m_itemRootTa);
				SetupTauChien(m_thuyChienInfo.Info.NguoiChoi.Tau2, m_listTauChienTa[1], 1, m_itemRootTa);
				SetupTauChien(m_thuyChienInfo.Info.NguoiChoi.Tau3, m_listTauChienTa[2], 2, m_itemRootTa);
				
				//dich start
				SetupTauChien(m_thuyChienInfo.Info.May.Tau1, m_listTauChienDich[0], 0, m_itemRootDich, false);
				SetupTauChien(m_thuyChienInfo.Info.May.Tau2, m_listTauChienDich[1], 1, m_itemRootDich, false);
				SetupTauChien(m_thuyChienInfo.Info.May.Tau3, m_listTauChienDich[2], 2, m_itemRootDich, false);
				
				// Battle tiles are created only when missing and are recoloured on every rebuild.
				OThuyChienItem oItem;
				int iFlag = 0;
				for(int i = 0; i < NUM_TILE; ++i)
				{
					for(int j = 0; j < NUM_TILE; ++j)
					{
						iFlag = j * NUM_TILE + i + 1;
						oItem = m_mapDoiHinhTa[i, j];
						if(oItem == null)
						{
							oItem = ((GameObject)Instantiate(m_oThuyChienPrefab)).GetComponent<OThuyChienItem>();
							oItem.gameObject.transform.parent = m_itemRootTa.transform;
							oItem.gameObject.transform.localScale = Vector3.one;
							oItem.gameObject.transform.localRotation = Quaternion.identity;
							oItem.gameObject.transform.localPosition = new Vector3(i * TILE_SIZE, -j * TILE_SIZE, -1);
							oItem.Set(iFlag, false);
							m_mapDoiHinhTa[i, j] = oItem;
						}
						
						// The player's board is coloured from MayFlag. A flagged tile turns red
						// when IsHeadShot finds a ship on it, and green when it does not.
						// IsHeadShot also calls ShowO on the hit compartment, so earlier hits are
						// revealed again during the rebuild.
						if(KyNgoForm.CheckFlag(m_thuyChienInfo.Info.MayFlag, iFlag))
						{
							if(IsHeadShot(m_listTauChienTa, new Vector2(i, j)))
							{
								oItem.SetColor(Color.red);
							}
							else
							{
								oItem.SetColor(Color.green);
							}
						}
						else
						{
							oItem.SetColor(Color.white);
						}
					}
				}
				
				for(int i = 0; i < NUM_TILE; ++i)
				{
					for(int j = 0; j < NUM_TILE; ++j)
					{
						iFlag = j * NUM_TILE + i + 1;
						oItem = m_mapDoiHinhDich[i, j];
						if(oItem == null)
						{
							oItem = ((GameObject)Instantiate(m_oThuyChienPrefab)).GetComponent<OThuyChienItem>();
							oItem.gameObject.transform.parent = m_itemRootDich.transform;
							oItem.gameObject.transform.localScale = Vector3.one;
							oItem.gameObject.transform.localRotation = Quaternion.identity;
							oItem.gameObject.transform.localPosition = new Vector3(i * TILE_SIZE, -j * TILE_SIZE, -1);
							oItem.Set(iFlag, true);
							m_mapDoiHinhDich[i, j] = oItem;
						}
						// The enemy board is coloured the same way, but from NguoiChoiFlag and
						// against the hidden enemy ships.
						if(KyNgoForm.CheckFlag(m_thuyChienInfo.Info.NguoiChoiFlag, iFlag))
						{
							if(IsHeadShot(m_listTauChienDich, new Vector2(i, j)))
							{
								oItem.SetColor(Color.red);
							}
							else
							{
								oItem.SetColor(Color.green);
							}
						}
						else
						{
							oItem.SetColor(Color.white);
						}
					}
				}
				
				// Resets the shared bullet and explosion objects before play resumes.
				m_isShowTau = false;
				m_dragonBullet.SetActive(false);
				m_effectNo.SetActive(false);
				
				m_chienTichTrongNgayValue.text = m_thuyChienInfo.Info.DiemDatDuocTrongNgay.ToString();
				// Example: a DiemDatDuocTrongNgay of 7 gives floor(7/3)+1 = 3, and 0 gives 1.
				m_phongTuyenValue.text = (Mathf.FloorToInt(m_thuyChienInfo.Info.DiemDatDuocTrongNgay / 3f) + 1).ToString();
			}
		}
		// Set on every path, so later SetupGUI calls only switch screens and refresh labels until
		// a caller clears the flag.
		m_firstSetupGUI = true;
	}
	
	private Vector2 PosToTile(Vector3 pos)
	{
		// Maps a local position to a formation tile. Example with the root at (0,0): pos (160,
		// -50) gives posBegin (-52.5, 52.5), x = (212.5/105) truncated to 2, and y = (102.5/105)
		// truncated to 0, so the tile is (2, 0).
		Vector3 itemRootPos = m_itemRootXepDoiHinh.transform.localPosition;
		Vector2 tilePos = new Vector2(-1, -1);
		
		// The grid starts half a tile before the first tile center. posEnd reaches a full tile
		// past the last tile's edge, so positions in that extra band produce index 5, which the
		// clamps below turn into -1.
		Vector2 posBegin = new Vector2(itemRootPos.x - TILE_SIZE * 0.5f, itemRootPos.y + TILE_SIZE * 0.5f);
		Vector2 posEnd = new Vector2(itemRootPos.x + TILE_SIZE * NUM_TILE + TILE_SIZE * 0.5f, itemRootPos.y - TILE_SIZE * NUM_TILE - TILE_SIZE * 0.5f);
		
		// Outside the box both coordinates stay -1. The clamps below work on each axis separately,
		// so one coordinate can be valid while the other is -1, and callers check both.
		if(pos.x >= posBegin.x && pos.x <= posEnd.x && pos.y <= posBegin.y && pos.y >= posEnd.y)
		{
			tilePos.x = (int)((pos.x - posBegin.x) / TILE_SIZE);
			tilePos.y = (int)((posBegin.y - pos.y) / TILE_SIZE);
		}
		
		if(tilePos.x >= NUM_TILE)
			tilePos.x = -1;
		if(tilePos.y >= NUM_TILE)
			tilePos.y = -1;
		
		return tilePos;
	}
	
	private Vector2 TileToPos(GameObject startPosObj, Vector2 tile)
	{
		// Returns the tile center relative to the board root. Example: root (0,0) and tile (2,1)
		// give (210, -105). z comes back as 0, so callers copy in their own z.
		Vector3 posBegin = startPosObj.transform.localPosition;
		return (Vector2)(new Vector3()
		{
			x = tile.x * TILE_SIZE + posBegin.x,
			y = posBegin.y - tile.y * TILE_SIZE
		});
	}
	
	private bool TileInMap(Vector2 tile)
	{
		bool inMap = false;
		// Valid tiles run from 0 to NUM_TILE-1 on both axes.
		if(tile.x >= 0 && tile.x < NUM_TILE && tile.y >= 0 && tile.y < NUM_TILE)
		{
			inMap = true;
		}
		return inMap;
	}
	
	private List<Vector2> GetTileTau(Vector2 startTile, EDirectionTC directionTC, int numTile)
	{
		// Returns a ship's footprint from its start tile and direction. Tiles that fall off the
		// board are dropped, so the list can be shorter than numTile. Example: start (3,0),
		// ED_RIGHT, length 3 gives (3,0) and (4,0), and (5,0) is dropped. An unplaced start tile
		// with a negative coordinate gives an empty list.
		List<Vector2> listTile = new List<Vector2>();
		if(startTile.x >= 0 && startTile.y >= 0)
		{
			listTile.Add(startTile);
			for(int i = 1; i < numTile; ++i)
			{
				Vector2 tile = new Vector2(-1, -1);
				// ED_UP decreases the row, which on screen is upward because rows are drawn at
				// -j*TILE_SIZE.
				if(directionTC == EDirectionTC.ED_UP)
				{
					tile.x = startTile.x;
					tile.y = startTile.y - i;
				}
				else if(directionTC == EDirectionTC.ED_DOWN)
				{
					tile.x = startTile.x;
					tile.y = startTile.y + i;
				}
				else if(directionTC == EDirectionTC.ED_LEFT)
				{
					tile.x = startTile.x - i;
					tile.y = startTile.y;
				}
				else if(directionTC == EDirectionTC.ED_RIGHT)
				{
					tile.x = startTile.x + i;
					tile.y = startTile.y;
				}
				
				if(TileInMap(tile))
				{
					listTile.Add(tile);
				}
			}
		}
		return listTile;
	}
	
	private List<Vector2> GetTileTau(Vector3 pos, EDirectionTC directionTC, int numTile)
	{
		// Same footprint rule, but the start tile is taken from a local position through
		// PosToTile.
		List<Vector2> listTile = new List<Vector2>();
		Vector2 startTile = PosToTile(pos);
		if(startTile.x >= 0 && startTile.y >= 0)
		{
			listTile.Add(startTile);
			for(int i = 1; i < numTile; ++i)
			{
				Vector2 tile = new Vector2(-1, -1);
				if(directionTC == EDirectionTC.ED_UP)
				{
					tile.x = startTile.x;
					tile.y = startTile.y - i;
				}
				else if(directionTC == EDirectionTC.ED_DOWN)
				{
					tile.x = startTile.x;
					tile.y = startTile.y + i;
				}
				else if(directionTC == EDirectionTC.ED_LEFT)
				{
					tile.x = startTile.x - i;
					tile.y = startTile.y;
				}
				else if(directionTC == EDirectionTC.ED_RIGHT)
				{
					tile.x = startTile.x + i;
					tile.y = startTile.y;
				}
				
				if(TileInMap(tile))
				{
					listTile.Add(tile);
				}
			}
		}
		return listTile;
	}
	
	private List<Vector2> GetConfligTile(List<Vector2> tile1, List<Vector2> tile2)
	{
		// Returns each tile of tile1 that also appears in tile2, once per matching pair. Either
		// list may be empty, and then the result is empty.
		List<Vector2> listConflictTile = new List<Vector2>();
		for(int i = 0; i < tile1.Count; ++i)
		{
			for(int j = 0; j < tile2.Count; ++j)
			{
				if(tile1[i] == tile2[j])
					listConflictTile.Add(tile1[i]);
			}
		}
		return listConflictTile;
	}
	
	//-----
	public void ClearColorDatTau(List<Vector2> listTitle)
	{
		// Resets the colour of the given formation tiles. Every tile must lie on the board, as
		// footprints from GetTileTau do.
		OThuyChienItem oItem;
		for(int i = 0; i < listTitle.Count; ++i)
		{
			oItem = m_mapXepDoiHinh[(int)listTitle[i].x, (int)listTitle[i].y];
			oItem.ClearColor();
		}
	}
	
	public void CheckDatTau(int indexTau)
	{
		// Recolours the footprint a formation ship would cover at its current position. Tiles
		// shared with another ship are marked as not placeable.
		if(indexTau < m_listTauChienXDH.Count && indexTau >= 0)
		{
			//dat tau
			TauChienItem tauChienItem = m_listTauChienXDH[indexTau];
			List<Vector2> listTile = GetTileTau(tauChienItem.gameObject.transform.localPosition, tauChienItem.GetDirection(), tauChienItem.GetSoKhoang());
			if(listTile.Count > 0)
				Debug.Log("CheckDatTau: index = "+ indexTau + " - TilePos = " + listTile[0]);
			else
				Debug.Log("CheckDatTau: index = "+ indexTau);
			// Acts only when the start tile has changed, so repeated calls within one tile do
			// nothing. The old footprint is cleared using the stored TilePos and the current
			// direction before TilePos is updated.
			if(listTile.Count > 0 && tauChienItem.TilePos != listTile[0])
			{
				ClearColorDatTau(GetTileTau(tauChienItem.TilePos, tauChienItem.GetDirection(), tauChienItem.GetSoKhoang()));
				// -> Tinh toan tile da check
				tauChienItem.TilePos = listTile[0];
				
				// Check neu co dat len tau nao khac khong?
				List<Vector2> tile2 = new List<Vector2>();
				List<Vector2> tile3 = new List<Vector2>();
				// Collects the footprints of the first two other ships. If the first other ship is
				// off the board, its empty footprint leaves tile2 empty, and the next ship fills
				// tile2 instead.
				for(int i = 0; i < m_listTauChienXDH.Count; ++i)
				{
					if(i != indexTau)
					{
						if(tile2.Count == 0)
						{
							tile2 = GetTileTau(m_listTauChienXDH[i].gameObject.transform.localPosition, m_listTauChienXDH[i].GetDirection(), m_listTauChienXDH[i].GetSoKhoang());
						}
						else
						{
							tile3 = GetTileTau(m_listTauChienXDH[i].gameObject.transform.localPosition, m_listTauChienXDH[i].GetDirection(), m_listTauChienXDH[i].GetSoKhoang());
							break;
						}
					}
				}
				List<Vector2> listConfligTile = GetConfligTile(listTile, tile2);
				listConfligTile.AddRange(GetConfligTile(listTile, tile3));
				
				// For each footprint tile, the inner loop leaves bCanPlace false only when that
				// tile is in the conflict list.
				bool bCanPlace = true;
				OThuyChienItem oItem;
				for(int i = 0; i < listTile.Count; ++i)
				{
					if(TileInMap(listTile[i]))
					{
						for(int j = 0; j < listConfligTile.Count; ++j)
						{
							bCanPlace = true;
							if(listTile[i] == listConfligTile[j])
							{
								bCanPlace = false;
								break;
							}
						}
						
						oItem = m_mapXepDoiHinh[(int)listTile[i].x, (int)listTile[i].y];
						oItem.CanPlace(bCanPlace);
						
					}
				}
			}
		}
	}
	
	public bool DatTau(int indexTau)
	{
		// Snaps a ship to its tile center when it has a valid TilePos and returns true. Otherwise
		// it clears the colours of the footprint under its current position and returns false.
		if(indexTau < m_listTauChienXDH.Count && indexTau >= 0)
		{
			TauChienItem tauChienItem = m_listTauChienXDH[indexTau];
			if(tauChienItem.TilePos.x >= 0)
			{
				if(tauChienItem.TilePos.y >= 0)
				{
					Vector3 posEnd;
					posEnd = TileToPos(m_itemRootXepDoiHinh, tauChienItem.TilePos);
					posEnd.z = tauChienItem.transform.localPosition.z;
					tauChienItem.transform.localPosition = posEnd;
					
					// The start button appears only once ships 0, 1 and 2 all have valid tiles. It
					// is never hidden here.
					if(m_listTauChienXDH[0].TilePos.x >= 0)
					{
						if(m_listTauChienXDH[0].TilePos.y >= 0)
						{
							if(m_listTauChienXDH[1].TilePos.x >= 0)
							{
								if(m_listTauChienXDH[1].TilePos.y >= 0)
								{
									if(m_listTauChienXDH[2].TilePos.x >= 0)
									{
										if(m_listTauChienXDH[2].TilePos.y >= 0)
										{
											m_thamChienBt.SetActive(true);
										}
									}
								}
							}
						}
					}
					return true;
				}
			}
			
			List<Vector2> listTile = GetTileTau(tauChienItem.gameObject.transform.localPosition, tauChienItem.GetDirection(), tauChienItem.GetSoKhoang());
			ClearColorDatTau(listTile);
		}
		
		return false;
	}
	
	public void RotateTau(int indexTau, EDirectionTC oldDirectionTC)
	{
		// Clears the footprint drawn with the old direction and resets TilePos so that CheckDatTau
		// sees a changed start tile. Only then can CheckDatTau recolour for the new direction
		// before DatTau snaps the ship.
		TauChienItem tauChienItem = m_listTauChienXDH[indexTau];
		ClearColorDatTau(GetTileTau(tauChienItem.TilePos, oldDirectionTC, tauChienItem.GetSoKhoang()));
		tauChienItem.TilePos = new Vector2(-1, -1);
		CheckDatTau(indexTau);
		DatTau(indexTau);
	}
	
	public void ChonNhanVatThamChien(int tauIndex)
	{
		// Remembers which ship receives the next character pick, which SetNhanVatThamChien
		// consumes. Then it records this page on KyNgoForm and switches the active form to
		// SelectIntoDoiHinhForm.
		m_tauChonNhanVat = tauIndex;
		KyNgoForm kyNgoForm = (KyNgoForm)GameManager.Instance.FormDictionary[FormName.KyNgoForm];
		kyNgoForm.LastActivePage = KyNgoButton.EKyNgoBtnType.EKN_THUY_CHIEN;
		GameManager.Instance.ActiveForm = FormName.SelectIntoDoiHinhForm;
	}
	
	public void SetNhanVatThamChien(int nhanVatID)
	{
		// Ignored unless a ship was chosen first. A character ID is removed from every ship before
		// being set on the chosen one, so each ID ends up on only one ship. The index then returns
		// to -1.
		if(m_tauChonNhanVat >= 0 && m_tauChonNhanVat < m_listTauChienXDH.Count)
		{
			for(int i = 0; i < m_listTauChienXDH.Count; ++i)
			{
				m_listTauChienXDH[i].CheckAndClearNhanVatThamChien(nhanVatID);
			}
			
			TauChienItem tauChienItem = m_listTauChienXDH[m_tauChonNhanVat];
			tauChienItem.SetNhanVatThamChien(nhanVatID);
			
			m_tauChonNhanVat = -1;
		}
	}
	
	private void StartThuyChienClick()
	{
		// Validates the formation in order: every ship placed, every ship fully crewed, every
		// footprint of full length, and no overlap between ships. It shows one popup and stops at
		// the first failure.
		List<List<Vector2>> listTileAllTau = new List<List<Vector2>>();
		for(int i = 0; i < m_listTauChienXDH.Count; ++i)
		{
			if(m_listTauChienXDH[i].TilePos.x < 0 || m_listTauChienXDH[i].TilePos.y < 0)
			{
				MessagePopup.Create("Chưa bố trí tàu tham chiến");
				return;
			}
			if(m_listTauChienXDH[i].CheckFullNhanVatThamChien() == false)
			{
				MessagePopup.Create("Chưa chọn đủ đệ tử tham chiến");
				return;
			}
			listTileAllTau.Add(GetTileTau(m_listTauChienXDH[i].gameObject.transform.localPosition, m_listTauChienXDH[i].GetDirection(), m_listTauChienXDH[i].GetSoKhoang()));
			//Chieu dai sai
			if(listTileAllTau[i].Count != m_listTauChienXDH[i].GetSoKhoang())
			{
				MessagePopup.Create("Vị trí đặt tàu sai");
				return;
			}
		}
		
		//Check overlap tau
		List<Vector2> listAllConfilctTile = new List<Vector2>();
		// Compares every pair of ships once; with three ships that makes pairs (0,1), (0,2) and
		// (1,2).
		for(int i = 0; i < listTileAllTau.Count; ++i)
		{
			for(int j = i + 1; j < listTileAllTau.Count; ++j)
			{
				listAllConfilctTile.AddRange(GetConfligTile(listTileAllTau[i], listTileAllTau[j]));
			}
		}
		
		if(listAllConfilctTile.Count > 0)
		{
			MessagePopup.Create("Vị trí đặt tàu trùng nhau");
			return;
		}
		
		HTTPBanTauStartRequest starThuyChienReq = new HTTPBanTauStartRequest();
		// Uses the footprints already computed above, so the request matches what was validated.
		starThuyChienReq.Tau1 = GetShipInfo(m_listTauChienXDH[0], listTileAllTau[0]);
		starThuyChienReq.Tau2 = GetShipInfo(m_listTauChienXDH[1], listTileAllTau[1]);
		starThuyChienReq.Tau3 = GetShipInfo(m_listTauChienXDH[2], listTileAllTau[2]);
		
		HTTP.Instance.RequestStartThuyChien(starThuyChienReq, new HTTP.OnRequest(HTTP.Instance.WaitForStartThuyChien));
	}
	
	private Ship GetShipInfo(TauChienItem tauChien)
	{
		// Computes the footprint from the ship's current position, then builds the Ship from it.
		List<Vector2> viTriTau = GetTileTau(tauChien.gameObject.transform.localPosition, tauChien.GetDirection(), tauChien.GetSoKhoang());
		return GetShipInfo(tauChien, viTriTau);
	}
	private Ship GetShipInfo(TauChienItem tauChien, List<Vector2> viTriTau)
	{
		// Converts tiles to 1-based numbers; for example, tile (3,2) gives 3+2*5+1 = 14. At least
		// two tiles are needed. Vitri3 and Nv3 are filled only for a three-tile footprint.
		Ship shipInfo = new Ship();
		shipInfo.Vitri1 = (int)(viTriTau[0].x + (viTriTau[0].y * NUM_TILE)) + 1;
		shipInfo.Vitri2 = (int)(viTriTau[1].x + (viTriTau[1].y * NUM_TILE)) + 1;
		int[] chienBinId = tauChien.GetNhanVatThamChien();
		shipInfo.Nv1.NvID = chienBinId[0];
		shipInfo.Nv2.NvID = chienBinId[1];
		if(viTriTau.Count > 2)
		{
			shipInfo.Vitri3 = (int)(viTriTau[2].x + (viTriTau[2].y * NUM_TILE)) + 1;
			shipInfo.Nv3.NvID = chienBinId[2];	
		}
		return shipInfo;
	}
	
	private void XepDoiHinhClick()
	{
		// Runs the gate button. A formation or battle already in progress just reopens its screen.
		// From NONE or FINISH, a request is sent only when attempts remain or CheckVang accepts
		// the GiaMuaLuotBanTau price.
		if(m_thuyChienInfo.Info.State == HTTPBanTauInfo.BanTauState.BUILD_DH)
		{
			m_gateScene.SetActive(false);
			m_xepDoiHinhScene.SetActive(true);
			m_thuyChienScene.SetActive(false);
		}
		else if(m_thuyChienInfo.Info.State == HTTPBanTauInfo.BanTauState.STARTED)
		{
			m_gateScene.SetActive(false);
			m_xepDoiHinhScene.SetActive(false);
			m_thuyChienScene.SetActive(true);
		}
		else
		{
			if(m_thuyChienInfo.Info.SoLuotBanTauConLai > 0 || 
				HTTP.Instance.UserInfo.CheckVang(m_thuyChienInfo.Info.GiaMuaLuotBanTau))
			{
				if(m_thuyChienInfo.Info.State == HTTPBanTauInfo.BanTauState.NONE)
				{
					HTTP.Instance.RequestStartBuildDoiHinhTC(new HTTP.OnRequest(HTTP.Instance.WaitForStartBuildDoiHinhTC));
				}
				else if(m_thuyChienInfo.Info.State == HTTPBanTauInfo.BanTauState.FINISH)
				{
					// From FINISH, restarts with the player's ships exactly as the server last
					// reported them.
					HTTPBanTauStartRequest starThuyChienReq = new HTTPBanTauStartRequest();
					starThuyChienReq.Tau1 = m_thuyChienInfo.Info.NguoiChoi.Tau1;
					starThuyChienReq.Tau2 = m_thuyChienInfo.Info.NguoiChoi.Tau2;
					starThuyChienReq.Tau3 = m_thuyChienInfo.Info.NguoiChoi.Tau3;
					
					HTTP.Instance.RequestStartThuyChien(starThuyChienReq, new HTTP.OnRequest(HTTP.Instance.WaitForStartThuyChien));
				}
			}
		}
	}
	
	public void StartThuyChien(HTTPBanTauInfoResponse response)
	{
		// Clears the flag so SetupGUI rebuilds the battle boards from the new response.
		m_firstSetupGUI = false;
		SetInfo(response);
	}
	
	private void SetupTauChien(Ship ship, TauChienItem tauChien, int index, GameObject startPosObj, bool isVisible = true)
	{
		// Decodes tile numbers. Example: Vitri1 13 gives (2,2) and Vitri2 8 gives (2,1). They
		// share a column and pos1 has the larger row, so the direction is ED_UP.
		Vector2 pos1 = new Vector2((ship.Vitri1 - 1) % 5, Mathf.FloorToInt((ship.Vitri1 - 1) / NUM_TILE));
		Vector2 pos2 = new Vector2((ship.Vitri2 - 1) % 5, Mathf.FloorToInt((ship.Vitri2 - 1) / NUM_TILE));
		EDirectionTC directionTC = EDirectionTC.ED_RIGHT;
		if(pos1.x == pos2.x)
		{
			if(pos1.y > pos2.y)
			{
				directionTC = EDirectionTC.ED_UP;
			}
			else
			{
				directionTC = EDirectionTC.ED_DOWN;
			}
		}
		else if(pos1.y == pos2.y)
		{
			if(pos1.x > pos2.x)
			{
				directionTC = EDirectionTC.ED_LEFT;
			}
			else
			{
				directionTC = EDirectionTC.ED_RIGHT;
			}
		}
		else
		{
			// Positions in neither the same column nor the same row are logged, and the ship keeps
			// ED_RIGHT.
			Debug.Log("SetupTauChien: error vi tri tau");
		}
		tauChien.Set(index, pos1);
		tauChien.SetDirection(directionTC);
		
		float totalMau = 0f;
		
		// Adds 0.5 before rounding, so a fractional Mau such as 3.2 shows as 4.
		int mau1 = Mathf.RoundToInt(ship.Nv1.Mau + 0.5f);
		tauChien.SetNhanVatThamChien(ship.Nv1.NvID, 0, mau1);
		totalMau += ship.Nv1.Mau;
		
		int mau2 = Mathf.RoundToInt(ship.Nv2.Mau + 0.5f);
		tauChien.SetNhanVatThamChien(ship.Nv2.NvID, 1, mau2);
		totalMau += ship.Nv2.Mau;
		
		// A third crew slot is filled only on ships whose GetSoKhoang is above 2.
		if(tauChien.GetSoKhoang() > 2)
		{
			int mau3 = Mathf.RoundToInt(ship.Nv3.Mau + 0.5f);
			tauChien.SetNhanVatThamChien(ship.Nv3.NvID, 2, mau3);
			totalMau += ship.Nv3.Mau;
		}
		
		// Uses the TilePos just set from pos1 to place the ship on the given board root.
		Vector3 posEnd = TileToPos(startPosObj, tauChien.TilePos);
		posEnd.z = tauChien.transform.localPosition.z;
		tauChien.transform.localPosition = posEnd;
		
		// A ship whose summed Mau is zero or less is always shown, even on the enemy side. Other
		// ships follow isVisible.
		if(totalMau <= 0f)
		{
			tauChien.ShowTau(true);
		}
		else
		{
			tauChien.ShowTau(isVisible);
		}
	}
	
	private void XepDeTuClick()
	{
		// Fills the formation crews automatically from characters that IsInDoiHinh accepts, in
		// list order, two or three per ship according to GetSoKhoang.
		if(m_thuyChienInfo.Info.State == HTTPBanTauInfo.BanTauState.BUILD_DH)
		{
			List<HTTPGetUserInfoResponse.nhanvat> listDdodih = new List<HTTPGetUserInfoResponse.nhanvat>();
			foreach(HTTPGetUserInfoResponse.nhanvat nhanvat in HTTP.Instance.UserInfo.Data.NhanVat)
			{
				if(HTTP.Instance.UserInfo.IsInDoiHinh(nhanvat.Id))
					listDdodih.Add(nhanvat);
			}
			
			int index = 0;
			for(int i = 0; i < m_listTauChienXDH.Count; ++i)
			{
				if(index < listDdodih.Count)
					m_listTauChienXDH[i].SetNhanVatThamChien(listDdodih[index].Id, 0);
				// The index advances even when the list has run out, so the remaining slots keep
				// their earlier characters.
				index++;
				if(index < listDdodih.Count)
					m_listTauChienXDH[i].SetNhanVatThamChien(listDdodih[index].Id, 1);
				index++;
				if(m_listTauChienXDH[i].GetSoKhoang() > 2)
				{
					if(index < listDdodih.Count)
						m_listTauChienXDH[i].SetNhanVatThamChien(listDdodih[index].Id, 2);
					index++;
				}
			}
		}
	}
	
	private int GetRandomIndexTauBan()
	{
		// Collects the 1-based numbers of the player's ships whose summed Mau is above zero, then
		// picks one uniformly. Example: if only ships 1 and 3 qualify, it returns 1 or 3 with
		// equal chance.
		List<int> listIndex = new List<int>();
		if(m_thuyChienInfo.Info.NguoiChoi.Tau1.Nv1.Mau + 
				m_thuyChienInfo.Info.NguoiChoi.Tau1.Nv2.Mau + 
				m_thuyChienInfo.Info.NguoiChoi.Tau1.Nv3.Mau > 0)
		{
			listIndex.Add(1);
		}
		if(m_thuyChienInfo.Info.NguoiChoi.Tau2.Nv1.Mau + 
				m_thuyChienInfo.Info.NguoiChoi.Tau2.Nv2.Mau + 
				m_thuyChienInfo.Info.NguoiChoi.Tau2.Nv3.Mau > 0)
		{
			listIndex.Add(2);
		}
		if(m_thuyChienInfo.Info.NguoiChoi.Tau3.Nv1.Mau + 
				m_thuyChienInfo.Info.NguoiChoi.Tau3.Nv2.Mau + 
				m_thuyChienInfo.Info.NguoiChoi.Tau3.Nv3.Mau > 0)
		{
			listIndex.Add(3);
		}
		int random = UnityEngine.Random.Range(0, listIndex.Count);
		
		return listIndex[random];
	}
	
	public void RequestBanTau(int oIndex)
    { 
		if(m_inPlayEffect == true)
			return;
		// Valid shot tiles are 1..25. Any pending item choice is dropped before firing.
		if(oIndex > (NUM_TILE * NUM_TILE) || oIndex < 1)
		{
			MessagePopup.Create("Sai vị trí bắn");
			return;
		}
		
		m_requestUseVPHoiMauAll = false;
		m_requestUseVPHoiMauOne = false;
		m_requestUseVPTangHoaLuc = false;
		m_requestUseVPHoaMu = false;
		m_requestUseVPDoTham = false;
		
		if(m_thuyChienInfo.Info.State == HTTPBanTauInfo.BanTauState.STARTED)
		{
			HTTPBanTauFireRequest banTauReq = new HTTPBanTauFireRequest();
			// The firing ship is chosen at random here, not by the player.
			banTauReq.TauNo = GetRandomIndexTauBan();
			banTauReq.Vitri = oIndex;
			HTTP.Instance.RequestBanTau(banTauReq, new HTTP.OnRequest(HTTP.Instance.WaitForBanTau));
		}
		else
		{
			MessagePopup.Create("Sai thông tin bắn tàu");
		}
    }
	
	public void UpdateBanTau(HTTPBanTauFireResponse response)
	{
		// Runs the shot animation, then applies the response.
		StartCoroutine(PlayEffectBanTau(response));
	}
	
	private bool IsHeadShot(List<TauChienItem> listTauChien, Vector2 tilePosFire)
	{
		// Finds the first ship whose footprint contains the tile and reveals that compartment with
		// ShowO. It returns false when no ship covers the tile.
		for(int i = 0 ; i < listTauChien.Count; ++i)
		{
			List<Vector2> listTile = GetTileTau(listTauChien[i].TilePos, listTauChien[i].GetDirection(), listTauChien[i].GetSoKhoang());
			for(int j = 0; j < listTile.Count; ++j)
			{
				if(listTile[j] == tilePosFire)
				{
					listTauChien[i].ShowO(j);
					return true;
				}
			}
		}			
		
		return false;
	}
	
	private bool IsHeadShot(List<TauChienItem> listTauChien, Vector2 tilePosFire, ref int tauBiBan, ref int khoangBiBan)
	{
		// Same search, but also reports the ship index and compartment index, which are left
		// unchanged on a miss.
		for(int i = 0 ; i < listTauChien.Count; ++i)
		{
			List<Vector2> listTile = GetTileTau(listTauChien[i].TilePos, listTauChien[i].GetDirection(), listTauChien[i].GetSoKhoang());
			for(int j = 0; j < listTile.Count; ++j)
			{
				if(listTile[j] == tilePosFire)
				{
					listTauChien[i].ShowO(j);
					tauBiBan = i;
					khoangBiBan = j;
					return true;
				}
			}
		}			
		
		return false;
	}
	
	private void UpdateListTauChien(List<TauChienItem> listTauChien, doiHinhBanTau doiHinh)
	{
		// Applies Tau1..Tau3 of one side to list entries 0..2.
		TauChienItem tauChien = listTauChien[0];
		Ship info = doiHinh.Tau1;
		UpdateTauChien(tauChien, info);
		
		tauChien = listTauChien[1];
		info = doiHinh.Tau2;
		UpdateTauChien(tauChien, info);
		
		tauChien = listTauChien[2];
		info = doiHinh.Tau3;
		UpdateTauChien(tauChien, info);
	}
	
	private void UpdateTauChien(TauChienItem tauChien, Ship shipInfo)
	{
		// Updates displayed Mau values with the same +0.5 rounding as SetupTauChien. It reveals a
		// ship once its total reaches zero and never hides one.
		float totalMau = 0f;
		
		int mau1 = Mathf.RoundToInt(shipInfo.Nv1.Mau + 0.5f);
		tauChien.UpdateMauNhanVat(0, mau1);
		totalMau += shipInfo.Nv1.Mau;
		
		int mau2 = Mathf.RoundToInt(shipInfo.Nv2.Mau + 0.5f);
		tauChien.UpdateMauNhanVat(1, mau2);
		totalMau += shipInfo.Nv2.Mau;
		
		if(tauChien.GetSoKhoang() > 2)
		{
			int mau3 = Mathf.RoundToInt(shipInfo.Nv3.Mau + 0.5f);
			tauChien.UpdateMauNhanVat(2, mau3);
			totalMau += shipInfo.Nv3.Mau;
		}
		
		if(totalMau <= 0f)
		{
			tauChien.ShowTau(true);
		}
	}
	
	private IEnumerator PlayEffectTaBanDich(HTTPBanTauFireResponse response)
	{
		// TauBan is 1-based, so ship 1 fires from entry 0. The target tile number is decoded the
		// same way as in SetupTauChien.
		Vector3 startFirePos = m_listTauChienTa[response.TauBan - 1].transform.localPosition;
		Vector2 tilePos = new Vector2((response.ViTriNguoiChoiBan - 1) % NUM_TILE, Mathf.FloorToInt((response.ViTriNguoiChoiBan - 1) / NUM_TILE));
		Vector3 endPos = TileToPos(m_itemRootDich, tilePos);
		startFirePos.z = -5;
		endPos.z = -5;
		
		m_dragonBullet.SetActive(true);
		m_dragonBullet.transform.localPosition = startFirePos;
		// Vector3.Angle is unsigned (0..180). The bullet is rotated by that angle and does not
		// tell upward from downward targets.
		float angle = Vector3.Angle(new Vector3(1, 0, 0), endPos - startFirePos);
		float distance = (endPos - startFirePos).magnitude;
		float time = distance / BULLET_SPEED;
		m_dragonBullet.transform.localEulerAngles = new Vector3(0,0, angle);
		m_dragonBullet.particleSystem.Simulate(0);
		m_dragonBullet.particleSystem.Play();
		
		// Sets the tween's from/to values and then starts it, so the bullet moves from the firing
		// ship to the target in the computed time.
		TweenPosition tPos = m_dragonBullet.GetComponent<TweenPosition>();
		tPos.from = startFirePos;
		tPos.to = endPos;
		TweenPosition.Begin(m_dragonBullet, time, endPos);
		
		yield return new WaitForSeconds(time);
		
		m_dragonBullet.SetActive(false);
		
		// A hit shows an explosion for 0.5 s, reloads the enemy ships' values from
		// response.Info.May and marks the tile red. A miss marks it green.
		bool banTrung = IsHeadShot(m_listTauChienDich, tilePos);
		if(banTrung)
		{
			m_effectNo.transform.localPosition = endPos;
			m_effectNo.SetActive(true);
			m_effectNo.particleSystem.Simulate(0);
			m_effectNo.particleSystem.Play();
			yield return new WaitForSeconds(0.5f);
			m_effectNo.SetActive(false);
			
			UpdateListTauChien(m_listTauChienDich, response.Info.May);
			m_mapDoiHinhDich[(int)tilePos.x, (int)tilePos.y].SetColor(Color.red);
		}
		else
		{
			m_mapDoiHinhDich[(int)tilePos.x, (int)tilePos.y].SetColor(Color.green);
		}
		
		yield break;
	}
	
	private IEnumerator PlayEffectDichBanTa(HTTPBanTauFireResponse response)
	{
		Vector3 startFirePos = m_itemRootDich.transform.localPosition;
		// The enemy's shot starts 2.5 tile widths (2.5*105 = 262.5) right of the enemy board root.
		startFirePos.x = startFirePos.x + 262.5f;
		Vector2 tilePos = new Vector2((response.AI_Vitri - 1) % NUM_TILE, Mathf.FloorToInt((response.AI_Vitri - 1) / NUM_TILE));
		Vector3 endPos = TileToPos(m_itemRootTa, tilePos);
		startFirePos.z = -5;
		endPos.z = -5;
		
		m_dragonBullet2.SetActive(true);
		
		m_dragonBullet2.transform.localPosition = startFirePos;
		float angle = Vector3.Angle(new Vector3(1, 0, 0), endPos - startFirePos);
		float distance = (endPos - startFirePos).magnitude;
		float time = distance / BULLET_SPEED;
		// Uses the negative angle, unlike the player's bullet.
		m_dragonBullet2.transform.localEulerAngles = new Vector3(0, 0, -angle);
		m_dragonBullet2.particleSystem.Simulate(0);
		m_dragonBullet2.particleSystem.Play();
		
		TweenPosition tPos = m_dragonBullet2.GetComponent<TweenPosition>();
		tPos.from = startFirePos;
		tPos.to = endPos;
		TweenPosition.Begin(m_dragonBullet2, time, endPos);
		
		yield return new WaitForSeconds(time);
		
		m_dragonBullet2.SetActive(false);
		
		// Mirrors PlayEffectTaBanDich on the player's board, using response.Info.NguoiChoi.
		bool banTrung = IsHeadShot(m_listTauChienTa, tilePos);
		if(banTrung)
		{
			m_effectNo2.transform.localPosition = endPos;
			m_effectNo2.SetActive(true);
			m_effectNo2.particleSystem.Simulate(0);
			m_effectNo2.particleSystem.Play();
			yield return new WaitForSeconds(0.5f);
			m_effectNo2.SetActive(false);
			
			UpdateListTauChien(m_listTauChienTa, response.Info.NguoiChoi);
			m_mapDoiHinhTa[(int)tilePos.x, (int)tilePos.y].SetColor(Color.red);
		}
		else
		{
			m_mapDoiHinhTa[(int)tilePos.x, (int)tilePos.y].SetColor(Color.green);
		}
		yield break;
	}
	
	private IEnumerator PlayEffectBanTau(HTTPBanTauFireResponse response)
	{
		// Blocks further shots until the end of this coroutine.
		m_inPlayEffect = true;
		
		float waitTime = 1.1f;
		
		//ta ban dich
		StartCoroutine(PlayEffectTaBanDich(response));
		
		//dich ban ta
		if(response.AI_Vitri > 0)
		{
			waitTime = 0.8f;
			yield return new WaitForSeconds(0.1f);
			StartCoroutine(PlayEffectDichBanTa(response));
		}
		
		yield return new WaitForSeconds(waitTime);
		
		// Stores the new state only after the animations have read their targets.
		m_thuyChienInfo.Info = response.Info;
		
		// A finished battle either offers a restart with the current ships or returns to the gate.
		// Returning clears m_firstSetupGUI and re-requests the page info.
		if(response.Info.State == HTTPBanTauInfo.BanTauState.FINISH)
		{
			if(response.TrangThai == HTTPBanTauFireResponse.trangThaiNguoiChoi.thang)
			{
				if(response.DSPT != null && response.DSPT.PhanThuongList.Count > 0)
				{
					DanhSachPhanThuongPopup.Create("Phần thưởng thủy chiến", "Chúc mừng chưởng môn diệt tàu địch thành công", response.DSPT);
				}
				MessageYNPopup.Create("Chúc mừng chưởng môn tiêu diệt hết tàu địch?\nChưởng môn có muốn tấn công tiếp?", "Đồng ý", "Thoát", delegate()
				{
					HTTPBanTauStartRequest starThuyChienReq = new HTTPBanTauStartRequest();
					starThuyChienReq.Tau1 = m_thuyChienInfo.Info.NguoiChoi.Tau1;
					starThuyChienReq.Tau2 = m_thuyChienInfo.Info.NguoiChoi.Tau2;
					starThuyChienReq.Tau3 = m_thuyChienInfo.Info.NguoiChoi.Tau3;
						
					HTTP.Instance.RequestStartThuyChien(starThuyChienReq, new HTTP.OnRequest(HTTP.Instance.WaitForStartThuyChien));
				},
				delegate()
				{
					//Back to Gate
					m_firstSetupGUI = false;
					HTTP.Instance.RequestThuyChienInfo(new HTTP.OnRequest(HTTP.Instance.WaitForThuyChienInfo));
				});
			}
			else
			{
				MessagePopup.Create("Chưởng môn đã bị trọng thương, cần nghỉ ngơi dưỡng sức");
				//Back to Gate
				m_firstSetupGUI = false;
				HTTP.Instance.RequestThuyChienInfo(new HTTP.OnRequest(HTTP.Instance.WaitForThuyChienInfo));
			}
		}
		
		m_inPlayEffect = false;
	}
	
	private void ThoatThuyChienClick()
	{
		// Drops any pending item choice and shows the gate with refreshed labels, without a server
		// request.
		m_requestUseVPHoiMauAll = false;
		m_requestUseVPHoiMauOne = false;
		m_requestUseVPTangHoaLuc = false;
		m_requestUseVPHoaMu = false;
		m_requestUseVPDoTham = false;
		
		m_gateScene.SetActive(true);
		m_xepDoiHinhScene.SetActive(false);
		m_thuyChienScene.SetActive(false);
		SetupGUIGate();
	}
	
	private void BangXepHangClick()
	{
		// Shows the ranking popup from the last info response.
		XepHangThuyChienPopup.Create(m_thuyChienInfo.DanhHieu, m_thuyChienInfo.DiemCu);
	}
	
	private void ThongTinClick()
	{
		LongMessageOKPopup.Create("Hướng dẫn Thủy chiến", m_thuyChienInfo.HuongDan);
	}
	
	private OtherAvatar GetAvatarVPBuff(string vpName)
	{
		// Returns the avatar at the position of vpName in m_listNameVPHoTro, or null for an
		// unknown name.
		for(int i = 0; i < m_listNameVPHoTro.Length; ++i)
		{
			if(vpName == m_listNameVPHoTro[i])
			{
				return m_vpHoTroAvatar[i];
			}
		}
		return null;
	}
	
	public void RequestUseVPHoiMauOne()
	{
		// Checks the user holds at least one VP_ThuyChien_HoiMauOne item. It then marks that item
		// pending; the request itself is sent later by BuffTauTaClick.
		HTTPGetUserInfoResponse.vatphamtieuthu vp = HTTP.Instance.UserInfo.Data.VatPhamTieuThu.Find(delegate(HTTPGetUserInfoResponse.vatphamtieuthu e)
		{
			return e.Name == "VP_ThuyChien_HoiMauOne";
		});
		if(vp == null || vp.Quantity <= 0)
		{
			MessagePopup.Create("Chưởng môn không đủ vật phẩm hồi máu");
			return;
		}
		
		m_requestUseVPHoiMauAll = false;
		m_requestUseVPHoiMauOne = true;
		m_requestUseVPTangHoaLuc = false;
		m_requestUseVPHoaMu = false;
		m_requestUseVPDoTham = false;
		MessagePopup.Create("Lựa chọn một đệ tử cần hồi máu");
	}
	
	public void RequestUseVPHoiMauAll()
	{
		// Same as RequestUseVPHoiMauOne, but for the VP_ThuyChien_HoiMauAll item.
		HTTPGetUserInfoResponse.vatphamtieuthu vp = HTTP.Instance.UserInfo.Data.VatPhamTieuThu.Find(delegate(HTTPGetUserInfoResponse.vatphamtieuthu e)
		{
			return e.Name == "VP_ThuyChien_HoiMauAll";
		});
		if(vp == null || vp.Quantity <= 0)
		{
			MessagePopup.Create("Chưởng môn không đủ vật phẩm hồi máu");
			return;
		}
		
		m_requestUseVPHoiMauAll = true;
		m_requestUseVPHoiMauOne = false;
		m_requestUseVPTangHoaLuc = false;
		m_requestUseVPHoaMu = false;
		m_requestUseVPDoTham = false;
		MessagePopup.Create("Lựa chọn một tàu cần hồi máu");
	}
	
	public void BuffTauTaClick(int nvBuff, int tauSelect)
	{
		HTTPGetUserInfoResponse.vatphamtieuthu vp = new HTTPGetUserInfoResponse.vatphamtieuthu();
		HTTPMoVPQuanLuongRequest req = new HTTPMoVPQuanLuongRequest();
		
		// Runs only while one of the two pending flags set by RequestUseVPHoiMauOne or
		// RequestUseVPHoiMauAll is on. Otherwise it returns without sending anything. The item is
		// looked up again by name to get its ID.
		if(m_requestUseVPHoiMauOne)
		{
			vp = HTTP.Instance.UserInfo.Data.VatPhamTieuThu.Find(delegate(HTTPGetUserInfoResponse.vatphamtieuthu e)
			{
				return e.Name == "VP_ThuyChien_HoiMauOne";
			});
		}
		else if(m_requestUseVPHoiMauAll)
		{
			vp = HTTP.Instance.UserInfo.Data.VatPhamTieuThu.Find(delegate(HTTPGetUserInfoResponse.vatphamtieuthu e)
			{
				return e.Name == "VP_ThuyChien_HoiMauAll";
			});
		}
		else
		{
			return;
		}
		req.VpId = vp.ID;
		req.NVIndex = nvBuff;
		req.TauIndex = tauSelect;
		HTTP.Instance.RequestUseVPThuyChien(req, new HTTP.OnRequest(HTTP.Instance.WaitForUseVPThuyChien));
	}
	
	//TangHoaLuc
	public void UseVPTangHoaLuc()
	{
		// Unlike the two item methods above, this sends its request at once after marking the item
		// pending.
		HTTPGetUserInfoResponse.vatphamtieuthu vp = HTTP.Instance.UserInfo.Data.VatPhamTieuThu.Find(delegate(HTTPGetUserInfoResponse.vatphamtieuthu e)
		{
			return e.Name == "VP_ThuyChien_TangHoaLuc";
		});
		if(vp == null || vp.Quantity <= 0)
		{
			MessagePopup.Create("Chưởng môn không đủ vật phẩm tăng hỏa lực");
			return;
		}
		
		m_requestUseVPHoiMauAll = false;
		m_requestUseVPHoiMauOne = false;
		m_requestUseVPTangHoaLuc = true;
		m_requestUseVPHoaMu = false;
		m_requestUseVPDoTham = false;
		
		HTTPMoVPQuanLuongRequest req = new HTTPMoVPQuanLuongRequest();
		req.VpId = vp.ID;
		HTTP.Instance.RequestUseVPThuyChien(req, new HTTP.OnRequest(HTTP.Instance.WaitForUseVPThuyChien));
	}
	
	public void UseVPHoaMu()
	{
		// Sends at once, like UseVPTangHoaLuc.
		HTTPGetUserInfoResponse.vatphamtieuthu vp = HTTP.Instance.UserInfo.Data.VatPhamTieuThu.Find(delegate(HTTPGetUserInfoResponse.vatphamtieuthu e)
		{
			return e.Name == "VP_ThuyChien_HoaMu";
		});
		if(vp == null || vp.Quantity <= 0)
		{
			MessagePopup.Create("Chưởng môn không đủ vật phẩm hỏa mù");
			return;
		}
		
		m_requestUseVPHoiMauAll = false;
		m_requestUseVPHoiMauOne = false;
		m_requestUseVPTangHoaLuc = false;
		m_requestUseVPHoaMu = true;
		m_requestUseVPDoTham = false;
		
		HTTPMoVPQuanLuongRequest req = new HTTPMoVPQuanLuongRequest();
		req.VpId = vp.ID;
		HTTP.Instance.RequestUseVPThuyChien(req, new HTTP.OnRequest(HTTP.Instance.WaitForUseVPThuyChien));
	}
	
	public void UseVPDoTham()
	{
		// Sends at once, with a TauIndex chosen from the enemy ships.
		HTTPGetUserInfoResponse.vatphamtieuthu vp = HTTP.Instance.UserInfo.Data.VatPhamTieuThu.Find(delegate(HTTPGetUserInfoResponse.vatphamtieuthu e)
		{
			return e.Name == "VP_ThuyChien_DoTham";
		});
		if(vp == null || vp.Quantity <= 0)
		{
			MessagePopup.Create("Chưởng môn không đủ vật phẩm do thám");
			return;
		}
		
		m_requestUseVPHoiMauAll = false;
		m_requestUseVPHoiMauOne = false;
		m_requestUseVPTangHoaLuc = false;
		m_requestUseVPHoaMu = false;
		m_requestUseVPDoTham = true;
		
		// Takes the first enemy ship for which IsInvisible returns true. If there is none, it
		// takes the last ship whose out value is false, and it defaults to 0 when neither case
		// occurs.
		int tauSelect = 0;
		for(int i = 0; i < m_listTauChienDich.Count; ++i)
		{
			bool bInvisible = false;
			if(m_listTauChienDich[i].IsInvisible(out bInvisible))
			{
				tauSelect = i;
				break;
			}
			else
			{
				if(!bInvisible)
				{
					tauSelect = i;
				}
			}
		}
		
		HTTPMoVPQuanLuongRequest req = new HTTPMoVPQuanLuongRequest();
		req.VpId = vp.ID;
		req.TauIndex = tauSelect;
		HTTP.Instance.RequestUseVPThuyChien(req, new HTTP.OnRequest(HTTP.Instance.WaitForUseVPThuyChien));
	}
	
	public void HandleUseVPThuyChien(HTTPBanTauFireResponse response)
	{
		// The pending flag picks the popup text. Without one the response is ignored, so none of
		// the flags may be cleared between sending the request and this call.
		if(m_requestUseVPHoiMauOne)
		{
			MessagePopup.Create("Hồi máu đệ tử thành công");
		}
		else if(m_requestUseVPHoiMauAll)
		{
			MessagePopup.Create("Hồi máu thuyền ta thành công");
		}
		else if(m_requestUseVPTangHoaLuc)
		{
			MessagePopup.Create("Hỏa lực thuyền ta đã tăng cường");
		}
		else if(m_requestUseVPHoaMu)
		{
			MessagePopup.Create("Tung hỏa mù tàu địch thành công");
		}
		else if(m_requestUseVPDoTham)
		{
			MessagePopup.Create("Do thám tàu địch thành công");
		}
		else
		{
			return ;
		}
		// Applies the new state and forces a full board rebuild. SetupGUI then clears the pending
		// flags when the battle screen is active.
		m_thuyChienInfo.Info = response.Info;
		m_firstSetupGUI = false;
		SetupGUI();
	}
	
	private void AutoBanTauClick()
	{
		// Ignored while an animation is running.
		if(!m_inPlayEffect)
			HTTP.Instance.RequestAutoBanTau(new HTTP.OnRequest(HTTP.Instance.WaitForAutoBanTau));
	}
	
	private IEnumerator PlayAutoEffectTaBanDich(int tauBan, int viTriBan, float dame)
	{
		// Same flight as PlayEffectTaBanDich, but the damage comes from the replay entry. On a hit
		// it is applied to the hit compartment through UpdateMauNhanVatTheoKhoang, instead of
		// reloading the whole fleet.
		Vector3 startFirePos = m_listTauChienTa[tauBan - 1].transform.localPosition;
		Vector2 tilePos = new Vector2((viTriBan - 1) % NUM_TILE, Mathf.FloorToInt((viTriBan - 1) / NUM_TILE));
		Vector3 endPos = TileToPos(m_itemRootDich, tilePos);
		startFirePos.z = -5;
		endPos.z = -5;
		
		m_dragonBullet.SetActive(true);
		m_dragonBullet.transform.localPosition = startFirePos;
		float angle = Vector3.Angle(new Vector3(1, 0, 0), endPos - startFirePos);
		float distance = (endPos - startFirePos).magnitude;
		float time = distance / BULLET_SPEED;
		m_dragonBullet.transform.localEulerAngles = new Vector3(0,0, angle);
		m_dragonBullet.particleSystem.Simulate(0);
		m_dragonBullet.particleSystem.Play();
		
		TweenPosition tPos = m_dragonBullet.GetComponent<TweenPosition>();
		tPos.from = startFirePos;
		tPos.to = endPos;
		TweenPosition.Begin(m_dragonBullet, time, endPos);
		
		yield return new WaitForSeconds(time);
		
		m_dragonBullet.SetActive(false);
		
		int tauBiBan = 0;
		int khoangBiBan = 0;
		bool banTrung = IsHeadShot(m_listTauChienDich, tilePos, ref tauBiBan, ref khoangBiBan);
		if(banTrung)
		{
			m_effectNo.transform.localPosition = endPos;
			m_effectNo.SetActive(true);
			m_effectNo.particleSystem.Simulate(0);
			m_effectNo.particleSystem.Play();
			yield return new WaitForSeconds(0.5f);
			m_effectNo.SetActive(false);
			m_listTauChienDich[tauBiBan].UpdateMauNhanVatTheoKhoang(khoangBiBan, Mathf.RoundToInt(dame + 0.5f));
			
			m_mapDoiHinhDich[(int)tilePos.x, (int)tilePos.y].SetColor(Color.red);
		}
		else
		{
			m_mapDoiHinhDich[(int)tilePos.x, (int)tilePos.y].SetColor(Color.green);
		}
		
		yield break;
	}
	
	private IEnumerator PlayAutoEffectDichBanTa(int tauBan, int viTriBan, float dame)
	{
		// Mirror of PlayAutoEffectTaBanDich for enemy fire at the player's board, starting 2.5
		// tile widths right of the enemy board root.
		Vector3 startFirePos = m_itemRootDich.transform.localPosition;
		startFirePos.x = startFirePos.x + 262.5f;
		
		Vector2 tilePos = new Vector2((viTriBan - 1) % NUM_TILE, Mathf.FloorToInt((viTriBan - 1) / NUM_TILE));
		Vector3 endPos = TileToPos(m_itemRootTa, tilePos);
		startFirePos.z = -5;
		endPos.z = -5;
		
		m_dragonBullet2.SetActive(true);
		
		m_dragonBullet2.transform.localPosition = startFirePos;
		float angle = Vector3.Angle(new Vector3(1, 0, 0), endPos - startFirePos);
		float distance = (endPos - startFirePos).magnitude;
		float time = distance / BULLET_SPEED;
		m_dragonBullet2.transform.localEulerAngles = new Vector3(0, 0, -angle);
		m_dragonBullet2.particleSystem.Simulate(0);
		m_dragonBullet2.particleSystem.Play();
		
		TweenPosition tPos = m_dragonBullet2.GetComponent<TweenPosition>();
		tPos.from = startFirePos;
		tPos.to = endPos;
		TweenPosition.Begin(m_dragonBullet2, time, endPos);
		
		yield return new WaitForSeconds(time);
		
		m_dragonBullet2.SetActive(false);
		int tauBiBan = 0;
		int khoangBiBan = 0;
		bool banTrung = IsHeadShot(m_listTauChienTa, tilePos, ref tauBiBan, ref khoangBiBan);
		if(banTrung)
		{
			m_effectNo2.transform.localPosition = endPos;
			m_effectNo2.SetActive(true);
			m_effectNo2.particleSystem.Simulate(0);
			m_effectNo2.particleSystem.Play();
			yield return new WaitForSeconds(0.5f);
			m_effectNo2.SetActive(false);
			m_listTauChienTa[tauBiBan].UpdateMauNhanVatTheoKhoang(khoangBiBan, Mathf.RoundToInt(dame + 0.5f));
			
			m_mapDoiHinhTa[(int)tilePos.x, (int)tilePos.y].SetColor(Color.red);
		}
		else
		{
			m_mapDoiHinhTa[(int)tilePos.x, (int)tilePos.y].SetColor(Color.green);
		}
		
		yield break;
	}
	
	public IEnumerator HandleAutoBanTau(HTTPAutoBanTauResponse response)
	{
		// This is an IEnumerator, so the caller must start it as a coroutine. It replays the
		// server's action list in order and blocks shots until it ends.
		m_inPlayEffect = true;
		
		foreach(AutoBanTauInfo autoInfo in response.ListAutoBanTau)
		{
			float waitTime = 0.1f;
			// Waits 0.1 s before each action. Each shot is awaited through yield return
			// StartCoroutine, so shots never overlap here.
			yield return new WaitForSeconds(waitTime);
			if (autoInfo.EAutoAction == EAutoBanTauAction.EABT_PLAYER_FIRE)
			{
				yield return StartCoroutine(PlayAutoEffectTaBanDich(autoInfo.TauBan, autoInfo.ViTriNguoiChoiban, autoInfo.Dame));
			}
			else if (autoInfo.EAutoAction == EAutoBanTauAction.EABT_AI_FIRE)
			{
				yield return StartCoroutine(PlayAutoEffectDichBanTa(autoInfo.TauBan, autoInfo.VitriAIBan, autoInfo.Dame));
			}
			else if (autoInfo.EAutoAction == EAutoBanTauAction.EABT_PLAYER_USE_ITEM)
			{
				// An item use lowers the matching avatar's count by one. Names not in
				// m_listNameVPHoTro change no count.
				for(int i = 0; i < m_listNameVPHoTro.Length; ++i)
				{
					if(m_listNameVPHoTro[i] == autoInfo.VPSuDung)
					{
						m_vpHoTroAvatar[i].UpdateCount(-1);
						break;
					}
				}
				// This item type causes no change on the boards.
				if(autoInfo.VPSuDung == "VP_ThuyChien_TangHoaLuc")
				{
					continue;
				}
				else if(autoInfo.VPSuDung == "VP_ThuyChien_HoiMauAll")
				{
					// Sets the crew of ship TauBan to the MaxMau values from m_thuyChienInfo.
					// response.Info is assigned only after the loop, so these values come from the
					// state before the replay.
					if(autoInfo.TauBan == 1)
					{
						m_listTauChienTa[autoInfo.TauBan - 1].UpdateMauNhanVat(0, (int)m_thuyChienInfo.Info.NguoiChoi.Tau1.Nv1.MaxMau);
						m_listTauChienTa[autoInfo.TauBan - 1].UpdateMauNhanVat(1, (int)m_thuyChienInfo.Info.NguoiChoi.Tau1.Nv2.MaxMau);
						m_listTauChienTa[autoInfo.TauBan - 1].UpdateMauNhanVat(2, (int)m_thuyChienInfo.Info.NguoiChoi.Tau1.Nv3.MaxMau);
					}
					else if(autoInfo.TauBan == 2)
					{
						m_listTauChienTa[autoInfo.TauBan - 1].UpdateMauNhanVat(0, (int)m_thuyChienInfo.Info.NguoiChoi.Tau2.Nv1.MaxMau);
						m_listTauChienTa[autoInfo.TauBan - 1].UpdateMauNhanVat(1, (int)m_thuyChienInfo.Info.NguoiChoi.Tau2.Nv2.MaxMau);
						m_listTauChienTa[autoInfo.TauBan - 1].UpdateMauNhanVat(2, (int)m_thuyChienInfo.Info.NguoiChoi.Tau2.Nv3.MaxMau);
					}
					else if(autoInfo.TauBan == 3)
					{
						m_listTauChienTa[autoInfo.TauBan - 1].UpdateMauNhanVat(0, (int)m_thuyChienInfo.Info.NguoiChoi.Tau3.Nv1.MaxMau);
						m_listTauChienTa[autoInfo.TauBan - 1].UpdateMauNhanVat(1, (int)m_thuyChienInfo.Info.NguoiChoi.Tau3.Nv2.MaxMau);
					}
				}
				else if(autoInfo.VPSuDung == "VP_ThuyChien_HoiMauOne")
				{
					// Here ViTriNguoiChoiban gives the 1-based crew slot on ship TauBan, and only
					// that slot is set to its MaxMau.
					if(autoInfo.TauBan == 1 && autoInfo.ViTriNguoiChoiban == 1)
					{
						m_listTauChienTa[autoInfo.TauBan - 1].UpdateMauNhanVat(autoInfo.ViTriNguoiChoiban - 1, (int)m_thuyChienInfo.Info.NguoiChoi.Tau1.Nv1.MaxMau);
					}
					else if(autoInfo.TauBan == 1 && autoInfo.ViTriNguoiChoiban == 2)
					{
						m_listTauChienTa[autoInfo.TauBan - 1].UpdateMauNhanVat(autoInfo.ViTriNguoiChoiban - 1, (int)m_thuyChienInfo.Info.NguoiChoi.Tau1.Nv2.MaxMau);
					}
					else if(autoInfo.TauBan == 1 && autoInfo.ViTriNguoiChoiban == 3)
					{
						m_listTauChienTa[autoInfo.TauBan - 1].UpdateMauNhanVat(autoInfo.ViTriNguoiChoiban - 1, (int)m_thuyChienInfo.Info.NguoiChoi.Tau1.Nv3.MaxMau);
					}
					else if(autoInfo.TauBan == 2 && autoInfo.ViTriNguoiChoiban == 1)
					{
						m_listTauChienTa[autoInfo.TauBan - 1].UpdateMauNhanVat(autoInfo.ViTriNguoiChoiban - 1, (int)m_thuyChienInfo.Info.NguoiChoi.Tau2.Nv1.MaxMau);
					}
					else if(autoInfo.TauBan == 2 && autoInfo.ViTriNguoiChoiban == 2)
					{
						m_listTauChienTa[autoInfo.TauBan - 1].UpdateMauNhanVat(autoInfo.ViTriNguoiChoiban - 1, (int)m_thuyChienInfo.Info.NguoiChoi.Tau2.Nv2.MaxMau);
					}
					else if(autoInfo.TauBan == 2 && autoInfo.ViTriNguoiChoiban == 3)
					{
						m_listTauChienTa[autoInfo.TauBan - 1].UpdateMauNhanVat(autoInfo.ViTriNguoiChoiban - 1, (int)m_thuyChienInfo.Info.NguoiChoi.Tau2.Nv3.MaxMau);
					}
					else if(autoInfo.TauBan == 3 && autoInfo.ViTriNguoiChoiban == 1)
					{
						m_listTauChienTa[autoInfo.TauBan - 1].UpdateMauNhanVat(autoInfo.ViTriNguoiChoiban - 1, (int)m_thuyChienInfo.Info.NguoiChoi.Tau3.Nv1.MaxMau);
					}
					else if(autoInfo.TauBan == 3 && autoInfo.ViTriNguoiChoiban == 2)
					{
						m_listTauChienTa[autoInfo.TauBan - 1].UpdateMauNhanVat(autoInfo.ViTriNguoiChoiban - 1, (int)m_thuyChienInfo.Info.NguoiChoi.Tau3.Nv2.MaxMau);
					}
				}
			}
		}
		
		// The end-of-battle handling matches PlayEffectBanTau, using IsWin instead of TrangThai.
		m_thuyChienInfo.Info = response.Info;
		if(response.Info.State == HTTPBanTauInfo.BanTauState.FINISH)
		{
			if(response.IsWin == true)
			{
				if(response.DSPT != null && response.DSPT.PhanThuongList.Count > 0)
				{
					DanhSachPhanThuongPopup.Create("Phần thưởng thủy chiến", "Chúc mừng chưởng môn diệt tàu địch thành công", response.DSPT);
				}
				MessageYNPopup.Create("Chúc mừng chưởng môn tiêu diệt hết tàu địch?\nChưởng môn có muốn tấn công tiếp?", "Đồng ý", "Thoát", delegate()
				{
					HTTPBanTauStartRequest starThuyChienReq = new HTTPBanTauStartRequest();
					starThuyChienReq.Tau1 = m_thuyChienInfo.Info.NguoiChoi.Tau1;
					starThuyChienReq.Tau2 = m_thuyChienInfo.Info.NguoiChoi.Tau2;
					starThuyChienReq.Tau3 = m_thuyChienInfo.Info.NguoiChoi.Tau3;
						
					HTTP.Instance.RequestStartThuyChien(starThuyChienReq, new HTTP.OnRequest(HTTP.Instance.WaitForStartThuyChien));
				},
				delegate()
				{
					//Back to Gate
					m_firstSetupGUI = false;
					HTTP.Instance.RequestThuyChienInfo(new HTTP.OnRequest(HTTP.Instance.WaitForThuyChienInfo));
				});
			}
			else
			{
				MessagePopup.Create("Chưởng môn đã bị trọng thương, cần nghỉ ngơi dưỡng sức");
				//Back to Gate
				m_firstSetupGUI = false;
				HTTP.Instance.RequestThuyChienInfo(new HTTP.OnRequest(HTTP.Instance.WaitForThuyChienInfo));
			}
		}
		m_inPlayEffect = false;
	}
}
