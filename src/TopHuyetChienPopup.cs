/*
 * Shows the blood-battle ranking for the team size the player fights with (5 to 8 warriors):
 * one line per sect with its rank, name, level, stages cleared and stars, and the player's own
 * rank underneath.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class TopHuyetChienPopup : MonoBehaviour
{
	public static TopHuyetChienPopup instance = null;

	public UILabel titleLabel;
	public UILabel listLabel;
	public UILabel xepHangLabel;

	public static void Release()
	{
		if (instance != null)
		{
			Destroy(instance.gameObject);
			instance = null;
		}
	}

	private void OnCloseClick()
	{
		Release();
	}

	public static void Create(HTTPTopHuyetChienResponse r, int numWarrior)
	{
		Release();
		instance = ((GameObject)Instantiate(Resources.Load("Prefab/GUI/TopHuyetChienPopup"))).GetComponent<TopHuyetChienPopup>();
		instance.transform.parent = GameManager.Instance.popupRoot.transform;
		instance.transform.localScale = new Vector3(1f, 1f, 1f);
		instance.transform.localPosition = new Vector3(0f, 0f, -100f);
		instance.Set(r, numWarrior);
	}

	private void Set(HTTPTopHuyetChienResponse r, int numWarrior)
	{
		List<HTTPTopHuyetChienResponse.MonPhaiInfo> top = null;
		switch (numWarrior)
		{
		case 5: top = r.topNPCLevel5; break;
		case 6: top = r.topNPCLevel6; break;
		case 7: top = r.topNPCLevel7; break;
		case 8: top = r.topNPCLevel8; break;
		}

		titleLabel.text = string.Format("Bảng xếp hạng Huyết chiến {0} đệ tử", numWarrior);

		// A team size without a list shows an empty ranking.
		StringBuilder sb = new StringBuilder();
		if (top != null)
		{
			foreach (HTTPTopHuyetChienResponse.MonPhaiInfo info in top)
			{
				sb.AppendFormat("{0}. {1} (cấp {2}) - ải {3} - {4} sao\n", info.XepHang, info.Name, info.Level, info.XongQuan, info.Sao);
			}
		}
		listLabel.text = sb.ToString();
		xepHangLabel.text = r.XepHang > 0 ? string.Format("Hạng của chưởng môn: {0}", r.XepHang) : "Chưa xếp hạng";
	}
}
