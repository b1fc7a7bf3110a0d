/*
 * Shows a single one-button message. OK sends the stored method name to the target object through
 * SendMessage and then destroys the popup. The close button destroys it without the callback.
 */
using UnityEngine;

public class MessageOKPopup : MonoBehaviour
{
	
	public static MessageOKPopup instance = null;
	public UILabel desc;
	private GameObject m_Target = null;
	private string m_Callback = string.Empty;
	
	void Start()
	{
	}
	
	void 	Update()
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
	
	void OnCloseClick()
	{
		Release();
	}
	
	public static void Create(string str, GameObject target = null, string callback = null)
	{
		Release();
		instance = ((GameObject)GameObject.Instantiate(Resources.Load("Prefab/GUI/MessageOKPopup"))).GetComponent<MessageOKPopup>();
		instance.transform.parent = GameManager.Instance.popupRoot.transform;
		instance.transform.localScale = new Vector3(1f, 1f, 1f);
		instance.transform.localPosition = new Vector3(0, 0, -200);
		instance.desc.text = str;
		instance.m_Target = target;
		instance.m_Callback = callback;
	}
	
	public void OnOkClick()
	{
		if (m_Target != null)
		{
			// SendMessage calls the method by name on all scripts of the target; a name with no
			// receiver makes Unity log an error.
			m_Target.SendMessage(m_Callback);
		}
		// The callback runs before Release, so it still sees this popup as the current instance.
		Release();
	}
}
