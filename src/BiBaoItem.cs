/*
 * Fills one shop row from an NNBiBaoShop.NNBiBaoInfo and keeps its index, so OnDoiBtnClick can
 * hand that index to the DoiAction passed into Set.
 */
using UnityEngine;
using System;

public class BiBaoItem : MonoBehaviour
{
	public AvatarStar VPAvatar;
	public UILabel SoLuongLabel;
	public UILabel LenhBaiLabel;
	public UILabel KNBLabel;
	public GameObject KNBSprite;

	public Action<int> DoiAction;

	private int mIndex;

	public void OnDoiBtnClick()
	{
		if (DoiAction != null)
			DoiAction(mIndex);
	}

	public void Set(int index, NNBiBaoShop.NNBiBaoInfo biBaoInfo, System.Action<int> doiAction)
	{
		mIndex = index;
		DoiAction = doiAction;

		LenhBaiLabel.text = biBaoInfo.DiemVD.ToString();
		SoLuongLabel.text = "Số lượng:" + biBaoInfo.BiBao.Count;
		// A KNB of zero or less hides the price sprite and blanks its label.
		if (biBaoInfo.KNB <= 0)
		{
			KNBSprite.SetActive(false);
			KNBLabel.text = string.Empty;
		}
		else
		{
			KNBSprite.SetActive(true);
			KNBLabel.text = biBaoInfo.KNB.ToString();
		}

		VPAvatar.Set(biBaoInfo.BiBao, string.Empty, true, false, true);
    }

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
