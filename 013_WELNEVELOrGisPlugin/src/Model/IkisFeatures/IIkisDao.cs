/*
 * Data access for a feature source that fills an IMapCollection: reload by map extent and scale,
 * by one feature id, or wholesale, optionally forced, and load embedded features by id. It also
 * creates new features at a point, removes or moves temporary ones, holds a filter string and can
 * cancel loading.
 */
using Esri.ArcGISRuntime.Data;
using GisPublicContracts.IntegrationDTOs.GeometryDTO;
using System.Collections.Generic;
using System.Threading.Tasks;
using WELNEVEL.Commons.EsriUtils.PointDataCollections;

namespace WELNEVEL.OrGISPlugin.Model.IkisFeatures;

public interface IIkisDao
{
    public string Filter { get; set; }
    public Task ReloadAsync(IMapCollection<MapFeature> handledFeatures,
        double xMin, double yMin, double xMax, double yMax, double scale, bool force = false);

    public void ReloadAsync(IMapCollection<MapFeature> handledFeatures, long featureId);

    public Task ReloadAsync(IMapCollection<MapFeature> handledPegasFeatures, bool force = false);

    public void CreateNew(Point pnt);
    public void CreateNew(Point pnt, long id);

    public void RemoveTemp(IMapCollection<MapFeature> handledFeatures, long id);

    public void MoveTemp(IMapCollection<MapFeature> handledFeatures, long id, Geometry newGeometry);

    void Cancel();
    Task LoadEmbedded(IMapCollection<MapFeature> handledFeatures, List<long> ids);
}
