namespace Game7
{
    /// <summary>
    /// The table of a room: 24, 36 or 50 balls.
    /// </summary>
    public enum enTableType
    {
        T24,
        T36,
        T50,
    }

    /// <summary>
    /// The table's layout. The horizontal one keeps a data page open beside the table.
    /// </summary>
    public enum enSceneStatus
    {
        VerticalScreen,
        HorizontalScreen,
    }
}
