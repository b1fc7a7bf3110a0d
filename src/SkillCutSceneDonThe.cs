/*
 * Plays a timed skill cut scene on NGUI widgets as a coroutine. A team-specific intro prefab runs
 * first. Then the skill particle starts, the attacker's large avatar and display name tween in,
 * and the two enemy portrait halves slide together. The single enemy portrait then animates while
 * a counter climbs to thuongTon. Awake hides every widget so that Play can reveal each one in
 * turn, and callers yield on Play to wait for the whole sequence.
 */
using UnityEngine;
using System.Collections;

public class SkillCutSceneDonThe : MonoBehaviour {
	public UITexture AttackerAvatar;
	public UITexture EnemyDuoi,EnemyTren,Enemy;
	public UILabel Name;
	public UILabel ThuongTonLabel,ThuongTonValue;
	
	private void Awake() {
		AttackerAvatar.gameObject.SetActive(false);
		Enemy.gameObject.SetActive(false);
		EnemyDuoi.gameObject.SetActive(false);
		EnemyTren.gameObject.SetActive(false);
		Name.gameObject.SetActive(false);
		
		ThuongTonLabel.gameObject.SetActive(false);
		ThuongTonValue.gameObject.SetActive(false);
	}
	
	public IEnumerator Play(string voCong, string tenHienThi, string attacker, string victim,
		int thuongTon, KetQuaTranDau.TeamEnum teamTanCong) {
		// Team2 attacks use the _P intro prefab; any other team keeps the _T one.
		string cutSceneStartPrefabName = "Prefab/GUI/Battle/VoCongCutSceneStart_T";
		if (teamTanCong == KetQuaTranDau.TeamEnum.Team2) {
			cutSceneStartPrefabName = "Prefab/GUI/Battle/VoCongCutSceneStart_P";
		}
		
		GameObject starterOb = (GameObject) GameObject.Instantiate(Resources.Load(cutSceneStartPrefabName));
		starterOb.transform.parent = this.transform;
		starterOb.transform.localPosition = new Vector3(0,0,-5);
		starterOb.transform.localRotation = Quaternion.identity;
		starterOb.transform.localScale = Vector3.one;
		
		StartCutSceneVoCong vcCutScene = starterOb.GetComponent<StartCutSceneVoCong>();
		// Runs the intro on this component and waits for it to finish, which takes its lifetime
		// (2.5 s by default). starterOb stays in the scene until it is destroyed after the 1.2 s
		// wait below.
		yield return StartCoroutine(vcCutScene.PlayCutScene(attacker));
		
		string fxPath = string.Format("FX/Prefabs/Skill/{0}", voCong);
        Object particleOrig = Resources.Load(fxPath);
        // A voCong with no prefab under FX/Prefabs/Skill falls back to VC_NhatDuongChi, so an
        // unknown skill still shows an effect.
        if (particleOrig == null) {
            particleOrig = Resources.Load("FX/Prefabs/Skill/VC_NhatDuongChi");
        }

        GameObject particleOb = GameObject.Instantiate(particleOrig) as GameObject;
        particleOb.transform.parent = this.transform;
        particleOb.transform.localPosition = Vector3.zero;
        particleOb.transform.localScale = Vector3.one;
        particleOb.particleSystem.Play();
        Texture t1 = Resources.Load(string.Format("Textures/NhanVatAvatarTo/{0}_ava_to", attacker)) as Texture;
        // A missing large avatar for the attacker, or for the victim below, falls back to
        // NC_Xanh_ava_to.
        if (t1 == null)
        {
            t1 = Resources.Load("Textures/NhanVatAvatarTo/NC_Xanh_ava_to") as Texture;
        }
        Texture t2 = Resources.Load(string.Format("Textures/NhanVatAvatarTo/{0}_ava_to", victim)) as Texture;
        if (t2 == null)
        {
            t2 = Resources.Load("Textures/NhanVatAvatarTo/NC_Xanh_ava_to") as Texture;
        }

        AttackerAvatar.gameObject.SetActive(true);
        AttackerAvatar.mainTexture = t1;
        AttackerAvatar.alpha=1;
        // The avatar starts at 128×256 and doubles to 256×512 over 0.5 s.
        AttackerAvatar.transform.localScale = new Vector3(128f, 256f, 1);
        TweenScale ts1 = TweenScale.Begin(AttackerAvatar.gameObject, 0.5f, new Vector3(256, 512, 1));

        Name.gameObject.SetActive(true);
        // Each space becomes a line break, so a two-word name such as "A B" is stacked on two
        // lines.
        Name.text = tenHienThi.Replace(" ", "\n");
        Name.transform.localPosition = new Vector3(-800f, 550f, -200);
        TweenPosition tp2 = TweenPosition.Begin(Name.gameObject, 0.5f, new Vector3(150f, 550f, -200));

        yield return new WaitForSeconds(1.2f);
        // Destroying the intro object also stops any coroutine still running on its components.
        Destroy(starterOb);

        TweenAlpha ta1 = TweenAlpha.Begin(AttackerAvatar.gameObject, 0.2f, 0);
        // The name flies off the top to y=2000 while the two enemy halves slide to (0,0,-2) over
        // 0.5 s.
        TweenPosition tp1 = TweenPosition.Begin(Name.gameObject, 0.5f, new Vector3(150f, 2000f, -200));
        EnemyDuoi.gameObject.SetActive(true);
        EnemyTren.gameObject.SetActive(true);
        EnemyDuoi.mainTexture = t2;
        EnemyTren.mainTexture = t2;
        TweenPosition tp3 = TweenPosition.Begin(EnemyDuoi.gameObject, 0.5f, new Vector3(0, 0, -2));
        TweenPosition tp4 = TweenPosition.Begin(EnemyTren.gameObject, 0.5f, new Vector3(0, 0, -2));
        yield return new WaitForSeconds(0.5f);
        // Once the halves meet, they are swapped for the single Enemy widget, which carries the
        // same victim texture.
        EnemyDuoi.gameObject.SetActive(false);
        EnemyTren.gameObject.SetActive(false);
        AttackerAvatar.gameObject.SetActive(false);
        Enemy.gameObject.SetActive(true);
        Enemy.mainTexture = t2;

        yield return new WaitForSeconds(1.5f);
        Enemy.animation.Play();

        // The counter is not awaited. With a duration of 0.5 s it ends before the 0.7 s wait that
        // precedes the enemy fade.
        StartCoroutine(nhanSkillDamage(thuongTon, 0.5f));

        yield return new WaitForSeconds(0.7f);
        TweenAlpha ta2 = TweenAlpha.Begin(Enemy.gameObject, 0.2f, 0);
        yield return new WaitForSeconds(0.3f);
        // From the end of the intro to this line, the sequence takes 1.2 + 0.5 + 1.5 + 0.7 + 0.3 =
        // 4.2 s.
        Enemy.gameObject.SetActive(false);
	}
	
  
    /// <summary>
    /// Counts ThuongTonValue up to thuongTon in steps of 1/25 s over duration. With duration 0.5,
    /// NumOfFrame is floor(12.5) = 12. Frames 1 to 11 each show frame*thuongTon/12 truncated (for
    /// 1000: 83, 166 … 916) and hold it for 0.04 s. The exact value then shows for the remaining
    /// 0.5 − 11×0.04 = 0.06 s. If NumOfFrame is 1 or less, the loop is skipped and only the final
    /// value appears.
    /// </summary>
    public IEnumerator nhanSkillDamage(int thuongTon, float duration) {
        ThuongTonLabel.gameObject.SetActive(true);

        if (ThuongTonValue != null) {
	        if (!ThuongTonValue.gameObject.activeInHierarchy) {
	            ThuongTonValue.gameObject.SetActive(true);
	        }

        	float FPS = 25;
	        int NumOfFrame = Mathf.FloorToInt(duration * FPS);

	        float d = duration;
	        float t = 1 / FPS;

	        int frame = 1;
	        while (frame < NumOfFrame) {
	            float dam = (float)(frame * thuongTon) / (float)(NumOfFrame);
	            ThuongTonValue.text = string.Format("{0}", (int)dam);

	            yield return new WaitForSeconds(t);
	            frame += 1;
	        }

	        d = duration - (NumOfFrame - 1) * t;
	        ThuongTonValue.text = string.Format("{0}", thuongTon);
	        yield return new WaitForSeconds(d);
	        
	        ThuongTonValue.gameObject.SetActive(false);
	    }
        // ThuongTonLabel is shown and hidden even when ThuongTonValue is null.
        ThuongTonLabel.gameObject.SetActive(false);
    }
}
