// Stand-in for the Esri ArcGIS Maps SDK: geoprocessing tasks and jobs; no service is asked, so a started job reports that it failed.
using Esri.ArcGISRuntime.Data;
using Esri.ArcGISRuntime.Geometry;

namespace Esri.ArcGISRuntime.Tasks.Geoprocessing;

public enum GeoprocessingExecutionType { AsynchronousSubmit }

public abstract class GeoprocessingParameter { }

public class GeoprocessingFeatures(FeatureTable features) : GeoprocessingParameter
{
    public FeatureTable Features { get; } = features;
}

public class GeoprocessingString(string value) : GeoprocessingParameter
{
    public string Value { get; } = value;
}

public class GeoprocessingDouble(double value) : GeoprocessingParameter
{
    public double Value { get; } = value;
}

public class GeoprocessingLinearUnit(double value) : GeoprocessingParameter
{
    public double Value { get; } = value;
}

public class GeoprocessingParameters(GeoprocessingExecutionType executionType)
{
    public GeoprocessingExecutionType ExecutionType { get; } = executionType;
    public SpatialReference OutputSpatialReference { get; set; }
    public IDictionary<string, GeoprocessingParameter> Inputs { get; } = new Dictionary<string, GeoprocessingParameter>();
}

public class GeoprocessingJob(GeoprocessingParameters parameters)
{
    public GeoprocessingParameters Parameters { get; } = parameters;
    public JobStatus Status { get; private set; }
    // No server takes the job, so it gets no id.
    public string ServerJobId { get; }

    public event EventHandler<JobStatus> StatusChanged;

    // The failure is reported after Start returns, on the starter's synchronization context when it has one.
    public void Start()
    {
        Status = JobStatus.Started;
        var context = SynchronizationContext.Current;
        void Fail() => StatusChanged?.Invoke(this, Status = JobStatus.Failed);
        if (context != null) context.Post(_ => Fail(), null);
        else Task.Run(Fail);
    }

    public Task<bool> CancelAsync() => Task.FromResult(true);
}

public class GeoprocessingTask
{
    private GeoprocessingTask(Uri url) => Url = url;

    public Uri Url { get; }

    public static Task<GeoprocessingTask> CreateAsync(Uri url) => Task.FromResult(new GeoprocessingTask(url));

    public GeoprocessingJob CreateJob(GeoprocessingParameters parameters) => new(parameters);
}
