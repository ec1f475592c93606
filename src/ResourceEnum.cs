/// <summary>
/// The types an item on a belt can have.
/// </summary>
public class ResourceEnum
{
    public enum Resource
    {
        Log,
        StrippedLog,
        Plank,
        Twigs
    }
}
