/*
 * Plays a skill cut scene driven by a per-skill JSON config. Play first runs the team-specific
 * start prefab through PlayStartCutScene. It then launches one CreateTween coroutine for each
 * entry in the config's tweens array, plus an optional sound coroutine. Configs are cached in the
 * static skillConfigs dictionary keyed by skill id: LoadConfigs creates it and LoadSkillConfig
 * fills it on first request. The played flag lets Play run once per component, and team2 mirrors
 * the scene through rate, which must be set before any tween parses a position.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SkillCutScene : MonoBehaviour 
{
	/// <summary>
	/// Shared by all instances and null until LoadConfigs runs, which is why both Start and Play
	/// check it first.
	/// </summary>
	public static Dictionary<string, JSONObject> skillConfigs;
	public Shader tranparenShader;
	public UILabel nameText;
	public UILabel damageText;
	protected bool started;
	
	protected string attacker;
	protected string victim;
	/// <summary>
	/// Value that TweenNumber tweens count up to; Play sets it before any tween starts.
	/// </summary>
	protected long damage;
	public float liveTime;
	
	public bool team2;
	/// <summary>
	/// Set at the start of Play, so a second call on the same component returns at once, even while
	/// the first is still waiting.
	/// </summary>
	protected bool played;
	/// <summary>
	/// Horizontal sign used by ParseVector3: 1 normally, -1 for team2, so a config x of 300 becomes
	/// -300 and the layout mirrors.
	/// </summary>
	protected float rate = 1;
	
	public virtual void Start()
	{
		if (skillConfigs == null)
		{
			LoadConfigs();
		}
		started = true;
		// Starts Play with a fixed skill id, attacker, victim and damage of 2000.
		StartCoroutine(Play("VC_AmNhienTieuHonChuong", "NV_DoanDu", "NV_AuDuongPhong", 2000));
	}

	protected void LoadConfigs()
	{
		// Replaces any existing cache, so configs loaded earlier are read from Resources again on
		// their next request.
		skillConfigs = new Dictionary<string, JSONObject>();
	}
	
	/// <summary>
	/// Returns the cached config for the id, or else loads ConfigFile/SkillCutScene/&lt;id&gt; as a
	/// text asset, parses it and caches it. A missing file returns null without caching, so the
	/// lookup is repeated on every call for that id.
	/// </summary>
	protected JSONObject LoadSkillConfig(string vocongId)
	{
		if (skillConfigs.ContainsKey(vocongId))
		{
			return skillConfigs[vocongId];
		}
		
		JSONObject config = null;
		TextAsset configFile = Resources.Load("ConfigFile/SkillCutScene/" + vocongId) as TextAsset;
		if (configFile == null)
		{
			return null;
		}
		
		string jsonData = configFile.ToString();
		config = new JSONObject(jsonData);
		skillConfigs[vocongId] = config;
		return config;
	}
	
	/// <summary>
	/// Instantiates the start prefab under this object, waits for its StartCutSceneVoCong coroutine
	/// to finish, then hides it; Play yields on this before any skill tween begins.
	/// </summary>
	protected IEnumerator PlayStartCutScene(string attacker)
	{
		NGUITools.PlaySound(GameManager.Instance.GetAudioClip("tuyetchieu"));
		string cutSceneStartPrefabName = "Prefab/GUI/Battle/VoCongCutSceneStart_T";
		if (team2)
		{
			cutSceneStartPrefabName = "Prefab/GUI/Battle/VoCongCutSceneStart_P";
		}
		GameObject starterOb = (GameObject) Instantiate(Resources.Load(cutSceneStartPrefabName));
		starterOb.transform.parent = transform;
		starterOb.transform.localPosition = new Vector3(0, 0, -5);
		starterOb.transform.localRotation = Quaternion.identity;
		starterOb.transform.localScale = Vector3.one;
		
		StartCutSceneVoCong vcCutScene = starterOb.GetComponent<StartCutSceneVoCong>();
		yield return StartCoroutine(vcCutScene.PlayCutScene(attacker));
		starterOb.SetActive(false);
	}
	
	public IEnumerator Play(string vocongId, string attacker, string victim, long thuongTon)
	{
		if (skillConfigs == null)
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
		
		// This skill keeps team 1 orientation, so rate stays 1 and nothing is mirrored.
		if (vocongId == "VC_NhatDuongChi")
		{
			this.team2 = false;
		}
		
		if (team2)
		{
			rate = -1;
		}
		
		// Without a config the scene ends here, after the start cut scene has already played.
		if (skillConfig == null)
		{
			yield break;
		}
		
		this.attacker = attacker;
		this.victim = victim;
		damage = thuongTon;
		
		// Spaces become line breaks so each word sits on its own line; TweenTitle later splits the
		// text on these breaks.
		string displayName = ConfigManager.instance.voCongCfgs[vocongId].TenHienThi;
		nameText.text = displayName.Replace(" ", "\n");
		
		JSONObject[] tweenConfigs = skillConfig.GetJSONArray("tweens");
		// Each entry runs as its own coroutine and waits for its own startTime, so entries overlap
		// rather than running in array order.
		foreach (JSONObject tweenConfig in tweenConfigs)
		{
			StartCoroutine(CreateTween(tweenConfig));
		}
		
		JSONObject soundObject = skillConfig.GetJSONObject("sound");
		if (soundObject != null)
		{
			string soundName = soundObject.GetString("name");
			int loop = soundObject.GetInt("loop");
			float startTime = (float) soundObject.GetDouble("startTime");
			float delay = (float) soundObject.GetDouble("delay");
			StartCoroutine(PlaySound(soundName, loop, startTime, delay));
		}
		
		// Keeps the coroutine alive for liveTime seconds, so a caller yielding on Play waits for
		// the scene to finish.
		yield return new WaitForSeconds((float) skillConfig.GetDouble("liveTime"));
	}
	
	/// <summary>
	/// Waits startTime, then plays the clip loop times, waiting delay seconds after each play; a
	/// loop of zero or less plays nothing.
	/// </summary>
	private IEnumerator PlaySound(string name, int loop, float startTime, float delay)
	{
		yield return new WaitForSeconds(startTime);
		for (int i = 0; i < loop; i++)
		{
			NGUITools.PlaySound(GameManager.Instance.GetAudioClip(name));
			yield return new WaitForSeconds(delay);
		}
	}
	
	/// <summary>
	/// The target kind decides the object: particle loads an FX prefab, avatar adds a texture
	/// widget, and skillName and damage reuse the labels. Position, lifetime and the nested tweens
	/// array then apply to whichever object was chosen.
	/// </summary>
	protected IEnumerator CreateTween(JSONObject tweenConfig)
	{	
		float startTime = (float) tweenConfig.GetDouble("startTime");
		yield return new WaitForSeconds(startTime);
		
		string target = tweenConfig.GetString("target");
		GameObject targetObject = null;
		if (target == "particle")
		{
			string name = tweenConfig.GetString("name");
			targetObject = Instantiate(Resources.Load("FX/Prefabs/Skill/" + name) as GameObject) as GameObject;
			targetObject.transform.parent = transform;
			targetObject.transform.localScale = Vector3.one;
			targetObject.transform.localPosition = new Vector3(0, 0, -10);
			// For team2 the particle's y rotation is reflected as 180 minus y, so a prefab at y 30
			// ends at 150, matching the x mirroring done by rate.
			if (team2)
			{
				Vector3 rotate = targetObject.transform.localRotation.eulerAngles;
				targetObject.transform.localRotation = Quaternion.Euler(new Vector3(rotate.x, 180 - rotate.y, rotate.z));
			}
		}
		if (target == "avatar")
		{
			int id = tweenConfig.GetInt("id");
			UITexture avatar = NGUITools.AddWidget<UITexture>(gameObject);
			avatar.shader = tranparenShader;
			// An id of 0 picks the attacker's portrait and any other id picks the victim's; a
			// missing texture falls back to a default portrait.
			string texPath = string.Format("Textures/NhanVatAvatarTo/{0}_ava_to", (id == 0 ? attacker : victim));
			Texture texture = Resources.Load(texPath) as Texture;
			if (texture == null)
			{
				texture = Resources.Load("Textures/NhanVatAvatarTo/NC_Xanh_ava_to") as Texture;
			}
			avatar.mainTexture = texture;
			avatar.MakePixelPerfect();
			avatar.transform.localPosition = new Vector3(0, 0, -20);
			avatar.alpha = (float) tweenConfig.GetDouble("alpha");
			float scale = (float) tweenConfig.GetDouble("scale");
			// A scale of zero or less keeps the size set by MakePixelPerfect.
			if (scale > 0)
			{
				avatar.transform.localScale *= scale;
			}
			targetObject = avatar.gameObject;
		}
		if (target == "skillName")
		{
			targetObject = nameText.gameObject;
			targetObject.SetActive(true);
			string color = tweenConfig.GetString("color");
			// The color value is put in front of the name text as given, and a later TweenTitle in
			// the same entry receives it as part of the first line.
			nameText.text = color + nameText.text;
		}
		if (target == "damage")
		{
			targetObject = damageText.gameObject;
			targetObject.SetActive(true);
			// Shows 0 first; a TweenNumber in this entry then counts up to damage using the same
			// header.
			damageText.text = "[ad5335]Sát Thương\n[-]" + 0;
		}
		
		string posStr = tweenConfig.GetString("position");
		// Without a position the object keeps the placement set above.
		if (posStr != null)
		{
			targetObject.transform.localPosition = ParseVector3(posStr);
		}
		
		float liveTime = (float) tweenConfig.GetDouble("liveTime");
		// A liveTime of zero or less leaves the object alive after the scene.
		if (liveTime > 0)
		{
			Destroy(targetObject, liveTime);
		}
		
		JSONObject[] twConfigs = tweenConfig.GetJSONArray("tweens");
		if (twConfigs != null)
		{
			foreach (JSONObject twConfig in twConfigs)
			{
				string type = twConfig.GetString("type");
				
				// The type string is used as the component class name, and the added component is
				// treated as a UITweener.
				Component twObject = targetObject.gameObject.AddComponent(type) as Component;
				UITweener tween = twObject as UITweener;
				if (tween is TweenPosition)
				{
					((TweenPosition) tween).from = ParseVector3(twConfig.GetString("from"));
					((TweenPosition) tween).to = ParseVector3(twConfig.GetString("to"));
					float loop = (float) twConfig.GetDouble("loop");
					// A positive loop switches to ping-pong and removes the tweener after that
					// many seconds, so here loop is a duration.
					if (loop > 0)
					{
						((TweenPosition) tween).style = UITweener.Style.PingPong;
						Destroy(tween, loop);
					}
				}
				
				if (tween is TweenRotation)
				{
					TweenRotation rotationTween = (TweenRotation) tween;
										
					rotationTween.from = ParseVector3(twConfig.GetString("from"));
					rotationTween.to = ParseVector3(twConfig.GetString("to"));
					float loop = (float) twConfig.GetDouble("loop");
					if (loop > 0)
					{
						// Each finish restarts from the last end angle with a further -120 degrees
						// on z and no delay, so the object spins in steps: 0 to -120, then -120 to
						// -240, and so on.
						UITweener.OnFinished onFinish = delegate(UITweener t) {
							Vector3 prevFrom = rotationTween.to;
							rotationTween.from = rotationTween.to;
							rotationTween.to = rotationTween.to + new Vector3(0, 0, -120);
							rotationTween.delay = 0;
							rotationTween.Reset();
							rotationTween.Play(true);
						};
						tween.onFinished += onFinish.Invoke;
					}
				}
				
				if (tween is TweenAlpha)
				{
					((TweenAlpha) tween).from = (float) twConfig.GetDouble("from");
					((TweenAlpha) tween).to = (float) twConfig.GetDouble("to");
				}
				
				if (tween is TweenScale)
				{
					// From and to are factors of the object's current scale, so 0.5 and 1 on a
					// scale of 2 tween from 1 to 2.
					Vector3 currentScale = targetObject.transform.localScale;
					((TweenScale) tween).from = ((float) twConfig.GetDouble("from")) * currentScale;
					((TweenScale) tween).to = ((float) twConfig.GetDouble("to")) * currentScale;
				}
				
				if (tween is TweenNumber)
				{
					((TweenNumber) tween).from = 0;
					((TweenNumber) tween).to = damage;
					((TweenNumber) tween).header = "[ad5335]Sát Thương\n[-]";
				}
				
				if (tween is TweenTitle)
				{
					((TweenTitle) tween).from = twConfig.GetInt("from");
					((TweenTitle) tween).to = twConfig.GetInt("to");
					((TweenTitle) tween).text = nameText.text.Split('\n');
				}
				
				// Tweens run on real time and are not affected by Time.timeScale.
				tween.ignoreTimeScale = true;
				tween.duration = (float) twConfig.GetDouble("duration");
				tween.delay = (float) twConfig.GetDouble("delay");
				
				JSONObject finish = twConfig.GetJSONObject("finish");
				// On finish, an alpha above zero is applied to the target's UIWidget, and destroy
				// removes the target object.
				if (finish != null)
				{
					float alpha = (float) finish.GetDouble("alpha");
					bool destroy = finish.GetBoolean("destroy");
					UITweener.OnFinished onFinish = delegate(UITweener t) {
						if (alpha > 0)
						{
							targetObject.GetComponent<UIWidget>().alpha = alpha;
						}
						if (destroy)
						{
							Destroy(targetObject);
						}
					};
					tween.onFinished += onFinish.Invoke;
				}
			}
		}
	}
	
	protected void OnTweenFinish(UITweener tweener)
	{
		Destroy(tweener);
	}
	
	/// <summary>
	/// Parses "x y z" or "x y" integers, with z defaulting to -2; x is multiplied by rate, so "100
	/// 50" gives (100, 50, -2), or (-100, 50, -2) for team2.
	/// </summary>
	protected Vector3 ParseVector3(string posStr)
	{
		string[] pieces = posStr.Split(' ');
		if (pieces.Length == 3)
		{
			return new Vector3(int.Parse(pieces[0]) * rate, int.Parse(pieces[1]), int.Parse(pieces[2]));
		}
		
		return new Vector3(int.Parse(pieces[0]) * rate, int.Parse(pieces[1]), -2);
	}
	
	void Update()
	{
	    
	}
}
