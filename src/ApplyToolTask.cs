/// <summary>
/// A task done when its named tool is applied to the zone.
/// </summary>
public class ApplyToolTask : Task
{
	public string tool;
}
