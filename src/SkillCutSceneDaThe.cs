/*
 * Plays a multi-target skill scene from fixed timings instead of a JSON config. Play shows the
 * team-specific start prefab and spawns a background particle for the skill. It slides in the
 * attacker portrait and skill name, slides them off, then runs a damage counter and playImpact
 * together. Awake hides all four widgets, and each step turns its widget on when it is reached.
 * playImpact clones each victim's avatar, plays its impact and damage, then fades and destroys the
 * clones, pairing victims and damage entries by index.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class SkillCutSceneDaThe : MonoBehaviour
{
    public UITexture AttackerAvatar;
    public UILabel ThuongTonLabel;
    public UILabel ThuongTonValue;
    public UILabel Name;

    void Awake()
    {
        this.AttackerAvatar.gameObject.SetActive(false);
        this.Name.gameObject.SetActive(false);
        this.ThuongTonLabel.gameObject.SetActive(false);
        this.ThuongTonValue.gameObject.SetActive(false);
    }

    public IEnumerator Play(string attacker, string vc_codeName, string vc_tenHienThi, List<BattleNhanVat> victims, List<KetQuaTranDau.ThuongTon> thuongTon, KetQuaTranDau.TeamEnum teamTanCong)
    {
        string cutsceneStartPrefabName = "Prefab/GUI/Battle/VoCongCutSceneStart_T";
        // Team2 attackers use the P prefab and all others use the T prefab.
        if (teamTanCong == KetQuaTranDau.TeamEnum.Team2)
        {
            cutsceneStartPrefabName = "Prefab/GUI/Battle/VoCongCutSceneStart_P";
        }
        GameObject starterOb = (GameObject)Instantiate(Resources.Load(cutsceneStartPrefabName));
        starterOb.transform.parent = transform;
        starterOb.transform.localPosition = new Vector3(0, 0, -5);
        starterOb.transform.localRotation = Quaternion.identity;
        starterOb.transform.localScale = Vector3.one;

        StartCutSceneVoCong vcCutScene = starterOb.GetComponent<StartCutSceneVoCong>();
        yield return StartCoroutine(vcCutScene.PlayCutScene(attacker));


        string fxPath = string.Format("FX/Prefabs/Skill/{0}_background", vc_codeName);
        Object particleOrig = Resources.Load(fxPath);
        // A skill without its own background prefab uses a fixed fallback effect.
        if (particleOrig == null)
        {
            particleOrig = Resources.Load("FX/Prefabs/Skill/VC_BaoVuLeHoaCham_background");
        }
        GameObject particleOb = Instantiate(particleOrig) as GameObject;
        particleOb.transform.parent = transform;
        particleOb.transform.localPosition = Vector3.zero;
        particleOb.transform.localScale = Vector3.one;
        particleOb.particleSystem.Play();

        Texture t1 = Resources.Load(string.Format("Textures/NhanVatAvatarTo/{0}_ava_to", attacker)) as Texture;
        if (t1 == null)
        {
            t1 = Resources.Load("Textures/NhanVatAvatarTo/NC_Xanh_ava_to") as Texture;
        }
        this.AttackerAvatar.gameObject.SetActive(true);
        this.AttackerAvatar.mainTexture = t1;
        this.AttackerAvatar.alpha = 0;
        // The portrait starts transparent 100 units low, then rises to y 0 over 0.3 s while fading
        // in over 0.2 s.
        this.AttackerAvatar.transform.localPosition = new Vector3(0, -100, -5);
        TweenPosition ts1 = TweenPosition.Begin(this.AttackerAvatar.gameObject, 0.3f, new Vector3(0, 0, -5));
        TweenAlpha ta1 = TweenAlpha.Begin(this.AttackerAvatar.gameObject, 0.2f, 1);

        this.Name.gameObject.SetActive(true);
        this.Name.text = vc_tenHienThi.Replace(" ", "\n"); ;
        // The name enters at y 550, moving from x -800 to 150 in 0.5 s.
        this.Name.transform.localPosition = new Vector3(-800, 550, -200);
        TweenPosition tp2 = TweenPosition.Begin(this.Name.gameObject, 0.5f, new Vector3(150, 550, -200));

        // From here: 1.5 s on screen, 1.5 s covering the 1 s exit tweens, then 3.5 s for damage
        // and impacts, about 6.5 s after the start prefab ends.
        yield return new WaitForSeconds(1.5f);

        TweenPosition.Begin(this.AttackerAvatar.gameObject, 1, new Vector3(0, 2000, -5));
        TweenPosition.Begin(this.Name.gameObject, 1, new Vector3(2000, 550, -200));

        yield return new WaitForSeconds(1.5f);

        long totalThuongTon = 0;
        // The counter shows the sum over all victims, so 300 and 450 give 750.
        thuongTon.ForEach((KetQuaTranDau.ThuongTon e) => totalThuongTon += e.Value);

        StartCoroutine(nhanSkillDamage(totalThuongTon, 1f));
        StartCoroutine(playImpact(vc_codeName, victims, thuongTon));
        // Covers playImpact's 0.2 + 2.5 + 0.2 s with some margin, so callers yielding on Play wait
        // until the clones are gone.
        yield return new WaitForSeconds(3.5f);
    }

    /// <summary>
    /// Counts the label up at 25 steps per second and ends on the exact value. For 1000 over 1 s,
    /// NumOfFrame is 25, frames 1 to 24 show 40, 80 … 960, then 1000 is written. Durations under
    /// 0.08 s skip the loop and show the value at once.
    /// </summary>
    public IEnumerator nhanSkillDamage(long thuongTon, float duration)
    {
        ThuongTonLabel.gameObject.SetActive(true);

        if (ThuongTonValue != null)
        {
            if (!ThuongTonValue.gameObject.activeInHierarchy)
            {
                ThuongTonValue.gameObject.SetActive(true);
            }

            float FPS = 25;
            int NumOfFrame = Mathf.FloorToInt(duration * FPS);
            float d = duration;
            float t = 1 / FPS;

            for (int frame = 1; frame < NumOfFrame; frame++)
            {
                float dam = frame * thuongTon / (float)(NumOfFrame);
                ThuongTonValue.text = string.Format("{0}", (int)dam);
                yield return new WaitForSeconds(t);
            }

            d = duration - ((NumOfFrame - 1) * t);
            ThuongTonValue.text = string.Format("{0}", thuongTon);
        }
    }


    /// <summary>
    /// Runs once per scene, so damage numbers show on this single pass, and clones are parented
    /// directly to this object.
    /// </summary>
    public IEnumerator playImpact(string voCong, List<BattleNhanVat> victims, List<KetQuaTranDau.ThuongTon> thuongTon)
    {
        List<HeroBattleAvatar> avatarVicTims = new List<HeroBattleAvatar>();

       foreach (BattleNhanVat victim in victims)
        {
            HeroBattleAvatar avatar = victim.HeroAvatar;

            // Clone avatar
            GameObject parent = new GameObject();
            parent.transform.parent = transform;
            parent.transform.localScale = Vector3.one;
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
            if (i >= thuongTon.Count)
            {
                break;
            }

			bool tranhNe = false;
			bool baoKich = false;
			// Same order as the area version: PhanKich, then the Ne states, then BaoKich. PhanKich
			// entries take ordinary skill damage, and Ne entries take none.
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
			if (!tranhNe)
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
            // Fades the clones out over 0.1 s before they are destroyed 0.2 s later.
            TweenAlpha ta1 = TweenAlpha.Begin(ava1.gameObject, 0.1f, 0); // 0.1 giây, ẩn avatar
        }

        yield return new WaitForSeconds(0.2f);      // Đợi 0.2 giây

        foreach (HeroBattleAvatar ava1 in avatarVicTims)
        {
            Destroy(ava1.gameObject);
        }
    }
}
