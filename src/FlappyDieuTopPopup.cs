/*
 * Leaderboard popup kept as one static instance. Create destroys any open one, builds a new one
 * under the popup root, and fills it with one row for each entry in the server response. Closing
 * it destroys it again.
 */
using UnityEngine;

public class FlappyDieuTopPopup : MonoBehaviour {
	public static FlappyDieuTopPopup instance = null;
	
	public UIPanel panel;
	public UILabel messageLabel;

	public static void Release()
	{
		if (instance != null) 
		{
			Destroy (instance.gameObject);
			instance = null;
		}
	}

	public static void Create(HTTPFlappyDieuTopResponse response)
	{
		// Releasing first means two popups never stack, and instance always points at the one on
		// screen.
		Release();

		instance = ((GameObject)GameObject.Instantiate(Resources.Load("Prefab/GUI/Popup/FlappyDieuTopPopup"))).GetComponent<FlappyDieuTopPopup>();
		instance.transform.parent = GameManager.Instance.popupRoot.transform;
		instance.transform.localScale = new Vector3(1, 1, 1);
		instance.transform.localPosition = new Vector3 (0f, 0f, -150f);
		
		instance.Initialize(response);
	}
	
	public void Initialize(HTTPFlappyDieuTopResponse response)
	{
		Vector3 startTopMonPhaiPos = new Vector3(0, 255, -1f);
		Vector3 offsetTopMonPhai = new Vector3(0, -70, 0);
		
		messageLabel.text = response.Message;
		
		for(int i = 0; i < response.topList.Count; i ++)
		{
			GameObject topMonPhaiObj = (GameObject)GameObject.Instantiate(Resources.Load("Prefab/FlappyBird/FlappyTopMonPhai"));
			topMonPhaiObj.transform.parent = panel.transform;
			topMonPhaiObj.transform.localScale = Vector3.one;
			// Rows step down 70 units from y 255, so the third entry (i = 2) sits at y 115; rank
			// numbers start at 1.
			topMonPhaiObj.transform.localPosition = startTopMonPhaiPos + offsetTopMonPhai * i ;
			FlappyTopMonPhai topMonPhai = topMonPhaiObj.GetComponent<FlappyTopMonPhai>();
			
			topMonPhai.SetInfo(i + 1, response.topList[i].Name, response.topList[i].Score);
		}
	}

	#region event handler

	private void OnCloseClick ()
	{
		Release();
	}

	#endregion
}
