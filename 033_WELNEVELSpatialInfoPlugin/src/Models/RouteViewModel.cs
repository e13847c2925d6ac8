/*
 * Backs a routing panel with start and end address searches, route options, and the length and
 * time of the last route. Typing into FromSearchText or ToSearchText forwards the text to the
 * shared FindAddressViewModel and records in LastSearchText which end was typed (0 start, 1 end);
 * a chosen or sole search result is then sent to IRouting as the start or end point. The class
 * listens to its own PropertyChanged to push option changes to IRouting, and handles IRouting
 * events to show route figures, fill the texts from moved stops and reset on removal. IsCanSearch
 * is switched off around text set by code, so that text neither starts a search nor clears
 * IsSetFrom or IsSetTo.
 */
using System;
using System.Windows.Input;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using WELNEVEL.Commons.Utils.WPF;
using WELNEVEL.GisCore.PluginInterfaces;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using Esri.ArcGISRuntime.Geometry;
using WELNEVEL.SpatialInfoPlugin.ViewModels;

namespace WELNEVEL.SpatialInfoPlugin.Models
{
	public class RouteViewModel:INotifyPropertyChanged
	{
		#region Fields

		private string _fromSearchText;
	    private string _toSearchText;
	    private string _routeLength;
        private string _routeTime;
	    private double _weightVehicle;
	    private double _heightVehicle;
	    private double _widthVehicle;
	    private bool _isRouteByLength;
	    private ICommand _cancelRoute;
	    private FindAddressResult _selectedFindAddressResult;
	    private ICommand _removeAddressStopCmd;
	    private bool _isRouteSucceeded;

        /// <summary>
        /// Used only to format stop points as WGS text in RoutingOnChangedStop.
        /// </summary>
        private readonly FindCoordsViewModel _findCoordsViewModel;

        #endregion

        #region Properties

	    /// <summary>
	    /// -1 until either search text is first set; with -1, SetFromOrTo and SearchingFinished set
	    /// neither stop.
	    /// </summary>
	    public int LastSearchText { get; set; } = -1;
        public bool IsCanSearch { get; set; } = true;

        public string FromSearchText
		{
			get
			{
				return _fromSearchText;
			}

		    set
		    {
                _fromSearchText = value;
                // Typed text no longer matches the stop already set, so IsSetFrom is cleared and a
                // new search starts. LastSearchText is updated even when searching is off, so text
                // set by code also marks the start as the last edited end.
                if (IsCanSearch)
                {
                    IsSetFrom = false;
                    FindAddressViewModel.SearchText = value;
                }
                LastSearchText = 0;
				PropertyChanged.Raise(()=>FromSearchText);
		    }
		}
		public string ToSearchText
		{
			get
			{
				return _toSearchText;
			}

		    set
		    {
                _toSearchText = value;
                // Same as FromSearchText, for the end stop, recording 1.
                if (IsCanSearch)
                {
                    IsSetTo = false;
                    FindAddressViewModel.SearchText = value;
                }

                LastSearchText = 1;
				PropertyChanged.Raise(()=>ToSearchText);
		    }
		}

		public string RouteLength
		{
			get
			{
				return _routeLength;
			}
			set
			{
				_routeLength = value;
				PropertyChanged.Raise(()=>RouteLength);
			}
		}
		public string RouteTime
		{
			get
			{
				return _routeTime;
			}
			set
			{
				_routeTime = value;
                PropertyChanged.Raise(()=>RouteTime);
			}
		}

