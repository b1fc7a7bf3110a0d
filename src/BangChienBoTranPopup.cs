/*
 * Lets the player rearrange guild-war members across three rows and send the result. CreateUI
 * copies the given info into m_boTranInfo and rebuilds one item per player in each row, indexed by
 * PlayerAid. Clicking a player selects it and shows the three row buttons. Clicking a different
 * player then swaps the two, while a row button moves the selected player to the end of that row.
 * Clicking the selected player again deselects it. Every change edits m_boTranInfo and rebuilds
 * the rows, and OnBotranBtnClick sends m_boTranInfo together with the guild ID.
 */
using UnityEngine;
using System.Collections.Generic;

public class BangChienBoTranPopup : MonoBehaviour
{
    public static BangChienBoTranPopup instance = null;
    public GameObject Hang1Root;
    public GameObject Hang2Root;
    public GameObject Hang3Root;
    public GameObject Hang1Button;
    public GameObject Hang2Button;
    public GameObject Hang3Button;
    public BangChienDoiHinhItem BoTranDoiHinhItem;
    /// <summary>
    /// Maps PlayerAid to its shown item across all three rows and is rebuilt on every CreateUI.
    /// Dictionary.Add throws if the same PlayerAid appears twice.
    /// </summary>
    private Dictionary<int, BangChienDoiHinhItem> m_monPhaiDic = new Dictionary<int, BangChienDoiHinhItem>();
    /// <summary>
    /// The player picked by the first click, or null when nothing is selected.
    /// </summary>
    private HTTPBoTranBangChienInfo.BCPlayerInfo m_selected = null;
    /// <summary>
    /// Row (1 to 3) of the selected player, or -1 when nothing is selected.
    /// </summary>
    private int m_hangSelected = -1;
    private HTTPBoTranBangChienInfo m_boTranInfo;

    public static void Release()
    {
        if (instance != null)
        {
            Destroy(instance.gameObject);
            instance = null;
        }
    }

    void OnCloseClick()
    {
        BangChienBoTranPopup.Release();
    }

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public static void Create(HTTPBoTranBangChienInfo info)
    {
        BangChienBoTranPopup.Release();

        instance = ((GameObject)GameObject.Instantiate(Resources.Load("Prefab/GUI/Popup/BangChienBoTranPopup"))).GetComponent<BangChienBoTranPopup>();
        instance.transform.parent = GameManager.Instance.popupRoot.transform;
        instance.transform.localScale = new Vector3(1f, 1f, 1f);
        instance.transform.localPosition = new Vector3(0f, 0f, 50f);

        instance.CreateUI(info);
    }

    public void CreateUI(HTTPBoTranBangChienInfo info)
    {
        // Works on a copy built from the given info. The swap and move handlers pass m_boTranInfo
        // back in, so the copy is made again from the current state.
        m_boTranInfo = new HTTPBoTranBangChienInfo(info);

        // Clears the items from any earlier build before the rows are rebuilt.
        foreach (Transform _item in Hang1Root.transform)
        {
            GameObject.Destroy(_item.gameObject);
        }
        foreach (Transform _item in Hang2Root.transform)
        {
            GameObject.Destroy(_item.gameObject);
        }
        foreach (Transform _item in Hang3Root.transform)
        {
            GameObject.Destroy(_item.gameObject);
        }
        m_monPhaiDic.Clear();

        // Item i in a row sits at y = -30 - 70*i. For example, the third item (i = 2) is at y =
        // -170, z = -2.
        Vector3 initialPosition = new Vector3(0, -30, -2);
        Vector3 slideAmount = new Vector3(0, -70, 0);
        int i = 0;
        foreach (HTTPBoTranBangChienInfo.BCPlayerInfo _item in m_boTranInfo.ListBoTranHang1)
        {
            BangChienDoiHinhItem g = (BangChienDoiHinhItem)GameObject.Instantiate(BoTranDoiHinhItem);
            g.transform.parent = Hang1Root.transform;
            g.transform.localScale = new Vector3(1f, 1f, 1f);
            g.transform.localPosition = initialPosition + slideAmount * i;
            g.name = "Hang1.Player " + (i + 1);
            // The row number given here is what OnItemClick receives as hang.
            g.Set(_item, 1, true);
            g.OnDaoBtnClick = OnItemClick;
            m_monPhaiDic.Add(_item.PlayerAid, g);
            ++i;
        }
        i = 0;
        foreach (HTTPBoTranBangChienInfo.BCPlayerInfo _item in m_boTranInfo.ListBoTranHang2)
        {
            BangChienDoiHinhItem g = (BangChienDoiHinhItem)GameObject.Instantiate(BoTranDoiHinhItem);
            g.transform.parent = Hang2Root.transform;
            g.transform.localScale = new Vector3(1f, 1f, 1f);
            g.transform.localPosition = initialPosition + slideAmount * i;
            g.name = "Hang2.Player " + (i + 1);
            g.Set(_item, 2, true);
            g.OnDaoBtnClick = OnItemClick;
            m_monPhaiDic.Add(_item.PlayerAid, g);
            ++i;
        }
        i = 0;
        foreach (HTTPBoTranBangChienInfo.BCPlayerInfo _item in m_boTranInfo.ListBoTranHang3)
        {
            BangChienDoiHinhItem g = (BangChienDoiHinhItem)GameObject.Instantiate(BoTranDoiHinhItem);
            g.transform.parent = Hang3Root.transform;
            g.transform.localScale = new Vector3(1f, 1f, 1f);
            g.transform.localPosition = initialPosition + slideAmount * i;
            g.name = "Hang3.Player " + (i + 1);
            g.Set(_item, 3, true);
            g.OnDaoBtnClick = OnItemClick;
            m_monPhaiDic.Add(_item.PlayerAid, g);
            ++i;
        }
        // The row buttons stay hidden until a player is selected.
        Hang1Button.SetActive(false);
        Hang2Button.SetActive(false);
        Hang3Button.SetActive(false);
    }

