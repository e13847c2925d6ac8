// Stand-in for the Esri ArcGIS Maps SDK: the runtime environment (licence) and time extents.
namespace Esri.ArcGISRuntime;

public static class ArcGISRuntimeEnvironment
{
    public static string LicenseKey { get; private set; }

    public static void SetLicense(string licenseKey) => LicenseKey = licenseKey;
}

public class TimeExtent
{
}

public enum LoadStatus { Loaded, FailedToLoad }

public enum UnitSystem { Metric }
