/*
 * Shows one reward tile that flips open when clicked, holds for a while, then flips closed, and
 * can send a child object flying to a target point when the tile is removed. Set picks the sprites
 * and label text for an avatar type and snaps the tile to its closed pose. OnClick starts the
 * rotation state machine, and Update moves it on by counting down m_delayNextState and calling
 * NextState. RemoveItem either hides m_moveObj at once or reparents it so Update can move it
 * toward the target, while Reset puts it back under this object. OnLight fades in a highlight that
 * Update hides once the same delay runs out.
 */
using UnityEngine;

public class LongMachAvatar : MonoBehaviour {

	/// <summary>
	/// States run in the order NONE, ROTATE_OPEN, HOLD, ROTATE_CLOSE and back to NONE. NextState
	/// uses their numeric values to index DELAY_ROTATE, so the enum order and the array order must
	/// stay matched.
	/// </summary>
	private enum EStateAnim {
		ESA_NONE,
		ESA_ROTATE_OPEN,
		ESA_HOLD,
		ESA_ROTATE_CLOSE
	};

	/// <summary>
	/// Speed of the remove flight in local units per second, so at 60 frames per second each step
	/// is about 13.3 units.
	/// </summary>
	private const float MAX_SPEED = 800f;
    public UISprite m_backFrame;
    public UISprite m_whiteFrame;
    public UISprite m_frame;
    public UISprite m_icon;
    public UILabel m_descLabel;
    public TweenRotation m_rotateAnim;
	public GameObject m_moveObj;
	public TweenAlpha m_lightSprite;

	private bool m_isMove = false;
	private bool m_isRemove = false;

    /// <summary>
    /// Indexed by the state being left. Leaving NONE gives a 0.8 s opening turn, leaving
    /// ROTATE_OPEN gives a 2 s hold, and leaving HOLD gives a 0.8 s closing turn, so one full click
    /// cycle takes 3.6 s.
    /// </summary>
    private float[] DELAY_ROTATE = new float[]{0.8f, 2f, 0.8f};
	private float m_delayNextState = 0f;
	private float m_delayLight = 0f;

    /// <summary>
    /// The closed pose is turned 90 degrees about Y, and the open pose is no rotation.
    /// </summary>
    private Vector3 RCLOSE = new Vector3(0, 90, 0);
    private Vector3 ROPEN = Vector3.zero;

	private Vector3 m_targetPos;

    private ELongMachAvatar m_avatarType;
	private EStateAnim m_currentStateAnim = EStateAnim.ESA_NONE;

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
		// NextState fires only when the countdown crosses from positive to zero or below, so it
		// fires once per step. A value of zero or less means no step is pending.
		if (m_delayNextState > 0) {
			m_delayNextState -= Time.deltaTime;
			if (m_delayNextState <= 0) {
				NextState();
			}
		}

		// Flight only runs after RemoveItem was called without now. m_isMove is cleared on
		// arrival, which stops these calls.
		if (m_isRemove && m_isMove) {
			UpdateIconMove();
		}

