/*
 * Runs a nine-card flip in which the player may reveal three cards. Each card button passes its
 * 1-based number to OnLatThe, which lights the card and records it once. The third distinct flip
 * sends the maze reward request. UpdateDSPT then fills all nine cards from the reward list,
 * showing the flipped cards normally and the rest grayed. Only one popup exists at a time through
 * the static instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class MeCungLatTheBaiPopup : MonoBehaviour {

	public LatTheBaiItem[] theBai;
	public static MeCungLatTheBaiPopup instance = null;
	public UILabel popupLabel;
	public GameObject[] m_light;
	
	/// <summary>
	/// Counts distinct cards flipped; flips are accepted while it is 0, 1 or 2, so at most three
	/// cards are revealed.
	/// </summary>
	private int currentLatCount;
	
	/// <summary>
	/// Holds 0-based indices of flipped cards; UpdateDSPT uses it to split rewards between flipped
	/// and unflipped cards.
	/// </summary>
	private List<int> m_theBaiDaLat = new List<int>();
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
		
		KyNgoForm form = GameManager.Instance.FormDictionary[FormName.KyNgoForm] as KyNgoForm;
		
		if (form != null)
		{
		}
	}
	
	public static void Create( string popuptext)
	{
		Release();
		instance = ((GameObject)GameObject.Instantiate(Resources.Load("Prefab/GUI/MeCungLatTheBaiPopup"))).GetComponent<MeCungLatTheBaiPopup>();
		instance.transform.parent = GameManager.Instance.popupRoot.transform;
		instance.transform.localScale = new Vector3(1f, 1f, 1f);
		instance.transform.localPosition = new Vector3(0f, 0f, 0);
		instance.popupLabel.text = popuptext;
		instance.ResetThe();
	}
	
	public void ResetThe()
	{
		for (int i = 0; i < 9; i++)
		{
			theBai[i].Reset();
		}
		currentLatCount = 0;
	}
	
	public void OnLatThe( int itemIdx)
	{
		if (currentLatCount <= 2)
		{
			// Buttons are numbered from 1, so card 1 maps to index 0 of m_light and theBai;
			// flipping the same card again is ignored and does not count.
			int num = itemIdx - 1;
			if (!m_theBaiDaLat.Contains(num))
			{
				m_light[num].SetActive(true);
				m_theBaiDaLat.Add(num);
				// The request goes out on the third flip, before the counter moves to 3, which
				// also blocks any further flips.
				if (currentLatCount == 2)
				{
					RequestNhanThuongMeCung();
				}
				currentLatCount++;
			}
		}
		
	}

	void RequestNhanThuongMeCung()
	{
		HTTP.Instance.RequestNhanThuongMeCung( HTTP.Instance.WaitForRequestNhanThuongMeCung);
	}
	
	public void UpdateDSPT(List<HTTPDanhSachPhanThuongResponse.PhanThuong> _phanThuongList)
	{
		// Flipped cards take entries 0, 1 and 2 in card-index order rather than flip order, and
		// unflipped cards take entries from 3 onward. With cards 0, 4 and 8 flipped, card 4 gets
		// entry 1, cards 1 to 3 get entries 3 to 5, and cards 5 to 7 get entries 6 to 8.
		int _idx = 0;
		int _idx2 = 3;
		
		for( int i=0; i<9; ++i)
		{
			if( m_theBaiDaLat.Contains( i))  
			{
				theBai[i].Set( _phanThuongList[_idx]);
				theBai[i].ShowContent();
				++_idx;
			}
			else
			{
				theBai[i].Set( _phanThuongList[_idx2]);
				theBai[i].ShowContent();
				theBai[i].MakeGray();
				Debug.Log("UpdateDSPT: " + i);
				++_idx2;
				// The clamp keeps the index at 8, so if fewer than three cards were flipped, the
				// extra unflipped cards repeat the last entry.
				if( _idx2 > 8) _idx2 = 8;
			}
		}
	}
	
	/// <summary>
	/// These nine parameterless wrappers let each card button target its own method while sharing
	/// OnLatThe.
	/// </summary>
	public void OnLatThe1()
	{
		OnLatThe(1);
	}

	public void OnLatThe2()
	{
		OnLatThe(2);
	}
	
	public void OnLatThe3()
	{
		OnLatThe(3);
	}

	public void OnLatThe4()
	{
		OnLatThe(4);
	}

	public void OnLatThe5()
	{
		OnLatThe(5);
	}

	public void OnLatThe6()
	{
		OnLatThe(6);
	}

	public void OnLatThe7()
	{
		OnLatThe(7);
	}

	public void OnLatThe8()
	{
		OnLatThe(8);
	}

	public void OnLatThe9()
	{
		OnLatThe(9);
	}
}
