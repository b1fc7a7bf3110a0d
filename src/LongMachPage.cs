/*
 * Runs a board game of 20 cells laid out around a rectangle, where a marker steps from cell to
 * cell toward a target and server roll results are played back as a queue of board states. A roll
 * click sends a request through HTTP. UpdateLongMachGo receives the response, fills m_listSucSac
 * and calls MoveTo for the first state. Update then drives UpdateLaCo until the marker reaches its
 * target, waits DELAY_END_ANIM seconds and starts UpdateEndMove. UpdateEndMove adds the landed
 * cell's reward to running totals and moves on to the next state until the queue ends. SetupGUI
 * builds or reuses the cell avatars and must run before VaoLongMachClick will open the board.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LongMachPage : MonoBehaviour {
    /// <summary>
    /// Seconds the marker rests on its final cell before UpdateEndMove runs.
    /// </summary>
    private const float DELAY_END_ANIM  = 0.7f;
    /// <summary>
    /// Marker speed in local units per second; UpdateLaCo scales it by Time.deltaTime, so a 0.02 s
    /// frame moves the marker 14 units.
    /// </summary>
    private const float MAX_SPEED       = 700;
    private const float HORIZONTAL      = 5;
    private const float VERTICAL        = 7;
    /// <summary>
    /// Number of board cells: SetupGUI reuses avatars only once the list holds exactly this many,
    /// MoveTo counts cell 0 as this value when naming the roll sprite, and it also caps the reward
    /// history.
    /// </summary>
    private const int   MAX_AVATAR      = 20;
    /// <summary>
    /// Gold amount passed to CheckVang before a single roll when no free rolls are left.
    /// </summary>
    private const int   MAX_SUC_SAC     = 10;

    public UILabel  m_hoiThoaiLabel;
    public UILabel  m_sucsacFreeLabel;
    public GameObject m_gateScene;
    public GameObject m_SucSacScene;
    public GameObject m_listAvatarPanel;
    public GameObject m_sucSacButton;
    public GameObject m_phanThuongDoBaoButton;
    public UILabel  m_luotSucFreeLabel;
    public UILabel  m_vangLabel;
    public UILabel  m_bacLabel;
    public GameObject m_topLeftPos;
    public GameObject m_botRightPos;
    public GameObject m_laCoObj;
    public UISprite m_sucSacSprite;
    public GameObject m_ngonLuaObj;
    public GameObject m_animSucSac;
    public GameObject m_tuongTrinhPanel;

    /// <summary>
    /// Board states from the latest roll response, played back one per marker move;
    /// m_sucSacCurrentIndex is the state being played, and -1 means no playback is running.
    /// </summary>
    private List<HTTPLongMachInfo> m_listSucSac = new List<HTTPLongMachInfo>();
    private int m_sucSacCurrentIndex = -1;

    /// <summary>
    /// Cell avatars in board order; an index into this list is the cell position used by every
    /// marker field below.
    /// </summary>
    private List<LongMachAvatar>    m_listLongMachAvatar = new List<LongMachAvatar>();
    /// <summary>
    /// Set by SetupGUI; VaoLongMachClick will not open the board until it is true.
    /// </summary>
    private bool                    m_firstSetupGUI;
    /// <summary>
    /// True while a move or playback runs; the roll and reward-list clicks are ignored while it is
    /// set.
    /// </summary>
    private bool                    m_laCoIsMove;
    private int                     m_laCoCurrentIndex;
    /// <summary>
    /// Neighbour cell the marker is heading for right now, always the one after m_laCoCurrentIndex,
    /// wrapping from the last cell to 0.
    /// </summary>
    private int                     m_laCoNextIndex;
    /// <summary>
    /// Cell where the current move ends; Update moves the marker whenever this differs from
    /// m_laCoCurrentIndex.
    /// </summary>
    private int                     m_laCoTargetIndex;
    /// <summary>
    /// Countdown in seconds after the marker stops; when it crosses zero Update starts
    /// UpdateEndMove.
    /// </summary>
    private float                   m_delayEndAnim;

    /// <summary>
    /// Running totals shown in the labels during playback; they are seeded from the account before
    /// a roll and raised per landed cell in UpdateEndMove.
    /// </summary>
    private int     m_numVang;
    private long    m_numBac;
    private int     m_numLuotMienPhi;
    /// <summary>
    /// Reward history, newest first, capped at MAX_AVATAR entries by UpdateLongMachGo.
    /// </summary>
    private HTTPDanhSachPhanThuongResponse  m_danhSachPhanThuong = new HTTPDanhSachPhanThuongResponse();

    // Use this for initialization
    void Start () {
        // Fills the dialogue label once from the localization table.
        m_hoiThoaiLabel.text = Localization.instance.Get("KNLongMachHoiThoai");
    }
    
    // Update is called once per frame
    void Update () {
        // The marker keeps stepping every frame until the current cell catches up with the target.
        if(m_laCoCurrentIndex != m_laCoTargetIndex)
        {
            UpdateLaCo();
        }

        // The end delay only becomes positive when UpdateLaCo snaps the marker onto its target, so
        // UpdateEndMove starts once per finished move.
        if(m_delayEndAnim>0.0f)
        {
            m_delayEndAnim      -= Time.deltaTime;
            if(m_delayEndAnim <=0.0f)
            {
                StartCoroutine(UpdateEndMove());
            }    
        }

       
    }

    IEnumerator UpdateEndMove()
    {
        // Landing on cell 0 rebuilds the board from the current state and pauses 0.3 s; SetupGUI
        // also resets m_laCoCurrentIndex to that state's position, so the reward switch below
        // reads the cell at that position.
        if(m_laCoCurrentIndex == 0)
        {
            SetupGUI(m_listSucSac[m_sucSacCurrentIndex]);
            yield return new WaitForSeconds(0.3f);
        }

        // Only during playback: the landed cell's type decides what is added to the running
        // silver, gold or free-roll totals.
        if(m_sucSacCurrentIndex >=0)
        {
            switch(m_listLongMachAvatar[m_laCoCurrentIndex].AvatarType)
            {
                case ELongMachAvatar.ELM_BAC_1:
                {
                    m_numBac += 10000;
                }
                break;

                case ELongMachAvatar.ELM_BAC_2:
                {
                    m_numBac += 20000;
                }
                break;
                case ELongMachAvatar.ELM_BAC_3:
                {
                    m_numBac += 30000;
                }
                break;
                case ELongMachAvatar.ELM_BAC_4:
                {
                    m_numBac += 40000;
                }
                break;
                case ELongMachAvatar.ELM_BAC_5:
                {
                    m_numBac += 50000;
                }
                break;
                case ELongMachAvatar.ELM_VANG_1:
                {
                    m_numVang += 10;
                }
                break;
                case ELongMachAvatar.ELM_VANG_2:
                {
                    m_numVang += 20;
                }
                break;
                case ELongMachAvatar.ELM_VANG_3:
                {
                    m_numVang += 30;
                }
                break;
                case ELongMachAvatar.ELM_VANG_4:
                {
                    m_numVang += 40;
                }
                break;
                case ELongMachAvatar.ELM_VANG_5:
                {
                    m_numVang += 50;
                }
                break;
                // Cells that grant rolls add free rolls, except when the marker stands on cell 0.
                case ELongMachAvatar.ELM_1_SUC_SAC:
                {
                    if(m_laCoCurrentIndex!=0)                    
                    {
                        m_numLuotMienPhi++;
                    }
                }
                break;
                case ELongMachAvatar.ELM_2_SUC_SAC:
                {
                    if(m_laCoCurrentIndex!=0)
                    {
                        m_numLuotMienPhi += 2;
                    }
                }
                break;
            }

            // Advance to the next state; past the last one, playback ends and the labels switch
            // from running totals to the account values and the last state's free count.
            m_sucSacCurrentIndex++;
            if(m_sucSacCurrentIndex >= m_listSucSac.Count)
            {
                m_sucSacCurrentIndex = -1;
                m_laCoIsMove = false;
                m_sucsacFreeLabel.text = m_listSucSac[m_listSucSac.Count-1].FreeCount.ToString();
                m_luotSucFreeLabel.text= m_listSucSac[m_listSucSac.Count - 1].FreeCount.ToString();
                m_vangLabel.text = HTTP.Instance.UserInfo.Data.Account.Vang.ToString();
                m_bacLabel.text = HTTP.Instance.UserInfo.Data.Account.Bac.ToString();
            }            
            else
            {        
                m_vangLabel.text = m_numVang.ToString();
                m_bacLabel.text = m_numBac.ToString();
                // The free-roll labels are only overwritten while the running count is positive.
                if(m_numLuotMienPhi>0)
                {
                    m_sucsacFreeLabel.text = m_numLuotMienPhi.ToString();
                    m_luotSucFreeLabel.text = m_numLuotMienPhi.ToString();
                }
                // Starts the marker toward the next state's position, which brings control back
                // here once it arrives.
                MoveTo(m_listSucSac[m_sucSacCurrentIndex].ViTriHienTai);
            }
        }
        else
        {
            // Without playback only the moving flag is cleared.
            m_laCoIsMove = false;
        }
    }
    /// <summary>
    /// Advances the marker one frame toward m_laCoNextIndex, hopping from neighbour to neighbour
    /// until it reaches m_laCoTargetIndex.
    /// </summary>
    void UpdateLaCo()
    {
        Vector3 nextPos,currentPos;
        Vector3 nextTargetPos = m_listLongMachAvatar[m_laCoNextIndex].gameObject.transform.localPosition;
        // The marker lives at z -10, as in SetTo, so the target is put on the same plane before
        // distances are compared.
        nextTargetPos.z = -10.0f;
        Vector3 dir = nextTargetPos-m_laCoObj.transform.localPosition;
        // Normalising and scaling by speed and frame time gives a fixed-length step regardless of
        // the distance left.
        dir= dir/dir.magnitude;
        dir *= MAX_SPEED*Time.deltaTime;
        nextPos = m_laCoObj.transform.localPosition+dir;
        
        // The dot product of the remaining offset before and after the step is positive only while
        // the step stays short of the cell. Example: with 10 units left and a 14-unit step, 4
        // units are overshot, the product is negative and the marker snaps onto the cell.
        if (nextTargetPos!=nextPos &&Vector3.Dot(nextTargetPos-m_laCoObj.transform.localPosition, nextTargetPos-nextPos)>0.0f)
        {
            m_laCoObj.transform.localPosition = nextPos;
        }
        else
        {
            m_laCoObj.transform.localPosition = nextTargetPos;     
            m_laCoCurrentIndex = m_laCoNextIndex;
            if (m_laCoCurrentIndex!=m_laCoTargetIndex)
            {
                // Intermediate cell reached: aim at the following neighbour, wrapping after the
                // last cell to 0.
                m_laCoNextIndex = (m_laCoCurrentIndex+1) == m_listLongMachAvatar.Count ? 0 :m_laCoCurrentIndex+1;
            }
            else
            {
                // Final cell reached: arm the end delay and remove the cell's item; cell 0 uses
                // the other RemoveItem mode and relights every cell.
                m_delayEndAnim = DELAY_END_ANIM;
                if(m_laCoCurrentIndex!=0)
                {
                    m_listLongMachAvatar[m_laCoCurrentIndex].RemoveItem(m_phanThuongDoBaoButton.transform.localPosition,false);
                }
                else
                {
                    m_listLongMachAvatar[m_laCoCurrentIndex].RemoveItem(m_phanThuongDoBaoButton.transform.localPosition, true);
                    for(int i=0;i<m_listLongMachAvatar.Count;++i)
                    {
                        m_listLongMachAvatar[i].OnLight(0.9f);
                    }
                    
                }
                
                // When more states remain, the roll animation shows again and the roll button and
                // result sprite are hidden until the next MoveTo.
                if(m_sucSacCurrentIndex+1 <m_listSucSac.Count)
                {
                    m_animSucSac.SetActive(true);
                    m_sucSacButton.gameObject.SetActive(false);
                    m_sucSacSprite.gameObject.SetActive(false);
                }                
                m_ngonLuaObj.SetActive(false);
            }
        
        }
    }
    /// <summary>
    /// Returns to the gate screen, destroys every avatar under the panel and empties the list, so
    /// the next SetupGUI instantiates fresh avatars; then requests the board info from the server.
    /// </summary>
    public void SyncWithNetworkData()
    {
        m_gateScene.SetActive(true);
        m_SucSacScene.SetActive(false);
        m_ngonLuaObj.SetActive(false);        
        m_animSucSac.SetActive(false);
        m_tuongTrinhPanel.SetActive(false);
        foreach(Transform t in m_listAvatarPanel.transform)
        {
            Destroy(t.gameObject);
        }
        m_listLongMachAvatar.Clear();

        HTTP.Instance.GetLongMachInfo(new HTTP.OnRequest(HTTP.Instance.WaitForGetLongMachInfo));
    }
    /// <summary>
    /// Places one avatar per BanDoLongMach entry around the rectangle spanned by m_topLeftPos and
    /// m_botRightPos: along the top row, down the right column, back along the bottom row and up
    /// the left column. It then puts the marker straight onto the state's current cell and shows
    /// its free-roll count and the account totals.
    /// </summary>
    public void SetupGUI(HTTPLongMachInfo longMachInfo)
    {
        Vector3 startPos = Vector3.zero;
        m_firstSetupGUI = true;
        for(int i=0;i<longMachInfo.BanDoLongMach.Count;++i)
        {
            LongMachAvatar  pfLongMachAvatar;
            // Avatars are reused only when all MAX_AVATAR already exist, as on a rebuild after
            // landing on cell 0; otherwise each entry instantiates a new prefab and appends it.
            if(m_listLongMachAvatar.Count == MAX_AVATAR)
            {
                pfLongMachAvatar = m_listLongMachAvatar[i];
                pfLongMachAvatar.Reset();                
            }
            else
            {
                GameObject  pfObj = (GameObject)Instantiate( Resources.Load("Prefab/GUI/LongMachAvatar") );
                pfLongMachAvatar = pfObj.GetComponent<LongMachAvatar>();
                m_listLongMachAvatar.Add(pfLongMachAvatar);
            }
            
            pfLongMachAvatar.Set(longMachInfo.BanDoLongMach[i]);
            // Cells 0 to 4 split the top edge in quarters, 5 to 10 the right edge in sixths, 11 to
            // 14 return along the bottom and 15 onward climb the left edge. With top-left (0,600)
            // and bottom-right (400,0): cell 2 is (200,600), cell 7 is (400,300), cell 12 is
            // (200,0) and cell 17 is (0,300).
            if(i<5)
            {
                startPos.x = m_topLeftPos.transform.localPosition.x+i*(m_botRightPos.transform.localPosition.x-m_topLeftPos.transform.localPosition.x)/4.0f;
                startPos.y = m_topLeftPos.transform.localPosition.y;
            }
            else if (i<11)
            {
                startPos.x = m_botRightPos.transform.localPosition.x;
                startPos.y = m_topLeftPos.transform.localPosition.y - (i-4)*(m_topLeftPos.transform.localPosition.y-m_botRightPos.transform.localPosition.y)/6.0f;                
            }
            else if (i<15)
            {
                startPos.x = m_botRightPos.transform.localPosition.x -(i-10)*(m_botRightPos.transform.localPosition.x-m_topLeftPos.transform.localPosition.x)/4.0f;
                startPos.y = m_botRightPos.transform.localPosition.y;                
            }
            else
            {
                startPos.x = m_topLeftPos.transform.localPosition.x;
                startPos.y = m_botRightPos.transform.localPosition.y + (i-14)*(m_topLeftPos.transform.localPosition.y-m_botRightPos.transform.localPosition.y)/6.0f;                
            }
            startPos.z = -1;
            // After reparenting, scale, rotation and position are set as local values under the
            // panel.
            pfLongMachAvatar.gameObject.transform.parent        = m_listAvatarPanel.transform;
            pfLongMachAvatar.gameObject.transform.localScale    = Vector3.one;
            pfLongMachAvatar.gameObject.transform.localRotation = Quaternion.identity;
            pfLongMachAvatar.gameObject.transform.localPosition = startPos;

            // The item on the current cell is removed, except on cell 0.
            if(i!=0 && i == longMachInfo.ViTriHienTai)
            {
                pfLongMachAvatar.RemoveItem(m_phanThuongDoBaoButton.transform.localPosition,true);
            }
        }

        m_laCoIsMove        = false;
        m_laCoCurrentIndex  = longMachInfo.ViTriHienTai;
        m_numLuotMienPhi   = longMachInfo.FreeCount;
        m_sucsacFreeLabel.text = m_numLuotMienPhi.ToString();
        m_luotSucFreeLabel.text= m_numLuotMienPhi.ToString();
        m_vangLabel.text    = HTTP.Instance.UserInfo.Data.Account.Vang.ToString();
        m_bacLabel.text     = HTTP.Instance.UserInfo.Data.Account.Bac.ToString();
        SetTo(m_laCoCurrentIndex);
        
    }
    /// <summary>
    /// Places the marker on a cell instantly. The target is set equal to the current cell, so
    /// Update does not move it, and any pending end delay is cancelled. Out-of-range indices are
    /// ignored.
    /// </summary>
    void SetTo(int index)
    {
        if(index>= 0 && index<m_listLongMachAvatar.Count)
        {
            m_laCoCurrentIndex   = index;
            m_laCoTargetIndex    = index;
            m_delayEndAnim       = 0.0f;
            Vector3 newPos       = new Vector3(m_listLongMachAvatar[index].gameObject.transform.localPosition.x,
                                               m_listLongMachAvatar[index].gameObject.transform.localPosition.y,
                                               -10
                                               );
            m_laCoObj.transform.localPosition   = newPos;
        }
    }
    /// <summary>
    /// Sets a target a given number of cells ahead. Any sum at or past the cell count becomes cell
    /// 0: with 20 cells and the marker on cell 18, moves of 2 and of 5 both target cell 0. A result
    /// equal to the current cell starts nothing.
    /// </summary>
    void AddMove(int index)
    {
        int newIndex = index+m_laCoCurrentIndex;
        newIndex = newIndex >=  m_listLongMachAvatar.Count ? 0 : newIndex;            
        if(newIndex>=0 && newIndex<m_listLongMachAvatar.Count && newIndex!=m_laCoCurrentIndex)                
        {
            m_laCoIsMove        = true;
            m_laCoTargetIndex   = newIndex;
            m_laCoNextIndex     = (m_laCoCurrentIndex+1) == m_listLongMachAvatar.Count ? 0 :m_laCoCurrentIndex+1;
        }
    }
    /// <summary>
    /// Starts an animated move to an absolute cell, marks the target with the flame object, uses up
    /// one free roll if any, and shows the roll sprite named after the number of cells travelled.
    /// Indices out of range or equal to the current cell are ignored.
    /// </summary>
    void MoveTo(int targetIndex)
    {        
        if(targetIndex>=0 && targetIndex<m_listLongMachAvatar.Count && targetIndex!=m_laCoCurrentIndex)                
        {
            m_laCoIsMove        = true;
            m_laCoTargetIndex   = targetIndex;
            m_laCoNextIndex     = (m_laCoCurrentIndex+1) == m_listLongMachAvatar.Count ? 0 :m_laCoCurrentIndex+1;
            m_ngonLuaObj.SetActive(true);
            m_ngonLuaObj.transform.localPosition = new Vector3( m_listLongMachAvatar[targetIndex].gameObject.transform.localPosition.x,
                                                                m_listLongMachAvatar[targetIndex].gameObject.transform.localPosition.y,
                                                                m_ngonLuaObj.transform.localPosition.z);

            // Cell 0 counts as MAX_AVATAR so a move that wraps past the last cell gives a positive
            // distance: from cell 17 to cell 0 the sprite is longmach_sucsac3.
            if(targetIndex==0)
            {
                targetIndex = MAX_AVATAR;
            }
            if(m_numLuotMienPhi>0)
            {
                m_numLuotMienPhi--;
                m_sucsacFreeLabel.text = m_numLuotMienPhi.ToString();
                m_luotSucFreeLabel.text = m_numLuotMienPhi.ToString();
            }
            m_sucSacSprite.spriteName = "longmach_sucsac"+(targetIndex - m_laCoCurrentIndex).ToString();
            m_animSucSac.SetActive(false);
            m_sucSacButton.gameObject.SetActive(true);
            m_sucSacSprite.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Opens the board only after SetupGUI has run, then lays the avatars out again against the
    /// anchors' current positions.
    /// </summary>
    void VaoLongMachClick()
    {
        if(m_firstSetupGUI)
        {
            m_gateScene.SetActive(false);
            m_SucSacScene.SetActive(true);
            ReplateAvatar();
        }
    }
    /// <summary>
    /// Same perimeter layout as SetupGUI, applied to the existing avatars; each keeps its own z.
    /// </summary>
    private void ReplateAvatar()
    {
        Vector3 startPos        = Vector3.zero;
        for(int i=0;i<m_listLongMachAvatar.Count;++i)
        {
            LongMachAvatar  pfLongMachAvatar=  m_listLongMachAvatar[i];
            startPos  = pfLongMachAvatar.gameObject.transform.localPosition;
            if(i<5)
            {
                startPos.x = m_topLeftPos.transform.localPosition.x+i*(m_botRightPos.transform.localPosition.x-m_topLeftPos.transform.localPosition.x)/4.0f;
                startPos.y = m_topLeftPos.transform.localPosition.y;
            }
            else if (i<11)
            {
                startPos.x = m_botRightPos.transform.localPosition.x;
                startPos.y = m_topLeftPos.transform.localPosition.y - (i-4)*(m_topLeftPos.transform.localPosition.y-m_botRightPos.transform.localPosition.y)/6.0f;                
            }
            else if (i<15)
            {
                startPos.x = m_botRightPos.transform.localPosition.x -(i-10)*(m_botRightPos.transform.localPosition.x-m_topLeftPos.transform.localPosition.x)/4.0f;
                startPos.y = m_botRightPos.transform.localPosition.y;                
            }
            else
            {
                startPos.x = m_topLeftPos.transform.localPosition.x;
                startPos.y = m_botRightPos.transform.localPosition.y + (i-14)*(m_topLeftPos.transform.localPosition.y-m_botRightPos.transform.localPosition.y)/6.0f;                
            }
            pfLongMachAvatar.gameObject.transform.localPosition = startPos;
        }
    }
    void PhanThuongClick()
    {
        // Shows the report panel; TuongTrinhClose hides it again.
        m_tuongTrinhPanel.SetActive(true);
    }
    void BackToGate()
    {
        m_gateScene.SetActive(true);
        m_SucSacScene.SetActive(false);
    }
    /// <summary>
    /// Ignored while moving. A single roll needs either enough gold for MAX_SUC_SAC or a free roll;
    /// the account silver seeds the running total before the request is sent.
    /// </summary>
    void DoSucSacClick()
    {
        if(!m_laCoIsMove)
        {
            if(!HTTP.Instance.UserInfo.CheckVang(MAX_SUC_SAC) && m_numLuotMienPhi<=0 )
            {
                MessagePopup.Create("Chưởng môn không đủ KNB");
                return;
            }
            m_numBac = HTTP.Instance.UserInfo.Data.Account.Bac;
            m_animSucSac.SetActive(true);
            HTTPLongMachGoRequest   msg = new HTTPLongMachGoRequest();
            msg.Is10X = false;
            HTTP.Instance.LongMachGo(msg,new HTTP.OnRequest(HTTP.Instance.WaitForLongMachGo));
        }
    }
    /// <summary>
    /// The ten-roll variant checks 100 gold and accepts no free rolls.
    /// </summary>
    void Do10LanClick()
    {
        if(!m_laCoIsMove)
        {
            if(!HTTP.Instance.UserInfo.CheckVang(100))
            {
                MessagePopup.Create("Chưởng môn không đủ KNB");
                return;
            }
            m_numBac = HTTP.Instance.UserInfo.Data.Account.Bac;

           m_animSucSac.SetActive(true);
            HTTPLongMachGoRequest   msg = new HTTPLongMachGoRequest();
            msg.Is10X = true;
            HTTP.Instance.LongMachGo(msg,new HTTP.OnRequest(HTTP.Instance.WaitForLongMachGo));
        }
    }
    /// <summary>
    /// Turns a roll response into the playback queue. GoInfo entry 0 is skipped; each later entry's
    /// board state is queued, and its reward is inserted at the front of the history, dropping the
    /// oldest when MAX_AVATAR are stored. The running gold starts from the account value minus
    /// every gold reward in the response, and UpdateEndMove raises it per landed cell.
    /// </summary>
    public void UpdateLongMachGo(HTTPLongMachGoResponse respone)
    {
        m_numVang = HTTP.Instance.UserInfo.Data.Account.Vang;
        m_listSucSac.Clear();
        for(int i=1;i<respone.GoInfo.Count;++i)
        {
            m_listSucSac.Add(respone.GoInfo[i].LongMachInfo);

            if(respone.GoInfo[i].PhanThuong !=null)
            {
                if(m_danhSachPhanThuong.PhanThuongList.Count == MAX_AVATAR)
                {
                   m_danhSachPhanThuong.PhanThuongList.RemoveAt(MAX_AVATAR-1);
                }

               m_danhSachPhanThuong.PhanThuongList.Insert(0,respone.GoInfo[i].PhanThuong);  
                if(respone.GoInfo[i].PhanThuong.Loai == HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.VANG)
                {
                    m_numVang -= respone.GoInfo[i].PhanThuong.Count;
                }
            }
        }

        m_vangLabel.text    = m_numVang.ToString();
        m_sucSacCurrentIndex = 0;
        // With an empty queue nothing moves and the playback index stays at 0.
        if(m_listSucSac.Count>0)
        {
            MoveTo(m_listSucSac[m_sucSacCurrentIndex].ViTriHienTai);
        }
        
    }
    /// <summary>
    /// Ignored while moving; shows the stored reward history in a popup, or a message when it is
    /// empty.
    /// </summary>
    void DanhSachPhanThuongClick()
    {
        if(!m_laCoIsMove)
        {
            if(m_danhSachPhanThuong.PhanThuongList.Count>0)
            {
               DanhSachPhanThuongPopup.Create( Localization.instance.Get("KNLongMachDSPTLabel"),
                                               Localization.instance.Get("KNLongMachDSPTDesc"),
                                               m_danhSachPhanThuong);
            }
            else
            {
               MessagePopup.Create("Chưa đạt được phần thưởng nào");
            }
        }
    }
    void TuongTrinhClose()
    {
        m_tuongTrinhPanel.SetActive(false);
    }
}
