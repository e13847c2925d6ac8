/*
 * Decides which notices to show for the current incident and displays them in a map callout.
 * Invoke stores the latest position objects and triggers a throttle timer. The timer's callback,
 * EvaluateNotice, takes the first incident, queries every configured feature layer and SQL query
 * around its point, and drops results already confirmed for that incident. It then fills
 * HandledResults, shows the callout and plays the distinct sounds. OnImportsSatisfied must run
 * before Invoke, because it resolves the model, map and properties and creates the timer. The
 * configuration lists stay empty until the properties raise CommonPropertiesUpdated.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Media;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Esri.ArcGISRuntime.Data;
using Esri.ArcGISRuntime.Geometry;
using WELNEVEL.AutoNoticePlugin.Model;
using WELNEVEL.Commons.Utils.ThrottleTimer;
using WELNEVEL.Commons.Utils.WPF;
using WELNEVEL.GisCore.InfoSqlUtils;
using WELNEVEL.GisCore.InfoSqlUtils.Model;
using WELNEVEL.GisCore.PluginInterfaces;
using WELNEVEL.GisCore.PluginInterfaces.Map;
using WELNEVEL.GisCore.PluginInterfaces.Models;
using WELNEVEL.GisCore.ScrutorInterfaces;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using WELNEVEL.Commons.Utils.TemplateResolver;

namespace WELNEVEL.AutoNoticePlugin;

public class AutoNoticeViewModel : IPartImportsSatisfiedNotification, INotifyPropertyChanged,IAutoNotice
{
    
    public AutoNoticeModel Model { get; private set; }
    
    private readonly IServiceProvider _serviceProvider;
    /// <summary>
    /// This is null until OnImportsSatisfied runs, and it is replaced on each settings update.
    /// </summary>
    private ThrottleTimer _throttleTimer;
    private IMapPlugin _mapPlugin;
    /// <summary>
    /// The last incident evaluated. It lets a repeat with the same Id and coordinates be skipped,
    /// and it is the incident OkCmd confirms results for.
    /// </summary>
    private PositionObject? _lastPositionObject;
    // Stores confirmed results as (IncidentId, ResultId, Description) so they are not shown again for the same incident
    private readonly List<(long IncidentId, int ResultId, string Description)> _confirmed = new();
    /// <summary>
    /// The latest list passed to Invoke. It is read only when the timer callback runs, so the most
    /// recent assignment is the one evaluated.
    /// </summary>
    private List<PositionObject>? _positionObjects;
    

    /// <summary>
    /// The results shown in the callout. EvaluateNotice changes this collection only through the
    /// dispatcher.
    /// </summary>
    public ObservableCollection<AutoNoticeResult> HandledResults { get; } = new();

    
    public ObservableCollection<string> HandledSqlResults { get; } = new();

    public AutoNoticeViewModel(IServiceProvider serviceProvider)
    {
        _serviceProvider = serviceProvider;
        _sqlInfoDbLoader = new SqlInfoDbLoader();
    }
    
    public void OnImportsSatisfied()
    { 
        Model = _serviceProvider.GetService<AutoNoticeModel>();
        _mapPlugin = _serviceProvider.GetService<IMapPlugin>();
        _properties = _serviceProvider.GetService<AutoNoticePluginProperties>();
        // Subscribing here means every later settings update rebuilds the configuration lists and
        // the timer.
        _properties.CommonPropertiesUpdated += PropertiesUpdated;
        _throttleTimer = new ThrottleTimer(_properties.QueryThrottleTime, async () =>
        {
            await EvaluateNotice();
        });
        // The ribbon toggle turns the notices on and off.
        (_serviceProvider.GetService<MenuItems.AutoNoticeToggleButton>()?.Control as Telerik.Windows.Controls.RadRibbonToggleButton)?.SetBinding(
            System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty,
            new System.Windows.Data.Binding(nameof(AutoNoticePluginProperties.EnabledAutoNotice)) { Source = _properties, Mode = System.Windows.Data.BindingMode.TwoWay });
    }

    /// <summary>
    /// Copies the configured features and SQL queries into the model, replacing any earlier
    /// contents. It then cancels the old throttle timer and creates a new one so that a changed
    /// QueryThrottleTime takes effect. The value 500 is used only when no properties were resolved.
    /// </summary>
    private void PropertiesUpdated()
    {
        Model.FeatureCollection.Clear();
        Model.SqlCollection.Clear();
        if (_properties?.Features != null)
        {
            foreach (var featureInfo in _properties.Features)
            {
                Model.FeatureCollection.Add(featureInfo);
            }
        }

        if (_properties?.Sqls != null)
        {
            foreach (var sqlInfo in _properties.Sqls)
            {
                Model.SqlCollection.Add(sqlInfo);
            }
        }
        _throttleTimer.Cancel();
        _throttleTimer = new ThrottleTimer(_properties?.QueryThrottleTime??500, async () =>
        {
            await EvaluateNotice();
        });
    }

    public event PropertyChangedEventHandler? PropertyChanged;
    private readonly SqlInfoDbLoader _sqlInfoDbLoader;
    private ICommand _okCmd;
    private AutoNoticePluginProperties? _properties;
    /// <summary>
    /// The classification value that fire-only feature and SQL configurations require.
    /// </summary>
    private const long FireClassification = 3100;

    /// <summary>
    /// Only stores the list. The evaluation itself is left to the throttle timer, which calls
    /// EvaluateNotice.
    /// </summary>
    public void Invoke(List<PositionObject> positionObjects)
    {
        _positionObjects = positionObjects;
        _throttleTimer.Invoke();
    }

    private async Task EvaluateNotice()
    {
        // Only the first object of type Incident is used, and null entries are tolerated. For
        // example, a list [non-incident, incident A, incident B] evaluates incident A only.
        var positionObject = _positionObjects?.FirstOrDefault(o => o?.Type == PositionObjectType.Incident);

        if (positionObject is null || !_properties.EnabledAutoNotice)
        {
            _mapPlugin.HideCallout();            
            // Clearing this means the next incident is evaluated afresh instead of being skipped,
            // even if it is the same one at the same point.
            _lastPositionObject = null;
            return;
        }
        // If the selected incident/point hasn't changed, do nothing (no need to re-evaluate or hide callout)
        if (_lastPositionObject?.Id == positionObject.Id &&
            _lastPositionObject?.Point?.X == positionObject.Point?.X &&
            _lastPositionObject?.Point?.Y == positionObject.Point?.Y)
        {
            return;
        }
        
        // Update last processed position and proceed with evaluation
        _lastPositionObject = positionObject;
        // Feature-layer results come first, then SQL results. The two evaluations run one after
        // the other, not in parallel.
        var results = new List<AutoNoticeResult>();

        // Feature layers evaluation (uses MapPoint)
        var flResults = await EvaluateFeatureLayers(positionObject);
        results.AddRange(flResults ?? new List<AutoNoticeResult>());

        // SQL queries evaluation
        var sqlResults = await EvaluateSqlQueries(positionObject);
        results.AddRange(sqlResults ?? new List<AutoNoticeResult>());
        // With nothing found, an existing callout is hidden and its results cleared.
        if (results.Count == 0 && HandledSqlResults.Count == 0)
        {
            _mapPlugin.HideCallout();
            Application.Current.Dispatcher.Invoke(() => HandledResults.Clear());
            return;
        }

        // Filter out already confirmed results for this specific incident
        if (positionObject.Id.HasValue)
        {
            long incidentId = positionObject.Id.Value;
            // Tuple equality compares all three parts, so a result is hidden only if both its Id
            // and its Description match a confirmation for this incident. SQL results all carry Id
            // 0, so for them the Description decides. Without an incident Id nothing is filtered.
            results = results.Where(r => !_confirmed.Contains((incidentId, r.Id, r.Description))).ToList();
        }

        // The empty check is repeated because filtering may have removed every result.
        if (results.Count == 0 && HandledSqlResults.Count == 0)
        {
            _mapPlugin.HideCallout();
            Application.Current.Dispatcher.Invoke(() => HandledResults.Clear());
            return;
        }

        // Update UI collection
        Application.Current.Dispatcher.Invoke(() =>
        {
            HandledResults.Clear();
            foreach (var r in results)
            {
                HandledResults.Add(r);
            }
        });
        
        // Show callout using View
        var calloutView = new Graphics.AutoNoticeResultControl { DataContext = this };
        // The callout control is created anew on each evaluation, with this view model as its data
        // context, and is anchored at the incident's point.
        _mapPlugin.ShowCalloutAt(positionObject.Point,
            calloutView);

        // Play sound(s)
        var soundPaths = results
            .Select(r => r.SoundPath)
            .Where(p => !string.IsNullOrWhiteSpace(p))
            .Distinct()
            .ToList();

        // Blank paths are dropped and duplicates collapsed, so results with sounds A, A, B play A
        // and then B, once each. Running on a pool thread keeps the synchronous playback off the
        // caller's thread. Awaiting it means EvaluateNotice finishes only after the last sound.
        await Task.Run(() => TryPlaySounds(soundPaths));
    }

    /// <summary>
    /// Runs each configured SQL query at the incident point in turn, skipping fire-only queries
    /// unless the classification equals FireClassification. Each returned row becomes a result with
    /// its text, its distance and the query's sound. Unlike the layer path, there is no ordering,
    /// count cap or hyperlink.
    /// </summary>
    private async Task<List<AutoNoticeResult>?> EvaluateSqlQueries(PositionObject positionObject)
    {
        var sqlResults = new List<AutoNoticeResult>();
        foreach (var sqlInfo in Model.SqlCollection)
        {
            // Results from SQL get no Id, so they default to 0 and are told apart by Description.
            if (sqlInfo.OnlyFire && positionObject.Classification != FireClassification) 
            {
                continue;
            }
            var r = await _sqlInfoDbLoader.GetSqlInfoAsync(sqlInfo, positionObject.Point);
            if (r is not null)
            {
                sqlResults.AddRange(r.Select(result => new AutoNoticeResult
                {
                    Description = result?.Text,
                    SoundPath = sqlInfo?.SoundPath,
                    Distance = result?.Distance
                }));
            }
        }

        return sqlResults;
    }

    /// <summary>
    /// Queries each configured layer in turn, using the same fire-only rule as the SQL path. A
    /// layer whose query returned null contributes nothing.
    /// </summary>
    private async Task<List<AutoNoticeResult>?> EvaluateFeatureLayers(PositionObject positionObject)
    {
        var results = new List<AutoNoticeResult>();
        foreach (var featureInfo in Model.FeatureCollection)
        {
            if (featureInfo.OnlyFire && positionObject.Classification != FireClassification)
            {
                continue;
            }
            var r = await QueryFeatureLayerAsync(featureInfo, positionObject.Point, _mapPlugin);
            if (r is not null)
            {
                results.AddRange(r);
            }
        }
        return results;
    }

    /// <summary>
    /// Loads the service table from the configured URL, searches around the point and turns
    /// matching features into results sorted by distance. A blank URL or any exception, such as an
    /// invalid URI or a failed load, yields null.
    /// </summary>
    private async Task<List<AutoNoticeResult>?> QueryFeatureLayerAsync(FeatureInfo cfg, MapPoint mapPoint, IMapPlugin map)
    {
        try
        {
            if (string.IsNullOrWhiteSpace(cfg.Url)) return null;
            var table = new ServiceFeatureTable(new Uri(cfg.Url));
            await table.LoadAsync();

            // tolerance v metrech -> mapová jednotka
            double resolution = map.MapResolution;
            // For example, Tolerance 5 with MapResolution 2 gives a 10-unit buffer. A result of 0
            // or less searches with the bare point instead.
            double toleranceMapUnits = cfg.Tolerance * resolution;

            Geometry searchGeom = mapPoint;
            if (toleranceMapUnits > 0)
            {
                searchGeom = GeometryEngine.Buffer(mapPoint, toleranceMapUnits);
            }

            // The where clause matches every feature, so only the spatial intersect filters.
            // Geometry is returned because the distance calculation below needs it.
            var qp = new QueryParameters
            {
                Geometry = searchGeom,
                SpatialRelationship = SpatialRelationship.Intersects,
                WhereClause = "1=1",
                ReturnGeometry = true,
                OutSpatialReference = SpatialReference.Create(5514)
            };

            var result = await table.QueryFeaturesAsync(qp, QueryFeatureFields.LoadAll);
            var list = new List<AutoNoticeResult>();

            foreach (var feature in result)
            {
                // attributes to dictionary
                var attrs = BuildAttributesDict(feature.Attributes);
                // A feature is kept only when IDAttribute is configured and present among its
                // attributes. With IDAttribute blank, the layer yields no results at all.
                if (!string.IsNullOrWhiteSpace(cfg.IDAttribute))
                {
                    if (feature.Attributes.ContainsKey(cfg.IDAttribute))
                    {
                        // A missing or non-integer ID becomes 0, so such features are told apart
                        // by Description.
                        int id = 0;
                        var v = feature.Attributes[cfg.IDAttribute];
                        // For example, "42" gives 42, while "4.5" leaves 0.
                        if (v != null && int.TryParse(v.ToString(), out var pid))
                            id = pid;

                        // Templates are resolved against the cleaned attribute copy, so empty or
                        // "null" values appear as " - ".
                        string description = TemplateResolver.ResultTemplate(attrs, cfg.DescriptionTemplate);
                        string hyperlinkName = TemplateResolver.ResultTemplate(attrs, cfg.HyperlinkName);
                        string hyperlink = TemplateResolver.ResultTemplate(attrs, cfg.HyperlinkTemplate);
                        list.Add(new AutoNoticeResult
                        {
                            Id = id,
                            Description = description,
                            Name = hyperlinkName,
                            Hyperlink = hyperlink,
                            HyperlinkCmd = new RelayCommand(o =>
                            {
                                // The command parameter is the URL, which is opened through the
                                // shell. Any failure to start it is ignored.
                                if (o is string url && !string.IsNullOrWhiteSpace(url))
                                {
                                    try
                                    {
                                        System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo
                                        {
                                            FileName = url,
                                            UseShellExecute = true
                                        });
                                    }
                                    catch { }
                                }
                            }),
                            SoundPath = cfg.SoundPath,
                            Distance = GeometryEngine.Distance(mapPoint, feature.Geometry)
                        });
                    }
                }
            }

            // Closest results come first. For example, MaxCount 3 with hits at distances 12, 4,
            // 30, 7 and 9 keeps 4, 7 and 9. A MaxCount of 0 or less keeps none.
            return list.OrderBy(x => x.Distance).Take(cfg.MaxCount).ToList();
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// Copies the attributes, replacing null, blank text, or text that trims to "null" in any case
    /// with " - ". For example, " NULL " and "" both become " - ", while 0 stays 0.
    /// </summary>
    private static Dictionary<string, object?> BuildAttributesDict(IDictionary<string, object?> src)
    {
        var dict = new Dictionary<string, object?>();
        foreach (var kv in src)
        {
            var v = kv.Value == null
                ? " - "
                : (string.IsNullOrWhiteSpace(kv.Value.ToString()) || kv.Value.ToString().Trim().ToLower() == "null")
                    ? " - "
                    : kv.Value;
            dict[kv.Key] = v;
        }

        return dict;
    }
    
    /// <summary>
    /// Plays each existing file synchronously, one after another. Blank paths, missing files and
    /// playback errors are skipped per file, so one bad sound does not stop the rest.
    /// </summary>
    private void TryPlaySounds(List<string> soundPaths)
    {
        foreach (var path in soundPaths)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(path)) continue;
                if (!File.Exists(path)) continue;

                using (var player = new SoundPlayer(path))
                {
                    player.PlaySync();
                }
            }
            catch { }
        }
    }

    /// <summary>
    /// Created on first access and then reused. Each shown result is confirmed under the last
    /// incident's Id so later evaluations filter it out; without an Id nothing is recorded, but the
    /// callout still closes. Because _lastPositionObject is kept, the same incident at the same
    /// point is skipped afterwards, so the callout stays closed until the incident or its position
    /// changes.
    /// </summary>
    public ICommand OkCmd => _okCmd??= new RelayCommand(o =>
    {
        // mark current results as confirmed so they won't be shown again for the same incident
        var incidentId = _lastPositionObject?.Id;
        if (incidentId.HasValue)
        {
            foreach (var item in HandledResults)
            {
                _confirmed.Add((incidentId.Value, item.Id, item.Description));
            }
        }
        _mapPlugin?.HideCallout();
        HandledResults.Clear();
        HandledSqlResults.Clear();
    });


}
