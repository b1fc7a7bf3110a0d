/*
 * Shows a naming pop-up that proposes a random name from ConfigManager and lets the player reroll
 * or edit it. On OK it sends the text and the stored lenhBaiId to HTTP.SetDisplayName. Only one
 * instance exists at a time through the static instance field, and Create always releases any
 * previous one first.
 */
using UnityEngine;

public class DatTenMonPhaiPopup : MonoBehaviour
{
	public static DatTenMonPhaiPopup instance = null;
	
	public GameObject type1Button;
	public GameObject type2Button;

	public UIInput inputText;

	/// <summary>
	/// Stored by Create so OnOkClick can pass it to the server; zero or a negative value selects
	/// the type1Button layout.
	/// </summary>
	private int m_lenhBaiId;

	void Start () 
	{
	}
	
	
	void Update () 
	{
	}

	public static void Release()
	{
		if( instance != null )
		{
			GameObject.Destroy(instance.gameObject);
			instance = null;
		}
	}

	private void OnCloseClick()
	{
		DatTenMonPhaiPopup.Release();
	}

	public static void Create(int lenhBaiId)
	{
		Release();
		
		instance = (Instantiate(Resources.Load("Prefab/GUI/DatTenMonPhaiPopup")) as GameObject).GetComponent<DatTenMonPhaiPopup>();
		instance.transform.parent = GameManager.Instance.popupRoot.transform;
		instance.transform.localScale = new Vector3(1f, 1f, 1f);
		instance.transform.localPosition = new Vector3(0f, 0f, -200);

		if (lenhBaiId <= 0)
		{
			NGUITools.SetActive(instance.type1Button, true);
			NGUITools.SetActive(instance.type2Button, false);

		}
		else
		{
			NGUITools.SetActive(instance.type1Button, false);
			NGUITools.SetActive(instance.type2Button, true);
		}

		// Unity's integer Random.Range excludes the upper bound, so selected is 0 to 9999.
		int selected = Random.Range(0, 10000);

		instance.inputText.text = ConfigManager.instance.GetRandomTenHienThi(selected);

		instance.m_lenhBaiId = lenhBaiId;
	}

	public void OnOkClick()
	{
		HTTP.Instance.SetDisplayName(HTTP.Instance.WaitForSetDisplayName, inputText.text, m_lenhBaiId);
	}

	public void OnRandomClick()
	{
		int selected = Random.Range(0, 10000);
		
		instance.inputText.text = ConfigManager.instance.GetRandomTenHienThi(selected);
	}
}
