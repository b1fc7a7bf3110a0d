/*
 * Row for one match pair that forwards its capDauId to WorldCupPage when its detail is requested.
 */
using UnityEngine;

public class WorldCupItem : MonoBehaviour
{
	public WorldCupPage worldCupPage;

	public int capDauId;

	public UILabel doi1Label;

	public UILabel doi2Label;

	public UILabel timeLabel;

	public UILabel ketQuaLabel;

	private void Start()
	{
	}

	private void Update()
	{
	}

	public void OnShowDescClick()
	{
		this.worldCupPage.SetShowCapDauDetail(this.capDauId);
	}
}
