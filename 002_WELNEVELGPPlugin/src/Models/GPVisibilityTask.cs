/*
 * Runs a remote visibility geoprocessing job for one observer point and draws the result polygons
 * on the map. Start stores the point, builds a one-feature input table, marks the point on the
 * map, submits the job with fixed and user-set parameters, and subscribes to status changes. On
 * success the results are fetched by a direct JSON query against the job's result service,
 * converted through GPVisibilityObject and drawn, followed by a red observer marker. On failure
 * only the flags are reset. Stop and Clear forget the stored point and remove the drawn results.
 */
using Esri.ArcGISRuntime.Data;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.Symbology;
using Esri.ArcGISRuntime.Tasks.Geoprocessing;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Net.Http;
using System.Windows;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using System.Web;
using Newtonsoft.Json;
using Esri.ArcGISRuntime.UI;
using System.Threading.Tasks;

namespace WELNEVEL.GPPlugin.Models
{
    public class GPVisibilityTask : GPAnalyzationTask, INotifyPropertyChanged
    {
        /// <summary>
        /// Copy of the last observer point. It is reused when Start receives null, and it must be
        /// set for IsRefreshable to become true.
        /// </summary>
        private MapPoint _inputMapPoint;

        public override bool IsRefreshable
        { 
            get => _isRefreshable;
            set
            {
                // The flag can only become true while an observer point is stored. For example,
                // setting ObserverOffset in the constructor evaluates false || 0 != 2, which gives
                // true, but the stored point is null, so the result is false.
                _isRefreshable = value && _inputMapPoint != null;
                PropertyChanged.Raise(() => IsRefreshable);
            }
        }

        private double _observerOffset;
        public double ObserverOffset 
        { 
            get => _observerOffset;
            set
            {
                // The current flag is read before the comparison, so once it is true it stays true
                // across later edits. Assigning an unchanged value, such as 2 to 2, does not raise
                // it.
                IsRefreshable = IsRefreshable || _observerOffset != value;
                _observerOffset = value;
                PropertyChanged.Raise(() => ObserverOffset);
            }
        }

        private double _distanceMaximum;
        public double DistanceMaximum 
        { 
            get => _distanceMaximum;
            set
            {
                IsRefreshable = IsRefreshable || _distanceMaximum != value;
                _distanceMaximum = value;
                PropertyChanged.Raise(() => DistanceMaximum);
            }
        }

        private double _distanceMinimum;
        public double DistanceMinimum 
        { 
            get => _distanceMinimum;
            set
            {
                IsRefreshable = IsRefreshable || _distanceMinimum != value;
                _distanceMinimum = value;
                PropertyChanged.Raise(() => DistanceMinimum);
            }
        }

        public new event PropertyChangedEventHandler PropertyChanged;

        public GPVisibilityTask(GPPluginViewModel viewModel) : base(viewModel)
        {
            // Defaults are an observer offset of 2 and a distance band from 0 to 2000. No point is
            // stored yet, so these assignments leave IsRefreshable false.
            _displayName = "Visibility task";
            ObserverOffset = 2;
            DistanceMaximum = 2000;
            DistanceMinimum = 0;
        }

