/*
 * Guides a new sect through its first screens, one hint at a time. HomeForm creates it for a
 * sect that has not finished the guide; screens hide it while they switch and call
 * ShowNextTutorial once the player has done what the hint asked. Past the last hint the guide is
 * marked done for this account and the popup closes for good.
 */
using UnityEngine;

public class TutorialPopup : MonoBehaviour
{
	public static TutorialPopup instance = null;

	public UILabel label;

	private static readonly string[] tutorialSteps = new string[]
	{
		"Chào mừng chưởng môn! Hãy vào Giang Hồ để bắt đầu hành tẩu.",
		"Chọn một nhiệm vụ rồi bấm Đánh để xuất chiến.",
		"Trận đấu đã xong. Hãy xem phần thưởng nhận được.",
		"Vào Đan Trận để xem đội hình các đệ tử.",
		"Bấm vào ô trang bị của đệ tử để mặc trang bị.",
		"Chọn một trang bị rồi bấm Đồng ý.",
		"Vào Cửa Hàng để thu thập thêm đệ tử.",
		"Mở thư để nhận quà tặng.",
		"Chưởng môn đã nắm được những điều cơ bản. Chúc hành tẩu giang hồ thuận lợi!"
	};

	private int step;

	public static void Release()
	{
		if (instance != null)
		{
			Destroy(instance.gameObject);
			instance = null;
		}
	}

	/// <summary>
	/// The key is per account, so another account on the same device gets its own guide.
	/// </summary>
	private static string DoneKey()
	{
		return "TutorialDone" + HTTP.Instance.UserInfo.AID;
	}

	public static bool IsDone()
	{
		return PlayerPrefs.GetInt(DoneKey(), 0) != 0;
	}

	public static void Create()
	{
		Release();
		instance = ((GameObject)Instantiate(Resources.Load("Prefab/GUI/TutorialPopup"))).GetComponent<TutorialPopup>();
		instance.transform.parent = GameManager.Instance.popupRoot.transform;
		instance.transform.localScale = new Vector3(1f, 1f, 1f);
		instance.transform.localPosition = new Vector3(0f, 0f, -300f);
		instance.step = 0;
		instance.label.text = tutorialSteps[0];
	}

	public void Hide()
	{
		NGUITools.SetActive(gameObject, false);
	}

	public void ShowNextTutorial()
	{
		step++;
		if (step >= tutorialSteps.Length)
		{
			Finish();
			return;
		}
		NGUITools.SetActive(gameObject, true);
		label.text = tutorialSteps[step];
	}

	/// <summary>
	/// Closing skips the rest of the guide.
	/// </summary>
	private void OnCloseClick()
	{
		Finish();
	}

	private void Finish()
	{
		PlayerPrefs.SetInt(DoneKey(), 1);
		Release();
	}
}
