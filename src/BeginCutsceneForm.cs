/*
 * Plays a scripted intro as a sequence of scenes read from the CutScene JSON config, then hands
 * control to the home form. OnActive runs the setup once, InitCutScene builds the scene prefab and
 * loads the scene array, and SetScene shows one entry: an optional sprite, title and text, a
 * replayed battle with chat popups, or the character selection panel. A black overlay fades out as
 * each scene starts. When a scene's livetime expires the overlay fades back in, and its finish
 * handler advances sceneId and calls SetScene again. sceneId, battleScene and characterScene are
 * shared by these callbacks and by the skip and selection handlers.
 */
using UnityEngine;
using System.Collections;

using LitJson;
using System;
using System.Collections.Generic;

public class BeginCutsceneForm : BaseForm
{
	/// <summary>
	/// Assigned in InitCutScene, so it stays null until the form is first activated.
	/// </summary>
	static public BeginCutsceneForm instance;


	public GameObject characterGroup;   // character selection parent GameObject
	public GameObject cutSceneGroup;    

    public UILabel nhanvat1Name;
    public UILabel nhanvat2Name;
    public UILabel nhanvat3Name;

    public UILabel nhanvat1Desc;
    public UILabel nhanvat2Desc;
    public UILabel nhanvat3Desc;

    public GameObject boquaButton;

    /// <summary>
    /// Keys into ConfigManager.instance.nhanVatCfgs. OnActive reads each character's name and
    /// description with them, and the click handlers send them in the selection request.
    /// </summary>
    static public string NhanVat1Name = "NV_PhongThanhDuong";
    static public string NhanVat2Name = "NV_LenhHoXung";
    static public string NhanVat3Name = "NV_SoLuuHuong";

	GameObject chatPopupPref;	// Battle Chat Popup Pref

	int sceneId = 0;
	/// <summary>
	/// Entries of the "cutscene" array, indexed by sceneId from 0 up to Length - 1.
	/// </summary>
	JSONObject[] jsonData;		// Cutscene data

	// Cutscene gameobjects
	public GameObject background;
	public UISprite sprite;
	public UILabel title;
	public UILabel text;
	public UISprite top;		// top black rect

	public BattleReplayPanel battleReplayPanel;	// Cutscene battle panel

	/// <summary>
	/// Guards OnActive so that activating the form again doesn't rebuild the cutscene group or
	/// restart from scene 0.
	/// </summary>
	bool started = false;

	/// <summary>
	/// Order must match selectedChar, 0 to 2 as set by the three click handlers, because
	/// OnSelectCharacterComplete compares each panel's position with it.
	/// </summary>
	public GameObject[] characterPanels; // Avaiable characters.

	JSONObject[] talks;		// Cutscene battle chat data
	float battleTime;

	/// <summary>
	/// Id of the scene that started a battle or showed character selection, or -1. OnTopTweenFinish
	/// destroys the matching object when it leaves that scene.
	/// </summary>
	int battleScene = -1;
	int characterScene = -1;

	void Start ()
	{
	
	}
	void Update ()
	{
	
	
	}


    //=================================================================
    public override void OnActive()
    {
        base.OnActive();

        if (started)
        {
            return;
        }		

        nhanvat1Name.text   = ConfigManager.instance.nhanVatCfgs[NhanVat1Name].TenHienThi;
        nhanvat1Desc.text   = ConfigManager.instance.nhanVatCfgs[NhanVat1Name].MoTa;

        nhanvat2Name.text   = ConfigManager.instance.nhanVatCfgs[NhanVat2Name].TenHienThi;
        nhanvat2Desc.text   = ConfigManager.instance.nhanVatCfgs[NhanVat2Name].MoTa;

        nhanvat3Name.text   = ConfigManager.instance.nhanVatCfgs[NhanVat3Name].TenHienThi;
        nhanvat3Desc.text   = ConfigManager.instance.nhanVatCfgs[NhanVat3Name].MoTa;

		// InitCutScene shows scene 0 right away, so started is set only once the first scene is
		// running.
		InitCutScene ();
	
		started = true;		
    }