		public double WeightVehicle
		{
			get
			{
				return _weightVehicle;
			}
			set
			{
				_weightVehicle = value;
                PropertyChanged.Raise(()=>WeightVehicle);
			}
		}
		public double HeightVehicle
		{
			get
			{
				return _heightVehicle;
			}
			set
			{
				_heightVehicle = value;
                PropertyChanged.Raise(()=>HeightVehicle);
			}
		}
		public double WidthVehicle
		{
			get
			{
				return _widthVehicle;
			}
			set
			{
				_widthVehicle = value;
                PropertyChanged.Raise(()=>WidthVehicle);
			}
		}
		/// <summary>
		/// Turning one-way off forces route by length and not by time. Each of the three setters
		/// raises its own change and each change calls UpdateRouteSettingsAsync, so setting false
		/// sends three updates, all already carrying IsOneway false, because _isOneway is stored
		/// first.
		/// </summary>
		public bool IsOneway
		{
			get
			{
				return _isOneway;
			}
			set
			{
				_isOneway = value;

			    if (!value)
			    {
			        IsRouteByLength = true;
			        IsRouteByTime = false;
			    }
				PropertyChanged.Raise(()=>IsOneway);
			}
		}
		public bool IsRouteByTime
		{
			get
			{
				return _isRouteByTime;
			}
			set
			{
				_isRouteByTime = value;
                PropertyChanged.Raise(()=>IsRouteByTime);
			}
		}
		public bool IsRouteByLength
		{
			get
			{
				return _isRouteByLength;
			}
			set
			{
				_isRouteByLength = value;
                PropertyChanged.Raise(()=>IsRouteByLength);
			}
		}

		public IRouting Routing { get;  }

		public SpatialInfoPluginProperties Properties { get; }

		public FindAddressViewModel FindAddressViewModel { get;  }

		public FindAddressResult SelectedFindAddressResult
		{
			get
			{
				return _selectedFindAddressResult;
			}
		    set
		    {
                _selectedFindAddressResult = value;
				PropertyChanged.Raise(()=>SelectedFindAddressResult);
		    }
		}

		/// <summary>
		/// Gates SetFromOrTo on a selection change and the clearing of shared search results in
		/// RemoveRoute.
		/// </summary>
		public bool IsActiveTab { get; set; }

		public bool IsRouteSucceeded
		{
			get
			{
				return _isRouteSucceeded;
			}
		    set
		    {
                _isRouteSucceeded = value;
				PropertyChanged.Raise(()=>IsRouteSucceeded);
		    }
		}

		public bool IsSetFrom
		{
			get
			{
				return _isSetFrom;
			}
		    set
		    {
                _isSetFrom = value;
				PropertyChanged.Raise(()=>IsSetFrom);
		    }
		}
		public bool IsSetTo
		{
			get
			{
				return _isSetTo;
			}
		    set
		    {
                _isSetTo = value;
				PropertyChanged.Raise(()=>IsSetTo);
		    }
		}

		#endregion

		#region Constructors

		/// <summary>
		/// Captures the dispatcher of the constructing thread for SearchingFinished, then
		/// subscribes to the three routing events and to this object's own changes.
		/// </summary>
		public RouteViewModel(FindAddressViewModel findAddressViewModel, FindCoordsViewModel findCoordsViewModel, IRouting routing, SpatialInfoPluginProperties properties)
		{
			_dispatcher = Dispatcher.CurrentDispatcher;
			FindAddressViewModel = findAddressViewModel;
			_findCoordsViewModel = findCoordsViewModel;
			Routing = routing;
			Properties = properties;
            Routing.NewRoute += RoutingOnNewRoute;
            Routing.ChangedStop += RoutingOnChangedStop;
            routing.RemovedRoute += RoutingOnRemovedRoute;
			PropertyChanged += RouteViewModel_PropertyChanged;
		}

	    /// <summary>
	    /// async void because it is an event handler; the awaited routing calls finish after
	    /// PropertyChanged has returned.
	    /// </summary>
	    private async void RouteViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
	    {
            switch (e.PropertyName)
			{
				case nameof(IsRouteByLength): 
				case nameof(IsRouteByTime): 
				case nameof(IsOneway): 
				case nameof(HeightVehicle): 
				case nameof(WeightVehicle): 
				// A change to any one of the six options sends all six current values together.
				case nameof(WidthVehicle): await Routing.UpdateRouteSettingsAsync(IsRouteByLength, IsRouteByTime, IsOneway, HeightVehicle, WeightVehicle, WidthVehicle); break;
            }

            // A selection acts only when it is not null and this tab is active, so clearing the
            // selection or selecting from another tab sets no stop.
            if (e.PropertyName == nameof(SelectedFindAddressResult) && SelectedFindAddressResult != null && IsActiveTab)
            {
                await SetFromOrTo();
            }
        }

