using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One exchange offer of the Thương hội page: the items given, the items received, and how many
/// of the allowed exchanges were used. The exchange button sends the offer's index.
/// </summary>
public class DangLeItem : MonoBehaviour
{
    // room for four items given and four received
    public AvatarStar[] ListCan = new AvatarStar[4];
    public AvatarStar[] ListNhan = new AvatarStar[4];
    public UILabel soLanLabel;

    private int m_index;

    public void Set(List<HTTPDanhSachPhanThuongResponse.PhanThuong> listCan, List<HTTPDanhSachPhanThuongResponse.PhanThuong> listNhan, int daDoi, int max, int index)
    {
        m_index = index;
        Fill(ListCan, listCan, true);
        Fill(ListNhan, listNhan, false);
        soLanLabel.text = string.Format("{0}/{1}", daDoi, max);
    }

    void Fill(AvatarStar[] avatars, List<HTTPDanhSachPhanThuongResponse.PhanThuong> listPT, bool showMyQuantity)
    {
        int i = 0;
        for (; i < listPT.Count && i < avatars.Length; i++)
        {
            avatars[i].gameObject.SetActive(true);
            avatars[i].Set(listPT[i], string.Empty, showMyQuantity, true);
        }
        for (; i < avatars.Length; i++)
        {
            avatars[i].gameObject.SetActive(false);
        }
    }

    public void OnDoiClick()
    {
        HTTPDoiVatPhamRequest2 request = new HTTPDoiVatPhamRequest2();
        request.Index = m_index;
        HTTP.Instance.RequestDoiVPThuongHoi(request, HTTP.Instance.WaitForRequestDoiVPThuongHoi);
    }
}
