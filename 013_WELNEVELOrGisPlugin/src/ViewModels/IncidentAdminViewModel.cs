/*
 * Keeps the plugin's incident set in step with rows read from an Oracle table, all on the UI
 * thread. ContentRendered does the first load and starts a DispatcherTimer, and after that each
 * tick, map refresh or settings change reloads. A reload reads at most 99 rows and turns each into
 * an Incident with converted coordinates. It then adds or updates every one through the plugin
 * view model and removes held incidents missing from the new result. The constructor also binds
 * the select-incident ribbon toggle to the model's active map tool.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Threading;
using GisPublicContracts.IntegrationDTOs.IncidentDTO;
using WELNEVEL.Commons.EsriUtils.CoordinateUtils;
using WELNEVEL.GisCore;
using WELNEVEL.GisCore.DbHelpers;
using WELNEVEL.GisCore.PluginInterfaces.Map;
using WELNEVEL.OrGISPlugin.MenuItems.IncidentActionsGroup;
using WELNEVEL.OrGISPlugin.Model;
using WELNEVEL.OrGISPlugin.Model.OrFeatures;
using Telerik.Windows.Controls;

namespace WELNEVEL.OrGISPlugin.ViewModels;

/// <summary>
/// View model for incident administration functionality
/// </summary>
internal class IncidentAdminViewModel
{
    private readonly OrGISPluginProperties _properties;
    private readonly OrViewModel _orViewModel;
    /// <summary>
    /// Runs on the UI dispatcher and is started only by ContentRendered or a settings change, never
    /// here; it is stopped while a tick's reload runs.
    /// </summary>
    private readonly DispatcherTimer _dispatcherTimer;
    private readonly OrModel _orModel;
    private IControlManager _controlManager;
    private IMapPlugin _mapWindow;

    /// <summary>
    /// Initializes a new instance of the IncidentAdminViewModel class
    /// </summary>
    /// <param name="properties">Plugin properties</param>
    /// <param name="orViewModel">Plugin view model</param>
    /// <param name="orModel">Plugin model</param>
    public IncidentAdminViewModel(OrGISPluginProperties properties, OrViewModel orViewModel, OrModel orModel, IControlManager controlManager,IMapPlugin mapWindow)
    {
        _properties = properties;
        _orViewModel = orViewModel;
        _orModel = orModel;
        _controlManager = controlManager;
        _mapWindow = mapWindow;
        _mapWindow.MapRefresh += MapWindowOnMapRefresh;
        _properties.CommonPropertiesUpdated += PropertiesOnCommonPropertiesUpdated;

        // The TimeSpan(days, hours, minutes, seconds) overload reads IncidentRefreshTime as
        // seconds, so 30 gives a 30-second interval.
        _dispatcherTimer = new DispatcherTimer
        {
            Interval = new TimeSpan(0, 0, 0, _properties.IncidentRefreshTime)
        };
        _dispatcherTimer.Tick += TimerOnTick;

        // The cast gives null when the menu control is not a RadRibbonToggleButton, and then no
        // visibility change, handler or binding is applied.
        RadRibbonToggleButton selectIncidentRibbonButton =
            _controlManager.GetMenuControl(typeof(SelectIncidentRibbonButton)).Control as RadRibbonToggleButton;

        if (selectIncidentRibbonButton != null)
        {
            selectIncidentRibbonButton.Visibility = Visibility.Visible;
            selectIncidentRibbonButton.Checked += mapToolButton_Checked;
            // IsChecked follows ActiveMapTool through the converter, and with TwoWay mode and the
            // PropertyChanged trigger a user toggle is written back to ActiveMapTool at once
            // through the same converter.
            selectIncidentRibbonButton.SetBinding(RadToggleButton.IsCheckedProperty, new Binding()
            {
                Source = _orModel,
                Path = new PropertyPath("ActiveMapTool"),
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Converter = new MapToolToIsSelectIncidentBoolConverter()
            });
        }
    }

    /// <summary>
    /// Handles the MapRefresh event of the MapWindow control
    /// </summary>
    /// <param name="sender">The event source</param>
    /// <param name="eventArgs">The event arguments</param>
    private async void MapWindowOnMapRefresh(object sender, EventArgs eventArgs)
    {
        // The model's handled lists are emptied before the reload, so every incident the load
        // returns is added again after a map refresh.
        this._orModel.HandledIncidents.Clear();
        this._orModel.HandledSelectedIncident.Clear();
        await this.LoadIncidents();
    }

    private void mapToolButton_Checked(object sender, RoutedEventArgs e)
    {
        _mapWindow.SetToolActive(_orModel.ToString(),false);
    }
    /// <summary>
    /// Asynchronously loads and refreshes the list of incidents from the database 
    /// and updates the model with the latest data
    /// </summary>
    private async Task LoadIncidents()
    {
        var incidents = await this.LoadIncidentFromDb();

        // The removal list is built from AllHandledIncidents before any add or update, so only
        // incidents held before this load are candidates. For example, held {1,2,3} and loaded
        // {2,4} updates 2, adds 4 and removes 1 and 3.
        List<long> incidentsToRemove = new List<long>();
        
        this._orModel.AllHandledIncidents.ForEach(incident =>
        {
            if (!incidents.Exists(i => i.Id == incident.Id))
            {
                incidentsToRemove.Add(incident.Id);
            }
        });

        // An empty load result, such as when incidents are hidden or no connection string is set,
        // leaves every held incident in the removal list.
        incidents.ForEach(incident => { this._orViewModel.AddOrUpdateIncident(incident); });
        incidentsToRemove.ForEach(l => { this._orViewModel.RemoveIncident(l); });
    }

    /// <summary>
    /// Loads incidents from the Oracle database
    /// </summary>
    /// <returns>List of incident objects</returns>
    private async Task<List<Incident>> LoadIncidentFromDb()
    {
        // This early empty list makes LoadIncidents remove all held incidents rather than leave
        // them on the map.
        if (!this._properties.ShowIncidents || string.IsNullOrEmpty(this._properties.ConnectionString))
        {
            return new List<Incident>();
        }

        var incidents = new List<Incident>();
        var oracleHelper = new SimpleOracleDbHelper(this._properties.ConnectionString);

        // The column order fixes the indexes read below: 0 id, 1 and 2 coordinates, 3 address, 4
        // state, 5 note, 6 type, 7 subtype.
        string incidentQuery =
            $"SELECT K_U, JTSK_X, JTSK_Y, ADRESA, KC_U_STAV, POZNAMKA, KC_U_TYP, KC_U_PODTYP  FROM {this._properties.IncidentTableName}";
        // The configured filter is joined with ROWNUM < 100, so at most 99 rows are read on either
        // branch.
        if (!string.IsNullOrWhiteSpace(this._properties.IncidentWhere))
        {
            incidentQuery += $" WHERE {this._properties.IncidentWhere} and ROWNUM < 100";
        }
        else
        {
            incidentQuery += " WHERE ROWNUM < 100";
        }

        // A null reader result is allowed through by the ?. below and yields an empty list.
        var chmuWarningPoints = await oracleHelper.ExecuteReader(incidentQuery);
        incidents = new List<Incident>();
        chmuWarningPoints?.ForEach(o =>
        {
            try
            {
                // Each TryParse leaves 0 on failure, so an unparsable id, coordinate, state, type
                // or subtype becomes 0 instead of dropping the row. Only an exception, caught
                // below, drops the row.
                long.TryParse(o[0].ToString(), out var id);
                float.TryParse(o[1].ToString(), out var x);
                float.TryParse(o[2].ToString(), out var y);
                // The as cast gives null for a non-string cell instead of throwing.
                var address = o[3] as string;
                long.TryParse(o[4].ToString(), out var state);
                var description = o[5] as string;
                long.TryParse(o[6].ToString(), out var type);
                long.TryParse(o[7].ToString(), out var subtype);
                CoordinateNormalizer.ConvertToSjtsk(x, y, out var xSJTSK, out var ySJTSK);

                // The converted coordinates are formatted and reparsed with the invariant culture
                // to get float values that do not depend on the UI culture, and Movable is false
                // for every database incident.
                var incident = new Incident
                {
                    Movable = false,
                    Id = id,
                    Geometry = new GisPublicContracts.IntegrationDTOs.GeometryDTO.Point()
                    {
                        X = float.Parse(xSJTSK.ToString(System.Globalization.CultureInfo.InvariantCulture), System.Globalization.CultureInfo.InvariantCulture),
                        Y = float.Parse(ySJTSK.ToString(System.Globalization.CultureInfo.InvariantCulture), System.Globalization.CultureInfo.InvariantCulture),
                        EPSG = 102067,
                    },
                    Address = address,
                    State = state,
                    AdditionalInfo = new List<GisPublicContracts.IntegrationDTOs.GeneralDTO.Information>()
                    {
                        new()
                        {
                            // Description, type and subtype travel as key/value pairs in
                            // AdditionalInfo, with type and subtype stored as their numeric text,
                            // so "0" when unparsed.
                            Key = "description", Value = description
                        },
                        new ()
                        {
                            Key = "type", Value = type.ToString()
                        },
                        new ()
                        {
                            Key = "suptype", Value = subtype.ToString()
                        }
                    }
                };

                incidents.Add(incident);
            }
            catch (Exception)
            {
            }
        });
        
        return incidents;
    }

    /// <summary>
    /// Handles properties updates event
    /// </summary>
    private async void PropertiesOnCommonPropertiesUpdated()
    {
        // The timer is stopped first so the new interval applies and no tick fires during the
        // reload. It restarts only when a table name and connection string are set, so otherwise
        // polling stays off.
        this._dispatcherTimer.Stop();
        this._dispatcherTimer.Interval = new TimeSpan(0, 0, 0, this._properties.IncidentRefreshTime);

        if (!string.IsNullOrWhiteSpace(this._properties.IncidentTableName) &&
            !string.IsNullOrWhiteSpace(this._properties.ConnectionString))
        {
            await this.LoadIncidents();
            this._dispatcherTimer.Start();
        }
    }

    /// <summary>
    /// Handles the Tick event of the dispatcher timer
    /// </summary>
    /// <param name="sender">The event source</param>
    /// <param name="eventArgs">The event arguments</param>
    private async void TimerOnTick(object sender, EventArgs eventArgs)
    {
        // Stopping across the await keeps a slow query from overlapping the next tick, and the
        // next interval counts from when this load ends.
        this._dispatcherTimer.Stop();
        await this.LoadIncidents();
        this._dispatcherTimer.Start();
    }

    /// <summary>
    /// Handles the ContentRendered event
    /// </summary>
    public async Task ContentRendered()
    {
        // Without a table name and connection string nothing loads and the timer stays stopped
        // until a settings change supplies them. If ShowIncidents is off the timer still runs, but
        // each tick loads an empty list.
        if (!string.IsNullOrWhiteSpace(this._properties.IncidentTableName)
            && !string.IsNullOrWhiteSpace(this._properties.ConnectionString))
        {
            await this.LoadIncidents();
            this._dispatcherTimer.Start();
        }
    }
}