    void OnItemClick(HTTPBoTranBangChienInfo.BCPlayerInfo info, int hang)
    {
        if (m_selected == null)
        {
            m_selected = info;
            m_hangSelected = hang;
            m_monPhaiDic[m_selected.PlayerAid].BeChoosen = true;
            m_monPhaiDic[m_selected.PlayerAid].Background1.SetActive(false);
            m_monPhaiDic[m_selected.PlayerAid].Background2.SetActive(true);
            Hang1Button.SetActive(true);
            Hang2Button.SetActive(true);
            Hang3Button.SetActive(true);
        }
        else if (m_selected.PlayerAid != info.PlayerAid)
        {
            // Swaps the two players wherever they sit. Any slot holding the clicked player gets
            // the selected one, and the reverse, so swaps work within a row or between rows.
            // Example: row 1 [A, B] and row 3 [C]; selecting A and then clicking C gives row 1 [C,
            // B] and row 3 [A].
            for (int i = 0; i < m_boTranInfo.ListBoTranHang1.Count; ++i)
            {
                if (m_boTranInfo.ListBoTranHang1[i].PlayerAid == info.PlayerAid)
                {
                    m_boTranInfo.ListBoTranHang1[i] = m_selected;
                }
                else if (m_boTranInfo.ListBoTranHang1[i].PlayerAid == m_selected.PlayerAid)
                {
                    m_boTranInfo.ListBoTranHang1[i] = info;
                }
            }

            for (int i = 0; i < m_boTranInfo.ListBoTranHang2.Count; ++i)
            {
                if (m_boTranInfo.ListBoTranHang2[i].PlayerAid == info.PlayerAid)
                {
                    m_boTranInfo.ListBoTranHang2[i] = m_selected;
                }
                else if (m_boTranInfo.ListBoTranHang2[i].PlayerAid == m_selected.PlayerAid)
                {
                    m_boTranInfo.ListBoTranHang2[i] = info;
                }
            }

            for (int i = 0; i < m_boTranInfo.ListBoTranHang3.Count; ++i)
            {
                if (m_boTranInfo.ListBoTranHang3[i].PlayerAid == info.PlayerAid)
                {
                    m_boTranInfo.ListBoTranHang3[i] = m_selected;
                }
                else if (m_boTranInfo.ListBoTranHang3[i].PlayerAid == m_selected.PlayerAid)
                {
                    m_boTranInfo.ListBoTranHang3[i] = info;
                }
            }

            m_selected = null;
            m_hangSelected = -1;
            // Clears the selection before the rebuild, because the rebuilt items start with
            // nothing highlighted.
            CreateUI(m_boTranInfo);
        }
        else
        {
            // A second click on the selected player restores its normal background and hides the
            // row buttons.
            m_monPhaiDic[info.PlayerAid].BeChoosen = false;
            m_monPhaiDic[m_selected.PlayerAid].Background1.SetActive(true);
            m_monPhaiDic[m_selected.PlayerAid].Background2.SetActive(false);
            m_selected = null;
            m_hangSelected = -1;

            Hang1Button.SetActive(false);
            Hang2Button.SetActive(false);
            Hang3Button.SetActive(false);
        }
    }

    void Hang1ButtonClick()
    {
        DoiHang(1);
    }

    void Hang2ButtonClick()
    {
        DoiHang(2);
    }

    void Hang3ButtonClick()
    {
        DoiHang(3);
    }

    /// <summary>
    /// Removes the selected player from its current row and appends it to row hang. Choosing the
    /// same row moves the player to the end of that row.
    /// </summary>
    void DoiHang(int hang)
    {
        // Does nothing unless a player is selected with a known row.
        if (m_selected == null || m_hangSelected <= 0)
        {
            return;
        }
        if (m_hangSelected == 1)
        {
            m_boTranInfo.ListBoTranHang1.Remove(m_selected);
        }
        else if (m_hangSelected == 2)
        {
            m_boTranInfo.ListBoTranHang2.Remove(m_selected);
        }
        else if (m_hangSelected == 3)
        {
            m_boTranInfo.ListBoTranHang3.Remove(m_selected);
        }

        if (hang == 1)
        {
            m_boTranInfo.ListBoTranHang1.Add(m_selected);
        }
        else if (hang == 2)
        {
            m_boTranInfo.ListBoTranHang2.Add(m_selected);
        }
        else if (hang == 3)
        {
            m_boTranInfo.ListBoTranHang3.Add(m_selected);
        }

        m_selected = null;
        m_hangSelected = -1;
        Hang1Button.SetActive(false);
        Hang2Button.SetActive(false);
        Hang3Button.SetActive(false);
        CreateUI(m_boTranInfo);
    }

    void OnBotranBtnClick()
    {
        // Sends the current arrangement together with the player's guild ID. The reply goes to
        // WaitForBoTranBangChien.
        HTTPBoTranBangChienRequest request = new HTTPBoTranBangChienRequest();
        request.BoTranBangChien = m_boTranInfo;
        request.LienMinhID = HTTP.Instance.UserInfo.Data.LienMinh.LienMinhID;
        HTTP.Instance.RequestBoTranBangChien(request, new HTTP.OnRequest(HTTP.Instance.WaitForBoTranBangChien));
    }
}
