/*
 * Runs the minigame. A tap starts a round and pushes the bird up, and pipe pairs spawn on a timer
 * using gaps and spacing from the server's start response. The score is kept in a MaHoaInt.
 * Hitting a pipe sets Paused, which also stops every pipe, and then drops the bird. Touching the
 * ground pauses the game and, after a delay, sends the score to the server. EndGame restores the
 * idle state.
 */
using UnityEngine;
using System.Collections;

public class FlappyPage : MonoBehaviour 
{
	public Rigidbody2D bird;
	public FalppyGround groundCheck;
	public Transform cotGrp;
	public UILabel pointLabel;
	public GameObject btnGrp;
	public UILabel highScoreLabel;
	public UILabel messageLabel;

	public GameObject tapCollider;

	public AudioClip sfxWing;
	public AudioClip sfxDie;
	public AudioClip sfxSwooshing;


	public float jumpForce = 1.1f;
	
	public float speed = 200;

	public float maxSpeed = -3; // Gioi
	private int cotNum = 0;
	private float timeCreateNewCot = 0;
	private float range = 500;
	
	private MaHoaInt point = new MaHoaInt();

	public UISprite ground1;
	public UISprite ground2;
	public UISprite ground3;

	#region Unity events

	/// <summary>
	/// Each pipe pair reads this to stop moving and to ignore hits; any death sets it, and only
	/// EndGame clears it.
	/// </summary>
	public bool Paused { get; private set;}

	void Awake()
	{

	}

	// Use this for initialization
	void Start () 
	{
		// The page starts idle: the bird is held still with no gravity, the buttons are shown and
		// the tap area is hidden.
		EndGame();
		groundCheck.birdDied = GotDied;
	}

	private void OnTapScreen()
	{
		if(Paused)
		{
			return;
		}
		// The first tap of a round turns gravity on. Every tap, including that one, sets the
		// upward speed rather than adding to it.
		if(!startGame)
		{
			StartNewGame();
		}

		bird.velocity = new Vector2(0, jumpForce);
		this.audio.PlayOneShot(sfxWing);
	}

	void FixedUpdate () 
	{
		if (startGame) 
		{
						// Nếu tốc độ rơi của con Chim quá giới hạn thì giảm tốc độ của con Chim xuống
			if (bird.velocity.y < this.maxSpeed) 
			{
				bird.velocity = new Vector2(bird.velocity.x, this.maxSpeed);
			}
		}
	}

	// Update is called once per frame
	void Update () 
	{
		// The spawn timer counts down even while idle, so it is already negative when a round
		// starts and the first pipe appears at once.
		timeCreateNewCot -= Time.deltaTime;
		if(!Paused)
		{
			Vector3 v = new Vector3(speed, 0);

			ground1.transform.localPosition -= v * Time.deltaTime;
			ground2.transform.localPosition -= v * Time.deltaTime;
			ground3.transform.localPosition -= v * Time.deltaTime;
			
			// A tile more than its x scale past the left jumps right by twice that, so the three
			// tiles keep cycling.
			if(ground1.transform.localPosition.x < -ground1.transform.localScale.x)
			{
				ground1.transform.localPosition = new Vector3(ground1.transform.localPosition.x + 2.0f * ground1.transform.localScale.x, ground1.transform.localPosition.y, ground1.transform.localPosition.z);
			}
			if(ground2.transform.localPosition.x < -ground2.transform.localScale.x)
			{
				ground2.transform.localPosition = new Vector3(ground2.transform.localPosition.x + 2.0f * ground2.transform.localScale.x, ground2.transform.localPosition.y, ground2.transform.localPosition.z);
			}
			if(ground3.transform.localPosition.x < -ground3.transform.localScale.x)
			{
				ground3.transform.localPosition = new Vector3(ground3.transform.localPosition.x + 2.0f * ground3.transform.localScale.x, ground3.transform.localPosition.y, ground3.transform.localPosition.z);
			}
		}
		// Đẻ cột
		if(!Paused && startGame && timeCreateNewCot < 0)
		{
			float dis = range;
			float space = 240;
			float step = 360;
			if(HTTP.Instance.FlappyDieuStartResponse != null)
			{
				if(HTTP.Instance.FlappyDieuStartResponse.SpaceList != null)
				{
					int len = HTTP.Instance.FlappyDieuStartResponse.SpaceList.Count;
					// Gaps come from SpaceList by pipe index, and the last gap repeats past the
					// end of the list. Without a start response, a gap of 240 and a step of 360
					// are used.
					if(cotNum < len)
					{
						space = HTTP.Instance.FlappyDieuStartResponse.SpaceList[cotNum];
					}
					else
					{
						space = HTTP.Instance.FlappyDieuStartResponse.SpaceList[len-1];
					}
				}
				step = HTTP.Instance.FlappyDieuStartResponse.Step;
			}
			float posY = Random.Range(-150f, 150);

			// The marker shows only on pipes whose index is at least HighScore and below
			// MaxLuotCoThuong; with 5 and 10, that is pipes 5 to 9.
			bool leBao = cotNum < HTTP.Instance.FlappyDieuResponse.MaxLuotCoThuong && !(cotNum < HTTP.Instance.FlappyDieuResponse.HighScore);
			CreateNewCot(speed, dis, posY, space, range, leBao);
			cotNum++;

			// The default step of 360 at speed 200 puts 1.8 seconds between spawns.
			timeCreateNewCot = step / speed;
		}

		if(Paused)
		{
			bird.transform.localRotation = Quaternion.Euler(0, 0, -90);
		}
		else
		{
			// The bird tilts by its vertical speed: at the clamp of -3 the angle is -90, and the
			// jump speed of 1.1 gives about 33.
			float percentVelocity = -bird.velocity.y / maxSpeed;
			float rotZ = percentVelocity * 90;
			bird.transform.localRotation = Quaternion.Euler(0, 0, rotZ);
		}
	}

