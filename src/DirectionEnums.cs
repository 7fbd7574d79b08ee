/// <summary>
/// A vertical direction, with None (value 0) as the default.
/// </summary>
public static class DirectionEnums
{
    public enum DirectionId
    {
        None,
        Up,
        Down,
    }
}
