/*
 * Shows a titled message with a description and closes on OK or close. Create replaces any
 * existing instance, sets both labels and places the popup at z -200 under the popup root.
 */
using UnityEngine;

public class LongMessageOKPopup : MonoBehaviour {
	public static LongMessageOKPopup instance = null;
	public UILabel popupLabel;
	public UILabel descLabel;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public static void Release() {
        if (instance != null)
        {
			Destroy(instance.gameObject);
			instance = null;
		}
	}
	
	void OnCloseClick() {
		Release();
	}

	/// <summary>
	/// The parameters are the label texts, not the labels themselves.
	/// </summary>
	public static void Create(string popupLabel, string descLabel) {	
		Release();
		instance = ((GameObject)(GameObject)Instantiate(Resources.Load("Prefab/GUI/LongMessageOKPopup"))).GetComponent<LongMessageOKPopup>();
        instance.transform.parent = GameManager.Instance.popupRoot.transform;
        instance.transform.localScale = new Vector3(1, 1, 1);
		instance.transform.localPosition = new Vector3(0, 0, -200);
		instance.popupLabel.text = popupLabel;
		instance.descLabel.text = descLabel;
	}

	public void OnOkClick() {
		Release();
	}
}
