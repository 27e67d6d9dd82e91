/// <summary>
/// Tutorial and hint switches, both on for a new profile.
/// </summary>
public class ProfileOptions
{
	public bool showTutorial = true;
	public bool showHint = true;
}
