/*
 * Handles the guild donation panel: a free daily donation, a gold donation, a help text and a
 * return to the manager group. Both donation kinds use the same request, told apart by a true or
 * false flag.
 */
using UnityEngine;

public class LienMinhCongHienGroup : MonoBehaviour
{
    public LienMinhForm lienMinhForm;

    private void Start()
    {
    }

    private void Update()
    {
    }

    public void OnCongHienFreeButtonClick()
    {
        // When CongHienFreeCount is above zero, only the message is shown and no request is sent.
        if (HTTP.Instance.UserInfo.GetLienMinhData().CongHienFreeCount > 0)
        {
            MessagePopup.Create("Đã hết lượt cống hiến trong ngày hôm nay");
        }
        else
        {
            HTTP.Instance.CongHienLienMinh(new HTTP.OnRequest(HTTP.Instance.WaitForCongHienLienMinh), true);
        }
    }

    public void OnCongHienGoldButtonClick()
    {
        // The request goes out only when CheckVang(100) returns true.
        if (HTTP.Instance.UserInfo.CheckVang(100))
        {
            HTTP.Instance.CongHienLienMinh(new HTTP.OnRequest(HTTP.Instance.WaitForCongHienLienMinh), false);
        }
    }

    public void OnBackButtonClick()
    {
        lienMinhForm.activeGroup = lienMinhForm.managerGroup;
    }

    public void OnHelpButtonClick()
    {
        LongMessageOKPopup.Create("Hướng dẫn cống hiến liên minh", "- Thành viên mới gia nhập liên minh ngày đầu tiên không thế cống hiến\n- Các chưởng môn từ VIP5 trở xuống chỉ có thể cống hiến vàng 1 lần mỗi ngày\n- Khi các thành viên cống hiến sẽ làm tăng điểm cống hiến của 2 bảng: Chỉ số liên minh và Trợ lực liên minh\n- Mỗi bảng tăng cấp sẽ tăng chỉ số cho các đệ tử đang ra trận của toàn bộ các thành viên trong liên minh\n- Bảng Chỉ số liên minh: tăng chỉ số cuối cho các đệ tử.\n- Bảng Trợ lực liên minh: tăng chỉ số theo phần trăm chỉ số gốc đệ tử\n- Chỉ số tăng lên có thể nhìn thấy ngay từ dàn trận");
    }
}
