// Stand-in for the Esri ArcGIS Maps SDK: editing features and their attachments; tables keep the edits they are given, service tables send nothing to a server.
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Mapping;

namespace Esri.ArcGISRuntime.Data;

public class Attachment(string name, string contentType, byte[] data)
{
    public string Name { get; } = name;
    public string ContentType { get; } = contentType;
    public long Size => data.Length;

    public Task<Stream> GetDataAsync() => Task.FromResult<Stream>(new MemoryStream(data, false));
}

public partial class Feature
{
    private readonly List<Attachment> _attachments = [];

    public FeatureTable FeatureTable { get; internal set; }

    public Task<Attachment> AddAttachmentAsync(string name, string contentType, byte[] data)
    {
        var attachment = new Attachment(name, contentType, data);
        _attachments.Add(attachment);
        return Task.FromResult(attachment);
    }

    public Task DeleteAttachmentAsync(Attachment attachment)
    {
        _attachments.Remove(attachment);
        return Task.CompletedTask;
    }

    public Task<IReadOnlyList<Attachment>> GetAttachmentsAsync() => Task.FromResult<IReadOnlyList<Attachment>>(_attachments.ToList());

    public void Refresh() { }
}

public partial class FeatureTable
{
    private readonly List<Feature> _editedFeatures = [];

    // No server describes the table, so its geometry type is unknown and it takes no edits from the user.
    public GeometryType GeometryType { get; }
    public bool IsEditable { get; }

    public Feature CreateFeature() => new ArcGISFeature { FeatureTable = this };

    public Task AddFeatureAsync(Feature feature)
    {
        feature.FeatureTable = this;
        _editedFeatures.Add(feature);
        return Task.CompletedTask;
    }

    public Task UpdateFeatureAsync(Feature feature) => Task.CompletedTask;

    public Task DeleteFeatureAsync(Feature feature)
    {
        _editedFeatures.Remove(feature);
        return Task.CompletedTask;
    }

    public Task ApplyEditsAsync() => Task.CompletedTask;
}
