/*
 * The help page or the contact page, whichever SettingsForm chose in the static type before
 * opening it. The back button returns to the settings.
 */
using UnityEngine;

public class HelpForm : BaseForm
{
	public static HelpFormType type = HelpFormType.HelpForm;

	public GameObject helpGroup;
	public GameObject contactGroup;

	public override void OnActive()
	{
		base.OnActive();
		NGUITools.SetActive(helpGroup, type == HelpFormType.HelpForm);
		NGUITools.SetActive(contactGroup, type == HelpFormType.ContactForm);
	}

	public override void OnDeactive()
	{
		base.OnDeactive();
	}

	private void OnBackClick()
	{
		Gm.ActiveForm = FormName.SettingsForm;
	}
}
