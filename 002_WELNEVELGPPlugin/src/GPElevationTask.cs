/*
 * Sends a drawn polyline to an elevation geoprocessing service and turns the finished job's output
 * into a GPElevationObject for the map and the graph. Start wraps the line in a one-feature table,
 * draws it in black on the elevation overlay, submits the job and subscribes to its status. On
 * success, the handler loads the job's result service, queries one of its layers over HTTP,
 * deserializes the JSON into Result and passes the computed graphics to MapVisualizer. IsBusy and
 * IsCompleted track the job, and Stop or Clear drop Result and empty the elevation overlay.
 */
using Esri.ArcGISRuntime.Data;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Symbology;
using Esri.ArcGISRuntime.Tasks;
using Esri.ArcGISRuntime.Tasks.Geoprocessing;
using Esri.ArcGISRuntime.UI;
using Newtonsoft.Json;
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web;
using System.Windows;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using WELNEVEL.GPPlugin.Models;

namespace WELNEVEL.GPPlugin
{
    /// <summary>
    /// Task for elevation and creating elevation graphs
    /// </summary>
    public class GPElevationTask : GPAnalyzationTask, INotifyPropertyChanged
    {
        /// <summary>
        /// Holds the last computed profile; it is reset to null at the start of every run and by
        /// Stop and Clear.
        /// </summary>
        private GPElevationObject _result;
        public GPElevationObject Result
        {
            get { return _result; }
            set
            {
                _result = value;
                PropertyChanged.Raise(() => Result);
            }
        }

        /// <summary>
        /// Declared again here, so Result notifications go through this event while IsBusy,
        /// IsCompleted and IsRefreshable raise the base class event.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        public GPElevationTask(GPPluginViewModel viewModel) : base(viewModel)
        {
            _displayName = "Elevation task";
        }

        /// <summary>
        /// Start elevatoin task
        /// </summary>
        public override async void Start(Geometry input)
        {
            base.Start(input);
            Result = null;

            // Only polylines are profiled; any other geometry, or a missing visualizer, properties
            // or map plugin, ends the call after Result has already been cleared.
            if (!(input is Polyline polyline)) return;
            if (_viewModel.MapVisualizer == null || 
                _viewModel.Properties == null || 
                _viewModel.MapPlugin == null)
                return;

            try
            {
                // Must run before the parameters are built, because it fills _myInputFeatures,
                // which the VstupniLinie input wraps.
                await CreateFeatureCollectionTableWithPolylineFeature(polyline, _viewModel.MapPlugin.GetSpatialReference());

                SimpleLineSymbol symbol = new SimpleLineSymbol(SimpleLineSymbolStyle.Solid, Color.Black, 2);
                var graphic = new Graphic(polyline, symbol);
                // Replaces whatever the elevation overlay showed with the input line and empties
                // the temporary drawing overlay; the line stays until ShowGPResults clears it.
                _viewModel.MapVisualizer.PrepareGPResults(graphic, MapVisualizer.TaskType.Elevation);

                _gpTask = await GeoprocessingTask.CreateAsync(new Uri(_viewModel.Properties.ElevationInputUrl));
                // With AsynchronousSubmit the job is submitted and then tracked, so results arrive
                // only through StatusChanged.
                GeoprocessingParameters gpParams = new GeoprocessingParameters(GeoprocessingExecutionType.AsynchronousSubmit);
                gpParams.OutputSpatialReference = _viewModel.MapPlugin.GetSpatialReference();

                // The input names and the fixed string and number values are passed to the service
                // as they stand.
                gpParams.Inputs.Add("VstupniLinie", new GeoprocessingFeatures(_myInputFeatures));
                //  Povinné přednastavené hodnoty
                gpParams.Inputs.Add("VyskovyModel", new GeoprocessingString("DMR4G"));
                gpParams.Inputs.Add("JakyProfil", new GeoprocessingString("Profil + stoupání a klesání"));
                gpParams.Inputs.Add("SampleDistance", new GeoprocessingDouble(20));

                _gpJob = _gpTask.CreateJob(gpParams);
                // Subscribed before Start so no status change is missed; each outcome handler
                // unsubscribes in its finally block.
                _gpJob.StatusChanged += GpJob_StatusChanged;
                _gpJob.Start();
                IsBusy = true;
                IsCompleted = false;
            }
            catch (Exception ex)
            {
                // A failure while building the table, creating the task or submitting the job is
                // shown here, and IsBusy keeps its earlier value because it is set only after the
                // job starts.
                MessageBox.Show(ex.Message, "Error");
            }
        }

