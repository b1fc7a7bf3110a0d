/*
 * Plays a list of Black-Wood-Cliff battles one after another in a HacMocNhaiBattlePanel: the
 * first from the start, each later one as the next wave. After the last one, or on skip, the
 * panel goes and the player returns: to ThieuLamForm with the rewards of the Shaolin run when
 * attacking there, else to HacMocNhaiForm.
 */
using UnityEngine;
using System.Collections.Generic;

public class HacMocNhaiBattleForm : BaseForm
{
	public HacMocNhaiBattlePanel replayPanel;

	private List<HTTPHacMocNhaiBattleResponse.HTTPHacMocNhaiBattle> _battles;
	private int gamePlaying;
	private bool _isAttacker;
	private HTTPDanhThieuLamResponse _thieuLam;

	public override void OnActive()
	{
		base.OnActive();
		// Hides the shared menu during replay; OnDeactive shows it again.
		Gm.menuGroup.SetActive(false);
	}

	public override void OnDeactive()
	{
		if (replayPanel != null)
		{
			Destroy(replayPanel.gameObject);
			replayPanel = null;
		}
		Gm.menuGroup.SetActive(true);
		base.OnDeactive();
	}

	private HacMocNhaiBattlePanel InstantiateBattlePanel()
	{
		// A panel the scene hands over gets the same callbacks as one made here.
		if (replayPanel != null)
		{
			replayPanel.onGameFinished -= OnGameFinished;
			replayPanel.onGameFinished += OnGameFinished;
			replayPanel.onSkipVisual = OnSkipVisual;
			return replayPanel;
		}

		GameObject obj = (GameObject)Instantiate(Resources.Load("Prefab/GUI/Battle/HacMocNhaiBattlePanel"));
		obj.transform.parent = this.transform;
		obj.transform.localScale = Vector3.one;
		obj.transform.localRotation = Quaternion.identity;
		obj.transform.localPosition = Vector3.zero;

		replayPanel = obj.GetComponent<HacMocNhaiBattlePanel>();
		replayPanel.onGameFinished += OnGameFinished;
		replayPanel.onSkipVisual = OnSkipVisual;
		return replayPanel;
	}

	public void PlayGame(List<HTTPHacMocNhaiBattleResponse.HTTPHacMocNhaiBattle> battles, bool isAttacker, HTTPDanhThieuLamResponse thieuLam = null)
	{
		_battles = battles;
		_isAttacker = isAttacker;
		_thieuLam = thieuLam;
		gamePlaying = 0;

		if (_battles == null || _battles.Count == 0)
		{
			OnSkipVisual();
			return;
		}

		InstantiateBattlePanel();
		replayPanel.gameObject.SetActive(true);
		replayPanel.SetKetQua(_battles[0]);
		replayPanel.PlayGame();
	}

	private void OnGameFinished()
	{
		gamePlaying++;
		if (gamePlaying < _battles.Count)
		{
			replayPanel.SetKetQua(_battles[gamePlaying]);
			replayPanel.PlayGame2();
		}
		else
		{
			OnSkipVisual();
		}
	}

	private void OnSkipVisual()
	{
		if (replayPanel != null)
		{
			Destroy(replayPanel.gameObject);
			replayPanel = null;
		}

		if (_isAttacker)
		{
			Gm.ActiveForm = FormName.ThieuLamForm;
			if (_thieuLam != null)
			{
				ThieuLamForm form = Gm.FormDictionary[FormName.ThieuLamForm] as ThieuLamForm;
				form.SyncWithNetworkData(_thieuLam.UpdateXongPhaResponse);
				if (_thieuLam.PhanThuong != null && _thieuLam.PhanThuong.PhanThuongList.Count > 0)
				{
					DanhSachPhanThuongPopup.Create("Phần thưởng", "Chúc mừng chưởng môn nhận được:", _thieuLam.PhanThuong);
				}
			}
		}
		else
		{
			Gm.ActiveForm = FormName.HacMocNhaiForm;
		}
	}
}
