/*
 * Lets the player bet on one of two sides of a match, or shows the chosen player for a match
 * already bet on. Create decides which group is shown and stores the match id and whether it is a
 * team match. The side toggles set m_iCua, and OnDatClick sends it with the team or individual
 * request.
 */
using UnityEngine;

public class DatCuocPopup : MonoBehaviour
{
    #region MonoBehaviour functions
    public static DatCuocPopup instance = null;
    [SerializeField] public GameObject DatCuocGroup;
    [SerializeField] public GameObject DaDatGroup;
    [SerializeField] public UILabel DatCuocPlayer1Label;
    [SerializeField] public UILabel DatCuocPlayer2Label;
    [SerializeField] public UILabel DaDatPlayerLabel;
    int m_iTranDauID;
    bool m_bIsTapThe;
    /// <summary>
    /// Chosen side, either 1 or 2. Create resets it to 1, so a new bet starts on the first player.
    /// </summary>
    int m_iCua = 1;
    void Start()
    {
    }
    void Update()
    {
    }
    #endregion
    #region OnClick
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
        Release();
    }
    #endregion

    
    public static void Create(bool isDaDat, string player1, string player2, int tran_dau_id, bool isTapThe)
    {
        // Nothing is created when GameManager or its popup root is missing, and any existing popup
        // stays in place.
        if (GameManager.Instance != null && GameManager.Instance.popupRoot != null)
        {
            Release();
            instance = ((GameObject)Instantiate(Resources.Load("Prefab/GUI/DatCuocPopup"))).GetComponent<DatCuocPopup>();
            instance.transform.parent = GameManager.Instance.popupRoot.transform;
            instance.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            instance.transform.localPosition = new Vector3(0.0f, 0.0f, -200.0f);

            if (isDaDat)
            {
                NGUITools.SetActive(instance.DaDatGroup, true);
                NGUITools.SetActive(instance.DatCuocGroup, false);
                instance.DaDatPlayerLabel.text = player1;
            }
            else
            {
                NGUITools.SetActive(instance.DaDatGroup, false);
                NGUITools.SetActive(instance.DatCuocGroup, true);
                instance.m_iCua = 1;
                instance.DatCuocPlayer1Label.text = player1;
                instance.DatCuocPlayer2Label.text = player2;
            }
            instance.m_iTranDauID = tran_dau_id;
            instance.m_bIsTapThe = isTapThe;
        }
    }

    /// <summary>
    /// Toggle callbacks fire for both on and off. Only the switch-on event changes the side, so
    /// turning one toggle off cannot undo the other's choice.
    /// </summary>
    public void OnSelectCua1(bool isActive)
    {
        if (!isActive)
        {
            return;
        }
        m_iCua = 1;
    }

    public void OnSelectCua2(bool isActive)
    {
        if (!isActive)
        {
            return;
        }
        m_iCua = 2;
    }

    /// <summary>
    /// Sends the stored match id and side; the popup is not closed here.
    /// </summary>
    public void OnDatClick()
    {
        if (m_bIsTapThe)
        {
            HTTP.Instance.RequestDatCuocTranDauTapThe(HTTP.Instance.WaitForRequestDatCuocTranDauTapThe, m_iTranDauID, m_iCua);
        }
        else
        {
            HTTP.Instance.RequestDatCuocTranDauCaNhan(HTTP.Instance.WaitForRequestDatCuocTranDauCaNhan, m_iTranDauID, m_iCua);
        }
    }
}