	#endregion Unity events

	#region Public funcs

	public void endFlappyDieu()
	{
		point.Set(0);
		EndGame();
	}

	public void startFlappyDieu()
	{
		btnGrp.gameObject.SetActive(false);
		pointLabel.gameObject.SetActive(true);
		tapCollider.gameObject.SetActive(true);
		
		point.Set(0);
		pointLabel.text = "0";
	}

	#endregion Public funcs

	#region Private funcs

	private void playBtnClick()
	{
		HTTP.Instance.StartFlappyDieu(HTTP.Instance.WaitForStartFlappyDieu);
	}

	private void topBtnClick()
	{
		HTTP.Instance.GetTopFlappyDieu(HTTP.Instance.WaitForGetTopFlappyDieu);
	}

	#endregion Private funcs

	#region Gameplay
	bool startGame = false;
	private void StartNewGame()
	{
		startGame = true;
		bird.gravityScale = 1;

	}

	private void GotDied()
	{
		if(!Paused)
		{
			Paused = true;
		}
		StartCoroutine(delayEndGame(0.8f));
	}

	IEnumerator delayEndGame(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		this.audio.PlayOneShot(sfxSwooshing);
		SendEndRequest();
	}

	public void SendEndRequest()
	{
		// Get checks the score's checksum first and throws if the stored value was changed outside
		// Set.
		HTTP.Instance.EndFlappyDieu(HTTP.Instance.WaitForEndFlappyDieu, point.Get());
	}

	public void updateFlappyDieu(string message1, string message2)
	{
		messageLabel.text = message1;
		highScoreLabel.text = message2;
	}

	private void EndGame()
	{
		startGame = false;
		bird.gravityScale = 0;
		bird.transform.localRotation = Quaternion.identity;
		bird.transform.localPosition = new Vector3(0, 0, bird.transform.localPosition.z);

		bird.velocity = Vector2.zero;

		cotNum = 0;

		Paused = false;

		bird.GetComponent<UISpriteAnimation>().enabled = true;
		foreach(Transform v in cotGrp.transform)
		{
			Object.DestroyObject(v.gameObject);
		}

		btnGrp.SetActive(true);
		tapCollider.SetActive(false);
		pointLabel.gameObject.SetActive(false);
	}
	#endregion

	#region Private funcs
	private void hitCot()
	{
		// Pausing freezes the pipes and ground and blocks taps. The bird is stopped and put to
		// sleep, then released to fall at maxSpeed after half a second.
		Paused = true;
		bird.GetComponent<UISpriteAnimation>().enabled = false;
		
		bird.velocity = Vector2.zero;
		bird.Sleep();

		StartCoroutine(delayFallingDown(0.5f));
	}

	IEnumerator delayFallingDown(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		bird.WakeUp();
		bird.velocity = new Vector2(0, maxSpeed);
		this.audio.PlayOneShot(sfxDie);
	}


	private void CreateNewCot(float sp,  float dis, float posY, float space, float ra, bool leBao)
	{
		Object obj = Resources.Load("Prefab/FlappyBird/CotCollider");
		var go = (GameObject)GameObject.Instantiate(obj);
		var script = go.GetComponent<CotCollider>();
		go.transform.parent = cotGrp;
		go.transform.localPosition = new Vector3(dis, posY);
		go.transform.localScale = Vector3.one;

		script.range = ra;
		script.speed = sp;
		script.form = this;
		script.hitCot += hitCot;
		script.gotHitTrigger = hitPoint;
		
		script.SetSpace(space);
		script.leBaoSprite.gameObject.SetActive(leBao);
	}

	private void hitPoint()
	{
		// The score is read, incremented and written back through MaHoaInt, so it is rescrambled
		// with a new key on every point.
		var tmpScore = point.Get();
		tmpScore ++;
		pointLabel.text = tmpScore.ToString();
		point.Set(tmpScore);
	}
	
	#endregion Private Funcs
}
