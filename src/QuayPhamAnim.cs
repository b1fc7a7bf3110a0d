/*
 * Animates one reel icon: it slides down a frame at a time through the top, middle and bottom
 * slots, wraps from bottom to top while showing random icons, and finally lands on a given sprite.
 * Play sets the speeds and the loop count and starts the motion; Update moves toward the next
 * target and calls CalNextPos on arrival, which picks the next target, counts loops and fires
 * OnFinishAnim at the end.
 */
using UnityEngine;

public class QuayPhamAnim : MonoBehaviour 
{
	string[] ArrayHangName = {"icon_hang0", "icon_hang1", "icon_hang2", "icon_hang3", "icon_hang4"};
	string[] ArrayLoaiChiSoName = {"icon_Cong", "icon_NoiLuc", "icon_Thu", "icon_Mau"};

	public EPosState m_posState = EPosState.EPS_MID;
	public UISprite m_iconSprite;
	public ELoaiAnimEpPham m_loaiAnim = ELoaiAnimEpPham.ELA_HANG;
	public System.Action OnFinishAnim = null;

	EPosState m_currentPosState;
	EPosState m_nextPosState;

	float MAX_SPEED;
	float MIN_SPEED;
	float SPEED_RATE;
	float FRAME_SIZE;
	float SPEED_DOWN;
	int NUM_LOOP;

	float m_currentSpeed;

	bool m_enable;
	int m_currentLoop;

	bool m_increaseSpeed = true;

	string m_spriteName = string.Empty;

	Vector3 m_nextPos = Vector3.zero;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		// The position check keeps the direction vector non-zero before it is divided by its
		// length.
		if(m_enable && transform.localPosition != m_nextPos)
		{
			Vector3 pos;
			Vector3 dir = m_nextPos - transform.localPosition;
			dir = dir / dir.magnitude * m_currentSpeed * Time.deltaTime;
			pos = transform.localPosition + dir;
			
			// If the step would land on or pass the target, the dot product is not positive and
			// the icon snaps to the target. At speed 0 the step is zero, so the icon waits until
			// the speed builds up.
			if(m_nextPos != pos && Vector3.Dot(m_nextPos - transform.localPosition, m_nextPos - pos) > 0)
			{
				transform.localPosition = pos;
			}
			else
			{
				transform.localPosition = m_nextPos;
				m_currentPosState = m_nextPosState;
				CalNextPos();
			}
			
			// Speed rises by SPEED_RATE per second up to MAX_SPEED; once slowing starts it falls
			// by SPEED_DOWN per second but stays at or above MIN_SPEED.
			if(m_increaseSpeed)
			{
				if(m_currentSpeed < MAX_SPEED)
				{	
					m_currentSpeed += Time.deltaTime * SPEED_RATE;
					m_currentSpeed = m_currentSpeed > MAX_SPEED ? MAX_SPEED : m_currentSpeed;
				}
			}
			else
			{
				if(m_currentSpeed > MIN_SPEED)
				{
					m_currentSpeed -= Time.deltaTime * SPEED_DOWN;
					m_currentSpeed = m_currentSpeed < MIN_SPEED ? MIN_SPEED : m_currentSpeed;
				}
			}	
		}
	}

	public void Set(EPosState posState, float frameSize, string spriteName)
	{
		float value = 0f;
		// With frameSize 60, TOP sits at y 60, MID at 0 and BOT at -60.
		if(posState == EPosState.EPS_TOP)
		{
			value = frameSize;
		}
		else if(posState == EPosState.EPS_MID)
		{
			value = 0;
		}
		else if(posState == EPosState.EPS_BOT)
		{
			value = -frameSize;
		}
		transform.localPosition = new Vector3(transform.localPosition.x, value, transform.localPosition.z);

		m_currentPosState = posState;
		m_spriteName = spriteName;
		m_iconSprite.spriteName = m_spriteName;
	}

	public void Play(float maxSpeed, float speedRate, float frameSize, int numLoop, string spriteName)
	{
		MAX_SPEED = maxSpeed;
		// The lowest speed is half a frame per second, e.g. 30 units per second for a 60-unit
		// frame.
		MIN_SPEED = frameSize * 0.5f;
		SPEED_RATE = speedRate;
		FRAME_SIZE = frameSize;
		NUM_LOOP = numLoop;
		SPEED_DOWN = speedRate;
		m_spriteName = spriteName;
		if(m_posState != EPosState.EPS_MID)
		{
			m_iconSprite.spriteName = m_spriteName; 
		}
		m_currentPosState = m_posState;
		m_nextPosState = m_posState;
		m_currentLoop = 0;
		m_currentSpeed = 0;
		m_enable = true;
		m_increaseSpeed = true;

		CalNextPos(true);
	}

	void CalNextPos(bool firstCall = false)
	{
		if(m_nextPosState == EPosState.EPS_TOP)
		{
			m_nextPos = new Vector3(transform.localPosition.x, transform.localPosition.y - FRAME_SIZE, transform.localPosition.z);
			m_nextPosState = EPosState.EPS_MID;
		}
		else if(m_nextPosState == EPosState.EPS_MID)
		{
			m_nextPos = new Vector3(transform.localPosition.x, transform.localPosition.y - FRAME_SIZE, transform.localPosition.z);
			m_nextPosState = EPosState.EPS_BOT;
		}
		else
		{
			// At the bottom the icon jumps up two frames to the top slot and then heads for the
			// middle, which makes the reel wrap.
			transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + 2 * FRAME_SIZE, transform.localPosition.z);
			m_nextPos = new Vector3(transform.localPosition.x, transform.localPosition.y - FRAME_SIZE, transform.localPosition.z);
			m_nextPosState = EPosState.EPS_MID;
			m_currentPosState = EPosState.EPS_TOP;
		}
		// A loop counts each time the icon returns to its home slot. With NUM_LOOP 4, slowing
		// starts at the third return, and the fourth stops the motion and calls OnFinishAnim.
		if(m_currentPosState == m_posState && !firstCall)
		{
			m_currentLoop++;
			if(m_currentLoop + 1 == NUM_LOOP)
			{
				m_increaseSpeed = false;
			}
			if(m_currentLoop == NUM_LOOP)
			{
				m_enable = false;

				if(OnFinishAnim != null)
				{
					OnFinishAnim();
				}
			}
		}
		
		if(m_currentPosState == EPosState.EPS_TOP)
		{
			if(m_loaiAnim == ELoaiAnimEpPham.ELA_HANG)
			{
				m_iconSprite.spriteName = ArrayHangName[UnityEngine.Random.Range(0, ArrayHangName.Length)];
			}
			else if(m_loaiAnim == ELoaiAnimEpPham.ELA_LOAI_CHI_SO)
			{
				m_iconSprite.spriteName = ArrayLoaiChiSoName[UnityEngine.Random.Range(0, ArrayLoaiChiSoName.Length)];
			}
		}

		// On the last loop the final sprite is set while the icon heads for its home slot, so it
		// lands showing that sprite.
		if(m_nextPosState == m_posState && m_currentLoop + 1 == NUM_LOOP)
		{
			m_iconSprite.spriteName = m_spriteName;
		}
		
	}
}
