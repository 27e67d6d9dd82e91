/// <summary>
/// The current profile, made when the class is first used.
/// </summary>
public static class Profiles
{
	public static Profile current = new Profile();
}
