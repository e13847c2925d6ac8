/*
 * Holds the map state of the plugin as bindable collections of incidents, vehicles, features and
 * trace points, and raises PropertyChanged from each notifying setter so views can rebind. It is
 * built with a service provider; OnImportsSatisfied then resolves the spatial service, plugin
 * properties and map plugin and calls Init, which builds the sorted, filtered vehicle view, resets
 * the active tool and captures the dispatcher. CreateVehicle routes vehicle DTOs either to
 * HandledVehicles or to a per-provider list on that dispatcher and subscribes to their State
 * changes to flag them as changed. UpdateTrace ages and appends trace points under a lock, and
 * GetLocationInfoAsync merges address lookups into one key/value map.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Threading;
using Esri.ArcGISRuntime.Geometry;
using GisPublicContracts.IntegrationDTOs.GeneralDTO;
using GisPublicContracts.IntegrationDTOs.VehicleDTO;
using Microsoft.Extensions.DependencyInjection;
using WELNEVEL.Commons.EsriUtils.PointDataCollections;
using WELNEVEL.Commons.Extensions.LinqExtensions;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using WELNEVEL.GisCore;
using WELNEVEL.GisCore.PluginInterfaces;
using WELNEVEL.GisCore.PluginInterfaces.Map;
using WELNEVEL.GisCore.ScrutorInterfaces;
using WELNEVEL.OrGISPlugin.IncidentOverviewMap.Model;
using WELNEVEL.OrGISPlugin.Model.OrFeatures;
using Point = GisPublicContracts.IntegrationDTOs.GeometryDTO.Point;

namespace WELNEVEL.OrGISPlugin.Model
{
	/// <summary>
	/// Shared model for the map views; most setters replace a whole collection and notify, while
	/// the collections' contents are changed through the Create/Update methods below.
	/// </summary>
	public class OrModel : INotifyPropertyChanged, IPartImportsSatisfiedNotification
	{
		private readonly IServiceProvider _serviceProvider;
		private IMapPlugin _mapPlugin;

		/// <summary>
		/// Starting TTL passed to every TracePoint created in UpdateTrace; later calls age it until
		/// it reaches zero and the point is removed.
		/// </summary>
		private const int TracePathLenght = 10;
		/// <summary>
		/// Used as the search radius for both the NIS address lookup and the world lookup in
		/// GetLocationInfoAsync.
		/// </summary>
		private const int NearestAdrSeachDistance = 20; // v kolika metrech hledat nejblizsi adresni misto /EPSG 5514/
		/// <summary>
		/// Keyed by provider id; CreateVehicle reads it with the indexer, so each provider's
		/// collection must already be present or the Dictionary indexer throws
		/// KeyNotFoundException.
		/// </summary>
		private Dictionary<long, XamlCollection<MapVehicle>> _handledOtherVehiclesList = new Dictionary<long, XamlCollection<MapVehicle>>();
		private List<Feature> _handledFeatures = new List<Feature>();
		private List<TrackPoint> _historyTrackPoints = new List<TrackPoint>();
		private OrModel.MapToolEnum _activeMapTool;
		private MapFeature _movingFeature;
		private bool _incidentLabelVisible;
		private double _symbolSize;
		private Dispatcher _currentDispatcher;
		private bool _trackingPaused;
		private RendererCollection<MapFeature> _handledPegasFeatures;
		private bool _isSireneSelected;
		private bool _canMoveVehicle;
		private RendererCollection<MapVehicleAED> _handledAEDVehicles;
		private RendererCollection<MapVehicleFR> _handledFRVehicles;
		private RendererCollection<MapVehicleMR> _handledMRVehicles;

		public ObservableCollection<SAPFeature.SAPFeature> SapCollection { get; set; } = new ObservableCollection<SAPFeature.SAPFeature>();

		public List<CallerAml> CallersAml { get; set; } = new List<CallerAml>();

		public List<Feature> HandledFeatures
		{
			get => _handledFeatures;
			set
			{
				_handledFeatures = value;
				PropertyChanged.Raise(() => HandledFeatures);
			}
		}

		public List<long> SelectedVoxSirenIds { get; } = new List<long>();

		public List<TrackPoint> HistoryTrackPoints
		{
			get => _historyTrackPoints;
			set
			{
				_historyTrackPoints = value;
				PropertyChanged.Raise(() => HistoryTrackPoints);
			}
		}

		#region SAP & CAM

		public bool ShowSAPIncidents { get; set; }

		#endregion

		public long AssignVehicleId { get; set; }

		public bool IsSireneSelected
		{
			get => _isSireneSelected;
			set
			{
				_isSireneSelected = value;
				PropertyChanged.Raise(() => IsSireneSelected);
			}
		}

		public bool CanMoveVehicle
		{
			get => _canMoveVehicle;
			set
			{
				_canMoveVehicle = value;
				PropertyChanged.Raise(() => CanMoveVehicle);
			}
		}

		#region  Base Layers

		public List<VisibilityObject> BaseObjectsVisibility { get; set; } = new List<VisibilityObject>();

		#endregion

		public XamlCollection<MapIncident> HandledIncidents
		{
			get => _handledIncidents;
			set
			{
				_handledIncidents = value;
				PropertyChanged.Raise(() => HandledIncidents);
			}
		}

		public XamlCollection<MapIncident> HandledSelectedIncident
		{
			get => _handledSelectedIncident;
			set
			{
				_handledSelectedIncident = value;
				PropertyChanged.Raise(() => HandledSelectedIncident);
			}
		}

		public ObservableCollection<Feature> HandledSelectedFeatures
		{
			get => _handledSelectedFeatures;
			set
			{
				_handledSelectedFeatures = value;
				PropertyChanged.Raise(() => HandledSelectedFeatures);
			}
		}

		/// <summary>
		/// Builds a new list on every read, so changing the result does not touch the model;
		/// selected incidents are added only when HandledIncidents has non-null Items.
		/// </summary>
		public List<MapIncident> AllHandledIncidents
		{
			get
			{
				var allHandled = new List<MapIncident>();
				if (HandledIncidents?.Items != null)
				{
					allHandled.AddRange(HandledIncidents?.Items);
					if (HandledSelectedIncident?.Items != null)
						allHandled.AddRange(HandledSelectedIncident?.Items);
				}

				return allHandled;
			}
		}

		public XamlCollection<MapVehicle> HandledVehicles
		{
			get => _handledVehicles;
			set
			{
				_handledVehicles = value;
				PropertyChanged.Raise(() => HandledVehicles);
			}
		}

		public Dictionary<long, XamlCollection<MapVehicle>> HandledOtherVehiclesList
		{
			get => _handledOtherVehiclesList;
			private set
			{
				_handledOtherVehiclesList = value;
				PropertyChanged.Raise(() => HandledOtherVehiclesList);
			}
		}

		public RendererCollection<MapFeature> HandledIkisObjektFeatures
		{
			get => _handledIkisObjektFeatures;
			set
			{
				_handledIkisObjektFeatures = value;
				PropertyChanged.Raise(() => HandledIkisObjektFeatures);
			}
		}

		public RendererCollection<MapFeature> HandledFireUnitsFeatures { get; set; }

		public RendererCollection<MapFeature> HandledZpvFeatures
		{
			get => _handledZpvFeatures;
			set
			{
				_handledZpvFeatures = value;
				PropertyChanged.Raise(() => HandledZpvFeatures);
			}
		}

		public RendererCollection<MapFeature> HandledVoxSirenFeatures
		{
			get => _handledVoxSirenFeatures;
			set
			{
				_handledVoxSirenFeatures = value;
				PropertyChanged.Raise(() => HandledVoxSirenFeatures);
			}
		}

		public RendererCollection<MapFeature> HandledPegasFeatures
		{
			get => _handledPegasFeatures;
			set
			{
				_handledPegasFeatures = value;
				PropertyChanged.Raise(() => HandledPegasFeatures);
			}
		}

		public RendererCollection<MapFeature> HandedTermActionFeatures
		{
			get => _handledTermActionFeatures;
			set
			{
				_handledTermActionFeatures = value;
				PropertyChanged.Raise(() => HandedTermActionFeatures);
			}
		}

		public RendererCollection<MapFeature> HandledCampFeatures
		{
			get => _handledCampFeatures;
			set
			{
				_handledCampFeatures = value;
				PropertyChanged.Raise(() => HandledCampFeatures);
			}
		}

		public RendererCollection<MapVehicleAED> HandledAEDVehicles
		{
			get => _handledAEDVehicles;
			set
			{
				_handledAEDVehicles = value;
				PropertyChanged.Raise(() => HandledAEDVehicles);
			}
		}

		public RendererCollection<MapVehicleFR> HandledFRVehicles
		{
			get => _handledFRVehicles;
			set
			{
				_handledFRVehicles = value;
				PropertyChanged.Raise(() => HandledFRVehicles);
			}
		}

		public RendererCollection<MapVehicleMR> HandledMRVehicles
		{
			get => _handledMRVehicles;
			set
			{
				_handledMRVehicles = value;
				PropertyChanged.Raise(() => HandledMRVehicles);
			}
		}

		public RendererCollection<TracePoint> TracePoints
		{
			get => _tracePoints;
			set
			{
				_tracePoints = value;
				PropertyChanged.Raise(() => TracePoints);
			}
		}

		public MapCallerFeature CallerGraphic
		{
			get => _callerGraphic;
			set
			{
				_callerGraphic = value;
				PropertyChanged.Raise(() => CallerGraphic);
			}
		}

		/// <summary>
		/// The setter first clears MovingFeature, then sets the map interaction mode to None for
		/// MapToolEnum.None and to Action for any other tool; it dereferences _mapPlugin, so it can
		/// only run after OnImportsSatisfied.
		/// </summary>
		public OrModel.MapToolEnum ActiveMapTool
		{
			get => _activeMapTool;
			set
			{
				MovingFeature = null;
				if (value == OrModel.MapToolEnum.None)
					_mapPlugin.SetMapInteractionMode(MapInteractionMode.None);
				else
					_mapPlugin.SetMapInteractionMode(MapInteractionMode.Action);

				_activeMapTool = value;
				PropertyChanged.Raise(() => ActiveMapTool);
			}
		}

		public MapFeature MovingFeature
		{
			get => _movingFeature;
			set
			{
				_movingFeature = value;
				PropertyChanged.Raise(() => MovingFeature);
			}
		}

		/// <summary>
		/// Feature vybraná kliknutím myši v Active Fire Map
		/// </summary>
		public MapFeature ClickedFeature { get; set; }

		public bool IncidentLabelVisible
		{
			get => _incidentLabelVisible;
			set
			{
				_incidentLabelVisible = value;
				PropertyChanged.Raise(() => IncidentLabelVisible);
			}
		}

		public double SymbolSize
		{
			get => _symbolSize;
			set
			{
				// Changes of 0.01 or less are ignored without notification; for example 1.0 to
				// 1.005 keeps 1.0 and raises nothing.
				if (Math.Abs(_symbolSize - value) > 0.01)
				{
					_symbolSize = value;
					PropertyChanged.Raise(() => SymbolSize);
				}
			}
		}

		/// <summary>
		/// Captured in Init from the thread that runs it; CreateVehicle marshals its collection
		/// adds onto this dispatcher.
		/// </summary>
		public Dispatcher CurrentDispatcher
		{
			get => _currentDispatcher;
		}

		public FilterCircle FilterCircle { get; set; }

		public bool DrawTempFeatures { get; set; }

		/// <summary>
		/// The CAS boat marker, a fresh clone on each read.
		/// </summary>
		public Esri.ArcGISRuntime.Symbology.PictureMarkerSymbol CasBoatSymbolPictureMarkerOld => global::OrGisPlugin.Graphics.OrGisSymbols.GetCasBoat();

		public List<MapVehicle> HandledCasBoatList
		{
			get => _handledCasBoatList;
			set
			{
				_handledCasBoatList = value;
				PropertyChanged.Raise(() => HandledCasBoatList);
			}
		}

		/// <summary>
		/// Computed on each read with no backing field, so bindings refresh only when
		/// TrackPositionsChanged raises the event.
		/// </summary>
		public Visibility ShowTrackPauseButton
		{
			get
			{
				if (GetAllTrackedItems().Any())
				{
					return Visibility.Visible;
				}
				else
				{
					return Visibility.Collapsed;
				}
			}
		}

		public bool TrackingPaused
		{
			get => _trackingPaused;
			set
			{
				_trackingPaused = value;
				PropertyChanged.Raise(() => TrackingPaused);
			}
		}

		#region PROXIMITY CIRCLE

		public bool IncClusteringIsActive
		{
			get => _incClusteringIsActive;
			set
			{
				_incClusteringIsActive = value;
				PropertyChanged.Raise(() => IncClusteringIsActive);
			}
		}

		public ProximityCircle ProximityCircle
		{
			get => _proximityCircle;
			private set
			{
				_proximityCircle = value;
				PropertyChanged.Raise(() => ProximityCircle);
			}
		}

		#endregion

		#region Dockable element visibility

		public VisibilityObject IncAndObjVisibility { get; set; }
		public VisibilityObject SapVisibility { get; set; }
		public VisibilityObject IncidentsVisibility { get; set; }
		public VisibilityObject TmosVisibility { get; set; }

		public VisibilityObject IkisObjectsVisibility { get; set; }
		public VisibilityObject AllSapVisibility { get; set; }
		public VisibilityObject VehiclesVisibility { get; set; }
		public VisibilityObject AllOtherVehiclesVisibility { get; set; }
		public VisibilityObject TraceVisbility { get; set; }

		#endregion

		public bool CanMoveAll
		{
			get => _canMoveAll;
			set
			{
				_canMoveAll = value;
				PropertyChanged.Raise(() => CanMoveAll);
			}
		}

		public bool ShowSAPOr { get; set; }
		public Esri.ArcGISRuntime.UI.Graphic CallerSectorGraphic { get; set; }

		/// <summary>
		/// Sorted, filtered view over HandledVehicles items, created in Init; null until Init has
		/// run.
		/// </summary>
		public CollectionViewSource HandledVehicleCollectionView => _handledVehicleCollectionView;
		private bool _incClusteringIsActive = true;
		private bool _canMoveAll = true;
		private CollectionViewSource _handledVehicleCollectionView;
		private ObservableCollection<Feature> _handledSelectedFeatures = new ObservableCollection<Feature>();
		/// <summary>
		/// Guards TracePoints so that concurrent UpdateTrace calls do not age or remove the same
		/// points at once.
		/// </summary>
		private object _tracePointsLocker = new object();

		public OrModel(IServiceProvider serviceProvider)
		{
			_serviceProvider = serviceProvider;
		}

		#region Public Events

		public event PropertyChangedEventHandler PropertyChanged;
		private IncidentOverviewMap.Model.ProximityCircle _proximityCircle;
		private XamlCollection<MapIncident> _handledSelectedIncident;
		private ISpatial _spatial;
		private OrGISPluginProperties _pluginProperties;
		private XamlCollection<MapIncident> _handledIncidents;
		private XamlCollection<MapVehicle> _handledVehicles;
		private RendererCollection<MapFeature> _handledIkisObjektFeatures;
		private RendererCollection<MapFeature> _handledZpvFeatures;
		private RendererCollection<MapFeature> _handledVoxSirenFeatures;
		private RendererCollection<MapFeature> _handledTermActionFeatures;
		private RendererCollection<MapFeature> _handledCampFeatures;
		private RendererCollection<TracePoint> _tracePoints;
		private List<MapVehicle> _handledCasBoatList = new List<MapVehicle>();
		private MapCallerFeature _callerGraphic;

		#endregion

		#region Init methods

		/// <summary>
		/// Reads _handledVehicles.Items, so HandledVehicles must be assigned before this runs.
		/// Setting ActiveMapTool here also switches the map plugin to interaction mode None.
		/// </summary>
		public void Init()
		{
			_symbolSize = 1.0;
			_handledVehicleCollectionView = new CollectionViewSource
			{
				Source = _handledVehicles.Items
			};
			// Vehicles are ordered by NameVehicleZZS ascending, and
			// HandledVehicleCollectionViewOnFilter hides the ones without usable coordinates.
			_handledVehicleCollectionView.SortDescriptions.Add(new SortDescription("NameVehicleZZS", ListSortDirection.Ascending));
			_handledVehicleCollectionView.Filter += HandledVehicleCollectionViewOnFilter;
			ActiveMapTool = MapToolEnum.None;
			// Taken from the calling thread, so Init should run on the UI thread that owns the
			// bound collections.
			_currentDispatcher = Dispatcher.CurrentDispatcher;
		}
		#endregion
		#region Incident-related Methods & Events

		/// <summary>
		/// Wraps the DTO and adds it to the incident collection directly on the calling thread;
		/// unlike vehicles, no dispatcher is used.
		/// </summary>
		public MapIncident CreateIncident(GisPublicContracts.IntegrationDTOs.IncidentDTO.Incident newIncidentDto)
		{
			MapIncident incident = new MapIncident { DynamicFeature = newIncidentDto };
			_handledIncidents.Add(incident);
			return incident;
		}

		/// <summary>
		/// Only swaps the DTO on the existing map incident; no event handlers are moved.
		/// </summary>
		public void UpdateIncident(MapIncident existIncident, GisPublicContracts.IntegrationDTOs.IncidentDTO.Incident newIncidentDto)
		{
			existIncident.DynamicFeature = newIncidentDto;
		}

		#endregion

		#region Vehicle-related Methods & Event
		/// <summary>
		/// New vehicles start with IsStateChange true so their first rendering counts as a change.
		/// OtherVehicle DTOs go to the list of their ProviderId and all others to HandledVehicles;
		/// Invoke is synchronous, so the vehicle is already in its collection when it is returned.
		/// </summary>
		public MapVehicle CreateVehicle(BaseVehicle newVehicleDto)
		{
			MapVehicle vehicle = new MapVehicle { DynamicFeature = newVehicleDto, IsStateChange = true };

			if (newVehicleDto is OtherVehicle)
			{
				vehicle.DynamicFeature.PropertyChanged += OtherVehicleDynamicFeature_PropertyChanged;
				CurrentDispatcher.Invoke(() =>
				{
					HandledOtherVehiclesList[(newVehicleDto as OtherVehicle).ProviderId].Add(vehicle);
				});
			}
			else
			{
				vehicle.DynamicFeature.PropertyChanged += VehicleDynamicFeature_PropertyChanged;
				CurrentDispatcher.Invoke(() =>
					{
						HandledVehicles.Add(vehicle);
					});
			}
			return vehicle;
		}

		/// <summary>
		/// Reacts only to "State" changes; finds the map vehicle in HandledVehicles by Id and flags
		/// it so the renderer can pick up the new state.
		/// </summary>
		private void VehicleDynamicFeature_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName.Equals("State"))
			{
				var vehicle = sender as Vehicle;

				var mapVehicle = HandledVehicles.FirstOrDefault(v => v.Id == vehicle.Id);

				if (mapVehicle != null)
				{
					mapVehicle.IsStateChange = true;
				}
			}
		}

		/// <summary>
		/// Unlike CreateVehicle, an unknown provider is tolerated here: TryGetValue leaves
		/// mapVehicle null and nothing is flagged. The match is by DTO reference, not by Id.
		/// </summary>
		private void OtherVehicleDynamicFeature_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName.Equals("State"))
			{
				var vehicle = sender as OtherVehicle;
				if (vehicle == null)
					return;

				// This looks in the HandledOtherVehiclesList collection of the vehicle's provider.
				MapVehicle mapVehicle = null;
				if (HandledOtherVehiclesList.TryGetValue(vehicle.ProviderId, out var otherVehicles))
					mapVehicle = otherVehicles.FirstOrDefault(v => v.DynamicFeature == vehicle);

				if (mapVehicle != null)
				{
					mapVehicle.IsStateChange = true;
				}
			}
		}

		/// <summary>
		/// Both handlers are removed because the old DTO may be of either kind, and removing a
		/// handler that was never attached does nothing. Then the handler matching the new DTO type
		/// is attached, and a null DTO gets none.
		/// </summary>
		public void UpdateVehicle(MapVehicle existVehicle, BaseVehicle newVehicleDto)
		{
			var oldVehicleDto = existVehicle.DynamicFeature;
			if (oldVehicleDto != null)
			{
				oldVehicleDto.PropertyChanged -= VehicleDynamicFeature_PropertyChanged;
				oldVehicleDto.PropertyChanged -= OtherVehicleDynamicFeature_PropertyChanged;
			}
			existVehicle.DynamicFeature = newVehicleDto;
			if (newVehicleDto is OtherVehicle)
				newVehicleDto.PropertyChanged += OtherVehicleDynamicFeature_PropertyChanged;
			else if (newVehicleDto != null)
				newVehicleDto.PropertyChanged += VehicleDynamicFeature_PropertyChanged;
		}
		#endregion

		#region Trace-related Methods

		/// <summary>
		/// Under the lock, takes this vehicle's trace points, ages each and drops those whose TTL
		/// has reached zero, then appends a point at the vehicle's current position if its geometry
		/// is a Point. A null vehicle returns at once.
		/// </summary>
		public void UpdateTrace(Vehicle vehicle)
		{
			if (vehicle == null)
				return;
			lock (_tracePointsLocker)
			{
				// ToArray takes a snapshot, so removing points inside the loop does not disturb
				// enumeration of TracePoints.Items.
				TracePoint[] tr = TracePoints.Items.Where(tp => tp.MapVehicle.Id == vehicle.Id).ToArray();
				try
				{
					for (int i = 0; i < tr.Count(); i++)
					{
						tr[i].DoMeOlder();
						if (tr[i].TTL <= 0)
						{
							TracePoints.Remove(tr[i]);
						}
					}
					if (vehicle.Geometry is Point p)
					{
						// Each new point gets the full TracePathLenght TTL and the next id from
						// _tracePointId.
						TracePoints.Add(new TracePoint(p.X, p.Y, OrModel.TracePathLenght, _tracePointId++) { MapVehicle = vehicle });
					}
				}
				catch (Exception)
				{
					//Nic nedelej, jen jimi prolez a smaz pokud je to mozne
				}
			}
		}

		/// <summary>
		/// Post-incremented per created trace point, so the first id is 0; it is only changed
		/// inside the lock.
		/// </summary>
		private long _tracePointId = 0;
		#endregion

		/// <summary>
		/// Radius is truncated by the int cast, for example 150.9 becomes 150. The circle is always
		/// activated, and FilterCircle must already be set.
		/// </summary>
		public void SetFilterCircle(Point center, double radius, bool canUserManipulate)
		{
			FilterCircle.Center = center;
			FilterCircle.Radius = (int)radius;
			FilterCircle.IsActive = true;
			FilterCircle.CanUserManipulate = canUserManipulate;
		}

		/// <summary>
		/// Collects tracked incidents, including the selected ones via AllHandledIncidents, and
		/// tracked vehicles from HandledVehicles only; per-provider vehicles are not included.
		/// </summary>
		public List<MapFeature> GetAllTrackedItems()
		{
			List<MapFeature> tracked = new List<MapFeature>();
			tracked.AddRange(AllHandledIncidents.Where(inc => inc.Tracked));
			tracked.AddRange(HandledVehicles.Where(v => v.Tracked));
			return tracked;
		}

		/// <summary>
		/// Metoda informujici formular o tom, ze doslo ke zmene sledovani prvku a je nutne prepocitat viditelnost
		/// </summary>
		public void TrackPositionsChanged()
		{
			PropertyChanged.Raise(() => ShowTrackPauseButton);
		}

		/// <summary>
		/// Returns an empty map when EvaluateLocationInfo is off or no spatial service was
		/// resolved. Otherwise the NIS address and ZSJ results, or null placeholders under fixed
		/// keys, are added with Add, which throws on a repeated key. Results of the world lookup
		/// are merged last and overwrite any equal key.
		/// </summary>
		public async Task<Dictionary<string,string>> GetLocationInfoAsync(MapPoint mapPoint)
		{
			var locationInfo = new Dictionary<string, string>();
			{
				if (_pluginProperties.EvaluateLocationInfo && _spatial != null)
				{
					var fields = new List<string>()
					{
						"adresaKod",
						"uliceKod"
					};
					// Only Item1 of the returned tuple is used; a null result or null Item1 falls
					// through to the placeholders.
					var nisInfo = (await _spatial.GetNISInformationAsync(mapPoint, NearestAdrSeachDistance, fields, true))?.Item1;
					if (nisInfo != null) //mohlo by byt null pokud nenajde anic v nesovslosti s konfiguraci
						nisInfo.ForEach(pair =>
						{
							locationInfo.Add(pair.Key, pair.Value);
						});
					else
					{
						// The placeholder keys keep the shape of the result stable, so callers can
						// read these keys whether or not an address was found.
						locationInfo.Add("adresaKod", null);
						locationInfo.Add("uliceKod", null);
						locationInfo.Add("AdrBod_Distance", null);
					}

					var nisZsjInfo = await _spatial.GetZSJNISInformationAsync(mapPoint, fields);
					if (nisZsjInfo != null) //mohlo by byt null pokud nenajde anic v nesovslosti s konfiguraci
						nisZsjInfo.ForEach(pair =>
						{
							locationInfo.Add(pair.Key, pair.Value);
						});
					else
					{
						locationInfo.Add("obecKod", null);
						locationInfo.Add("cobceKod", null);
						locationInfo.Add("zsjKod", null);
					}

					// The world lookup asks for a different field list, so the list is replaced
					// rather than extended.
					fields = new List<string>()
					{
						"LongLabel",
					};
					var worldInfo = (await _spatial.GetWorldInformationAsync(mapPoint, NearestAdrSeachDistance, fields, true))?.Item1;
					if (worldInfo != null)
					{
						worldInfo.ForEach(pair =>
						{
							if (!locationInfo.ContainsKey(pair.Key))
								locationInfo.Add(pair.Key, pair.Value);
							else
								locationInfo[pair.Key] = pair.Value;
						});
					}
				}
			}
			return locationInfo;
		}

		#region PROXIMITY CIRCLE-related methods

		/// <summary>
		/// Replaces ProximityCircle with a new inactive circle, raising the change, and returns
		/// that same instance.
		/// </summary>
		public IncidentOverviewMap.Model.ProximityCircle CreateProximityCircle(double mapResolution)
		{
			ProximityCircle = new ProximityCircle { IsActive = false };
			return _proximityCircle;
		}

		#endregion

		private void HandledVehicleCollectionViewOnFilter(object sender, FilterEventArgs e)
		{
			//Filtr vozidel indikuje vozidla z Hydranta s nulovymi souradnicemi, omezuji se proto zaznamy s nulou na souradnici x a y
			MapVehicle vehicle = e.Item as MapVehicle;
			// Items without a map vehicle, DTO or geometry are rejected outright.
			if (vehicle?.DynamicFeature?.Geometry == null)
			{
				e.Accepted = false;
				return;
			}

			var geom = vehicle?.DynamicFeature?.Geometry as Point;
			if (geom != null)
				if (geom.X == 0.0 || geom.Y == 0.0)
				{
					e.Accepted = false;
					return;
				}
		}

        /// <summary>
        /// GetService returns null for unregistered services; a null _spatial is tolerated by
        /// GetLocationInfoAsync, but Init needs _mapPlugin through ActiveMapTool, so the resolution
        /// must come before Init.
        /// </summary>
        public void OnImportsSatisfied()
        {
			_spatial = _serviceProvider.GetService<ISpatial>();
			_pluginProperties = _serviceProvider.GetService<OrGISPluginProperties>();
			_mapPlugin = _serviceProvider.GetService<IMapPlugin>();
			Init();
        }

        /// <summary>
        /// ActiveMapTool maps None to interaction mode None and every other member to Action.
        /// </summary>
        public enum MapToolEnum
		{
			None,
			IncidentAdd,
			IncidentMove,
			IncidentSelect,
			VehicleDragAndDrop,
			ObjektAdd,
			ObjektMove,
			ObjektDragAndDrop,
			FireUnitMove,
			TermActionAdd,
			TermActionMove,
			TermActionDragAndDrop,
			FilterCircleDragAndDrop,
			ZpvMove,
			ZpvAdd,
			ZpvDragAndDrop,
			AssignVehicle,
			SelectSirenRect,
			SelectSirenPoly,
			SelectSirenPnt,
			DeselectSirenRect,
			DeselectSirenPoly,
			DeselectSirenPnt,
			NewFeatureFromMap
		}
	}
}