        public override void Stop()
        {
            Result = null;
            base.Stop();
            _viewModel?.MapVisualizer?.ClearGPResults(MapVisualizer.TaskType.Elevation);
        }

        public override void Clear()
        {
            Result = null;
            base.Clear();
            _viewModel?.MapVisualizer?.ClearGPResults(MapVisualizer.TaskType.Elevation);
        }

        /// <summary>
        /// Only Succeeded and Failed are acted on; other statuses are ignored, and the outcome
        /// methods are started without being awaited.
        /// </summary>
        private void GpJob_StatusChanged(object sender, JobStatus e)
        {
            // gp job succeeded (load test results service where results are stored) for get results from gp task
            if (e == JobStatus.Succeeded)
            {
                GeoprocessingJobSucceededTask();
                return;
            }

            if (e == JobStatus.Failed)
            {
                GeoprocessingJobFailedTask();
            }
        }

        /// <summary>
        /// EnsureSuccessStatusCode turns a non-success status into an HttpRequestException, which
        /// GeoprocessingJobSucceededTask catches and shows.
        /// </summary>
        private async Task<string> GetDataAsync(string url)
        {
            using (HttpClient client = new HttpClient())
            {
                var response = await client.GetAsync(url);
                response.EnsureSuccessStatusCode();
                return await response.Content.ReadAsStringAsync();
            }
        }

        private async Task GeoprocessingJobFailedTask()
        {
            try
            {

            }
            catch { }
            finally
            {
                // After a failure IsCompleted stays false.
                IsBusy = false;
                IsCompleted = false;
                _gpJob.StatusChanged -= GpJob_StatusChanged;
            }
        }

        private async Task GeoprocessingJobSucceededTask()
        {
            try
            {
                // Returning here still runs the finally block, so the task ends not busy and
                // marked completed without a Result.
                if (_viewModel.Properties == null ||
                    _viewModel.MapVisualizer == null || 
                    _viewModel.MapPlugin == null)
                    return;

                string jobId = _gpJob.ServerJobId;
                // The server job id is appended directly to ElevationResultUrl, so that setting
                // must already end with the separator the result service path needs.
                string url = $"{_viewModel.Properties.ElevationResultUrl}{jobId}";
                ServiceGeodatabase resultServiceGeodatabase = new ServiceGeodatabase(new Uri(url));
                await resultServiceGeodatabase.LoadAsync();

                // ParseQueryString on an empty string gives a collection whose ToString
                // URL-encodes the pairs, for example
                // where=1%3d1&returnGeometry=true&returnZ=true&returnM=true&f=pjson.
                NameValueCollection parameters = HttpUtility.ParseQueryString(string.Empty);
                parameters["where"] = "1=1";
                parameters["returnGeometry"] = "true";
                parameters["returnZ"] = "true";
                parameters["returnM"] = "true";
                parameters["f"] = "pjson";

                // Layer 3 of the result service is queried for all features with Z and M values,
                // so each returned vertex carries the four numbers RefreshData reads.
                var resulwt = await GetDataAsync(url + $"/3/query?{parameters.ToString()}");
                Result = JsonConvert.DeserializeObject<GPElevationObject>(resulwt);
                if (Result != null)
                {
                    Result.RefreshData(_viewModel.MapPlugin.GetSpatialReference());
                    _viewModel.MapVisualizer.ShowGPResults(Result.Graphics, MapVisualizer.TaskType.Elevation);
                }
            }
            catch (Exception ex) {
                MessageBox.Show(ex.Message, "Error");
            }
            finally
            {
                IsBusy = false;
                // Set to true even when loading or the query threw, so it marks the end of the job
                // rather than a usable Result.
                IsCompleted = true;
                _gpJob.StatusChanged -= GpJob_StatusChanged;
            }
        }

        private async Task CreateFeatureCollectionTableWithPolylineFeature(Polyline input, SpatialReference spatialReference)
        {
            // Empty field list, polyline geometry in the map's spatial reference, Z values on and
            // M values off; the table holds exactly one feature, the drawn line.
            _myInputFeatures = new FeatureCollectionTable(new System.Collections.Generic.List<Field>(), GeometryType.Polyline, spatialReference, true, false);

            var newFeature = _myInputFeatures.CreateFeature();
            newFeature.Geometry = input;
            await _myInputFeatures.AddFeatureAsync(newFeature);
        }
    }
}