		#endregion

		#region Methods

		public ICommand CancelRouteCmd
		{
			get
			{
				// Created on first read and reused afterwards.
				return _cancelRoute ?? (_cancelRoute = new RelayCommand(param => Routing.CancelRoute()));
			}
		}
		/// <summary>
		/// The parameter is 0 for the start stop and 1 for the end. CanExecute and the action each
		/// parse it into typeStop; a parameter that is not a number disables the command.
		/// </summary>
		public ICommand RemoveAddressStopCmd
		{
			get
			{
                // Captured by both lambdas of the first getter call, since the command is created
                // only once; the action parses again rather than trusting the value CanExecute
                // left here.
                int typeStop = -1;
				return _removeAddressStopCmd ?? (_removeAddressStopCmd = new RelayCommand(param =>
				{
				    if (!int.TryParse(param?.ToString(), out typeStop)) typeStop = -1;
				    if (typeStop == 0)
				    {
						Routing.RemoveStartStop();
					    // With IsCanSearch true this also sends empty text to the address search
					    // and sets LastSearchText to 0.
					    FromSearchText = string.Empty;
						FindAddressViewModel.FindAddressResults.Clear();
						RouteTime=string.Empty;
						RouteLength=string.Empty;
					    IsSetFrom = false;
					}
				    if (typeStop == 1)
				    {
						Routing.RemoveEndStop();
					    ToSearchText = string.Empty;
						FindAddressViewModel.FindAddressResults.Clear();
						RouteTime=string.Empty;
						RouteLength=string.Empty;
					    IsSetTo = false;
                    }
				}, o => int.TryParse(o?.ToString(), out typeStop)));
			}
		}

        /// <summary>
        /// Resets only the set flags; texts and route figures are cleared by RemoveRoute when
        /// Routing raises RemovedRoute.
        /// </summary>
        public ICommand RemoveRouteCmd
        {
            get
            {
                return _removeRouteCmd ?? (_removeRouteCmd = new RelayCommand(param =>
                {
                    Routing.RemoveRouting();
                    IsSetTo = false;
                    IsSetFrom = false;
                }));
            }
        }

        /// <summary>
        /// Clearing both texts while searching is on also forwards empty searches and leaves
        /// LastSearchText at 1, because ToSearchText is set last.
        /// </summary>
        private void RemoveRoute()
        {
            FromSearchText = string.Empty;
            ToSearchText = string.Empty;
            if (IsActiveTab)
            {
                FindAddressViewModel.TotalCount = 0;
                FindAddressViewModel.FindAddressResults.Clear();
            }
            RouteLength = string.Empty;
            RouteTime=string.Empty;
	        IsSetTo = false;
	        IsSetFrom = false;
		}

        /// <summary>
        /// Searching is switched off so setting the label neither starts a new search nor clears
        /// the set flag. Setting FromSearchText writes 0 to LastSearchText again, so the check for
        /// 1 below is skipped in the same call.
        /// </summary>
        public async Task SetFromOrTo()
        {
            IsCanSearch = false;
            if (LastSearchText == 0)
            {
                FromSearchText = SelectedFindAddressResult.AddressCandidate.Label;
                await SetRoutingFromPoint(SelectedFindAddressResult.AddressCandidate.Location);
            }

            if (LastSearchText == 1)
            {
                ToSearchText = SelectedFindAddressResult.AddressCandidate.Label;
                await SetRoutingToPoint(SelectedFindAddressResult.AddressCandidate.Location);
            }
            // Results are cleared after the stop is set so the list does not show a search that
            // has been used.
            FindAddressViewModel.FindAddressResults.Clear();
            IsCanSearch = true;
        }

