/*
 * Scrolls a digit downward like a slot-machine reel. Each step moves it one FRAME_SIZE lower
 * through top, middle and bottom, and from the bottom it jumps two frames up to start over. Play
 * sets the parameters and starts the reel, Update moves it at a speed that rises to the maximum,
 * and CalNextPos picks each target and counts laps. On the second-to-last lap it slows toward half
 * a frame per second; after NUM_LOOP returns to its home position it stops and raises
 * OnFinishAnim.
 */
using UnityEngine;

public enum EPosState
{
	EPS_TOP = 0,
	EPS_MID,
	EPS_BOT
}

public class QuayThuongAnim : MonoBehaviour 
{
	public ECardIndex m_cardIndex;
	public UILabel m_numberLabel;
	
	public EPosState m_posState = EPosState.EPS_MID;
	
	public System.Action<ECardIndex> OnFinishAnim;
	
	private EPosState m_currentPosState;
	private EPosState m_nextPosState;
	private Vector3 m_nextPos = Vector3.zero;
	
	// anim param
	private float MAX_SPEED;
	private float MIN_SPEED;
	private float SPEED_RATE;
	private float FRAME_SIZE;
	private float SPEED_DOWN;
	private int NUM_LOOP;
	
	private float m_currentSpeed = 0.0f;
	private bool m_enable = false;
	private int m_myNumber = 0;
	private bool m_increaseSpeed = true;
	private int m_currentLoop = 0;
	
	// Use this for initialization
	void Start () 
	{
		m_numberLabel.text = Random.Range(0, 10).ToString();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(m_enable && transform.localPosition != m_nextPos)
		{
			Vector3 tempPos;
			Vector3 direction = m_nextPos - transform.localPosition;
			direction = (direction / direction.magnitude) * m_currentSpeed * Time.deltaTime;
			
			tempPos = transform.localPosition + direction;
			if(m_nextPos != tempPos)
			{
				// Kiem tra vi tri tiep theo
				if(Vector3.Dot(m_nextPos - transform.localPosition, m_nextPos - tempPos) > 0.0f)
					transform.localPosition = tempPos;
				else	// toi tu do tren trinh tu xuong
				{
					transform.localPosition = m_nextPos;
					m_currentPosState = m_nextPosState;
					CalNextPos();
				}
			}
			else
			{
				transform.localPosition = m_nextPos;
				m_currentPosState = m_nextPosState;
				CalNextPos();
			}
			
			// Tinh toc do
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
	
	public void Play(float maxSpeed, float speedRate, float frameSize, int numLoop, int number)
	{
		MAX_SPEED = maxSpeed;
		// The minimum speed is half a frame per second, so the slowed final lap still arrives.
		MIN_SPEED = frameSize*0.5f;
		SPEED_RATE = speedRate;
		FRAME_SIZE = frameSize;
		NUM_LOOP = numLoop;
		m_myNumber = number;
		SPEED_DOWN = speedRate;
		
		m_currentPosState = m_posState;
		m_nextPosState = m_posState;
		
		m_currentLoop = 0;
		m_currentSpeed = 0;
		m_enable = true;
		m_increaseSpeed = true;
		
		
		// firstCall keeps the starting position from being counted as a lap.
		CalNextPos(true);
	}
	
	void CalNextPos(bool firstCall = false)
	{
		if(m_nextPosState == EPosState.EPS_TOP)
		{
			// Goc tren
			m_nextPos = new Vector3(transform.localPosition.x, transform.localPosition.y - FRAME_SIZE, transform.localPosition.z);
			m_nextPosState = EPosState.EPS_MID;
		}
		else if(m_nextPosState == EPosState.EPS_MID)
		{
			// o giua
			m_nextPos = new Vector3(transform.localPosition.x, transform.localPosition.y - FRAME_SIZE, transform.localPosition.z);
			m_nextPosState = EPosState.EPS_BOT;
		}
		else
		{
			// goc duoi
			// teleport len tren
			transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + 2*FRAME_SIZE, transform.localPosition.z);
			m_nextPos = new Vector3(transform.localPosition.x, transform.localPosition.y - FRAME_SIZE, transform.localPosition.z);
			m_nextPosState = EPosState.EPS_MID;
			m_currentPosState = EPosState.EPS_TOP;
		}
		
		if(m_currentPosState == m_posState && !firstCall)
		{
			m_currentLoop ++;
			
			// For example, with NUM_LOOP 3, the second return home starts the slowdown and the
			// third stops the reel. With NUM_LOOP 1, the reel stops at the first return without
			// slowing.
			if((m_currentLoop + 1) == NUM_LOOP)
				m_increaseSpeed = false;
			else if(m_currentLoop == NUM_LOOP)
			{
				m_enable = false;
				if(OnFinishAnim != null)
					OnFinishAnim(m_cardIndex);
			}
		}
		
		// anim
		if(m_currentPosState == EPosState.EPS_TOP)
			m_numberLabel.text = Random.Range(0, 10).ToString();
		// This runs after the random draw, so on the last lap the digit moving into the home
		// position is the given number.
		if(m_nextPosState == m_posState && (m_currentLoop + 1) == NUM_LOOP)
			m_numberLabel.text = m_myNumber.ToString();
	}
}
