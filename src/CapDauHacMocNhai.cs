using UnityEngine;
using System.Collections;

public class CapDauHacMocNhai : MonoBehaviour 
{	
	public BattleNhanVat Team1;
	public BattleNhanVat Team2;
	public BattleNhanVat Wait1;
	public BattleNhanVat Wait2;
	public UISprite Background;
	/// <summary>
	/// Cached frame widget; Awake looks up the object named "GameFrame" only while this is still
	/// null.
	/// </summary>
	UIWidget _gameFrame=null;
	
	public UIPanel SkillPanel;
	
	public GameObject AvatarTrai;
	public GameObject AvatarPhai;
	public UILabel VoCongLabelTrai;
	public UILabel VoCongLabelPhai;
	
	void Awake()
	{
		if(_gameFrame == null)
		{
			UIWidget gameFrame = GameObject.Find("GameFrame").GetComponent<UIWidget>();
			SetGameFrame(gameFrame);
		}
    }

    void SetGameFrame(UIWidget gameFrame)
    {
        _gameFrame = gameFrame;
        float width = 698;
        float height = 118;
        float z = 1;

        // Background width follows the frame's horizontal scale in a 698 to 757 ratio: a frame
        // scale x of 757 gives 698, and 1514 gives 1396. Height and depth stay fixed at 118 and 1.
        float x = gameFrame.transform.localScale.x * 698f / 757;
        Background.transform.localScale = new Vector3(x, height, z);
	}
	
	/// <summary>
	/// Coroutine that shows a skill name over a background effect. Any direction other than Phai
	/// uses the left label. The timeline is a 0.5 s fade-in, a wobble from 0.7 s, then at 2.5 s the
	/// wobble stops and a 0.5 s fade-out starts, with cleanup handed to deactiveVoCongLabel.
	/// </summary>
	public IEnumerator startVC34(string voCongName, BattleNhanVat.Direction direction)
	{
		UILabel VoCongLabel = VoCongLabelTrai;
		
		if(direction == BattleNhanVat.Direction.Phai)
		{
			VoCongLabel = VoCongLabelPhai;
		}
		
		VoCongLabel.gameObject.SetActive(true);
		
		VoCongLabel.text = voCongName;
		// Starting at zero makes the tween below fade the label in from invisible rather than from
		// its previous alpha.
		VoCongLabel.alpha = 0;
		
		GameObject particleOb = Instantiate(Resources.Load("FX/Prefabs/Skill/VC_lv_3_4_background")) as GameObject;
		if(particleOb != null)
		{
			particleOb.transform.parent = SkillPanel.transform;
			particleOb.transform.localPosition = new Vector3(0, 0, 0);
			
			if(direction == BattleNhanVat.Direction.Trai)
			{
				particleOb.transform.localRotation = Quaternion.identity;
			}
			else
			{
				// A 180 degree turn about Y mirrors the effect so it faces the right-hand fighter.
				particleOb.transform.localRotation = Quaternion.Euler(0, 180, 0);
			}
			particleOb.transform.localScale = Vector3.one;
			
			particleOb.particleSystem.Play();
		}
		
		//Hien thi
        TweenAlpha ta = TweenAlpha.Begin(VoCongLabel.gameObject, 0.5f, 1);
        ta.method = UITweener.Method.EaseInOut;
		
		yield return new WaitForSeconds(0.7f);
		
		//Lac lu
		TweenPosition tp = TweenPosition.Begin(VoCongLabel.gameObject, 0.2f, VoCongLabel.transform.localPosition + new Vector3(2, 0, 0));
		tp.style = UITweener.Style.PingPong;
		
		yield return new WaitForSeconds(1.8f);
		
		//Tắt 
		tp.Reset();
		tp.enabled = false;
		
		ta.duration = 0.5f;
		// Playing backwards runs the alpha from 1 back to 0 over the 0.5 s set just above.
		ta.Play(false);
		
		// Cleanup runs as its own coroutine, so it continues after this one ends.
		StartCoroutine(deactiveVoCongLabel(VoCongLabel, particleOb));
	}
	