	// Init new cutscene and image
	void InitCutScene()
	{
		instance = this;

		GameObject cutScene = Resources.Load("Prefab/GUI/CutSceneGroup") as GameObject;
		cutSceneGroup = Instantiate(cutScene) as GameObject;
		// The name matters: ShowBattle finds the battle character list by a path that starts with
		// "CutSceneGroup".
		cutSceneGroup.name = "CutSceneGroup";

		cutSceneGroup.transform.parent = this.transform;
		cutSceneGroup.transform.localScale = Vector3.one;

		battleReplayPanel = cutSceneGroup.transform.FindChild("BattlePanel").GetComponent<BattleReplayPanel>();

		sprite = cutSceneGroup.transform.FindChild("ImageGroup/Sprite").GetComponent<UISprite>();

		title = cutSceneGroup.transform.FindChild("Title").GetComponent<UILabel>();
		text = cutSceneGroup.transform.FindChild("Text").GetComponent<UILabel>();

		TextAsset textAsset = Resources.Load("ConfigFile/CutScene") as TextAsset; 
		string textAssetString = textAsset.ToString();
		JSONObject cutSceneJSON = new JSONObject(textAssetString);

		jsonData = cutSceneJSON.GetJSONArray("cutscene");

		sceneId = 0;
		SetScene(sceneId);

	}

	// Set scene id, then load data of the scene
	void SetScene(int id)
	{
		// Image, title and text are each optional. A widget is hidden when its key is missing, so
		// content from the previous scene doesn't linger.
		JSONObject data = jsonData[id];

		// Load cutscene image sprite.
		JSONObject imageObj = data.GetJSONObject("image");
		if(imageObj!=null)
		{
			sprite.gameObject.SetActive(true);
			LoadSpriteObject(imageObj,sprite);
		}else{
			sprite.gameObject.SetActive(false);
		}

		// Cutscene title
		JSONObject titleObj = data.GetJSONObject("title");
		if(titleObj!=null)
		{
			title.gameObject.SetActive(true);
			LoadLabelObject(titleObj,title);
		}else{
			title.gameObject.SetActive(false);
		}

		// Cutscene text
		JSONObject textObj = data.GetJSONObject("text");
		if(textObj!=null)
		{
			text.gameObject.SetActive(true);
			LoadLabelObject(textObj,text);
		}else{
			text.gameObject.SetActive(false);
		}
	
		// Cutscene battle
		JSONObject battleObject = data.GetJSONObject("battle");
		if(battleObject!=null)
		{
            // The battle result comes from a separate config file. The scene's "battle" object
            // supplies only team names and chat talks.
            TextAsset textAsset = Resources.Load("ConfigFile/CutSceneBattle") as TextAsset;
            string data_show_battle = textAsset.ToString();

			if(data_show_battle!=null)
			{
		
				ShowBattle(data_show_battle, battleObject);
				battleScene = id;
			}
		}

		// Should show character select panel?
		bool isSelect = data.GetBoolean("selectcharacter");
		// Once shown, the selection panel is removed only when OnTopTweenFinish leaves this scene.
		if(isSelect)
		{
			characterGroup.SetActive(true);
			characterScene = id;
		}

        // Every scene starts by fading the black overlay from opaque to clear.
        HideTopTween();

		// time to live of this scene. start loading next scene after time to live. 
		float liveTime = (float)data.GetDouble("livetime");
		// A livetime of 0 or less leaves the scene open until something else schedules the move,
		// such as OnSelectCharacterComplete.
		if(liveTime > 0)
		{
			// Passing the current id lets the coroutine detect that the scene changed while it
			// waited.
			StartCoroutine(StartNextScene(sceneId, liveTime));
		}
	}

    // Start black top rect tween
    void HideTopTween()
    {
        top.gameObject.SetActive(true);

        TweenAlpha tween = top.GetComponent<TweenAlpha>();
        tween.from = 1;
        tween.to = 0;
        tween.ignoreTimeScale = false;
        tween.Reset();
        tween.Play(true);

        // The handler is set again on each fade. OnTopTweenFinish tells the two directions apart
        // by the final alpha.
        tween.onFinished = OnTopTweenFinish; 
    }

	void ShowTopTween()
	{
		top.gameObject.SetActive(true);
		
		TweenAlpha tween = top.GetComponent<TweenAlpha>();
		tween.from = 0;
		tween.to = 1;
		tween.ignoreTimeScale = false;
		tween.Reset();
		tween.Play(true);
		
		tween.onFinished = OnTopTweenFinish; 
	}

