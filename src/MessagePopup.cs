/*
 * Shows a single plain message popup, replacing any one already shown. It is closed only by its
 * close button.
 */
using UnityEngine;

public class MessagePopup : MonoBehaviour {
	
	public static MessagePopup instance = null;
	public UILabel label;
	private void Start()
	{
		
	}
	
	private void Update()
	{
	}
	
	public static void Release()
	{
		if (instance != null)
		{
			UnityEngine.GameObject.Destroy(instance.gameObject);
			instance = null;
		}
	}
	
	private void OnCloseClick()
	{
		Release();
	}

	public static void Create(string str)
	{
		// Create does nothing when GameManager or its popup root is absent, so messages raised
		// before the UI exists are dropped without notice.
		if (GameManager.Instance != null && GameManager.Instance.popupRoot != null)
		{
			Release();
			instance = ((GameObject)GameObject.Instantiate(Resources.Load("Prefab/GUI/MessagePopup"))).GetComponent<MessagePopup>();
			instance.transform.parent = GameManager.Instance.popupRoot.transform;
			instance.transform.localScale = new Vector3(1f, 1f, 1f);
			instance.transform.localPosition = new Vector3(0, 0, -250);
			instance.label.text = str;
		}
    }
}
