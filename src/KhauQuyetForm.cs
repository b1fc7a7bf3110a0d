/*
 * Mantra upgrades. The sect has four mantras (attack, defence, health, inner power), each with a
 * level and experience that raise that stat for every hero. The player picks a mantra, feeds it
 * soul shards (each press on a shard adds one; higher grades give more experience) and sends the
 * upgrade; the server's reply refreshes this form.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Each activation clears the chosen shards and rebuilds everything from the latest user info: the
/// four mantra lines, the chosen mantra and one shard row per hero that has shards left. Row clicks
/// count shards per hero name in listTanHon, and the experience preview is recomputed from that
/// whole map after each change. The upgrade request sends the chosen mantra with a new copy of the
/// map, so later clicks cannot change what was sent.
/// </summary>
public class KhauQuyetForm : BaseForm
{
	public AccountInfoGUI accountInfo;
	public UILabel khauQuyetLabel;
	public UILabel loaiLabel;
	public UILabel expThemLabel;
	public GameObject ItemRoot;
	public GameObject ItemPrefab;

	private ChiSoCoBan m_Loai = ChiSoCoBan.Cong;
	private List<HTTPGetUserInfoResponse.honNV> honData = new List<HTTPGetUserInfoResponse.honNV>();
	private Dictionary<string, int> listTanHon = new Dictionary<string, int>();

	public override void OnActive()
	{
		base.OnActive();
		// Shards chosen on an earlier visit are dropped, so the preview starts at +0.
		listTanHon.Clear();
		SyncWithNetworkData();
	}

	public override void OnDeactive()
	{
		base.OnDeactive();
	}

	private void SyncWithNetworkData()
	{
		accountInfo.SyncWithNetworkData();
		HTTPGetUserInfoResponse.account account = HTTP.Instance.UserInfo.Data.Account;

		// Each line shows level, experience against the cost of the next level and the stat bonus;
		// a mantra at level 3 shows its experience over GetKhauQuyetExp(4).
		khauQuyetLabel.text = KhauQuyetLine(ChiSoCoBan.Cong, account.CongKhauQuyetLvl, account.CongKhauQuyetExp)
			+ "\n" + KhauQuyetLine(ChiSoCoBan.Thu, account.ThuKhauQuyetLvl, account.ThuKhauQuyetExp)
			+ "\n" + KhauQuyetLine(ChiSoCoBan.Mau, account.MauKhauQuyetLvl, account.MauKhauQuyetExp)
			+ "\n" + KhauQuyetLine(ChiSoCoBan.NoiLuc, account.NoiLucKhauQuyetLvl, account.NoiLucKhauQuyetExp);
		loaiLabel.text = TenKhauQuyet(m_Loai);
		expThemLabel.text = "+" + GetExpThem();

		// Old rows are removed before the shard rows are built again.
		foreach (Transform child in ItemRoot.transform)
		{
			Destroy(child.gameObject);
		}
		// honData is kept so OnHonClick can map a row's SliderIdx back to its shard entry; those
		// indexes hold until the next rebuild.
		honData = HTTP.Instance.UserInfo.Data.HonNhanVat.FindAll(e => e.Quantity > 0);
		// Rows stack downward 155 units apart from y = 300, so the third row sits at y = -10.
		Vector3 pos = new Vector3(0f, 300f, 0f);
		Vector3 itemSpace = new Vector3(0f, -155f, 0f);
		for (int i = 0; i < honData.Count; i++)
		{
			SelectNhanVatItem item = ((GameObject)Instantiate(ItemPrefab)).GetComponent<SelectNhanVatItem>();
			item.transform.parent = ItemRoot.transform;
			item.transform.localScale = new Vector3(1f, 1f, 1f);
			item.transform.localPosition = pos;
			pos += itemSpace;
			item.Set(honData[i]);
			// The row's index into honData, read back in OnHonClick.
			item.avatar.SliderIdx = i;
			item.avatar.OnClick += OnHonClick;
		}
	}

	private static string TenKhauQuyet(ChiSoCoBan loai)
	{
		switch (loai)
		{
		case ChiSoCoBan.Cong: return "Công";
		case ChiSoCoBan.Thu: return "Thủ";
		case ChiSoCoBan.Mau: return "Máu";
		default: return "Nội lực";
		}
	}

	private static string KhauQuyetLine(ChiSoCoBan loai, int lvl, int exp)
	{
		return string.Format("{0} cấp {1} ({2}/{3}) +{4}", TenKhauQuyet(loai), lvl, exp, ConfigManager.GetKhauQuyetExp(lvl + 1), ConfigManager.GetKhauQuyetChiSo(loai, lvl));
	}

	/// <summary>
	/// Sums, over the chosen heroes, the experience per shard for that hero's grade times the count
	/// chosen; 3 shards of a grade worth 10 each give 30.
	/// </summary>
	private int GetExpThem()
	{
		int exp = 0;
		foreach (KeyValuePair<string, int> pair in listTanHon)
		{
			exp += ConfigManager.GetKhauQuyetExpFrom(ConfigManager.instance.nhanVatCfgs[pair.Key].Hang, true) * pair.Value;
		}
		return exp;
	}

	/// <summary>
	/// Adds one more shard of that hero, up to the number the player holds.
	/// </summary>
	private void OnHonClick(NhanVatAvatar avatar)
	{
		HTTPGetUserInfoResponse.honNV hon = honData[avatar.SliderIdx];
		int count;
		// TryGetValue leaves count at 0 for a hero not chosen yet, so the first click stores 1;
		// clicks beyond the held Quantity change nothing.
		listTanHon.TryGetValue(hon.Name, out count);
		if (count < hon.Quantity)
		{
			listTanHon[hon.Name] = count + 1;
		}
		expThemLabel.text = "+" + GetExpThem();
	}

	/// <summary>
	/// Switching mantra keeps the shards already chosen.
	/// </summary>
	private void SelectLoai(ChiSoCoBan loai)
	{
		m_Loai = loai;
		loaiLabel.text = TenKhauQuyet(m_Loai);
	}

	private void OnCongClick() { SelectLoai(ChiSoCoBan.Cong); }
	private void OnThuClick() { SelectLoai(ChiSoCoBan.Thu); }
	private void OnMauClick() { SelectLoai(ChiSoCoBan.Mau); }
	private void OnNoiLucClick() { SelectLoai(ChiSoCoBan.NoiLuc); }

	private void OnUpgradeClick()
	{
		// With no shard chosen, only a message is shown and no request is sent.
		if (listTanHon.Count == 0)
		{
			MessagePopup.Create("Chọn tàn hồn để luyện khẩu quyết");
			return;
		}
		HTTP.Instance.UpgradeKhauQuyet(HTTP.Instance.WaitForUpgradeKhauQuyet, m_Loai, new List<int>(), new Dictionary<string, int>(listTanHon));
	}
}
