namespace Net.DalbeTor.SOLLETIX.Datapage.HelperLib.Features2D
{
    /// <summary>
    /// The three coordinate planes through the origin, used as mirror planes.
    /// </summary>
    public enum CorrdsPlane
    {
        XOY,
        XOZ,
        YOZ
    }
}
