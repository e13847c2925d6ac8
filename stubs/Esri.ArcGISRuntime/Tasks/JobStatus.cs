// Stand-in for the Esri ArcGIS Maps SDK: the states a server job reports.
namespace Esri.ArcGISRuntime.Tasks;

public enum JobStatus { Started, Succeeded, Failed }
