/*
 * Keeps a caller-owned collection of map features in step with a feature source that subclasses
 * supply through four lookup hooks: by id, by map extent, all at once, and by a list of embedded
 * ids. The reload paths first query the source and then reconcile the collection with the result.
 * Features missing from the result are removed, and found features whose Id is not yet held are
 * added. Extent and full reloads share one cancellation source, and Cancel aborts whichever extent
 * query is running. Every reload catches and logs its own exceptions, so callers never see a
 * failed query.
 */
using GisPublicContracts.IntegrationDTOs.GeometryDTO;
using Microsoft.Extensions.Logging;

using WELNEVEL.Commons.EsriUtils.PointDataCollections;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace WELNEVEL.OrGISPlugin.Model.IkisFeatures;

public abstract class IkisDaoBase(OrModel orModel, OrGISPluginProperties properties) : IIkisDao
{
    private static readonly ILogger<IkisDaoBase> Logger = WELNEVEL.GisCore.LogHelpers.ApplicationLogging.CreateLogger<IkisDaoBase>();

    /// <summary>
    /// Gates every reload. While false, the reloads leave the collection as it is, apart from the
    /// forced clear.
    /// </summary>
    private bool _isConnected;

    /// <summary>
    /// Replaced on each extent or full reload, after the previous one has been cancelled, so only
    /// the most recent extent query can still finish with a live token.
    /// </summary>
    private CancellationTokenSource _cts;

    protected OrModel OrModel { get; set; } = orModel;

    protected OrGISPluginProperties Properties { get; private set; } = properties;

    protected abstract Task<List<MapFeature>> FindById(long id);
    protected abstract Task<List<MapFeature>> FindInExtent(double x1, double y1, double x2, double y2, CancellationToken token);
    protected abstract Task<List<MapFeature>> FindAll();
    protected abstract Task<List<MapFeature>> LoadEmbedded(List<long> ids);

    public string Filter { get; set; }
    protected virtual bool IsConnected
    {
        get => _isConnected;
        set => _isConnected = value;
    }

    public virtual void CreateNew(Point pnt)
    {
        throw new NotSupportedException();
    }
    public virtual void CreateNew(Point pnt, long id)
    {
        throw new NotSupportedException();
    }

    public void Cancel()
    {
        if (_cts != null)
        {
            _cts.Cancel();
        }
    }
    /// <summary>
    /// Merges features from the embedded-ids hook without creating duplicates. A returned feature
    /// whose Id is already in the collection is skipped, and a null result adds nothing.
    /// </summary>
    public async Task LoadEmbedded(IMapCollection<MapFeature> handledFeatures, List<long> ids)
    {
        List<MapFeature> result = await LoadEmbedded(ids);
        if (result != null)
        {
            foreach (var mapFeature in result)
            {
                if (handledFeatures.FirstOrDefault(x => x.Id == mapFeature.Id) == null)
                {
                    handledFeatures.Add(mapFeature);
                }
            }
        }
    }

    /// <summary>
    /// Empties the collection but keeps the first feature with Id 0, if there is one, so a feature
    /// that has not been saved yet survives a forced reload.
    /// </summary>
    public void Clear(IMapCollection<MapFeature> handledFeatures)
    {
        MapFeature tmpFeature = handledFeatures.FirstOrDefault(p => p.Id == 0);
        handledFeatures.Clear();
        if (tmpFeature != null)
        {
            handledFeatures.Add(tmpFeature);
        }
    }

    /// <summary>
    /// Temporary features are matched by TmpId, not Id. An unknown id does nothing.
    /// </summary>
    public void RemoveTemp(IMapCollection<MapFeature> handledFeatures, long id)
    {
        var removeFeature = handledFeatures.FirstOrDefault(p => p.TmpId.Equals(id));
        if (removeFeature != null) { handledFeatures.Remove(removeFeature); };
    }

    /// <summary>
    /// Changes the geometry in place on the held DTO instead of replacing the feature, so bindings
    /// to that feature stay attached.
    /// </summary>
    public void MoveTemp(IMapCollection<MapFeature> handledFeatures, long id, Geometry newGeometry)
    {
        MapFeature mapFeature = handledFeatures.FirstOrDefault(p => p.TmpId.Equals(id));
        if (mapFeature is not null)
        {
            mapFeature.DynamicFeature.Geometry = newGeometry;
        }
    }