        /// <summary>
        /// async void: callers cannot await it, and any error is shown to the user by the catch
        /// below.
        /// </summary>
        public override async void Start(Geometry input)
        {
            base.Start(input);

            // A null input falls back to the stored point, so the task can rerun without a new
            // click on the map.
            if (input == null && _inputMapPoint != null)
            {
                input = _inputMapPoint;
            }

            // Any geometry that is not a point ends the call silently. So does a null input when
            // no point is stored.
            if (input is not MapPoint inputMapPoint)
            {
                return;
            }

            // The call also returns silently when the view model lacks its visualizer, properties
            // or map plugin.
            if (_viewModel.MapVisualizer == null || _viewModel.Properties == null || _viewModel.MapPlugin == null)
            {
                return;
            }

            try
            {
                // Stores a fresh point built from X, Y and the spatial reference, so a later rerun
                // does not depend on the caller's object. Any Z value is not carried over.
                _inputMapPoint = new MapPoint(inputMapPoint.X, inputMapPoint.Y, inputMapPoint.SpatialReference);
                // Fills _myInputFeatures, which the Points input reads below, so it must finish
                // before the parameters are built.
                await CreateFeatureCollectionTableWithMapPointFeature(inputMapPoint, _viewModel.MapPlugin.GetSpatialReference());
                var ls = new SimpleMarkerSymbol() { Size = 8, Color = Color.Black, Style = SimpleMarkerSymbolStyle.Circle };
                var graphic = new Graphic(inputMapPoint, ls);
                // Draws the observer as a black circle of size 8 before the job is submitted.
                _viewModel.MapVisualizer.PrepareGPResults(graphic, MapVisualizer.TaskType.Visibility);

                // A missing or malformed VisibilityInputUrl throws here, and the catch below
                // reports it.
                _gpTask = await GeoprocessingTask.CreateAsync(new Uri(_viewModel.Properties.VisibilityInputUrl));
                GeoprocessingParameters gpParameters = new GeoprocessingParameters(GeoprocessingExecutionType.AsynchronousSubmit)
                {
                    OutputSpatialReference = _viewModel.MapPlugin.GetSpatialReference()
                };
                gpParameters.Inputs.Add("Points", new GeoprocessingFeatures(_myInputFeatures));
                // These two string inputs are sent exactly as given. Of all the inputs, only the
                // offset and the two distances come from the properties above.
                gpParameters.Inputs.Add("VyskovyModel", new GeoprocessingString("DMP1G"));
                gpParameters.Inputs.Add("AnalysisType", new GeoprocessingString("FREQUENCY"));
                gpParameters.Inputs.Add("ObserverOffset", new GeoprocessingDouble(ObserverOffset));
                gpParameters.Inputs.Add("DistanceMaximum", new GeoprocessingDouble(DistanceMaximum));
                gpParameters.Inputs.Add("DistanceMinimum", new GeoprocessingDouble(DistanceMinimum));
                // The angles cover a full horizontal circle (0 to 360) and the whole vertical
                // range (-90 to 90), so only the distance band limits the analysis.
                gpParameters.Inputs.Add("HorizontalStartAngle", new GeoprocessingDouble(0));
                gpParameters.Inputs.Add("HorizontalEndAngle", new GeoprocessingDouble(360));
                gpParameters.Inputs.Add("VerticalUpperAngle", new GeoprocessingDouble(90));
                gpParameters.Inputs.Add("VerticalLowerAngle", new GeoprocessingDouble(-90));
                gpParameters.Inputs.Add("ResampleSize", new GeoprocessingLinearUnit(0));
                _gpJob = _gpTask.CreateJob(gpParameters);
                // The handler is attached before Start so that no status change is missed. Both
                // result methods detach it again.
                _gpJob.StatusChanged += GpJob_StatusChanged;
                _gpJob.Start();
                // These flags are set only after the job starts, so an exception earlier in the
                // block leaves them unchanged.
                IsBusy = true;
                IsCompleted = false;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error");
            }
        }

        private void GpJob_StatusChanged(object sender, Esri.ArcGISRuntime.Tasks.JobStatus e)
        {
            // Other statuses are ignored. The returned tasks are not awaited, so only the errors
            // that the success path catches itself reach the user.
            if (e == Esri.ArcGISRuntime.Tasks.JobStatus.Succeeded)
            {
                GeoprocessingJobSucceededTask();
            }
            else if (e == Esri.ArcGISRuntime.Tasks.JobStatus.Failed)
            {
                GeoprocessingJobFailedTask();
            }
        }

        /// <summary>
        /// Creates a new HttpClient for each call and disposes it when the block ends. A
        /// non-success status code throws HttpRequestException.
        /// </summary>
        private async Task<string> GetDataAsync(string url)
        {
            using (HttpClient client = new HttpClient())
            {
                HttpResponseMessage response = await client.GetAsync(url);
                response.EnsureSuccessStatusCode();  // Throws an exception if not successful
                return await response.Content.ReadAsStringAsync();
            }
        }

        public override void Stop()
        {
            base.Stop();

            // Clearing the point means a later Start with null input returns without doing
            // anything.
            _inputMapPoint = null;
            _viewModel?.MapVisualizer?.ClearGPResults(MapVisualizer.TaskType.Visibility);
        }

