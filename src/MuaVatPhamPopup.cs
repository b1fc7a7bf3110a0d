/*
 * Lets the player buy an item with gold in one of two modes, chosen by which Create overload built
 * the popup. With a consumable config the count starts at 1 and moves by 1 or 10. It is capped at
 * the gold owned divided by the unit price, and UpdateCost redraws the count, the total and the
 * button visibility. With an HTTPLeVat package the count is fixed at 1, the price is shown as
 * given and the adjust buttons are hidden. Buying sends the matching request and closes the popup
 * at once; the result is left to the HTTP callback.
 */
using UnityEngine;

public class MuaVatPhamPopup : MonoBehaviour {
	
	public static MuaVatPhamPopup instance = null;

	public UILabel popupLabel;
	public UILabel descLabel;
	public UILabel countLabel;
	public UILabel costLabel;
	
	public UIButton subtractBtn;
	public UIButton subtractAllBtn;
	public UIButton plusBtn;
	public UIButton plusAllBtn;


	/// <summary>
	/// Each Create sets only one of m_cfg and m_LeVat on a fresh instance; OnMuaClick checks m_cfg
	/// first.
	/// </summary>
	VatPhamTieuThuCfg m_cfg = null;
    HTTPLeVat m_LeVat = null;
	int m_count = 0;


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
	}

	public static void Create(string popupLabel, VatPhamTieuThuCfg cfg)
	{
		Release();
		instance = ((GameObject)GameObject.Instantiate(Resources.Load("Prefab/GUI/MuaVatPhamPopup"))).GetComponent<MuaVatPhamPopup>();
		instance.transform.parent = GameManager.Instance.popupRoot.transform;
		instance.transform.localScale = new Vector3(1f, 1f, 1f);
		instance.transform.localPosition = new Vector3(0, 0, -50);
		instance.m_cfg = cfg;
		instance.popupLabel.text = popupLabel;
		instance.descLabel.text = string.Format("Nhập số lượng [EE0000]{0}[-] cần mua", cfg.TenHienThi);

        int ownVang = HTTP.Instance.UserInfo.Data.Account.Vang;

		// The count starts at 1 whatever gold the player owns.
		instance.m_count = 1;

		instance.UpdateCost();
	}

    public static void Create(string popupLabel, HTTPLeVat cfg)
    {
        Release();
        instance = ((GameObject)GameObject.Instantiate(Resources.Load("Prefab/GUI/MuaVatPhamPopup"))).GetComponent<MuaVatPhamPopup>();
        instance.transform.parent = GameManager.Instance.popupRoot.transform;
        instance.transform.localScale = new Vector3(1f, 1f, 1f);
        instance.transform.localPosition = new Vector3(0, 0, -50);
        instance.m_LeVat = cfg;
        instance.popupLabel.text = popupLabel;
        instance.descLabel.text = string.Format("Số lượng [EE0000]{0}[-] sẽ mua :", cfg.TenHienThi);

        int ownVang = HTTP.Instance.UserInfo.Data.Account.Vang;

        instance.m_count = 1;
		instance.countLabel.text = "1";
		instance.costLabel.text = cfg.GiaMua.ToString();



		NGUITools.SetActive(instance.plusBtn.gameObject, false);
		NGUITools.SetActive(instance.plusAllBtn.gameObject, false);
		NGUITools.SetActive(instance.subtractBtn.gameObject, false);
		NGUITools.SetActive(instance.subtractAllBtn.gameObject, false);
    }

	public void UpdateCost()
	{
		// In package mode there is no config, so the labels set by that Create are left as they
		// are.
		if (m_cfg == null) return;
		countLabel.text = m_count.ToString();
		costLabel.text = (m_count * m_cfg.GiaVang).ToString();
		
		int ownVang = HTTP.Instance.UserInfo.Data.Account.Vang;
		// Integer division gives the most units affordable: 1050 gold at price 100 gives 10. A
		// GiaVang of 0 throws DivideByZeroException here.
		int maxMua = ownVang / m_cfg.GiaVang;
		
		
		// With at most one unit affordable (for example 150 gold at price 100) all four adjust
		// buttons are hidden.
		if (maxMua <= 1)
		{
			NGUITools.SetActive(plusBtn.gameObject, false);
			NGUITools.SetActive(plusAllBtn.gameObject, false);
			NGUITools.SetActive(subtractBtn.gameObject, false);
			NGUITools.SetActive(subtractAllBtn.gameObject, false);
		}
		else
		{
			NGUITools.SetActive(plusBtn.gameObject, true);
			NGUITools.SetActive(plusAllBtn.gameObject, true);
			NGUITools.SetActive(subtractBtn.gameObject, true);
			NGUITools.SetActive(subtractAllBtn.gameObject, true);
		}
		// At a count of 1 the minus buttons are hidden because the count cannot go lower.
		if (m_count == 1)
		{
			NGUITools.SetActive(subtractBtn.gameObject, false);
			NGUITools.SetActive(subtractAllBtn.gameObject, false);
		}
		else
		{
			NGUITools.SetActive(subtractBtn.gameObject, true);
			NGUITools.SetActive(subtractAllBtn.gameObject, true);
		}
	}
	
	public void OnSubstractClick()
	{
		m_count--;
		if (m_count <= 0) m_count = 1;
		UpdateCost();
	}
	public void OnSubstractAllClick()
	{
		m_count -= 10;
		// Subtracting 10 from 7 gives -3, which is raised to 1.
		if (m_count <= 0) m_count = 1;
		UpdateCost();
	}
	
	public void OnPlusClick()
	{
		int ownVang = HTTP.Instance.UserInfo.Data.Account.Vang;
		// The cap is recomputed from current gold on each press rather than stored.
		int maxMua = ownVang / m_cfg.GiaVang;
		
		m_count++;
		if (m_count > maxMua) m_count = maxMua;
		UpdateCost();
	}

	public void OnPlusAllClick()
	{
		int ownVang = HTTP.Instance.UserInfo.Data.Account.Vang;
		int maxMua = ownVang / m_cfg.GiaVang;
		
		m_count += 10;
		// With count 5 and 12 affordable, plus 10 gives 15, which is cut to 12.
		if (m_count > maxMua) m_count = maxMua;
		UpdateCost();
	}

	public void OnMuaClick()
	{
		if (m_cfg != null)
		{
			// The popup is destroyed right after sending, before any server reply.
			HTTP.Instance.BuyVatPhamTieuThu(HTTP.Instance.WaitForBuyVatPhamTieuThu, m_cfg.CodeName, m_count);
			Release();
		}
        else if (m_LeVat != null)
        {
            // Only the package code name is sent; no count goes with it.
            HTTP.Instance.BuyLeBao(HTTP.Instance.WaitForBuyLeBao, m_LeVat.CodeName);
            Release();
        }
	}
}
