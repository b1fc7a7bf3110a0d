/*
 * Lets the player pick one of up to three cross-server duel replays from a server response. Create
 * replaces any open copy, keeps the response and shows a button only for each battle that is
 * present. Each XemTran handler switches to the battle form and plays its battle.
 */
using UnityEngine;

public class LienServerCaNhanTranDauPopup : MonoBehaviour
{
	public static LienServerCaNhanTranDauPopup instance = null;
	public GameObject btn1;
	public GameObject btn2;
	public GameObject btn3;
	
	/// <summary>
	/// Kept by Create so the XemTran handlers can read the chosen battle after the popup opens.
	/// </summary>
	private HTTPTranDauCaNhanResponse tranDauCaNhan;
	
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
	
	public static void Create(HTTPTranDauCaNhanResponse response)
	{
		Release();
		instance = ((GameObject)(GameObject.Instantiate(Resources.Load ("Prefab/GUI/Popup/LienServerCaNhanTranDauPopup")))).GetComponent<LienServerCaNhanTranDauPopup>();
		instance.transform.parent = GameManager.Instance.popupRoot.transform;
		instance.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		instance.transform.localPosition = new Vector3(0.0f, 0.0f, -150.0f);
        instance.tranDauCaNhan = response;
		instance.btn1.SetActive(response.Battle1 != null);
		instance.btn2.SetActive(response.Battle2 != null);
		instance.btn3.SetActive(response.Battle3 != null);
	}
	
	void XemTran1()
	{
		// A missing response or battle does nothing, so the popup stays open.
		if (tranDauCaNhan != null && tranDauCaNhan.Battle1 != null)
		{
			BattleForm battleForm = GameManager.Instance.FormDictionary[FormName.BattleForm] as BattleForm;
			// The environment is set before the form is made active and the replay starts, and the
			// popup closes last. The other two handlers follow the same order.
			battleForm.environment = BattleForm.EnvironmentBattle.LienServerCaNhan;
			GameManager.Instance.ActiveForm = FormName.BattleForm;
			battleForm.PlayGame(tranDauCaNhan.Battle1, false);
            OnCloseClick();
		}
	}
	
	void XemTran2()
	{
		if (tranDauCaNhan != null && tranDauCaNhan.Battle2 != null)
		{
			BattleForm battleForm = GameManager.Instance.FormDictionary[FormName.BattleForm] as BattleForm;
			battleForm.environment = BattleForm.EnvironmentBattle.LienServerCaNhan;
			GameManager.Instance.ActiveForm = FormName.BattleForm;
			battleForm.PlayGame(tranDauCaNhan.Battle2, false);
            OnCloseClick();
		}
	}
	
	void XemTran3()
	{
		if (tranDauCaNhan != null && tranDauCaNhan.Battle3 != null)
		{
			BattleForm battleForm = GameManager.Instance.FormDictionary[FormName.BattleForm] as BattleForm;
			battleForm.environment = BattleForm.EnvironmentBattle.LienServerCaNhan;
			GameManager.Instance.ActiveForm = FormName.BattleForm;
			battleForm.PlayGame(tranDauCaNhan.Battle3, false);
            OnCloseClick();
		}
	}
}
