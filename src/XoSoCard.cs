/*
 * Lottery card that animates a flip and a shuffle and reports each finish to its QuayXoSoGroup.
 * Opening and closing squeeze the x scale to 0.01, swap the face at the midpoint, then grow it
 * back. The shuffle slides the card back and forth ten times, speeding up as it goes.
 */
using UnityEngine;

public class XoSoCard : MonoBehaviour
{
	public QuayXoSoGroup quayXoSoGroup;
	public UISprite background;
	public UILabel label;
	public TweenScale tweenScale;
	public TweenPosition tweenPosition;
	public bool open;
	
	private float duration = 1;
	private int count = 10;
	void Start () {
		SetStatus(true);
	}
	
	public void SetStatus(bool open)
	{
		this.open = open;
		background.spriteName = (open ) ? "trangchu" : "trang chu (2)";
		label.gameObject.SetActive(open);
	}
	
	public void SetId(bool me, string name)
	{
		if (me)
		{
			label.text = "Chưởng môn\nnhận quà";
		}
		else if (!string.IsNullOrEmpty(name))
		{
			label.text = name + "\nnhận quà";
		}
		else
		{
			label.text = "Người khác\nnhận quà";	
		}
	}
	
	public void OpenCard(bool me)
	{
		SetStatus(false);
		tweenScale.from = new Vector3(1,1,1);
		tweenScale.to = new Vector3(0.01f,1,1);
		// The finish callback replaces itself, so the second half of the flip reuses the same
		// tween and starts from the squeezed scale.
		tweenScale.onFinished = (tween) => {
			SetStatus(true);
			tweenScale.from = tweenScale.to;
			tweenScale.to = Vector3.one;
			tweenScale.onFinished = (tween1) => {
				quayXoSoGroup.OnOpenCardFinish();	
			};
			tweenScale.Reset();
			tweenScale.Play(true);
		};
		tweenScale.Reset();
		tweenScale.Play(true);
	}
	
	public void CloseCard() {
		SetStatus(true);
		tweenScale.from = Vector3.one;
		tweenScale.to = new Vector3(0.01f,1,1);
		tweenScale.onFinished = (tween) => {
			SetStatus(false);
			tweenScale.from = tweenScale.to;
			tweenScale.to = Vector3.one;
			tweenScale.onFinished = (tween1) => {
				quayXoSoGroup.OnCloseCardFinish();
			};
			tweenScale.Reset();
			tweenScale.Play(true);
		};
		tweenScale.Reset();
		tweenScale.Play(true);
	}
	
	public void StartTweenPosition() {
		duration = 0.8f;
		count = 10;
		tweenPosition.duration = duration;			
		
		tweenPosition.onFinished = (tween) => {
			// Pass durations run 0.8, 0.56, 0.392, 0.2744, 0.19208 and then stay there, since
			// shrinking stops at or below 0.2.
			if (duration > 0.2f)
			{
				duration *= 0.7f;
			}
			
			count--;
			if (count == 0)
			{
				quayXoSoGroup.OnSwitchCardComplete(this);
				return;
			}
			
			tweenPosition.duration = duration;
			// Negating x on both ends sends the card back along the mirrored path on the next
			// pass.
			tweenPosition.from = new Vector3(-tweenPosition.from.x, tweenPosition.from.y, tweenPosition.from.z);
			tweenPosition.to = new Vector3(-tweenPosition.to.x, tweenPosition.to.y, tweenPosition.to.z);
			tweenPosition.Reset();
			tweenPosition.Play(true);
		};
		
		tweenPosition.Reset();
		tweenPosition.Play(true);
	}
	
	void Update () {
	}
}
