/*
 * Scrolls a labelled list item rightward on a repeating timer and, when clicked, passes its entry
 * to the enclosing VanTieuPage. Set must run first, since Update's movement and two countdowns
 * read the values it stores.
 */
using UnityEngine;

public class CuopTieuItem : MonoBehaviour
{
	public UILabel m_capDoLabel;

	private float m_leftPos, m_rightPos, m_delayLoop, m_delayStart, m_speed;
	private HTTPGetListTieuDeCuopResponse.danhsach m_info;

	float DELAY_LOOP = 0f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (m_delayStart <= 0) {
			Vector3 pos = this.transform.localPosition;
			pos.x += m_speed * Time.deltaTime;
			if (pos.x < m_rightPos) {
				this.transform.localPosition = pos;
			} else { //Wait
				// Parks the item at the right edge until the loop countdown below snaps it back.
				m_delayStart = DELAY_LOOP;
			}
		} else {
			m_delayStart -= Time.deltaTime;		
		}
		
		// This countdown runs apart from movement, so Set(delayStart 1, delayLoop 4) gives a first
		// restart at 5 seconds, then one every 4.
		if (m_delayLoop > 0) {
			m_delayLoop -= Time.deltaTime;
			if (m_delayLoop <= 0) {
				m_delayLoop = DELAY_LOOP;
				m_delayStart = 0f;
				this.transform.localPosition = new Vector3(m_leftPos, this.transform.localPosition.y, this.transform.localPosition.z);	
			}
		}
	}
	
	public void Set(Vector3 pos, float right, float delayStart, float delayLoop, float speed, HTTPGetListTieuDeCuopResponse.danhsach info) {		
		m_leftPos = pos.x;
		m_rightPos = right;
		m_speed = speed;
		m_info = info;
		m_delayStart = delayStart;
		DELAY_LOOP = delayLoop;
		m_delayLoop = DELAY_LOOP + delayStart;
		m_capDoLabel.text = "Cấp "+ m_info.Level;
		Vector3 a = this.transform.localPosition;
		a.x = pos.x;
		a.y = pos.y;
		// Shifts depth by height so rows at different y get distinct z; for example, y 200 adds
		// 0.2.
		a.z = pos.z + pos.y * 0.001f;
		this.transform.localPosition = a;
	}
	
	void OnClick() {
		// To the page the robbery list is on, however deep in it the list sits.
		Transform page = transform.parent;
		while (page.gameObject.GetComponents<VanTieuPage>().Length == 0) page = page.parent;
		page.SendMessage("RequestCuopTieu", m_info);
	}
}