    /// <summary>
    /// Reconciles the collection with the features found in the given rectangle. The scale value is
    /// only logged. Example: the collection holds Ids {1, 2, 0}, the query finds {2, 3}, and
    /// DrawTempFeatures is true. Id 1 is removed, 0 is kept, and 3 is added, giving {2, 0, 3}.
    /// </summary>
    public async Task ReloadAsync(IMapCollection<MapFeature> handledFeatures, double xMin, double yMin, double xMax, double yMax, double scale, bool force = false)
    {
        Logger.LogDebug("+ scale:{0}, force:{1}", scale, force);
        // The clear happens before the connection check, so a forced reload while disconnected
        // still leaves only the Id-0 feature.
        if (force)
        {
            Clear(handledFeatures);
        }

        try
        {
            List<MapFeature> foundFeatures = null;
            if (IsConnected)
            {
                // Cancelling the earlier token makes a slower, outdated extent query end with
                // TaskCanceledException, which the catch below logs as a warning.
                if (_cts != null)
                {
                    _cts.Cancel();
                }
                _cts = new CancellationTokenSource();
                foundFeatures = await FindInExtent(xMin, yMin, xMax, yMax, _cts.Token);
            }

            // A null result, whether from being disconnected or from the hook, keeps the
            // collection unchanged. An empty list instead removes everything except the protected
            // temporary features.
            if (foundFeatures == null)
            {
                return;
            }

            var removeFeatures = handledFeatures.Where(t => foundFeatures.FirstOrDefault(p => t.Id == p.Id) == null).ToList();
            foreach (var feature in removeFeatures)
            {
                // When temporary features are drawn, Id 0 marks one that is absent from the source
                // by design, so it must not be pruned.
                if (!OrModel.DrawTempFeatures || feature.Id != 0)
                {
                    handledFeatures.Remove(feature);
                }
            }

            removeFeatures.Clear();
            List<MapFeature> addFeatures;
            // If the collection is empty, every found feature is new, which skips the nested
            // lookup. That lookup is quadratic in the two counts.
            if (handledFeatures.Count == 0)
            {
                addFeatures = foundFeatures;
            }
            else
            {
                addFeatures = foundFeatures.Where(t => handledFeatures.FirstOrDefault(p => t.Id == p.Id) == null).ToList();
            }

            foreach (var newFeature in addFeatures)
            {
                handledFeatures.Add(newFeature);
            }

            Logger.LogDebug("handledFeatures cnt={0}", handledFeatures.Count);
        }
        catch (Exception exc)
        {
            if (exc is TaskCanceledException canceledException)
            {
                Logger.LogWarning("TaskCanceledException");
            }
            else
            {
                Logger.LogError(exc, exc.Message);
            }
        }
        Logger.LogDebug("-");
    }

    /// <summary>
    /// Refreshes a single feature. It adds the first match if the feature is not held yet, or
    /// otherwise copies the new DTO into the existing object through Update. An empty or null
    /// lookup leaves the collection untouched.
    /// </summary>
    public async void ReloadAsync(IMapCollection<MapFeature> handledFeatures, long featureId)
    {
        Logger.LogDebug("+");
        try
        {
            List<MapFeature> foundFeatures = IsConnected ? await FindById(featureId) : null;
            if (foundFeatures == null || foundFeatures.Count < 1)
            {
                return;
            }

            var updatedFeature = foundFeatures.First();
            var handledFeature = handledFeatures.FirstOrDefault(p => p.Id == featureId);
            if (handledFeature == null)
            {
                handledFeatures.Add(updatedFeature);
                Logger.LogDebug("added");
            }
            else
            {
                handledFeature.Update(updatedFeature.DynamicFeature);
                Logger.LogDebug("update");
            }
        }
        catch (Exception exc)
        {
            if (exc is TaskCanceledException canceledException)
            {
                Logger.LogWarning("TaskCanceledException");
            }
            else
            {
                Logger.LogError(exc, exc.Message);
            }
        }
        Logger.LogDebug("-");
    }

    /// <summary>
    /// Same reconciliation as the extent reload, but against every feature the source returns.
    /// </summary>
    public async Task ReloadAsync(IMapCollection<MapFeature> handledFeatures, bool force = false)
    {
        Logger.LogDebug("+ force:{0}", force);
        if (force)
        {
            Clear(handledFeatures);
        }

        try
        {
            List<MapFeature> foundFeatures = null;
            if (IsConnected)
            {
                if (_cts != null)
                {
                    _cts.Cancel();
                }
                _cts = new CancellationTokenSource();
                foundFeatures = await FindAll();
            }

            if (foundFeatures == null)
            {
                return;
            }

            var removeFeatures = handledFeatures.Where(t => foundFeatures.FirstOrDefault(p => t.Id == p.Id) == null).ToList();
            foreach (var feature in removeFeatures)
            {
                if (!OrModel.DrawTempFeatures || feature.Id != 0)
                {
                    handledFeatures.Remove(feature);
                }
            }

            removeFeatures.Clear();
            List<MapFeature> addFeatures;
            if (handledFeatures.Count == 0)
            {
                addFeatures = foundFeatures;
            }
            else
            {
                addFeatures = foundFeatures.Where(t => handledFeatures.FirstOrDefault(p => t.Id == p.Id) == null).ToList();
            }

            foreach (var newFeature in addFeatures)
            {
                handledFeatures.Add(newFeature);
            }

            Logger.LogDebug("handledFeatures cnt={0}", handledFeatures.Count);
        }
        catch (Exception exc)
        {
            if (exc is TaskCanceledException canceledException)
            {
                Logger.LogWarning("TaskCanceledException");
            }
            else
            {
                Logger.LogError(exc, exc.Message);
            }
        }
        Logger.LogDebug("-");
    }
}
