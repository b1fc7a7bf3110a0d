/*
 * One line in a list of group battles: SetInfo shows the 1-based number and both sect names,
 * coloring the winner, and the view button opens the battle replay form at this entry.
 */
using UnityEngine;

public class CapDauTapTheGUI : MonoBehaviour {
	
	public UILabel Number;
	public UILabel MonPhai1;
	public UILabel MonPhai2;
	
	private int _index;

    private FormName m_activeForm = FormName.LienServerForm;

	public void SetInfo(int number, string mp1Name, string mp2Name, int doiThang, FormName activeForm)
	{
		Number.text = string.Format("{0}.", number);
		
		m_activeForm = activeForm;
		
		// A doiThang of 1 highlights the first name and 2 highlights the second; any other value
		// leaves both names in the plain color.
		if (doiThang == 1)
		{
			MonPhai1.text = string.Format("[d84b0b]{0}[-]", mp1Name);
		}
		else
		{
			MonPhai1.text = string.Format("[454443]{0}[-]", mp1Name);
		}
		
		if (doiThang == 2)
		{
			MonPhai2.text = string.Format("[d84b0b]{0}[-]", mp2Name);
		}
		else
		{
			MonPhai2.text = string.Format("[454443]{0}[-]", mp2Name);
		}
		
		_index = number - 1;
	}
	
	void OnXemBtnClick()
	{
		GameManager.Instance.ActiveForm = FormName.TapTheBattleForm;
		TapTheBattleForm battle = GameManager.Instance.FormDictionary[FormName.TapTheBattleForm] as TapTheBattleForm;
		
		if (battle != null)
		{
			if (HTTP.Instance.TranDauTapTheResponse != null)
			{
				if (_index >= 0)
				{
					battle.PlayGame(HTTP.Instance.TranDauTapTheResponse.ListKetQua, _index, 
						HTTP.Instance.TranDauTapTheResponse.Server1KhiThe, HTTP.Instance.TranDauTapTheResponse.Server2KhiThe
                        ,m_activeForm);
				}
			}
		}
		
		LienServerTapTheTranDauPopup.Release();
	}
}
