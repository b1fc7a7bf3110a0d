/*
 * Shows a top-up confirmation pop-up whose text reports the gold amount received; Create replaces
 * any open instance.
 */
using UnityEngine;

public class GetXuSuccessPopup : MonoBehaviour
{
	public static GetXuSuccessPopup instance = null;

	public UILabel text;
	public UILabel title;
	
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
		GetXuSuccessPopup.Release();
	}

	public static void Create(int sCoin, int gold)
	{	
		Release();

		instance = (Instantiate(Resources.Load("Prefab/GUI/GetXuSuccessPopup")) as GameObject).GetComponent<GetXuSuccessPopup>();
		instance.transform.parent = GameManager.Instance.popupRoot.transform;
		instance.transform.localScale = new Vector3(1f, 1f, 1f);
		instance.transform.localPosition = new Vector3(0f, 0f, -100);


        // Only gold goes into the message; the title label keeps whatever text the prefab gives
        // it.
        instance.text.text = "Chúc mừng bạn đã nạp thành công và có thêm " + gold + " Kim Nguyên Bảo";
	}
}
