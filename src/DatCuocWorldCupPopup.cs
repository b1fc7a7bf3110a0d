/*
 * Takes a bet amount for a World Cup fixture and side, checks it against the limits in the
 * server's event config, and sends it. Create parses the event JSON from the cached user info to
 * show the minimum and maximum. OnOkClick parses it again, so the check uses the config current at
 * the time of the click.
 */
using UnityEngine;

public class DatCuocWorldCupPopup : MonoBehaviour
{
    [SerializeField] public UIInput datCuoc;
    [SerializeField] public UILabel maxValueLabel;
    [SerializeField] public UILabel minValueLabel;

    /// <summary>
    /// Fixture id and side set by Create; both are -1 until then.
    /// </summary>
    public int capDauId = -1;
    public int datCua = -1;
    #region MonoBehaviour functions
    public static DatCuocWorldCupPopup instance = null;

    /// <summary>
    /// Every time the popup is enabled, the amount resets to 0 and the input asks for a number pad.
    /// </summary>
    void OnEnable()
    {
        datCuoc.text = "0";
        datCuoc.type = UIInput.KeyboardType.NumberPad;
    }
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

    public static void Create(int capDauId, int datCua)
    {
		
		WorldCupEvent wc =  LitJson.JsonMapper.ToObject<WorldCupEvent>( HTTP.Instance.UserInfo.Data.ServerInfo.EventWorldCup );
        Release();
        instance = ((GameObject)Instantiate(Resources.Load("Prefab/GUI/DatCuocWorldCupPopup"))).GetComponent<DatCuocWorldCupPopup>();
        instance.transform.parent = GameManager.Instance.popupRoot.transform;
        instance.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        instance.transform.localPosition = new Vector3(0.0f, 0.0f, -70.0f);
        instance.capDauId = capDauId;
        instance.datCua = datCua;
        instance.maxValueLabel.text = wc.MaxDatCuoc.ToString();
        instance.minValueLabel.text = wc.MinDatCuoc.ToString();
    }
    public void OnOkClick()
    {
		WorldCupEvent wc =  LitJson.JsonMapper.ToObject<WorldCupEvent>( HTTP.Instance.UserInfo.Data.ServerInfo.EventWorldCup );
        int tmp = 0;
        // Text that is not a number, or a value beyond int range, fails TryParse and shows the
        // invalid-value message.
        if (int.TryParse(datCuoc.text, out tmp))
        {
            // If CheckVang rejects the amount, this method adds no message of its own. Both limits
            // are inclusive: with a minimum of 10 and a maximum of 1000, 10 and 1000 are accepted
            // and 1001 is not.
            if (HTTP.Instance.UserInfo.CheckVang(tmp))
            {
                if (tmp >= wc.MinDatCuoc && tmp <= wc.MaxDatCuoc)
                {
                    HTTP.Instance.DatCuocWorldCup(HTTP.Instance.WaitForDatCuocWorldCup, capDauId, datCua, tmp);
                }
                else
                {
                    MessagePopup.Create("Số KNB đặt cược phải từ " + wc.MinDatCuoc + " đến " + wc.MaxDatCuoc + " KNB");
                }
            }
        }
        else
        {
            MessagePopup.Create("Giá trị cược không đúng!");
        }
    }
}
