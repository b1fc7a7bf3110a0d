/*
 * Builds a popup that lists the strings in the static loginMessage list, one stacked row each.
 * Every row's background and collider are sized to the text's wrapped line count. Create replaces
 * any existing popup and places the rows under the MessageList child, starting at y 300 and going
 * down.
 */
using UnityEngine;
using System.Collections.Generic;

public class LoginMessagePopup : MonoBehaviour {
	/// <summary>
	/// Must be filled before Create; iterating a null list throws.
	/// </summary>
	public static List<string> loginMessage;
	public static LoginMessagePopup instance;
	public static bool showInHomeForm = true;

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

	public static void Create() {	
		Release();
		instance = ((GameObject)(GameObject)Instantiate(Resources.Load("Prefab/GUI/LoginMessagePopup"))).GetComponent<LoginMessagePopup>();
        instance.transform.parent = GameManager.Instance.popupRoot.transform;
        instance.transform.localScale = new Vector3(1, 1, 1);
		instance.transform.localPosition = new Vector3(0, 0, -100);

		GameObject loginMessageItemPre = Resources.Load("Prefab/GUI/LoginMessageItem") as GameObject;
		int index = 0;
		float currentY = 300;
		
        foreach (string message in loginMessage)
        {
			GameObject loginMessageItemObject = Instantiate(loginMessageItemPre) as GameObject;

			UILabel messageLabel = loginMessageItemObject.GetComponentInChildren<UILabel>();
			messageLabel.text = message;
			//Change height of item
			Vector2 printedSize = messageLabel.font.CalculatePrintedSize(messageLabel.text, false, UIFont.SymbolStyle.None);
			
			// Wrapped lines are the scaled printed width divided by lineWidth, floored, plus one:
			// width 30 at scale 20 over lineWidth 250 gives floor(2.4) + 1 = 3 lines.
			int lineCount = Mathf.FloorToInt ((printedSize.x * messageLabel.transform.localScale.x) / messageLabel.lineWidth) + 1;
			Transform bkgObject = loginMessageItemObject.transform.FindChild("bkg");
			Vector3 localScale = bkgObject.transform.localScale;
			// Rows of up to four lines keep the base height; each extra line adds 40, so six lines
			// give a background of 250 and a collider of 260.
			float plusY = lineCount > 4 ? (lineCount - 4) * 40 : 0;
			localScale.y = 170 + plusY;
			bkgObject.transform.localScale = localScale;
			
			BoxCollider messageCollider = loginMessageItemObject.GetComponent<BoxCollider>();
			Vector3 colliderSize = messageCollider.size;
			colliderSize.y = 180 + plusY;
			messageCollider.size = colliderSize;

			loginMessageItemObject.transform.parent = instance.transform.FindChild("MessageList");
			loginMessageItemObject.transform.localScale = Vector3.one;
			loginMessageItemObject.transform.localPosition = new Vector3(0, currentY, 0);


			// The next row starts below this one by its collider height, so rows never overlap.
			currentY -= 180 + plusY;
			index++;
        }
	}
}