		// This timer is set by OnLight and hides the highlight when it ends.
		if (m_delayLight>0) {
			m_delayLight -= Time.deltaTime;
			if (m_delayLight <= 0) {
				m_lightSprite.gameObject.SetActive(false);
			}
		}
	}

	private void UpdateIconMove() {
		Vector3 currentPos;
		Vector3 direction = (m_targetPos - m_moveObj.transform.localPosition);
		// Normalises the offset to the target and scales it to one frame's travel at MAX_SPEED.
		direction = direction / direction.magnitude * MAX_SPEED * Time.deltaTime;
		currentPos = m_moveObj.transform.localPosition + direction;
		// The step is taken only if the target is still ahead afterwards. If the step would pass
		// the target, the remaining vector flips and the dot product turns negative, so the else
		// branch finishes the flight. For example, 10 units away with a 13.3 unit step, the target
		// ends up 3.3 units behind.
		if (m_targetPos != currentPos && Vector3.Dot(m_targetPos - m_moveObj.transform.localPosition, m_targetPos - currentPos) > 0) {
			m_moveObj.transform.localPosition = currentPos;
		} else {
			// On arrival the object goes back under this tile, is hidden and stops moving. Reset
			// later zeroes its position and shows it again.
			m_moveObj.transform.parent = this.gameObject.transform;
			m_moveObj.transform.localRotation = Quaternion.identity;
			m_moveObj.transform.localPosition = this.gameObject.transform.localPosition;
			m_moveObj.transform.localScale = Vector3.one;
			m_moveObj.SetActive(false);
			m_isMove = false;
		}
	}

	/// <summary>
	/// Moves one step along the state cycle and arms the timer for the following step. ROTATE_CLOSE
	/// wraps to NONE without setting a delay, so the cycle stops there until the next click.
	/// </summary>
	private void NextState() {
		if (m_currentStateAnim == EStateAnim.ESA_ROTATE_CLOSE) {
			m_currentStateAnim = EStateAnim.ESA_NONE;
		} else {
			// The delay is read before the increment, so it comes from the state being left, as
			// DELAY_ROTATE expects.
			m_delayNextState = DELAY_ROTATE[(int)m_currentStateAnim];
			m_currentStateAnim = m_currentStateAnim + 1;
			// HOLD only waits; the two rotate states choose the tween direction.
			if (m_currentStateAnim != EStateAnim.ESA_HOLD) {			
				if (m_currentStateAnim == EStateAnim.ESA_ROTATE_OPEN) {
					m_rotateAnim.from = RCLOSE;
					m_rotateAnim.to = ROPEN;
				} else {
					m_rotateAnim.from = ROPEN;
					m_rotateAnim.to = RCLOSE;
				}
				// The tween lasts as long as the pending delay, so each turn ends just as the next
				// step fires.
				TweenRotation.Begin(m_rotateAnim.gameObject, m_delayNextState, Quaternion.Euler(m_rotateAnim.to));
			}
		}
	}

	/// <summary>
	/// The setter only stores the type and does not change any sprite. Call Set to refresh the
	/// visuals.
	/// </summary>
	public ELongMachAvatar AvatarType {
		get {
			return m_avatarType;
		}
		set {
			m_avatarType = value;
		}
	}

	/// <summary>
	/// Restarts the highlight from transparent and fades it to full over delay seconds. Update
	/// hides it when m_delayLight expires, which is when it reaches full alpha.
	/// </summary>
	public void OnLight(float delay) {
		m_lightSprite.gameObject.SetActive(true);
		m_lightSprite.from = 0;
		m_lightSprite.alpha = 0;
		m_lightSprite.to = 1;
		TweenAlpha.Begin(m_lightSprite.gameObject, delay, 1);
		m_delayLight = delay;
	}

	/// <summary>
	/// Undoes the reparenting done by RemoveItem and shows the object at this tile's origin. It
	/// does not clear m_isRemove, so clicks stay blocked until Set is called.
	/// </summary>
	public void Reset() {
		m_moveObj.transform.parent = this.gameObject.transform;
		m_moveObj.transform.localRotation = Quaternion.identity;
		m_moveObj.transform.localPosition = Vector3.zero;
		m_moveObj.transform.localScale = Vector3.one;
		m_moveObj.SetActive(true);
	}

    /// <summary>
    /// Clearing m_isRemove re-enables clicks, and the tile is snapped to its closed pose so each
    /// new reward starts hidden.
    /// </summary>
    public void Set(ELongMachAvatar avatarType) {
		m_isRemove = false;
        m_avatarType = avatarType;
        m_rotateAnim.gameObject.transform.localRotation = Quaternion.Euler(RCLOSE);
        // The dice and X3 types hide m_frame and leave its sprite unchanged, while the others show
        // it with a chosen frame sprite. A type not listed here keeps the previous sprites and
        // text.
        switch (avatarType) {
        case ELongMachAvatar.ELM_1_SUC_SAC:
            m_frame.gameObject.SetActive(false);
            m_backFrame.spriteName = "OtherAvatar_LongMach_Frame2";
            m_icon.spriteName = "OtherAvatar_LongMach_SucSac1";
            m_descLabel.text = "Thêm 1 súc sắc";
            break;

        case ELongMachAvatar.ELM_2_SUC_SAC:
            m_frame.gameObject.SetActive(false);
            m_backFrame.spriteName = "OtherAvatar_LongMach_Frame2";
            m_icon.spriteName = "OtherAvatar_LongMach_SucSac2";
            m_descLabel.text = "Thêm 2 súc sắc";
            break;

        case ELongMachAvatar.ELM_BAC_1:
            m_frame.gameObject.SetActive(true);
            m_backFrame.spriteName = "OtherAvatar_LongMach_Frame1";
            m_icon.spriteName = "VP_BoHuyetDan";
			m_frame.spriteName = "OtherAvatar_LongMach_Frame9";
            m_descLabel.text = "1 Nhân sâm";
            break;

        case ELongMachAvatar.ELM_BAC_2:
            m_frame.gameObject.SetActive(true);
            m_backFrame.spriteName = "OtherAvatar_LongMach_Frame3";
            m_icon.spriteName = "VP_BoHuyetDan";
			m_frame.spriteName = "OtherAvatar_LongMach_Frame9";
            m_descLabel.text = "2 Nhân sâm";
            break;

        case ELongMachAvatar.ELM_BAC_3:
            m_frame.gameObject.SetActive(true);
            m_backFrame.spriteName = "OtherAvatar_LongMach_Frame4";
            m_icon.spriteName = "VP_BoHuyetDan";
			m_frame.spriteName = "OtherAvatar_LongMach_Frame9";
            m_descLabel.text = "3 Nhân sâm";
            break;

        case ELongMachAvatar.ELM_BAC_4:
            m_frame.gameObject.SetActive(true);
            m_backFrame.spriteName = "OtherAvatar_LongMach_Frame5";
            m_icon.spriteName = "VP_BoHuyetDan";
			m_frame.spriteName = "OtherAvatar_LongMach_Frame9";
            m_descLabel.text = "4 Nhân sâm";
            break;

        case ELongMachAvatar.ELM_BAC_5:
            m_frame.gameObject.SetActive(true);
            m_backFrame.spriteName = "OtherAvatar_LongMach_Frame5";
            m_icon.spriteName = "VP_BoHuyetDan";
			m_frame.spriteName = "OtherAvatar_LongMach_Frame9";
            m_descLabel.text = "5 Nhân sâm";
            break;

        case ELongMachAvatar.ELM_BI_KIP_CAP_1:
            m_frame.gameObject.SetActive(true);
            m_backFrame.spriteName = "OtherAvatar_LongMach_Frame3";
            m_icon.spriteName = "OtherAvatar_VoCong3";
            m_frame.spriteName = "OtherAvatar_LongMach_Frame6";
            m_descLabel.text = "Bí kíp cấp 3";
            break;

        case ELongMachAvatar.ELM_BI_KIP_CAP_2:
            m_frame.gameObject.SetActive(true);
            m_backFrame.spriteName = "OtherAvatar_LongMach_Frame4";
            m_icon.spriteName = "OtherAvatar_VoCong4";
            m_frame.spriteName = "OtherAvatar_LongMach_Frame7";
            m_descLabel.text = "Bí kíp cấp 4";
            break;

        case ELongMachAvatar.ELM_BI_KIP_CAP_3:
            m_frame.gameObject.SetActive(true);
            m_backFrame.spriteName = "OtherAvatar_LongMach_Frame5";
            m_icon.spriteName = "OtherAvatar_VoCong5";
            m_frame.spriteName = "OtherAvatar_LongMach_Frame8";
            m_descLabel.text = "Bí kíp cấp 5";
            break;

        case ELongMachAvatar.ELM_TLTL_1:
            m_frame.gameObject.SetActive(true);
            m_backFrame.spriteName = "OtherAvatar_LongMach_Frame3";
            m_icon.spriteName = "VP_LongNguyen";
            m_frame.spriteName = "OtherAvatar_LongMach_Frame6";
            m_descLabel.text = "20 Long nguyên";
            break;

        case ELongMachAvatar.ELM_TLTL_2:
            m_frame.gameObject.SetActive(true);
            m_backFrame.spriteName = "OtherAvatar_LongMach_Frame3";
            m_icon.spriteName = "VP_LongNguyen";
            m_frame.spriteName = "OtherAvatar_LongMach_Frame6";
            m_descLabel.text = "30 Long nguyên";
            break;

        case ELongMachAvatar.ELM_TLTL_3:
            m_frame.gameObject.SetActive(true);
            m_backFrame.spriteName = "OtherAvatar_LongMach_Frame4";
            m_icon.spriteName = "VP_LongNguyen";
            m_frame.spriteName = "OtherAvatar_LongMach_Frame7";
            m_descLabel.text = "40 Long nguyên";
            break;

        case ELongMachAvatar.ELM_TLTL_4:
            m_frame.gameObject.SetActive(true);
            m_backFrame.spriteName = "OtherAvatar_LongMach_Frame4";
            m_icon.spriteName = "VP_LongNguyen";
            m_frame.spriteName = "OtherAvatar_LongMach_Frame7";
            m_descLabel.text = "50 Long nguyên";
            break;

        case ELongMachAvatar.ELM_TLTL_5:
            m_frame.gameObject.SetActive(true);
            m_backFrame.spriteName = "OtherAvatar_LongMach_Frame5";
            m_icon.spriteName = "VP_LongNguyen";
            m_frame.spriteName = "OtherAvatar_LongMach_Frame8";
            m_descLabel.text = "60 Long nguyên";
            break;

        case ELongMachAvatar.ELM_TLTL_6:
            m_frame.gameObject.SetActive(true);
            m_backFrame.spriteName = "OtherAvatar_LongMach_Frame5";
            m_icon.spriteName = "VP_LongNguyen";
            m_frame.spriteName = "OtherAvatar_LongMach_Frame8";
            m_descLabel.text = "70 Long nguyên";
            break;

        case ELongMachAvatar.ELM_VANG_1:
            m_frame.gameObject.SetActive(true);
            m_backFrame.spriteName = "OtherAvatar_LongMach_Frame1";
			m_icon.spriteName = "OtherAvatar_Vang_0";
			m_frame.spriteName = "OtherAvatar_LongMach_Frame9";
			m_descLabel.text = "10 KNB";
            break;

        case ELongMachAvatar.ELM_VANG_2:
            m_frame.gameObject.SetActive(true);
            m_backFrame.spriteName = "OtherAvatar_LongMach_Frame3";
			m_icon.spriteName = "OtherAvatar_Vang_1";
			m_frame.spriteName = "OtherAvatar_LongMach_Frame9";
			m_descLabel.text = "20 KNB";
            break;

        case ELongMachAvatar.ELM_VANG_3:
            m_frame.gameObject.SetActive(true);
            m_backFrame.spriteName = "OtherAvatar_LongMach_Frame4";
			m_icon.spriteName = "OtherAvatar_Vang_2";
			m_frame.spriteName = "OtherAvatar_LongMach_Frame9";
			m_descLabel.text = "30 KNB";
            break;

        case ELongMachAvatar.ELM_VANG_4:
            m_frame.gameObject.SetActive(true);
            m_backFrame.spriteName = "OtherAvatar_LongMach_Frame5";
			m_icon.spriteName = "OtherAvatar_Vang_3";
			m_frame.spriteName = "OtherAvatar_LongMach_Frame9";
			m_descLabel.text = "40 KNB";
            break;

        case ELongMachAvatar.ELM_VANG_5:
            m_frame.gameObject.SetActive(true);
            m_backFrame.spriteName = "OtherAvatar_LongMach_Frame5";
			m_icon.spriteName = "OtherAvatar_Vang_3";
			m_frame.spriteName = "OtherAvatar_LongMach_Frame9";
			m_descLabel.text = "50 KNB";
            break;

        case ELongMachAvatar.ELM_BQQT:
            m_frame.gameObject.SetActive(true);
            m_backFrame.spriteName = "OtherAvatar_LongMach_Frame5";
            m_icon.spriteName = "VP_BeQuanQuyenTruc";
            m_frame.spriteName = "OtherAvatar_VatPhamTieuThuFrame";
			m_descLabel.text = "1 Bế Quan Quyển Trục";
            break;

        case ELongMachAvatar.ELM_HNBD:
            m_frame.gameObject.SetActive(true);
            m_backFrame.spriteName = "OtherAvatar_LongMach_Frame5";
            m_icon.spriteName = "VP_HuaNguyenBaoDiep";
			m_frame.spriteName = "OtherAvatar_VatPhamTieuThuFrame";
			m_descLabel.text = "1 Hứa nguyện bảo điệp";
            break;

        case ELongMachAvatar.ELM_X3:
            m_frame.gameObject.SetActive(false);
            m_backFrame.spriteName = "OtherAvatar_LongMach_Frame2";
			m_icon.spriteName = "OtherAvatar_LongMach_X3";
			m_descLabel.text = "Nhân 3 phần thưởng";
            break;
        }
        // This NGUI call sizes the icon to its new sprite's native dimensions, because the icon
        // sprites can differ in size.
        m_icon.MakePixelPerfect();
    }

	/// <summary>
	/// NGUI click handler. A click starts a cycle only when the tile is idle and not removed, so
	/// clicks during an animation or after removal are ignored.
	/// </summary>
	void OnClick() {
		if (m_currentStateAnim == EStateAnim.ESA_NONE && ! m_isRemove) {
			NextState();
		}
	}

	/// <summary>
	/// Marks the tile removed, which blocks clicks. With now set, the moving object is simply
	/// hidden. Otherwise it is placed under this tile's parent at this tile's local position, so it
	/// starts where the tile is. targetPos is read in that parent's local space.
	/// </summary>
	public void RemoveItem(Vector3 targetPos, bool now = false) {
		m_isRemove = true;
		if (! now) {
			m_isMove = true;
			m_targetPos = targetPos;
			m_moveObj.transform.parent = this.gameObject.transform.parent;
			m_moveObj.transform.localRotation = Quaternion.identity;
			m_moveObj.transform.localPosition = this.gameObject.transform.localPosition;
			m_moveObj.transform.localScale = Vector3.one;
		} else {
			m_moveObj.SetActive(false);
		}
	}
}
