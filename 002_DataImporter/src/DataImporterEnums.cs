namespace DataImporter
{
    /// <summary>
    /// Units of the auto-check interval.
    /// </summary>
    public enum IntervalUnits
    {
        Seconds,
        Minutes,
        Hours
    }

    /// <summary>
    /// What becomes of a stats file once it is imported.
    /// </summary>
    public enum FileDispositionTypes
    {
        MoveToDirectory,
        Delete,
        RenameToExtension
    }
}
