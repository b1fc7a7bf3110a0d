/*
 * Lists cross-server team line-ups from top to bottom, one DoiHinhTapTheItem per response, after
 * clearing any previous rows under ItemRoot. The data list is walked from last to first, so the
 * last entry gets row number 1 at the top.
 */
using UnityEngine;
using System.Collections.Generic;

public class DoiHinhTapTheLienServerPopup : MonoBehaviour
{
	public static DoiHinhTapTheLienServerPopup instance = null;

	public GameObject ItemRoot;
	public GameObject ItemPrefab;
	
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
		DoiHinhTapTheLienServerPopup.Release();
	}

	public static void Create(List<HTTPDoiHinhDoiThuResponse> data, int server)
	{
		Release();
		
		instance = (Instantiate(Resources.Load("Prefab/GUI/DoiHinhTapTheLienServerPopup")) as GameObject).GetComponent<DoiHinhTapTheLienServerPopup>();
		instance.transform.parent = GameManager.Instance.popupRoot.transform;
		instance.transform.localScale = new Vector3(1f, 1f, 1f);
		instance.transform.localPosition = new Vector3(0f, 0f, 30);

		instance.Set(data, server);
	}

	public void Set(List<HTTPDoiHinhDoiThuResponse> data, int server)
	{
		foreach(Transform child in ItemRoot.transform)
			Destroy(child.gameObject);

		// Rows start at y = 230 and step down by 120, so the third row sits at y = -10.
		Vector3 positionItem = new Vector3(0f, 230f, 0f);
		Vector3 delta = new Vector3(0f, -120f, 0f);
		int count = 1;
		for (int i = data.Count - 1; i >= 0; i--)
		{
			HTTPDoiHinhDoiThuResponse d = data[i];
			DoiHinhTapTheItem item 	= ((GameObject)Instantiate(ItemPrefab)).GetComponent<DoiHinhTapTheItem>();
			item.transform.parent 	= ItemRoot.transform;
			item.transform.localScale = new Vector3(1f, 1f, 1f);
			item.transform.localPosition = positionItem;
			positionItem += delta;

			// count is the 1-based row number, passed along with the shared server value.
			item.Set(d, count, server);
			count += 1;
		}
	}
}
