/// <summary>
/// Adds nothing to Task: a name, trigger zone and completion flag only.
/// </summary>
public class TriggerTask : Task
{
}
