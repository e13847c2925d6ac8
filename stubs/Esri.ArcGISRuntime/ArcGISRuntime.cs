// Stand-in for the Esri ArcGIS Maps SDK: the runtime environment (licence) and time extents.
namespace Esri.ArcGISRuntime;

public static class ArcGISRuntimeEnvironment
{
    private static string _licenseKey;

    public static void SetLicense(string licenseKey) => _licenseKey = licenseKey;
}

public class TimeExtent
{
}

public enum LoadStatus { Loaded, FailedToLoad }

public enum UnitSystem { Metric }
