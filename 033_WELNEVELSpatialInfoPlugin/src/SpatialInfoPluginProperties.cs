/*
 * Holds the plugin's settings on top of the shared CommonProperties base: search intervals,
 * feature switches, grid width, highlight color, notification target and the address and
 * reverse-geocode source lists. The settings that drive the UI raise PropertyChanged through the
 * Raise extension helper, while the interval, URL and collection properties are plain
 * auto-properties that notify nobody. The constructor fills every setting through
 * SetDefaultValues. GetControl supplies the editor view, and GetPluginInfo resolves the owning
 * plugin from the injected service provider.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Controls;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using WELNEVEL.GisCore.CommonProperties;
using Color = System.Windows.Media.Color;
using Colors = System.Windows.Media.Colors;
using WELNEVEL.SpatialInfoPlugin.Graphics;
using WELNEVEL.GisCore.PluginInterfaces;
using WELNEVEL.SpatialInfoPlugin.Models;
using Microsoft.Extensions.DependencyInjection;
using WELNEVEL.GisCore.PluginComponents;

namespace WELNEVEL.SpatialInfoPlugin
{
	public class SpatialInfoPluginProperties : CommonProperties, INotifyPropertyChanged
	{
		public const int MinChangedInterval = 250;

        #region Filds

        private Color _highlightSymbolColor;
		private bool _isEnabledFindCoords;
		private bool _isEnabledFindSetting;
		private bool _isEnableFindAddress;
		private bool _isShowFindCoordsButton;
		private bool _isShowLocationInfo;
		private bool _isShowTableResults;
		private int _maxWidthGridView;
		private bool _usedNisizsPrefixes;

		#endregion Filds

		#region Public properties

		public int FindAddressInterval { get; set; }
		public int FindCoordsInterval { get; set; }
		public int FindInfoInterval { get; set; }

		public Color HighlightSymbolColor
		{
			get => _highlightSymbolColor;
			set
			{
				_highlightSymbolColor = value;
				PropertyChanged.Raise(() => HighlightSymbolColor);
			}
		}

		public bool IsEnabledAfterStart { get; set; }

        /// <summary>
        /// Turning coordinate search off also forces IsShowFindCoordsButton to false, so the button
        /// flag cannot stay on without the feature. Turning the feature back on does not restore
        /// the button; that has to be set again.
        /// </summary>
        public bool IsEnabledFindCoords
		{
			get => _isEnabledFindCoords;
			set
			{
				_isEnabledFindCoords = value;
				if(!value)
				{
					IsShowFindCoordsButton = false;
				}
				PropertyChanged.Raise(() => IsEnabledFindCoords);
			}
		}

		public bool IsEnabledFindSetting
		{
			get => _isEnabledFindSetting;
			set
			{
				_isEnabledFindSetting = value;
				PropertyChanged.Raise(() => IsEnabledFindSetting);
			}
		}

		public bool IsEnableFindAddress
		{
			get => _isEnableFindAddress;
			set
			{
				_isEnableFindAddress = value;
				PropertyChanged.Raise(() => IsEnableFindAddress);
			}
		}

		/// <summary>
		/// The stored value is ANDed with IsEnabledFindCoords. Setting true while coordinate search
		/// is off stores false (true &amp;&amp; false -&gt; false), and the change event is still
		/// raised.
		/// </summary>
		public bool IsShowFindCoordsButton
		{
			get => _isShowFindCoordsButton;
			set
			{
				_isShowFindCoordsButton = value && IsEnabledFindCoords;
				PropertyChanged.Raise(() => IsShowFindCoordsButton);
			}
		}

		public bool IsShowLocationInfo
		{
			get => _isShowLocationInfo;
			set
			{
				_isShowLocationInfo = value;
				PropertyChanged.Raise(() => IsShowLocationInfo);
			}
		}

		public bool IsShowTableResults 
		{
			get => _isShowTableResults;
			set
			{
				_isShowTableResults = value;
				PropertyChanged.Raise(() => IsShowTableResults);
			}
		}

        public int MaxWidthGridView
        {
			get => _maxWidthGridView;
            set
            {
                _maxWidthGridView = value;
                PropertyChanged.Raise(() => MaxWidthGridView);
            }
        }

        public string NisizsGeometriesUrl { get; set; }

        /// <summary>
        /// SetDefaultValues swaps in new empty instances instead of clearing these lists, and
        /// assigning them here raises no PropertyChanged.
        /// </summary>
        public ObservableCollection<FindAddress> FindAddresses { get; set; } = new ObservableCollection<FindAddress>();

		public ObservableCollection<ReverseGeocode> ReverseGeocodes { get; set; } = new ObservableCollection<ReverseGeocode>();

		public NotificationTargetEnum Notification { get; set; }

		public int ReverseGeocodeInterval { get; set; }

		public bool UsedNisizsPrefixes
		{
			get => _usedNisizsPrefixes;
			set
			{
				_usedNisizsPrefixes = value;
				PropertyChanged.Raise(() => UsedNisizsPrefixes);
			}
		}

		#endregion Public properties

		public SpatialInfoPluginProperties(ILogger<CommonProperties> logger, IServiceProvider serviceProvider) : base(logger, serviceProvider)
		{
			SetDefaultValues();
		}

		#region Public methods

		/// <summary>
		/// The setters in this class raise through this overriding event's own delegate, not
		/// through the base class event.
		/// </summary>
		public override event PropertyChangedEventHandler PropertyChanged;

		public override UserControl GetControl()
		{
			return new SpatialInfoPropertiesControl();
		}

		public override IPluginInfo GetPluginInfo()
		{
			// GetService returns null when SpatialInfoPlugin is not registered in the container,
			// so callers can receive null here.
			return ServiceProvider.GetService<SpatialInfoPlugin>();
		}

		public override void SetDefaultValues()
		{
			// Fresh collections replace whatever the field initializers or earlier calls created.
			FindAddresses = new ObservableCollection<FindAddress>();
			ReverseGeocodes = new ObservableCollection<ReverseGeocode>();

			FindAddressInterval = 500;
			FindInfoInterval = 500;
			ReverseGeocodeInterval = 500;
			FindCoordsInterval = 500;

			IsEnableFindAddress = true;
			IsEnabledFindCoords = true;
			IsEnabledFindSetting = true;

			NisizsGeometriesUrl = null;

			MaxWidthGridView = 400;

			IsShowTableResults = false;

			Notification = NotificationTargetEnum.All;

			IsShowLocationInfo = true;
			// Must come after IsEnabledFindCoords = true above, because this setter ANDs with that
			// flag. On a fresh instance it would otherwise store false.
			IsShowFindCoordsButton = true;
			IsEnabledAfterStart = false;
			UsedNisizsPrefixes = false;

			HighlightSymbolColor = Colors.LimeGreen;
			NisizsGeometriesUrl = "http://203.0.113.10:6080/arcgis/rest/services/nisizs_fulltext/MapServer"; 
		}

		#endregion Public methods
	}
}