    // @UnityCallback Top tween finished
    void OnTopTweenFinish(UITweener tweener)
    {        
        // Alpha 0 means a fade-out of the overlay just ended. Otherwise the screen is black and
        // the next scene loads behind it.
        if (top.alpha == 0)
        {
            top.gameObject.SetActive(false);
        }else{
		
				// With 4 scenes, sceneId 2 advances to 3, while at sceneId 3 the form switches to
				// the home form and removes itself.
				if(sceneId < jsonData.Length - 1)
				{		
					// Next Scene!
					if(sceneId == battleScene)
					{
						// Battle and selection objects are destroyed once their scene is left, so
						// they can't show in later scenes.
						Destroy(battleReplayPanel.gameObject);
					}
					
					if(sceneId == characterScene)
					{
						Destroy(characterGroup.gameObject);
					}
					
					sceneId ++;
					SetScene(sceneId);
				}else{
					
					// Reached end of scene. Go to home
					GameManager.Instance.ActiveForm = FormName.HomeForm;
					Destroy(this.gameObject);
				}
		}
    }
	
	/// Start next scene
	IEnumerator StartNextScene(int currentScene, float delay)
	{		
		yield return new WaitForSeconds(delay);		
		// OnBoQuaBtnClick destroys the group on skip, and Unity's null check then stops the
		// delayed fade.
		if(cutSceneGroup == null) yield break;

		// If the scene has moved on, for example scheduled for scene 1 while sceneId is now 2, the
		// fade is dropped so it can't cut the newer scene short.
		if(sceneId == currentScene)
		{
			// Tween Top
			ShowTopTween();
		}
	}

    // Load cutscene image format
    void LoadSpriteObject(JSONObject data, UISprite sprite)
    {
        string spriteName = data.GetString("sprite");

		if(sprite != null)
		{
			sprite.spriteName = spriteName;
		}

        // Alpha is read with GetInt, so only whole numbers reach the widget. Gradual fades go
        // through a twalpha tween.
        sprite.alpha= data.GetInt("alpha");

        string position = data.GetString("position");
        if(position != null)
        {
            sprite.transform.localPosition = ParsePosition(position);
        }

		string scale = data.GetString("scale");
		if(scale!=null)
		{
			// Scale goes through the same "x y" parser, so the z scale becomes -3.
			sprite.transform.localScale = ParsePosition(scale);
		}else{
			// Without a scale, the sprite is sized to its atlas pixels.
			sprite.MakePixelPerfect();
		}

        // Each tween adds its own component, and OnTweenFinish removes it when done.
        JSONObject tweenData = data.GetJSONObject("twalpha");
        if(tweenData != null)
        {
            ApplyTweenAlpha(tweenData, sprite);
        }

        tweenData = data.GetJSONObject("twposition");
        if(tweenData != null)
        {
            ApplyTweenPosition(tweenData, sprite);
        }

        tweenData = data.GetJSONObject("twscale");
        if(tweenData != null)
        {
            ApplyTweenScale(tweenData, sprite);
        }
    }

    // Load cutscene label format
    void LoadLabelObject(JSONObject data, UILabel label)
    {
        label.text = data.GetString("text");
        label.alpha= data.GetInt("alpha");

        string position = data.GetString("position");
        // Unlike sprites, labels need a position string, because ParsePosition splits it with no
        // null check.
        label.transform.localPosition = ParsePosition(position);
        

        JSONObject tweenData = data.GetJSONObject("twalpha");
        if(tweenData != null)
        {
            ApplyTweenAlpha(tweenData, label);
        }
        
        tweenData = data.GetJSONObject("twposition");
        if(tweenData != null)
        {
            ApplyTweenPosition(tweenData, label);
        }
        
        tweenData = data.GetJSONObject("twscale");
        if(tweenData != null)
        {
            ApplyTweenScale(tweenData, label);
        }
    }

    // Apply tween alpha config
    void ApplyTweenAlpha(JSONObject data, UIWidget obj)
    {
        // A new component per call, so tweens from successive scenes on the same widget don't
        // share settings.
        TweenAlpha tween = obj.gameObject.AddComponent<TweenAlpha>();
        tween.from = data.GetInt("from");
        tween.to = data.GetInt("to");
        tween.ignoreTimeScale = false;

        tween.duration = (float)data.GetDouble("duration");
        tween.delay = (float)data.GetDouble("delay");

        tween.onFinished = OnTweenFinish;
    }

    // Apply tween position config
    void ApplyTweenPosition(JSONObject data, UIWidget obj)
    {
        TweenPosition tween = obj.gameObject.AddComponent<TweenPosition>();
        tween.from = ParsePosition(data.GetString("from"));
        tween.to = ParsePosition(data.GetString("to"));

        tween.ignoreTimeScale = false;
        
        tween.duration = (float)data.GetDouble("duration");
        tween.delay = (float)data.GetDouble("delay");

        tween.onFinished = OnTweenFinish;
    }

