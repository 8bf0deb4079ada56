namespace Net.DalbeTor.SOLLETIX.Datapage.HelperLib.Features2D
{
    /// <summary>
    /// How a piece was joined to a polyline: not at all; START: the piece follows the
    /// polyline's last point; END: the piece goes before its first point.
    /// </summary>
    public enum EMergePosition
    {
        NOT_MERGED,
        MERGE_POLYLINE_START,
        MERGE_POLYLINE_END
    }
}
