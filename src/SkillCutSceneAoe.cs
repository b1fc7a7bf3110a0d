/*
 * Variant of SkillCutScene for skills that hit several victims. It reuses the config cache, start
 * cut scene and tween creation, and sums the damage of every victim into damage for TweenNumber.
 * After the config's impact delay, Play starts playImpact twice, at 0 and at 0.8 seconds. Each run
 * clones the victims' avatars under an Impact child, plays their impact and fades them out. The
 * delayed run destroys the first run's Impact group and is the only run that shows damage numbers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SkillCutSceneAoe : SkillCutScene {

	// Use this for initialization
	public override void Start () {
		base.Start();
	}
	
	/// <summary>
	/// Victims and damage entries are matched by index. Mirroring through rate is set only when a
	/// config exists, after the start cut scene.
	/// </summary>
	public IEnumerator Play(string vocongId, string attacker, List<BattleNhanVat> victims, List<KetQuaTranDau.ThuongTon> thuongTon)
	{
		if (SkillCutScene.skillConfigs == null)
		{
			LoadConfigs();
		}
		
		if (played)
		{
			yield break;
		}
		
		played = true;
		
		JSONObject skillConfig = LoadSkillConfig(vocongId);
		yield return StartCoroutine(PlayStartCutScene(attacker));
		
		if (skillConfig == null)
		{
			yield break;
		}
		
		if (team2)
		{
			rate = -1;
		}
		
		this.attacker = attacker;
		this.victim = victim;
		damage = 0;
		// Total across all victims, so 300 and 450 give 750.
		foreach (KetQuaTranDau.ThuongTon t in thuongTon)
		{
			damage += t.Value;
		}
		
		string displayName = ConfigManager.instance.voCongCfgs[vocongId].TenHienThi;
		nameText.text = displayName.Replace(" ", "\n");

		JSONObject[] tweenConfigs = skillConfig.GetJSONArray("tweens");
		foreach (JSONObject tweenConfig in tweenConfigs)
		{
			StartCoroutine(CreateTween(tweenConfig));
		}

		yield return new WaitForSeconds((float) skillConfig.GetDouble("impact"));
		this.StartCoroutine(playImpact(0, vocongId, victims, thuongTon));
		this.StartCoroutine(playImpact(0.8f, vocongId, victims, thuongTon));

		yield return new WaitForSeconds((float) skillConfig.GetDouble("liveTime"));
	}


	public IEnumerator playImpact(float delay, string voCong, List<BattleNhanVat> victims, List<KetQuaTranDau.ThuongTon> thuongTon)
	{
		yield return new WaitForSeconds(delay);
		// Only the delayed run removes the Impact group made 0.8 seconds earlier, together with
		// any clones still under it.
		if (delay > 0)
		{
			Destroy(transform.FindChild("Impact").gameObject);
		}
		    
		GameObject impactGroup = new GameObject();
		impactGroup.name = "Impact";
		impactGroup.transform.parent = transform;
		impactGroup.transform.localScale = Vector3.one;

        List<HeroBattleAvatar> avatarVicTims = new List<HeroBattleAvatar>();

        NGUITools.PlaySound(GameManager.Instance.GetAudioClip("noicong"));

        foreach (BattleNhanVat victim in victims)
        { 
    		HeroBattleAvatar avatar = victim.HeroAvatar;

            // Clone avatar
            GameObject parent = new GameObject();
            parent.transform.parent = impactGroup.transform;
            parent.transform.localScale = Vector3.one;
            // Copies the avatar's world position, then moves the holder to local z -200 so the
            // clone sits in front at the same x and y.
            parent.transform.position = avatar.transform.position;
            Vector3 orig1Pos = parent.transform.localPosition;
            parent.transform.localPosition = new Vector3(orig1Pos.x, orig1Pos.y, -200);
            GameObject ava1Go = Instantiate(avatar.gameObject) as GameObject; 
			ava1Go.transform.parent = parent.transform;
            ava1Go.transform.localPosition = Vector3.zero;
            ava1Go.transform.localScale = avatar.transform.localScale;
			HeroBattleAvatar ava1 = ava1Go.GetComponent<HeroBattleAvatar>();
            avatarVicTims.Add(ava1);
        }

        foreach (HeroBattleAvatar ava1 in avatarVicTims)
        {           
            TweenAlpha ta1 = TweenAlpha.Begin(ava1.gameObject, 0.1f, 1); // show clone avatar
        }

        yield return new WaitForSeconds(0.2f);      // Đợi 0.2 giây

        for (int i = 0; i < avatarVicTims.Count; i++)
        {
            // Victims beyond the end of the damage list get no impact.
            if (i >= thuongTon.Count)
            {
                break;
            }

			bool tranhNe = false;
			bool baoKich = false;
			// Checked in order: PhanKich, then any of the three Ne states, then BaoKich. An entry
			// with PhanKich shows ordinary skill damage even if it also has another status.
			if (thuongTon[i].TrangThaiThuongTon.Contains(KetQuaTranDau.ThuongTon.TrangThai.PhanKich))  
			{
			} 
			else if (thuongTon[i].TrangThaiThuongTon.Contains(KetQuaTranDau.ThuongTon.TrangThai.NeDon) 
			         || thuongTon[i].TrangThaiThuongTon.Contains(KetQuaTranDau.ThuongTon.TrangThai.NePhanChuong)
			         || thuongTon[i].TrangThaiThuongTon.Contains(KetQuaTranDau.ThuongTon.TrangThai.NeLongChau))
			{
				tranhNe = true;
			}
			else if (thuongTon[i].TrangThaiThuongTon.Contains(KetQuaTranDau.ThuongTon.TrangThai.BaoKich))
			{
				baoKich = true;
			}
			
            HeroBattleAvatar ava1 = avatarVicTims[i];
            StartCoroutine(ava1.PlayImpact(voCong, 2.5f, thuongTon[i]));
			// Damage numbers appear only in the delayed run, and never for entries with a Ne
			// state.
			if (delay > 0 && !tranhNe)
			{
				if (baoKich)
				{
					StartCoroutine(ava1.nhanBaoKichDamage(thuongTon[i].Value, 0.8f));
				}
				else
				{
					StartCoroutine(ava1.nhanSkillDamage(thuongTon[i].Value, 0.8f));
				}
			}
        }

        yield return new WaitForSeconds(2.5f);      // Show 2.5 giây 

        foreach (HeroBattleAvatar ava1 in avatarVicTims)
        {
            // Clones from the first run may already be gone when the delayed run destroyed their
            // group, hence the null check.
            if (ava1 != null)
            {
                TweenAlpha ta1 = TweenAlpha.Begin(ava1.gameObject, 0.1f, 0); // 0.1 giây, ẩn avatar
            }
        }
            
        yield return new WaitForSeconds(0.2f);      // Đợi 0.2 giây

        foreach (HeroBattleAvatar ava1 in avatarVicTims)
        {
            if (ava1 != null)
            {
                Destroy(ava1.gameObject);
            }
        }
	}
	
	void Update()
	{
	    
	}
}