    // Apply tween scale config
    void ApplyTweenScale(JSONObject data, UIWidget obj)
    {
        TweenScale tween = obj.gameObject.AddComponent<TweenScale>();
        tween.from = ParsePosition(data.GetString("from"));
        tween.to = ParsePosition(data.GetString("to"));

		tween.duration = (float)data.GetDouble("duration");
		tween.delay = (float)data.GetDouble("delay");

        tween.ignoreTimeScale = false;

        tween.onFinished = OnTweenFinish;
    }

    // Parse string format "x y" => Vector3
    Vector3 ParsePosition(string posStr)
    {
        // Integer parts only: "120 -40" gives (120, -40, -3), while "12.5 0" throws a
        // FormatException. Parts after the second are ignored.
        string[] array = posStr.Split(' ');
		Vector3 pos = new Vector3(int.Parse(array[0]),int.Parse(array[1]),-3);
		return pos;
    }

    // @UnityCallback
    void OnTweenFinish(UITweener tweener)
    {
        // Removes only the tween component, not the widget it ran on.
        Destroy(tweener);
    }

	public override void OnDeactive()
	{
		base.OnDeactive();		
	}

	void OnNhanVat1Click()
	{
        SelectNhanVat(NhanVat1Name);
        // selectedChar is set after the request call, in the same order as the characterPanels
        // array.
        selectedChar = 0;
	}
	
    void OnNhanVat2Click()
	{
        SelectNhanVat(NhanVat2Name);
        selectedChar = 1;
	}	
	
	void OnNhanVat3Click()
	{
        SelectNhanVat(NhanVat3Name);
        selectedChar = 2;
	}

    // Select character
    void SelectNhanVat(string codeName)
    {
        // Only sends the request, with its reply going to WaitForSelectStartNhanVat. The panel
        // fade and scene change happen in OnSelectCharacterComplete.
        HTTP.Instance.SelectStartNhanVat(HTTP.Instance.WaitForSelectStartNhanVat, codeName);
    }

    /// <summary>
    /// -1 until a character is clicked. While it is -1, every panel fades out in
    /// OnSelectCharacterComplete.
    /// </summary>
    int selectedChar = -1;


	// Show the cutscene battle replay with its team names and chat data
	public void ShowBattle(string data, JSONObject battleObject)
	{
		battleTime = Time.time;

		battleReplayPanel.gameObject.SetActive (true);
		KetQuaTranDau ketQuaTranDau = JsonMapper.ToObject<KetQuaTranDau> (data);
		battleReplayPanel.SetKetQua (ketQuaTranDau);
		battleReplayPanel.PlayGame (600f);

		battleReplayPanel.transform.FindChild ("Bottom").gameObject.SetActive (false);
		battleReplayPanel.transform.FindChild ("BottomRight").gameObject.SetActive (false);
		battleReplayPanel.transform.FindChild ("BottomLeft").gameObject.SetActive (false);
				
		List<int> pauseIndex = new List<int>();
		List<float> pauseTime = new List<float>();
		// pauseIndex and pauseTime pair by position: 5 with 6, 6 with 4, 7 with 2.5. The panel
		// interprets them.
		pauseIndex.AddRange(new int[]{5, 6, 7});
		pauseTime.AddRange(new float[]{6, 4, 2.5f});;

		battleReplayPanel.pauseIndex = pauseIndex;
		battleReplayPanel.pauseTime = pauseTime;

		string[] team1 = battleObject.GetStringArray("team1");
		string[] team2 = battleObject.GetStringArray("team2");

		string nhanVatPath = "CutSceneGroup/BattlePanel/Center/List";
		Transform nhanVatListObj = this.transform.FindChild(nhanVatPath);
		
		// team2 needs at least as many names as team1, and the list needs at least team1.Length
		// children, or the indexing throws.
		for(int i=0; i<team1.Length; i++)
		{
			Transform child = nhanVatListObj.GetChild(i);
			UILabel team1Name = child.FindChild("BattleNhanVatTrai/Name").GetComponent<UILabel>();
			team1Name.text = team1[i];

			UILabel team2Name = child.FindChild("BattleNhanVatPhai/Name").GetComponent<UILabel>();
			team2Name.text = team2[i];
		}

		// Kept for ShowBattleChatPopup, which does nothing while talks is null.
		talks = battleObject.GetJSONArray("talks");
	}

