/*
 * Represents one betting square. It holds the amount bet on it, in units that the page multiplies
 * by 10000, shows that amount on a chip button, and reports clicks to the object two levels up
 * through SendMessage. After a round, the page calls MoveTienDat(bool), which detaches the chip.
 * Update then slides the chip toward one of the two positions given by SetPos. On arrival, the
 * chip is returned, hidden, and the bet is cleared.
 */
using UnityEngine;

public class TomCuaCaItem : MonoBehaviour 
{
	private const int MAX_TIEN_CUOC		= 100;
	
	public float MOVE_SPEED				= 1000.0f;
	public GameObject m_lightObj		= null;
	public GameObject m_tienDatButton	= null;
	public UILabel m_tienDatLabel		= null;
	
	public EBauCua m_itemType;
	
	private int m_tienDat;
	private bool m_moveTienDat;
	private bool m_enable;
	private Vector3 m_nhaCaiPos;
	private Vector3 m_tuongTrinhPos;
	private Vector3 m_targetPos;
	private Vector3 m_tienDatBtPos;
	
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(m_moveTienDat)
		{
			MoveTienDat();
		}
	}
	
	private void MoveTienDat()
	{
		Vector3 pos;
		Vector3 dir = m_targetPos - m_tienDatButton.transform.localPosition;
		// Normalizes the remaining offset and scales it to MOVE_SPEED units per second. At 1000
		// units and 0.016 seconds per frame, that is a 16-unit step.
		dir = dir / dir.magnitude * MOVE_SPEED * Time.deltaTime;
		pos = m_tienDatButton.transform.localPosition + dir;
		
		// A non-positive dot product means the step reached or overshot the target, for example 10
		// units left with a 16-unit step. In that case the chip is put back instead of moved.
		if(m_targetPos != pos && Vector3.Dot(m_targetPos - m_tienDatButton.transform.localPosition, m_targetPos - pos) > 0.0f)
		{
			m_tienDatButton.transform.localPosition = pos;
		}
		else
		{
			// Restores the chip under this item at the position saved in MoveTienDat(bool). Its
			// collider is re-enabled so it can be clicked again.
			m_tienDatButton.transform.parent = gameObject.transform;
			m_tienDatButton.transform.localRotation = Quaternion.identity;
			m_tienDatButton.transform.localPosition = m_tienDatBtPos;
			m_tienDatButton.transform.localScale = Vector3.one;
			m_tienDatButton.GetComponent<BoxCollider>().collider.enabled = true;
			m_tienDatButton.SetActive(false);
			m_moveTienDat = false;
			m_tienDat = 0;
			
			TurnLight(false);
		}
	}
	
	private void UpdateGUI()
	{
		if(m_tienDat > 0)
		{
			if(m_tienDatLabel != null)
			{
				m_tienDatLabel.text = m_tienDat.ToString() + " vạn";
				m_tienDatButton.SetActive(true);
			}
		}
		else
		{
			m_tienDatButton.SetActive(false);
		}
	}
	
	void OnClick()
	{
		// A square at MAX_TIEN_CUOC cannot be selected again. Otherwise its light toggles and the
		// page decides the selection.
		if(m_tienDat < MAX_TIEN_CUOC)
		{
			TurnLight(!m_enable);
			transform.parent.parent.SendMessage("SelectItem", m_itemType);
		}
		else
		{
			MessagePopup.Create("Cửa này đã đặt cược tối đa");
		}
	}
	
	public void DatCuoc(int tienDat)
	{
		m_tienDat += tienDat;
		UpdateGUI();
	}
	
	private void TienDatClick()
	{
		// Reports the amount being withdrawn before clearing it, so the page can lower its total
		// by the same amount.
		transform.parent.parent.SendMessage("HuyDatCuoc", m_tienDat);
		m_tienDat = 0;
		UpdateGUI();
	}
	
	public void TurnLight(bool isVisible)
	{
		m_enable = isVisible;
		m_lightObj.SetActive(isVisible);
	}
	
	public int GetTienDat()
	{
		return m_tienDat;
	}
	
	public EBauCua GetItemType()
	{
		return m_itemType;
	}
	
	public void SetPos(Vector3 nhaCaiPos, Vector3 tuongTrinhPos)
	{
		// Keeps the chip's own z so the slide stays in its plane.
		m_nhaCaiPos = new Vector3(nhaCaiPos.x, nhaCaiPos.y, m_tienDatButton.transform.localPosition.z);
		m_tuongTrinhPos = new Vector3(tuongTrinhPos.x, tuongTrinhPos.y, m_tienDatButton.transform.localPosition.z);
	}
	
	public void MoveTienDat(bool isPlayerWin)
	{
		if(!m_moveTienDat)
		{	
			Debug.Log(m_itemType.ToString() + " move");
			m_moveTienDat = true;
			// Saves the chip's resting position so the arrival branch can put it back there.
			m_tienDatBtPos = m_tienDatButton.transform.localPosition;
			TurnLight(false);
			if(isPlayerWin)
			{
				m_targetPos = m_tuongTrinhPos;
			}
			else
			{
				m_targetPos = m_nhaCaiPos;
				TurnLight(false);
			}
			
			// Moves the chip up one level so it can travel outside this item, starting where the
			// item sits. The collider is turned off so the chip cannot be clicked mid-flight.
			m_tienDatButton.transform.parent = gameObject.transform.parent;
			m_tienDatButton.transform.localRotation = Quaternion.identity;
			m_tienDatButton.transform.localPosition = gameObject.transform.localPosition;
			m_tienDatButton.transform.localScale = Vector3.one;
			m_tienDatButton.GetComponent<BoxCollider>().collider.enabled = false;
		}
	}
}
