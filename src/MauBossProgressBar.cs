/*
 * Draws the boss health bar and stretches it to the width of the object named GameFrame. Awake
 * records the design widths of the border and background; each OnEnable rescales borders,
 * background and fill by the frame's x scale relative to a base width of 757. SetProgress then
 * sizes only the fill as a fraction of the rescaled background width.
 */
using UnityEngine;

public class MauBossProgressBar : MonoBehaviour 
{
	public GameObject SourceObj;
	public UISprite Background;
	public UISprite Foreground;
	public UISprite TopBorder;
	public UISprite BotBorder;
	public UISprite LeftBorder;
	public UISprite RightBorder;
	
	float startBorderWidth;
	float startBkgWidth;
	float progressBarWidth;
	/// <summary>
	/// Frame width that the stored border and background widths were designed for.
	/// </summary>
	float startSourceWith = 757; //Dựa trên tấm nền của game - bảng chính
	
	#region MonoBehaviour
	void Awake()
	{
		SourceObj = GameObject.Find("GameFrame");
		startBorderWidth = LeftBorder.transform.localScale.x;
		startBkgWidth = Background.transform.localScale.x;
		progressBarWidth = startBkgWidth;
	}
	void OnEnable() 
	{
		ReflectWithGameFrame();
	}
	#endregion
	
	private void ReflectWithGameFrame()
	{
		float curScaleX = SourceObj.transform.localScale.x;
		// Widths scale with the frame: a frame x scale of 1514 doubles both the borders and the
		// background.
		float borderW = curScaleX / startSourceWith * startBorderWidth;
		float curBkgWidth = curScaleX / startSourceWith * startBkgWidth;
		progressBarWidth = curBkgWidth;
		
		// Side borders sit at half the frame width on each side; z -1 keeps them in front.
		Vector3 leftLocalPos = new Vector3(-curScaleX/2, 0, -1);
		Vector3 rightLocalPos = new Vector3(curScaleX/2, 0, -1);
		
		LeftBorder.transform.localPosition = leftLocalPos;
		LeftBorder.transform.localScale = new Vector3(borderW, LeftBorder.transform.localScale.y, LeftBorder.transform.localScale.z);
		
		RightBorder.transform.localPosition = rightLocalPos;
		RightBorder.transform.localScale = new Vector3(borderW, RightBorder.transform.localScale.y, RightBorder.transform.localScale.z);
		
		// Top and bottom borders span the frame minus both side borders.
		TopBorder.transform.localScale = new Vector3(curScaleX - 2 * borderW, TopBorder.transform.localScale.y, TopBorder.transform.localScale.z);
		
		BotBorder.transform.localScale = new Vector3(curScaleX - 2 * borderW, BotBorder.transform.localScale.y, BotBorder.transform.localScale.z);
		
		Background.transform.localScale = new Vector3(curBkgWidth, Background.transform.localScale.y, Background.transform.localScale.z);
		
		// The fill starts at the background's left edge, so its x scale alone sets how far it
		// reaches.
		Foreground.transform.localPosition = new Vector3(-curBkgWidth/2, Foreground.transform.localPosition.y, Foreground.transform.localPosition.z);
		Foreground.transform.localScale = new Vector3(curBkgWidth, Foreground.transform.localScale.y, Foreground.transform.localScale.z);
	}
	
	/// <summary>
	/// Set the bar percentage
	/// </summary>
	/// <param name="val">Fraction of the bar to fill, from 0 to 1.</param>
	public void SetProgress(float val)
	{
		// Values under 0.0001 become 0.001, so the fill never gets a zero width. Otherwise, 0.25
		// on a 600-wide bar gives 150.
		if (val < 0.0001f) {
			val = 0.001f;
		}
		float bossHPWidth = val * progressBarWidth;
		Foreground.transform.localScale = new Vector3(bossHPWidth, Foreground.transform.localScale.y, Foreground.transform.localScale.z);
	}
}
