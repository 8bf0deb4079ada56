namespace DBHandler
{
    /// <summary>
    /// The database engines the suite can store its data in.
    /// </summary>
    public enum DPDatabaseType
    {
        SQLServer,
        PostgreSQL
    }
}
