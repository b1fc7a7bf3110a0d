/*
 * Shows a popup with the per-match results of a team battle between two servers and lets the
 * player open the replay. Create destroys any existing popup, instantiates the prefab under the
 * popup root and calls Initialize, which lays out one CapDauTapTheGUI row for each entry in
 * ListKetQua. The replay button switches the active form to TapTheBattleForm and starts playback
 * from match 0, using both servers' KhiThe values read from HTTP.Instance.TranDauTapTheResponse,
 * then closes the popup.
 */
using UnityEngine;

public class LienServerTapTheTranDauPopup : MonoBehaviour {
	/// <summary>
	/// Only one popup exists at a time; Release destroys it and clears this reference.
	/// </summary>
	public static LienServerTapTheTranDauPopup instance = null;
	public UILabel tranDauLabel;
	public UIPanel panel;
	private HTTPTranDauTapTheResponse tranDau = null;
	private FormName m_activeForm = FormName.LienServerForm;

	public static void Release() {
        if (instance != null) {
			Destroy(instance.gameObject);
			instance = null;
		}
	}
	
	private void OnCloseClick() {
		Release();
	}

	public static void Create(HTTPTranDauTapTheResponse response, FormName activeForm = FormName.LienServerForm) {
		Release();
		instance = ((GameObject)(GameObject)Instantiate(Resources.Load("Prefab/GUI/Popup/LienServerTapTheTranDauPopup"))).GetComponent<LienServerTapTheTranDauPopup>();
        instance.transform.parent = GameManager.Instance.popupRoot.transform;
        instance.transform.localScale = new Vector3(1, 1, 1);
		instance.transform.localPosition = new Vector3(0, 0, -150);

		instance.Initialize(response, activeForm);
	}

	public void Initialize(HTTPTranDauTapTheResponse response, FormName activeForm) {
		tranDau = response;
		m_activeForm = activeForm;

		tranDauLabel.text = string.Format("{0} vs {1}", response.Server1Name, response.Server2Name);

		// Rows start at y 240 and step down 100 for each match, so the fourth match (index 3) sits
		// at y -60.
		Vector3 firstPos = new Vector3(0, 240, -1);
		Vector3 offsetPos = new Vector3(0, -100, 0);

		for (int index = 0; index < response.ListKetQua.Count; index++) {
			GameObject capDauObject = ((GameObject)(GameObject)Instantiate(Resources.Load("Prefab/GUI/LienServer/CapDauTapTheGUI")));
			capDauObject.transform.parent = panel.transform;
			capDauObject.transform.localScale = Vector3.one;
			capDauObject.transform.localPosition = firstPos + (offsetPos*index);
		
			CapDauTapTheGUI capDau = capDauObject.GetComponent<CapDauTapTheGUI>();
			CapDauTapThe tranDauCapDau = response.ListKetQua[index];
			//Win status
			int winStatus = 0;
			if (tranDauCapDau.DoiThang == KetQuaTranDau.TeamEnum.Team1) {
                winStatus = 1;
            } else {
                winStatus = 2;
            }
			
			// The row number shown to the player starts at 1.
			capDau.SetInfo(index + 1, tranDauCapDau.Team1.Name, tranDauCapDau.Team2.Name, winStatus, activeForm);
		}
	}

	void OnXemBtnClick() {
		GameManager.Instance.ActiveForm = FormName.TapTheBattleForm;
		TapTheBattleForm tapTheBattleForm = GameManager.Instance.FormDictionary[FormName.TapTheBattleForm] as TapTheBattleForm;
		if(tapTheBattleForm != null && HTTP.Instance.TranDauTapTheResponse != null) {
			tapTheBattleForm.PlayGame(HTTP.Instance.TranDauTapTheResponse.ListKetQua, 0, HTTP.Instance.TranDauTapTheResponse.Server1KhiThe, HTTP.Instance.TranDauTapTheResponse.Server2KhiThe, m_activeForm);
		}
		Release();
	}
}