	/// Show cutscene battle chat popup
	public void ShowBattleChatPopup(int index)
	{
		if(talks != null)
		{
			// Every talk with a matching index starts its own popup, so duplicates all show.
			foreach(JSONObject talk in talks)
			{
				int talkIndex = talk.GetInt("index");
				if (talkIndex == index)
				{					
					StartCoroutine(CreateBattleChatPopup(talk));
				}
			}
		}
	}

	/// create chat popup at specific position. after that, destroy it.
	IEnumerator CreateBattleChatPopup(JSONObject talk)
	{
		float startTime = (float)talk.GetDouble("startTime");
		float liveTime = (float)talk.GetDouble("liveTime");

		int team = talk.GetInt("team");

		yield return new WaitForSeconds(startTime);

		// The prefab is loaded once and reused for later popups.
		if(chatPopupPref == null)
		{
        	chatPopupPref = Resources.Load("Prefab/GUI/BattleChatPopup") as GameObject;
		}

        GameObject chatObj = Instantiate(chatPopupPref) as GameObject;
        chatObj.transform.parent = this.transform;
        chatObj.transform.localScale = Vector3.one;
        // ParseVector3 keeps a third coordinate when one is given, otherwise it uses z -2.
        chatObj.transform.localPosition = ParseVector3(talk.GetString("position"));
        chatObj.GetComponentInChildren<UILabel>().text = talk.GetString("text");

		// The delayed Destroy removes the popup liveTime seconds after it appears.
		Destroy(chatObj, liveTime);
	}

	/// When player selected character
	public void OnSelectCharacterComplete()
	{
		int index = 0;

		foreach(GameObject panel in characterPanels)
		{
			// Colliders on all panels are turned off so that no second pick can be made.
			panel.GetComponentInChildren<BoxCollider>().enabled = false;
			if(index != selectedChar)
			{
				// Panels that weren't chosen fade out over one second, and their tween removes
				// itself when done.
				TweenAlpha tween = panel.AddComponent<TweenAlpha>();
				tween.from = 1.0f;
				tween.to = 0f;
				tween.duration = 1;
				tween.onFinished = OnTweenFinish;
			}
			index ++;
		}

		// cutSceneGroup is null when skip jumped straight to selection. The intro is then over, so
		// the form goes home.
		if(cutSceneGroup != null)
		{
			// Wait until finish character intro cutscene.
			StartCoroutine(StartNextScene(sceneId, 2));
		}else{
			// go to home
			StartCoroutine (ShowHomeForm (2));
		}
	}

	/// create a home form after delay
	IEnumerator ShowHomeForm(float delay)
	{
		yield return new WaitForSeconds(delay);
					
		// Unity defers Destroy to the end of the frame, so the next line still runs.
		Destroy(this.gameObject);		
		GameManager.Instance.ActiveForm = FormName.HomeForm;	
	}

    protected Vector3 ParseVector3(string posStr)
    {
        string[] array = posStr.Split(' ');
        // "10 20 5" gives (10, 20, 5), while "10 20" gives (10, 20, -2). Four or more parts use
        // the first two with z -2.
        if (array.Length == 3)
        {
            return new Vector3(int.Parse(array[0]), int.Parse(array[1]), int.Parse(array[2]));
        }
        else
        {
            return new Vector3(int.Parse(array[0]), int.Parse(array[1]), -2);            
        }
    }

    void OnClick()
    {
        // Any click on the form reveals the skip button.
        boquaButton.SetActive(true);
    }

    public void OnBoQuaBtnClick()
    {
		// Skip always lands on character selection first. It goes home only once the selection
		// group has been destroyed after a pick.
		if(this.characterGroup != null)
		{
			if(this.characterGroup.activeSelf)
			{
				MessagePopup.Create ("Hãy chọn nhân vật trước khi bỏ qua");
				return;
			}else{
				// Show Character Selection Form
				this.characterGroup.SetActive(true);
			}
		}else{
			StartCoroutine (ShowHomeForm (0));
		}		

		if(this.cutSceneGroup != null)
		{
			// Destroying the group also ends pending StartNextScene coroutines, which check it for
			// null.
			Destroy (this.cutSceneGroup.gameObject);
		}
		
		// The overlay tween is halted and cleared, so no OnTopTweenFinish advances a scene that no
		// longer exists.
		TweenAlpha tween = top.GetComponent<TweenAlpha>();		
		tween.enabled = false;
		top.alpha = 0;

		boquaButton.SetActive(false);
    }
}
