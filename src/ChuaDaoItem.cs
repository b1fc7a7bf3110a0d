/*
 * Shows one island cell. Set shows the island's name and its owner. SetInvisible dims the sprite
 * and blanks both labels. A click on a visible cell passes the island id and sprite name to the
 * ChuaDaoPage found through KyNgoForm.
 */
using UnityEngine;

public class ChuaDaoItem : MonoBehaviour
{
	public UILabel 		m_daoName;
	public UILabel 		m_chuaDaoName;
	public UISprite 	m_daoSprite;
	
	private bool m_inVisible		= false;

	private int	m_daoID				= 0;
	private HTTPGetDaiHaiTrinhInfoResponse.DaoBanTau	m_daoInfo = new HTTPGetDaiHaiTrinhInfoResponse.DaoBanTau();
	
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public void Set(HTTPGetDaiHaiTrinhInfoResponse.DaoBanTau daoInfo)
	{
		m_inVisible = false;
		
		m_daoInfo = daoInfo;
		
		m_daoSprite.color = Color.white;
		m_daoSprite.alpha = 1f;

		m_daoName.text = daoInfo.Name;
		
		// An owner shows as "S", the server number, a dot, and the owner name. A Server of zero or
		// less leaves the label empty.
		if (m_daoInfo.Server > 0)
			m_chuaDaoName.text = "S" + m_daoInfo.Server + "." + m_daoInfo.DaoChuName;
		else
			m_chuaDaoName.text = string.Empty;
	}
	
	public void SetInvisible()
	{
		m_inVisible = true;
		
		m_daoSprite.color = Color.black;
		m_daoSprite.alpha = 0.286274519f;
		
		m_daoName.text = string.Empty;
		m_chuaDaoName.text = string.Empty;		
	}
	
	void OnClick()
	{
		// Dimmed cells ignore clicks. m_daoInfo keeps whatever the last Set call stored.
		if (m_inVisible) return;
		
		KyNgoForm kyNgoForm = GameManager.Instance.FormDictionary[FormName.KyNgoForm] as KyNgoForm;

		if (kyNgoForm) 
		{
			GameObject chuaDaoPageObj = kyNgoForm.GetObjPage(KyNgoButton.EKyNgoBtnType.EKN_CHUA_DAO);
			
			if (chuaDaoPageObj)
			{
				ChuaDaoPage chuaDaoPage = chuaDaoPageObj.GetComponent<ChuaDaoPage>();
				
				chuaDaoPage.LenDao(m_daoInfo.Id, m_daoSprite.spriteName);
			}
		}
	}
}
