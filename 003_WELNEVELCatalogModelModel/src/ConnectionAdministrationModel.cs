/*
 * Holds the state of the connection-management screen: the input values for adding servers, tile
 * caches, services and SQL, JSON or XML layers, the busy and test-result flags for each data
 * source, and the lists of registered connections. The constructor creates one observable
 * collection per connection kind and wraps most of them in a named TreeFolderObject whose
 * ObjectsList is that same collection instance. It then gathers those folders into
 * TreeFoldersCollection, so an item added to a list also appears under its folder in the tree.
 * Most notifying setters store the value and raise PropertyChanged on every assignment, even when
 * the value is unchanged.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using WELNEVEL.CatalogModel.Model.JSON;
using WELNEVEL.CatalogModel.Model.SQLLayerModel;
using WELNEVEL.CatalogModel.Model.XML;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using WELNEVEL.GisCore.PluginInterfaces.SQLLayer;
using WELNEVEL.GisCore.ScrutorInterfaces;

namespace WELNEVEL.CatalogModel.Model
{
    public class ConnectionAdministrationModel : INotifyPropertyChanged, ISingletonService
    {

        #region Private fields

        /// <summary>
        /// Backing fields for the notifying properties below; each one is written only through its
        /// property setter.
        /// </summary>
        string _newServerURL;
        string _newLocalTileCachePath;
        bool _isBusy;
        string _newServiceURL;
        string _newServiceURLToken;
        string _sqlLayerName;
        string _sqlConnectionString;
        string _sqlTableName;
        string _sqlxCoordinate;
        string _sqlyCoordinate;
        SQLDBType _sqlTypeDb;
        EPSGCodes _sqlEpsgCode;
        /// <summary>
        /// Nullable, so a connection state can hold a third value besides true and false; the
        /// constructor never sets it, so it starts as null.
        /// </summary>
        bool? _sqlConnectionState;
        bool _sqlTestBusy;
        string _jsonName;
        string _jsonUrl;
        string _jsonItemPath;
        string _jsonXCoordinate;
        string _jsonYCoordinate;
        /// <summary>
        /// Backs JSONPosition despite its name.
        /// </summary>
        string _jsonYPosition;
        bool _jsonTestBusy;
        bool? _jsonConnectionState;
        string _xmlName;
        string _xmlUrl;
        string _xmlItemPath;
        string _xmlXCoordinate;
        string _xmlYCoordinate;
        bool _xmlTestBusy;
        bool? _xmlConnectionState;
        ServiceAuthorizationType _authorizationType;
        ServiceEnum _addedService;
        bool _isVectorService;
        /// <summary>
        /// Public mutable int that this class neither reads nor changes; whatever it counts is
        /// decided by the code that updates it.
        /// </summary>
        public int ArcgiServerLoadingSemaphor;

        #endregion

        #region Public properties

        /// <summary>
        /// Folder nodes built in the constructor; each holds a reference to its collection rather
        /// than a copy, so changes to the collection show up in the folder.
        /// </summary>
        public TreeFolderObject ArcGisServersFolder;
        public TreeFolderObject LocalTiledCacheFolder;
        public TreeFolderObject WMSFolder;
        public TreeFolderObject WMTSFolder;
        public TreeFolderObject GeocodeServerFolder;
        public TreeFolderObject SQLLayerFolder;
        public TreeFolderObject MapServerFolder;
        public TreeFolderObject JSONLayerFolder;
        public TreeFolderObject XMLLayerFolder;
        public TreeFolderObject GeoRSSLayerFolder;

        /// <summary>
        /// Raises PropertyChanged on every assignment; NewServiceURL's setter also raises this
        /// property's name.
        /// </summary>
        public string NewServerURL
        {
            get => _newServerURL;
            set
            {
                _newServerURL = value;
                PropertyChanged.Raise(() => NewServerURL);
            }
        }

        /// <summary>
        /// Plain auto-properties with no change notification, so a bound view does not refresh if
        /// code changes them.
        /// </summary>
        public string ArcgisServerUserName { get; set; }

        public string ArcgisServerPassword { get; set; }

        public string NewLocalTileCachePath
        {
            get => _newLocalTileCachePath;
            set
            {
                _newLocalTileCachePath = value;
                PropertyChanged.Raise(() => NewLocalTileCachePath);
            }
        }

        /// <summary>
        /// Starts as ArcGisToken, because the constructor assigns it.
        /// </summary>
        public ServiceAuthorizationType AuthorizationType
        {
            get => _authorizationType;
            set
            {
                _authorizationType = value;
                PropertyChanged.Raise(() => AuthorizationType);
            }
        }

        public bool IsBusy
        {
            get => _isBusy;
            set
            {
                _isBusy = value;
                PropertyChanged.Raise(() => IsBusy);
            }
        }

        /// <summary>
        /// Raises NewServerURL as well as NewServiceURL, so views bound to NewServerURL are
        /// refreshed whenever the service URL changes, even though NewServerURL's value stays the
        /// same.
        /// </summary>
        public string NewServiceURL
        {
            get => _newServiceURL;
            set
            {
                _newServiceURL = value;
                PropertyChanged.Raise(() => NewServerURL);
                PropertyChanged.Raise(() => NewServiceURL);
            }
        }

        public bool IsVectorService
        {
            get => _isVectorService;
            set
            {
                _isVectorService = value;
                PropertyChanged.Raise(() => IsVectorService);
            }
        }

        public string NewServiceURLToken
        {
            get => _newServiceURLToken;
            set
            {
                _newServiceURLToken = value;
                PropertyChanged.Raise(() => NewServiceURLToken);
            }
        }

        /// <summary>
        /// The only setter here that compares before raising; assigning the current value again
        /// fires no PropertyChanged.
        /// </summary>
        public ServiceEnum AddedService
        {
            get => _addedService;
            set
            {
                if (_addedService != value)
                {
                    _addedService = value;
                    PropertyChanged.Raise(() => AddedService);
                }
            }
        }

        public string SQLLayerName
        {
            get => _sqlLayerName;
            set
            {
                _sqlLayerName = value;
                PropertyChanged.Raise(() => SQLLayerName);
            }
        }

        public string SQLConnectionString
        {
            get => _sqlConnectionString;
            set
            {
                _sqlConnectionString = value;
                PropertyChanged.Raise(() => SQLConnectionString);
            }
        }

        public string SQLTableName
        {
            get => _sqlTableName;
            set
            {
                _sqlTableName = value;
                PropertyChanged.Raise(() => SQLTableName);
            }
        }

        public string SQLXCoordinate
        {
            get => _sqlxCoordinate;
            set
            {
                _sqlxCoordinate = value;
                PropertyChanged.Raise(() => SQLXCoordinate);
            }
        }

        public string SQLYCoordinate
        {
            get => _sqlyCoordinate;
            set
            {
                _sqlyCoordinate = value;
                PropertyChanged.Raise(() => SQLYCoordinate);
            }
        }

        public SQLDBType SQLTypeDB
        {
            get => _sqlTypeDb;
            set
            {
                _sqlTypeDb = value;
                PropertyChanged.Raise(() => SQLTypeDB);
            }
        }

        public EPSGCodes SQLEpsgCode
        {
            get => _sqlEpsgCode;
            set
            {
                _sqlEpsgCode = value;
                PropertyChanged.Raise(() => SQLEpsgCode);
            }
        }

        /// <summary>
        /// Read as a nullable result: true, false, or null, which is the value before anything
        /// assigns it.
        /// </summary>
        public bool? SqlConnectionState
        {
            get => _sqlConnectionState;
            set
            {
                _sqlConnectionState = value;
                PropertyChanged.Raise(() => SqlConnectionState);
            }
        }

        public bool SQLTestBusy
        {
            get => _sqlTestBusy;
            set
            {
                _sqlTestBusy = value;
                PropertyChanged.Raise(() => SQLTestBusy);
            }
        }

        /// <summary>
        /// Not a notifying property; the constructor sets it to null, and a view is not told when
        /// it is replaced.
        /// </summary>
        public SQLLayer SQLEditedLayer { get; set; }

        public string JSONName
        {
            get => _jsonName;
            set
            {
                _jsonName = value;
                PropertyChanged.Raise(() => JSONName);
            }
        }

        public string JSONUrl
        {
            get => _jsonUrl;
            set
            {
                _jsonUrl = value;
                PropertyChanged.Raise(() => JSONUrl);
            }
        }

        public string JSONItemPath
        {
            get => _jsonItemPath;
            set
            {
                _jsonItemPath = value;
                PropertyChanged.Raise(() => JSONItemPath);
            }
        }

        public string JSONXCoordinate
        {
            get => _jsonXCoordinate;
            set
            {
                _jsonXCoordinate = value;
                PropertyChanged.Raise(() => JSONXCoordinate);
            }
        }

        public string JSONYCoordinate
        {
            get => _jsonYCoordinate;
            set
            {
                _jsonYCoordinate = value;
                PropertyChanged.Raise(() => JSONYCoordinate);
            }
        }

        /// <summary>
        /// Stored in _jsonYPosition.
        /// </summary>
        public string JSONPosition
        {
            get => _jsonYPosition;
            set
            {
                _jsonYPosition = value;
                PropertyChanged.Raise(() => JSONPosition);
            }
        }

        public bool JSONTestBusy
        {
            get => _jsonTestBusy;
            set
            {
                _jsonTestBusy = value;
                PropertyChanged.Raise(() => JSONTestBusy);
            }
        }

        /// <summary>
        /// Same three-valued pattern as SqlConnectionState, starting as null.
        /// </summary>
        public bool? JSONConnectionState
        {
            get => _jsonConnectionState;
            set
            {
                _jsonConnectionState = value;
                PropertyChanged.Raise(() => JSONConnectionState);
            }
        }

        /// <summary>
        /// Like SQLEditedLayer, it starts null and raises no notification.
        /// </summary>
        public JSONLayer JSONEditedLayer { get; set; }

        public string XMLName
        {
            get => _xmlName;
            set
            {
                _xmlName = value;
                PropertyChanged.Raise(() => XMLName);
            }
        }

        public string XMLUrl
        {
            get => _xmlUrl;
            set
            {
                _xmlUrl = value;
                PropertyChanged.Raise(() => XMLUrl);
            }
        }

        public string XMLItemPath
        {
            get => _xmlItemPath;
            set
            {
                _xmlItemPath = value;
                PropertyChanged.Raise(() => XMLItemPath);
            }
        }

        public string XMLXCoordinate
        {
            get => _xmlXCoordinate;
            set
            {
                _xmlXCoordinate = value;
                PropertyChanged.Raise(() => XMLXCoordinate);
            }
        }

        public string XMLYCoordinate
        {
            get => _xmlYCoordinate;
            set
            {
                _xmlYCoordinate = value;
                PropertyChanged.Raise(() => XMLYCoordinate);
            }
        }

        public bool XMLTestBusy
        {
            get => _xmlTestBusy;
            set
            {
                _xmlTestBusy = value;
                PropertyChanged.Raise(() => XMLTestBusy);
            }
        }

        public bool? XMLConnectionState
        {
            get => _xmlConnectionState;
            set
            {
                _xmlConnectionState = value;
                PropertyChanged.Raise(() => XMLConnectionState);
            }
        }
        
        /// <summary>
        /// Starts null, like the other edited-layer references.
        /// </summary>
        public XMLLayer XMLEditedLayer { get; set; }

        #endregion

        #region Listing

        /// <summary>
        /// The element type is object, so a list can hold any entry type; the private setters fix
        /// these instances after construction, which keeps the folder references valid.
        /// </summary>
        public ObservableCollection<object> ArcGisServerCollection { get; private set; }
        public ObservableCollection<object> TileCacheLayersCollection { get; private set; }
        public ObservableCollection<object> VectorTileCacheLayersCollection { get; private set; }
        public ObservableCollection<object> WmsLayersCollection { get; private set; }
        public ObservableCollection<object> WmtsLayerCollection { get; private set; }
        public ObservableCollection<object> GeocodeServerCollection { get; private set; }
        public ObservableCollection<TreeFolderObject> TreeFoldersCollection { get; private set; }
        public ObservableCollection<object> SqlLayerCollection { get; private set; }
        public ObservableCollection<object> MapServerCollection { get; private set; }
        public ObservableCollection<object> JSONLayerCollection { get; private set; }
        public ObservableCollection<object> XMLLayerCollection { get; private set; }

        /// <summary>
        /// Unlike the other lists, this one has a public setter; assigning a new collection leaves
        /// GeoRSSLayerFolder.ObjectsList pointing at the old one.
        /// </summary>
        public ObservableCollection<object> GeoRSSCollection { get; set; }

        #endregion

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The collections must be created before the folders, because each folder captures the
        /// collection reference at creation; if the order were reversed, ObjectsList would be null.
        /// The tree order is ArcGIS server, tile cache, MapServer, GeocodeServer, WMS, WMTS, SQL,
        /// JSON, XML, GeoRSS, which differs from the order the folders are created in.
        /// </summary>
        public ConnectionAdministrationModel()
        {
            //Initialization of layers

            //ArcGIS Server
            ArcGisServerCollection = new ObservableCollection<object>();

            //Web Services
            TileCacheLayersCollection = new ObservableCollection<object>();
            // VectorTileCacheLayersCollection is created here but is wrapped in no folder, so its
            // items never appear in TreeFoldersCollection.
            VectorTileCacheLayersCollection = new ObservableCollection<object>();
            WmsLayersCollection = new ObservableCollection<object>();
            WmtsLayerCollection = new ObservableCollection<object>();
            GeocodeServerCollection = new ObservableCollection<object>();
            SqlLayerCollection = new ObservableCollection<object>();
            MapServerCollection = new ObservableCollection<object>();
            JSONLayerCollection = new ObservableCollection<object>();
            XMLLayerCollection = new ObservableCollection<object>();

            GeoRSSCollection = new ObservableCollection<object>();

            //Initialization of folders
            ArcGisServersFolder = new TreeFolderObject { Name = "ArcGIS server", ObjectsList = ArcGisServerCollection };
            // The Name strings are the display labels shown for each folder node.
            LocalTiledCacheFolder = new TreeFolderObject { Name = "Mapové dlaždice", ObjectsList = TileCacheLayersCollection };
            MapServerFolder = new TreeFolderObject { Name = "MapServer", ObjectsList = MapServerCollection };
            WMSFolder = new TreeFolderObject { Name = "WMS", ObjectsList = WmsLayersCollection };
            WMTSFolder = new TreeFolderObject { Name = "WMTS", ObjectsList = WmtsLayerCollection };
            GeocodeServerFolder = new TreeFolderObject { Name = "GeocodeServer", ObjectsList = GeocodeServerCollection };
            SQLLayerFolder = new TreeFolderObject { Name = "SQL", ObjectsList = SqlLayerCollection };
            JSONLayerFolder = new TreeFolderObject { Name = "JSON", ObjectsList = JSONLayerCollection };
            XMLLayerFolder = new TreeFolderObject { Name = "XML", ObjectsList = XMLLayerCollection };
            GeoRSSLayerFolder = new TreeFolderObject { Name = "GeoRSS", ObjectsList = GeoRSSCollection };


            //Connections management
            TreeFoldersCollection = new ObservableCollection<TreeFolderObject>
            {
                ArcGisServersFolder,
                LocalTiledCacheFolder,
                MapServerFolder,
                GeocodeServerFolder,
                WMSFolder,
                WMTSFolder,
                SQLLayerFolder,
                JSONLayerFolder,
                XMLLayerFolder,
                GeoRSSLayerFolder
            };

            // These null assignments match the default values and mark that no layer is being
            // edited.
            SQLEditedLayer = null;
            JSONEditedLayer = null;
            XMLEditedLayer = null;

            // Assigned through the property, so the setter's Raise call runs during construction.
            AuthorizationType = ServiceAuthorizationType.ArcGisToken;
        }

        /// <summary>
        /// Empty; it does nothing when called.
        /// </summary>
        public void OnImportsSatisfied()
        {
        }
    }
}
