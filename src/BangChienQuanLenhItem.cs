using UnityEngine;

/// <summary>
/// One member row of BangChienQuanLenhPopup: the member's name and the war orders given and broken.
/// </summary>
public class BangChienQuanLenhItem : MonoBehaviour
{
    public UILabel nameLabel;
    public UILabel quanLenhLabel;
    public UILabel phaQuanLenhLabel;

    public void Set(string name, int quanLenh, int phaQuanLenh)
    {
        nameLabel.text = name;
        quanLenhLabel.text = quanLenh.ToString();
        phaQuanLenhLabel.text = phaQuanLenh.ToString();
    }
}
