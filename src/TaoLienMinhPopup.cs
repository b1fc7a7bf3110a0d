/*
 * Keeps at most one guild-founding popup on screen: Create parents it under the popup root, Start
 * shows the fixed gold fee, and the send button submits the typed name only when
 * UserInfo.CheckVang accepts that fee.
 */
using UnityEngine;

public class TaoLienMinhPopup : MonoBehaviour {
	private const int gold = 100;
	public UIInput inputText;
	public UILabel goldText;
	public static TaoLienMinhPopup instance;	

	void Start () {
		goldText.text = "" + gold;
	}

	void Update () {	
	}
	
	public static void Release() {
		if (instance != null) {
			Destroy(instance.gameObject);
			instance = null;
		}
	}
	
	void OnCloseClick(){
		Release();
	}
	
	public static void Create () {
		// Releasing first means a second Create never leaves an older popup orphaned in the scene.
		Release();
		instance = ((GameObject)Instantiate(Resources.Load("Prefab/GUI/LienMinh/TaoLienMinhPopup"))).GetComponent<TaoLienMinhPopup>();
		instance.transform.parent = GameManager.Instance.popupRoot.transform;
		instance.transform.localScale = new Vector3(1, 1, 1);
		instance.transform.localPosition = new Vector3(0, 0, -20);	
	}
	
	public void OnSendButtonClick(){
		if(HTTP.Instance.UserInfo.CheckVang(gold)){
			HTTP.Instance.CreateLienMinh(HTTP.Instance.WaitForCreateLienMinh, inputText.text);	
		}
	}	
}
