using UnityEngine;

public class LienMinhKhauTacInfo : MonoBehaviour
{
    public UILabel SoDoiLbl;
    public UILabel TichDiemLbl;
    public NhanVatAvatar NhanVatDaiDien;
    public UISprite vangSprite;
    public UILabel costLbl;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
