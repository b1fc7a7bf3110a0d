/*
 * Replays a list of recorded group battles one after another in a panel created on demand.
 * PlayGame starts at the given index, and each finished game advances to the next record, telling
 * the panel whether either team's name changed. After the last record, or on skip, the panel is
 * destroyed and control returns to the form passed to PlayGame. Then onSkipVisual runs, or without
 * it the match-list popup reopens.
 */
using UnityEngine;
using System.Collections.Generic;

public class TapTheBattleForm : BaseForm {
	
	public UIWidget GameFrame;

	public TapTheBattlePanel replayPanel;
	public System.Action onSkipVisual;
	private List<CapDauTapThe> _battleReplay;
	private int gamePlaying;
	private int _khiThe1;
	private int _khiThe2;

    private FormName m_activeForm = FormName.LienServerForm;
	
	void Awake()
	{
		if (GameFrame == null)
		{
			UIWidget gameFrame = GameObject.Find ("GameFrame").GetComponent<UIWidget>();
			SetGameFrame(gameFrame);
		}
		else
		{
			SetGameFrame (GameFrame);
		}
	}
	
	public void SetGameFrame(UIWidget gameFrame)
	{
		GameFrame = gameFrame;
		UIAnchor[] anchors = this.GetComponentsInChildren<UIAnchor>(true);
        foreach (UIAnchor anc in anchors)
        {
            anc.widgetContainer = gameFrame;
        }
	}
	
	void Start () {
	}
	
	public override void OnActive ()
	{
		base.OnActive ();
		// Hides the shared menu during replay; OnDeactive shows it again.
		Gm.menuGroup.SetActive(false);
	}
	
	public override void OnDeactive ()
	{
		if (replayPanel != null)
		{
			Destroy(replayPanel.gameObject);
			replayPanel = null;
		}
		
		Gm.menuGroup.SetActive(true);
		base.OnDeactive ();
	}
	
	public override void OnLogout ()
	{
		base.OnLogout ();
	}
	
	TapTheBattlePanel InstantiateBattlePanel()
	{
		// Returns the existing panel, so repeated calls never create a second one.
		if (replayPanel != null) { return replayPanel; }

		var obj = (GameObject)Instantiate(Resources.Load("Prefab/GUI/Battle/TapTheBattlePanel"));
		obj.transform.parent = this.transform;
		obj.transform.localScale = Vector3.one;
		obj.transform.localRotation = Quaternion.identity;
		obj.transform.localPosition = Vector3.zero;
		
		replayPanel = obj.GetComponent<TapTheBattlePanel>();
		return replayPanel;
	}
	
	public void PlayGame(List<CapDauTapThe> replayData, int index, int khiThe1, int khiThe2, FormName activeForm = FormName.LienServerForm)
	{
		if (replayPanel == null) { replayPanel = InstantiateBattlePanel(); }
		
		replayPanel.onSkipVisual = OnSkipVisual;
		replayPanel.gameObject.SetActive(true);
		
		gamePlaying = index;
		_battleReplay = replayData;
		_khiThe1 = khiThe1;
		_khiThe2 = khiThe2;

        m_activeForm = activeForm;
		
		// When index is past the end of replayData, nothing plays, but the panel is still shown.
		if (replayData.Count > gamePlaying) {
			replayPanel.SetKetQua(_battleReplay[gamePlaying], khiThe1, khiThe2);
			replayPanel.onGameFinished += OnGameFinished;			
			replayPanel.PlayGame();
		}
	}
	
	public void OnGameFinished()
	{	
		gamePlaying++;
		if (gamePlaying < _battleReplay.Count)
		{
			CapDauTapThe oldGame = _battleReplay[gamePlaying - 1];
			CapDauTapThe game = _battleReplay[gamePlaying];
			
			replayPanel.SetKetQua(game, _khiThe1, _khiThe2);
			
			// Names are compared with the previous record: the same Team1 with a new Team2 passes
			// false, true.
			bool isSwap = oldGame.Team1.Name != game.Team1.Name;
			bool isSwap2 = oldGame.Team2.Name != game.Team2.Name;
			
			replayPanel.PlayGame2(isSwap, isSwap2);
		}
		else
		{
			if (replayPanel != null)
			{
				OnSkipVisual();
			}
		}
	}
	
	private void OnSkipVisual()
	{
		Destroy(replayPanel.gameObject);
		// Nulling the field lets OnDeactive and InstantiateBattlePanel see that the panel is gone.
		replayPanel = null;
			
		Gm.ActiveForm = m_activeForm;		
		if (onSkipVisual != null) { onSkipVisual(); }
		else { LienServerTapTheTranDauPopup.Create(HTTP.Instance.TranDauTapTheResponse, m_activeForm); }
	}
}
