/// <summary>
/// Shared by all bots: a flag is true while a camera sees that bot type.
/// </summary>
public class bbool
{
    public static bool knight;
    public static bool ghost;
    public static bool bear;
    public static bool corpse;
}
