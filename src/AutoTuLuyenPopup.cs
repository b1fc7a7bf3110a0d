/*
 * Every three seconds, while the server info's TimeHanNgoc is still in the future, checks the
 * KyNgoForm's GiuongHanNgoc entry and calls LuyenThuongGiuongHanNgoc once that entry's HanNgocTime
 * has passed. Create opens the single popup, and the check keeps running until it is closed.
 */
using UnityEngine;

public class AutoTuLuyenPopup : MonoBehaviour
{
	public static AutoTuLuyenPopup instance = null;
	/// <summary>
	/// Seconds since the last check. It is reset to zero after each check, whatever the outcome.
	/// </summary>
	private float m_timeRefreshAuto = 0f;

	public static void Release()
	{
		if (instance != null)
		{
			Destroy(instance.gameObject);
			instance = null;
		}
	}

	void OnCloseClick()
	{
		AutoTuLuyenPopup.Release();
	}

	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
		m_timeRefreshAuto += Time.deltaTime;
		if (m_timeRefreshAuto > 3f)
		{
			System.DateTime serverTime = HTTP.Instance.UserInfo.Data.ServerInfo.TimeHanNgoc;
			System.TimeSpan currentTime = serverTime - HTTP.Instance.UserInfo.GetServerTimeNow();
			// A positive span means TimeHanNgoc is still ahead of the current server time. Once it
			// has passed, no training is triggered.
			if (currentTime.TotalSeconds > 0)
			{
				KyNgoForm form = GameManager.Instance.FormDictionary[FormName.KyNgoForm] as KyNgoForm;
				if (form)
				{
					// Trains only when the bed's own timer has run out, meaning HanNgocTime is at
					// or before now.
					if ((form.GetGiuongHanNgocInfo().HanNgocTime - HTTP.Instance.UserInfo.GetServerTimeNow()).TotalSeconds <= 0)
					{
						form.LuyenThuongGiuongHanNgoc();
					}
				}
			}
			m_timeRefreshAuto = 0f;
		}
	}

	public static void Create()
	{
		AutoTuLuyenPopup.Release();

		instance = ((GameObject)GameObject.Instantiate(Resources.Load("Prefab/GUI/Popup/AutoTuLuyenPopup"))).GetComponent<AutoTuLuyenPopup>();
		instance.transform.parent = GameManager.Instance.popupRoot.transform;
		instance.transform.localScale = new Vector3(1f, 1f, 1f);
		instance.transform.localPosition = new Vector3(0f, 0f, -50f);

		instance.CreateUI();
	}

	public void CreateUI()
	{
	}
}
