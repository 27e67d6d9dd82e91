/// <summary>
/// A player profile; only its options are held here.
/// </summary>
public class Profile
{
	public ProfileOptions options = new ProfileOptions();
}
