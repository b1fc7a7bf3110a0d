/*
 * Shows a single yes/no dialog with caller-given texts and an optional action for each button.
 * Create replaces any open dialog and passes everything to Set. Either button runs its action, if
 * one was given, and then destroys the dialog.
 */
using System;

using UnityEngine;

public class MessageYNPopup : MonoBehaviour
{
	public static	MessageYNPopup	instance	= null;
	public	UILabel	messageLabel;
	public	UILabel	yesLabel;
	public	UILabel	noLabel;
	
	/// <summary>
	/// Set assigns both fields; either may be null, which means that button only closes the dialog.
	/// </summary>
	public Action	OnYesBtnClick;
	public Action	OnNoBtnClick;
	
	public static void Release()
	{
		if (instance != null)
		{
			GameObject.Destroy(instance.gameObject);
			instance = null;
		}
	}
	
	public static void Create(string message, string yesBtnText, string noBtnText, Action yesAction, Action noAction = null)
	{
		Release();
		instance = ((GameObject)GameObject.Instantiate(Resources.Load("Prefab/GUI/Popup/MessageYNPopup"))).GetComponent<MessageYNPopup>();
		instance.transform.parent = GameManager.Instance.popupRoot.transform;
		instance.transform.localScale = new Vector3(1f, 1f, 1f);
		instance.transform.localPosition = new Vector3(0, 0, -100);
		instance.Set(message, yesBtnText, noBtnText, yesAction, noAction);
	}
	
	public void Set(string message, string yesBtnText, string noBtnText, Action yesAction, Action noAction)
	{
		messageLabel.text = message;
		yesLabel.text = yesBtnText;
		noLabel.text = noBtnText;
		OnYesBtnClick = yesAction;
		OnNoBtnClick = noAction;
	}
	
	void YesBtnClick()
	{
		// The action runs before Release, so while it runs, instance still refers to this dialog.
		if (OnYesBtnClick != null) OnYesBtnClick();
		if (instance == this) Release();
	}
	void NoBtnClick()
	{
		if (OnNoBtnClick != null) OnNoBtnClick();
		if (instance == this) Release();
	}
}
