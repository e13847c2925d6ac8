/*
 * Polls a SOAP incident service over BasicHttpBinding and mirrors its incident list into the
 * plugin view model. A System.Timers.Timer drives each load when a positive refresh time and an
 * endpoint are set, and a settings change restarts that timer and loads at once. Each load adds or
 * updates every returned incident on the plugin dispatcher and removes held incidents the service
 * no longer returns. Failed loads are logged and counted, and polling stops once the count passes
 * nine.
 */
using Esri.ArcGISRuntime.Geometry;
using System;
using System.ServiceModel;
using System.Linq;
using System.Windows.Forms;
using Esri.ArcGISRuntime.Mapping;
using GisPublicContracts.IntegrationDTOs.IncidentDTO;
using Microsoft.Extensions.Logging;
using WELNEVEL.Commons.EsriUtils.CoordinateUtils;
using WELNEVEL.GisCore.LogHelpers;
using WELNEVEL.OrGISPlugin.Model.OrFeatures;
using Timer = System.Timers.Timer;

namespace WELNEVEL.OrGISPlugin.ViewModels;
public class IncidentsAdminMapviewerViewModel
{
    private static readonly ILogger<IncidentsAdminMapviewerViewModel> Logger =
        ApplicationLogging.CreateLogger<IncidentsAdminMapviewerViewModel>();

    private readonly OrViewModel _orViewModel;
    private readonly OrGISPluginProperties _properties;
    private readonly Timer _incidentRefrehTimer;
    private readonly OrGISPlugin _orGisPlugin;
    /// <summary>
    /// Counts failed loads and is only ever incremented; the Elapsed handler stops the timer once
    /// it exceeds 9, that is, after ten failures.
    /// </summary>
    private int _errorCount;

    public IncidentsAdminMapviewerViewModel(OrViewModel orViewModel, OrGISPluginProperties properties,OrGISPlugin orGisPlugin)
    {
        _orViewModel = orViewModel;
        _properties = properties;
        _orGisPlugin = orGisPlugin;
        // The timer is created in every case and repeats at its interval once started, but it
        // starts only with a positive refresh time and a non-blank endpoint.
        _incidentRefrehTimer = new Timer();
        _incidentRefrehTimer.Elapsed += IncidentRefrehTimerElapsed;

        if (_properties.IncidentRefreshTime > 0 && !string.IsNullOrWhiteSpace(_properties.IncidenEndPoint))
        {
            // Converts seconds into the milliseconds Timer expects, so 30 becomes 30000.
            _incidentRefrehTimer.Interval = TimeSpan.FromSeconds(_properties.IncidentRefreshTime).TotalMilliseconds;
            _incidentRefrehTimer.Start();
        }

        _properties.CommonPropertiesUpdated += _properties_CommonPropertiesUpdated;
    }

    private void _properties_CommonPropertiesUpdated()
    {
        _incidentRefrehTimer.Stop();
        if (_properties.IncidentRefreshTime > 0 && !string.IsNullOrWhiteSpace(_properties.IncidenEndPoint))
        {
            _incidentRefrehTimer.Interval = TimeSpan.FromSeconds(_properties.IncidentRefreshTime).TotalMilliseconds;
            _incidentRefrehTimer.Start();
        }

        // This load runs even when the timer stays stopped; LoadAllIncidents itself does nothing
        // without an endpoint.
        LoadAllIncidents();
    }

    private void IncidentRefrehTimerElapsed(object sender, EventArgs e)
    {
        // LoadAllIncidents is async void and may return at its first await, so this check can see
        // only the failures counted by earlier loads.
        LoadAllIncidents();

        if (_errorCount > 9)
        {
            _incidentRefrehTimer.Stop();
        }
    }

    private async void LoadAllIncidents()
    {
        if (!string.IsNullOrWhiteSpace(_properties.IncidenEndPoint))
        {
            try
            {
                // A new client with default BasicHttpBinding settings is built for every load from
                // the current endpoint, so an endpoint change takes effect on the next load.
                BasicHttpBinding binding = new BasicHttpBinding();

                // Create the endpoint address.
                EndpointAddress endpointAddress = new EndpointAddress(_properties.IncidenEndPoint);

                GisPublicContracts.IntegrationDTOs.RalriroGisDataService.RalriroGisDataPortClient gisDataServiceClient =
                    new GisPublicContracts.IntegrationDTOs.RalriroGisDataService.RalriroGisDataPortClient(binding, endpointAddress);

                var getIncidentListResponse = await gisDataServiceClient.GetIncidentListAsync(new GisPublicContracts.IntegrationDTOs.RalriroGisDataService.GetIncidentList());

                // A null response list leaves held incidents as they are, while an empty list
                // leads to all of them being removed.
                if (getIncidentListResponse.GetIncidentListResponse1 != null)
                {
                    // Snapshot of held ids: each id returned by the service is struck from it, and
                    // the ids left over are removed, so held {5,6} and returned {6,7} updates 6,
                    // adds 7 and removes 5.
                    var incidentToRemove = _orViewModel.OrModel.AllHandledIncidents.Select(incident => incident.Id)
                        .ToList();

                    // This code can run on a thread-pool thread, from the timer's Elapsed event or
                    // an await continuation, so the view-model changes are marshalled onto the
                    // plugin dispatcher.
                    this._orGisPlugin.OrGisDispatcher.Invoke(() =>
                    {
                        foreach (var incident in getIncidentListResponse.GetIncidentListResponse1)
                        {
                            _orViewModel.AddOrUpdateIncident(incident);
                            incidentToRemove.Remove(incident.Id);
                        }

                        incidentToRemove.ForEach(id => { this._orViewModel.RemoveIncident(id); });
                    });
                }
            }
            catch (Exception e)
            {
                // Any failure, from the client setup through the service call to the dispatcher
                // update, is logged and counted.
                Logger.LogError(e, "Error while loading incidents");
                _errorCount++;
            }
        }
    }
}
