/*
 * Moves one list entry's icon from left to right across a strip and restarts it on a fixed cycle.
 * Clicking the icon passes its stored entry to the page object that sends the request. Set must
 * run first: it stores the bounds, speed, delays and entry, fills the label and the two flag
 * sprites, and places the icon. Update then runs two timers side by side. One hides the icon at
 * the right bound until its delay ends, and the other snaps the icon back to the left bound on
 * each cycle.
 */
using UnityEngine;

public class ThuyenChuaDaoItem : MonoBehaviour 
{
	/// <summary>
	/// Cycle length in seconds. Set overwrites it, so the initializer only matters before Set runs.
	/// </summary>
	private float DELAY_LOOP		= 0.0f;
	
	private HTTPHaiTacResponse.danhsach m_thuyenInfo		= new HTTPHaiTacResponse.danhsach();
	public  UILabel						m_nameLabel			= null;
	public  GameObject					m_cuuDichSprite		= null;
	public  GameObject					m_chuaDaoSprite		= null;
	public  GameObject					m_thuyenObj			= null;
	private float 						m_leftPos			= 0.0f;
	private float 						m_rightPos			= 0.0f;
	private float 						m_delayLoop			= 0.0f;
	private float 						m_delayStart		= 0.0f;
	private float 						m_speed				= 0.0f;

	private void Start () 
	{
	}
	
	// Update is called once per frame
	private void Update () 
	{
		if( m_delayStart <= 0.0f )
		{
			Vector3 pos = transform.localPosition;
			pos.x += m_speed * Time.deltaTime;
			if( pos.x < m_rightPos )
			{
				transform.localPosition = pos;
			}
			else
			{
				m_delayStart = DELAY_LOOP;
				m_thuyenObj.SetActive(false);
			}
		}
		else
		{
			m_delayStart -= Time.deltaTime;
			if( m_delayStart <= 0.0f )
			{
				m_thuyenObj.SetActive(true);
			}
		}

		// This restart timer runs independently of the movement state above. It starts at
		// delayLoop plus delayStart: with delayStart 2 and delayLoop 10, the icon restarts at 12
		// seconds and then every 10 seconds. If DELAY_LOOP is zero or less, the timer stops after
		// the first restart.
		if( m_delayLoop > 0.0f )
		{
			m_delayLoop -= Time.deltaTime;
			if( m_delayLoop <= 0.0f )
			{
				m_delayLoop = DELAY_LOOP;
				m_delayStart = 0.0f;
				transform.localPosition = new Vector3(m_leftPos, transform.localPosition.y, transform.localPosition.z);
				m_thuyenObj.SetActive(true);
			}
		}
	}
	
	public void Set(Vector3 pos, float right, float delayStart, float delayLoop, float speed, HTTPHaiTacResponse.danhsach thuyenInfo)
	{
		m_leftPos = pos.x;
		m_rightPos = right;
		m_speed = speed;
		m_thuyenInfo = thuyenInfo;
		m_delayStart = delayStart;
		DELAY_LOOP = delayLoop;
		m_delayLoop  = DELAY_LOOP + delayStart;
		
		m_nameLabel.text = thuyenInfo.Name;
		m_cuuDichSprite.SetActive(thuyenInfo.CuuDich);
		m_chuaDaoSprite.SetActive(thuyenInfo.ChuaDao);

		Vector3 iconPos = transform.localPosition;
		iconPos.x = pos.x;
		iconPos.y = pos.y;
		// Adds a depth offset of one thousandth of y, so y 200 puts the icon 0.2 further along z
		// than y 0. Rows at different heights therefore layer consistently.
		iconPos.z = pos.z + pos.y * 0.001f;
		transform.localPosition = iconPos;
		
		if( m_delayStart > 0.0f )
		{
			m_thuyenObj.SetActive(false);
		}
		else
		{
			m_thuyenObj.SetActive(true);			
		}
	}
	
	/// <summary>
	/// Uses the entry stored by Set, and skips the request when the form cast or the page lookup
	/// yields nothing.
	/// </summary>
	void OnClick()
	{
		KyNgoForm kyNgoForm = GameManager.Instance.FormDictionary[FormName.KyNgoForm] as KyNgoForm;
		if( kyNgoForm )
		{
			GameObject obj = kyNgoForm.GetObjPage(KyNgoButton.EKyNgoBtnType.EKN_CHUA_DAO);
			if( obj )
			{
				ChuaDaoPage script = obj.GetComponent<ChuaDaoPage>();
				script.RequestCuopTau(m_thuyenInfo);
			}
		}
	}
}
