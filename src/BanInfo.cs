/*
 * Fills one search-result row from a HTTPTimBanBeResponse.BanBeInfo and skips unassigned labels; a
 * click sends a ThemBanBe request with the stored Id.
 */
using UnityEngine;

public class BanInfo : MonoBehaviour 
{
    public UILabel NameLabel;
    public UILabel LevelLabel;
    public UILabel BtnLabel;
	
    private HTTPTimBanBeResponse.BanBeInfo _info;
	
	public void SetInfo(HTTPTimBanBeResponse.BanBeInfo banbeInfo)
    {
        _info = banbeInfo;
		
        if (NameLabel != null)
            NameLabel.text = banbeInfo.Name;

        if (LevelLabel != null)
            LevelLabel.text = banbeInfo.Level.ToString();
        
		if (BtnLabel != null)
        {
			BtnLabel.text = Localization.instance.Get("MoiBanBtnLabel");
        }
    }
	
	/// <summary>
	/// SetInfo must have run first so that _info holds this row's entry.
	/// </summary>
	private void OnMoiBtnClick()
	{
		HTTP.Instance.ThemBanBe(HTTP.Instance.WaitForThemBanBe, _info.Id);
	}
}
