/*
 * One row of a drink-invite list for a friend. Set stores the friend's aid and the number of
 * drinks already taken, then shows name, level and the drinks left out of MAX_LUOT_MOI_RUOU.
 * DoiAmClick checks both the friend's count and the player's daily MoiRuouCount against that cap,
 * then sends a request that spends a VP_RuouTrangNguyenHong item. UpdateLuotUongRuou raises the
 * count by one and refreshes the label.
 */
using LitJson;

using UnityEngine;
using System.IO;

public class MoiRuouItem : MonoBehaviour
{
    public UILabel m_nameLabel;
    public UILabel m_levelLabel;
    public UILabel m_soLanLabel;

    private int m_aid;
    private int m_soLanUong;
    
    /// <summary>
    /// One cap shared by the friend's drinks and the player's invites; with solan 3 the label reads
    /// 8 - 3 = 5.
    /// </summary>
    private int MAX_LUOT_MOI_RUOU = 8;

	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
    
    private void DoiAmClick()
    {
        // Both counts must be below the cap. When both are at the cap, the friend message below is
        // shown because it is tested first.
        if (m_soLanUong < MAX_LUOT_MOI_RUOU && HTTP.Instance.UserInfo.Data.MoiRuou.MoiRuouCount < MAX_LUOT_MOI_RUOU)
        {
            HTTPGetUserInfoResponse.vatphamtieuthu rt = HTTP.Instance.UserInfo.Data.VatPhamTieuThu.Find(
                    delegate(HTTPGetUserInfoResponse.vatphamtieuthu e)
                    {
                        return e.Name == "VP_RuouTrangNguyenHong";
                    });

            // A missing item or a zero quantity stops the request and shows a message instead.
            if (rt != null && rt.Quantity > 0)
            {
				HTTPMoiUongRuouRequest httpMoi = new HTTPMoiUongRuouRequest();
				httpMoi.FriendId = m_aid;
				httpMoi.RuouTrangNguyenID = rt.ID;
				HTTP.Instance.RequestMoiUongRuou(httpMoi, HTTP.Instance.WaitForRequestMoiUongRuou);
                // The popup is told which friend was invited; GetAid lets a row be matched to that
                // aid.
                MoiRuouPopup.instance.SetMoiRuouAid(m_aid);
            }
            else
            {
                MessagePopup.Create("Chưởng môn đã hết rượu, không thể đi mời");
            }
            
        }
        else if (m_soLanUong >= MAX_LUOT_MOI_RUOU)
        {
            MessagePopup.Create(m_nameLabel.text + " đã say quá rồi, không thể đối ẩm được nữa");
        }
        else if (HTTP.Instance.UserInfo.Data.MoiRuou.MoiRuouCount >= MAX_LUOT_MOI_RUOU)
        {
            MessagePopup.Create("Chưởng môn đã hết lượt mời rượu trong ngày");
        }
    }

	public void UpdateLuotUongRuou()
	{
        m_soLanUong++;
        // There is no clamp, so the remaining count goes negative if this runs past the cap.
        m_soLanLabel.text = "Số lần uống còn lại: " + (MAX_LUOT_MOI_RUOU - m_soLanUong).ToString();
	}
    
    public int GetAid()
    {
        return m_aid;
    }
    
    public void Set(int aid, string name, int level, int solan)
    {
        m_soLanUong = solan;
        
        m_aid = aid;
        m_nameLabel.text = name;
        m_levelLabel.text = "Cấp: " + level.ToString();
        m_soLanLabel.text = "Số lần uống còn lại: " + (MAX_LUOT_MOI_RUOU - m_soLanUong).ToString();
    }
}
