/*
 * Shows a single informational popup whose OK button closes it and opens the in-app top-up popup
 * NapScoinPopup.
 */
using UnityEngine;

public class NapXuPopup : MonoBehaviour {
	
	public static NapXuPopup instance = null;
	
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
	
	public static void Create()
	{
		Release();
		instance = ((GameObject)GameObject.Instantiate(Resources.Load("Prefab/GUI/NapXuPopup"))).GetComponent<NapXuPopup>();
		instance.transform.parent = GameManager.Instance.popupRoot.transform;
		instance.transform.localScale = new Vector3(1f, 1f, 1f);
		instance.transform.localPosition = new Vector3( 0, 0, -100);
	}

    public void OnOkClick()
    {
        // The two popups keep separate instances, so releasing this one first does not affect the
        // NapScoinPopup created next.
        Release();
    	NapScoinPopup.Create();
    }
}
