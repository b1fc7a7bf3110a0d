/*
 * Drives a two-sided overlay: it scales the background strip to the scene's GameFrame widget on
 * Awake, and startVC34 shows a named effect on the left or right label with a mirrored particle
 * effect. startVC34 is an IEnumerator, so callers must run it through StartCoroutine. Cleanup of
 * the label and particle object is handed to a second coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CapDau : MonoBehaviour
{
	public BattleNhanVat Team1;
	public BattleNhanVat Team2;
	public UISprite Background;
	UIWidget _gameFrame;
	public UIPanel SkillPanel;
	public GameObject AvatarTrai;
	public GameObject AvatarPhai;
    public UILabel VoCongLabelTrai;
    public UILabel VoCongLabelPhai;

	void Awake()
	{
		// Looks up an active object named "GameFrame", so one must exist in the scene before Awake
		// runs.
		if (_gameFrame == null) {
			UIWidget scFrame = GameObject.Find("GameFrame").GetComponent<UIWidget>();
			SetGameFrame(scFrame);
		}
	}

	void SetGameFrame (UIWidget gameFrame) {
		_gameFrame = gameFrame;
		float width1 = 735;
		float height1 = 118;
		float z1 = 1;
		// Width follows the frame's x scale times 735/757. For example, frame scale 1 gives 0.971
		// and scale 2 gives 1.942. Height stays 118.
		float kk = (gameFrame.transform.localScale.x * 735) / 757;
		Background.transform.localScale = new Vector3(kk, height1, z1);
	}

	/// <summary>
	/// Timeline: the label fades in from 0 by 0.5 s, then jitters 2 units right in ping-pong from
	/// 0.7 s to 2.5 s, then fades back out by 3.0 s.
	/// </summary>
	public IEnumerator startVC34(string voCongName, BattleNhanVat.Direction direction) {
        UILabel VoCongLabel = VoCongLabelTrai;
        if (direction == BattleNhanVat.Direction.Phai)
        {
            VoCongLabel = VoCongLabelPhai;
        }
        VoCongLabel.gameObject.SetActive(true);
        VoCongLabel.text = voCongName;
        VoCongLabel.alpha = 0;
        GameObject particleOb = (GameObject)Instantiate(Resources.Load("FX/Prefabs/Skill/VC_lv_3_4_background"));
        if (particleOb != null) {
            particleOb.transform.parent = SkillPanel.transform;
            particleOb.transform.localPosition = new Vector3(0, 0, 0);
            if (direction == BattleNhanVat.Direction.Trai) {
                particleOb.transform.localRotation = Quaternion.identity;
            } else {
                // Rotates 180° about Y to mirror the effect for the right side.
                particleOb.transform.localRotation = Quaternion.Euler(0, 180, 0);
            }
            particleOb.transform.localScale = Vector3.one;
            particleOb.particleSystem.Play();
        }
        TweenAlpha ta = TweenAlpha.Begin(VoCongLabel.gameObject, .5f, 1);
		ta.method = UITweener.Method.EaseInOut;
        yield return new WaitForSeconds(0.7f); 
        TweenPosition tp = TweenPosition.Begin(VoCongLabel.gameObject, 0.2f, VoCongLabel.transform.localPosition + new Vector3(2, 0, 0));
        tp.style = UITweener.Style.PingPong;
		yield return new WaitForSeconds(1.8f);
		tp.Reset();
		tp.enabled = false;
		ta.duration = 0.5f;
		// Plays the fade in reverse, back toward the alpha of 0 set earlier.
		ta.Play(false);
		StartCoroutine(deactiveVoCongLabel(VoCongLabel, particleOb));
	}

	/// <summary>
	/// Hides the label 1.2 s after fade-out starts and destroys the particle object 1.0 s after
	/// that.
	/// </summary>
	IEnumerator deactiveVoCongLabel (UILabel label, GameObject garbage) {
		yield return new WaitForSeconds(1.2f);
		label.gameObject.SetActive(false);
		yield return new WaitForSeconds(1.0f);
		Destroy(garbage);
	}
}
