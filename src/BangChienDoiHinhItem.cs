/*
 * Holds one player entry in a line-up row: Set stores the player, its row number and a flag, then
 * shows the player's name, and a click passes the stored player and row to OnDaoBtnClick.
 */
using UnityEngine;
using System;

public class BangChienDoiHinhItem : MonoBehaviour {

    public UILabel PlayerName;
    public GameObject Background1;
    public GameObject Background2;

    public Action<HTTPBoTranBangChienInfo.BCPlayerInfo, int> OnDaoBtnClick;

    private int m_hang;
    private bool m_isBoTran;
    private HTTPBoTranBangChienInfo.BCPlayerInfo m_bcPlayer;

    public bool BeChoosen
    {
        get;
        set;
    }

    void Start () {
    
    }
    
    void Update () {
    
    }

    public void Set(HTTPBoTranBangChienInfo.BCPlayerInfo bcPlayer, int hang, bool isBoTran = false, bool beChoosen = false)
    {
        m_bcPlayer = bcPlayer;
        m_isBoTran = isBoTran;
        m_hang = hang;

        PlayerName.text = bcPlayer.PlayerName;
    }

    /// <summary>
    /// Does nothing while no listener is attached; the row passed is the one last given to Set.
    /// </summary>
    void OnItemClick()
    {
        if (OnDaoBtnClick != null)
        {
            OnDaoBtnClick(m_bcPlayer, m_hang);
        }
    }
}