        /// <summary>
        /// Runs on the dispatcher captured in the constructor. When the result view yields exactly
        /// one item, that result is set as the start or end without waiting for a selection; with
        /// zero or several nothing happens. Unlike SetFromOrTo, the search text is left as typed.
        /// </summary>
        public void SearchingFinished()
        {
            // The async lambda is passed as an Action, so Invoke returns at its first await and
            // the routing call completes later.
            _dispatcher.Invoke((Action)(async () =>
            {
                var countResult=0;
                // Counts the items the view yields by enumerating it.
                foreach (var _ in FindAddressViewModel.FindAddressResultsView.View)
                {
                    countResult++;
                }

                if (countResult == 1)
                {
                    FindAddressResult addressResult=null;
                    foreach (var o in FindAddressViewModel.FindAddressResultsView.View)
                    {
                        // An item that is not a FindAddressResult gives null here, and then no
                        // stop is set.
                        addressResult= o as FindAddressResult;
                        break;
                    }

                    if (addressResult != null)
                    {
                        if (LastSearchText == 0)
                        {
                            await SetRoutingFromPoint(addressResult.AddressCandidate.Location);
                        }

                        if (LastSearchText == 1)
                        {
                            await SetRoutingToPoint(addressResult.AddressCandidate.Location);
                        }
                    }

                }
            }));
        }

	    /// <summary>
	    /// The flag is set before the await, so the panel shows the start as set while routing is
	    /// still working.
	    /// </summary>
	    public async Task SetRoutingFromPoint(MapPoint location)
	    {
	        IsSetFrom = true;
            await Routing.SetRoutingStartPointAsync(location, false, true);
	    }

	    public async Task SetRoutingToPoint(MapPoint location)
	    {
	        IsSetTo = true;
            await Routing.SetRoutingEndPointAsync(location, false);
        }

        /// <summary>
        /// The route counts as successful only when it has at least one vertex. Example: routeTime
        /// 12.6 shows "13 minut"; routeLength 15340, read as metres, becomes 15.34 and shows "15.3
        /// km" with the decimal separator of the current culture; NaN shows "-".
        /// </summary>
        private void RoutingOnNewRoute(IEnumerable<Point> stopPoints, IEnumerable<Point> routeVertexes, double routeLength, double routeTime, string url, IEnumerable<IDictionary<string, object>> routeDirections)
        {
            IsRouteSucceeded = routeVertexes!=null&& routeVertexes.Any();
			RouteTime = double.IsNaN(routeTime) ? "-" : routeTime.ToString("#0") + " minut";
			RouteLength = double.IsNaN(routeLength) ? "-" : (routeLength / 1000).ToString("#0.0") + " km";
				
		}
	    /// <summary>
	    /// Either stop may be null; for each stop given, the text becomes its WGS string with
	    /// searching off, so no search starts and the set flag stays true. Each text setter also
	    /// updates LastSearchText, so when both stops are given it ends at 1.
	    /// </summary>
	    private void RoutingOnChangedStop(MapPoint startStop, MapPoint endStop)
        {
            if (startStop != null)
            {
                IsCanSearch = false;
                IsSetFrom = true;
                FromSearchText = _findCoordsViewModel.GetWgsString(startStop);
                IsCanSearch = true;
            }

            if (endStop != null)
            {
                IsCanSearch = false;
                IsSetTo = true;
                ToSearchText = _findCoordsViewModel.GetWgsString(endStop);
				IsCanSearch = true;
            }
        }
        private void RoutingOnRemovedRoute()
        {
            RemoveRoute();
        }
        /// <summary>
        /// Dispatcher of the thread that built this object, used by SearchingFinished.
        /// </summary>
        private readonly Dispatcher _dispatcher;

		/// <summary>
		/// By default a route is one-way and by time, while by length starts off.
		/// </summary>
		private bool _isRouteByTime=true;
		private bool _isOneway=true;
		private ICommand _removeRouteCmd;
		private bool _isSetFrom;
	    private bool _isSetTo;

        #endregion

		#region INotifyPropertyChanged Members

		/// <summary>
		/// Occurs when a property value changes.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		#endregion

	}
}
