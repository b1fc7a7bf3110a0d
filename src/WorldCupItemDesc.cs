/*
 * Betting buttons for one match: each handler opens DatCuocWorldCupPopup with this id and a choice
 * code, OnDoi1Thang passing 1, OnHoa 2 and OnDoi2Thang 3.
 */
using UnityEngine;

public class WorldCupItemDesc : MonoBehaviour
{
	/// <summary>
	/// An id of -1 blocks all three handlers, which show a message instead of opening the popup.
	/// </summary>
	public int id;

	public UILabel tile1Label;

	public UILabel tile2Label;

	public UILabel tile3Label;

	public UIButton cua1Button;

	public UIButton cuaHoaButton;

	public UIButton cua2Button;

	public GameObject cua1CuocGroup;

	public GameObject cua2CuocGroup;

	public GameObject cua3CuocGroup;

	private void Start()
	{
	}

	private void Update()
	{
	}

	private void OnDoi2Thang()
	{
		bool flag = this.id != -1;
		if (flag)
		{
			DatCuocWorldCupPopup.Create(this.id, 3);
		}
		else
		{
			MessagePopup.Create("Bạn đã đặt cược trận đấu này rồi!");
		}
	}

	private void OnDoi1Thang()
	{
		bool flag = this.id != -1;
		if (flag)
		{
			DatCuocWorldCupPopup.Create(this.id, 1);
		}
		else
		{
			MessagePopup.Create("Bạn đã đặt cược trận đấu này rồi!");
		}
	}

	private void OnHoa()
	{
		bool flag = this.id != -1;
		if (flag)
		{
			DatCuocWorldCupPopup.Create(this.id, 2);
		}
		else
		{
			MessagePopup.Create("Bạn đã đặt cược trận đấu này rồi!");
		}
	}
}