        public override void Clear()
        {
            base.Clear();

            _inputMapPoint = null;
            _viewModel?.MapVisualizer?.ClearGPResults(MapVisualizer.TaskType.Visibility);
        }

        /// <summary>
        /// Draws nothing. It only sets both flags to false and detaches the status handler.
        /// </summary>
        private async Task GeoprocessingJobFailedTask()
        {
            try
            {
            }
            finally
            {
                IsBusy = false;
                IsCompleted = false;
                _gpJob.StatusChanged -= GpJob_StatusChanged;
            }
        }

        private async Task GeoprocessingJobSucceededTask()
        {
            try
            {
                // An early return here still runs the finally block, so IsCompleted becomes true
                // even though nothing is drawn.
                if (_viewModel.Properties == null || _viewModel.MapVisualizer == null || _viewModel.MapPlugin == null)
                {
                    return;
                }
                string serverJobId = _gpJob.ServerJobId;
                // The job id is appended as-is. For example, a base ending in "/jobs/" plus "j123"
                // gives ".../jobs/j123", so the configured base must end with its own separator.
                string url = _viewModel.Properties.VisibilityResultUrl + serverJobId;
                ServiceGeodatabase gdb = new ServiceGeodatabase(new Uri(url));
                // If the result service cannot be loaded, this throws into the catch before any
                // query is sent.
                await gdb.LoadAsync();

                // Builds a URL-encoded query that asks layer 0 for all rows (where 1=1), with
                // geometry but without Z or M values, returned as pretty-printed JSON.
                NameValueCollection nameValueCollection = HttpUtility.ParseQueryString(string.Empty);
                nameValueCollection["where"] = "1=1";
                nameValueCollection["returnGeometry"] = "true";
                nameValueCollection["returnZ"] = "false";
                nameValueCollection["returnM"] = "false";
                nameValueCollection["f"] = "pjson";
                string queryUrl = url + "/0/query?" + nameValueCollection.ToString();
                var queryResult = await GetDataAsync(queryUrl);
                // Only the features field is filled from the response. A null result skips
                // drawing, but the finally block still marks the task completed.
                var gpVisibility = JsonConvert.DeserializeObject<GPVisibilityObject>(queryResult);

                if (gpVisibility != null)
                {
                    // RefreshData must run first, otherwise Graphics is null.
                    gpVisibility.RefreshData(_viewModel.MapPlugin.GetSpatialReference());

                    _viewModel.MapVisualizer.ShowGPResults(gpVisibility.Graphics, MapVisualizer.TaskType.Visibility);

                    SimpleMarkerSymbol markerSymbol = new SimpleMarkerSymbol()
                    {
                        Size = 10,
                        Color = Color.Red,
                        Style = SimpleMarkerSymbolStyle.Circle,
                        Outline = new SimpleLineSymbol()
                        {
                            Color = Color.White,
                            Style = SimpleLineSymbolStyle.Solid,
                            Width = 3
                        }
                    };
                    // The stored observer point is added after the polygons, drawn as a red circle
                    // of size 10 with a white outline of width 3.
                    var graphic = new Graphic(_inputMapPoint, markerSymbol);
                    _viewModel.MapVisualizer.AddGPResults(graphic, MapVisualizer.TaskType.Visibility);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error");
            }
            finally
            {
                // Runs on success, on early return and on error alike, so this method always
                // clears the busy flag.
                IsBusy = false;
                IsCompleted = true;
                _gpJob.StatusChanged -= GpJob_StatusChanged;
            }
        }

        private async Task CreateFeatureCollectionTableWithMapPointFeature(MapPoint input, SpatialReference spatialReference)
        {
            // Each Start replaces any previous table with a new point table that has no attribute
            // fields, in the map's spatial reference.
            _myInputFeatures = new FeatureCollectionTable(new List<Field>(), GeometryType.Point, spatialReference, true, false);
            Feature feature = _myInputFeatures.CreateFeature();
            feature.Geometry = input;
            await _myInputFeatures.AddFeatureAsync(feature);
        }
    }
}
