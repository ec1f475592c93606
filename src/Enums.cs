/// <summary>
/// Enums shared by the scripts. An Item below the toolbar size is also its toolbar slot index, so
/// the six buildings come first and None sits at the toolbar size.
/// </summary>
public class Enums
{
    public enum Item
    {
        Belt,
        Cutter,
        Harvester,
        Debarker,
        Trimmer,
        Store,
        None,
        Log,
        Twigs,
        Plank,
        StrippedLog,
        RightTurnBelt,
        LeftTurnBelt
    }

    // None comes first, so a new item or belt has no direction.
    public enum ItemDirection
    {
        None,
        Up,
        Right,
        Down,
        Left
    }

    public enum Managers
    {
        Belt,
        Item,
        Cutter,
        Harvester,
        Debarker,
        Trimmer,
        Tree
    }
}
