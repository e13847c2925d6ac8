namespace WELNEVEL.GisCore.ScrutorInterfaces
{
    /// <summary>
    /// Marker: ScanCustomized registers the class as a singleton under itself and all its interfaces.
    /// </summary>
    public interface ISingletonService
    {
    }
}