	/// <summary>
	/// The label is hidden 1.2 s after the fade-out starts, after the 0.5 s fade has finished. The
	/// effect object is destroyed 1.0 s after that.
	/// </summary>
	IEnumerator deactiveVoCongLabel(UILabel label, GameObject garbage)
	{
		yield return new WaitForSeconds(1.2f);
		
		label.gameObject.SetActive(false);
		
		yield return new WaitForSeconds(1.0f);
		
		Destroy(garbage);
	}

    /// <summary>
    /// Null arguments are skipped. Team1 flies in from 340 units over 0.4 s at once. Wait1 waits
    /// 0.5 s, then flies in from 500 units. Display names are read from the config entry keyed by
    /// each Name.
    /// </summary>
    public IEnumerator FlyNextLeft(KetQuaTranDau.VoGia vogia1, KetQuaTranDau.VoGia vogia2)
    {
        if (vogia1 != null)
        {
                Team1.gameObject.SetActive(true);
                string name1 = ConfigManager.instance.nhanVatCfgs[vogia1.Name].TenHienThi;

            Team1.SetData(name1, vogia1.Mau, vogia1.Name);
        }

        if (vogia2 != null)
        {
                Wait1.gameObject.SetActive(true);
                string name2 = ConfigManager.instance.nhanVatCfgs[vogia2.Name].TenHienThi;

            Wait1.SetData(name2, vogia2.Mau, vogia2.Name);
        }

            float outRange = 340; 
            float duration = 0.4f;
            float delay = 0.5f;
            float outRange2 = 500;

        if (vogia1 != null)
        {
            Team1.FlyIn(outRange, duration);
        }

        if (vogia2 != null)
        {
            yield return new WaitForSeconds(delay);
            Wait1.FlyIn(outRange2, duration);
        }
    }

    /// <summary>
    /// Same timing as FlyNextLeft but on Team2 and Wait2. Here SetData runs before each object is
    /// activated, and each is switched on just before its FlyIn.
    /// </summary>
    public IEnumerator FlyNextRight(HacMocNhaiBattle.VoGiaHacMocNhai vogia1, HacMocNhaiBattle.VoGiaHacMocNhai vogia2)
    {
        if (vogia1 != null)
        {
            string name1 = ConfigManager.instance.nhanVatCfgs[vogia1.Name].TenHienThi;

            Team2.SetData(name1, vogia1.Mau, vogia1.Name);
        }

        if (vogia2 != null)
        {
            string name2 = ConfigManager.instance.nhanVatCfgs[vogia2.Name].TenHienThi;

            Wait2.SetData(name2, vogia2.Mau, vogia2.Name);
        }

        float outRange = 340;
        float duration = 0.4f;
        float delay = 0.5f;
        float outRange2 = 500;

        if (vogia1 != null)
        {
            Team2.gameObject.SetActive(true);
            Team2.FlyIn(outRange, duration);
        }

        if (vogia2 != null)
        {
            yield return new WaitForSeconds(delay);
            Wait2.gameObject.SetActive(true);
            Wait2.FlyIn(outRange2, duration);
        }
    }


    /// <summary>
    /// Same body as the overload above, for KetQuaTranDau.VoGia records.
    /// </summary>
    public IEnumerator FlyNextRight(KetQuaTranDau.VoGia vogia1, KetQuaTranDau.VoGia vogia2)
    {
        if (vogia1 != null)
        {
            string name1 = ConfigManager.instance.nhanVatCfgs[vogia1.Name].TenHienThi;

            Team2.SetData(name1, vogia1.Mau, vogia1.Name);
        }

        if (vogia2 != null)
        {
            string name2 = ConfigManager.instance.nhanVatCfgs[vogia2.Name].TenHienThi;

            Wait2.SetData(name2, vogia2.Mau, vogia2.Name);
        }

        float outRange = 340;
        float duration = 0.4f;
        float delay = 0.5f;
        float outRange2 = 500;

        if (vogia1 != null)
        {
            Team2.gameObject.SetActive(true);
            Team2.FlyIn(outRange, duration);
        }

        if (vogia2 != null)
        {
            yield return new WaitForSeconds(delay);
            Wait2.gameObject.SetActive(true);
            Wait2.FlyIn(outRange2, duration);
        }
    }
}
