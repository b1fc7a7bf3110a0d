/// <summary>
/// Picks HelpForm's page: the help group or the contact group.
/// </summary>
public enum HelpFormType
{
	HelpForm = 0,
	ContactForm,
}
