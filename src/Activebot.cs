/// <summary>
/// Shared by all bots: a set flag makes its bot type press on toward the office. botcontroller sets
/// it, light and replay clear it.
/// </summary>
public class Activebot
{
    public static bool knight;
    public static bool ghost;
    public static bool bear;
    public static bool corpse;
}
