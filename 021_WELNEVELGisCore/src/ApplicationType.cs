namespace WELNEVEL.GisCore
{
    /// <summary>
    /// Selects which application variant is running.
    /// </summary>
    public enum ApplicationType
    {
        Admin,
        Operator,
        MapViewer,
        HermesTrace
    }
}
